/*
 * Spawns groups of enemies from fixed top and bottom spawn transforms into the container of the
 * Base_Wave_CS on the same object. SpawnEnemies builds the list of spawn positions, shuffling it
 * if asked, and starts a coroutine. That coroutine begins one group per spawn point in turn,
 * _groupInterval seconds apart. Each group releases its enemies one by one at a single randomly
 * shifted point and reports them through the events. An optional set function configures each
 * enemy after Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnFromPoints_Wave_CS : MonoBehaviour, IWaveBehaviour_CS
{
    [SerializeField]
    private Transform[] _topSpawns;
    [SerializeField]
    private Transform[] _bottomSpawns;

    [SerializeField]
    private Vector2 _randomizePos;
    [SerializeField]
    private int _groups;
    [SerializeField]
    private int _enemiesInGroup;
    [SerializeField]
    private float _groupInterval;
    [SerializeField]
    private float _enemiesInterval;
    [SerializeField]
    private bool _randomizeSpawnPoints;

    [SerializeField]
    private Base_Enemy_CS _enemyPrefab;

    /// <summary>
    /// Raised for each enemy, depending on whether its group started from a top or a bottom spawn
    /// point.
    /// </summary>
    public System.Action<Base_Enemy_CS> OnTopSpawn;
    public System.Action<Base_Enemy_CS> OnBottomSpawn;
    /// <summary>
    /// Receives every enemy of a group once the whole group has spawned.
    /// </summary>
    public System.Action<List<Base_Enemy_CS>> OnEnemyGroupSpawned;
    /// <summary>
    /// Raised after a group finishes, provided the last group has already started.
    /// </summary>
    public System.Action OnSpawnFinished;

    private bool _lastGroup;

    private enum Position
    {
        Top, Bottom
    }

    private Transform _objectContainer;
    private PositionStruct[] _pos;
    private SetEnemy _setFunction;
    private bool _spawnTop = true;

    /// <summary>
    /// Pairs a spawn point's world position with its lane, so the lane stays correct after the list
    /// is shuffled.
    /// </summary>
    private struct PositionStruct
    {
        public Position positionDesc;
        public Vector3 position;

        public PositionStruct(Position desc, Vector3 position)
        {
            positionDesc = desc;
            this.position = position;
        }
    }

    public void SetEnemyPrefab(Base_Enemy_CS enemy)
    {
        _enemyPrefab = enemy;
    }

    public void SpawnEnemies() { SpawnEnemies(_enemyPrefab, null); }

    public void SpawnEnemies(SetEnemy setFunc)
    {
        SpawnEnemies(_enemyPrefab, setFunc);
    }

    public void SpawnEnemies(Base_Enemy_CS enemy, SetEnemy setFunc)
    {
        // Requires a Base_Wave_CS on the same GameObject to supply the container for spawned
        // enemies.
        _objectContainer = GetComponent<Base_Wave_CS>().objectsContainer;
        // Top points fill the first slots and bottom points follow them, for example indices 0–1
        // for two top points and 2 for one bottom point.
        _pos = new PositionStruct[_topSpawns.Length + _bottomSpawns.Length];
        for (int i = 0; i < _topSpawns.Length; i++)
        {
            _pos[i] = new PositionStruct(Position.Top, _topSpawns[i].position);
        }
        for (int i = _topSpawns.Length, j = 0; j < _bottomSpawns.Length; i++, j++)
        {
            _pos[i] = new PositionStruct(Position.Bottom, _bottomSpawns[j].position);
        }
        if (_randomizeSpawnPoints)
        {
            Extension_Methods_CS.Shuffle(_pos);
        }

        // Replaces the stored prefab with the argument, so the parameterless overloads pass the
        // current _enemyPrefab back in.
        _enemyPrefab = enemy;
        _setFunction = setFunc;
        StartCoroutine("SpawnEnemiesRoutine");
    }

    IEnumerator SpawnEnemiesRoutine()
    {
        int spawnIX = 0;
        for (int g = 0; g < _groups; g++)
        {
            if (g == _groups - 1)
            {
                _lastGroup = true;
            }

            // Groups cycle through the spawn points by modulo. With two top points, one bottom
            // point, no shuffle and five groups, the indices are 0,1,2,0,1, which gives Top, Top,
            // Bottom, Top, Top. An empty point list makes the modulo throw.
            StartCoroutine(SpawnGroup(_pos[spawnIX % _pos.Length].position, _pos[spawnIX % _pos.Length].positionDesc));
            spawnIX++;

            // No interval after the final group is started, since nothing follows it.
            if (g == _groups - 1)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(_groupInterval);
            }
        }
    }

    IEnumerator SpawnGroup(Vector3 position, Position spawnPos)
    {
        // The random offset is chosen once per group, so every enemy in the group appears at the
        // same point. For example, _randomizePos (1, 0.5) shifts x within ±1 and y within ±0.5.
        Vector3 randomizedPos = position + new Vector3(Random.Range(-_randomizePos.x, _randomizePos.x), Random.Range(-_randomizePos.y, _randomizePos.y), 0);
        List<Base_Enemy_CS> enemies = new List<Base_Enemy_CS>();
        for (int i = 0, j = 0; i < _enemiesInGroup; i++, j++)
        {
            Base_Enemy_CS enemy = SpawnEnemy(randomizedPos);
            if (spawnPos == Position.Top)
            {
                if(OnTopSpawn != null)
                {
                    OnTopSpawn(enemy);
                }
            }
            else if (spawnPos == Position.Bottom)
            {
                if(OnBottomSpawn != null)
                {
                    OnBottomSpawn(enemy);
                }
            }
            enemies.Add(enemy);
            // No wait after the last enemy, so the group is reported right after it spawns.
            if (i < _enemiesInGroup-1)
            {
                yield return new WaitForSeconds(_enemiesInterval);
            }
        }
        if(OnEnemyGroupSpawned != null)
        {
            OnEnemyGroupSpawned(enemies);
        }
        // Reads the shared _lastGroup flag at the moment this group finishes, not the group's own
        // index.
        if(_lastGroup && OnSpawnFinished != null)
        {
            OnSpawnFinished();
        }
    }

    /// <summary>
    /// Places the new enemy, then calls Init, then the optional set function, so both see the final
    /// spawn position.
    /// </summary>
    public Base_Enemy_CS SpawnEnemy(Vector3 position)
    {
        GameObject gO = Instantiate(_enemyPrefab.gameObject, _objectContainer);

        gO.transform.position = position;
        Base_Enemy_CS enemy = gO.GetComponent<Base_Enemy_CS>();
        enemy.Init();
        if (_setFunction != null)
        {
            _setFunction(enemy);
        }
        return enemy;
    }
}
