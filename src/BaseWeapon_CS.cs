/*
 * Fires the base gun. Each trigger accepted past the cooldown launches one slightly randomized
 * main shot through the shared item module. For non-drone copies it may then add rear and spread
 * shots, using chance values read from the player. The cooldown is then reset, the muzzle flash
 * shown, the small-shot sound played and a shell ejected. Start hands the owner index to the
 * module before the base Start runs.
 */
using UnityEngine;
using Rewired;

public class BaseWeapon_CS : Weapon_CS
{
	[SerializeField] ShellController_CS _shellController;
	[SerializeField] Transform _shellSpawn;
	public ItemModule_CS baseShot;
	
	protected override void Start()
	{
		// The module needs the owner index before any shot is launched, so it is set ahead of
		// base.Start.
		baseShot.SetPlayer(_playerIdx);
		base.Start();
	}

	public override void Fire()
	{

		// The comparison is strict: with a rate of 0.2, a cooldown of exactly 0.2 still waits.
		if (_rateCooldown > _weaponRate)
		{
			if (!gameObject.CompareTag("DroneWeapon"))
			{
				player.PlayerShoot();
			}

			bool cheatShell = false;
			if (!gameObject.CompareTag("DroneWeapon") && player.GetCheatShell())
			{
				// While the player's cheat-shell flag is on, every tenth shot is marked. Because
				// the counter resets to 0, shots 10, 20 and 30 qualify.
				projectileCount++;
				if (projectileCount == 10)
				{
					cheatShell = true;
					projectileCount = 0;
				}
			}

			RandomizedBaseShot(cheatShell);
			var proyectileVelocity = GetProjectile().GetVelocity();

			if (!gameObject.CompareTag("DroneWeapon"))
			{
				var bothChance = false;
				// Both rolls are drawn once per shot. When both pass, the 170 and 190 degree pair
				// is added on top of the rear and side shots, so one shot can launch up to six
				// projectiles (main, two near-rear, rear, two side).
				float specialShot = Random.Range(0.001f, 1);
				float specialShot2 = Random.Range(0.001f, 1);
				if (specialShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance()
                    && specialShot2 <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
				{
					baseShot.LaunchBaseShot(
							this,
							Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 170),
							proyectileVelocity,
							false,
							0
							);

					baseShot.LaunchBaseShot(
							this,
							Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 190),
							proyectileVelocity,
							false,
							0
							);
				}

				if (specialShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
				{
					baseShot.LaunchBaseShot(
								this,
								Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 180),
								proyectileVelocity,
								false,
								0
								);
				}

				if (specialShot2 <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
				{
					baseShot.LaunchBaseShot(
							this,
							Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z + 10),
							proyectileVelocity,
							false,
							0
							);

					baseShot.LaunchBaseShot(
							this,
							Quaternion.Euler(0, 0, GetSpawnPoint().rotation.eulerAngles.z - 10),
							proyectileVelocity,
							false,
							0
							);
				}
			}

			_rateCooldown = 0f;

			if (_muzzleFlash != null)
				_muzzleFlash.gameObject.SetActive(true);

			SoundManager_cs.Instance.SmallShot();

			_shellController.SpawnShell(_shellSpawn.position);
		}
	}

	void RandomizedBaseShot(bool cheatShell, float angle = 1f, int direction = 1)
	{
		// The spread is a random ±2 degrees times angle, plus a sideways offset of up to 0.115
		// passed to the module. A direction of -1 would reverse the velocity.
		var randomRot = Quaternion.Euler(0, 0, Random.Range(-2f, 2f) * angle);
		var quatRotation = randomRot * GetSpawnPoint().rotation;
		var offset = Random.Range(-0.115f, 0.115f);
		baseShot.LaunchBaseShot(this, quatRotation, _projectile.GetVelocity() * direction, cheatShell, offset);
        
	}

}
