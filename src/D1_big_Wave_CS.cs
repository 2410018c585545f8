/*
 * Wave that uses a SpawnRightRandom_Wave_CS to place enemies. For each enemy it registers it,
 * starts a firing loop and sets it moving. The loop waits a random first-shot delay, then picks
 * one of two attack patterns at even odds. It waits while a D1_big_Enemy is still shooting, then
 * pauses a random interval before choosing again.
 */
using System;
using System.Collections;
using UnityEngine;

public class D1_big_Wave_CS : Base_Wave_CS
{
    [SerializeField] private Vector2 _randShotInterval = default;
    private SpawnRightRandom_Wave_CS _spawnWave;
    private int _count = default;

    protected override void Awake()
    {
        base.Awake();
        _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
        // Subscribed in Awake so the spawner's finished signal reaches the base wave. OnDestroy
        // removes the same handler.
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {        
        _spawnWave.SpawnEnemies(_enemyPrefab, Fire);
    }

    private void Fire(Base_Enemy_CS enemy, object[] options)
    {
        OnEnemySpawn(enemy);
        // The enemy must derive from Base_Mid_Enemy_CS, because this cast throws otherwise. The
        // indexed Shoot used below needs that type.
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        // Fetched once, after the first delay. If the object has no D1_big_Enemy, the WaitWhile
        // below passes at once.
        D1_big_Enemy d1Big = enemy != null ? enemy.GetComponent<D1_big_Enemy>() : null;
        while (true)
        {
            if (enemy != null)
            {
                if (UnityEngine.Random.value > 0.5f)
                {
                    enemy.Shoot(0);
                }
                else
                {
                    enemy.Shoot(1);
                }
            } else
            {
                yield break;
            }

            // Holds the loop until the current burst ends, so the random interval is counted from
            // the end of the burst.
            yield return new WaitWhile(() => d1Big != null && d1Big.Shooting);

            yield return new WaitForSeconds(UnityEngine.Random.Range(_randShotInterval.x, _randShotInterval.y));
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
