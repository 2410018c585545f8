/*
 * Launches one rocket through the item module once the cooldown passes. Start gives the module the
 * owner index first. Drone copies skip the player-shoot notification.
 */
using UnityEngine;

public class BlastingRocket_CS : Weapon_CS
{
	[SerializeField] ItemModule_CS baseShot;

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
			if (_muzzleFlash != null)
				_muzzleFlash.gameObject.SetActive(true);
			SoundManager_cs.Instance.BigShot();
		}
	}
}
