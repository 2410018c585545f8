/*
 * Sends each spawned enemy sideways to a random point between 70 and 80 percent of the view width.
 * It then drifts during a pause, waits for any shot in progress to end, and moves out past the
 * left edge. A parallel coroutine fires at random intervals, with probability _shootProb on each
 * tick. This wave finds the spawner and subscribes only when Spawn is called.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class E1_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    float _timeToReachTarget;
    [SerializeField]
    float _pause;
    [SerializeField]
    float _exitTime;
    [SerializeField]
    float _shootProb;
    [SerializeField]
    Vector2 _randShoots;

    Camera _camera;
    SpawnFromPoints_Wave_CS _spawnWave;


    public override void Spawn()
    {
        _camera = Camera.main;
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.SpawnEnemies(_enemyPrefab,SetEnemy);
    }
    private void SetEnemy(Base_Enemy_CS enemy,object[] options = null)
    {
        // 0.8 minus up to 0.1 gives a viewport x between 0.7 and 0.8. Only the x of the converted
        // point is used, so the y of 1 has no effect.
        enemy.transform.DOMoveX(_camera.ViewportToWorldPoint(new Vector3(0.8f - Random.value * 0.1f,1,10)).x,_timeToReachTarget).OnComplete(()=>
        {
            StartCoroutine(Exit(enemy));
        });
        OnEnemySpawn(enemy);
        StartCoroutine("Shoot",enemy);
        enemy.Move();
        
    }
    private IEnumerator Exit(Base_Enemy_CS enemy)
    {
        // The relative drift is up to 2 units in x and 1 in y, and its tween lasts exactly the
        // _pause that follows.
        enemy.transform.DOMove(new Vector3(Random.value * 2,Random.value,0),_pause).SetRelative();
        yield return new WaitForSeconds(_pause);
        if(enemy != null)
        {
            // Holds the exit until E1_mid_Enemy reports it is no longer shooting, or until the
            // enemy is destroyed.
            yield return new WaitWhile(()=>enemy != null && enemy.GetComponent<E1_mid_Enemy>().Shooting);
        }
       if(enemy != null)
       {
            enemy.transform.DOMoveX(_camera.ViewportToWorldPoint(new Vector3(-0.2f,1,10)).x,_exitTime);
       }
       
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
            if (Random.value < _shootProb) 
            { 
                if (Random.value > 0.5f) 
                { enemy.Shoot(0); 
                }
                else 
                {
                    enemy.Shoot(1);
                }
            }
            yield return new WaitForSeconds(Random.Range(_randShoots.x,_randShoots.y));
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
