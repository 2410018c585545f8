/*
 * Enemies from the point spawner glide horizontally to 70–80% across the screen. Each fires once,
 * pauses, then leaves past the left edge.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class E1_Wave_CS : Base_Wave_CS
{
  [SerializeField] private float _timeToReachTarget;
  [SerializeField] private float _pause;
  [SerializeField] private float _exitTime;
  private Camera _camera;
  private SpawnFromPoints_Wave_CS _spawnWave;

  public override void Spawn()
  {
    // Subscribing here rather than in Awake means OnSpawnFinished is wired only once Spawn is
    // called.
    _camera = Camera.main;
    _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
    _spawnWave.OnSpawnFinished += SetSpawnFinished;
    _spawnWave.SpawnEnemies(SetEnemy);
  }

  private void SetEnemy(Base_Enemy_CS enemy, object[] options = null)
  {
    enemy.Move();

    OnEnemySpawn(enemy);
    // Only x is tweened, so the y value has no effect. The expression 0.8 - value*0.1 gives an x
    // between 0.7 and 0.8.
    enemy.transform.DOMoveX(_camera.ViewportToWorldPoint(new Vector3(0.8f - UnityEngine.Random.value * 0.1f, 0.8f, 10)).x , _timeToReachTarget).
    OnComplete(()=>Shoot(enemy));
  }

  private void Shoot(Base_Enemy_CS enemy)
  {
    enemy.Shoot();
    enemy.transform.DOMoveX(_camera.ViewportToWorldPoint(new Vector3(-0.2f, 1, 10)).x , _exitTime).SetDelay(_pause);
  }

  private void OnDestroy() 
  {
    _spawnWave.OnSpawnFinished -= SetSpawnFinished;
  }
}
