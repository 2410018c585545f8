/*
 * Fires through an ItemModule_CS with the cheat-shell flag always false, and creates new
 * projectile instances instead of taking them from the pool.
 */
using UnityEngine;
using Rewired;

public class Shocker_CS : Weapon_CS
{
    [SerializeField] private ItemModule_CS baseShot;

    protected override void Start()
    {
        baseShot.SetPlayer(_playerIdx);
        base.Start();
    }
    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)
        {
            if(!gameObject.CompareTag("DroneWeapon"))
                player.PlayerShoot();
            baseShot.LaunchBaseShot(this, false);
            _rateCooldown = 0;
            SoundManager_cs.Instance.MediumShot();
        }
    }

    /// <summary>
    /// Instantiate already places and rotates the copy, so only the owner index and attack still
    /// need setting.
    /// </summary>
    public override Projectile_CS InstantiateProjectile(Vector3 pos)
    {
        Projectile_CS proj = Instantiate(_projectile, pos, spawnPoint.rotation);
        proj.SetPlayerIndex(_playerIdx);
        proj.updateStats(attack);
        return proj;
    }
}
