/*
 * Caches the main camera in Awake. SpawnEnemies starts a coroutine that calls SpawnEnemy ten
 * times, waiting _delay seconds after each call.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arc_Wave_CS : MonoBehaviour
{
    [SerializeField]
    private float _enemiesVelocity;
    [SerializeField]
    private float _delay;

    private Camera _camera;
    private bool _spawnTop;


    private void Awake()
    {
        _camera = Camera.main;
    }
    public void SpawnEnemies()
    {
        StartCoroutine("SpawnEnemiesRoutine");
    }
    IEnumerator SpawnEnemiesRoutine()
    {
        for (int i = 0; i < 10; i++)
        {
            SpawnEnemy();
            // The wait follows every spawn, the tenth included, so the routine ends about ten
            // times _delay after it starts.
            yield return new WaitForSeconds(_delay);
        }
    }

    public void SpawnEnemy()
    {
    }
}
