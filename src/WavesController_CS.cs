/*
 * Schedules a level. StartSpawn launches concurrent coroutines for the main waves, meteor waves,
 * single pooled meteors, one cargo wave and hazards, which share the container transforms whose
 * child counts tell how many waves are active. The main loop picks each wave from a pool near the
 * current level and waits on it for a scaled time until LEVEL_TIME is used up. It then stops the
 * other routines, clears the field, shows the boss presentation, places the players and spawns the
 * level's boss. Awake must run first to build the containers and pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class WavesController_CS : MonoBehaviour
{
    [Header("Debug")]
    [SerializeField] private Text _actualLevel;
    [SerializeField] private Text _choosedLevel;
    [SerializeField] private Text _timer;
    /// <summary>
    /// Must be above 3: Awake subtracts three and WavesRoutine divides by the rest, so a value of 3
    /// leaves no rolls and an integer division by zero.
    /// </summary>
    [SerializeField] int _dices = 6;
    [Header("__")]
    [SerializeField] private GameObject[] _bossesGameObjects;
    [SerializeField] private Base_Wave_CS[] _cargosWaves;
    [SerializeField] private MeteorWave_CS[] _meteorsWaves;
    /// <summary>
    /// This is the per-second chance of a meteor wave, multiplied by current level + 1, so 0.05 at
    /// level 2 gives 0.15.
    /// </summary>
    [Range(0, 1)] [SerializeField] private float _meteroProb;

    Base_Wave_CS[] _hazardsWaves;
    Transform _smallWavesContainer;
    Transform _mediumWavesContainer;
    Transform _bigWavesContainer;
    Transform _hazardsContainer;

    /// <summary>
    /// Level time advances only while a spawned wave is waited on or after a failed search, not
    /// while WavesRoutine waits for a free slot.
    /// </summary>
    private float LEVEL_TIME = 85;
    /// <summary>
    /// Only the first wave, while this is still zero, gets its wait cut to 70%.
    /// </summary>
    int _wavesCounter;
    /// <summary>
    /// Picked waves are removed from their level's list, and InitializeWaves refills every level
    /// once a chosen one is empty.
    /// </summary>
    Dictionary<int, List<Base_Wave_CS>> _wavesByLevel = new Dictionary<int, List<Base_Wave_CS>>();
    Dictionary<int, List<Base_Wave_CS>> _hazardsByLevel = new Dictionary<int, List<Base_Wave_CS>>();

    Base_Wave_CS _cargoWave;
    MeteorWave_CS _activeMeteroWave;
    /// <summary>
    /// The previous pick is skipped in the next search.
    /// </summary>
    Base_Wave_CS _lastWave;
    Base_Wave_CS _activeHazard;
    /// <summary>
    /// HazardRoutine sets this flag; it doubles the wait on the current wave and is cleared after
    /// it.
    /// </summary>
    bool _hazardJustSpawned;

    BossPresentation_CS _bossPresentation;
    /// <summary>
    /// Holds the level of the latest pick and stays -1 until the first one; HazardRoutine draws
    /// from this level and stays idle before that.
    /// </summary>
    int _choosed = -1;
    float _cargoTime;

    /// <summary>
    /// Cargo waves count too, since they sit in the containers; meteor waves do not.
    /// </summary>
    int ActiveWaves { get { return _smallWavesContainer.childCount + _mediumWavesContainer.childCount + _bigWavesContainer.childCount + (_activeHazard ? 1 : 0); } }

    private void Awake()
    {
        // The inspector value counts three extra dice, so the default 6 rolls three.
        _dices -= 3;
        _bossPresentation = Instantiate(Resources.Load<BossPresentation_CS>("BossPresentation"));
        _bossPresentation.gameObject.SetActive(false);

        _smallWavesContainer = new GameObject("SmallWavesContainer").transform;
        _mediumWavesContainer = new GameObject("MediumWavesContainer").transform;
        _bigWavesContainer = new GameObject("BigWavesContainer").transform;
        _hazardsContainer = new GameObject("HazardWavesContainer").transform;
        _smallWavesContainer.SetParent(transform);
        _mediumWavesContainer.SetParent(transform);
        _bigWavesContainer.SetParent(transform);
        _hazardsContainer.SetParent(transform);

        InitializeWaves();
        _cargoTime = UnityEngine.Random.Range(30f, 35f);

        _actualLevel.text = "Actual level " + LevelManager_CS.Instance.GetCurrentLevel().ToString();
    }
    private void Start()
    {
        SoundManager_cs.Instance.PlayRandomGameTheme();
    }

    /// <summary>
    /// Both dictionaries are rebuilt from the Resources prefabs, so every wave removed by earlier
    /// picks is back afterwards.
    /// </summary>
    private void InitializeWaves()
    {
        Base_Wave_CS[] big_waves = Resources.LoadAll<Base_Wave_CS>("Waves/Big/Old");
        Base_Wave_CS[] medium_waves = Resources.LoadAll<Base_Wave_CS>("Waves/Medium/Old");
        Base_Wave_CS[] small_waves = Resources.LoadAll<Base_Wave_CS>("Waves/Small/Old");
        _hazardsWaves = Resources.LoadAll<Base_Wave_CS>("Waves/Hazards");

        _wavesByLevel = new Dictionary<int, List<Base_Wave_CS>>();
        // Keys 0 to 6 exist even with no wave of that level, so lookups there never miss and the
        // largest key is at least 6.
        for (int i = 0; i < 7; i++)
        {
            _wavesByLevel.Add(i, new List<Base_Wave_CS>());
        }
        foreach (var li in big_waves)
        {
            if (!_wavesByLevel.ContainsKey(li.Level))
            {
                _wavesByLevel.Add(li.Level, new List<Base_Wave_CS>());
            }
            _wavesByLevel[li.Level].Add(li);
        }
        foreach (var li in medium_waves)
        {
            if (!_wavesByLevel.ContainsKey(li.Level))
            {
                _wavesByLevel.Add(li.Level, new List<Base_Wave_CS>());
            }
            _wavesByLevel[li.Level].Add(li);
        }
        foreach (var li in small_waves)
        {
            if (!_wavesByLevel.ContainsKey(li.Level))
            {
                _wavesByLevel.Add(li.Level, new List<Base_Wave_CS>());
            }
            _wavesByLevel[li.Level].Add(li);
        }

        _hazardsByLevel = new Dictionary<int, List<Base_Wave_CS>>();
        for (int i = 0; i < 7; i++)
        {
            _hazardsByLevel.Add(i, new List<Base_Wave_CS>());
        }
        foreach (var h in _hazardsWaves)
        {
            if (!_hazardsByLevel.ContainsKey(h.Level))
            {
                _hazardsByLevel.Add(h.Level, new List<Base_Wave_CS>());
            }
            _hazardsByLevel[h.Level].Add(h);
        }
    }

    public void StartSpawn()
    {
        // Only an active object can start coroutines; they are started by name so WavesRoutine can
        // stop them by name.
        if (gameObject.activeSelf)
        {
            StartCoroutine("WavesRoutine");
            StartCoroutine("MeteorsRoutine");
            StartCoroutine("SingleMeteorRoutine");
            StartCoroutine("CargoRoutine");
            StartCoroutine("HazardRoutine");
        }
    }

    IEnumerator WavesRoutine()
    {
        float elapsedTime = 0;

        while (elapsedTime < LEVEL_TIME)
        {
            yield return new WaitWhile(() => ActiveWaves >= 3);

            // The rolls, each from -6 to 6, are averaged with integer division truncating toward
            // zero: 4, -2 and 5 sum to 7 and give 2, while -6, -6 and 1 give -3.
            int random = 0;
            for (int i = 0; i < _dices; i++)
            {
                random += UnityEngine.Random.Range(-6, 7);
            }
            random /= _dices;
            _choosed = LevelManager_CS.Instance.GetCurrentLevel() + random;
            int maxLevelOffset = 2;
            // At level 0 an offset of -3 becomes -2 and then 0.
            _choosed = Mathf.Clamp(_choosed, LevelManager_CS.Instance.GetCurrentLevel() - maxLevelOffset, LevelManager_CS.Instance.GetCurrentLevel() + maxLevelOffset);
            _choosed = Mathf.Clamp(_choosed, 0, _wavesByLevel.Keys.Max());

            // This reloads every level's pool. A level that still has no waves makes the search
            // below find nothing, and the loop retries after a second.
            if (_wavesByLevel[_choosed].Count == 0)
            {
                InitializeWaves();
            }

            // Shuffling a copy gives a random order without touching the pool.
            var randomizedWavesOfLevel = _wavesByLevel[_choosed].ToArray();
            randomizedWavesOfLevel.Shuffle();

            bool waveFound = false;
            // Medium waves fit while at most one medium is active. Big waves fit only with none
            // active and outside the five seconds up to the cargo time: with _cargoTime 32, they
            // are refused for elapsedTime above 27 up to 32.
            for (int i = 0; i < randomizedWavesOfLevel.Length; i++)
            {
                if (randomizedWavesOfLevel[i] == _lastWave)
                {
                    continue;
                }
                else if (randomizedWavesOfLevel[i].Type == WaveType.Small)
                {
                    waveFound = true;
                    _lastWave = randomizedWavesOfLevel[i];
                    break;
                }
                else if (randomizedWavesOfLevel[i].Type == WaveType.Medium && _mediumWavesContainer.childCount <= 1)
                {
                    waveFound = true;
                    _lastWave = randomizedWavesOfLevel[i];
                    break;
                }
                else if (randomizedWavesOfLevel[i].Type == WaveType.Big && _bigWavesContainer.childCount <= 0)
                {
                    if (elapsedTime > _cargoTime - 5 && elapsedTime <= _cargoTime)
                        continue;
                    waveFound = true;
                    _lastWave = randomizedWavesOfLevel[i];
                    break;
                }
            }

            if (!waveFound)
            {
                // When nothing fits, one second passes and is counted as level time before the
                // next roll.
                yield return new WaitForSeconds(1);
                elapsedTime++;
                _timer.text = elapsedTime.ToString("0.00");
                Debug.Log("Wave lev 1" + _wavesByLevel[1].Count);
                continue;
            }

            _wavesByLevel[_choosed].Remove(_lastWave);

            Base_Wave_CS wave = Instantiate(_lastWave);
            switch (wave.Type)
            {
                case WaveType.Small:
                    wave.transform.SetParent(_smallWavesContainer);
                    break;
                case WaveType.Medium:
                    wave.transform.SetParent(_mediumWavesContainer);
                    break;
                case WaveType.Big:
                    wave.transform.SetParent(_bigWavesContainer);
                    break;
            }
            wave.Spawn();
            float waveElapsedTime = 0;
            // The wait is WaveTime, doubled while a cargo wave exists or a hazard just spawned,
            // and cut to 70% for the first wave. WaveTime 10 gives 7 seconds first, then 10, or 20
            // with cargo. It ends early if the wave object is destroyed.
            while (wave != null && waveElapsedTime < wave.WaveTime * 1 * (_cargoWave == null && !_hazardJustSpawned ? 1 : 2) * (_wavesCounter == 0 ? 0.7f : 1))
            {
                waveElapsedTime += Time.deltaTime;
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                _timer.text = elapsedTime.ToString("0.00");
            }
            // Each hazard lengthens at most one wave wait.
            _hazardJustSpawned = false;
            _wavesCounter++;
        }
        float waitingBoss = 0;
        // Remaining waves get up to five seconds to clear before the cleanup.
        while (waitingBoss < 5 && ActiveWaves > 0)
        {
            waitingBoss += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }


        // These routines are stopped first because DestroyAll destroys the containers they read.
        StopCoroutine("CargoRoutine");
        StopCoroutine("HazardRoutine");
        StopCoroutine("MeteorsRoutine");
        StopCoroutine("SingleMeteorRoutine");

        LevelManager_CS.Instance.GetPlayer(0).SetPlayable(false);
        LevelManager_CS.Instance.GetPlayer(1).SetPlayable(false);
        DestroyAll();
        yield return new WaitForSeconds(0.6f);

        _bossPresentation.gameObject.SetActive(true);
        _bossPresentation.PlayAnimation(LevelManager_CS.Instance.GetCurrentLevel());
        FindObjectOfType<BackgroundManager_CS>().StopKinetics();
        yield return new WaitForSeconds(0.3f);
        // Players go a quarter of the screen width from the left, 10 units in front of the camera:
        // two players at three-quarter and quarter height, a single player at mid height.
        if (GameManager_cs.Instance.GetPlayer2Active())
        {
            LevelManager_CS.Instance.GetPlayer(0).transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.75f, 10));
            LevelManager_CS.Instance.GetPlayer(1).transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.25f, 10));
        }
        else
        {
            LevelManager_CS.Instance.GetPlayer(0).transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.5f, 10));
        }
        yield return new WaitForSeconds(5);
        LevelManager_CS.Instance.GetPlayer(0).SetPlayable(true);
        LevelManager_CS.Instance.GetPlayer(1).SetPlayable(true);
        SoundManager_cs.Instance.PlayBossTheme();
        // _bossesGameObjects needs an entry for each level index in use.
        GameObject bossGO = Instantiate(_bossesGameObjects[LevelManager_CS.Instance.GetCurrentLevel()]);
        Boss_CS boss = bossGO.GetComponentInChildren<Boss_CS>();

    }

    /// <summary>
    /// Clears the field before the boss: first the meteor wave and pooled meteors, then each
    /// container in turn, then the active hazard, the enemy bullets and any enemy left elsewhere.
    /// After it runs, the container fields point at destroyed objects, so nothing that reads them
    /// may run again.
    /// </summary>
    private void DestroyAll()
    {
        if (_activeMeteroWave != null)
        {
            Destroy(_activeMeteroWave.gameObject);
        }
        MeteorsPooling_CS.DeactivateMeteors();
        MeteorsPooling_CS.DeactivateMeteors();

        Base_Wave_CS[] waves = null;
        Base_Enemy_CS[] enemies = null;

        waves = _smallWavesContainer.GetComponentsInChildren<Base_Wave_CS>();
        foreach (var e in waves)
        {
            // This destroys only the wave script component; its GameObject goes with the
            // container.
            Destroy(e);
        }
        enemies = _smallWavesContainer.GetComponentsInChildren<Base_Enemy_CS>();
        foreach (var e in enemies)
        {
            e.Death(false);
        }
        Destroy(_smallWavesContainer.gameObject);

        waves = _mediumWavesContainer.GetComponentsInChildren<Base_Wave_CS>();
        foreach (var e in waves)
        {
            Destroy(e);
        }
        enemies = _mediumWavesContainer.GetComponentsInChildren<Base_Enemy_CS>();
        foreach (var e in enemies)
        {
            e.Death(false);
        }
        Destroy(_mediumWavesContainer.gameObject);

        waves = _bigWavesContainer.GetComponentsInChildren<Base_Wave_CS>();
        foreach (var e in waves)
        {
            Destroy(e);
        }
        enemies = _bigWavesContainer.GetComponentsInChildren<Base_Enemy_CS>();
        foreach (var e in enemies)
        {
            if (e != null)
            {
                e.Death(false);
            }
        }
        Destroy(_bigWavesContainer.gameObject);

        if (_activeHazard != null)
        {
            enemies = _activeHazard.GetComponentsInChildren<Base_Enemy_CS>();
            foreach (var e in enemies)
            {
                if (e != null)
                {
                    e.Death(false);
                }
            }
            Destroy(_activeHazard.gameObject);
        }

        Debug.LogWarning("Leggi commento nel codice");
        EnemyBullet_CS[] bullets = FindObjectsOfType<EnemyBullet_CS>();
        foreach (var e in bullets)
        {
            if (e != null)
            {
                e.DisableDelayed(0);
            }
        }

        // Catches enemies parented outside the containers.
        Base_Enemy_CS[] remained = FindObjectsOfType<Base_Enemy_CS>();
        foreach (var e in remained)
        {
            if (e != null)
            {
                Destroy(e.gameObject);
            }
        }
    }

    IEnumerator MeteorsRoutine()
    {
        while (true)
        {
            // Checked once per second; another meteor wave can start only after the previous one's
            // object is destroyed.
            if (_activeMeteroWave == null && UnityEngine.Random.value < _meteroProb * (LevelManager_CS.Instance.GetCurrentLevel() + 1))
            {
                // Otherwise one of the remaining prefabs is chosen, since integer Random.Range
                // excludes its upper bound; this branch needs at least two entries.
                if (UnityEngine.Random.value < 0.6f)
                {
                    _activeMeteroWave = Instantiate(_meteorsWaves[0]);
                }
                else
                {
                    _activeMeteroWave = Instantiate(_meteorsWaves[UnityEngine.Random.Range(1, _meteorsWaves.Length)]);
                }
            }

            yield return new WaitForSeconds(1);
        }
    }
    IEnumerator SingleMeteorRoutine()
    {
        while (true)
        {
            // There is a 15% chance each second to launch one pooled meteor of a random size, and
            // nothing launches when the pool returns none.
            if (UnityEngine.Random.value < 0.15f)
            {
                MeteorSize[] sizes = (MeteorSize[])Enum.GetValues(typeof(MeteorSize));
                MeteorSize size = sizes[UnityEngine.Random.Range(0, sizes.Length)];
                Meteor_CS meteor = MeteorsPooling_CS.GetAMeteroOfSize(size);
                if (meteor != null)
                {
                    // The meteor starts just past the right edge at a random height, drifts left
                    // at 1.5 to 3 units per second and spins up to 30 degrees per second either
                    // way.
                    meteor.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, UnityEngine.Random.value, 10));
                    Rigidbody2D rb = meteor.GetComponent<Rigidbody2D>();
                    rb.velocity = Vector2.left * UnityEngine.Random.Range(1.5f, 3f);
                    rb.angularVelocity = UnityEngine.Random.Range(-30f, 30f);
                }
            }

            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Runs once, spawning a single cargo wave after _cargoTime.
    /// </summary>
    IEnumerator CargoRoutine()
    {
        yield return new WaitForSeconds(_cargoTime);
        // From level 4 the cargo waits while a big wave and two medium waves leave it no room.
        yield return new WaitWhile(() => LevelManager_CS.Instance.GetCurrentLevel() >= 4 && _bigWavesContainer.childCount > 0 && _mediumWavesContainer.childCount >= 2);
        Base_Wave_CS waveToInstantiate = null;
        // Below level 4 the first prefab is used. From level 4 the choice depends on room: random
        // among all when big and medium both have room, index 0 when only the big container is
        // empty, index 1 when only medium has room. So _cargosWaves needs two entries there.
        if (LevelManager_CS.Instance.GetCurrentLevel() < 4)
        {
            waveToInstantiate = _cargosWaves[0];
        }
        else
        {
            if (_bigWavesContainer.childCount == 0 && _mediumWavesContainer.childCount < 2)
            {
                waveToInstantiate = _cargosWaves[UnityEngine.Random.Range(0, _cargosWaves.Length)];
            }
            else if (_bigWavesContainer.childCount == 0)
            {
                waveToInstantiate = _cargosWaves[0];
            }
            else if (_mediumWavesContainer.childCount < 2)
            {
                waveToInstantiate = _cargosWaves[1];
            }
        }
        // The wait above leaves room for one of them, so a wave is always chosen.
        _cargoWave = Instantiate(waveToInstantiate);
        _cargoWave.SetCargo(true);
        _cargoWave.Spawn();
        // Parenting puts the cargo into ActiveWaves and the container limits.
        switch (_cargoWave.Type)
        {
            case WaveType.Small:
                _cargoWave.transform.SetParent(_smallWavesContainer);
                break;
            case WaveType.Medium:
                _cargoWave.transform.SetParent(_mediumWavesContainer);
                break;
            case WaveType.Big:
                _cargoWave.transform.SetParent(_bigWavesContainer);
                break;
        }
    }

    IEnumerator HazardRoutine()
    {
        while (true)
        {
            // Once a level has been picked and no hazard exists, the routine waits 18 to 40
            // seconds and then draws from whichever level is picked at that moment.
            if (_choosed != -1 && _activeHazard == null)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(18f, 40f));
                var hazardsOfLevel = _hazardsByLevel[_choosed];
                // Hazards stay in their pool, so one can repeat; an empty pool means another full
                // wait.
                if (hazardsOfLevel.Count > 0)
                {
                    _activeHazard = Instantiate(hazardsOfLevel[UnityEngine.Random.Range(0, hazardsOfLevel.Count)]);
                    _activeHazard.Spawn();
                    _activeHazard.transform.SetParent(_hazardsContainer);
                    _hazardJustSpawned = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// All coroutines stop, the wave loop included, but spawned waves, meteors and enemies stay in
    /// place.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
    }
}
