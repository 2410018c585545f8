/*
 * Runs a boss armed with guns that soak up damage before its body does. A repeating roulette fires
 * random living guns, counting at most three at once. When no gun is counted, it cancels itself
 * and starts a flamethrower sweep or a charge, and each of those restarts the repeat when done.
 * Update moves the boss by the flags these chains set and drives the gatling sound from guns 0, 1
 * and 4.
 */
using DG.Tweening;
using UnityEngine;

public class BossReaper_CS : Boss_CS
{
	/// <summary>
	/// Runs parallel to weapons and weaponsSprites; a value at or below 0 means that gun is
	/// destroyed.
	/// </summary>
	private float[] weaponsHealth;

	[SerializeField]
	private Base_eWeapon_CS[] weapons;

	private Player_CS targetPlayer;

	private int selectedAttack;

	private Vector3 minimumMovement;

	private Vector3 maximumMovement;

	private int attackingWeapons;

	private bool attacking;

	private int attackNumber = 2;

	private Vector3 speed = Vector3.zero;

	private Vector3 nextPos;

	private Rigidbody2D body;

	private float weaponsMaxHealth = 325f;

	/// <summary>
	/// Percent chance per gun per round, raised by 5 for each destroyed gun.
	/// </summary>
	private float weaponAttackChance = 25f;

	[SerializeField]
	private SpriteRenderer[] weaponsSprites;

	private bool homingFlameThrower;

	[SerializeField]
	private GameObject flameArea;

	[SerializeField]
	private ParticleSystem flameParticle;

	private bool attackCharge;

	private bool homingCharge;

	private bool charging;

	/// <summary>
	/// Scaled by Time.deltaTime each frame of a charge, giving a steady push to the left.
	/// </summary>
	private float chargeForce = 900f;

	private void Start()
	{
		InitBoss();
		weaponsHealth = new float[weapons.Length];
		for (int i = 0; i < weapons.Length; i++)
		{
			weaponsHealth[i] = weaponsMaxHealth;
		}
		minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1f, 0.7f, 0f);
		maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1f, 0.9f, 0f);
		body = GetComponent<Rigidbody2D>();
		InvokeRepeating("NewRandomPos", 0f, 2.6f);
		// Roulette repeats every 2.1 s while guns are firing; a body attack cancels the repeat and
		// starts it again when the attack ends.
		InvokeRepeating("AttackRoulette", 2.1f, 2.1f);
		CustomAnalytics_CS.Instance.BossReached("Reaper");
	}

	private void Update()
	{
		if (!attacking)
		{
			transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1.3f);
		}
		// Flame homing follows the player's x, 0.4 units to its left, just above the top bound.
		if (homingFlameThrower && targetPlayer != null)
		{
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(targetPlayer.transform.position.x - 0.4f, maximumMovement.y + 0.9f, transform.position.z), ref speed, 1.2f);
		}
		// Charge homing keeps tracking the player's y during the charge too, since only ChargeEnd
		// clears homingCharge.
		if (homingCharge && targetPlayer != null)
		{
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(nextPos.x, targetPlayer.transform.position.y, transform.position.z), ref speed, 1.3f);
		}
		if (charging)
		{
			// Beyond 5 units past the left edge, the boss is moved off the right edge at the same
			// height and the charge ends.
			if (transform.position.x < minimumMovement.x - 5f)
			{
				transform.position = new Vector3(maximumMovement.x + 6f, transform.position.y, transform.position.z);
				ChargeEnd();
			}
			else
			{
				body.AddForce(new Vector2(0f - chargeForce, 0f) * Time.deltaTime);
			}
		}
		// The loop sound stops only in frames where none of the living guns 0, 1 and 4 is
		// shooting.
		bool gatlingFiring = false;
		if (weaponsHealth[0] > 0f && weapons[0].GetComponent<MachineGun_eWeapon_CS>().Shooting)
		{
			SoundManager_cs.Instance.ShadowGatlingStart();
			gatlingFiring = true;
		}
		if (weaponsHealth[1] > 0f && weapons[1].GetComponent<MachineGun_eWeapon_CS>().Shooting)
		{
			SoundManager_cs.Instance.ShadowGatlingStart();
			gatlingFiring = true;
		}
		if (weaponsHealth[4] > 0f && weapons[4].GetComponent<MachineGun_eWeapon_CS>().Shooting)
		{
			SoundManager_cs.Instance.ShadowGatlingStart();
			gatlingFiring = true;
		}
		if (!gatlingFiring)
		{
			SoundManager_cs.Instance.ShadowGatlingStop();
		}
	}

	public void NewRandomPos()
	{
		nextPos = new Vector3(Random.Range(maximumMovement.x * 0.25f, maximumMovement.x + 0.2f), Random.Range(minimumMovement.y, maximumMovement.y), transform.position.z);
		// When the boss is level with or left of the nearest player, it heads for that player's
		// position.
		if (transform.position.x <= LevelManager_CS.Instance.GetNearestPlayer(transform.position).transform.position.x)
		{
			nextPos = LevelManager_CS.Instance.GetNearestPlayer(transform.position).transform.position;
		}
	}

	public void AttackRoulette()
	{
		if (_invincible)
		{
			_invincible = false;
		}
		// Each living gun fires when Random.Range(0, 100) falls below weaponAttackChance; at 25
		// that is 25 values in 100. The last gun is forced if it is alive and nothing is counted
		// yet, and the scan stops at three. If every gun misses and the last is destroyed, a body
		// attack follows.
		for (int i = 0; i < weapons.Length; i++)
		{
			if (attackingWeapons >= 3)
			{
				return;
			}
			if ((Random.Range(0, 100) < weaponAttackChance || (attackingWeapons == 0 && i == weapons.Length - 1)) && weaponsHealth[i] > 0f)
			{
				ShotWeapon(i);
			}
		}
		if (attackingWeapons != 0)
		{
			return;
		}
		// A body attack stops the position drift and the 2.1 s repeat; its end restarts the
		// repeat.
		attacking = true;
		if (IsInvoking("AttackRoulette"))
		{
			CancelInvoke("AttackRoulette");
		}
		selectedAttack = Random.Range(0, attackNumber);
		switch (selectedAttack)
		{
		case 0:
			AttackFlame();
			break;
		case 1:
			AttackCharge();
			break;
		}
	}

	public void ShotWeapon(int n)
	{
		// Gun 4 starts its rotating component first, and GatlingShoot fires it 0.4 s later.
		if (n != 4)
		{
			weapons[n].Fire();
		}
		else
		{
			Invoke("GatlingShoot", 0.4f);
			weapons[n].GetComponent<RoteatingGunShadow_CS>().Fire();
		}
		attackingWeapons++;
		// Each shot counts toward the three-gun cap for 1.5 s.
		Invoke("DecreaseAttackingWeapons", 1.5f);
	}

	public void GatlingShoot()
	{
		if (weapons[4] != null)
		{
			weapons[4].Fire();
		}
	}

	public void DecreaseAttackingWeapons()
	{
		attackingWeapons--;
	}

	public void AttackFlame()
	{
		// Homes for 3 s, pauses 0.4 s, starts the flames, turns on the damage area 0.3 s later for
		// 2.5 s, then resumes the roulette 0.5 s after that.
		homingFlameThrower = true;
		targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
		Invoke("StopHoming", 3f);
	}

	public void StopHoming()
	{
		homingFlameThrower = false;
		Invoke("StartFlaming", 0.4f);
	}

	public void StartFlaming()
	{
		flameParticle.Play();
		SoundManager_cs.Instance.StartFlamethrowerBoss();
		Invoke("StartDamage", 0.3f);
	}

	public void StartDamage()
	{
		flameArea.SetActive(true);
		Invoke("EndFlaming", 2.5f);
	}

	public void EndFlaming()
	{
		flameParticle.Stop();
		SoundManager_cs.Instance.StopFlamethrowerBoss();
		flameArea.SetActive(false);
		Invoke("EndAttackFlame", 0.5f);
	}

	public void EndAttackFlame()
	{
		attacking = false;
		InvokeRepeating("AttackRoulette", Random.Range(1f, 3f), 2.1f);
	}

	public void AttackCharge()
	{
		attackCharge = true;
		targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
		homingCharge = true;
		// Tracks the player's height for 3.25 s before the charge starts.
		Invoke("StartCharge", 3.25f);
	}

	public void StartCharge()
	{
		charging = true;
		SoundManager_cs.Instance.BossChargeLong();
	}

	public void ChargeEnd()
	{
		charging = false;
		homingCharge = false;
		body.velocity = Vector2.zero;
		attacking = false;
		InvokeRepeating("AttackRoulette", Random.Range(1f, 3f), 2.1f);
	}

	public override void DecreaseLife(float damage, int idx)
	{
		if (_invincible)
		{
			return;
		}
		// Damage goes to the first living gun in array order; the player is credited and the base
		// still gets the hit with zero damage. The body loses health only once every gun is down.
		for (int i = 0; i < weaponsHealth.Length; i++)
		{
			if (weaponsHealth[i] > 0f)
			{
				weaponsHealth[i] -= damage;
				if (weaponsHealth[i] <= 0f)
				{
					Explosion_CS explosion = ExplosionsPooling_CS.GetExplosion(EnemySize.Medium);
					explosion.transform.position = weaponsSprites[i].transform.position;
					Destroy(weaponsSprites[i].gameObject);
					weaponAttackChance += 5f;
				}
				LevelManager_CS.Instance.GetPlayer(idx).enemyHit(damage);
				base.DecreaseLife(0f, idx);
				return;
			}
		}
		base.DecreaseLife(damage, idx);
	}

	public virtual float getHpPercentage()
	{
		float health = actualHp;
		float maxHealth = maxHp;
		foreach (float weaponHealth in weaponsHealth)
		{
			// Health below 0 is left out of the sum. With five guns at full health and the body at
			// 500 of 1000, the result is (500 + 1625) / (1000 + 1625) ≈ 0.81.
			if (weaponHealth >= 0f)
			{
				health += weaponHealth;
			}
			maxHealth += weaponsMaxHealth;
		}
		return health / maxHealth;
	}

	protected override void OnDestroy()
	{
		StopAllCoroutines();
		// Cancels pending Invokes so that no chained attack runs on the destroyed boss.
		CancelInvoke();
		base.OnDestroy();
	}
}
