/*
 * Wave that gives a SpawnFromPoints_Wave_CS its prefab in Awake. For each spawned enemy it runs a
 * coroutine that waits a random first-shot delay. The coroutine then alternates a shot and a
 * random _shootRandom pause until the enemy is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class H_E_Wave : Base_Wave_CS
{
    [SerializeField] private Vector2 _shootRandom = default;
    private SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake()
    {
        base.Awake();
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {        
        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = default)
    {
        // The coroutine starts before Move, so both timers count from the moment of spawn.
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if (enemy != null)
            {
                enemy.Shoot();

            }
            else
            {
                // A destroyed enemy reads as null in Unity, which ends only this enemy's
                // coroutine.
                yield break;
            }

            // For example, _shootRandom (1, 3) gives each gap a float from 1 to 3 seconds, drawn
            // again every round.
            yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }

    private void OnDestroy()
    {
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
