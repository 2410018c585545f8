/*
 * Builds and animates the scrolling backdrop. Start picks a background, places two clouds and
 * starts self-rescheduling Invoke chains for clouds, speed lines and shooting stars, each step
 * choosing its next delay at random. Most random choices go through NextFloat on a System.Random
 * that is seeded once in Start, and the seed is logged, so a run's backdrop can be reproduced.
 * Spawned items are parented to the chosen background, except clouds from SpawnCloud, which go
 * under this object. Player damage events flash the background through a shared material.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundManager_CS : MonoBehaviour
{

    int selectedBg;

    //Nebulae
    [SerializeField]
    GameObject[] nebulaePref;

    [SerializeField]
    GameObject[] nebulaePref1;

    [SerializeField]
    GameObject[] nebulaePref2;

    [SerializeField]
    GameObject[] nebulaePref3;

    //Galaxies
    [SerializeField]
    GameObject[] galaxyPref;

    [SerializeField]
    GameObject[] galaxyPref1;

    [SerializeField]
    GameObject[] galaxyPref2;

    [SerializeField]
    GameObject[] galaxyPref3;

    [SerializeField]
    SpriteRenderer cameraBg;

    [SerializeField]
    Sprite[] cameraBgSprites;

    //Enemigos
    [SerializeField]
    GameObject cloudsPref;

    [SerializeField]
    Vector2 cloudsRandomY;

    float timeBetweenClouds;

    [SerializeField]
    GameObject[] mediumBodiesPref;

    [SerializeField]
    GameObject[] mediumBodiesPref1;

    [SerializeField]
    GameObject[] mediumBodiesPref2;

    [SerializeField]
    GameObject[] mediumBodiesPref3;

    [SerializeField]
    GameObject[] bigBodiesPref;

    [SerializeField]
    GameObject[] bigBodiesPref1;

    [SerializeField]
    GameObject[] bigBodiesPref2;

    [SerializeField]
    GameObject[] bigBodiesPref3;

    [SerializeField]
    Vector2 bodiesRandomInterval;

    float timeBetweenBodies;


    // Estrellas pequeñas
    [SerializeField]
    GameObject[] smallStarsPref;

    [SerializeField]
    GameObject kinetikLines;

    int latestSpawned = -1;

    [SerializeField]
    GameObject shootingStar;

    [SerializeField]
    GameObject[] bgPrefabs;

    [SerializeField]
    Material _backgroundFlashMaterial;

    [SerializeField]
    Color[] _flashColors;

    GameObject bgItem;
    System.Random random;
    // Start is called before the first frame update
    void Start()
    {
        // The prefabs are shuffled before the data manager's NextBg picks an index within their
        // count.
        Extension_Methods_CS.Shuffle(bgPrefabs);

        int seed = Random.Range(0, 999999);
        random = new System.Random(seed);

        Debug.Log("bg seed = " + seed);

        bgItem = Instantiate(bgPrefabs[GameManager_cs.Instance.dataManager.NextBg(bgPrefabs.Length)], transform);

        GameObject clouds = Instantiate(cloudsPref, bgItem.transform);

        clouds.transform.localPosition = Vector2.zero + new Vector2(-4, NextFloat(cloudsRandomY.x,cloudsRandomY.y));
        clouds.GetComponent<BackgroundItem_CS>().Init();

        GameObject clouds2 = Instantiate(cloudsPref, bgItem.transform);

        clouds2.transform.localPosition = Vector2.zero + new Vector2(8, NextFloat(cloudsRandomY.x, cloudsRandomY.y));
        clouds2.GetComponent<BackgroundItem_CS>().Init();

        // The cloud interval is the time the first cloud takes to cover the gap between the two
        // clouds. With the background unscaled, the gap is 12 units, so a speed of 2 gives 6 s.
        timeBetweenClouds = ((clouds2.transform.position.x - clouds.transform.position.x) / clouds.GetComponent<BackgroundItem_CS>().GetSpeed());

        SpawnCloud();

        Invoke("LaunchKinetik", NextFloat(0.08f, 0.14f));

        Invoke("ShootingStars", NextFloat(4f, 17f));

        LevelManager_CS.Instance.GetPlayer(0).OnPlayerDamage += FlashBackground;
        if(GameManager_cs.Instance.GetPlayer2Active())
        {
            LevelManager_CS.Instance.GetPlayer(1).OnPlayerDamage += FlashBackground;
        }
        // Assigning the flash material lets FlashBackground's tween show on the background sprite.
        bgItem.GetComponent<SpriteRenderer>().material = _backgroundFlashMaterial;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SpawnCloud()
    {
        GameObject cloud = Instantiate(cloudsPref, transform);

        cloud.GetComponent<BackgroundItem_CS>().Init();
        // New clouds start off screen at twice the right bound, at a random height within
        // cloudsRandomY.
        cloud.transform.position = new Vector3(LevelManager_CS.Instance.MaxScreenPosition.x * 2, 0, 0) + new Vector3(0, NextFloat(cloudsRandomY.x, cloudsRandomY.y), 0);

        // Each cloud schedules the next one at 0.8 to 1.6 times the measured interval, which keeps
        // the chain going.
        Invoke("SpawnCloud", timeBetweenClouds * NextFloat(0.8f, 1.6f));
    }

    public void SpawnCelestialBody()
    {
        int spawned = random.Next(0, mediumBodiesPref.Length);

        // Avoids spawning the same medium body twice in a row by stepping to the next index and
        // wrapping. With 3 prefabs and 2 spawned last, a roll of 2 becomes 3 and then 0.
        if (spawned == latestSpawned)
        {
            spawned += 1;
        }

        if (spawned >= mediumBodiesPref.Length)
        {
            spawned = 0;
        }

        latestSpawned = spawned;

        GameObject body1 = Instantiate(mediumBodiesPref[spawned], bgItem.transform);
        body1.transform.position = new Vector3(LevelManager_CS.Instance.MaxScreenPosition.x + 3f,
        NextFloat(LevelManager_CS.Instance.MinScreenPosition.y + 2f, LevelManager_CS.Instance.MaxScreenPosition.y - 1), 0);
        body1.GetComponent<BackgroundItem_CS>().Init();

        timeBetweenBodies = NextFloat(bodiesRandomInterval.x, bodiesRandomInterval.y);

        Invoke("SpawnCelestialBody", timeBetweenBodies);
    }

    public void ShootingStars()
    {
        float roll = NextFloat(0f, 1f);

        float time = 0;

        // About 3% of calls start a shower of 35 stars queued 0.16 s apart, the last one 5.44 s
        // after the first; otherwise a single star appears.
        if (roll < 0.03f)
        {
            for (int i = 0; i < 35; i++)
            {
                Invoke("ShootStar", time);

                time += 0.16f;
            }
        }
        else
        {
            ShootStar();
        }

        // This is scheduled right after the shower is queued, so the next roll comes 7 to 12 s
        // later even while shower stars are still pending.
        Invoke("ShootingStars", NextFloat(7f, 12f));
    }

    public void ShootStar()
    {
        GameObject star = Instantiate(shootingStar, bgItem.transform);
        star.transform.position = new Vector3(NextFloat(LevelManager_CS.Instance.MinScreenPosition.x + 0.5f, LevelManager_CS.Instance.MaxScreenPosition.x - 0.5f), 
                                                             NextFloat(LevelManager_CS.Instance.MinScreenPosition.y + 0.5f, LevelManager_CS.Instance.MaxScreenPosition.y - 0.5f), 0);
    }

    public void LaunchKinetik()
    {
        GameObject kinetik = Instantiate(kinetikLines, bgItem.transform);
        kinetik.transform.position = new Vector3(NextFloat(LevelManager_CS.Instance.MinScreenPosition.x, LevelManager_CS.Instance.MaxScreenPosition.x), NextFloat(LevelManager_CS.Instance.MinScreenPosition.y, LevelManager_CS.Instance.MaxScreenPosition.y), 0);
        kinetik.transform.localScale = new Vector3(1f, 1f, 1f) * NextFloat(0.5f, 1.2f);

        Invoke("LaunchKinetik", NextFloat(0.09f, 0.18f));
    }

    public float NextFloat(float min, float max)
    {
        // Maps NextDouble's [0, 1) onto [min, max). For example, a draw of 0.5 with NextFloat(4,
        // 17) gives 10.5.
        return (float)(random.NextDouble() * (max - min) + min);
    }

    public void StopKinetics()
    {
        // Cancelling the pending call ends the LaunchKinetik chain, because each call is what
        // schedules the next.
        CancelInvoke("LaunchKinetik");
    }

    private void FlashBackground()
    {
        // DOKill stops a running flash so that rapid hits restart it.
        _backgroundFlashMaterial.DOKill();
        // The colour comes from UnityEngine.Random, so flashes do not advance the seeded sequence.
        _backgroundFlashMaterial.SetColor("_FlashColor", _flashColors[Random.Range(0, _flashColors.Length)]);
        // The amount rises to 0.1 in 0.04 s and yoyos back, 0.08 s in all. OnKill resets it to 0
        // whether the tween completes or is killed by the next flash.
        _backgroundFlashMaterial.DOFloat(0.1f, "_FlashAmount", 0.04f).SetLoops(2, LoopType.Yoyo).OnKill(() => { _backgroundFlashMaterial.SetFloat("_FlashAmount", 0); });
    }
}
