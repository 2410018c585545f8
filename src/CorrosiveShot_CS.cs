/*
 * Fires one acid shot through the item module once the cooldown passes. It then resets the
 * cooldown, plays the acid sound, shows the muzzle flash and ejects a shell at the shell spawn
 * point.
 */
using UnityEngine;

public class CorrosiveShot_CS : Weapon_CS
{
	[SerializeField] ItemModule_CS baseShot;
	[SerializeField] ShellController_CS _shellController;
	[SerializeField] Transform _shellSpawn;

    protected override void Start()
    {
        baseShot.SetPlayer(_playerIdx);
        base.Start();
    }

    public override void Fire()
	{
		if (_rateCooldown > _weaponRate)
		{

			if (!gameObject.CompareTag("DroneWeapon"))
			{
				player.PlayerShoot();
			}


			baseShot.LaunchBaseShot(this, false);
			_rateCooldown = 0f;
			SoundManager_cs.Instance.AcidGun();

			if (_muzzleFlash != null)
				_muzzleFlash.gameObject.SetActive(true);

			_shellController.SpawnShell(_shellSpawn.position);
		}
	}
}
