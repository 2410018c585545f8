/*
 * Drives a large enemy that shoots with its first weapon and, on any other weapon index, releases
 * waves of smaller enemies into a container object that Move creates at scene root. Shoot is
 * ignored while a wave runs. StopSpawns blocks later waves without ending the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class H1_big_Enemy : Base_Mid_Enemy_CS {
    [SerializeField]
    private Base_Enemy_CS _enemyToSpawn;
    [SerializeField]
    private int _spawns;
    [SerializeField]
    private float _spawnInterval;

    [SerializeField]
    private Transform _enemiesSpawn;
    [SerializeField]
    private ParticleSystem _smoke;

    private int _spawnsPerAttack;

    private RandomOnScreen_Enemy_CS _random;
    private Transform _spawnedEnemiesContainer;
    private Vector3 _enemyDirection;
    private bool _shooting;
    private bool _spawnEnemies = true;

    public bool Shooting {
        get { return _shooting; }
    }

    public void SetEnemyDirection(Vector3 direction) {
        _enemyDirection = direction;
    }

    public override void Move() {
        Init();
        // A cargo keeps the count SetCargo gave it just before.
        if (!_isCargo) _spawnsPerAttack = _spawns;
        _spawnedEnemiesContainer = new GameObject("SpawnedEnemiesContainerH2Mid").transform;
        _random = GetComponent<RandomOnScreen_Enemy_CS>();
        _random.Move();
    }

    public override void Shoot(int weapon, System.Action<EnemyBullet_CS> setFunc) {
        if (_shooting) { return; }

        if(_renderer.isVisible) {
            if(weapon == 0) {
                _weapon.Fire(null);
            }
            else {
                if(_spawnEnemies) {
                    StartCoroutine("SpawnEnemies");
                }
            }
        }
    }

    public void StopSpawns() {
        _spawnEnemies = false;
    }

    /// <summary>
    /// Spawns up to _spawnsPerAttack enemies, _spawnInterval apart, but stops once the container
    /// holds _spawns of them. Each one starts at the spawn point, drops 2 units over 1 s after a
    /// 0.2 s delay, then begins its own Move.
    /// </summary>
    IEnumerator SpawnEnemies() {
        _shooting = true;
        for(int i = 0; i < _spawnsPerAttack; i++) {

            if(_spawnedEnemiesContainer != null && _spawnedEnemiesContainer.childCount >= _spawns) {
                break;
            }

            Base_Enemy_CS enemy = Instantiate(_enemyToSpawn, _spawnedEnemiesContainer);
            enemy.transform.position = _enemiesSpawn.position;
            enemy.Init();
            float y_offset = -2;
            _smoke.Play();
            enemy.transform.DOMoveY(y_offset, 1).SetRelative().OnComplete(enemy.Move).SetDelay(0.2f);
            yield return new WaitForSeconds(_spawnInterval);
        }
        _shooting = false;
    }

    /// <summary>
    /// Example: at current level 2, a cargo spawns 3 per wave, still capped by _spawns children in
    /// the container.
    /// </summary>
    public override void SetCargo(bool cargo) {
        _spawnsPerAttack = LevelManager_CS.Instance.GetCurrentLevel() + 1;
        base.SetCargo(cargo);
    }

    /// <summary>
    /// Ends a running wave when this enemy is destroyed.
    /// </summary>
    private void OnDestroy() {
        StopAllCoroutines();
    }
}
