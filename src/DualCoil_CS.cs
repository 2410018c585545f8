using UnityEngine;

public class DualCoil_CS : Weapon_CS
{
	[SerializeField] float openingSpeed;	
	[SerializeField] Transform _shellSpawn;
	/// <summary>
	/// Two beam projectiles are created on the first enable, parented to the weapon, and shown or
	/// hidden instead of spawned per shot.
	/// </summary>
	Projectile_CS proj1, proj2;
	float _inaccuracy;
	public float _maxInaccuracy;
	protected override void OnEnable()
	{
		base.OnEnable();
		if (proj1 == null)
		{
			proj1 = InstantiateProjectile(spawnPoint.position);
			proj1.transform.SetParent(transform);
			proj2 = InstantiateProjectile(spawnPoint.position);
			proj2.transform.SetParent(transform);
			// Hidden until the first shot, as after each release.
			proj1.gameObject.SetActive(false);
			proj2.gameObject.SetActive(false);
		}
	}
	protected override void Update()
	{
		base.Update();
		// After release, the spread closes at openingSpeed per second; once it goes below zero it
		// is clamped to 0 and both beams are hidden.
		if (_inaccuracy > 0 && !isFiring)
		{
			_inaccuracy -= Time.deltaTime * openingSpeed;
		}

		if (_inaccuracy < 0)
		{
			_inaccuracy = 0;
			proj1.gameObject.SetActive(false);
			proj2.gameObject.SetActive(false);
		}

		// Firing counts as stopped once no Fire has happened for two fire intervals.
		if(_rateCooldown > _weaponRate * 2 && isFiring)
		{
			isFiring = false;
			SoundManager_cs.Instance.MachinegunStop();
		}

		if(proj1.gameObject.activeSelf && proj2.gameObject.activeSelf && !isFiring)
		{

			proj1.Rotate(Quaternion.AngleAxis(_inaccuracy, Vector3.forward));
			proj2.Rotate(Quaternion.AngleAxis(-_inaccuracy, Vector3.forward));
		} 
	}

	protected override void Listening()
	{
		if (!gameObject.CompareTag("DroneWeapon") && player.IsAlive() && player.IsPlayable)
		{
			if (me.GetButton("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused() && _waitOnSwitch > _weaponRate)
			{
				isFiring = true;
				Fire();
				
				// While Fire is held, the player's shoot callback repeats every 0.5 s; it stops on
				// release.
				if(!IsInvoking("PlayerShoot"))
				{
					InvokeRepeating("PlayerShoot", 0f, 0.5f);
				}
			}

			if (me.GetButtonUp("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused())
			{
				isFiring = false;
				CancelInvoke("PlayerShoot");
				SoundManager_cs.Instance.MachinegunStop();
			}
		}
	}

	void PlayerShoot()
	{
		player.PlayerShoot();
	}

	/// <summary>
	/// Each call widens the spread by openingSpeed per second up to _maxInaccuracy, rotating the
	/// beams apart in opposite directions.
	/// </summary>
	public override void Fire()
	{
		if(_inaccuracy < _maxInaccuracy)
		{
			_inaccuracy += Time.deltaTime * openingSpeed;
		}

		// The beams were made in OnEnable, before the weapon had its owner, so they take it here.
		proj1.SetPlayerIndex(_playerIdx);
		proj2.SetPlayerIndex(_playerIdx);
		proj1.gameObject.SetActive(true);
		proj2.gameObject.SetActive(true);

		proj1.Rotate(Quaternion.AngleAxis(_inaccuracy, Vector3.forward));

		proj2.Rotate(Quaternion.AngleAxis(-_inaccuracy, Vector3.forward));

		isFiring = true;
		_rateCooldown = 0f;
		SoundManager_cs.Instance.MachinegunStart();
	}
}
