using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static pools keyed by prefab name. Instances keep the prefab name so StoreBullet can find their
/// stack.
/// </summary>
public class ProjectilePooling_CS : MonoBehaviour
{
    public static Dictionary<string, Stack<Projectile_CS>> _bulletsPool = new Dictionary<string, Stack<Projectile_CS>>();
    /// <summary>
    /// Holds the IDs of bullets currently in a pool, so a bullet stored twice is pushed only once.
    /// </summary>
    public static Dictionary<int, Projectile_CS> _projectiles = new Dictionary<int, Projectile_CS>();
    static Transform _storedBullets;

    private void Awake()
    {
        _storedBullets = new GameObject("StoredPlayerBullets").transform;
    }

    /// <summary>
    /// Restituisce un proiettile dal pool richiesto.
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static Projectile_CS GetBullet(Projectile_CS prefab)
    {
        // Se c'è già il contenitore, pesca un proiettile
        if (_bulletsPool.ContainsKey(prefab.name) && _bulletsPool[prefab.name].Count > 0)
        {
            // An entry can be a bullet whose object was destroyed, for example on a scene change.
            // Unity's null check below catches it, and a fresh one is created instead.
            Projectile_CS bullet = _bulletsPool[prefab.name].Pop();
            //Se il proiettile era nel dictionary lo toglie, così l'instanceID è libero
            if (_projectiles.ContainsKey(bullet.GetInstanceID()))
            {
                _projectiles.Remove(bullet.GetInstanceID());
            }
            // Se il proiettile esiste ancora
            if (bullet != null)
            {
                bullet.gameObject.SetActive(true);
                return bullet;
            }
            // Se il proiettile non esiste ancora
            else
            {
                return InstantiateNewProjectile(prefab);
            }
        }
        // Se non è nemmeno il contenitore del proiettile
        else
        {
            return InstantiateNewProjectile(prefab);
        }
    }

    private static Projectile_CS InstantiateNewProjectile(Projectile_CS prefab)
    {
        Projectile_CS bullet = Instantiate(prefab, _storedBullets);
        // Unity would otherwise append "(Clone)", and the name would no longer match the pool key.
        bullet.name = prefab.name;

        return bullet;
    }

    /// <summary>
    /// Mette un proiettile nel pool.
    /// </summary>
    /// <param name="bullet"></param>
    public static void StoreBullet(Projectile_CS bullet)
    {
        bullet.gameObject.SetActive(false);
        bullet.transform.SetParent(_storedBullets);

        if (!_bulletsPool.ContainsKey(bullet.name))
        {
            _bulletsPool.Add(bullet.name, new Stack<Projectile_CS>());
        }

        if (!_projectiles.ContainsKey(bullet.GetInstanceID()))
        {
            _bulletsPool[bullet.name].Push(bullet);
            _projectiles.Add(bullet.GetInstanceID(), bullet);
        }
    }

    private void OnDisable()
    {
        // Only the stacks are cleared. _projectiles keeps its IDs, so a bullet with a stale ID
        // would be refused when stored again.
        _bulletsPool.Clear();
        _storedBullets = null;
    }
}
