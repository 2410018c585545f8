/*
 * Spawns through a sibling SpawnFromPoints_Wave_CS and gives each enemy a firing coroutine that
 * shoots only while the enemy is on screen and not accelerating. The spawner's finished event is
 * connected in Awake and disconnected in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C1_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private float _shootProb;
    [SerializeField]
    private Vector2 _shootRandom;
    [SerializeField]
    private float _bulletsInterval;

    private SpawnFromPoints_Wave_CS _spawnWave;

    protected override void Awake()
    {
        base.Awake();

        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab, SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
    {
        OnEnemySpawn(enemy);

        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));

        enemy.Move();
    }

    /// <summary>
    /// Every random _shootRandom interval the enemy shoots with chance _shootProb if its renderer
    /// is visible, then waits _bulletsInterval more. With _shootProb 0.3, about three checks in ten
    /// fire. Once the Accelleration_Enemy_CS component reports Accellerating, the routine stops for
    /// good.
    /// </summary>
    IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        Accelleration_Enemy_CS accEnemy = enemy.GetComponent<Accelleration_Enemy_CS>();

        while (true)
        {
            yield return new WaitForSeconds(Random.Range(_shootRandom.x,_shootRandom.y));

            if (accEnemy.Accellerating) yield break;
            
            if (enemy == null) yield break;

            if (Random.value < _shootProb && enemy.GetRenderer().isVisible)
            {
                if (enemy == null) yield break;

                if (Random.value > 0.5f) enemy.Shoot(0);
                else enemy.Shoot(1);
                
                yield return new WaitForSeconds(_bulletsInterval);
            }
        }
    }

    private void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
