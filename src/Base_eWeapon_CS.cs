/*
 * Abstract base for enemy weapons. It holds the bullet prefab, the projectile spawn point and a
 * muzzle flash that is created once its type is known. Subclasses implement Fire, which receives
 * an optional callback for each bullet. An explicitly chosen flash type is set up in Awake. A
 * Default type waits for Set, which supplies the enemy size that decides the flash.
 */
using DG.Tweening;
using System;
using UnityEngine;

public abstract class Base_eWeapon_CS : MonoBehaviour
{
    [SerializeField]
    protected EnemyBullet_CS _bullet;
    [SerializeField]
    protected MuzzleFlashType _muzzleFlahType;
    [SerializeField]
    protected Transform _muzzleFlashSpawn;
    [SerializeField]
    protected Transform _projectileSpawn;

    protected Transform _muzzleFlash;
    private bool _isMuzzleFlashSet;


    private void Awake()
    {
        // Only a non-Default type is set up here, and the Small argument has no effect on it. With
        // None, SetMuzzle does nothing at all.
        if (_muzzleFlahType != MuzzleFlashType.Default)
        {
            SetMuzzle(EnemySize.Small);
        }
    }


    public void SetMuzzle(EnemySize size)
    {
        if (_muzzleFlahType != MuzzleFlashType.None)
        {
            if (_muzzleFlahType == MuzzleFlashType.Default)
            {
                // Default is replaced by a size-based type: for example, a Medium enemy gets a
                // Medium flash, and Hazard shares Small. After the replacement, later calls keep
                // that type.
                switch (size)
                {
                    case EnemySize.Small:
                    case EnemySize.Hazard:
                        _muzzleFlahType = MuzzleFlashType.Small;
                        break;
                    case EnemySize.Medium:
                        _muzzleFlahType = MuzzleFlashType.Medium;
                        break;
                    case EnemySize.Big:
                        _muzzleFlahType = MuzzleFlashType.Big;
                        break;
                }
            }
            // Without an assigned spawn point, the flash is placed on the weapon's own transform.
            if (_muzzleFlashSpawn == null)
            {
                _muzzleFlashSpawn = transform;
            }

            _muzzleFlash = MuzzleFlash_CS.InstantiateMuzzleFlash(_muzzleFlahType, _muzzleFlashSpawn);

            // The flash is centred on its spawn point, points along the weapon's right axis and
            // stays hidden until it is used.
            _muzzleFlash.localPosition = Vector3.zero;
            _muzzleFlash.right = transform.right;
            _muzzleFlash.gameObject.SetActive(false);
            _isMuzzleFlashSet = true;
        }
    }

    public void Set(EnemyBullet_CS bullet, EnemySize size)
    {
        _bullet = bullet;
        SetMuzzle(size);
    }

    public abstract void Fire(Action<EnemyBullet_CS> setFunc);

    /// <summary>
    /// Convenience overload that fires with a null callback.
    /// </summary>
    public void Fire() { Fire(null); }

    public virtual void Stop()
    { }
}
