/*
 * Single-projectile weapon: once the cooldown has passed, it spawns one projectile at the spawn
 * point, notifies a player owner, plays the medium shot sound and muzzle flash, and ejects a
 * shell.
 */
using UnityEngine;

public class Geyser_CS : Weapon_CS
{
    #region Variables
    [SerializeField] ShellController_CS _shellController;
    [SerializeField] Transform _shellSpawn;
    #endregion

    #region Methods
    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)
        {
            if(!gameObject.CompareTag("DroneWeapon"))
            {
                player.PlayerShoot();
            }
            InstantiateProjectile(spawnPoint.position);
            _rateCooldown = 0;
            SoundManager_cs.Instance.MediumShot();
            if (_muzzleFlash != null) _muzzleFlash.gameObject.SetActive(true);
            _shellController.SpawnShell(_shellSpawn.position);
        }
    }
    #endregion
}
