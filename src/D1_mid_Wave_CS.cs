/*
 * Brings enemies in from beyond the left edge of the view, one every _enemiesInterval, and tweens
 * each to a point near the left quarter of the view. Each enemy then drifts a little and leaves
 * past the right edge. Every enemy also gets a warning marker and a firing coroutine that picks
 * one of two shot types at random. SetSpawnFinished is reported once the last enemy has been
 * placed.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class D1_mid_Wave_CS : Base_Wave_CS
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
        _objectContainer = GetComponent<Base_Wave_CS>().objectsContainer;
        _camera = Camera.main;
        StartCoroutine("SpawnRoutine");
    }
    private IEnumerator SpawnRoutine()
    {
        for (int i = 0; i < _enemies; i++)
        {
            // The first enemy enters at three quarters of the view height and all later ones at
            // one quarter. With _enemies 3 the heights are 0.75, 0.25 and 0.25.
            if (i == 0)
            {
                SetEnemy(0.75f);
            }
            else
            {
                SetEnemy(0.25f);
            }

            // After the last enemy only one frame passes before SetSpawnFinished, not a full
            // interval.
            if (i == _enemies - 1)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(_enemiesInterval);
            }
        }
        SetSpawnFinished();
    }
    private void SetEnemy(float yPos)
    {
        Base_Enemy_CS enemy = Instantiate(_enemyPrefab, _objectContainer);
        // Viewport x -0.3 is left of the visible area. The z of 10 is the distance in front of the
        // camera at which the viewport point is turned into a world position.
        enemy.transform.position = _camera.ViewportToWorldPoint(new Vector3(-0.3f, yPos, 10));

        Vector3 targetPos = _camera.ViewportToWorldPoint(new Vector3(0.25f + Random.Range(-_randomizeViewPos.x,_randomizeViewPos.x), yPos, 10));
        enemy.Move();
        enemy.transform.DOMove(targetPos, _timeOfAnimation).SetEase(Ease.OutQuad)
        .OnComplete(() => { MoveAbit(enemy); });

        OnEnemySpawn(enemy);
        WarningsSystem_CS.Instance.SetWarningOnTarget(enemy.GetRenderer());
        StartCoroutine("Fire", enemy);
    }
    private void MoveAbit(Base_Enemy_CS enemy)
    {
        // The offset is random, up to one world unit in x and y, and is applied relative to the
        // current position over 5 seconds. After it the enemy tweens to viewport x 1.2, right of
        // the screen, at a random height.
        Vector3 dir = Random.insideUnitSphere * 1;
        dir.z = 0;
        enemy.transform.DOMove(dir,5).SetRelative().
        OnComplete(() => 
        {
            enemy.transform.DOMove(_camera.ViewportToWorldPoint(new Vector3(1.2f,Random.value,10)),_timeOfAnimation);
        });
        
    }
    private IEnumerator Fire(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));

        if(enemy == null)
        {
            yield break;
        }

        while (true)
        {

            if (enemy == null)
            {
                yield break;
            }
            // Each shot picks type 0 or type 1 with even odds.
            if (Random.value < 0.5f)
            {
                enemy.Shoot(0);
            }
            else
            {
                enemy.Shoot(1);
            }

            yield return new WaitForSeconds(Random.Range(_shootRandomTime.x, _shootRandomTime.y));

        }
    }
}
