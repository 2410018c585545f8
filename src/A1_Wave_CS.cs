/*
 * Spawns a wave through a sibling SpawnFromPoints_Wave_CS. Enemies from the top and from the
 * bottom are sent along mirrored diagonals, and each one gets its own firing loop. Awake hands the
 * prefab to the spawner and subscribes three handlers, Spawn triggers the spawner, and OnDestroy
 * removes the same handlers.
 */
using UnityEngine;
using System.Collections;

public class A1_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    float _angle;
    [SerializeField]
    float _velocity;
    [SerializeField]
    float _shootProb;
    [SerializeField]
    Vector2 _shootRandom;

    SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake() {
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

    private IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        // The first shot waits a random time from the base class's _firstShotAtTime range; every
        // later shot waits a random time from _shootRandom.
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while(true)
        {
            // Unity's overloaded null check also treats a destroyed enemy as null, and that ends
            // the loop.
            if(enemy != null)
                enemy.Shoot();
            else
            {
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(_shootRandom.x,_shootRandom.y));
        }
    }

    void OnTopSpawn(Base_Enemy_CS enemy)
    {
        OnEnemySpawn(enemy);
        ((A1_Enemy)enemy).SetEnemyDirection(Quaternion.Euler(0,0,-_angle) * Vector3.down * _velocity);
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();

    }
    void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        OnEnemySpawn(enemy);
        ((A1_Enemy)enemy).SetEnemyDirection(Quaternion.Euler(0,0,_angle - 180) * Vector3.down * _velocity);
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }

    void OnDestroy()
    {
        _spawnPoints.OnTopSpawn -= OnTopSpawn;
        _spawnPoints.OnBottomSpawn -= OnBottomSpawn;
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
