/*
 * Spawns _enemyPrefab through a sibling SpawnFromPoints_Wave_CS and keeps each enemy shooting in
 * bursts. The spawner reference and its finished-event link are set in Spawn rather than Awake,
 * and OnDestroy reads the spawner that Spawn stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H_F_Wave : Base_Wave_CS
{
    [SerializeField]
    private Vector2 _shootRandom;

    private SpawnFromPoints_Wave_CS _spawnPoints;

    public override void Spawn()
    {
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
        _spawnPoints.SetEnemyPrefab(_enemyPrefab);
        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
    {
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }

    /// <summary>
    /// After a random first delay, calls Shoot, waits while the H_F_CS component reports Shooting,
    /// then pauses for a random _shootRandom time. A null enemy ends the routine; if the component
    /// is absent, the wait ends at once.
    /// </summary>
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        H_F_CS f_enemy = enemy.GetComponent<H_F_CS>();

        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        while (true)
        {
            if (enemy != null)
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
