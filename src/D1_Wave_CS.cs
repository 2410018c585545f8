/*
 * Spawns its own enemies without a spawner component. A coroutine instantiates _enemies enemies
 * into the wave's container at fixed intervals. Each enemy slides in from beyond the left edge to
 * a point near the right, fires, then leaves past the right edge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class D1_Wave_CS : Base_Wave_CS
{
  [SerializeField] private float _enemiesInterval;
  [SerializeField] private int _enemies;
  [SerializeField] private Vector2 _randomizeViewPos;
  [SerializeField] private float _timeOfAnimation;
  private Camera _camera;
  private Transform _objectContainer;

  public override void Spawn()
  {
    // Spawn must run after Awake, which creates the container that Update checks for emptiness.
    _objectContainer = GetComponent<Base_Wave_CS>().objectsContainer;

    _camera = Camera.main;
    StartCoroutine("SpawnRoutine");
  }

  private IEnumerator SpawnRoutine()
  {
    for(int i = 0; i < _enemies; i++)
    {
      // The first enemy aims at viewport height 0.75, and every later one at 0.25.
      if(i == 0)
      {
        float pos = 0.25f;
        SetEnemy(pos + 0.5f);
      }
      else SetEnemy(0.25f);

      // After the last enemy only one frame passes, not an interval, before spawning is marked
      // finished.
      if(i == _enemies - 1) yield return null;
      else yield return new WaitForSeconds(_enemiesInterval);
    }

    SetSpawnFinished();
  }

  private void SetEnemy(float yPos)
  {
    //Spawn Enemy
    D1_Enemy enemy = (D1_Enemy)Instantiate(_enemyPrefab, _objectContainer);
    enemy.Init();
    enemy.transform.position = _camera.ViewportToWorldPoint(new Vector3(-0.3f, UnityEngine.Random.value, 10));

    //Set Final Pos
    Vector3 finalPos = _camera.ViewportToWorldPoint(new Vector3(0.7f  + UnityEngine.Random.Range(-_randomizeViewPos.x, _randomizeViewPos.x), yPos, 10));

    //Set Move
    enemy.Move();
    enemy.transform.DOMove(finalPos, _timeOfAnimation)
    .OnComplete(() => Fire(enemy))
    .SetDelay(2).SetEase(Ease.OutQuad);

    OnEnemySpawn(enemy);

    WarningsSystem_CS.Instance.SetWarningOnTarget(enemy.GetRenderer());
  }

  private void Fire(D1_Enemy enemy)
  {
    Vector3 target = UnityEngine.Random.insideUnitSphere * 0.3f;
    target.z = 0;

    enemy.transform.DOMove(_camera.ViewportToWorldPoint(new Vector3(1.2f, UnityEngine.Random.value, 10)), _timeOfAnimation).SetDelay(_timeOfAnimation/2);

    enemy.Shoot();
  } 
}
