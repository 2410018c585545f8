/*
 * Test driver that loads wave prefabs from four Resources folders and sorts them into seven stacks
 * by their Level. Start launches the level chosen by levelToSpawn. The public Spawn methods
 * instead play one folder, or the inspector array, in order. Every routine skips the first
 * _jumpToWaveN entries. Every other wave is created and spawned, followed by a wait of its
 * WaveTime multiplied by _timeBetweenWavesMult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestWave_CS : MonoBehaviour
{
    [SerializeField]
    private GameObject[] waves;
    [SerializeField]
    private int levelToSpawn;
    [SerializeField]
    private int _jumpToWaveN;

    private Base_Wave_CS[] _wavesBig;
    private Base_Wave_CS[] _wavesMedium;
    private Base_Wave_CS[] _wavesSmall;
    private Base_Wave_CS[] _hazardsWaves;


    [SerializeField]
    private float _timeBetweenWavesMult = 1;

    /// <summary>
    /// One stack per level, 0 to 6. A wave whose Level is outside that range throws when it is
    /// pushed in Start.
    /// </summary>
    private Stack<Base_Wave_CS>[] _wavesByLevel = new Stack<Base_Wave_CS>[7];

    void Start()
    {
        _wavesBig = Resources.LoadAll<Base_Wave_CS>("Waves/Big");
        _wavesMedium = Resources.LoadAll<Base_Wave_CS>("Waves/Medium");
        _wavesSmall = Resources.LoadAll<Base_Wave_CS>("Waves/Small");
        _hazardsWaves = Resources.LoadAll<Base_Wave_CS>("Waves/Hazards");

        for (int i = 0; i < 7; i++)
        {
            _wavesByLevel[i] = new Stack<Base_Wave_CS>();
        }

        // Pushed in the order small, medium, big, hazards. Because a stack hands items back in
        // reverse, a level therefore plays hazards first and small waves last.
        foreach (Base_Wave_CS w in _wavesSmall)
        {
            _wavesByLevel[w.Level].Push(w);
        }

        foreach (Base_Wave_CS w in _wavesMedium)
        {
            _wavesByLevel[w.Level].Push(w);
        }

        foreach (Base_Wave_CS w in _wavesBig)
        {
            _wavesByLevel[w.Level].Push(w);
        }

        foreach (Base_Wave_CS w in _hazardsWaves)
        {
            _wavesByLevel[w.Level].Push(w);
        }

        if(_jumpToWaveN > 0)
        {
            // Only logs the skip count; the skipping itself happens in each routine.
            Debug.Log("Prto dall'ondata " + _jumpToWaveN);
        }

        SpawnLevel();
    }

    public void SpawnSmall()
    {
        StartCoroutine("SpawnSmallRoutine");
    }

    IEnumerator SpawnSmallRoutine()
    {
        // Skipped entries produce no wait. For example, with _jumpToWaveN 2 and five waves,
        // indices 2, 3 and 4 are spawned.
        int jump = 0;
        for (int i = 0; i < _wavesSmall.Length; i++)
        {
            if(jump < _jumpToWaveN)
            {
                jump++;
            }
            else
            {
                // Created without a parent, so the copy sits at the scene root.
                Base_Wave_CS wave = Instantiate(_wavesSmall[i]);
                wave.Spawn();
                Debug.Log("Spawn dell'ondata " + i + ": " + wave.name);
                // For example, a WaveTime of 20 with a multiplier of 0.5 waits 10 seconds before
                // the next wave. The wait also follows the last wave.
                yield return new WaitForSeconds((wave.WaveTime) * _timeBetweenWavesMult);
            }
        }
    }

    public void SpawnMedium()
    {
        StartCoroutine("SpawnMediumRoutine");
    }

    IEnumerator SpawnMediumRoutine()
    {
        int jump = 0;
        for (int i = 0; i < _wavesMedium.Length; i++)
        {
            if (jump < _jumpToWaveN)
            {
                jump++;
            }
            else
            {
                Base_Wave_CS wave = Instantiate(_wavesMedium[i]);
                wave.Spawn();
                Debug.Log("Spawn dell'ondata " + wave.name);
                yield return new WaitForSeconds((wave.WaveTime) * _timeBetweenWavesMult);
            }
        }
    }

    public void SpawnBig()
    {
        StartCoroutine("SpawnBigRoutine");
    }

    IEnumerator SpawnBigRoutine()
    {
        int jump = 0;
        for (int i = 0; i < _wavesBig.Length; i++)
        {
            if (jump < _jumpToWaveN)
            {
                jump++;
            }
            else
            {
                Base_Wave_CS wave = Instantiate(_wavesBig[i]);
                wave.Spawn();
                Debug.Log("Spawn dell'ondata " + wave.name);
                yield return new WaitForSeconds((wave.WaveTime) * _timeBetweenWavesMult);
            }
        }
    }

    public void SpawnHazard()
    {
        StartCoroutine("SpawnHazardRoutine");
    }

    IEnumerator SpawnHazardRoutine()
    {
        int jump = 0;
        for (int i = 0; i < _hazardsWaves.Length; i++)
        {
            if (jump < _jumpToWaveN)
            {
                jump++;
            }
            else
            {
                Base_Wave_CS wave = Instantiate(_hazardsWaves[i]);
                wave.Spawn();
                Debug.Log("Spawn dell'ondata " + wave.name);
                yield return new WaitForSeconds((wave.WaveTime) * _timeBetweenWavesMult);
            }
        }
    }

    public void SpawnLevel()
    {
        StartCoroutine("SpawnLevelRoutine");
    }

    IEnumerator SpawnLevelRoutine()
    {
        // levelToSpawn must be between 0 and 6 to index one of the seven stacks.
        Stack<Base_Wave_CS> waves = _wavesByLevel[levelToSpawn];
        int jump = 0;
        // Stack.ToArray lists items from the top down, so the wave pushed last is spawned first.
        Base_Wave_CS[] wavesArray = waves.ToArray();
        for (int i = 0; i < wavesArray.Length; i++)
        {
            if (jump < _jumpToWaveN)
            {
                jump++;
            }
            else
            {
                Base_Wave_CS wave = Instantiate(wavesArray[i]);
                wave.Spawn();
                Debug.Log("Spawn dell'ondata " + i + ": " + wave.name);
                yield return new WaitForSeconds((wave.WaveTime) * _timeBetweenWavesMult);
            }
        }
    }

    public void SpawnWavesInArray()
    {
        StartCoroutine("SpawnWavesInArrayRoutine");
    }

    IEnumerator SpawnWavesInArrayRoutine()
    {
        int jump = 0;
        for (int i = 0; i < waves.Length; i++)
        {
            if (jump < _jumpToWaveN)
            {
                jump++;
            }
            else
            {
                // Each array entry must carry a Base_Wave_CS. Instantiating that component copies
                // its whole GameObject.
                Base_Wave_CS wave = Instantiate(waves[i].GetComponent<Base_Wave_CS>());
                wave.Spawn();
                Debug.Log("Spawn dell'ondata " + wave.name);
                yield return new WaitForSeconds((wave.WaveTime) * _timeBetweenWavesMult);
            }
        }
    }
}
