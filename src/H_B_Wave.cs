/*
 * Wave that gives _enemyPrefab to a SpawnFromPoints_Wave_CS in Awake and runs one firing coroutine
 * per spawned enemy. The loop waits a random _shootRandom interval before every shot, so nothing
 * fires at spawn. _firstShotAtTime is not used.
 */
using System;
using System.Collections;
using UnityEngine;

public class H_B_Wave : Base_Wave_CS
{
    [SerializeField] private Vector2 _shootRandom = default;
    private SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake()
    {
        base.Awake();
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        // The prefab is set in Awake so the no-prefab SpawnEnemies call in Spawn has one to
        // create.
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {        
        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = default)
    {
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }



    private IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));

            // Checked after the wait, since the enemy may have been destroyed during it.
            if (enemy != null)
            {
                enemy.Shoot();

            }
            else
            {
                yield break;
            }
            
        }
    }
    private void OnDestroy()
    {
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
