/*
 * Drives a wave spawned by a sibling SpawnFromPoints_Wave_CS. The spawner's top and bottom events
 * tell each Curve_Enemy_CS which side it came from and start it moving. The per-enemy callback
 * registers the enemy and starts its firing coroutine. Handlers subscribed in Awake are removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class D2_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private float _shootProb;
    [SerializeField]
    private Vector2 _shootRandomTime;
    SpawnFromPoints_Wave_CS _spawnWave;

    protected override void Awake()
    {
        base.Awake();
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
        _spawnWave.OnTopSpawn += OnTopSpawn;
        _spawnWave.OnBottomSpawn += OnBottomSpawn;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab,SetEnemy);
    }
    private void SetEnemy(Base_Enemy_CS enemy,object[] options = null)
    {
        OnEnemySpawn(enemy);
        // The coroutine is started by name, so the string must match the method name, and the
        // enemy is passed as its single argument.
        StartCoroutine("FireRoutine",enemy);
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if(enemy == null)
            {
                yield break;
            }

            // A shot fires only when the roll is below _shootProb and the enemy's renderer is
            // visible to a camera. Off-screen enemies stay silent while the loop keeps ticking.
            if(Random.value < _shootProb && enemy.GetRenderer().isVisible)
            {
                if(Random.value > 0.5f)
                {
                    enemy.Shoot(0);
                }else
                {
                    enemy.Shoot(1);
                }
            }
            yield return new WaitForSeconds(Random.Range(_shootRandomTime.x, _shootRandomTime.y));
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
    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
        _spawnWave.OnTopSpawn -= OnTopSpawn;
        _spawnWave.OnBottomSpawn -= OnBottomSpawn;
    }
}
