/*
 * Runs a wave by handing the enemy prefab and the SetEnemy callback to a sibling
 * SpawnRightRandom_Wave_CS1. That spawner calls SetEnemy for each enemy it creates, which
 * registers the enemy with the wave and starts it moving.
 */
using DG.Tweening;
using UnityEngine;

public class Drill_RandomSin_Wave_CS1 : Base_Wave_CS {

    //Components
    SpawnRightRandom_Wave_CS1 _spawnWave;

    //Methods
    protected override void Awake()
    {
        base.Awake();
        _spawnWave = GetComponent<SpawnRightRandom_Wave_CS1>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
    }

    void SetEnemy(Base_Enemy_CS enemy, params object[] args)
    {
        OnEnemySpawn(enemy);
        enemy.Move();
    }
}
