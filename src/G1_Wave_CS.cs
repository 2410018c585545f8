/*
 * Spawns sine-moving enemies from random right-side positions and gives each spawned group one
 * shared random phase. Each enemy keeps firing on random rolls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class G1_Wave_CS : Base_Wave_CS
{
  [SerializeField] private float _shootProb;
  [SerializeField] private Vector2 _shootRandom;
  private SpawnRightRandom_Wave_CS _spawnWave;

  protected override void Awake()
  {
    base.Awake();

    _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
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
      // The else belongs to the inner if, so a failed roll only skips this shot. The loop ends
      // only when a roll succeeds on a destroyed enemy, unlike C1 and F2, where a miss ends
      // firing.
      if(UnityEngine.Random.value < _shootProb)
      if(enemy != null) enemy.Shoot();
      else yield break;

      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
    }
  }

  private void OnGroupSpawned(List<Base_Enemy_CS> group)
  {
    // Giving every group member the same phase keeps the group's wave motion in step.
    float phase = UnityEngine.Random.Range(0, 2 * Mathf.PI);
    foreach(Base_Enemy_CS enemy in group)
    {
      if(enemy != null) enemy.GetComponent<Sinusoide_Enemy_CS>().SetPhase(phase);
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnEnemyGroupSpawned -= OnGroupSpawned;
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
