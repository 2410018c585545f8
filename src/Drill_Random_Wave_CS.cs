/*
 * Scales the life of each enemy produced by the right-side random spawner for the level gap and
 * sets it moving. No firing is scheduled here.
 */
using UnityEngine;
using DG.Tweening;

public class Drill_Random_Wave_CS : Base_Wave_CS
{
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

  private void SetEnemy(Base_Enemy_CS enemy, object[] options)
  {
    OnEnemySpawn(enemy);
    enemy.Move();
  }
}
