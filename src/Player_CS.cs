/*
 * Drives one player's ship: it reads that player's input, moves the ship within the screen bounds,
 * takes damage, and tracks health, shield, weapons, items, chips and the Black Paradox charge.
 * Awake binds the input player and creates the first weapon, and Start then scales the base stats,
 * builds the chips and subscribes the stat handlers to the component's own events. Collecting an
 * item raises OnItemCollect, which makes calculateStats fold every item and chip modifier into the
 * actual stats. Damage raises OnPlayerDamage, which opens a short invincibility window; CheckDeath
 * removes the handlers on death and Revive adds them back.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using DG.Tweening;

public class Player_CS : MonoBehaviour
{
	// ritorna la direzione di movimento verso cui è diretto il personaggio al momento del controllo
	public Vector3 GetDirection()
	{
		return _movement.normalized;
	}


	public bool IsPlayable => _isPlayable;

	[SerializeField]
	private float baseHealth = 40;

	/// <summary>
	/// Both are reset from baseHealth in Start, so these initial values hold only until then.
	/// </summary>
	private float actualHealth = 40;
	private float maxHealth = 40;

	[SerializeField] private bool _invincible;

	[SerializeField] 
	private float baseAttack = 1;
	private float actualAttack = 1;
	[SerializeField]
	private float baseSpeed = 10;
	private float actualSpeed = 10;
	[SerializeField]
	private float baseAttackSpeed = 1;
	private float actualAttackSpeed = 1;
	/// <summary>
	/// Chance from 0 to 1 of ignoring an enemy bullet; it is summed from the chips in
	/// calculateStats.
	/// </summary>
	private float dodge =0;

	private Vector3 screenPosition;
	/// <summary>
	/// Half-extents of the playable area in world units; FixedUpdate clamps the position between
	/// their negative and positive values.
	/// </summary>
	private float max_X;
	private float max_Y;

	public Transform spawnPoint;

	/// <summary>
	/// Index of this player; it picks the Rewired player and tags weapons, items, missiles and
	/// rumble with their owner.
	/// </summary>
	[SerializeField]
	private int idx;

	[SerializeField]
	private GameData_ScriptableObject _gameData;

	public List<Item_CS> items;

	private float shield = 0;
	[SerializeField]
	private SpriteRenderer shieldSprite;
	private Material shieldDefaultMaterial;
	/// <summary>
	/// The active weapon and an optional second slot; SwitschWeapons swaps them and a pickup fills
	/// or replaces them.
	/// </summary>
	private Weapon_CS _weapon;
	private Weapon_CS _weapon2;

	[SerializeField]
	private PlayerExplosion_CS _explosion;

	[SerializeField]
	private PlayerHealtEffect_CS _healEffect;

	[SerializeField]
	private float _lerpMovement;

	[SerializeField]
	private GameObject _powerupTakeEffectPrefab;

	[SerializeField]
	private BlackParadoxButtons_CS _bp_buttons;

	public System.Action OnItemCollect;
	public System.Action OnWeaponCollect;
	public System.Action OnPlayerDamage;
	public System.Action OnPlayerShoot;
	public System.Action OnPlayerHealthChange;
	public System.Action OnPlayerWeaponSwitch;
	public System.Action OnPlayerParadoxChange;


	private bool axisymmetric = false;
	[SerializeField]
	private bool cheatShell = false;
	private bool extraChoice = false;
	[SerializeField]
	private bool assistedAim = false;

	private Vector3 _lastMovement = Vector3.zero;

	/// <summary>
	/// The single powerup in reach, which the Collect button picks up; a newly entered powerup
	/// hides and replaces the previous one.
	/// </summary>
	private CollectiblePowerUp_CS toCollect = null;
	private float invincibleTime = 1.3f;
	/// <summary>
	/// Starting equal to invincibleTime means the ship is not invincible at spawn; damageEffects
	/// sets it to zero to open the 1.3 second window.
	/// </summary>
	private float elapsedInvincibilityTime = 1.3f;	

	public Material playerFlashMaterial;
	public SpriteRenderer body;
	private Material playerDefaultMaterial;
	private bool flashing = false;
	private float flashingCounter = 0;
	private float flashingCounterWithe = 0;
	/// <summary>
	/// Goes false while a flash is showing and back to true 0.2 s after it ends, so the ship blinks
	/// on and off during invincibility rather than staying white.
	/// </summary>
	private bool canFlash = true;

	private Chip_CS[] chips;

	public Chip_CS chipPref;

	private float doubleShotChance;
	private float missileChance;
	public GameObject missilePrefab;

	private bool canShotMissile = true;
	private float rearShotChance;

	private bool hedgehog = false;


	/// <summary>
	/// Ranges from 0 to BLACKPARADOXMAX; it fills from hits and batteries and drains only while the
	/// paradox runs.
	/// </summary>
	private float blackParadoxCharged = 0;
	private const float BLACKPARADOXMAX = 500;
	private bool blackParadoxRunning = false;
	public GameObject blackParadoxPref;
	private GameObject activeParadox = null;
	[SerializeField]
	private SpriteRenderer lowHealthRenderer;
	[SerializeField]
	private BlackParadoxChargedEffect_CS _blackParadoxChargedEffect;

	private bool _isAlive = true;

	private bool _isPlayable;

	private Player _rewiredPlayer;

	void Awake()
	{
		// Overrides whatever value is serialized, so every player starts from an attack of 1.2
		// before the two-player scaling in Start.
		baseAttack = 1.2f;
		_rb = GetComponent<Rigidbody2D>();
		if (idx == 0)
		{
			// With fewer than two joysticks, the first joystick, when there is one, is given to
			// player 0 so a single pad still controls the first ship.
			if(ReInput.controllers.GetControllerCount(ControllerType.Joystick) < 2 && ReInput.controllers.GetJoystick(0) != null)
            {
				ReInput.players.GetPlayer(idx).controllers.AddController(ReInput.controllers.GetJoystick(0), true);
			}

			// Player 0 gets the keyboard when there are no joysticks or when there is no second
			// player; with two players and a pad present it is taken away.
			if (ReInput.controllers.GetControllerCount(ControllerType.Joystick) == 0 ||!GameManager_cs.Instance.GetPlayer2Active()) ReInput.players.GetPlayer(idx).controllers.hasKeyboard = true;
			else if (GameManager_cs.Instance.GetPlayer2Active()) ReInput.players.GetPlayer(idx).controllers.hasKeyboard = false;
		}
		_rewiredPlayer = ReInput.players.GetPlayer(idx);
		LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += OnControllerChange;
		// The world point of the viewport's top-right corner gives the screen half-size, assuming
		// a camera centred on the origin; 92% and 95% of it keep the ship slightly inside the
		// edges.
		screenPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
		max_X = screenPosition.x * 0.92f;
		max_Y = screenPosition.y * 0.95f;
		// The first weapon from the game data is created as a child of the ship; calculateStats
		// calls _weapon.updateStats, so it must exist before Start.
		_weapon = Instantiate(_gameData.playerWeapons[0], transform);
		_weapon.name = _weapon.name.Replace("(Clone)", string.Empty);
		_weapon.SetPlayerIndex(idx);
	}

	private Rigidbody2D _rb;
	private Vector3 _movement;
	
	void Start()
    {
		// With two players, health and attack shrink to 60%, for example 40 health becomes 24 and
		// 1.2 attack becomes 0.72; ResetAttackMultiPlayer undoes the attack part.
		if (GameManager_cs.Instance.GetPlayer2Active())
		{
			baseHealth *= 0.6f;
			baseAttack *= 0.6f;
		}
        actualHealth = baseHealth;
        maxHealth = actualHealth;
		actualAttack = baseAttack;
		actualSpeed = baseSpeed;
		actualAttackSpeed = baseAttackSpeed;


		// These handlers must match the ones CheckDeath removes and Revive adds back, or a dead or
		// revived player would react twice or not at all.
		OnPlayerDamage += damageEffects;
		OnItemCollect += calculateStats;
		OnItemCollect += ItemCollected;
		OnItemCollect += CalculateAxisymmetric;
		OnItemCollect += CalculateCheatShell;
		OnItemCollect += CalculateExtraChoice;
		OnItemCollect += CalculateAssistedAim;
		OnPlayerShoot += CheckMissileShot;

		OnWeaponCollect += WeaponCollected;

		// Run once directly so items already in the list at spawn are bound to this player and
		// their flags are applied.
		ItemCollected();
		CalculateAxisymmetric();
		CalculateCheatShell();
		CalculateExtraChoice();
		CalculateAssistedAim();

		playerDefaultMaterial = body.material;
		shieldDefaultMaterial = shieldSprite.material;

		// Two passes over the six chip slots: the first counts the slots whose type is non-zero to
		// size the array, and the second creates a chip for each of them.
		int numChips = 0;
		for (int i = 0; i < 6; i++)
		{
			if (GameManager_cs.Instance.dataManager.GetChipTypeForIdx(i) != 0)
				numChips++;
		}
		chips = new Chip_CS[numChips];
		int j = 0;
		for (int i = 0; i < 6; i++)
		{
			if (GameManager_cs.Instance.dataManager.GetChipTypeForIdx(i) != 0)
			{
				int type = GameManager_cs.Instance.dataManager.GetChipTypeForIdx(i);
				int pwr = GameManager_cs.Instance.dataManager.GetChipLevelForIdx(i);
				int hp = GameManager_cs.Instance.dataManager.GetChipHpLevelForIdx(i);
				int att = GameManager_cs.Instance.dataManager.GetChipAttLevelForIdx(i);
				int spd = GameManager_cs.Instance.dataManager.GetChipSpLevelForIdx(i);
				int asp = GameManager_cs.Instance.dataManager.GetChipAsLevelForIdx(i);

				chips[j] = Instantiate(chipPref, transform);
				chips[j].setChip(type, pwr, hp, att, spd, asp, this);
				j++;
			}
		}
		// Needs the chips array, so it runs only after the chips are built; with no chips the
		// array is empty and only items count.
		calculateStats();

		// Applies the chips' starting shield now that maxHealth includes every modifier.
		SetChipShield();
    }

    private void FixedUpdate()
    {
		if (_isPlayable)
		{
			float move_v, move_h;
			if (!axisymmetric)
			{
				move_v = _rewiredPlayer.GetAxisRaw("Vertical");
				move_h = _rewiredPlayer.GetAxisRaw("Horizontal");
			}
			else
			{
				move_v = -1 * _rewiredPlayer.GetAxisRaw("Vertical");
				move_h = -1 * _rewiredPlayer.GetAxisRaw("Horizontal");
			}

			// Without an active controller the ship does not move, and _lastMovement then decays
			// toward zero.
			_movement = Vector3.zero;
			if (_rewiredPlayer.controllers.GetLastActiveController() != null)
			{
				if (_rewiredPlayer.controllers.GetLastActiveController().type == ControllerType.Joystick)
				{
					// Eases from the previous movement toward the stick input, so the ship
					// accelerates smoothly; a larger _lerpMovement makes it respond faster.
					_movement = Vector3.Lerp(_lastMovement, new Vector3(move_h, move_v, 0), Time.fixedDeltaTime * _lerpMovement);
					
				}
				else if (_rewiredPlayer.controllers.GetLastActiveController().type == ControllerType.Keyboard)
				{
					// Keyboard input is normalized so that diagonals are not faster than straight
					// moves, and it eases 1.2 times as fast as a stick.
					_movement = Vector3.Lerp(_lastMovement, new Vector3(move_h, move_v, 0).normalized, Time.fixedDeltaTime * _lerpMovement * 1.2f);
				}
			}
			_lastMovement = _movement;
			Vector3 newPos;
			// While the weapon fires, speed is scaled by the weapon's SlowingPercentage; for
			// example 0.5 halves the distance moved per step.
			if (_weapon.isFiring)
            {
				newPos = transform.position + _movement * Time.fixedDeltaTime * actualSpeed * _weapon.SlowingPercentage;
			}
            else
            {
				newPos = transform.position + _movement * Time.fixedDeltaTime * actualSpeed; // spostamento gestito dalla velocità;
			}
			Vector3 new_pos = new Vector3(Mathf.Clamp(newPos.x, -max_X, max_X), Mathf.Clamp(newPos.y, -max_Y, max_Y), 0);
			transform.position = new_pos;

		}
		
	}

	void Update()
	{
		// Counts up every frame; while it is below invincibleTime the sprite keeps flashing, and
		// once it reaches it the default materials come back.
		elapsedInvincibilityTime = elapsedInvincibilityTime + Time.deltaTime;
		if (elapsedInvincibilityTime < invincibleTime)
		{
			if (canFlash)
				SetSpriteWhite();
		}
		else
		{
			SetSpriteDefault();
		}
		if (blackParadoxRunning)
		{
			if (blackParadoxCharged > 0)
				blackParadoxCharged -= (BLACKPARADOXMAX / 500) * 60 * Time.deltaTime;
			if(blackParadoxCharged <= 0)
            {
				blackParadoxCharged = 0;
				Destroy(activeParadox);
				blackParadoxRunning = false;
			}
			OnPlayerParadoxChange?.Invoke();
		}

		if (_isPlayable)
		{
			if (_rewiredPlayer.GetButtonDown("SwapWeapon") && !LevelManager_CS.Instance.GetPaused())
			{
				SwitschWeapons();
			}

			if (_rewiredPlayer.GetButtonDown("Collect") && !LevelManager_CS.Instance.GetPaused() && toCollect != null)
			{
				Instantiate(_powerupTakeEffectPrefab, toCollect.transform.position, Quaternion.identity);
				LevelManager_CS.Instance.rewiredManager.Rumble(idx, 1, 0.5f, 1);
				toCollect.collectPowerup(this);
			}
			// The Black Paradox fires only while both upper triggers are held together and the
			// game is not paused.
			if (_rewiredPlayer.GetButton("LeftUpTrigger") || _rewiredPlayer.GetButtonDown("LeftUpTrigger"))
			{
				if (_rewiredPlayer.GetButton("RightUpTrigger") || _rewiredPlayer.GetButtonDown("RightUpTrigger"))
				{
					if (!LevelManager_CS.Instance.GetPaused())
						LaunchBlackParadox();
				}
			}
			if (_rewiredPlayer.GetButtonDown("Pause"))
			{
				LevelManager_CS.Instance.pauseGame();
			}
		}
	}

	public void SetPlayable(bool playable)
	{
		_isPlayable = playable;
	}

	public void StartHedgehog()
	{
		hedgehog = true;
	}
	public void StopHedgehog()
	{
		hedgehog = false;
	}


	private void SetSpriteWhite()
	{
		// When there is no shield the body flashes; otherwise the shield sprite flashes. The
		// IsInvoking check stops a second flash from being queued while one is pending.
		if (shield <= 0)
		{
			if (body.material != playerFlashMaterial)
			{
				if (!IsInvoking("SetSpriteDefault"))
				{
					canFlash = false;
					body.material = playerFlashMaterial;
					_blackParadoxChargedEffect.Hide();
					Invoke("SetSpriteDefault", 0.1f);
				}
			}
		}
			
		else
		{
			if (shieldSprite.material != playerFlashMaterial)
			{
				if (!IsInvoking("SetSpriteDefault"))
				{
					canFlash = false;
					shieldSprite.material = playerFlashMaterial;
					Invoke("SetSpriteDefault", 0.1f);
				}
			}
		}
	}
	private void SetSpriteDefault()
	{
		if (body.material != playerDefaultMaterial || shieldSprite.material != shieldDefaultMaterial)
		{
			body.material = playerDefaultMaterial;
			shieldSprite.material = shieldDefaultMaterial;
			if (blackParadoxCharged == BLACKPARADOXMAX)
				_blackParadoxChargedEffect.Show();
			// The 0.2 s delay before canFlash comes back gives the gap in the blink; the
			// charged-paradox effect is shown again only when the charge is full.
			Invoke("ResetCanFlash", 0.2f);
		}
	}

	public void SetLowHealt(bool b)
	{
		if (b == true)
		{
			CancelInvoke("SetLowHealthRed");
			CancelInvoke("SetLowHealtDefault");

			lowHealthRenderer.gameObject.SetActive(true);
			lowHealthRenderer.enabled = false;
			// Starts a loop in which SetLowHealthRed shows the overlay for 0.1 s and
			// SetLowHealtDefault hides it for 0.5 s; both pending invokes are cancelled first so
			// loops do not stack.
			SetLowHealthRed();
		}
		else
			
		{
			CancelInvoke("SetLowHealthRed");
			CancelInvoke("SetLowHealtDefault");
			lowHealthRenderer.gameObject.SetActive(false);
			lowHealthRenderer.enabled = false;
		}

	}
	private void SetLowHealthRed()
	{
		if (!lowHealthRenderer.enabled)
		{
			if (!IsInvoking("SetLowHealtDefault"))
			{
				lowHealthRenderer.enabled = true;
				// The overlay turns on only when it is off and no hide is already queued, which
				// keeps a single cycle running.
				Invoke("SetLowHealtDefault", 0.1f);
			}
		}
	}
	private void SetLowHealtDefault()
	{
		if (lowHealthRenderer.enabled)
		{
			lowHealthRenderer.enabled = false;
			Invoke("SetLowHealthRed", 0.5f);
		}
	}

	private void ResetCanFlash()
	{
		canFlash = true;
	}

	public int getIdx()
	{
		return idx;
	}

	//aggiusta i valori di ciò che può raccogliere il giocatore seguendo il valore impostato nel pickup (stat modifier)
	public void calculateStats()
    {
		// Multipliers start at 1 and each modifier is added to them, so two items of +0.25 health
		// give 1.5 times baseHealth; chances restart from 0 on every call.
		float healthMultiplier = 1;
		float attackMultiplier = 1;
		float speedMultiplier = 1;
		float attackSpeedMultiplier = 1;
		dodge = 0;
		doubleShotChance = 0;
		missileChance = 0;
		rearShotChance = 0;
		foreach (Item_CS item in items)
		{
			
			healthMultiplier += item.getStatMultiplier(Stats.Health);
			attackMultiplier += item.getStatMultiplier(Stats.Attack);
			speedMultiplier += item.getStatMultiplier(Stats.Speed);
			attackSpeedMultiplier += item.getStatMultiplier(Stats.AttackSpeed);
		}

		foreach (Chip_CS chip in chips)
        {
			healthMultiplier += chip.GetHpModifier();
			attackMultiplier += chip.GetAttackModifier();
			speedMultiplier += chip.GetSpeedModifier();
			attackSpeedMultiplier += chip.GetAttackSpeedModifier();
			dodge += chip.getDodge();
			doubleShotChance += chip.getDoubleShotChance();
			missileChance += chip.getMissileChance();
			rearShotChance += chip.getRearChance();
		}


		// Current health moves by the change in maximum, so if 40 rises to 50, a ship at 30 goes
		// to 40; if the maximum falls, health is kept at 1 or more.
		float oldmax = maxHealth;
		maxHealth = baseHealth * healthMultiplier;
		actualHealth += (maxHealth - oldmax);
		if (actualHealth <= 0)
			actualHealth = 1;
		actualAttack = baseAttack * attackMultiplier;
		actualSpeed = baseSpeed * speedMultiplier;
		actualAttackSpeed = baseAttackSpeed * attackSpeedMultiplier;

		
		_weapon.updateStats();
		OnPlayerHealthChange?.Invoke();
    }

	public float GetDoubleShotChance()
    {
		return doubleShotChance;
    }

	public float GetMissileChance()
    {
		return missileChance;
    }
	public float GetRearShotChance()
	{
		return rearShotChance;
	}

	public void SetChipShield()
    {
		// Each chip gives a fraction of maxHealth as shield; two chips at 0.1 with 40 max give 8.
		// The shield is only raised, never lowered, by this call.
		float sh = 0;
		foreach(Chip_CS chip in chips)
        {
			sh += chip.getStartShield();
		}
		sh *= maxHealth;
		if(shield < sh)
        {
			setShield(sh);
        }
		if(shield> 0)
			shieldSprite.DOFade(1, 0.2f).SetEase(Ease.InSine);


	}

	public void damageEffects()
    {
		// Zeroing the timer starts the invincibility window and the flashing in Update.
		elapsedInvincibilityTime = 0;
		foreach (Item_CS item in items)
		{
			item.playerDamageTaken();
		}
	}
	public void enemykilled(Vector2 pos)
	{
		foreach (Item_CS item in items)
		{
			item.enemyKilled(pos);
		}
		GameManager_cs.Instance.dataManager.AddKilledEnemies();
	}
    public void enemyHit(float f)
    {
		if (blackParadoxRunning == false)
		{
			if (blackParadoxCharged < BLACKPARADOXMAX)
			{

				// The charged sound plays only on the hit that crosses the maximum; the charge is
				// then held at exactly BLACKPARADOXMAX, which LaunchBlackParadox requires.
				if (blackParadoxCharged < BLACKPARADOXMAX && blackParadoxCharged + f >= BLACKPARADOXMAX)
				{
					SoundManager_cs.Instance.ParadoxCharged();
				}
				blackParadoxCharged += f;
				if (blackParadoxCharged >= BLACKPARADOXMAX)
				{
					blackParadoxCharged = BLACKPARADOXMAX;
					_blackParadoxChargedEffect.Play();
					_bp_buttons.ShowButtons(idx);
				}

				OnPlayerParadoxChange?.Invoke();
			}
		}
    }
	public void PlayerShoot()
    {
		foreach (Item_CS item in items)
		{
			item.PlayerShoot();
		}
		OnPlayerShoot?.Invoke();
    }

	public void EnemyContact(IDestructible_CS enemy)
    {
		foreach (Item_CS item in items)
		{
			item.EnemyContact(enemy);
		}
	}
	public void CalculateAxisymmetric()
	{
		foreach (Item_CS item in items)
		{
			axisymmetric = item.GetAxisymmetric() || axisymmetric;
		}
	}

	public void CalculateCheatShell()
	{
		foreach (Item_CS item in items)
		{
			cheatShell = item.GetCheatShell() || cheatShell;
		}
	}

	public void CalculateExtraChoice()
	{
		foreach (Item_CS item in items)
		{
			extraChoice = item.GetExtraChoice() || extraChoice;
		}
	}

	public void CalculateAssistedAim()
    {
		foreach(Item_CS item in items)
        {
			assistedAim = item.GetAssistedAim() || assistedAim;
        }
    }

	public void ItemCollected()
	{
		foreach (Item_CS item in items)
		{
			item.SetPlayer(idx);
			item.ItemCollected();
		}
	}

	public void CheckMissileShot()
    {
		if (canShotMissile)
		{
			// One roll per allowed shot; a missileChance of 0.3 fires a missile on about 30% of
			// them.
			float r = Random.Range(0.0f, 1.0f);
			if (r <= missileChance)
			{
				GameObject missile = Instantiate(missilePrefab, transform.parent);
				missile.transform.position = transform.position;
				// The integer overload returns a whole angle from 0 to 359, which turns the
				// missile around its own forward axis.
				float angle = Random.Range(0, 360);
				missile.transform.rotation = Quaternion.AngleAxis(angle, missile.transform.forward);


				missile.GetComponent<Projectile_CS>().SetPlayerIndex(idx);
				// A missile deals twice the player's current attack.
				missile.GetComponent<Projectile_CS>().updateStats(actualAttack * 2);
				missile.GetComponent<Projectile_CS>().Shoot();
			}
			GameManager_cs.Instance.dataManager.AddShotBullets();
			// The 0.07 s lockout means that shots coming faster than that are not rolled for a
			// missile and are not counted.
			canShotMissile = false;
			Invoke("ResetMissileShot", 0.07f);
		}
	}
	public void ResetMissileShot()
	{
		canShotMissile = true;
	}

	public void WeaponCollected()
	{
		_weapon.updateStats();
	}


    private void OnTriggerEnter2D(Collider2D other)
    {
        // All contact damage is ignored during the invincibility window, while hedgehog is on, or
        // when the ship is not playable; pickups below are still handled.
        if (elapsedInvincibilityTime >= invincibleTime && !hedgehog && _isPlayable)
		{
			if (!_invincible && other.CompareTag("EnemyBullet"))
			{


				LevelManager_CS.Instance.rewiredManager.MediumRumble(idx);

				float r = Random.Range(0.0f, 1.0f);
				// Dodging succeeds when the roll is at or below dodge, so a dodge of 0 never
				// dodges and 1 always dodges.
				if (r > dodge)
				{
					CameraShakeAndEffects_CS.Instance.BigShake();
					float damage = other.GetComponent<EnemyBullet_CS>().GetPower();
					// The shield absorbs first and any overflow reaches health; for example a
					// shield of 3 hit for 5 drops to 0 and health loses 2.
					if (shield > 0)
					{
						if (shield > damage)
							shield -= damage;
						else
						{
							actualHealth -= (damage - shield);
							shield = 0;
							CheckDeath();
						}
						if (shield <= 0)
							shieldSprite.DOFade(0, 0.2f).SetEase(Ease.InSine);
					}
					else
					{
						actualHealth -= damage;
						CheckDeath();
					}

					OnPlayerDamage?.Invoke();
					OnPlayerHealthChange?.Invoke();
					SoundManager_cs.Instance.Playerdamage();
				}
				else
				{
					Debug.Log("dodged!!!");
				}
			}
		}
		// Only one powerup is kept as the collect target: the last one entered replaces and hides
		// the previous one.
		if (other.tag == "Powerup")
		{
			if (toCollect != null)
				toCollect.Disappear();
			toCollect = other.GetComponent<CollectiblePowerUp_CS>();
			toCollect.Appear();
		}
		if (other.tag == "RepairKit")
		{
			LevelManager_CS.Instance.rewiredManager.Rumble(idx, 1, 0.5f, 1);
			Destroy(other.gameObject);
			_healEffect.Play();
			// A repair kit restores 20% of maxHealth, capped at the maximum.
			Heal(0.2f);
		}
		if (other.tag == "ParadoxBattery")
		{
			LevelManager_CS.Instance.rewiredManager.Rumble(idx, 1, 0.5f, 1);
			Destroy(other.gameObject);
			CollectBlackParadox();
		}

	}

	private void OnTriggerStay2D(Collider2D other)
	{
        if (elapsedInvincibilityTime >= invincibleTime && !hedgehog && _isPlayable)
		{
			if (!_invincible && other.CompareTag("Enemy"))
			{
				LevelManager_CS.Instance.rewiredManager.MediumRumble(idx);
				CameraShakeAndEffects_CS.Instance.BigShake();
				// Touching an enemy costs a fixed 5, shield first; it can repeat every frame but
				// is stopped by the invincibility window that OnPlayerDamage opens.
				if (shield > 0)
				{
					if (shield > 5)
						shield -= 5;
					else
					{
						actualHealth -= (5 - shield);
						shield = 0;
						CheckDeath();
					}
					if (shield <= 0)
						shieldSprite.DOFade(0, 0.2f).SetEase(Ease.InSine);
				}
				else
				{
					actualHealth -= 5;
					CheckDeath();
				}

				EnemyContact(other.GetComponent<IDestructible_CS>());

				OnPlayerDamage?.Invoke();
				OnPlayerHealthChange?.Invoke();
				SoundManager_cs.Instance.Playerdamage();
			}
		}
	}

	public void SetInvincible()
    {
		_invincible = true;
    }

	void CheckDeath()
	{
		// The _isAlive check makes death run once even if several hits land in the same step.
		if (actualHealth <= 0 && _isAlive)
		{
			_isAlive = false;
			SetPlayable(false);
			// Removing the handlers stops a dead player from flashing, recomputing stats or firing
			// missiles.
			OnPlayerDamage -= damageEffects;
			OnItemCollect -= calculateStats;
			OnItemCollect -= ItemCollected;
			OnItemCollect -= CalculateAxisymmetric;
			OnItemCollect -= CalculateCheatShell;
			OnItemCollect -= CalculateExtraChoice;
			OnItemCollect -= CalculateAssistedAim;
			OnPlayerShoot -= CheckMissileShot;
			OnWeaponCollect -= WeaponCollected;

			foreach (Item_CS item in items)
			{
				item.gameObject.SetActive(false);
			}
			SoundManager_cs.Instance.PlayerDeath();
			Death();
		}
	}

	void Death()
	{
		PlayerExplosion_CS deadBody = Instantiate(_explosion, transform.position, Quaternion.identity);
		deadBody.SetPlayer(idx);
		deadBody.gameObject.SetActive(true);

		// When the explosion reaches its big blast the ship object is deactivated, which also
		// makes IsAlive return false.
		deadBody.OnBigExplosion += DoTransparent;
		transform.DOShakePosition(2, 0.05f, 30, 90, false, false);

		if(activeParadox != null)
        {
			Destroy(activeParadox);
		}
		
		LevelManager_CS.Instance.PlayerDead();
	}

	void DoTransparent()
	{
		gameObject.SetActive(false);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Powerup"))
		{
			if (toCollect != null)
			{
				toCollect.Disappear();
				toCollect = null;
			}
		}
	}


	public void Revive()
	{
		//Restore health
		actualHealth = maxHealth;
		// Handlers are added back only when the player was dead, so a living player is not
		// subscribed twice.
		if (!IsAlive())
		{
			_isAlive = true;
			OnPlayerDamage += damageEffects;
			OnItemCollect += calculateStats;
			OnItemCollect += ItemCollected;
			OnItemCollect += CalculateAxisymmetric;
			OnItemCollect += CalculateCheatShell;
			OnItemCollect += CalculateExtraChoice;
			OnItemCollect += CalculateAssistedAim;
			OnPlayerShoot += CheckMissileShot;
			OnWeaponCollect += WeaponCollected;

			//Activate prefab
			gameObject.SetActive(true);

			//Reactivate Items
			foreach (Item_CS item in items)
			{
				item.gameObject.SetActive(true);
			}
		}
		//usciti da morte
		SetChipShield();
		OnPlayerHealthChange?.Invoke();
	}

	//************************** shield ***************************

	public float getShield()
    {
		return shield;
    }

	public void setShield(float sh)
    {
		shield = sh;
		if (shield > 0)
			shieldSprite.DOFade(1, 0.2f).SetEase(Ease.InSine);
		else
			shieldSprite.DOFade(0, 0.2f).SetEase(Ease.InSine);
	}

	//************************ Collect ***************************

	public void collectItem(Item_CS it)
	{
		items.Add(it);
		GameManager_cs.Instance.powerupManager.addItem(it, idx);
		OnItemCollect?.Invoke();
	}

	public void AddItem(Item_CS it)
	{
		items.Add(it);
		OnItemCollect?.Invoke();
	}

	public void collectingWeapon(Weapon_CS wp)
	{

		// With both slots full, the held weapon is destroyed and replaced; otherwise it moves to
		// the second slot and the new one becomes active.
		if (_weapon2 != null)
		{

			GameManager_cs.Instance.powerupManager.sobstituteWeapon(_weapon, wp, idx);
			Destroy(_weapon.gameObject);
			_weapon = wp;
		}
		else
		{
			GameManager_cs.Instance.powerupManager.sobstituteWeapon(null, wp, idx);
			_weapon2 = _weapon;
			_weapon = wp;
		}
		wp.SetPlayerIndex(idx);
		OnWeaponCollect?.Invoke();
		SoundManager_cs.Instance.WeaponSwitch();
	}

	public void ReCollectingWeapon(Weapon_CS wp)
	{

		if (_weapon2 != null)
		{

			Destroy(_weapon.gameObject);
			_weapon = wp;
		}
		else
		{
			_weapon2 = _weapon;
			_weapon = wp;
		}
		wp.SetPlayerIndex(idx);
		OnWeaponCollect?.Invoke();
	}

	public void SwitschWeapons()
	{
		// With no second weapon this does nothing; otherwise the slots swap and the new active
		// weapon resets its switch wait.
		if (_weapon2 != null)
		{
			Weapon_CS wp = _weapon;
			_weapon = _weapon2;
			_weapon2 = wp;
			_weapon.ResetWaitOnSwitch();
			SoundManager_cs.Instance.WeaponSwitch();
			OnPlayerWeaponSwitch?.Invoke();
		}
	}

	public Weapon_CS getWeapon()
	{
		return _weapon;
	}
	public Weapon_CS getWeapon2()
	{
		return _weapon2;
	}

	public void ShineWeapon()
    {
		WeaponShineController_CS shine = _weapon.GetComponent<WeaponShineController_CS>();
		if(shine != null)
			shine.Shine(true);
	}

	public void StopShineWeapon()
    {
		WeaponShineController_CS shine = _weapon.GetComponent<WeaponShineController_CS>();
		if (shine != null)
			shine.StopShine();
	}

	//******************** setter getter***************************
	public float getAttack()
	{
		return actualAttack;
	}

	public float getAttackSpeed()
	{
		return actualAttackSpeed;
	}

	public bool GetCheatShell()
    {
		return cheatShell;
    }

	public bool GetExtraChoice()
	{
		return extraChoice;
	}

	public bool GetAssistedAim()
    {
		return assistedAim;
	}

	public void Heal(float f)
	{
		// f is a fraction of maxHealth; with 40 max and f of 0.2, health rises by 8 but never
		// above 40.
		if(actualHealth + (f * maxHealth) <= maxHealth)
			actualHealth += (f*maxHealth);
		else
        {
			actualHealth = maxHealth;
        }
		OnPlayerHealthChange?.Invoke();
	}

	public bool IsAlive()
	{
		// A player counts as alive only while the flag is set and the object is still active.
		return _isAlive && (this.gameObject != null && this.gameObject.activeSelf );
	}

	//************************** BlackParadox ******************************

	public void CollectBlackParadox()
    {
		// Each battery adds a fifth of the maximum, so five batteries fill the charge from empty.
		blackParadoxCharged += BLACKPARADOXMAX / 5;
		if (blackParadoxCharged >= BLACKPARADOXMAX)
		{
			blackParadoxCharged = BLACKPARADOXMAX;
			_blackParadoxChargedEffect.Play();
			_bp_buttons.ShowButtons(idx);
		}
		OnPlayerParadoxChange?.Invoke();
	}

	public void LaunchBlackParadox()
    {
		// Launches only at a full charge and when no paradox is active; the charge then drains in
		// Update until it reaches zero.
		if (blackParadoxCharged == BLACKPARADOXMAX && activeParadox == null)
		{
			_blackParadoxChargedEffect.Stop();
			_bp_buttons.HideButtons();
			blackParadoxRunning = true;
			activeParadox = Instantiate(blackParadoxPref, this.transform.parent);
			activeParadox.transform.position = this.transform.position;
			activeParadox.GetComponent<BlackParadox_CS>().SetPlayer(idx);
			OnPlayerParadoxChange?.Invoke();
			SoundManager_cs.Instance.BlackShift();
		}
	}
		
	//************************ Getters *************************
	public float GetHealthPercentage()
	{
		return actualHealth / maxHealth;
	}
	public float GetParadoxPercentage()
	{
		return blackParadoxCharged / BLACKPARADOXMAX;
	}

	
	public List<Item_CS> GetItems()
    {
		return items;
    }

	public bool GetControllerConnected()
	{
		return _rewiredPlayer.controllers.joystickCount > 0 ||  _rewiredPlayer.controllers.hasKeyboard;
	}

	private void OnControllerChange(int idx, ControllerType type)
	{
	}

	public int GetChipsLevel()
    {
		int tot = 0;
		foreach(Chip_CS chip in chips)
        {
			tot += chip.GetTotLevel();
		}
		return tot;
    }

	public void ResetAttackMultiPlayer()
    {
		// Dividing by 0.6 reverses the two-player scaling done in Start, for example 0.72 goes
		// back to 1.2, and calculateStats applies it at once.
		baseAttack /= 0.6f;
		calculateStats();
    }

	void OnDestroy()
	{
		// Unsubscribes so that the manager's event stops holding this component once it is
		// destroyed.
		LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange -= OnControllerChange;
	}
}
