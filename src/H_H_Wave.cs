/*
 * Sets the spawner's prefab, connects its finished event and starts it, all from Spawn, so the
 * spawner that OnDestroy reads is stored only once Spawn has run. Each enemy is set moving, with a
 * coroutine that fires in bursts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H_H_Wave : Base_Wave_CS
{
    [SerializeField]
    private Vector2 _shootRandom;

    private SpawnFromPoints_Wave_CS _spawnPoints;
    private Base_Enemy_CS[] _enemies;

    public override void Spawn()
    {
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;

        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
    {
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }

    /// <summary>
    /// Waits a random first delay, then repeats three steps: Shoot, wait while the H_F_CS component
    /// reports Shooting, and pause for a random _shootRandom time. A null enemy ends the routine; a
    /// missing component ends each wait at once.
    /// </summary>
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        H_F_CS f_enemy = enemy.GetComponent<H_F_CS>();

        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        while (true)
        {
            if(enemy!=null)
            {
                enemy.Shoot();
                yield return new WaitWhile(() => { return f_enemy != null && f_enemy.Shooting; });
            }
            else yield break;
            
            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }

    private void OnDestroy()
    {
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
