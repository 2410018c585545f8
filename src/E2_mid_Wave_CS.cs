/*
 * Curves enemies in from the top or bottom of a SpawnFromPoints_Wave_CS spawner and fires in a
 * random pattern. Sometimes an enemy fires a two-shot burst of type 0, otherwise a single type 1
 * shot. Handlers are attached in Spawn and detached in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class E2_mid_Wave_CS : Base_Wave_CS
{

    [SerializeField]
    Vector2 _randShoots;
    [SerializeField]
    float _w1_interval;

    Camera _camera;
    SpawnFromPoints_Wave_CS _spawnWave;

    public override void Spawn()
    {
        _camera = Camera.main;
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnTopSpawn += OnTopSpawn;
        _spawnWave.OnBottomSpawn += OnBottomSpawn;
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.SpawnEnemies(_enemyPrefab,SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy,object[] options = null)
    {
        OnEnemySpawn(enemy);
        StartCoroutine("Shoot",enemy);
    }

    private IEnumerator Shoot(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while (true) 
        { 
            if(enemy == null)
            {
                yield break;
            }
            // Random.value lies between 0 and 1, so the burst branch runs about 30 percent of the
            // time.
            if(Random.value >= 0.7f)
            {
                // Each burst shot waits for the E2_mid_Enemy to finish shooting and then for
                // _w1_interval. A burst therefore takes at least two such intervals before the
                // usual random wait.
                for(int i = 0;i<2;i++)
                {
                    if(enemy == null)
                    {
                        yield break;
                    }
                    enemy.Shoot(0);
                    E2_mid_Enemy e = enemy.GetComponent<E2_mid_Enemy>();
                    // If the component is missing or destroyed, the condition is false and the
                    // wait ends at once.
                    yield return new WaitWhile(()=> e != null ? e.Shooting : false);
                    
                    yield return new WaitForSeconds(_w1_interval);
                }
            }else 
            { 
                    enemy.Shoot(1); 
            }
            yield return new WaitForSeconds(Random.Range(_randShoots.x, _randShoots.y));
        }

    }

    private void OnTopSpawn(Base_Enemy_CS enemy)
    {
        enemy.GetComponent<Curve_Enemy_CS>().SetFromTop(true);
        enemy.Move();
    }
    private void OnBottomSpawn(Base_Enemy_CS enemy)
    {
        enemy.GetComponent<Curve_Enemy_CS>().SetFromTop(false);
        enemy.Move();
    }

    void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
        _spawnWave.OnTopSpawn -= OnTopSpawn;
        _spawnWave.OnBottomSpawn -= OnBottomSpawn;
    }
}
