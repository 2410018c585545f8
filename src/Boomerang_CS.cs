/*
 * Launches one boomerang per accepted trigger through the item module, whose player index is set
 * in Start before base.Start. Outside drones, every tenth shot fired while the player's cheat
 * shell is on is flagged through the shared projectileCount.
 */
using UnityEngine;

public class Boomerang_CS : Weapon_CS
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

			bool cheatShell = false;
			if (!gameObject.CompareTag("DroneWeapon") && player.GetCheatShell())
			{
				projectileCount++;
				if (projectileCount == 10)
				{
					cheatShell = true;
					projectileCount = 0;
				}
			}

			baseShot.LaunchBaseShot(this, cheatShell);

			_rateCooldown = 0f;
			SoundManager_cs.Instance.MediumShot();

			if (_muzzleFlash != null)
				_muzzleFlash.gameObject.SetActive(true);
		}
	}
}
