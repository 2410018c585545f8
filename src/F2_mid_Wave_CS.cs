/*
 * Registers every enemy spawned by a sibling SpawnFromPoints_Wave_CS, sets it moving and starts an
 * endless firing loop. The spawner's finished event is forwarded to SetSpawnFinished.
 */
using UnityEngine;
using System.Collections;
public class F2_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    Vector2 _randShotInterval;

    SpawnFromPoints_Wave_CS _spawnWave;

    protected override void Awake() {
        base.Awake();

        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab, Fire);
    }

    private void Fire(Base_Enemy_CS enemy,object[] options)
    { 
      OnEnemySpawn(enemy);
      enemy.Move();
      StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while(true)
        {
            if(enemy != null)
            {
                // A type 0 shot goes straight to the interval. A type 1 shot first waits until
                // F2_mid_Enemy stops shooting, so those rounds last longer.
                if(Random.value > 0.5f)
                {
                enemy.Shoot(0);
                }else
                {
                    enemy.Shoot(1);
                    yield return new WaitWhile(()=> enemy != null ? enemy.GetComponent<F2_mid_Enemy>().Shooting : false );
                }
            }else
            {
                // A destroyed enemy compares equal to null under Unity's overloaded check, which
                // ends the loop.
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
