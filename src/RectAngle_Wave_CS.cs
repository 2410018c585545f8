using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Spawns above and below the screen at 80% of its width.
/// </summary>
public class RectAngle_Wave_CS : MonoBehaviour
{
    [SerializeField]
    private float _turnAfter;
    [SerializeField]
    private float _enemiesVelocity;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private bool _alternate;

    private Camera _camera;
    private bool _spawnTop;
    private Vector3 _topSpawnPosition, _bottomSpawnPosition;

    private void Awake()
    {
        _camera = Camera.main;
        // Viewport y 1.1 and -0.1 sit just outside the top and bottom edges.
        _topSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(0.8f, 1.1f, 10f));
        _bottomSpawnPosition = _camera.ViewportToWorldPoint(new Vector3(0.8f, -0.1f, 10f));
    }
    public void SpawnEnemies()
    {
        StartCoroutine("SpawnEnemiesRoutine");
    }

    IEnumerator SpawnEnemiesRoutine()
    {
        for (int i = 0; i < 10; i++)
        {
            // Alternating mode starts at the bottom because _spawnTop starts false.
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
