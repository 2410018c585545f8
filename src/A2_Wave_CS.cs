/*
 * Spawns enemies through the sibling SpawnRightRandom_Wave_CS and scales each one's life. Each
 * enemy fires a short burst once its Coward_Enemy_CS reports that it has reached its position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class A2_Wave_CS : Base_Wave_CS
{
  [SerializeField] private A2_Enemy _enemy;
  private SpawnRightRandom_Wave_CS _spawnWave;

  protected override void Awake()
  {
    base.Awake();

    _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
    _spawnWave.OnSpawnFinished += SetSpawnFinished;
  }

  public override void Spawn()
  {
    _spawnWave.SpawnEnemies(_enemy, SetEnemy);
  }

  private void SetEnemy(Base_Enemy_CS enemy, object[] objects = null)
  {
    OnEnemySpawn(enemy);
    Coward_Enemy_CS coward = enemy.GetComponent<Coward_Enemy_CS>();
    // Shooting begins when the enemy arrives, not when it spawns.
    coward.OnPositionReached += Fire;
    enemy.Move();
  }

  private void Fire(Base_Enemy_CS enemy)
  {
    StartCoroutine(FireRoutine(enemy));
  }

  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    // Random.Range with int arguments excludes the upper bound, so this is always 2. That gives
    // two shots, each followed by a 0.5–1 s wait.
    for(int i = 0; i < UnityEngine.Random.Range(2, 3); i++)
    {
      if(enemy != null) enemy.Shoot();

      yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));
    }
  }
  
  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
