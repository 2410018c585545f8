using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ten single spawns, _delay seconds apart.
/// </summary>
public class Sinusoide_Wave_CS : MonoBehaviour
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
    /// <summary>
    /// Runs on this component; disabling the object stops the remaining spawns.
    /// </summary>
    IEnumerator SpawnEnemiesRoutine()
    {
        for (int i = 0; i < 10; i++)
        {
            SpawnEnemy();
            yield return new WaitForSeconds(_delay);
        }
    }

    public void SpawnEnemy()
    {
    }
}
