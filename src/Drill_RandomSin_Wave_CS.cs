/*
 * Scales the life of each enemy from the random right-side spawner to the level gap and starts it
 * moving. This wave never tells enemies to shoot.
 */
using UnityEngine;
using DG.Tweening;

public class Drill_RandomSin_Wave_CS : Base_Wave_CS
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
