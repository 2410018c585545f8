/*
 * Spawns enemies through the SpawnRightRandom_Wave_CS on the same object; each enemy is registered
 * with the base wave and moves immediately, and the spawner's finish event marks the wave
 * finished.
 */
using UnityEngine;

public class Roll_Random_Wave_CS : Base_Wave_CS
{
    SpawnRightRandom_Wave_CS _spawnWave;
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
    private void SetEnemy(Base_Enemy_CS enemy, params object[] args)
    {
        OnEnemySpawn(enemy);
        enemy.Move();
    }
}
