/*
 * Wave that spawns through a SpawnFromPoints_Wave_CS without passing a prefab. Each enemy gets a
 * coroutine that fires once after a random first-shot delay. It then fires again after each random
 * _shootRandom pause until the enemy is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class H_A_Wave : Base_Wave_CS
{
    [SerializeField] private Vector2 _shootRandom = default;
    private SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake()
    {
        base.Awake();
        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {        
        // This overload passes no prefab, so the spawner must already have one set.
        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    /// <summary>
    /// The default options value lets this method match the spawner's two-argument callback.
    /// </summary>
    private void SetEnemy(Base_Enemy_CS enemy, object[] options = default)
    {
        StartCoroutine(FireRoutine(enemy));
        enemy.Move();
    }

    private IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if (enemy != null)
            {
                enemy.Shoot();

            }
            else
            {
                // Ends the coroutine once the enemy is destroyed, since Unity's null check treats
                // destroyed objects as null.
                yield break;
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }

    private void OnDestroy()
    {
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
