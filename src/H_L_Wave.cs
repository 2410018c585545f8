/*
 * Launches _mines FollowMine_CS mines one by one from just past the right edge, at random heights
 * between 10% and 90% of the viewport. Each moves left at _mineVelocity, with a random
 * _minesInterval wait between launches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H_L_Wave : Base_Wave_CS
{
    [SerializeField]
    private int _mines;
    [SerializeField]
    private Vector2 _minesInterval;
    [SerializeField]
    private FollowMine_CS _minePrefab;
    [SerializeField]
    private float _mineVelocity;

    private Camera _camera;

    protected override void Awake()
    {
        _camera = Camera.main;
    }

    public override void Spawn()
    {
        StartCoroutine("SpawnRoutine");
    }

    IEnumerator SpawnRoutine()
    {
        // With _mines 0 the loop is skipped and the wave is marked finished at once.
        for (int i = 0; i < _mines; i++)
        {
            FollowMine_CS mine = Instantiate(_minePrefab);

            mine.transform.SetParent(transform);

            mine.transform.position = _camera.ViewportToWorldPoint(new Vector3(1.05f, Random.Range(0.1f, 0.9f), 10f));
            mine.GetComponent<Rigidbody2D>().velocity = Vector3.left * _mineVelocity;


            yield return new WaitForSeconds(Random.Range(_minesInterval.x, _minesInterval.y));
        }

        SetSpawnFinished();
    }

    /// <summary>
    /// The wave removes itself only after spawning has finished and no mine is still parented under
    /// it.
    /// </summary>
    private void Update()
    {
        if (transform.childCount == 0 && _spawnFinished)
        {
            Destroy(gameObject);
        }
    }
}
