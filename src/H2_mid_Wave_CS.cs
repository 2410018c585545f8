/*
 * Moves spawned enemies between random points on the right side of the view with chained tweens,
 * then sends them off the left edge. Meanwhile a firing loop picks between two shot types. Enemies
 * are flagged as cargo when the base class's _cargoWave is set.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
public class H2_mid_Wave_CS : Base_Wave_CS
{
    [SerializeField]
    Vector2 _randShotInterval;
    [SerializeField]
    int _changePositionNTimes = 5;
    [SerializeField]
    Vector2 _animTimeRange;
    SpawnFromPoints_Wave_CS _spawnWave;

    /// <summary>
    /// Every enemy in this wave shares this counter, so _changePositionNTimes caps the total number
    /// of repositioning tweens across the wave, not per enemy.
    /// </summary>
    int _count;

    protected override void Awake() {
        base.Awake();
        _spawnWave = GetComponent<SpawnFromPoints_Wave_CS>();
        _spawnWave.OnSpawnFinished += SetSpawnFinished;
    }

    public override void Spawn()
    {
        _spawnWave.SpawnEnemies(_enemyPrefab,Set);
    }

    private void Set(Base_Enemy_CS enemy,object[] options)
    {
        OnEnemySpawn(enemy);
        StartCoroutine(FireRoutine((Base_Mid_Enemy_CS)enemy));
        Move(enemy);
        if(_cargoWave)
        {
            enemy.SetCargo(true);
        }
    }
    private void Move(Base_Enemy_CS enemy)
    {
        if(_count < _changePositionNTimes)
        {
            _count++;
            float yPos = 0;
            // Odd counts choose a height from 0.25 to 0.7, even counts from 0.6 to 0.9. With the
            // default of 5 the heights go low, high, low, high, low.
            if((_count % 2) == 0)
            {
                yPos = Random.Range(0.6f,0.9f);
            }else
            {
                yPos = Random.Range(0.25f,0.7f);
            }
            enemy.transform.DOMove(Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.55f,0.8f),yPos,10)),Random.Range(_animTimeRange.x,_animTimeRange.y)).OnComplete(()=>{Move(enemy);});
        }else
        {
            // Once the count is used up, every call, for any enemy, takes this path to viewport x
            // -0.5, left of the screen, at a random height.
            enemy.transform.DOMove(Camera.main.ViewportToWorldPoint(new Vector3(-0.5f,Random.value,10)),Random.Range(_animTimeRange.x,_animTimeRange.y)).OnComplete(()=>{Move(enemy);});
        }
    }

    private IEnumerator FireRoutine(Base_Mid_Enemy_CS enemy)
    {
        yield return new WaitForSeconds(Random.Range(_firstShotAtTime.x,_firstShotAtTime.y));

        while(true)
        {
            if(enemy != null)
            {
                if(Random.value > 0.5f)
                {
                enemy.Shoot(0);
                }else
                {
                    enemy.Shoot(1);
                    H2_mid_Enemy h2 = enemy.GetComponent<H2_mid_Enemy>();
                     yield return new WaitWhile(()=> h2 != null ? h2.Shooting : false );
                }
            }else
            {
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(_randShotInterval.x,_randShotInterval.y));
        }
    }

    void OnDestroy()
    {
        _spawnWave.OnSpawnFinished -= SetSpawnFinished;
    }
}
