/*
 * Hands spawning of _enemyPrefab to a sibling SpawnFromPoints_Wave_CS, which calls SetEnemy for
 * each enemy it creates. Awake connects the spawner's finished event to SetSpawnFinished and
 * OnDestroy disconnects it. Each enemy is registered, given a firing coroutine and set moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A2_mid_Wave_CS : Base_Wave_CS
{
    private SpawnFromPoints_Wave_CS _spawnWave;
    [SerializeField]
    private Vector2 _randShoots;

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

    private void SetEnemy(Base_Enemy_CS enemy, object[] objects = null)
    {
        OnEnemySpawn(enemy);

        Coward_Enemy_CS cowardEnemy = enemy.GetComponent<Coward_Enemy_CS>();

        Fire(enemy);

        enemy.Move();
    }

    private void Fire(Base_Enemy_CS enemy)
    {
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
    }

    /// <summary>
    /// After a random first delay, fires weapon 0 or 1 with even odds once per random _randShoots
    /// interval; when the enemy compares null the shot is skipped and the loop goes on waiting.
    /// </summary>
    IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        while (true)
        {
            if (enemy!=null)
            {
                if (Random.value > 0.5f) enemy.Shoot(0);
                else enemy.Shoot(1);
            }

            yield return new WaitForSeconds(Random.Range(_randShoots.x, _randShoots.y));
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
