/*
 * Base for waves. Awake builds a child container for spawned objects, and subclasses implement
 * Spawn and call SetSpawnFinished when done. Update then destroys the wave once the container is
 * empty.
 */
using System;
using UnityEngine;


public abstract class Base_Wave_CS : MonoBehaviour 
{
  // Fields
  [SerializeField] private WaveType _type;
  [HideInInspector] public Transform objectsContainer;
  [SerializeField] protected Vector2 _firstShotAtTime;
  [SerializeField] private int _level;
  [SerializeField] private float _waveTime;
  [SerializeField] protected Base_Enemy_CS _enemyPrefab;
  protected bool _cargoWave;
  protected bool _spawnFinished;
  public Action OnSpawnFinished;

  // Properties
  public WaveType Type {get{return _type;}}

  // Methods
  protected virtual void Awake ()
  {
    // Overrides must call base.Awake so this container exists before Spawn runs.
    objectsContainer = new GameObject("ObjectsContainer").transform;
    objectsContainer.SetParent(transform);
  }
 
  public abstract void Spawn();

  protected void SetSpawnFinished()
  {
    _spawnFinished = true;
    if(OnSpawnFinished!=null) OnSpawnFinished();
  }

  protected virtual void Update()
  {
    if(!_spawnFinished) return;
    if(objectsContainer.childCount == 0) Destroy(gameObject);
  }
  
  public void SetCargo(bool cargo) {_cargoWave = cargo;}

  public int Level {get{return _level;}}

  public float WaveTime {get{return _waveTime;}}

  protected void OnEnemySpawn(Base_Enemy_CS enemy)
  {
    int diferenceLvl = _level - LevelManager_CS.Instance.GetCurrentLevel();
    if(diferenceLvl < 0) diferenceLvl = 0;
    // Life drops 5% for each level the wave sits above the current level and is never raised. For
    // example, wave level 5 at current level 3 gives a factor of 0.9, so 100 life becomes 90.
    enemy.SetLife(Mathf.FloorToInt(enemy.GetLife() * (1 - 0.05f * diferenceLvl)));
  }
}
