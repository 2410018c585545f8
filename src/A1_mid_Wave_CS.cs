/*
 * Spawns a wave through a sibling SpawnFromPoints_Wave_CS component and steers each enemy by the
 * side it was reported from. Awake connects the spawner's top, bottom and finished events to this
 * wave, and OnDestroy removes the same three handlers, so Spawn only has to start the spawner.
 * Each spawned enemy gets a tilted velocity, a firing coroutine and then Move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class A1_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private float _angle;
    [SerializeField]
    private Vector2 _shootRandom;
    [SerializeField]
    private float _velocity;

    private SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake()
    {
        base.Awake();

        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
        _spawnPoints.OnTopSpawn += OnTopSpawn;
        _spawnPoints.OnBottomSpawn += OnBottomSpawn;
    }

    public override void Spawn()
    {
        _spawnPoints.SpawnEnemies();
    }

    /// <summary>
    /// Waits a random first delay, then fires weapon 0 or 1 with even odds at random _shootRandom
    /// intervals, and ends once the enemy reference compares null.
    /// </summary>
    IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        while (true)
        {
            if(enemy!=null)
            {
                if (Random.value > 0.5f) enemy.Shoot(0);
                else enemy.Shoot(1);
            }
            else yield break;

            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }
    
    /// <summary>
    /// Top spawns move along Vector3.down turned by -_angle; with _angle 30 that is about (-0.5,
    /// -0.87) times _velocity, heading down and left.
    /// </summary>
    private void OnTopSpawn(Base_Enemy_CS enemy)
    {
        OnEnemySpawn(enemy);

        ((A1_mid_Enemy)enemy).SetEnemyDirection(Quaternion.Euler(0f, 0f, -_angle)*Vector3.down*_velocity);
        
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));

        enemy.Move();
    }

    /// <summary>
    /// Bottom spawns turn Vector3.down by _angle - 180; with _angle 30 that is -150 degrees, about
    /// (-0.5, 0.87), which mirrors the top path upward.
    /// </summary>
    private void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        OnEnemySpawn(enemy);

        ((A1_mid_Enemy)enemy).SetEnemyDirection(Quaternion.Euler(0f, 0f, _angle - 180) * Vector3.down * _velocity);
        
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));

        enemy.Move();
    }

    private void OnDestroy()
    {
        _spawnPoints.OnTopSpawn -= OnTopSpawn;
        _spawnPoints.OnBottomSpawn -= OnBottomSpawn;
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
