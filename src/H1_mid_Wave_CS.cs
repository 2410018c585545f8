/*
 * Fed by a SpawnRightRandom_Wave_CS spawner: each enemy is registered, given a firing loop and set
 * moving. The spawner's finished event is forwarded to SetSpawnFinished.
 */
using UnityEngine;
using System.Collections;

public class H1_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    Vector2 _randShotInterval;
    SpawnRightRandom_Wave_CS _spawnWave;

    protected override void Awake() {
        base.Awake();
        _spawnWave = GetComponent<SpawnRightRandom_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab,Fire);
    }

    private void Fire(Base_Enemy_CS enemy,object[] options)
    {
        OnEnemySpawn(enemy);
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while(true)
        {
            if(enemy != null)
            {
                // Picks shot type 0 or 1 with even odds. No shot waits to finish before the next
                // random interval.
                if(Random.value > 0.5f)
                {
                enemy.Shoot(0);
                }else
                {
                    enemy.Shoot(1);
                }

            }else
            {
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(_randShotInterval.x,_randShotInterval.y));
        }
    }

    void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
