/*
 * Wave that, on Spawn, hooks a SpawnRightRandom_Wave_CS, spawns the prefab and starts a shooting
 * coroutine for each enemy before moving it. The coroutine triggers only pattern 0, and only when
 * the G1_big_Enemy is not already shooting. Between rounds it waits for shooting to end, then a
 * random pause.
 */
using System;
using System.Collections;
using UnityEngine;

public class G1_big_Wave_CS : Base_Wave_CS
{
    [SerializeField] private Vector2 _randShoots = default;
    private SpawnRightRandom_Wave_CS _spawnWave;

    public override void Spawn()
    {
        _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options)
    {
        OnEnemySpawn(enemy);
        StartCoroutine("Shoot", enemy);
        enemy.Move();
    }

    private IEnumerator Shoot(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        // Fetched once after the first delay. Its Shooting state is read each round.
        G1_big_Enemy g1 = enemy != null ? enemy.GetComponent<G1_big_Enemy>() : null;
        while (true)
        {
            if (enemy == null)
            {
                yield break;
            }
            if (!g1.Shooting)
            {
                enemy.Shoot(0);
            }
            
            yield return new WaitWhile(() => g1 != null && g1.Shooting);

            // The pause is drawn fresh each round from _randShoots.x to _randShoots.y seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(_randShoots.x, _randShoots.y));
        }
    }
}
