/*
 * Each spawned Coward_Enemy_CS is registered and set moving at once. Firing starts only when its
 * OnPositionReached event reports the enemy has reached its position, and then runs a short
 * sequence of shots. The spawner's finished event is forwarded to SetSpawnFinished from Awake
 * until OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class F1_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    Vector2 _randomShoot;

    SpawnFromPoints_Wave_CS _spawnWave;

    protected override void Awake() {
        base.Awake();

        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
        
    }
    private void SetEnemy(Base_Enemy_CS enemy,object[] objects = null)
    {
        OnEnemySpawn(enemy);
        Coward_Enemy_CS cowardEnemy = enemy.GetComponent<Coward_Enemy_CS>();
        cowardEnemy.OnPositionReached += Fire;
        enemy.Move();
    }

    private void Fire(Base_Enemy_CS enemy)
    {
        // The cast throws if the enemy is not a Base_Mid_Enemy_CS.
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        // The integer overload of Random.Range excludes its upper bound, so it always returns 2
        // and the loop fires at most two shots.
        for(int i = 0;i<Random.Range(2,3);i++)
        {

            if(enemy != null)
            {
                if(Random.value > 0.5f)
                {
                    enemy.Shoot(0);
                    // Each shot, of either type, blocks until F1_mid_Enemy stops shooting, and
                    // only then comes the random gap from _randomShoot.
                    yield return new WaitWhile(()=> enemy != null ? enemy.GetComponent<F1_mid_Enemy>().Shooting : false );
                }else
                {
                    enemy.Shoot(1);
                    yield return new WaitWhile(()=> enemy != null ? enemy.GetComponent<F1_mid_Enemy>().Shooting : false );
                }
            }else
            {
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(_randomShoot.x,_randomShoot.y));
        }
    }

    void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
