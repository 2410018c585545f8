/*
 * Spawns through a sibling SpawnFromPoints_Wave_CS and gives each enemy a coroutine that fires at
 * random, with bullets from weapon 1 set to explode on screen. Awake connects the spawner's
 * finished event and OnDestroy disconnects it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C2_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private float _shootProb;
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
    /// Each cycle waits a fresh _firstShotAtTime delay, then fires with chance _shootProb. Only a
    /// cycle that fired adds the extra _shootRandom pause, and the null check runs only on cycles
    /// that roll a shot.
    /// </summary>
    IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

            if (Random.value < _shootProb)
            {
                if (enemy != null)
                {
                    if (Random.value > 0.5f) enemy.Shoot(0);
                    else enemy.Shoot(1,setFragExplosionForced);
                }
                else yield break;

                yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
            }
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }

    /// <summary>
    /// Passed to Shoot as a per-bullet callback for weapon 1; the bullet must carry a
    /// FragShot_eBullet_CS component, which is told to force its explosion on screen.
    /// </summary>
    private void setFragExplosionForced(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeInScreen(true);
    }
}
