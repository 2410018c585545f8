/*
 * Keeps static pools of explosion and collision effect objects, so callers can fetch and return
 * them without a reference to this component. Awake copies the inspector prefabs into static
 * fields and creates a StoredExplosions container that new instances are parented to, so it must
 * run before any Get call. Each Get pops from the matching stack, drops entries that Unity reports
 * as destroyed, and reactivates the object. It instantiates a new copy when nothing usable is
 * left. Store methods deactivate the object and push it onto the stack for its Type. The overloads
 * that take playerKiller also pass it to SetVibrationTarget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class ExplosionsPooling_CS : MonoBehaviour {
    /// <summary>
    /// Prefabs assigned in the inspector. They are only read in Awake, which copies them to the
    /// static fields below.
    /// </summary>
    [SerializeField] private Explosion_CS _smallEnemyExplosionPref;
    [SerializeField] private Explosion_CS _smallExplosionGreenPref;
    [SerializeField] private Explosion_CS _mediumGreenExplosionPref;
    [SerializeField] private Explosion_CS _mediumEnemyExplosionPref;
    [SerializeField] private Explosion_CS _bigEnemyExplosionPref;
    [SerializeField] private Explosion_CS _bigEnemyExplosionNoFlashPref;
    [SerializeField] private Collision_CS _collisionVioletPref;
    [SerializeField] private Collision_CS _collisionRedPref;
    [SerializeField] private Collision_CS _collisionGreenPref;
    [SerializeField] private Collision_CS _collisionMissilePref;

    /// <summary>
    /// Static copies of the prefabs, so the static Get methods can instantiate without an instance
    /// of this component. They hold the values from the last instance whose Awake ran.
    /// </summary>
    private static Explosion_CS _smallEnemyExplosionPrefab;
    private static Explosion_CS _mediumEnemyExplosionPrefab;
    private static Explosion_CS _bigEnemyExplosionPrefab;
    private static Explosion_CS _smallExplosionGreenPrefab;
    private static Explosion_CS _mediumExplosionGreenPrefab;
    private static Explosion_CS _bigExplosionNoFlashPrefab;
    private static Collision_CS _collisionVioletPrefab;
    private static Collision_CS _collisionRedPrefab;
    private static Collision_CS _collisionGreenPrefab;
    private static Collision_CS _collisionMissilePrefab;

    /// <summary>
    /// Parent of every newly created pooled object. Each Awake replaces it and OnDisable sets it to
    /// null.
    /// </summary>
    private static Transform _storedExplosions;

    /// <summary>
    /// Stacks for collision colors, and for explosion types other than the three enemy types. The
    /// stack for a key is created the first time an object of that key is stored.
    /// </summary>
    private static Dictionary<CollisionType, Stack<Collision_CS>> _collisions = new Dictionary<CollisionType, Stack<Collision_CS>>();
    private static Dictionary<ExplosionType, Stack<Explosion_CS>> _explosions = new Dictionary<ExplosionType, Stack<Explosion_CS>>();
    /// <summary>
    /// Dedicated stacks for the three enemy explosion types. Only StoreExplosion fills them.
    /// </summary>
    private static Stack<Explosion_CS> _smallEnemyExplosions = new Stack<Explosion_CS>();
    private static Stack<Explosion_CS> _mediumEnemyExplosions = new Stack<Explosion_CS>();
    private static Stack<Explosion_CS> _bigEnemyExplosions = new Stack<Explosion_CS>();


    private void Awake() {
        _smallEnemyExplosionPrefab = _smallEnemyExplosionPref;
        _mediumEnemyExplosionPrefab = _mediumEnemyExplosionPref;
        _bigEnemyExplosionPrefab = _bigEnemyExplosionPref;
        _smallExplosionGreenPrefab = _smallExplosionGreenPref;
        _mediumExplosionGreenPrefab = _mediumGreenExplosionPref;
        _bigExplosionNoFlashPrefab = _bigEnemyExplosionNoFlashPref;
        _collisionVioletPrefab = _collisionVioletPref;
        _collisionRedPrefab = _collisionRedPref;
        _collisionGreenPrefab = _collisionGreenPref;
        _collisionMissilePrefab = _collisionMissilePref;
        _storedExplosions = new GameObject("StoredExplosions").transform;
    }

    /// <summary>
    /// Returns a pooled small enemy explosion, already active, or a new one when the stack is
    /// empty.
    /// </summary>
    public static Explosion_CS GetSmallEnemyExplosion() {
        if(_smallEnemyExplosions.Count > 0) {
            Explosion_CS explo = _smallEnemyExplosions.Pop();
            // A pooled object that was destroyed after it was stored compares equal to null under
            // Unity's equality. In that case the dead entry is dropped and a fresh instance takes
            // its place, and the rest of the stack is not checked.
            if(explo != null) {
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewSmallEnemyExplosion();
            }
        } else {
            return InstantiateNewSmallEnemyExplosion();
        }
    }

    public static Explosion_CS GetSmallEnemyExplosion(int playerKiller) {
        if(_smallEnemyExplosions.Count > 0) {
            Explosion_CS explo = _smallEnemyExplosions.Pop();
            if(explo != null) {
                // The vibration target is assigned again on every reuse, not only when the object
                // is created.
                explo.SetVibrationTarget(playerKiller);
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewSmallEnemyExplosion(playerKiller);
            }
        } else {
            return InstantiateNewSmallEnemyExplosion(playerKiller);
        }
    }

    /// <summary>
    /// Uses the same pop-or-create pattern as the small getter, on the medium stack.
    /// </summary>
    public static Explosion_CS GetMediumEnemyExplosion() {
        if(_mediumEnemyExplosions.Count > 0) {
            Explosion_CS explo = _mediumEnemyExplosions.Pop();
            if(explo != null) {
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewMediumEnemyExplosion();
            }
        } else {
            return InstantiateNewMediumEnemyExplosion();
        }
    }

    public static Explosion_CS GetMediumEnemyExplosion(int playerKiller) {
        if(_mediumEnemyExplosions.Count > 0) {
            Explosion_CS explo = _mediumEnemyExplosions.Pop();
            if(explo != null) {
                explo.SetVibrationTarget(playerKiller);
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewMediumEnemyExplosion(playerKiller);
            }
        } else {
            return InstantiateNewMediumEnemyExplosion(playerKiller);
        }
    }

    /// <summary>
    /// Uses the same pop-or-create pattern on the big stack. This variant takes no player index.
    /// </summary>
    public static Explosion_CS GetBigEnemyExplosion() {
        if(_bigEnemyExplosions.Count > 0) {
            Explosion_CS explo = _bigEnemyExplosions.Pop();
            if(explo != null) {
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewBigEnemyExplosion();
            }
        } else {
            return InstantiateNewBigEnemyExplosion();
        }
    }

    /// <summary>
    /// Creates an active instance under the container. It joins the pool only after someone passes
    /// it to StoreExplosion.
    /// </summary>
    private static Explosion_CS InstantiateNewSmallEnemyExplosion() {
        var explo = Instantiate(_smallEnemyExplosionPrefab);
        explo.transform.SetParent(_storedExplosions);
        explo.gameObject.SetActive(true);
        return explo;
    }

    private static Explosion_CS InstantiateNewSmallEnemyExplosion(int playerKiller) {
        var explo = Instantiate(_smallEnemyExplosionPrefab);
        explo.SetVibrationTarget(playerKiller);
        explo.transform.SetParent(_storedExplosions);
        explo.gameObject.SetActive(true);
        return explo;
    }

    private static Explosion_CS InstantiateNewMediumEnemyExplosion() {
        var explo = Instantiate(_mediumEnemyExplosionPrefab);
        explo.transform.SetParent(_storedExplosions);
        explo.gameObject.SetActive(true);
        return explo;
    }

    private static Explosion_CS InstantiateNewMediumEnemyExplosion(int playerKiller) {
        var explo = Instantiate(_mediumEnemyExplosionPrefab);
        explo.SetVibrationTarget(playerKiller);
        explo.transform.SetParent(_storedExplosions);
        explo.gameObject.SetActive(true);
        return explo;
    }

    private static Explosion_CS InstantiateNewBigEnemyExplosion() {
        var explo = Instantiate(_bigEnemyExplosionPrefab);
        explo.transform.SetParent(_storedExplosions);
        return explo;
    }

    /// <summary>
    /// Deactivates the explosion and pushes it onto the stack for its Type. Nothing checks for
    /// duplicates, so storing the same instance twice lets two later Get calls return the same
    /// object.
    /// </summary>
    public static void StoreExplosion(Explosion_CS explosion) {
        explosion.gameObject.SetActive(false);
        if(explosion.Type == ExplosionType.SmallEnemyExplosion) {
            _smallEnemyExplosions.Push(explosion);
        } else if(explosion.Type == ExplosionType.MediumEnemyExplosion) {
            _mediumEnemyExplosions.Push(explosion);
        } else if(explosion.Type == ExplosionType.BigEnemyExplosion) {
            _bigEnemyExplosions.Push(explosion);
        } else {
            // Types without a dedicated stack get one in _explosions when they are first stored.
            // GetExplosionOfType reads from that dictionary.
            if(!_explosions.ContainsKey(explosion.Type)) {
                _explosions.Add(explosion.Type, new Stack<Explosion_CS>());
            }
            _explosions[explosion.Type].Push(explosion);
        }
    }

    /// <summary>
    /// Maps an enemy size to one of the three enemy explosions. Hazard shares the small explosion,
    /// and any other size returns null.
    /// </summary>
    public static Explosion_CS GetExplosion(EnemySize size) {
        if(size == EnemySize.Small || size == EnemySize.Hazard) {
            return GetSmallEnemyExplosion();
        } else if(size == EnemySize.Medium) {
            return GetMediumEnemyExplosion();
        } else if(size == EnemySize.Big) {
            return GetBigEnemyExplosion();
        }
        return null;
    }

    /// <summary>
    /// Uses the same size mapping as the overload above, and passes playerKiller on to the small
    /// and medium getters.
    /// </summary>
    public static Explosion_CS GetExplosion(EnemySize size, int playerKiller) {
        if(size == EnemySize.Small || size == EnemySize.Hazard) {
            return GetSmallEnemyExplosion(playerKiller);
        } else if(size == EnemySize.Medium) {
            return GetMediumEnemyExplosion(playerKiller);
        } else if(size == EnemySize.Big) {
            return GetBigEnemyExplosion();
        }
        return null;
    }

    /// <summary>
    /// Uses the pop-or-create pattern for the types kept in _explosions. A type that was never
    /// stored goes straight to instantiation.
    /// </summary>
    public static Explosion_CS GetExplosionOfType(ExplosionType type) {
        if(_explosions.ContainsKey(type) && _explosions[type].Count > 0) {
            Explosion_CS explo = _explosions[type].Pop();
            if(explo != null) {
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewExplosion(type);
            }
        } else {
            return InstantiateNewExplosion(type);
        }
    }

    /// <summary>
    /// Works like the overload above, and also sets the vibration target on both the reused and the
    /// new paths.
    /// </summary>
    public static Explosion_CS GetExplosionOfType(ExplosionType type, int playerKiller) {
        if(_explosions.ContainsKey(type) && _explosions[type].Count > 0) {
            Explosion_CS explo = _explosions[type].Pop();
            if(explo != null) {
                explo.SetVibrationTarget(playerKiller);
                explo.gameObject.SetActive(true);
                return explo;
            } else {
                return InstantiateNewExplosion(type, playerKiller);
            }
        } else {
            return InstantiateNewExplosion(type, playerKiller);
        }
    }

    /// <summary>
    /// Only SmallGreen, MediumGreen and BigExplosionNoFlash map to a prefab. Any other type leaves
    /// prefab null before Instantiate.
    /// </summary>
    private static Explosion_CS InstantiateNewExplosion(ExplosionType explosion) {
        Explosion_CS prefab = null;
        if(explosion == ExplosionType.SmallGreen) {
            prefab = _smallExplosionGreenPrefab;
        } else if(explosion == ExplosionType.MediumGreen) {
            prefab = _mediumExplosionGreenPrefab;
        } else if(explosion == ExplosionType.BigExplosionNoFlash) {
            prefab = _bigExplosionNoFlashPrefab;
        }

        var explo = Instantiate(prefab);
        explo.gameObject.SetActive(true);
        explo.transform.SetParent(_storedExplosions);
        return explo;
    }
    /// <summary>
    /// Maps the same three types as the overload above.
    /// </summary>
    private static Explosion_CS InstantiateNewExplosion(ExplosionType explosion, int playerKiller) {
        Explosion_CS prefab = null;
        if(explosion == ExplosionType.SmallGreen) {
            prefab = _smallExplosionGreenPrefab;
        } else if(explosion == ExplosionType.MediumGreen) {
            prefab = _mediumExplosionGreenPrefab;
        } else if(explosion == ExplosionType.BigExplosionNoFlash) {
            prefab = _bigExplosionNoFlashPrefab;
        }

        var explo = Instantiate(prefab);
        explo.SetVibrationTarget(playerKiller);
        explo.gameObject.SetActive(true);
        explo.transform.SetParent(_storedExplosions);
        return explo;
    }

    /// <summary>
    /// Uses the pop-or-create pattern for collision effects keyed by color, with the same handling
    /// of destroyed entries as the explosion getters.
    /// </summary>
    public static Collision_CS GetCollisionOfColor(CollisionType color) {
        if(_collisions.ContainsKey(color) && _collisions[color].Count > 0) {
            Collision_CS collision = _collisions[color].Pop();
            if(collision != null) {
                collision.gameObject.SetActive(true);
                return collision;
            } else {
                return InstantiateNewCollision(color);
            }
        } else {
            return InstantiateNewCollision(color);
        }
    }

    /// <summary>
    /// Violet, Red, Green and Missile each map to their own prefab. The new collision is parented
    /// under the container.
    /// </summary>
    private static Collision_CS InstantiateNewCollision(CollisionType color) {
        Collision_CS prefab = null;
        if(color == CollisionType.Violet) {
            prefab = _collisionVioletPrefab;
        } else if(color == CollisionType.Red) {
            prefab = _collisionRedPrefab;
        } else if(color == CollisionType.Green) {
            prefab = _collisionGreenPrefab;
        } else if(color == CollisionType.Missile) {
            prefab = _collisionMissilePrefab;
        }

        var collision = Instantiate(prefab);
        collision.transform.SetParent(_storedExplosions);
        return collision;
    }

    /// <summary>
    /// Deactivates the collision and pushes it onto the stack for its Type, creating that stack on
    /// first use.
    /// </summary>
    public static void StoreCollision(Collision_CS collision) {
        collision.gameObject.SetActive(false);
        if(!_collisions.ContainsKey(collision.Type)) {
            _collisions.Add(collision.Type, new Stack<Collision_CS>());
        }
        _collisions[collision.Type].Push(collision);
    }

    /// <summary>
    /// The pools are static, so they outlive this component. This clears the collision stacks and
    /// the three enemy stacks. While _storedExplosions is null, SetParent(null) puts objects
    /// created before the next Awake at the scene root.
    /// </summary>
    private void OnDisable() {
        _collisions.Clear();
        _smallEnemyExplosions.Clear();
        _mediumEnemyExplosions.Clear();
        _bigEnemyExplosions.Clear();
        _storedExplosions = null;
    }
}
