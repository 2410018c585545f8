/*
 * Wave whose Spawn fetches a SpawnRightRandom_Wave_CS, hooks its finished event and spawns the
 * prefab. Each enemy is registered, gets a shooting coroutine and is set moving. The coroutine
 * picks pattern 0 or 1 at even odds, waits while an E1_big_Enemy is shooting, then waits a random
 * time from _randShoots.
 */
using System;
using System.Collections;
using UnityEngine;

public class E1_big_Wave_CS : Base_Wave_CS
{
    [SerializeField] private Vector2 _randShoots = default;
    private SpawnRightRandom_Wave_CS _spawnWave;

    public override void Spawn()
    {
        _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
        // The hook is made in Spawn, so _spawnWave is set only after Spawn has run.
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options)
    {
        OnEnemySpawn(enemy);
        // Started by name, which lets Unity pass the enemy as the coroutine's single argument.
        StartCoroutine("Shoot", enemy);
        enemy.Move();
    }

    private IEnumerator Shoot(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        E1_big_Enemy e1 = enemy != null ? enemy.GetComponent<E1_big_Enemy>() : null;
        while (true)
        {
            // Unity's null check is true for a destroyed enemy, which ends the loop.
            if (enemy == null)
            {
                yield break;
            }
            if (UnityEngine.Random.value > 0.5f)
            {
                enemy.Shoot(0);
            }
            else
            {
                enemy.Shoot(1);
            }

            // If the object has no E1_big_Enemy, this passes at once.
            yield return new WaitWhile(() => e1 != null && e1.Shooting);

            yield return new WaitForSeconds(UnityEngine.Random.Range(_randShoots.x, _randShoots.y));
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
