/*
 * Enemies from the point spawner fly in a straight line at _velocity toward a random point just
 * past the left edge. They shoot repeatedly, and each shot is waited out before the next interval
 * is drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class E2_Wave_CS : Base_Wave_CS
{
  [SerializeField] private float _velocity;
  [SerializeField] private Vector2 _shootInterval;
  private Camera _camera;
  private SpawnFromPoints_Wave_CS _spawnWave;

  public override void Spawn()
  {
    _camera = Camera.main;
    _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
    _spawnWave.OnSpawnFinished += SetSpawnFinished;
    _spawnWave.SpawnEnemies(SetEnemy);
  }

  private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
  {
    OnEnemySpawn(enemy);
    Vector3 finalPos = _camera.ViewportToWorldPoint(new Vector3(-0.2f, UnityEngine.Random.value, 10)); 
    // Normalised so speed depends only on _velocity, not on the distance to the target.
    Vector3 direction = (finalPos - enemy.transform.position).normalized;
    enemy.GetComponent<Linear_Enemy_CS>().SetDirection(direction * _velocity);

    StartCoroutine("Shoot", enemy);
    enemy.Move();
  }

  private IEnumerator Shoot(Base_Enemy_CS enemy)
  {
    yield return new WaitForSeconds(UnityEngine.Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

    while(true)
    {
      // A destroyed enemy only skips its shot; the loop keeps cycling until the wave itself is
      // destroyed.
      if(enemy != null)
      {
        enemy.Shoot();

        E2_Enemy e2 = enemy.GetComponent<E2_Enemy>();
        // Holds the loop while the E2_Enemy reports Shooting, so intervals count from the end of a
        // shot.
        yield return new WaitWhile(() => e2 != null && e2.Shooting);
      }

      yield return new WaitForSeconds(UnityEngine.Random.Range(_shootInterval.x, _shootInterval.y));
    }
  }

  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
