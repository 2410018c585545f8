/*
 * Spawns accelerating enemies from points. Each one keeps shooting while it is on screen, and its
 * firing ends once it starts accelerating or is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class D2_Wave_CS : Base_Wave_CS
{
  [SerializeField] private Vector2 _shootRandom;
  private SpawnFromPoints_Wave_CS _spawnWave;

  protected override void Awake()
  {
    base.Awake();

    _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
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
    Accelleration_Enemy_CS accEnemy = enemy.GetComponent<Accelleration_Enemy_CS>();
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    while(true)
    {
      // Once the enemy is accelerating, this routine never fires for it again.
      if(accEnemy.Accellerating) yield break;

      if(enemy == null) yield break;

      // An off-screen enemy skips the shot, but the loop keeps waiting, so firing resumes when it
      // comes into view.
      if(enemy.GetRenderer().isVisible)
      {
        if(enemy == null) yield break;
        enemy.Shoot();
      }
      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
