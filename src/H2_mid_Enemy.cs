/*
 * Mid enemy whose Shoot either fires its weapon (index 0) or starts a coroutine spawning enemies
 * into its own container, each dropped two units before it moves. _shooting ignores new shots
 * until the coroutine ends, and the container's child count caps living spawns at _spawns.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class H2_mid_Enemy : Base_Mid_Enemy_CS {

    [SerializeField] Base_Enemy_CS _enemyToSpawn = null;
    [SerializeField] Transform _enemySpawnPoint = null;
    [SerializeField] int _spawns = 0;
    [SerializeField] float _spawnInterval = 0;
    [SerializeField] ParticleSystem _smoke = null;
    
    int _spawnsPerAttack = 0;
    Vector3 _enemyDirection;

    Transform _spawnedEnemiesContainer;

    bool _shooting = false;
    public bool Shooting { get { return _shooting; } }

    public void SetEnemyDirection(Vector3 direction)
    {
        _enemyDirection = direction;
    }

    public override void Init()
    {
        base.Init();
        // Init resets _spawnsPerAttack to _spawns, so a value from SetCargo only holds if SetCargo
        // runs after Init.
        _spawnsPerAttack = _spawns;
        _spawnedEnemiesContainer = new GameObject("SpawnedEnemiesContainerH2Mid").transform;
    }

    public override void Move()
    {

    }

    public override void Shoot(int weapon, System.Action<EnemyBullet_CS> setFunc)
    {
        if (_shooting)
            return;
        if (_renderer.isVisible)
        {
            if (weapon == 0)
                _weapon.Fire();
            else
                StartCoroutine("SpawnEnemies");
        }
    }

    IEnumerator SpawnEnemies()
    {
        _shooting = true;

        for(int i = 0; i < _spawnsPerAttack; i++)
        {
            // Spawned enemies stay children until destroyed, so with _spawns 3 and two still
            // alive, only one more is made this attack.
            if (_spawnedEnemiesContainer.childCount >= _spawns)
                break;
            Base_Enemy_CS enemy = Instantiate(_enemyToSpawn, _spawnedEnemiesContainer);
            enemy.transform.SetParent(_spawnedEnemiesContainer);
            enemy.transform.position = _enemySpawnPoint.position;
            enemy.Init();

            _smoke.Play();
            // Move runs only once the 1-second relative drop ends, which starts after a 0.2-second
            // delay.
            enemy.transform.DOMoveY(-2f, 1f).SetRelative().OnComplete(enemy.Move).SetDelay(.2f);
            yield return new WaitForSeconds(_spawnInterval);
        }

        _shooting = false;
    }

    public override void SetCargo(bool cargo)
    {
        // Cargo versions spawn level index plus one enemies per attack, still capped by _spawns.
        _spawnsPerAttack = LevelManager_CS.Instance.GetCurrentLevel() + 1;
        base.SetCargo(cargo);
    }
}
