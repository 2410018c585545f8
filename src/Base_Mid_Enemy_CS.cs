/*
 * Base for mid-size enemies with two weapons. Init builds the optional second weapon at the spawn
 * point, and an indexed Shoot picks which weapon fires while the enemy is visible. The
 * parameterless Shoot is emptied, so firing goes through the indexed overload.
 */
using System;
using UnityEngine;

public abstract class Base_Mid_Enemy_CS : Base_Enemy_CS
{
    // Enemy Init 

    [SerializeField] protected Base_eWeapon_CS _weapon2Prefab;
    [SerializeField] private EnemyBullet_CS _bullet2Prefab;
    protected Base_eWeapon_CS _weapon2;

    public override void Init()
    {
        base.Init();

        // Without a second prefab _weapon2 stays null, so subclasses that read it need one
        // assigned.
        if (_weapon2Prefab != null)
        {
            _weapon2 = UnityEngine.Object.Instantiate(_weapon2Prefab, _spawnpoint.transform);
            _weapon2.transform.localPosition = Vector3.zero;
            _weapon2.Set(_bullet2Prefab, _enemySize);
        }
    }

    public virtual void Shoot(int weapon, Action<EnemyBullet_CS> setFunc = null)
    {
        if (_renderer.isVisible)
        {
            // Index 0 fires the first weapon; any other value fires the second.
            if (weapon == 0)
            {
                _weapon.Fire(setFunc);
            }
            else
            {
                _weapon2.Fire(setFunc);
            }
        }
    }

    public override void Shoot()
    {
    }
}
