/*
 * A wave that spawns through a sibling SpawnFromPoints_Wave_CS, passing it the enemy prefab and
 * listening for its spawn-finished event. Each spawned enemy is registered with the base wave and
 * given its own firing coroutine. It then starts moving, and any OnSpawn listeners are told about
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tutorial_Wave_CS : Base_Wave_CS
{
    [SerializeField] float _angle, _velocity;
    [SerializeField] float _shootProb;
    [SerializeField] Vector2 _shootRandom;
    public System.Action<Base_Enemy_CS> OnSpawn;
    private SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake()
    {
        base.Awake();
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnPoints.SpawnEnemies(OnSpawnAEnemy);
    }

    void OnSpawnAEnemy(Base_Enemy_CS enemy, object[] options = null)
    {
        OnEnemySpawn(enemy);
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
        if(OnSpawn!=null)
            OnSpawn.Invoke(enemy);
    }

    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        // The first shot comes after a random delay in the inherited _firstShotAtTime range, then
        // shots repeat at random intervals within _shootRandom. The loop ends once the enemy is
        // destroyed.
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while(true)
        {
            if(enemy != null)
                enemy.Shoot();
            else
                yield break;
            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }

    void OnDestroy()
    {
        // Removes the handler added in Awake so the spawner no longer calls into this destroyed
        // wave.
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
