/*
 * Enemies from random right-side positions move until their Coward_Enemy_CS reports arrival. Then
 * each fires a fixed burst of _shots shots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class F1_Wave_CS : Base_Wave_CS
{
  private SpawnRightRandom_Wave_CS _spawnWave;
  [SerializeField] private int _shots = 4;
  [SerializeField] private float _shotsInterval = 1;

  protected override void Awake()
  {
    base.Awake();

    _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
    _spawnWave.OnSpawnFinished += SetSpawnFinished;
  }

  public override void Spawn()
  {
    _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
  }

  private void SetEnemy(Base_Enemy_CS enemy, object[] objects = null)
  {
    OnEnemySpawn(enemy);
    Coward_Enemy_CS coward = enemy.GetComponent<Coward_Enemy_CS>();
    // Firing starts on arrival, not at spawn.
    coward.OnPositionReached += Fire;
    enemy.Move();
  }

  private void Fire(Base_Enemy_CS enemy)
  {
    StartCoroutine(FireRoutine(enemy));
  }

  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    // With the defaults and a first-shot delay d, shots fall at d, d+1, d+2 and d+3 seconds. A
    // destroyed enemy skips its remaining shots, but the loop still waits out the count.
    if(enemy != null)
    for(int i = 0; i < _shots; i++)
    {
      if(enemy != null) enemy.Shoot();

      yield return new WaitForSeconds(_shotsInterval);
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
