/*
 * Spawns a wave of pooled meteors when the scene starts, using screen limits read from
 * LevelManager_CS in Start. Rain waves first launch one small meteor at x = 0 with some drag and
 * wait two seconds; then every wave fires _meteors meteors, one per _pauseTime, each with a random
 * size, a position set by wave type and a randomized velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteorWave_CS : MonoBehaviour {

    [SerializeField] int _meteors = 30;
    [SerializeField] MeteorWaveType type = MeteorWaveType.TopRain;
    [SerializeField] float _gravity = 0, _pauseTime = .2f, _angleRandomness = 0, _velocityRandomness = 0;
    [SerializeField] Vector3 _meteorsDirection = Vector3.zero;

    [SerializeField] float _smallProb = .7f, _mediumProb =.2f, _bigProb = .1f;

    float _topLimit, _bottoLimit, _rightLimit, _leftLimit;

    MeteorsData_CS _meteorsPrefabs;

    private void Start()
    {
        _topLimit = LevelManager_CS.Instance.MaxScreenPosition.y;
        _bottoLimit = LevelManager_CS.Instance.MinScreenPosition.y;
        _rightLimit = LevelManager_CS.Instance.MaxScreenPosition.x;
        _leftLimit = LevelManager_CS.Instance.MinScreenPosition.x;
        SpawnMeteors();
    }

    void SpawnMeteors()
    {
        StartCoroutine("SpawnsRoutine");
    }

    IEnumerator SpawnsRoutine()
    {
        if(type == MeteorWaveType.TopRain || type == MeteorWaveType.BottomRain)
        {
            Meteor_CS meteor = MeteorsPooling_CS.GetAMeteroOfSize(MeteorSize.Small);
            if (type == MeteorWaveType.TopRain)
                meteor.transform.position = new Vector3(0, _topLimit * 1.2f, 0);
            else if (type == MeteorWaveType.BottomRain)
                meteor.transform.position = new Vector3(0, _bottoLimit * 1.2f, 0);

            // Velocity is _meteorsDirection rotated by up to plus or minus _angleRandomness
            // degrees and scaled by a factor in [1 - v, 1 + v]; with v = 0.2 that is 0.8 to 1.2
            // times.
            meteor.Set(_gravity, Quaternion.Euler(0, 0, Random.Range(-_angleRandomness, _angleRandomness)) * _meteorsDirection * Random.Range(1 - (_velocityRandomness), 1 + _velocityRandomness), .06f);
            meteor.Shoot();
            yield return new WaitForSeconds(2);
        }

        for (int i = 0; i < _meteors; i++)
        {
            ShootAMeteor();
            yield return new WaitForSeconds(_pauseTime);
        }
        yield return null;
    }

    public void ShootAMeteor()
    {
        
        MeteorSize size = MeteorSize.Small;
        float p = Random.value;
        // Sizes use cumulative thresholds on p in [0, 1]: with defaults 0.7, 0.2, 0.1, p = 0.75
        // gives Medium and p = 0.95 Big; if the three sum below one, the remainder stays Small.
        if (p < _smallProb)
            size = MeteorSize.Small;
        else if (p < _smallProb + _mediumProb)
            size = MeteorSize.Medium;
        else if (p < (_smallProb + _mediumProb + _bigProb))
            size = MeteorSize.Big;
        Meteor_CS m = MeteorsPooling_CS.GetAMeteroOfSize(size);
        m.transform.position = GetPosition();

        m.Set(_gravity, Quaternion.Euler(0, 0, Random.Range(-_angleRandomness, _angleRandomness)) * _meteorsDirection * Random.Range(1 - (_velocityRandomness), 1 + _velocityRandomness));
        m.Shoot();
    }

    Vector3 GetPosition()
    {
        switch (type)
        {
            case MeteorWaveType.TopRain:
                return new Vector3(Random.Range(_leftLimit * 1.8f, _rightLimit * 2.2f), _topLimit * 1.2f, 0);
            case MeteorWaveType.BottomRain:
                return new Vector3(Random.Range(_leftLimit * 1.8f, _rightLimit * 2.2f), _bottoLimit * 1.2f, 0);
            // Random waves spread x between 1.2 and 1.6 times the right limit and y over 1.2 times
            // the vertical limits; unlisted types use 1.2 to 1.5 times the right limit and the
            // unscaled vertical range.
            case MeteorWaveType.Random:
                float x = 0, y = 0;
                    x = Random.Range(_rightLimit * 1.2f, _rightLimit * 1.6f);
                    y = Random.Range(_bottoLimit * 1.2f, _topLimit * 1.2f);
                return new Vector3(x, y, 0);
            default:
                return new Vector3(Random.Range(_rightLimit * 1.2f, _rightLimit * 1.5f), Random.Range(_bottoLimit, _topLimit), 0);
        }
    }
}
