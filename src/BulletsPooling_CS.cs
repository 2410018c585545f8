/*
 * Keeps one static stack of inactive enemy bullets per prefab name, shared by every caller.
 * GetBullet pops and reactivates a stored bullet or instantiates the prefab. StoreBullet
 * deactivates a bullet, parents it under a holder object and pushes it. The pool is keyed by
 * GameObject name, so new instances are renamed to the prefab's name instead of keeping Unity's
 * "(Clone)" suffix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BulletsPooling_CS : MonoBehaviour {
    /// <summary>
    /// Power for each bullet type, indexed by the BulletType_E value cast to int; EnemyBullet_CS
    /// reads it in Awake and GetPower.
    /// </summary>
    public static int[] typeValues = new int[]
    {
        5, 7, 7, 10, 10, 13, 10, 7, 10, 13, 10, 13
    };
    static Dictionary<string, Stack<EnemyBullet_CS>> _bulletsPool = new Dictionary<string, Stack<EnemyBullet_CS>>();
    static Transform _storedBullets;

    private void Start()
    {
        _storedBullets = new GameObject("StoredNullets").transform;
    }

    public static EnemyBullet_CS GetBullet(EnemyBullet_CS prefab)
    {
        if (_bulletsPool.ContainsKey(prefab.name) && _bulletsPool[prefab.name].Count > 0)
        {
            // A popped entry compares equal to null when its object was destroyed while stored,
            // and that case falls back to a fresh instance.
            var b = _bulletsPool[prefab.name].Pop();
            if (b != null)
            {
                b.gameObject.SetActive(true);
            }
            else {
                b = Instantiate(prefab);
                b.name = prefab.name;
                return b;
            }
            return b;
        }
        else
        {
            EnemyBullet_CS b = Instantiate(prefab);
            b.name = prefab.name;
            return b;
        }
    }

    public static void StoreBullet(EnemyBullet_CS bullet)
    {
        bullet.gameObject.SetActive(false);
        bullet.transform.SetParent(_storedBullets);
        if (!_bulletsPool.ContainsKey(bullet.name))
        {
            _bulletsPool.Add(bullet.name, new Stack<EnemyBullet_CS>());
        }
        _bulletsPool[bullet.name].Push(bullet);
    }

    private void OnDisable()
    {
        // Clearing the static pool when this component is disabled keeps stale references from
        // being handed out later.
        _bulletsPool.Clear();
        _storedBullets = null;
    }
}
