/*
 * Spawns curving enemies from points and handles each one in two places. The spawn callback scales
 * life and starts shooting. The top and bottom events set the curve side and start movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class C2_Wave_CS : Base_Wave_CS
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
    _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
  }

  /// <summary>
  /// Move is not called here; movement is started only by OnTopSpawn or OnBottomSpawn.
  /// </summary>
  private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
  {
    OnEnemySpawn(enemy);
    StartCoroutine(FireRoutine(enemy));
  }

  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    // Each shot waits a fresh _shootRandom interval first. So the first shot lands at the
    // first-shot delay plus one interval, and firing stops once the enemy is destroyed.
    if(enemy != null)
    while(true)
    {
      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
      if(enemy != null) enemy.Shoot();
      else yield break;
    }
  }

  private void OnTopSpawn(Base_Enemy_CS enemy)
  {
    enemy.GetComponent<Curve_Enemy_CS>().SetFromTop(true);
    enemy.Move();
  }

  private void OnBottomSpawn(Base_Enemy_CS enemy)
  {
    enemy.GetComponent<Curve_Enemy_CS>().SetFromTop(false);
    enemy.Move();
  }

  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    _spawnWave.OnTopSpawn -= OnTopSpawn;
    _spawnWave.OnBottomSpawn -= OnBottomSpawn;
  }
}
