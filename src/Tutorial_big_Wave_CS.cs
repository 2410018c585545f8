/*
 * Wave that spawns from points and starts a firing loop for each enemy. It hands over the cargo if
 * set, and calls StopSpawns on the H1_big_Enemy before it moves. The loop waits a random first
 * delay, then picks pattern 0 or 1 at even odds. After pattern 1 it waits while the enemy is
 * shooting, then pauses a random _randShotInterval time.
 */
using System.Collections;
using UnityEngine;

public class Tutorial_big_Wave_CS : Base_Wave_CS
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
        // The cast requires Base_Mid_Enemy_CS.
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));

        if (_cargoWave)
        {
            enemy.SetCargo(_cargoWave);
        }

        ((H1_big_Enemy)enemy).StopSpawns();
        // Movement starts only after StopSpawns, whose cast limits this wave to H1_big_Enemy
        // prefabs.
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        // Random here is UnityEngine.Random, since the file does not import System.
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if (enemy != null)
            {
                if (Random.value > 0.5f)
                {
                    enemy.Shoot(0);
                }
                else
                {
                    enemy.Shoot(1);
                    H1_big_Enemy h1 = enemy.GetComponent<H1_big_Enemy>();

                    // If the object has no H1_big_Enemy, this passes at once.
                    yield return new WaitWhile(() => h1 != null && h1.Shooting);
                }
            }
            else
            {
                yield break;
            }



            yield return new WaitForSeconds(Random.Range(_randShotInterval.x, _randShotInterval.y));
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
