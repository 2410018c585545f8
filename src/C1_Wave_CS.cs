/*
 * Spawns sine-moving enemies from points. Every enemy in a spawned group shares one random phase,
 * so the group moves in step. Each enemy fires at random intervals for as long as its probability
 * rolls keep succeeding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class C1_Wave_CS : Base_Wave_CS
{
  [SerializeField] private Vector2 _shootRandom;
  [SerializeField] private float _shootProb;
  private SpawnFromPoints_Wave_CS _spawnWave;

  protected override void Awake()
  {
    base.Awake();

    _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
    _spawnWave.OnSpawnFinished += SetSpawnFinished;
    _spawnWave.OnEnemyGroupSpawned += OnGroupSpawned;
  }

  public override void Spawn()
  {
    _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
  }

  private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
  {
    OnEnemySpawn(enemy);
    StartCoroutine(FireRoutine(enemy));
    enemy.Move();
  }

  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    while(true)
    {
      // The first failed roll ends shooting for good. With _shootProb 0.5, an enemy fires at least
      // once with chance 0.5 and at least twice with chance 0.25.
      if(enemy != null && UnityEngine.Random.value < _shootProb) enemy.Shoot();
      else yield break;

      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
    }
  }

  private void OnGroupSpawned(List<Base_Enemy_CS> group)
  {
    // One phase per group, in radians from 0 to 2π.
    float phase = UnityEngine.Random.Range(0, 2 * Mathf.PI);
    foreach(Base_Enemy_CS enemy in group)
    {
      if(enemy != null)enemy.GetComponent<Sinusoide_Enemy_CS>().SetPhase(phase);
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnEnemyGroupSpawned -= OnGroupSpawned;
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
