/*
 * Runs a wave whose bricks and enemies are already part of its prefab. Awake detaches them, sets
 * the enemies moving, schedules the finish after WaveTime and starts a loop in which the enemies
 * shoot in turn. Meanwhile the wave object itself slides left at _speed every frame.
 */
using System.Collections;
using UnityEngine;

public class W_A_Wave_CS : Base_Wave_CS
{
    [SerializeField] private float _speed;
    [SerializeField] private Vector2 _shootRandom;
    [SerializeField] private Base_Enemy_CS[] _enemies;
    [SerializeField] private W_Bricks_Movement_CS _bricks;

    protected override void Awake()
    {
        base.Awake();
        // The bricks are destroyed 100 seconds later, whatever happens to the wave.
        Destroy(_bricks.gameObject, 100);
        _bricks.SetSpeed(_speed);
        // Unparenting keeps this object's own sliding from carrying the bricks along.
        _bricks.transform.SetParent(null);
        Invoke("SetSpawnFinished", WaveTime);
        foreach (var e in _enemies)
        {
            e.Move();
            e.transform.SetParent(objectsContainer);
        }
        StartCoroutine(FireRoutine());
    }

    protected override void Update()
    {
        base.Update();
        // The y position is pinned to 0 while x falls by _speed per second.
        transform.position = new Vector2(transform.position.x + Time.deltaTime * -_speed, 0);
    }
    public override void Spawn()
    {
        // The firing loop already runs from Awake, like the rest of this wave built into the prefab.
    }
    IEnumerator FireRoutine()
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            // The delay follows every slot, so a destroyed enemy still costs one interval in each
            // round.
            foreach (var e in _enemies)
            {
                if (e != null)
                {
                    e.Shoot();
                }
                yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
            }
        }
    }
    IEnumerator FireRoutine(Base_Enemy_CS enemy)
    {
        H_F_CS f_enemy = enemy.GetComponent<H_F_CS>();
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x, _firstShotAtTime.y));
        while (true)
        {
            if (enemy != null)
            {
                enemy.Shoot();
                // If the enemy has no H_F_CS, this wait ends at once.
                yield return new WaitWhile(() => f_enemy != null && f_enemy.Shooting);
            }
            else
            {
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(_shootRandom.x, _shootRandom.y));
        }
    }

    public float GetSpeed()
    {
        return _speed;
    }
}
