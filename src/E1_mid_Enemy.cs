/*
 * Mid-size enemy with top and bottom machine guns. Move places the first weapon at the spawn point
 * and clones the first weapon prefab under _bottomSpawn, then clones a separate prefab there as
 * the second bottom gun. Each Shoot index fires its top gun and the matching bottom gun together
 * while visible.
 */
using System;
using UnityEngine;

public class E1_mid_Enemy : Base_Mid_Enemy_CS
{
    [SerializeField] private Transform _bottomSpawn;
    [SerializeField] private MachineGun_eWeapon_CS _weapon2BottomPrefab;
    private MachineGun_eWeapon_CS _gun1Top;
    private MachineGun_eWeapon_CS _gun2Top;
    private MachineGun_eWeapon_CS _weapon1Bottom;
    private MachineGun_eWeapon_CS _weapon2Bottom;

    public bool Shooting => (_gun1Top.Shooting || _gun2Top.Shooting || _weapon1Bottom.Shooting || _weapon2Bottom.Shooting);

    public override void Move()
    {
        Init();

        _weapon.transform.position = _spawnpoint.transform.position;
        _gun1Top = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        // The cast requires _weaponPrefab to be a MachineGun_eWeapon_CS, or it throws.
        _weapon1Bottom = (MachineGun_eWeapon_CS) Instantiate(_weaponPrefab, _bottomSpawn);
        _weapon1Bottom.transform.position = _bottomSpawn.transform.position;
        _weapon1Bottom.transform.localRotation = Quaternion.identity;

        _gun2Top = _weapon2.GetComponent<MachineGun_eWeapon_CS>();
        _weapon2Bottom = Instantiate(_weapon2BottomPrefab, _bottomSpawn);
        _weapon2Bottom.transform.position = _bottomSpawn.transform.position;
        _weapon2Bottom.transform.localRotation = Quaternion.identity;
    }

    public override void Shoot(int weapon, Action<EnemyBullet_CS> setFunc)
    {
        if (_renderer.isVisible)
        {
            if (weapon == 0)
            {
                _weapon.Fire();
                // Bottom bullets of weapon 0 are marked inverse; the setFunc passed to Shoot is
                // not used.
                _weapon1Bottom.Fire(OnFireBottom);
            }
            else
            {
                _weapon2.Fire();
                _weapon2Bottom.Fire();
            }
        }
    }

    private void OnFireBottom(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<Sinusoide_eBullet_CS>().SetInverse(true);
    }

}
