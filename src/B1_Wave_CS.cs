/*
 * Spawns curving enemies from points through SpawnFromPoints_Wave_CS. Per-enemy setup comes
 * through the top and bottom spawn events rather than a callback. Each enemy has its life scaled,
 * its curve side set and an endless firing loop started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class B1_Wave_CS : Base_Wave_CS
{
  [SerializeField] private Vector2 _shootRandom;
  private SpawnFromPoints_Wave_CS _spawnWave;

  protected override void Awake()
  {
    base.Awake();

    _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
    _spawnWave.OnSpawnFinished += SetSpawnFinished;
    _spawnWave.OnTopSpawn += OnTopSpawn;
    _spawnWave.OnBottomSpawn += OnBottomSpawn;
  }

  public override void Spawn()
  {
    // Because the callback is null, setup depends entirely on OnTopSpawn and OnBottomSpawn being
    // raised.
    _spawnWave.SpawnEnemies(_enemyPrefab, null);
  }

  private void OnTopSpawn(Base_Enemy_CS enemy)
  {
    OnEnemySpawn(enemy);
    enemy.GetComponent<Curve_Enemy_CS>().SetFromTop(true);
    StartCoroutine(FireRoutine(enemy));
    enemy.Move();
  }

  private void OnBottomSpawn(Base_Enemy_CS enemy)
  {
    OnEnemySpawn(enemy);
    enemy.GetComponent<Curve_Enemy_CS>().SetFromTop(false);
    StartCoroutine(FireRoutine(enemy));
    enemy.Move();
  }

  private void Fire(Base_Enemy_CS enemy)
  {
    StartCoroutine(FireRoutine(enemy));
  }

  /// <summary>
  /// After one delay drawn from _firstShotAtTime, the enemy shoots every _shootRandom seconds until
  /// it is destroyed. Unity's null check on a destroyed enemy then ends the coroutine.
  /// </summary>
  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    while(true)
    {
      if(enemy != null) {
        enemy.Shoot();
      } else yield break;

      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnTopSpawn -= OnTopSpawn;
    _spawnWave.OnBottomSpawn -= OnBottomSpawn;
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
