/*
 * Runs a boss with three phases, chosen by its share of health. Above 66% it uses charge, circular
 * and snake-shot attacks. From there down to 33% it uses paradox clone attacks. Below that it
 * teleports and fires frag cannons while it roams faster. Timing runs on Invoke chains: each
 * attack schedules its own end, and each end schedules AttackRoulette again. Update reads the
 * attacking, charging and attackingCircular flags that these chains set to decide how the boss
 * moves. Frag bullet callbacks put spawned bullets under a spinning container, so they orbit the
 * point where a frag shell burst.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossQuantumBlack_CS : Boss_CS
{
	private int selectedAttack;

	private Vector3 minimumMovement;

	private Vector3 maximumMovement;

	private bool attacking;

	private int attackNumber = 7;

	private Vector3 speed = Vector3.zero;

	private Vector3 nextPos;

	private Rigidbody2D body;

	/// <summary>
	/// Maps each bullet spawned by a frag callback to the container it was parented to;
	/// OnSpawnNewBullet reads these entries.
	/// </summary>
	private Dictionary<EnemyBullet_CS, Transform> _newBulletsContainer = new Dictionary<EnemyBullet_CS, Transform>();

	[SerializeField]
	private SpriteRenderer sprite;

	[SerializeField]
	private Collider2D coll;

	/// <summary>
	/// Created in Start and spun forever around z, so any bullets parented to it circle wherever it
	/// has been moved.
	/// </summary>
	private Transform container;

	/// <summary>
	/// Holds 0, 1 or 2, and is only ever raised, by AttackRoulette, as health falls.
	/// </summary>
	private int phase;

	[SerializeField]
	private Base_eWeapon_CS fragCannon1;

	[SerializeField]
	private Base_eWeapon_CS fragCannon2;

	[SerializeField]
	private EnemyBullet_CS rotatingBullet;

	[SerializeField]
	private Base_eWeapon_CS fragCannon3;

	[SerializeField]
	private EnemyBullet_CS postAtomicBullet;

	[SerializeField]
	private GameObject paradoxChargePref;

	private int latestAttack = -1;

	private int chargeQuantum;

	private int chargeFree;

	/// <summary>
	/// Number of horizontal lanes a charge wave is split into; one lane stays empty and one may
	/// hold the boss itself.
	/// </summary>
	private int chargeSlots = 7;

	private int chargesAmount;

	/// <summary>
	/// Number of waves the charge attack sends before EndCharge, counted in chargesAmount.
	/// </summary>
	private int ChargesToLaunch = 10;

	/// <summary>
	/// Empty lane of the previous wave, kept so that two waves in a row never leave the same gap.
	/// </summary>
	private int lastFree = -1;

	private bool charging;

	private bool secondLaunched;

	[SerializeField]
	private GameObject paradoxAttackPref;

	private QuantumParadoxAttack_CS paradox1;

	private QuantumParadoxAttack_CS paradox2;

	[SerializeField]
	private Base_eWeapon_CS paradoxalWeapon;

	private int selectedWeapon;

	private bool attackingCircular;

	private bool inverted;

	private int shotCircWaves;

	private int circularAmount = 40;

	[SerializeField]
	private int circWavesToShoot = 8;

	[SerializeField]
	private EnemyBullet_CS circularBullet;

	[SerializeField]
	private Base_eWeapon_CS fragCannon4;

	[SerializeField]
	private ParticleSystem _ghost;

	private void Start()
	{
		InitBoss();
		minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1f, 1.8f, 0f);
		maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1f, 1.8f, 0f);
		body = GetComponent<Rigidbody2D>();
		container = new GameObject("Container").transform;
		InvokeRepeating("NewRandomPos", 0f, 1.4f);
		Invoke("AttackRoulette", 2f);
		// The incremental loop adds 58° each 0.75 s cycle, so the rotation keeps growing instead
		// of snapping back.
		container.DOLocalRotate(new Vector3(0f, 0f, 58f), 0.75f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		CustomAnalytics_CS.Instance.BossReached("QuantumBlack");
	}

	private void Update()
	{
		// Phase 2 uses a 0.02 s smooth time, so the boss almost snaps to each new random point;
		// while attacking it is pulled to the right edge at y 0.
		if (phase == 2)
		{
			if (!attacking)
			{
				transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 0.02f);
			}
			else
			{
				transform.position = Vector3.SmoothDamp(transform.position, new Vector3(maximumMovement.x - 1.5f, 0f, transform.position.z), ref speed, 0.2f);
			}
		}
		else
		{
			if (!attacking)
			{
				transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 0.9f);
			}
			// During a charge the boss flies left on its own velocity; once it is 6 units past the
			// left edge a new wave starts, until ChargesToLaunch waves have run.
			if (charging)
			{
				if (transform.position.x < minimumMovement.x - 6f)
				{
					if (chargesAmount < ChargesToLaunch)
					{
						secondLaunched = false;
						ChargeLaunch(true);
					}
					else
					{
						charging = false;
						EndCharge();
					}
				}
				// Halfway across (x below 0) a second wave without the boss is sent, and
				// secondLaunched limits this to one per pass.
				if (!secondLaunched && transform.position.x < 0f)
				{
					secondLaunched = true;
					ChargeLaunch(false);
				}
			}
			// The circular attack holds the boss near the right edge, centred vertically.
			if (attackingCircular)
			{
				transform.position = Vector3.SmoothDamp(transform.position, new Vector3(maximumMovement.x - 2.5f, 0f, transform.position.z), ref speed, 0.9f);
			}
		}
	}

	public void NewRandomPos()
	{
		// Targets lie in the right part of the play area: x from 15% of the right bound up to it,
		// y anywhere between the bounds.
		nextPos = new Vector3(Random.Range(maximumMovement.x * 0.15f, maximumMovement.x), Random.Range(minimumMovement.y, maximumMovement.y), transform.position.z);
	}

	/// <summary>
	/// Start schedules the first call; after that, each attack's end schedules the next one.
	/// </summary>
	public void AttackRoulette()
	{
		if (_invincible)
		{
			_invincible = false;
		}
		// Thresholds are checked in order, so a drop from 70% to 30% within one round goes
		// straight to phase 2.
		if (phase < 1 && getHpPercentage() <= 0.66f)
		{
			phase = 1;
		}
		if (phase < 2 && getHpPercentage() <= 0.33f)
		{
			// Entering phase 2 removes the paradox clones and makes the target position change
			// every 0.82 s instead of every 1.4 s.
			phase = 2;
			if (paradox1 != null)
			{
				Destroy(paradox1.gameObject);
			}
			if (paradox2 != null)
			{
				Destroy(paradox2.gameObject);
			}
			CancelInvoke("NewRandomPos");
			InvokeRepeating("NewRandomPos", 0f, 0.82f);
		}
		if (phase == 2)
		{
			selectedAttack = Random.Range(0, 3);
		}
		if (phase == 1)
		{
			selectedAttack = 3;
		}
		if (phase == 0)
		{
			selectedAttack = Random.Range(4, 7);
		}
		// A pick equal to latestAttack steps forward, wrapping 3 to 0 in phase 2 and 7 to 4 in
		// phase 0.
		while (selectedAttack == latestAttack)
		{
			selectedAttack++;
			if (selectedAttack >= 3 && phase == 2)
			{
				selectedAttack = 0;
			}
			if (selectedAttack >= 7 && phase == 0)
			{
				selectedAttack = 4;
			}
		}
		attacking = true;
		switch (selectedAttack)
		{
		// Teleport pattern: Disappear clears attacking at 0.15 s, SetAttacking sets it again at
		// 0.3 s, the boss shows at 0.6 s and fires at 1 s.
		case 0:
			attacking = false;
			Disappear();
			Invoke("SetAttacking", 0.3f);
			Invoke("Reappear", 0.6f);
			Invoke("AttackFrag1", 1f);
			break;
		case 1:
			attacking = false;
			Disappear();
			Invoke("SetAttacking", 0.3f);
			Invoke("Reappear", 0.6f);
			Invoke("AttackFrag2", 1f);
			break;
		case 2:
			attacking = false;
			Invoke("SetAttacking", 0.3f);
			Disappear();
			Invoke("Reappear", 0.6f);
			Invoke("AttackFrag3", 1f);
			break;
		case 3:
			AttackParadoxAttack();
			break;
		case 4:
			attacking = false;
			// The charging flag makes Update relaunch waves; the boss reappears 0.01 s after the
			// first wave has placed it off-screen right.
			charging = true;
			chargesAmount = 0;
			secondLaunched = false;
			Invoke("SetAttacking", 0.3f);
			Disappear();
			Invoke("AttackParadoxCharge", 1f);
			Invoke("Reappear", 1.01f);
			break;
		case 5:
			AttackCircular();
			break;
		case 6:
			AttackSnakeshot();
			break;
		}
	}

	public void SetAttacking()
	{
		attacking = true;
	}

	public void SetNotAttacking()
	{
		attacking = false;
	}

	public void Disappear()
	{
		sprite.DOFade(0f, 0.1f).SetEase(Ease.InOutSine);
		coll.enabled = false;
		// Cleared after the fade, so a hidden boss roams again unless a later SetAttacking sets
		// the flag back.
		Invoke("SetNotAttacking", 0.15f);
		if (GetComponent<CorrodeEnemy_CS>() != null)
		{
			GetComponent<CorrodeEnemy_CS>().DeactivateCorrosionEffect();
		}
		SoundManager_cs.Instance.ShadowDisappear();
		_ghost.Stop();
	}

	public void Reappear()
	{
		sprite.DOFade(1f, 0.1f).SetEase(Ease.InOutSine);
		coll.enabled = true;
		if (GetComponent<CorrodeEnemy_CS>() != null)
		{
			GetComponent<CorrodeEnemy_CS>().ActivateCorrosionEffect();
		}
		SoundManager_cs.Instance.ShadowDisappear();
		_ghost.Play();
	}

	/// <summary>
	/// Fires, hides 1 s later so the boss roams unseen, then at 4.5 s reappears and queues the next
	/// round 2–5 s later; the other frag and snake attacks wait 6.5 s.
	/// </summary>
	public void AttackFrag1()
	{
		fragCannon1.Fire();
		Invoke("Disappear", 1f);
		Invoke("EndFrag1", 4.5f);
	}

	public void EndFrag1()
	{
		Reappear();
		Invoke("AttackRoulette", Random.Range(2f, 5f));
	}

	public void AttackFrag2()
	{
		fragCannon2.Fire(Set_a2_fragBullet);
		Invoke("Disappear", 1f);
		Invoke("EndFrag2", 6.5f);
	}

	public void EndFrag2()
	{
		Reappear();
		Invoke("AttackRoulette", Random.Range(2f, 5f));
	}

	public void AttackFrag3()
	{
		fragCannon3.Fire(Set_a3_fragBullet);
		Invoke("Disappear", 1f);
		Invoke("EndFrag3", 6.5f);
	}

	public void EndFrag3()
	{
		Reappear();
		Invoke("AttackRoulette", Random.Range(2f, 5f));
	}

	public void AttackParadoxAttack()
	{
		// 0 makes the boss fire its own weapon; 1 or 2 summons that clone if it is missing, or
		// otherwise makes it attack while the boss hides.
		int attacker = Random.Range(0, 3);
		attacking = false;
		switch (attacker)
		{
		case 0:
			Invoke("SetAttacking", 0.3f);
			// Both clones are deselected first, so that at most one clone attacks at a time.
			StopAttackParadoxClone(1);
			StopAttackParadoxClone(2);
			Invoke("Reappear", 0.6f);
			Invoke("AttackParadoxBoss", 1.2f);
			break;
		case 1:
			Reappear();
			StopAttackParadoxClone(1);
			StopAttackParadoxClone(2);
			if (paradox1 == null)
			{
				SummonParadox(1);
				// The boss holds still for 0.5 s while the clone appears at its position.
				attacking = true;
				Invoke("SetNotAttacking", 0.5f);
				Invoke("AttackRoulette", Random.Range(1.5f, 2.4f));
			}
			else
			{
				AttackParadoxClone(1);
				Invoke("AttackRoulette", Random.Range(1.5f, 3f));
			}
			break;
		case 2:
			Reappear();
			StopAttackParadoxClone(1);
			StopAttackParadoxClone(2);
			if (paradox2 == null)
			{
				SummonParadox(2);
				attacking = true;
				Invoke("SetNotAttacking", 0.5f);
				Invoke("AttackRoulette", Random.Range(1.5f, 2.4f));
			}
			else
			{
				AttackParadoxClone(2);
				Invoke("AttackRoulette", Random.Range(1.5f, 3f));
			}
			break;
		}
	}

	public void SummonParadox(int n)
	{
		if (n == 1)
		{
			// The clone shares the boss's parent and starts at its position; SetWeapon receives
			// the clone's index.
			paradox1 = Instantiate(paradoxAttackPref, transform.parent).GetComponent<QuantumParadoxAttack_CS>();
			paradox1.SetWeapon(n);
			paradox1.transform.position = transform.position;
		}
		else
		{
			paradox2 = Instantiate(paradoxAttackPref, transform.parent).GetComponent<QuantumParadoxAttack_CS>();
			paradox2.SetWeapon(n);
			paradox2.transform.position = transform.position;
		}
	}

	public void AttackParadoxBoss()
	{
		paradoxalWeapon.Fire();
		Invoke("SetNotAttacking", 0.2f);
		Invoke("AttackRoulette", Random.Range(1.4f, 3f));
	}

	public void AttackParadoxClone(int n)
	{
		if (n == 1)
		{
			Disappear();
			StopAttackParadoxClone(2);
			paradox1.SelectedForAttacking();
		}
		else
		{
			Disappear();
			StopAttackParadoxClone(1);
			paradox2.SelectedForAttacking();
		}
	}

	public void StopAttackParadoxClone(int n)
	{
		if (n == 1)
		{
			if (paradox1 != null)
			{
				paradox1.DeselectedForAttacking();
			}
		}
		else if (paradox2 != null)
		{
			paradox2.DeselectedForAttacking();
		}
	}

	public void AttackParadoxCharge()
	{
		ChargeLaunch(true);
	}

	/// <summary>
	/// Builds one wave with chargeFree as the empty lane. With addQuantum, the boss takes another
	/// random lane and every other lane gets a decoy. Without it, chargeQuantum equals chargeFree,
	/// so no lane matches and the boss keeps its course.
	/// </summary>
	public void ChargeLaunch(bool addQuantum)
	{
		chargeFree = Random.Range(0, chargeSlots);
		if (chargeFree == lastFree)
		{
			chargeFree++;
			if (chargeFree >= chargeSlots)
			{
				chargeFree = 0;
			}
		}
		lastFree = chargeFree;
		chargeQuantum = chargeFree;
		// Lanes run from 4 units below the bottom bound up to the top bound; with y bounds of -3
		// and 3, laneHeight is (3 + 7) / 7 ≈ 1.43.
		float laneHeight = (maximumMovement.y - (minimumMovement.y - 4f)) / chargeSlots;
		if (addQuantum)
		{
			chargeQuantum = Random.Range(0, chargeSlots);
			// On a clash the boss moves to the next index, wrapping 7 to 0, so it never shares the
			// empty lane.
			if (chargeQuantum == chargeFree)
			{
				chargeQuantum++;
			}
			if (chargeQuantum >= chargeSlots)
			{
				chargeQuantum = 0;
			}
		}
		for (int i = 0; i < chargeSlots; i++)
		{
			float offsetX = Random.Range(-1f, 1f);
			if (i == chargeFree)
			{
				continue;
			}
			if (i == chargeQuantum)
			{
				_ghost.Stop();
				// Lane i sits at the top bound minus (i - 1) lane heights, so lane 0 is one lane
				// above the top bound. x starts 6 units past the right edge with up to 1 unit of
				// jitter. The ghost trail is stopped across the teleport.
				transform.position = new Vector3(maximumMovement.x + 6f + offsetX, maximumMovement.y - (i - 1) * laneHeight, transform.position.z);
				body.velocity = new Vector2(-15f, 0f);
				_ghost.Play();
			}
			else
			{
				GameObject decoy = Instantiate(paradoxChargePref, transform.parent);
				decoy.transform.position = new Vector3(maximumMovement.x + 6f + offsetX, maximumMovement.y - (i - 1) * laneHeight, transform.position.z);
				decoy.GetComponent<Base_Enemy_CS>().Move();
			}
		}
		// Both full and boss-less waves count toward ChargesToLaunch.
		chargesAmount++;
		SoundManager_cs.Instance.BossChargeShort();
	}

	public void EndCharge()
	{
		_ghost.Stop();
		// Parks the boss off-screen right at y 0 and stops it; with attacking cleared, it then
		// drifts back to nextPos.
		transform.position = new Vector3(maximumMovement.x + 6f, 0f, transform.position.z);
		_ghost.Play();
		body.velocity = Vector2.zero;
		attacking = false;
		Invoke("AttackRoulette", Random.Range(1f, 3f));
	}

	public void AttackCircular()
	{
		shotCircWaves = 0;
		attackingCircular = true;
		Invoke("ShootCircular", 1.1f);
	}

	public void ShootCircular()
	{
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < circularAmount; j++)
			{
				EnemyBullet_CS bullet = BulletsPooling_CS.GetBullet(circularBullet);
				// 360 / circularAmount is integer division, so 40 bullets give 9° steps. Odd waves
				// add half a step (4.5°) to fill the gaps left by even waves. The outer pass runs
				// twice, so there are two bullets per angle.
				bullet.transform.rotation = Quaternion.Euler(0f, 0f, 360 / circularAmount * (j + 0.5f * (shotCircWaves % 2)));
				// Each bullet starts 1 unit out along its own facing.
				bullet.transform.position = transform.position + bullet.transform.right * 1f;
				bullet.Shoot();
			}
		}
		shotCircWaves++;
		// By default eight waves fire, 0.37 s apart, before the boss is released.
		if (shotCircWaves < circWavesToShoot)
		{
			Invoke("ShootCircular", 0.37f);
			return;
		}
		attackingCircular = false;
		Invoke("AttackRoulette", Random.Range(1f, 3f));
	}

	public void AttackSnakeshot()
	{
		fragCannon4.Fire();
		Invoke("Disappear", 1f);
		Invoke("EndSnakeShot", 6.5f);
	}

	public void EndSnakeShot()
	{
		Reappear();
		Invoke("AttackRoulette", Random.Range(2f, 5f));
	}

	private void Set_a2_fragBullet(EnemyBullet_CS b)
	{
		// firstExplode2 is added to every frag bullet, but OnExplode2 only to the last one.
		// Rotating bullets therefore spawn where the last fragment bursts, around the container
		// placed by the latest explosion.
		b.GetComponent<FragShot_eBullet_CS>().OnLastBullet += OnLastBullet2;
		b.GetComponent<FragShot_eBullet_CS>().OnExplode += firstExplode2;
	}

	private void firstExplode2(EnemyBullet_CS b)
	{
		container.position = b.transform.position;
	}

	private void OnLastBullet2(EnemyBullet_CS b)
	{
		b.GetComponent<FragShot_eBullet_CS>().OnExplode += OnExplode2;
	}

	private void OnExplode2(EnemyBullet_CS b)
	{
		// The spawned bullet is destroyed after 10 s and set to explode off-screen; SetParent
		// keeps its world position, so it starts orbiting from where it spawned.
		EnemyBullet_CS bullet = Instantiate(rotatingBullet, b.transform.position, b.transform.rotation);
		Destroy(bullet.gameObject, 10f);
		bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeOutScreen(true);
		bullet.Shoot();
		_newBulletsContainer.Add(bullet, container);
		bullet.transform.SetParent(container);
	}

	private void Set_a3_fragBullet(EnemyBullet_CS b)
	{
		b.GetComponent<FragShot_eBullet_CS>().OnLastBullet += OnLastBullet3;
	}

	private void OnLastBullet3(EnemyBullet_CS b)
	{
		// The container moves to the last fragment, and four bullets aimed at 0°, 90°, 180° and
		// 270° orbit it.
		container.position = b.transform.position;
		for (int i = 0; i < 4; i++)
		{
			EnemyBullet_CS bullet = Instantiate(postAtomicBullet, b.transform.position, Quaternion.AngleAxis(90 * i, new Vector3(0f, 0f, 1f)));
			Destroy(bullet.gameObject, 10f);
			bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeOutScreen(true);
			bullet.Shoot();
			_newBulletsContainer.Add(bullet, container);
			bullet.transform.SetParent(container);
		}
	}

	private void OnSpawnNewBullet(EnemyBullet_CS parent, EnemyBullet_CS b)
	{
		// The dictionary indexer throws if parent was never registered.
		b.transform.SetParent(_newBulletsContainer[parent]);
	}

	private void Set_A3_SinBullet(EnemyBullet_CS b)
	{
		b.GetComponent<Sinusoide_eBullet_CS>().SetInverse(true);
	}
}
