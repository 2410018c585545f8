/*
 * Spawns enemies through a sibling SpawnFromPoints_Wave_CS, turns each to face left and keeps it
 * firing at random intervals while visible. The spawner's finished event is connected in Awake and
 * disconnected in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H_G_Wave : Base_Wave_CS
{
    [SerializeField]
    private Vector2 _shootRandom;

    private SpawnFromPoints_Wave_CS _spawnPoints;

    protected override void Awake()
    {
        base.Awake();

        _spawnPoints = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnPoints.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnPoints.SpawnEnemies(SetEnemy);
    }

    private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
    {
        // Setting transform.right rotates the enemy so its local x axis points along world -x.
        enemy.transform.right = Vector3.left;

        StartCoroutine(FireRoutine(enemy));

        enemy.Move();
    }

    /// <summary>
    /// The only delay before the first shot is the first _shootRandom wait. A cycle where the enemy
    /// is off screen is skipped, not retried.
    /// </summary>
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
            if (enemy != null)
            {
                if (enemy.GetRenderer().isVisible) enemy.Shoot();
            }
            else yield break;
        }
    }

    private void OnDestroy()
    {
        _spawnPoints.OnSpawnFinished -= SetSpawnFinished;
    }
}
