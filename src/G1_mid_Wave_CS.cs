/*
 * Spawns enemies from a SpawnFromPoints_Wave_CS and starts each moving with one of two phases on
 * its Sinusoide_Enemy_CS. Each enemy loops type 0 shots; after a shot it waits until the shot ends
 * and then a random interval.
 */
using UnityEngine;
using System.Collections;

public class G1_mid_Wave_CS : Base_Wave_CS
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
        _spawnWave.SpawnEnemies(_enemyPrefab,Fire);
    }

    private void Fire(Base_Enemy_CS enemy,object[] options)
    {
        OnEnemySpawn(enemy);
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
        // Random.Range(0,2) returns 0 or 1, so the phase is either PI/2 or 3PI/2, half a cycle
        // apart.
        enemy.GetComponent<Sinusoide_Enemy_CS>().SetPhase(Mathf.PI / 2 + Random.Range(0,2)*Mathf.PI);
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while(true)
        {
            if(enemy != null)
            {
                enemy.Shoot(0);
                G1_mid_Enemy g1 = enemy.GetComponent<G1_mid_Enemy>();
                // The component is looked up once per shot. If the enemy is destroyed the
                // reference compares as null and the wait ends.
                yield return new WaitWhile(()=> g1 != null ? g1.Shooting : false );
            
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
