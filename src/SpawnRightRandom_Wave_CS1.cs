/*
 * Spawns a wave as _groups groups of _enemies each, entering just past the right edge of the main
 * camera's view. SpawnEnemies caches the prefab, the setup callback and the container of the
 * Base_Wave_CS on the same object. SpawnGroups then starts one SpawnEnemiesRoutine per group,
 * _groupsInterval apart, each at a height that steps down the screen. Each group routine reports
 * its enemy list when done, and any group routine that ends after the last group has started
 * raises OnSpawnFinished.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnRightRandom_Wave_CS1 : MonoBehaviour, IWaveBehaviour_CS
{
    //Variables
    [SerializeField]
    int _groups;

    [SerializeField]
    float _groupsInterval;

    [SerializeField]
    int _enemies;

    [SerializeField]
    float _enemiesInterval;

    [SerializeField, Range(0, 1)]
    float _topMargin;

    [SerializeField, Range(0, 1)]
    float _bottomMargin;

    float nextY;

    //Delegates and events
    public System.Action OnSpawnFinished;

    //Components
    Camera _camera;
    Transform _objectContainer;

    //Cache
    Base_Enemy_CS _enemyPrefab;
    SetEnemy _setFunc;
    bool _lastGroup;

    //Delegates & intefaces
    public Action<List<Base_Enemy_CS>> OnEnemyGroupSpawned;

    //Methods

    public void SpawnEnemies(Base_Enemy_CS enemy, SetEnemy setFunc)
    {
        _objectContainer = GetComponent<Base_Wave_CS>().objectsContainer;
        _enemyPrefab = enemy;
        _setFunc = setFunc;
        _camera = Camera.main;

        StartCoroutine("SpawnGroups");
    }

    IEnumerator SpawnGroups()
    {
        for (int g = 0; g < _groups; g++)
        {
            if(g == _groups - 1)
            {
                _lastGroup = true;
            }

            // A nextY of 0 marks the first group. Heights then fall by 0.1 of the viewport per
            // group and wrap to the top margin: with margins 0.9 and 0.55, the rows are 0.9, 0.8,
            // 0.7, 0.6, then 0.9 again. nextY persists between calls, so a later SpawnEnemies
            // continues the sequence.
            if (nextY == 0)
            {
                nextY = _topMargin;
            }
            else
            {
                nextY -= 0.1f;

                if (nextY < _bottomMargin)
                {
                    nextY = _topMargin;
                }
            }

            // A viewport x of 1.1 is just past the right edge, and a z of 10 sets the depth in
            // front of the camera.
            Vector3 position = _camera.ViewportToWorldPoint(new Vector3(1.1f, nextY, 10f));

            StartCoroutine("SpawnEnemiesRoutine", position);

            if(g == _groups - 1)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(_groupsInterval);
            }
        }
    }

    IEnumerator SpawnEnemiesRoutine(Vector3 position)
    {
        List<Base_Enemy_CS> enemies = new List<Base_Enemy_CS>();

        for (int i = 0; i < _enemies; i++)
        {
            Base_Enemy_CS enemy = SpawnEnemy(position);

            // Each enemy is followed by a wait, so a group of 5 at 0.2 s takes 1 s before it is
            // reported.
            yield return new WaitForSeconds(_enemiesInterval);

            enemies.Add(enemy);
        }

        if (OnEnemyGroupSpawned != null) { OnEnemyGroupSpawned(enemies); }

        if (_lastGroup && OnSpawnFinished != null)
        {            
            OnSpawnFinished();
        }
    }

    public Base_Enemy_CS SpawnEnemy(Vector3 position)
    {
        Base_Enemy_CS newEnemy = Instantiate(_enemyPrefab, _objectContainer);
        newEnemy.Init();

        // The callback runs before the enemy is placed at the group position, and it receives null
        // as its argument list.
        if (_setFunc != null) { _setFunc(newEnemy, null); }

        newEnemy.transform.position = position;

        return newEnemy;
    }
}
