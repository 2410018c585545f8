/*
 * Spawns groups of enemies just past the right edge of the screen, each group at a random height
 * between the two margins. SpawnEnemies stores the prefab, the set function and the container of
 * the Base_Wave_CS on this object, then starts SpawnGroups. SpawnGroups begins one group every
 * _groupsInterval seconds. Each group spawns its enemies one by one at a single point and then
 * reports them through the events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnRightRandom_Wave_CS : MonoBehaviour, IWaveBehaviour_CS
{
    [SerializeField]
    private int _groups;
    [SerializeField]
    private float _groupsInterval;
    [SerializeField]
    private int _enemies;
    [SerializeField]
    private float _enemiesInterval;
    /// <summary>
    /// Viewport heights, used as Random.Range(_bottomMargin, _topMargin). For example, 0.8 and 0.2
    /// keep groups within the middle 60% of the screen.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    private float _topMargin;
    [SerializeField]
    [Range(0f, 1f)]
    private float _bottomMargin;

    public System.Action OnSpawnFinished;

    private Camera _camera;
    private Transform _objectContainer;
    private Base_Enemy_CS _enemyPrefab;
    private SetEnemy _setFunc;
    private bool _lastGroup;

    public System.Action<List<Base_Enemy_CS>> OnEnemyGroupSpawned;

    public void SpawnEnemies(Base_Enemy_CS enemy, SetEnemy setFunc)
    {
        // Requires a Base_Wave_CS on the same GameObject to provide the container.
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
            if (g == _groups - 1)
            {
                _lastGroup = true;
            }
            // Viewport x 1.1 is past the right edge. The random height is drawn once per group, 10
            // units in front of the camera.
            Vector3 position = _camera.ViewportToWorldPoint(new Vector3(1.1f, Random.Range(_bottomMargin, _topMargin), 10f));
            // Starting the coroutine by name passes the position as its single argument.
            StartCoroutine("SpawnEnemiesRoutine", position);
            if (g == _groups - 1)
            {
                // No interval after the final group is started.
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
            Base_Enemy_CS e = SpawnEnemy(position);
            // The wait also follows the last enemy, and each enemy joins the list only after its
            // wait. The group event therefore fires _enemiesInterval seconds after the final
            // spawn.
            yield return new WaitForSeconds(_enemiesInterval);
            enemies.Add(e);
        }
        if(OnEnemyGroupSpawned != null)
        {
            OnEnemyGroupSpawned(enemies);
        }
        // Reads the shared _lastGroup flag when this group finishes, not the group's own index.
        if (_lastGroup)
        {
            if (OnSpawnFinished != null)
            {
                OnSpawnFinished();
            }
        }
    }

    public Base_Enemy_CS SpawnEnemy(Vector3 position)
    {
        GameObject gO = Instantiate(_enemyPrefab.gameObject, _objectContainer);
        Base_Enemy_CS enemy = gO.GetComponent<Base_Enemy_CS>();
        enemy.Init();
        if (_setFunc != null)
        {
            _setFunc(enemy);
        }
        // The position is set after Init and the set function run, so any position they assign is
        // replaced by the spawn point.
        gO.transform.position = position;
        return enemy;
    }
}
