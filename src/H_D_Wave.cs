/*
 * Wave that fires all its enemies together from one loop. Awake hooks the spawner's top, bottom
 * and finished events and sets its prefab, and Start launches the loop. Each spawned enemy joins a
 * shared list and moves, and the top and bottom events set its H_D_CS side. After a random first
 * delay, the loop makes every live listed enemy shoot, then waits a random _shootRandom pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H_D_Wave : Base_Wave_CS
{
    [SerializeField] private Vector2 _shootRandom = default;
    private SpawnFromPoints_Wave_CS _spawnPoints;
    private List<Base_Enemy_CS> _enemies = new List<Base_Enemy_CS>();

    protected override void Awake()
    {
        base.Awake();
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.OnTopSpawn += OnTopSpawn;
        _spawnPoints.OnBottomSpawn += OnBottomSpawn;
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
    }

    private void Start()
    {
        // Started from Start, so the first-shot delay counts from when this wave object starts,
        // not from the first spawn.
        StartCoroutine("FireRoutine");
    }

    public override void Spawn()
    {
        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = default)
    {
        // Destroyed enemies stay in the list; the firing loop skips them with its null check.
        _enemies.Add(enemy);

        enemy.Move();
    }

    private IEnumerator FireRoutine()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if (_enemies.Count > 0)
            {
                foreach (Base_Enemy_CS enemy in _enemies)
                {
                    if (enemy != null)
                    {
                        enemy.Shoot();
                    }
                }   

                yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
            }
            else
            {
                // With an empty list, yielding null waits one frame before checking again, so the
                // loop never runs without pausing.
                yield return null;
            }
        }
    }

    private void OnTopSpawn(Base_Enemy_CS enemy)
    {
        // Every spawned enemy must carry H_D_CS, since the result is used without a check.
        enemy.GetComponent<H_D_CS>().SetTop(true);
    }

    private void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        enemy.GetComponent<H_D_CS>().SetTop(false);
    }

    private void OnDestroy()
    {
        _spawnPoints.OnTopSpawn -= OnTopSpawn;
        _spawnPoints.OnBottomSpawn -= OnBottomSpawn;
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
