/*
 * Spawns _enemies copies of _enemyPrefab one every _enemiesInterval seconds, placing them itself
 * rather than through a spawner component. Each enemy starts off screen to the left, tweens in to
 * a slightly random x near the left edge, drifts a little, then leaves past the right edge while a
 * coroutine keeps it shooting. SetSpawnFinished is called one frame after the last enemy is
 * placed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class B2_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    private Vector2 _shootRandomTime;

    [SerializeField]
    private float _enemiesInterval;
    [SerializeField]
    private int _enemies;
    [SerializeField]
    private Vector2 _randomizeViewPos;
    [SerializeField]
    private float _timeOfAnimation;

    private Camera _camera;
    private Transform _objectContainer;

    public override void Spawn()
    {
        // The container and camera are read here rather than in Awake, so SetEnemy works only
        // after Spawn has run.
        _objectContainer = GetComponent<Base_Wave_CS>().objectsContainer;

        _camera = Camera.main;
        StartCoroutine("SpawnRoutine");
    }

    IEnumerator SpawnRoutine()
    {
        for (int i = 0; i < _enemies; i++)
        {
            // The first enemy enters at viewport height 0.75 and every later one at 0.25.
            if (i == 0) SetEnemy(0.75f);
            else SetEnemy(0.25f);

            // After the last enemy only one frame passes before the wave is marked finished,
            // instead of a full interval.
            if (i == _enemies-1) yield return null;
            else yield return new WaitForSeconds(_enemiesInterval);
        }

        SetSpawnFinished();
    }

    private void SetEnemy(float yPos)
    {
        Base_Enemy_CS enemy = Instantiate(_enemyPrefab, _objectContainer);
        // Viewport x -0.4 is left of the screen; z 10 is the distance from the camera used for the
        // conversion.
        enemy.transform.position = _camera.ViewportToWorldPoint(new Vector3(-0.4f, yPos, 10f));

        // With _randomizeViewPos.x 0.05 the target x falls between viewport 0.10 and 0.20, at the
        // same height as the start.
        Vector3 arrivePosition = _camera.ViewportToWorldPoint(new Vector3(0.15f + Random.Range(-_randomizeViewPos.x, _randomizeViewPos.x), yPos, 10f));
        
        enemy.Move();

        // The entry tween starts after a 1 second delay and eases out; on completion MoveAbit
        // takes over the enemy's motion.
        enemy.transform.DOMove(arrivePosition, _timeOfAnimation).SetEase(Ease.OutQuad).OnComplete(()=> { MoveAbit(enemy);}).SetDelay(1f);

        OnEnemySpawn(enemy);

        WarningsSystem_CS.Instance.SetWarningOnTarget(enemy.GetRenderer());

        // Started by name with the enemy as its argument, so it can be stopped by the name Fire.
        StartCoroutine("Fire", (Base_Mid_Enemy_CS)enemy);
    }

    /// <summary>
    /// Shifts the enemy by a random offset of at most one unit in x and y over 5 seconds, relative
    /// to its position. After a 1 second pause it tweens the enemy to viewport x 1.2 at a random
    /// height, past the right edge.
    /// </summary>
    private void MoveAbit(Base_Enemy_CS enemy)
    {
        Vector3 offset = Random.insideUnitSphere * 1f;
        offset.z = 0f;

        enemy.transform.DOMove(offset, 5f).SetRelative().OnComplete(()=> {enemy.transform.DOMove(_camera.ViewportToWorldPoint(new Vector3(1.2f, Random.value, 10f)), _timeOfAnimation).SetDelay(1f); });
    }

    /// <summary>
    /// Weapon 0 is chosen when the roll is below 0.5. The wait on B2_mid_Enemy.Shooting keeps the
    /// next pause from starting mid-burst, and a null enemy ends the loop.
    /// </summary>
    IEnumerator Fire(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        if (enemy != null)
        {
            B2_mid_Enemy b2Enemy = enemy.GetComponent<B2_mid_Enemy>();

            while (true)
            {
                if (enemy == null) yield break;

                if (Random.value < 0.5f) enemy.Shoot(0);
                else enemy.Shoot(1);

                yield return new WaitWhile(() => { return b2Enemy != null && b2Enemy.Shooting; });

                yield return new WaitForSeconds(Random.Range(_shootRandomTime.x, _shootRandomTime.y));
            }
        }
    }
}
