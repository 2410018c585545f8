/*
 * Runs a ten-step spawn timer for enemies entering from just past the right edge of the main
 * camera's view. Each step uses either the top lane or the bottom lane in turn, or both lanes, and
 * then waits _delay seconds. Awake works out the two lane positions once, and SpawnEnemies starts
 * the coroutine that uses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Accelleration_Wave_CS : MonoBehaviour
{
    [SerializeField]
    private float _baseVelocity;
    [SerializeField]
    private float _accelleraton;
    [SerializeField]
    private float _accellerateAfter;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private bool _alternate;
    private Vector3 _topSpawnPosition, _bottomSpawnPosition;

    private bool _spawnTop;

    private void Awake()
    {
        Camera _camera = Camera.main;
        // Viewport x 1.1 lies beyond the right screen edge. The y values 0.8 and 0.2 pick the
        // upper and lower lanes, and z 10 puts the point 10 world units in front of the camera.
        _topSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(1.1f, .8f, 10f));
        _bottomSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(1.1f, .2f, 10f));
    }

    public void SpawnEnemies()
    {
        StartCoroutine("SpawnEnemiesRoutine");
    }

    IEnumerator SpawnEnemiesRoutine()
    {
        for (int i = 0; i < 10; i++)
        {
            // _spawnTop starts false, so in alternate mode the first step uses the bottom lane and
            // the lanes then swap, giving five spawns per lane over ten steps.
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
            // Grows by 0.05 after each wait, so ten steps add 0.5 to the serialized value; the
            // increase carries over if SpawnEnemies runs again.
            _accellerateAfter += 0.05f;
        }
    }

    public void SpawnEnemyTop()
    {
    }

    public void SpawnEnemyBottom()
    {
    }
}
