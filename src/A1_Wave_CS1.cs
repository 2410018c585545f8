/*
 * Runs a wave whose enemies come from a sibling spawner component that reports each new enemy as a
 * top or bottom spawn. This class aims each enemy on one of two mirrored diagonals, starts its
 * firing coroutine and sets it moving. Top and bottom spawns keep separate counters that stagger
 * their shots. Awake subscribes to the spawner's three events, and OnDestroy removes the same
 * three.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class A1_Wave_CS1 : Base_Wave_CS
{
    //Variables
    [SerializeField] private float _angle;
    [SerializeField] private float _velocity;

    [SerializeField] private float _shootProb;

    [SerializeField] private Vector2 _shootRandom;

    int idxTop = 0;
    int idxBottom = 0;

    //Components
    private SpawnFromPoints_Wave_CS _spawnPoints;

    //Methods
    protected override void Awake()
    {
        base.Awake();

        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
        _spawnPoints.OnTopSpawn += OnTopSpawn;
        _spawnPoints.OnBottomSpawn += OnBottomSpawn;

    }

    public override void Spawn()
    {
        _spawnPoints.SpawnEnemies();
    }

    IEnumerator FireRoutine(Base_Enemy_CS enemy, int idx)
    {
        yield return new WaitForSeconds(_firstShotAtTime.x + (0.35f * idx));
        // The loop ends once the enemy is destroyed, since a destroyed Unity object compares equal
        // to null. Each index adds 0.35 s to the first delay and to every interval, so index 2
        // fires 0.7 s later and 0.7 s less often.
        while (true)
        {
            if (enemy != null)
            {
                enemy.Shoot();
            }
            else
            {
                yield break;
            }

            yield return new WaitForSeconds(_shootRandom.x + (0.35f * idx));
        }
    }

    private void OnTopSpawn(Base_Enemy_CS enemy)
    {
        // With _angle 30, down rotated by -30 degrees is about (-0.5, -0.87), so top enemies head
        // down-left at _velocity.
        OnEnemySpawn(enemy);

        ((A1_Enemy)enemy).SetEnemyDirection(Quaternion.Euler(0, 0, -_angle) * Vector3.down * _velocity);
        
            StartCoroutine(FireRoutine(enemy, idxTop));
        idxTop++;

        enemy.Move();
    }

    private void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        // The bottom case rotates down by _angle - 180, which is -150 for _angle 30, giving about
        // (-0.5, 0.87), the up-left mirror of the top path.
        OnEnemySpawn(enemy);

        ((A1_Enemy)enemy).SetEnemyDirection(Quaternion.Euler(0, 0, (_angle - 180)) * Vector3.down * _velocity);

        StartCoroutine(FireRoutine(enemy, idxBottom));
        idxBottom++;

        enemy.Move();
    }

    void OnDestroy()
    {
        _spawnPoints.OnTopSpawn -= OnTopSpawn;
        _spawnPoints.OnBottomSpawn -= OnBottomSpawn;
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
