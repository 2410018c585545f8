/*
 * Mid-size enemy with top and bottom guns that follows Curve_Enemy_CS, started only after all
 * weapons are placed. Weapon 0 fires its top and bottom guns at once. Weapon 1 fires its top gun,
 * then its bottom gun after _weapon2BottomDelay seconds.
 */
using System;
using UnityEngine;

public class E2_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init 
    [SerializeField] private Transform _bottomSpawn;
    [SerializeField] private Gun_eWeapon_CS _weapon2BottomPrefab;
    [SerializeField] private float _weapon2BottomDelay;

    private Curve_Enemy_CS _curve;
    private MachineGun_eWeapon_CS _gun1Top;
    private MachineGun_eWeapon_CS _gun2Top;
    private MachineGun_eWeapon_CS _weapon1Bottom;
    private Base_eWeapon_CS _weapon2Bottom;

    public bool Shooting => (_gun1Top.Shooting || _gun2Top.Shooting || _weapon1Bottom.Shooting);

    public override void Move()
    {
        Init();

        _curve = GetComponent<Curve_Enemy_CS>();
        _weapon.transform.position = _spawnpoint.transform.position;
        // The top gun is tilted -10 degrees about Z, and the bottom clone +50 degrees.
        _weapon.transform.Rotate(0, 0, -10);
        _gun1Top = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        _weapon1Bottom = (MachineGun_eWeapon_CS) Instantiate(_weaponPrefab, _bottomSpawn);
        _weapon1Bottom.transform.localPosition = Vector3.zero;
        _weapon1Bottom.transform.Rotate(0, 0, 50);
        
        _gun2Top = _weapon2.GetComponent<MachineGun_eWeapon_CS>();
        _weapon2Bottom = Instantiate(_weapon2BottomPrefab, _bottomSpawn);
        _weapon2Bottom.transform.localPosition = Vector2.zero;
        
        _curve.Move();
    }

    public override void Shoot(int weapon, Action<EnemyBullet_CS> setFunc)
    {
        if (_renderer.isVisible)
        {
            if (weapon == 0)
            {
                _weapon.Fire();
                _weapon1Bottom.Fire(OnFireBottom);
            }
            else
            {
                _weapon2.Fire();
                // Invoke calls Shoot2 by name after the delay; Shoot2 checks visibility again,
                // since the enemy may have left the screen.
                Invoke("Shoot2", _weapon2BottomDelay);
            }
        }
    }

    private void OnFireBottom(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<Sinusoide_eBullet_CS>().SetInverse(false);
    }

    protected override void Update()
    {
        base.Update();
        // Keeps the sprite's X axis on world X every frame.
        _renderer.transform.right = Vector3.right;
    }

    private void Shoot2()
    {
        if (_renderer.isVisible)
            _weapon2Bottom.Fire();
    }
}
