/*
 * Spawns enemies through the SpawnFromPoints_Wave_CS on the same object and gives each one its own
 * firing loop. The top and bottom spawn events set the Curve_Enemy_CS side, a random start angle
 * and a random angle-update value before starting its movement. The first shot waits a random time
 * from the inherited _firstShotAtTime range, and later shots a time from _shootRandom.
 */
using System.Collections;
using UnityEngine;

public class H1_Wave_CS : Base_Wave_CS
{
    [SerializeField] private Vector2 _shootRandom;
    [SerializeField] private Vector2 _startAngle;
    [SerializeField] private Vector2 _angleFoUpdate;

    private SpawnFromPoints_Wave_CS _spawnWave;
    protected override void Awake()
    {
        base.Awake();
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.OnTopSpawn += OnTopSpawn;
        _spawnWave.OnBottomSpawn += OnBottomSpawn;
    }
    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
    }
    private void SetEnemy(Base_Enemy_CS enemy, params object[] options)
    {
        OnEnemySpawn(enemy);
        // The string overload passes the enemy as the routine's single argument.
        StartCoroutine("FireRoutine", enemy);
    }
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        // The loop ends only once the enemy is destroyed, or when this component's coroutines
        // stop.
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
            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }
    private void OnTopSpawn(Base_Enemy_CS enemy)
    {
        Curve_Enemy_CS e = enemy.GetComponent<Curve_Enemy_CS>();
        e.SetFromTop(true);
        e.SetAngle(Random.Range(_startAngle.x, _startAngle.y), Random.Range(_angleFoUpdate.x, _angleFoUpdate.y));
        enemy.Move();
    }
    private void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        Curve_Enemy_CS e = enemy.GetComponent<Curve_Enemy_CS>();
        e.SetFromTop(false);
        e.SetAngle(Random.Range(_startAngle.x, _startAngle.y), Random.Range(_angleFoUpdate.x, _angleFoUpdate.y));
        enemy.Move();
    }
    private void OnDestroy()
    {
        _spawnWave.OnTopSpawn -= OnTopSpawn;
        _spawnWave.OnBottomSpawn -= OnBottomSpawn;
    }
}
