/*
 * Wave that uses a SpawnFromPoints_Wave_CS. Each spawned enemy starts a firing coroutine, receives
 * the wave's cargo if set, then moves. The coroutine waits a random first delay, then loops,
 * picking pattern 0 or 1 at even odds. Only after pattern 1 does it wait while the H1_big_Enemy is
 * shooting. Every round ends with a random pause from _randShotInterval.
 */
using System;
using System.Collections;
using UnityEngine;

public class H1_big_Wave_CS : Base_Wave_CS
{
    [SerializeField] private Vector2 _randShotInterval = default;
    private SpawnFromPoints_Wave_CS _spawnWave;

    protected override void Awake()
    {
        base.Awake();
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {        
        _spawnWave.SpawnEnemies(_enemyPrefab, Fire);
    }

    private void Fire(Base_Enemy_CS enemy, object[] options)
    {
        // The cast requires Base_Mid_Enemy_CS. The enemy is not passed to OnEnemySpawn here.
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));

        // Cargo is passed only when _cargoWave tests true.
        if (_cargoWave)
        {
            enemy.SetCargo(_cargoWave);
        }

        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if (enemy != null)
            {
                if (UnityEngine.Random.value > 0.5f)
                {
                    enemy.Shoot(0);
                }
                else
                {
                    enemy.Shoot(1);
                    // Fetched on each pattern-1 round. If the object has none, the WaitWhile
                    // passes at once.
                    H1_big_Enemy h1 = enemy.GetComponent<H1_big_Enemy>();

                    yield return new WaitWhile(() => h1 != null && h1.Shooting);
                }
            }
            else
            {
                // A destroyed enemy compares equal to null in Unity, which ends the coroutine.
                yield break;
            }

            

            yield return new WaitForSeconds(UnityEngine.Random.Range(_randShotInterval.x, _randShotInterval.y));
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
