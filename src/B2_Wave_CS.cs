/*
 * Spawns enemies from random right-side positions, scales their life, starts them moving and keeps
 * each one shooting until it is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class B2_Wave_CS : Base_Wave_CS
{
  [SerializeField] private Vector2 _shootRandom;
  private SpawnRightRandom_Wave_CS _spawnWave;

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

  private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
  {
    OnEnemySpawn(enemy);
    StartCoroutine(FireRoutine(enemy));
    enemy.Move();
  }

  private IEnumerator FireRoutine(Base_Enemy_CS enemy)
  {
    while(true)
    {
      // Both delays are drawn again on every cycle, so the gap between shots is their sum. With
      // _firstShotAtTime (1,2) and _shootRandom (0.5,1), the gap is 1.5–3 s.
      yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

      // A destroyed enemy compares equal to null in Unity, which ends the loop.
      if(enemy != null)  enemy.Shoot();
      else yield break;

      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
