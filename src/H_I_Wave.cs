/*
 * Launches _mines mines one at a time from just past the right edge at random heights. Each moves
 * left at _mineVelocity and is told to Shoot. Mines are parented to this wave, so Update destroys
 * the wave once every mine is gone and spawning has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class H_I_Wave : Base_Wave_CS
{
    [SerializeField]
    private int _mines;
    [SerializeField]
    private Vector2 _minesInterval;
    [SerializeField]
    private Mine_CS _minePrefab;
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
        for(int i=0;i<_mines;i++)
        {
            Mine_CS mine = Instantiate(_minePrefab);

            mine.transform.SetParent(transform);

            // Viewport y 0.1 to 0.9 keeps mines out of the top and bottom tenth of the screen; x
            // 1.05 is just off the right edge.
            mine.transform.position = _camera.ViewportToWorldPoint(new Vector3(1.05f, Random.Range(0.1f, 0.9f), 10f));
            mine.GetComponent<Rigidbody2D>().velocity = Vector3.left * _mineVelocity;

            mine.Shoot();

            yield return new WaitForSeconds(Random.Range(_minesInterval.x, _minesInterval.y));
        }

        SetSpawnFinished();
    }

    /// <summary>
    /// Both conditions are needed, because the child count can reach zero between launches before
    /// SpawnRoutine ends.
    /// </summary>
    private void Update()
    {
        if(transform.childCount == 0 && _spawnFinished)
        {
            Destroy(gameObject);
        }
    }
}
