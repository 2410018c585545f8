/*
 * Runs a ten-step spawn timer for enemies entering just beyond the right edge of the main camera's
 * view, level with its top and bottom edges. Steps alternate between the lanes or use both, and
 * each step waits _delay seconds afterwards. The lane positions are computed once in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Linear_Wave_CS : MonoBehaviour
{
    [SerializeField]
    private float _enemiesVelocity;
    [SerializeField]
    private float _angle;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private bool _alternate;
    [SerializeField]
    private Linear_Enemy_CS _linearEnemyPrefab;

    private Vector3 _topSpawnPosition, _bottomSpawnPosition;

    private bool _spawnTop;


    private void Awake()
    {
        Camera _camera = Camera.main;
        // Viewport y values of 1 and 0 put the lanes exactly on the top and bottom screen edges,
        // and x 1.1 lies past the right edge.
        _topSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(1.1f, 1f, 10f));
        _bottomSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(1.1f, 0f, 10f));
    }

    public void SpawnEnemies()
    {
        StartCoroutine("SpawnEnemiesRoutine");
    }

    IEnumerator SpawnEnemiesRoutine()
    {
        for (int i = 0; i < 10; i++)
        {
            // _spawnTop starts false, so alternating begins with the bottom lane and gives five
            // spawns per lane over the ten steps.
            if (_alternate)
            {
                if (_spawnTop)
                {
                    _spawnTop = false;
                    SpawnEnemyTop();
                }
                else
                {
                    _spawnTop = true;
                    SpawnEnemyBottom();
                }
            }
            else
            {
                SpawnEnemyTop();
                SpawnEnemyBottom();
            }
            yield return new WaitForSeconds(_delay);
        }
    }

    public void SpawnEnemyTop()
    {
    }

    public void SpawnEnemyBottom()
    {
    }
}
