/*
 * Enemy that moves through Linear_Enemy_CS and carries two weapons. One is the base weapon, moved
 * to the spawn point; the other is created under _bottomSpawn. Shoot fires the first and schedules
 * the second after _weapon2Delay seconds. Shooting reports the first weapon's machine gun state.
 */
using UnityEngine;

// Linear - Underboss

public class E2_Enemy : Base_Enemy_CS
{
    [SerializeField] private Transform _bottomSpawn = default;
    [SerializeField] private float _weapon2Delay = default;
    [SerializeField] private Base_eWeapon_CS _bottomWeaponPrefab = default;
    private Base_eWeapon_CS _bottomWeapon;
    private MachineGun_eWeapon_CS _gun;

    public bool Shooting
    {
        get
        {
            // Reads the MachineGun_eWeapon_CS found in Move, so Move must run before this is read.
            return _gun.Shooting;
        }
    }


    public override void Move()
    {
        Init();
        _weapon.transform.position = _spawnpoint.transform.position;
        _gun = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        _bottomWeapon = Instantiate(_bottomWeaponPrefab, _bottomSpawn);
        _bottomWeapon.transform.localPosition = Vector3.zero;
        GetComponent<Linear_Enemy_CS>().Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
            // Invoke calls Shoot2 by name after the delay. Shoot2 checks visibility again, since
            // the enemy may have left the view by then.
            Invoke("Shoot2", _weapon2Delay);
        }
    }

    private void Shoot2()
    {
        if (_renderer.isVisible)
        {
            _bottomWeapon.Fire();
        }
    }
}
