/*
 * Wave that launches several child waves on a timer and counts their completions. Update advances
 * _timer. From two seconds after Start, CheckAndSpawn runs every 0.2 seconds and creates each wave
 * whose offset time has been reached, plus an optional meteor wave that is created once. When
 * every child wave has raised OnSpawnFinished, the spawner marks itself finished.
 */
using UnityEngine;

public class MultipleWavesSpawner_CS : Base_Wave_CS {

    private int _counter;

    [SerializeField]
    private Base_Wave_CS[] waves;
    [SerializeField]
    private float[] wavesOffsetTime;

    [SerializeField]
    private MeteorWave_CS _meteorWave;

    [SerializeField]
    private float _meteorOffsetTime;
    private MeteorWave_CS newMeteorWave;
    private bool _meteorsSpawned;
    /// <summary>
    /// Starting at -2 cancels out the two second delay before the first CheckAndSpawn, so the
    /// offsets are counted from roughly that first check.
    /// </summary>
    private float _timer = -2f;

    private void Start()
    {
        InvokeRepeating("CheckAndSpawn", 2f, 0.2f);
    }
    protected override void Update()
    {
        _timer += Time.deltaTime;
        base.Update();
    }

    private void CheckAndSpawn()
    {
        for (int i = 0; i < waves.Length; i++)
        {
            // wavesOffsetTime is read in step with waves, so it needs at least as many entries.
            // Setting a slot to null afterwards keeps that wave from spawning a second time.
            if(_timer >= wavesOffsetTime[i] && waves[i] != null)
            {
                Base_Wave_CS newWave = Instantiate(waves[i], objectsContainer);
                newWave.Spawn();
                newWave.OnSpawnFinished += SpawnFinished;
                waves[i] = null;
            }
        }

        if (_meteorWave != null && !_meteorsSpawned)
        {
            if (_timer >= _meteorOffsetTime)
            {
                // Set before creating the wave so that the meteor wave spawns only once.
                _meteorsSpawned = true;
                newMeteorWave = Instantiate(_meteorWave, objectsContainer);
            }
        }
    }


    public override void Spawn()
    {
        
    }

    private void SpawnFinished()
    {
        _counter++;
        // Compared against the full array length, so with three waves the third completion marks
        // the spawner finished.
        if(_counter == waves.Length)
        {
            _spawnFinished = true; 
        }
    }
}
