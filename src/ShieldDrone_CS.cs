/*
 * Moves a shield drone around the screen and periodically raises a rotating shield around it.
 * Start places the drone on the player chosen by SetPlayer and launches it at 45 degrees. It also
 * spins the shield 270 degrees every 5 s forever, refreshes a small jitter target every 1.2 s and
 * starts ActivationRoutine. Update bounces the body off the screen bounds with a new random
 * heading and eases the inner drone toward the jitter target. While the shield object is active,
 * enemy bullets it touches are disabled and targettable enemies take maximal damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Rewired;

public class ShieldDrone_CS : MonoBehaviour
{
    private Vector3 MaxScreenPosition;
    private Vector3 MinScreenPosition;
    private Rigidbody2D body;
    [SerializeField]
    private GameObject shield;
    [SerializeField]
    private float speed = 4.5f;
    [SerializeField]
    private Transform drone;
    private Vector3 nextPos;
    private Vector3 speedVector;
    private int playerIdx;
    private Player_CS player;
    [SerializeField]
    private float activeDuration;
    [SerializeField]
    private float notActiveDuration;

    /// <summary>
    /// SetPlayer must be called before this runs, because the player is looked up from playerIdx
    /// here.
    /// </summary>
    void Start()
    {
        MaxScreenPosition = LevelManager_CS.Instance.MaxScreenPosition;
        MinScreenPosition = LevelManager_CS.Instance.MinScreenPosition;
        body = GetComponent<Rigidbody2D>();
        player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        transform.position = player.transform.position;
        float angle = 45f * Mathf.Deg2Rad;
        body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
        shield.transform.DOLocalRotate(new Vector3(0, 0, 270), 5, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        InvokeRepeating("NewRandomPos", 0, 1.2f);
        StartCoroutine("ActivationRoutine");
    }
    /// <summary>
    /// Each screen edge has a 0.2 unit margin. Crossing it picks a random heading, at the same
    /// speed, within a 60 degree band that points back inside and keeps the sign of the other
    /// velocity component. Example: past the top edge while moving right gives 285 to 345 degrees,
    /// which is down and to the right.
    /// </summary>
    private void Update()
    {
        if (transform.position.y > MaxScreenPosition.y - 0.2f)
        {
            if (body.velocity.x > 0)
            {
                float angle = Random.Range(285f, 345f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
            else
            {
                float angle = Random.Range(195f, 255f)* Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
        }
        
        if (transform.position.x > MaxScreenPosition.x - 0.2f)
        {
            if (body.velocity.y > 0)
            {
                float angle = Random.Range(105f 	, 165f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
            else
            {
                float angle = Random.Range(195f, 255f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
        }
        if (transform.position.y < MinScreenPosition.y + 0.2f)
        {
            if (body.velocity.x > 0)
            {
                float angle = Random.Range(15f, 75f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
            else
            {
                float angle = Random.Range(105f, 165f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
        }

        if (transform.position.x < MinScreenPosition.x + 0.2f)
        {
            if (body.velocity.y > 0)
            {
                float angle = Random.Range(15f, 75f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
            else
            {
                float angle = Random.Range(285f, 345f) * Mathf.Deg2Rad;
                body.velocity = new Vector2(speed * Mathf.Cos(angle), speed * Mathf.Sin(angle));
            }
        }

        // The inner drone eases toward the jitter target over about 1.2 s, matching the interval
        // at which NewRandomPos picks a new one.
        drone.transform.localPosition = Vector3.SmoothDamp(drone.transform.localPosition, nextPos, ref speedVector, 1.2f);
    }

    /// <summary>
    /// Picks a local offset within 0.35 units on each axis. The z component copies the drone's
    /// current world z.
    /// </summary>
    public void NewRandomPos()
    {
        nextPos = new Vector3(Random.Range(-0.35f, 0.35f), Random.Range(-0.35f, 0.35f), transform.position.z);
    }
    public void SetPlayer(int n)
    {
        playerIdx = n;
    }

    /// <summary>
    /// Does nothing while the shield is inactive. Bullets marked DontDestroyOnCollision pass
    /// through. An enemy counts only on the Targettable layer and receives float.MaxValue damage
    /// credited to this drone's player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (shield.activeSelf)
        {
            if (other.tag == "EnemyBullet")
            {
                EnemyBullet_CS enemyBullet = other.GetComponentInObjectOrParent<EnemyBullet_CS>();
                if (enemyBullet != null && !enemyBullet.DontDestroyOnCollision)
                {
                    enemyBullet.DisableDelayed(0);
                }
            }
            else if (other.tag == "Enemy" && LayerMask.LayerToName(other.gameObject.layer) == "Targettable")
            {
                IDestructible_CS destroyable = other.GetComponentInObjectOrParent<IDestructible_CS>();
                if (destroyable != null)
                {
                    destroyable.DecreaseLife(float.MaxValue, playerIdx);
                }
            }
        }
    }

    /// <summary>
    /// Each loop flickers the shield over several frames and pauses 0.1 s with it off. It then
    /// holds the shield on for activeDuration, flickers again, holds it on for 0.1 s and keeps it
    /// off for notActiveDuration. The null checks let the loop keep running if the shield is
    /// destroyed.
    /// </summary>
    IEnumerator ActivationRoutine()
    {

        while (true)
        {
            if (shield != null) { shield.SetActive(true); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(true); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(true); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForSeconds(0.1f);
            if (shield != null) { shield.SetActive(true); }
            yield return new WaitForSeconds(activeDuration);
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(true); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(true); }
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForEndOfFrame();
            if (shield != null) { shield.SetActive(true); }
            yield return new WaitForSeconds(0.1f);
            if (shield != null) { shield.SetActive(false); }
            yield return new WaitForSeconds(notActiveDuration);
        }
    }
}
