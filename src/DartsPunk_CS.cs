/*
 * Fire gates on the cooldown, counts cheat shells and then calls ShootDart with 360 degrees.
 * ShootDart spawns a dart near the spawn point, rotates it and optionally marks it as a cheat
 * shell. Being public, it can also place a dart two units out along another angle. For the
 * radiating-rage case it keeps the dart's collider off for 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DartsPunk_CS : Weapon_CS
{

	public override void Fire()
	{

		if (_rateCooldown > _weaponRate)
		{

			if(!gameObject.CompareTag("DroneWeapon"))
			{
				player.PlayerShoot();
			}

			bool cheatShell = false;
			if(!gameObject.CompareTag("DroneWeapon") && player.GetCheatShell())
			{
				projectileCount++;
				if(projectileCount == 10)
				{
					cheatShell = true;
					projectileCount = 0;
				}
			}

			ShootDart(360, cheatShell);

			_rateCooldown = 0f;
			if (_muzzleFlash != null)
				_muzzleFlash.gameObject.SetActive(true);
			SoundManager_cs.Instance.SmallShot();
		}
	}

	public void ShootDart(float angle = 0f, bool cheat = false, bool isFromRadiatingRage = false)
	{
		var randomPosition = Vector3.zero;
		var offset = 0f;
		
		// An angle of 360 is the normal shot: the dart is offset +0.4 to +1.4 on world x and ±0.7
		// on world y, with no radial offset. Any other angle puts it 2 units along that direction,
		// so 90 gives 2 units up.
		if(angle == 360)
		{
			randomPosition = new Vector3(Random.Range(0.4f, 1.4f), Random.Range(-0.7f, 0.7f), 0);
		}else
		{
			offset = 2;
		}

		
		var quatRot = Quaternion.AngleAxis(angle, Vector3.forward);
		// The cast requires this weapon's projectile prefab to be a DartsPunkProjectile_CS.
		var projectile = (DartsPunkProjectile_CS) InstantiateProjectile(spawnPoint.transform.position);
		projectile.initPosition = spawnPoint.position + randomPosition + quatRot * Vector3.right * offset;
		projectile.GoToPosition();
		projectile.Rotate(quatRot);

        if (isFromRadiatingRage)
        {
            // The collider stays off for its first 0.2 seconds, after which EnableCollider turns
            // it back on.
            projectile.collider.enabled = false;
            StartCoroutine(EnableCollider(projectile.collider));
        }

        if (cheat)
			projectile.SetCheatShell();
	}

    IEnumerator EnableCollider(Collider2D collider)
    {
        yield return new WaitForSeconds(0.2f);
        collider.enabled = true;
    }
}
