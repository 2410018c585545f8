/*
 * Runs a ten-step spawn timer for enemies entering from just past the left edge of the main
 * camera's view. Each step uses either the top lane or the bottom lane in turn, or both lanes, and
 * waits _delay seconds afterwards. Awake computes the lane positions once, and SpawnEnemies starts
 * the coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InverseCurve_Wave_CS : MonoBehaviour
{
    [SerializeField]
    private float _enemiesVelocity;
    [SerializeField]
    private float _angle;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private bool _alternate;

    private Vector3 _topSpawnPosition, _bottomSpawnPosition;

    private bool _spawnTop;


    private void Awake()
    {
        Camera _camera = Camera.main;
        // Viewport x -0.1 is just outside the left edge. The y values 0.8 and 0.2 are the upper
        // and lower lanes, and the points lie 10 units in front of the camera.
        _topSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(-0.1f, .8f, 10f));
        _bottomSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(-0.1f, .2f, 10f));
    }

    public void SpawnEnemies()
    {
        StartCoroutine("SpawnEnemiesRoutine");
    }

    IEnumerator SpawnEnemiesRoutine()
    {
        for (int i = 0; i < 10; i++)
        {
            // _spawnTop starts false, so in alternate mode the bottom lane is used first, and ten
            // steps give five spawns per lane.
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
