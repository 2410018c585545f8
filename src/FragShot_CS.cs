/*
 * Weapon that delegates its shots to an item module. Each fire past the cooldown notifies the
 * player and launches the module's base shot, then resets the cooldown, plays the sound and muzzle
 * flash, and ejects a shell.
 */
using UnityEngine;

public class FragShot_CS : Weapon_CS
{
    #region Variables
    [SerializeField] private ItemModule_CS baseShot;

    [SerializeField] ShellController_CS _shellController;
    [SerializeField] Transform _shellSpawn;
    #endregion

    #region Methods
    protected override void Start()
    {
        // The module receives the player index before base.Start runs.
        baseShot.SetPlayer(_playerIdx);
        base.Start();
    }

    public override void Fire()
    {
        if (_rateCooldown > _weaponRate)
        {
            if(!gameObject.CompareTag("DroneWeapon"))
            {
                player.PlayerShoot();
            }

            bool cheat = false;
            if (!gameObject.CompareTag("DroneWeapon"))
            {
                if (player.GetCheatShell())
                {
                    // With the player's cheat flag on, every tenth shot is flagged as a cheat
                    // shell and the counter starts over. Drone weapons never count.
                    if (++projectileCount == 10)
                    {
                        cheat = true;
                        projectileCount = 0;
                    }
                }
            }
            baseShot.LaunchBaseShot(this, cheat);

            _rateCooldown = 0;
            SoundManager_cs.Instance.MediumShot();
            if (_muzzleFlash != null)
                _muzzleFlash.gameObject.SetActive(true);


            _shellController.SpawnShell(_shellSpawn.position);
        }
    }
    #endregion
}
