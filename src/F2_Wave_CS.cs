/*
 * Spawns curving enemies from points. Setup arrives through the top and bottom spawn events, which
 * scale life, set the curve side, start a firing loop and start movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class F2_Wave_CS : Base_Wave_CS
{
  [SerializeField] private Vector2 _shootRandom;
  [SerializeField] private float _shootProb;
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
    // With no callback, enemies are configured only through the top and bottom events.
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

  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    while(true)
    {
      // Every shot needs a successful roll against _shootProb, and the first miss or a destroyed
      // enemy ends firing. With _shootProb 0.8, an enemy fires at least three times with chance
      // 0.512.
      if(enemy != null && UnityEngine.Random.value < _shootProb) enemy.Shoot();
      else yield break;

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
