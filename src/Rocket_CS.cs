/*
 * Fires through a separate ItemModule_CS, passing it this weapon and a cheat-shell flag; Start
 * gives the module the player index before the base setup runs.
 */
using UnityEngine;
using Rewired;

public class Rocket_CS : Weapon_CS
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

            // With cheat shells on, every tenth shot sets the flag, and the counter returns to 0
            // when it reaches 10.
            bool CheatShell = false;
            if (!gameObject.CompareTag("DroneWeapon"))
                if (player.GetCheatShell())
                    if (++projectileCount == 10)
                    {
                        CheatShell = true;
                        projectileCount = 0;
                    }

            baseShot.LaunchBaseShot(this, CheatShell);
            _rateCooldown = 0;
            SoundManager_cs.Instance.BigShot();
            if (_muzzleFlash != null)
                _muzzleFlash.gameObject.SetActive(true);
        }
    }
}
