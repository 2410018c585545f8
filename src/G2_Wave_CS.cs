/*
 * Runs a wave whose enemies come from the SpawnFromPoints_Wave_CS on the same object. That spawner
 * calls SetEnemy for each enemy and raises events for its entry side, for each finished group and
 * for the end of spawning. A complete group is set moving with move distances that shrink along
 * the group. Each enemy fires one shot after a random delay, once its RectAngle_Enemy_CS reports
 * it has stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G2_Wave_CS : Base_Wave_CS
{
    [SerializeField] private G2_Enemy _enemy;
    [SerializeField] private float _maxMoveFor = 5;
    [SerializeField] private float _moveForStep = 1;
    [SerializeField] private Vector2 _shootRandom;

    private SpawnFromPoints_Wave_CS _spawnWave;
    protected override void Awake()
    {
        base.Awake();
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.OnEnemyGroupSpawned += OnGroupSpawned;
        _spawnWave.OnTopSpawn += OnTopSpawn;
        _spawnWave.OnBottomSpawn += OnBottomSpawn;
    }
    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemy, SetEnemy);
    }
    private void SetEnemy(Base_Enemy_CS enemy, params object[] options)
    {
        OnEnemySpawn(enemy);
        enemy.GetComponent<RectAngle_Enemy_CS>().OnStop += OnStop;
    }
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        // The enemy may be destroyed during the delay, so it is checked again before shooting.
        yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        if (enemy != null)
        {
            enemy.Shoot();
        }
    }
    private void OnTopSpawn(Base_Enemy_CS enemy)
    {
        enemy.GetComponent<RectAngle_Enemy_CS>().SetFromTop(true);
    }
    private void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        enemy.GetComponent<RectAngle_Enemy_CS>().SetFromTop(false);
    }
    private void OnGroupSpawned(List<Base_Enemy_CS> group)
    {
        // The distance drops by _moveForStep for each live enemy. With the defaults 5 and 1, a
        // group of three gets 5, 4 and 3, and null entries are skipped without using up a step.
        float moveFor = _maxMoveFor;
        foreach (var e in group)
        {
            if (e != null)
            {
                e.GetComponent<RectAngle_Enemy_CS>().SetMoveFor(moveFor);
                moveFor -= _moveForStep;
                e.Move();
            }
        }
    }
    private void OnStop(Base_Enemy_CS enemy)
    {
        StartCoroutine(FireRoutine(enemy));
    }
    private void OnDestroy()
    {
        _spawnWave.OnEnemyGroupSpawned -= OnGroupSpawned;
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
        _spawnWave.OnTopSpawn -= OnTopSpawn;
        _spawnWave.OnBottomSpawn -= OnBottomSpawn;
    }
}
