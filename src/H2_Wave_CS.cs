/*
 * Spawns enemies through the SpawnRightRandom_Wave_CS on the same object and sets each one moving
 * at once. Each enemy gets a firing loop that waits a first delay from _firstShotAtTime and then
 * shoots at random _shootRandom intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H2_Wave_CS : Base_Wave_CS
{
    [SerializeField] private Vector2 _shootRandom;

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
    private void SetEnemy(Base_Enemy_CS enemy, params object[] options)
    {
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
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
            // The check follows the shot, so an enemy that has reached world x 0 or less still
            // fires once before its loop ends.
            if (enemy.transform.position.x <= 0)
            {
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }
}
