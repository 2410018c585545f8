/*
 * Spawns _enemyPrefab through a sibling SpawnFromPoints_Wave_CS, which calls SetEnemy for each new
 * enemy. The spawner's finished event is connected in Awake and disconnected in OnDestroy.
 * SetEnemy registers the enemy, starts its firing coroutine and calls Move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class B1_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private Vector2 _shootRandom;

    private SpawnFromPoints_Wave_CS _spawnWave;

    protected override void Awake()
    {
        base.Awake();

        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
    {
        OnEnemySpawn(enemy);

        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));

        enemy.Move();
    }

    /// <summary>
    /// Fires weapon 0 or 1 with even odds, then waits while the B1_mid_Enemy component reports
    /// Shooting, so a burst ends before the random _shootRandom pause starts. The routine ends if
    /// the enemy is null after the first delay or at any later shot.
    /// </summary>
    IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        if(enemy!=null)
        {
            B1_mid_Enemy b1Enemy = enemy.GetComponent<B1_mid_Enemy>();

            while (true)
            {
                if (enemy != null)
                {
                    if (Random.value > 0.5f) enemy.Shoot(0);
                    else enemy.Shoot(1);
                }
                else yield break;

                // The null test ends the wait early if the component is destroyed during a burst.
                yield return new WaitWhile(()=> { return b1Enemy != null && b1Enemy.Shooting; });

                yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
            }
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
