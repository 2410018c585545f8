/*
 * Registers each enemy from a SpawnFromPoints_Wave_CS spawner and starts it moving. Its loop fires
 * type 0, waits until G2_mid_Enemy stops shooting, then waits a random time from
 * _randShotInterval. The finished event is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class G2_mid_Wave_CS : Base_Wave_CS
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
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        // The delay before the first shot comes from the base class's _firstShotAtTime range.
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while(true)
        {
            if(enemy != null)
            {
                enemy.Shoot(0);
                G2_mid_Enemy g2 = enemy.GetComponent<G2_mid_Enemy>();
                // The wait ends at once when the component is missing or destroyed, so the loop
                // reaches its null check.
                yield return new WaitWhile(()=> g2 != null ? g2.Shooting : false );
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
