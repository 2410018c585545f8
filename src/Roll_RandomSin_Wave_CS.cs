/*
 * Spawns enemies through the SpawnRightRandom_Wave_CS on the same object, registering each with
 * the base wave and setting it moving at once; the spawner's finish event ends the wave.
 */
using UnityEngine;

public class Roll_RandomSin_Wave_CS : Base_Wave_CS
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
