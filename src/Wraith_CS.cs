/*
 * Runs the Wraith boss. Between attacks it drifts toward random points in a band of the screen and
 * keeps track of the nearest player. AttackRoulette picks one of six attack coroutines, never
 * either of the last two picked, and sets attacking so that Update stops the drift. Each attack
 * ends by clearing attacking and invoking AttackRoulette again after a random delay, which keeps
 * the cycle going. Attacks 3 and 6 keep their bullets in shared lists and dictionaries that their
 * tween and event callbacks fill and read later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Wraith_CS : Boss_CS
{
    [SerializeField]
    Transform _frontCannon;
    [SerializeField]
    Transform _skull;
    [SerializeField]
    Transform _lateralCannon;

    [Header("Attack1")]
    [SerializeField]
    LaserGun_eWeapon_CS _a1_laserGun;
    [SerializeField]
    MachineGun_eWeapon_CS _a1_machinegun;

    [Header("Attack2")]
    [SerializeField]
    MachineGun_eWeapon_CS _a2_missileGun;
    [SerializeField]
    ShotgunNWay_eWeapon_CS _a2_radarShootgun;

    [Header("Attack3")]
    [SerializeField]
    MachineGun_eWeapon_CS _frontMachinegun;
    [SerializeField]
    Gun_eWeapon_CS _gun2;
    [SerializeField]
    MachineGun_eWeapon_CS _lateralGun;
    [SerializeField]
    MachineGun_eWeapon_CS _lateralGun_defragMachine;
    [SerializeField]
    GameObject _electroCHarge;
    [SerializeField]
    Transform _radarSPawn;
    [SerializeField]
    EnemyBullet_CS _radarBullet1;
    [SerializeField]
    EnemyBullet_CS _radarBullet2;

    [SerializeField]
    LaserGun_eWeapon_CS _orbitalLaserGun;
    [SerializeField]
    SpriteRenderer[] _alerts;
    [SerializeField]
    GameObject _orbitalIndicator;

    [Header("Attack6")]
    [SerializeField]
    Gun_eWeapon_CS _a6_gun_fragshot1;
    [SerializeField]
    Gun_eWeapon_CS _a6_gun_fragshot2;
    [SerializeField]
    MachineGun_eWeapon_CS _machinegunSinusoide;
    [SerializeField]
    EnemyBullet_CS _a6_newBullet;

    /// <summary>
    /// Indices of the two most recent attacks, newest first. They start at -1 so that no attack is
    /// excluded on the first roll.
    /// </summary>
    int[] latestAttacks;
    /// <summary>
    /// Index (0 to 2) of the lateral-gun volley being fired. SetBullet reads it to file each new
    /// bullet under its volley.
    /// </summary>
    int _lateralGun_cycles;
    bool _lateraCannonInPosition;
    Transform _lateralBulletsContainer;
    Vector3 _skullStartPosition;

    /// <summary>
    /// One list per lateral-gun volley, indexed by volley number.
    /// </summary>
    List<EnemyBullet_CS>[] _laterGunBullets = new List<EnemyBullet_CS>[3];

    /// <summary>
    /// Remembers the volley each bullet was fired in. A bullet's 1 s move can finish after
    /// _lateralGun_cycles has moved on, so its callback must look the volley up here.
    /// </summary>
    Dictionary<EnemyBullet_CS, LateralGunBullet> _a3_lateralGunBulletsDic = new Dictionary<EnemyBullet_CS, LateralGunBullet>();
    /// <summary>
    /// Per-volley count of bullets that have reached their offset. CheckIfExplode acts once a count
    /// reaches 6.
    /// </summary>
    int[] _bulletsOnPosition = new int[3];

    Rigidbody2D body;
    /// <summary>
    /// Pairs a lateral-gun bullet with the volley number it was fired in.
    /// </summary>
    struct LateralGunBullet
    {
        public EnemyBullet_CS bullet;
        public int cycle;
        public LateralGunBullet(EnemyBullet_CS b, int c)
        {
            bullet = b;
            cycle = c;
        }
    }
    /// <summary>
    /// Skull's local rest position, taken at Start. SkullAttack returns the skull here after each
    /// dash.
    /// </summary>
    Vector3 _skullPosition;

    /// <summary>
    /// While true, Attack6Update aims the cannons at the tracked player every frame.
    /// </summary>
    bool _attack6;
    /// <summary>
    /// While true, Update skips the random drift and does not refresh the nearest player.
    /// </summary>
    bool attacking = false;
    /// <summary>
    /// Set during the middle phase of attack 6, so that Update makes the boss follow the player's
    /// height.
    /// </summary>
    bool targetingPlayer;
    Player_CS targetPlayer;
    float _checkplayerTime;

    int selectedAttack;
    Vector3 nextPos;
    bool attackCharge;
    Vector3 minimumMovement;
    Vector3 maximumMovement;
    float areaSize;
    int chargesDone;
    Vector3 speed;
    /// <summary>
    /// Must match the number of cases handled in AttackRoulette's switch (0 to 5).
    /// </summary>
    int attackNumber = 6;
    float chargeSpeed = 16f;
    bool _lateralCannopnSleeping = true;

    void Start()
    {
        // Captured before any tween moves the skull, so that SkullOpen and SkullClose work from
        // the true rest pose.
        _skullStartPosition = _skull.localPosition;

        for (int i = 0; i < 3; i++)
        {
            _laterGunBullets[i] = new List<EnemyBullet_CS>();
        }

        // The container is a child of the boss, so lateral bullets move with it, and
        // ExplodeBullets can spin them as one group.
        _lateralBulletsContainer = new GameObject("BulletsContaienr").transform;
        _lateralBulletsContainer.SetParent(transform);
        _lateralBulletsContainer.localPosition = Vector3.zero;

        // Unparented so the orbital laser stays at the world position set in OrbitalLaserRoutine
        // instead of following the boss.
        _orbitalLaserGun.transform.SetParent(null);
        _orbitalIndicator.SetActive(false);

        for (int i = 0; i < _alerts.Length; i++)
        {
            // An endless yoyo fade between full and zero alpha makes every alert sprite blink.
            _alerts[i].DOFade(0, .5f).SetEase(Ease.Flash).SetLoops(-1, LoopType.Yoyo);
        }

        _skullPosition = _skull.localPosition;

        InitBoss();

        // Movement band: x runs from 15% of the minimum screen x to 80% of the maximum, and y uses
        // 90% of each bound. With screen bounds (-8,-5) and (8,5), x lies in [-1.2, 6.4] and y in
        // [-4.5, 4.5].
        minimumMovement = new Vector3(LevelManager_CS.Instance.MinScreenPosition.x * 0.15f,
                                      LevelManager_CS.Instance.MinScreenPosition.y * 0.9f, 
                                      0);

        maximumMovement = new Vector3(LevelManager_CS.Instance.MaxScreenPosition.x * 0.8f,
                                      LevelManager_CS.Instance.MaxScreenPosition.y * 0.9f,
                                      0);
        body = GetComponent<Rigidbody2D>();
        areaSize = maximumMovement.y - minimumMovement.y;

        // A new drift target is picked right away and then every 1.4 s.
        InvokeRepeating("NewRandomPos", 0, 1.4f);

        // The first attack comes after 4 s. latestAttacks is filled just below, which is still
        // before the invoke can run.
        Invoke("AttackRoulette", 4);
        latestAttacks = new int[2];
        latestAttacks[0] = -1;
        latestAttacks[1] = -1;

        CustomAnalytics_CS.Instance.BossReached("Wraith");
    }
    private void Update()
    {
        if(!attacking)
        {
            // Eases toward nextPos with a 1 s smoothing time. speed holds the damping velocity
            // across frames.
            transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1);

            // The timer is reset to 0.5 and then reduced in the same frame. As a result this check
            // passes again on the next frame that is not attacking.
            if (_checkplayerTime < .5f || targetPlayer == null)
            {
                _checkplayerTime = .5f;
                targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
            }
            _checkplayerTime -= Time.deltaTime;
        }

        // While idle, the lateral cannon eases back to 180 degrees. LerpAngle takes the short way
        // around the 0/360 wrap.
        if(_lateralCannopnSleeping)
        {
            _lateralCannon.rotation = Quaternion.Euler(_lateralCannon.rotation.eulerAngles.x, _lateralCannon.rotation.eulerAngles.y, Mathf.LerpAngle(_lateralCannon.rotation.eulerAngles.z, 180, Time.deltaTime));
        }

        // Runs even while attacking. It keeps nextPos.x but tracks the player's y with a shorter
        // 0.8 s smoothing, and it shares the damping velocity with the drift.
        if(targetingPlayer && targetPlayer != null)
        {
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(nextPos.x, targetPlayer.transform.position.y , transform.position.z), ref speed, 0.8f);
        }

        Attack6Update();
    }

    #region ATTACK_FUNCTIONS
    public void AttackRoulette()
    {
        // _invincible is inherited from Boss_CS. Any attack being selected clears it.
        if (_invincible)
        {
            _invincible = false;
        }

        // The random pick steps forward, wrapping at attackNumber, until it matches neither recent
        // attack. Example: with the last two being [3,4] and a roll of 3, the pick goes 3 → 4 → 5,
        // so attack 5 runs. Since six attacks are available and only two are excluded, the loop
        // always ends.
        selectedAttack = Random.Range(0, attackNumber);
        attacking = true;

        while (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
        {
            selectedAttack++;
            if (selectedAttack >= attackNumber)
            {
                selectedAttack = 0;
            }
        }

        latestAttacks[1] = latestAttacks[0];
        latestAttacks[0] = selectedAttack;

        switch (selectedAttack)
        {
            case 0:
                a1_BigLaser();
                break;
            case 1:
                a2_MissileFromEyes();
                break;
            case 2:
                a3_LateralGun();
                break;
            case 3:
                a4_SkullMachineGunArc();
                break;
            case 4:
                Radar();
                break;
            case 5:
                Attack6_Mix();
                break;
            default:
                Debug.LogError(selectedAttack + " isnt an attack");
                break;
        }
        
        // A 10% chance of also firing the orbital laser alongside the chosen attack. That routine
        // does not schedule another roulette.
        if(Random.value < 0.1f)
        {
            OrbitalLaser();
        }
    }

    #region ATTACK1
    void a1_BigLaser()
    {
        StartCoroutine("a1_BigLaserRoutine");
    }
    IEnumerator a1_BigLaserRoutine()
    {
        // Stops the idle easing in Update so the lateral cannon keeps its attack orientation.
        _lateralCannopnSleeping = false;
        _a1_machinegun.GetComponent<RoteatingGun_CS>().SetDefault(true);
        yield return new WaitForSeconds(1);

        _a1_laserGun.Fire(null);

        // Speed-based, so 0.5 is units per second: the boss drifts 2.2 units right over about 4.4
        // s unless DOKill below stops it first.
        transform.DOMoveX(2.2f, .5f).SetRelative().SetSpeedBased();

        // Three machine-gun bursts. Each waits for the burst to end, with the gatling sound
        // playing only during the burst, and then pauses 1 s.
        for (int i = 0; i < 3; i++)
        {
            _a1_machinegun.Fire(null);
            SoundManager_cs.Instance.ShadowGatlingStart();
            yield return new WaitWhile(() => { return _a1_machinegun.Shooting; });
            SoundManager_cs.Instance.ShadowGatlingStop();
            yield return new WaitForSeconds(1);
        }

        yield return new WaitWhile(() => { return _a1_laserGun.Shooting; });
        _a1_machinegun.GetComponent<RoteatingGun_CS>().SetDefault(false);

        // Stops the rightward drift if the laser finished before it did.
        transform.DOKill();
        attacking = false;
        _lateralCannopnSleeping = true;
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));

    }
    #endregion

    #region ATTACK2
    void a2_MissileFromEyes()
    {
        StartCoroutine("MissileFromEyeRoutine");
    }

    IEnumerator MissileFromEyeRoutine()
    {
        // The RandomOnScreen_Wraith_CS component moves the boss while this attack runs and is
        // stopped at the end.
        RandomOnScreen_Wraith_CS rand = GetComponent<RandomOnScreen_Wraith_CS>();
        rand.Move();

        // Two rounds of two paired shotgun blasts, 0.1 s apart within a pair and 0.5 to 1 s
        // between pairs. This comes before and after the missile burst.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                _a2_radarShootgun.Fire(null);
                SoundManager_cs.Instance.BigShot();
                yield return new WaitForSeconds(.1f);
                _a2_radarShootgun.Fire(null);
                yield return new WaitForSeconds(Random.Range(.5f, 1));
            }
        }

        _a2_missileGun.Fire(null);

        // The second shotgun phase starts only after the missile gun stops shooting.
        yield return new WaitWhile(() => { return _a2_missileGun.Shooting; });

        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                _a2_radarShootgun.Fire(null);
                SoundManager_cs.Instance.BigShot();
                yield return new WaitForSeconds(.1f);
                _a2_radarShootgun.Fire(null);
                yield return new WaitForSeconds(Random.Range(.5f, 1));
            }
        }

        rand.Stop();
        attacking = false;
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }
    #endregion

    #region ATTACK3
    void a3_LateralGun()
    {
        StartCoroutine("a3_LateralGunRoutine");
    }
    IEnumerator a3_LateralGunRoutine()
    {
        // Clears the bookkeeping left by the previous run of this attack.
        _a3_lateralGunBulletsDic.Clear();
        foreach (List<EnemyBullet_CS> li in _laterGunBullets)
        {
            li.Clear();
        }

        _lateraCannonInPosition = false;
        // Speed-based move to the world origin at 4 units per second. The flag set in OnComplete
        // releases the WaitUntil.
        transform.DOMove(Vector3.zero, 4).SetSpeedBased().OnComplete(delegate 
        {
            _lateraCannonInPosition = true;
        });
        yield return new WaitUntil(() => { return _lateraCannonInPosition; });

        RoteatingGun_CS _roteatingGun = _lateralGun.GetComponent<RoteatingGun_CS>();

        // Three volleys. The cannon aims at 150, 157 and 164 degrees for volleys 0, 1 and 2.
        _lateralGun_cycles = 0; _lateralGun_cycles = 0;

        while (_lateralGun_cycles < 3)
        {
            _lateraCannonInPosition = false;
            _lateralCannon.DORotate(new Vector3(0, 0, 150 + _lateralGun_cycles * 7), .3f).OnComplete(delegate { _lateraCannonInPosition = true; });
            yield return new WaitUntil(() => { return _lateraCannonInPosition; });

            // SetBullet runs for each bullet the lateral gun spawns and files it under the current
            // volley.
            _lateralGun.Fire(SetBullet);
            _roteatingGun.Fire();

            yield return new WaitWhile(() => { return _lateralGun.Shooting; });
            _lateralGun_cycles++;
        }

        // A fixed 10 s pause before the next attack is scheduled. ExplodeBullets runs as its own
        // coroutine.
        yield return new WaitForSeconds(10);

        attacking = false;
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }
    void SetBullet(EnemyBullet_CS b)
    {
        SoundManager_cs.Instance.BigShot();
        // Parenting to the container lets ExplodeBullets rotate the volley as a group. Zeroing the
        // velocity leaves the bullet's motion to the tween below.
        b.transform.SetParent(_lateralBulletsContainer);
        b.GetComponent<FragShot_eBullet_CS>().ForceExplodeOutScreen(true);
        _laterGunBullets[_lateralGun_cycles].Add(b);
        b.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

        LateralGunBullet lateralBullet = new LateralGunBullet(b, _lateralGun_cycles);
        _a3_lateralGunBulletsDic.Add(b, lateralBullet);

        // Relative local move of (volley + 1) / 3 units along the bullet's facing over 1 s. Volley
        // 0 moves 1/3 unit, volley 1 moves 2/3, and volley 2 moves 1 unit, which spreads the
        // volleys into rings.
        b.transform.DOLocalMove(b.transform.right * (_lateralGun_cycles + 1) / 3,1).SetRelative().OnComplete(delegate
        {
            _bulletsOnPosition[_a3_lateralGunBulletsDic[b].cycle]++;
            CheckIfExplode(_a3_lateralGunBulletsDic[b].cycle);
        });
    }
    void CheckIfExplode(int cycle)
    {
        // Triggers when six bullets of this volley have reached their offset.
        if (_bulletsOnPosition[cycle] >= 6)
        {
            StartCoroutine("ExplodeBullets", cycle);
        }
    }
    IEnumerator ExplodeBullets(int cycle)
    {
        List<MachineGun_eWeapon_CS> machineguns = new List<MachineGun_eWeapon_CS>();
        // Spawns a fragment machine gun at each bullet of this volley that still exists, matching
        // its position and rotation, and fires it.
        foreach (EnemyBullet_CS b in _laterGunBullets[cycle])
        {
            if (b != null)
            {
                MachineGun_eWeapon_CS machine = Instantiate(_lateralGun_defragMachine, _lateralBulletsContainer);
                machine.transform.position = b.transform.position;
                machine.transform.rotation = b.transform.rotation;
                machineguns.Add(machine);
                machine.Fire(null);
                SoundManager_cs.Instance.ShadowGatlingStart();
            }
        }

        // Only the last volley's explosion runs this cleanup. It spins the container 90 degrees
        // every 3 s until the last spawned machine gun stops shooting, then resets the rotation
        // for the next run.
        if (cycle == 2)
        {
            _lateralBulletsContainer.DOLocalRotate(new Vector3(0, 0, 90), 3).SetLoops(-1, LoopType.Incremental).SetRelative().SetEase(Ease.Linear);

            yield return new WaitWhile(() => { return machineguns[machineguns.Count - 1].Shooting; });
            SoundManager_cs.Instance.ShadowGatlingStop();
            _lateralBulletsContainer.DOKill();
            _lateralBulletsContainer.localRotation = Quaternion.identity;

            // Releases bullets from the outermost volley inward, 0.01 s apart, each flying along
            // its facing at 8 units per second.
            for (int i = 2; i >= 0; i--)
            {
                foreach (EnemyBullet_CS b in _laterGunBullets[i])
                {
                    b.transform.DOKill();
                    b.transform.SetParent(null);
                    b.GetComponent<FragShot_eBullet_CS>().GetComponent<Rigidbody2D>().velocity = b.transform.right * 8;
                }
                yield return new WaitForSeconds(.01f);
            }

            yield return new WaitForSeconds(.5f);

            // After 0.5 s, every released bullet still active explodes at once.
            foreach (LateralGunBullet item in _a3_lateralGunBulletsDic.Values)
            {
                if(item.bullet.gameObject.activeSelf)
                {
                    item.bullet.GetComponent<FragShot_eBullet_CS>().ExplodeDelayed(0);
                }
            }
            // Resets the counters and lists and destroys the spawned machine guns, so the next run
            // starts empty.
            for (int i = 0; i < 3; i++)
            {
                _bulletsOnPosition[i] = 0;
                _laterGunBullets[i].Clear();
            }

            foreach (Base_eWeapon_CS item in _lateralBulletsContainer.GetComponentsInChildren<MachineGun_eWeapon_CS>())
            {
                Destroy(item.gameObject);
            }
            machineguns.Clear();
        }
    }
    #endregion

    #region ATTACK4
    void a4_SkullMachineGunArc()
    {
        StartCoroutine("a4_SkullMachineGunArcRoutine");
    }
    IEnumerator a4_SkullMachineGunArcRoutine()
    {
        _lateralCannopnSleeping = false;

        RandomOnScreen_Wraith_CS rand = GetComponent<RandomOnScreen_Wraith_CS>();
        rand.Move();

        // The skull rises 0.5 units over 1 s, and the wait lets it open before firing.
        SkullOpen();
        yield return new WaitForSeconds(1);

        Wraith_RoteatingGun_CS _roteatingGun = _frontMachinegun.GetComponent<Wraith_RoteatingGun_CS>();
        _roteatingGun.Fire();

        StartCoroutine("GunRoutine");
        StartCoroutine("CannonLookPlayer");
        // Front machine-gun bursts with 0.4 s gaps repeat for as long as the rotating gun reports
        // that it is shooting. When it stops, the helper coroutines are stopped by name.
        while (_roteatingGun.Shooting)
        {
            _frontMachinegun.Fire(null);
            SoundManager_cs.Instance.ShadowGatlingStart();
            yield return new WaitWhile(() => { return _frontMachinegun.Shooting; });
            SoundManager_cs.Instance.ShadowGatlingStop();
            yield return new WaitForSeconds(0.4f);
        }
        rand.Stop();
        StopCoroutine("GunRoutine");
        StopCoroutine("CannonLookPlayer");

        SkullClose();
        yield return new WaitForSeconds(1f);

        attacking = false;
        _lateralCannopnSleeping = true;

        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }
    /// <summary>
    /// Every 2 to 3 s, a coin flip fires either the single gun with a big-shot sound or a
    /// machine-gun burst. For a burst, the handler stops the gatling sound when the burst ends and
    /// is detached after the wait.
    /// </summary>
    IEnumerator GunRoutine()
    {
        while (true)
        {
            if (Random.value < .5f)
            {
                SoundManager_cs.Instance.BigShot();
                _gun2.Fire(null);
            }
            else
            {
                SoundManager_cs.Instance.ShadowGatlingStart();
                _a1_machinegun.Fire(null);
                _a1_machinegun.OnStopShooting += OnMachineGunStopShooting;
            }
            yield return new WaitForSeconds(Random.Range(2f, 3f));

            _a1_machinegun.OnStopShooting -= OnMachineGunStopShooting;
        }
    }

    private void OnMachineGunStopShooting()
    {
        SoundManager_cs.Instance.ShadowGatlingStop();
    }

    /// <summary>
    /// Each frame, turns the lateral cannon partway toward the nearest player. The lerp between
    /// direction vectors with a deltaTime factor makes the turn gradual.
    /// </summary>
    IEnumerator CannonLookPlayer()
    {
        while (true)
        {
            Player_CS targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
            _lateralCannon.transform.right = Vector2.Lerp(_lateralCannon.right, (targetPlayer.transform.position - _lateralCannon.position),Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }
    }
    void SkullOpen()
    {
        SoundManager_cs.Instance.WraithSkullOpening();
        _skull.DOLocalMove(_skullStartPosition + Vector3.up * 0.5f, 1);
    }
    void SkullClose()
    {
        SoundManager_cs.Instance.WraithSkullOpening();
        _skull.DOLocalMove(_skullStartPosition, 1);
    }
    #endregion

    #region ATTACK5
    void Radar()
    {
        StartCoroutine("RadarRoutine");
    }
    IEnumerator RadarRoutine()
    {
        // Local flag captured by the tween callback and polled by WaitUntil.
        bool inPosition = false;

        transform.DOMove(Vector3.zero, 4).SetSpeedBased().OnComplete(delegate
        {
            inPosition = true;
        });

        yield return new WaitUntil(() => { return inPosition; });

        // A fresh container under the spawn point holds this run's bullets and is destroyed when
        // they have all left it.
        Transform _radarContainer = new GameObject("RadarContainer").transform;
        _radarContainer.SetParent(_radarSPawn);
        _radarContainer.localPosition = Vector3.zero;

        _electroCHarge.gameObject.SetActive(true);

        // Two passes of 60 steps, one FixedUpdate per step. Steps 0–7, 20–28 and 41–49 spawn
        // nothing, which leaves three gaps. That is 26 skipped steps, so 34 steps each spawn one
        // bullet of each type.
        for (int i = 0; i < 2; i++)
        {
            List<EnemyBullet_CS> _bullets1 = new List<EnemyBullet_CS>();
            List<EnemyBullet_CS> _bullets2 = new List<EnemyBullet_CS>();

            for (int j = 0; j < 60; j++)
            {
                if ((j >= 0 && j <= 7) || (j >= 20 && j <= 28) || (j >= 41 && j <= 49))
                {
                    yield return new WaitForFixedUpdate();
                    continue;
                }
                EnemyBullet_CS r1 = Instantiate(_radarBullet1);
                r1.transform.SetParent(_radarContainer);
                r1.transform.localPosition = Vector3.zero;
                // Step j faces 6·j degrees, so the 60 steps sweep a full circle. The offset
                // PingPong(j/30, 10) stays below 10 and so equals j/30: j = 30 places the bullet 1
                // unit out.
                r1.transform.localRotation = Quaternion.Euler(0, 0, 6 * j);
                r1.transform.localPosition = r1.transform.right * Mathf.PingPong(j / 30f, 10);
                r1.Shoot();

                EnemyBullet_CS r2 = Instantiate(_radarBullet2);
                r2.transform.SetParent(_radarContainer);
                r2.transform.localPosition = Vector3.zero;
                r2.transform.localRotation = Quaternion.Euler(0, 0, 6 * j);
                // Uses r1's facing, which matches r2's because both got the same rotation.
                r2.transform.localPosition = r1.transform.right * Mathf.PingPong(j / 30f, 10);
                r2.Shoot();

                _bullets1.Add(r1);
                _bullets2.Add(r2);

                yield return new WaitForFixedUpdate();
            }

            // Spins the container 20 degrees every 1.2 s, without end.
            _radarContainer.DORotate(new Vector3(0, 0, 20), 1.2f).SetRelative().SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            foreach (EnemyBullet_CS _r1 in _bullets1)
            {
                // Each bullet moves out 10 units along its facing at 4 units per second, then
                // makes five 1.5 s yoyo legs toward the center. An odd count ends at the center,
                // and RadarExplode then launches it.
                _r1.transform.DOLocalMove(_r1.transform.right * 10, 4).SetSpeedBased().OnComplete(delegate 
                {
                    _r1.transform.DOLocalMove(Vector3.zero, 1.5f).SetLoops(5, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        RadarExplode(_r1);
                    });
                });
                
            }
            foreach (EnemyBullet_CS _r2 in _bullets2)
            {
                // The second ring does the same after a 0.1 s delay, trailing the first.
                _r2.transform.DOLocalMove(_r2.transform.right * 10, 4).SetSpeedBased().SetDelay(.1f).OnComplete(delegate
                {
                    _r2.transform.DOLocalMove(Vector3.zero, 1.5f).SetLoops(5, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        RadarExplode(_r2);
                    });
                });
            }
            yield return new WaitForSeconds(0.02f);
        }

        // RadarExplode unparents each bullet, so an empty container means every bullet has been
        // launched.
        yield return new WaitWhile(() => 
        {
            return _radarContainer.childCount > 0;
        });

        Destroy(_radarContainer.gameObject);
        attacking = false;

        _electroCHarge.gameObject.SetActive(false);

        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }
    /// <summary>
    /// Kills the bullet's tweens and unparents it so physics takes over, then fires it along its
    /// facing at 10 units per second.
    /// </summary>
    void RadarExplode(EnemyBullet_CS b)
    {
        b.transform.DOKill();
        b.transform.SetParent(null);
        Rigidbody2D body = b.GetComponent<Rigidbody2D>();
        body.isKinematic = false;
        b.SetVelocity(b.transform.right * 10f);
    }
    #endregion

    #region ORBITAL
    void OrbitalLaser()
    {
        StartCoroutine("OrbitalLaserRoutine");
    }
    IEnumerator OrbitalLaserRoutine()
    {
        // Viewport y 1.2 is above the top of the screen, and z 10 is the depth from the camera.
        Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(0, 1.2f, 10));

        Player_CS player = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
 
        // Aims within ±2 units of the nearest player's x, clamped to the screen bounds.
        float xPos = Mathf.Clamp(player.transform.position.x + Random.Range(-2f, 2f), LevelManager_CS.Instance.MinScreenPosition.x, LevelManager_CS.Instance.MaxScreenPosition.x);
        pos = new Vector3(xPos, pos.y, pos.z);
        _orbitalLaserGun.transform.position = pos;
        _orbitalIndicator.transform.position = pos;

        // The indicator shows the strike point 1.3 s before firing and stays on for 1.2 s after.
        _orbitalIndicator.SetActive(true);

        yield return new WaitForSeconds(1.3f);

        _orbitalLaserGun.Fire(null);
        
        yield return new WaitForSeconds(1.2f);
        _orbitalIndicator.SetActive(false);

        yield return new WaitUntil(() => { return _orbitalLaserGun.Shooting; });
    }
    #endregion

    #region A6
    void Attack6_Mix()
    {
        StartCoroutine("Attack6_MixRoutine");
    }

    IEnumerator Attack6_MixRoutine()
    {
        _attack6 = true;

        bool inPosition = false;
        // Speed-based move to 85% of the right screen bound at y 0, at 2 units per second.
        transform.DOMove(new Vector3(LevelManager_CS.Instance.MaxScreenPosition.x * 0.85f, 0), 2).SetSpeedBased().OnComplete(delegate 
        {
            inPosition = true;
        });
        yield return new WaitUntil(() => 
        { return inPosition; });

        SkullOpen();
        yield return new WaitForSeconds(1);

        // A 6 s relative slide 4 units left while the two frag guns fire 4 s apart.
        transform.DOMoveX(-4, 6).SetRelative();
        SoundManager_cs.Instance.BigShot();
        _a6_gun_fragshot1.Fire(Set_a6_fragBullet);
        yield return new WaitForSeconds(4);
        SoundManager_cs.Instance.BigShot();
        _a6_gun_fragshot2.Fire(Set_a6_fragBullet);
        yield return new WaitForSeconds(5);

        // For the middle phase, Update follows the player's height while the sinusoid fire and
        // skull dashes run.
        targetingPlayer = true;

        StartCoroutine("SinusoideFire");
        StartCoroutine("SkullAttack");
        SkullClose();

        // After 7 s the boss slides back right, and 2 s later the helpers stop. SkullAttack's two
        // 4 s dashes take about 8 s of those 9.
        yield return new WaitForSeconds(7);

        transform.DOMoveX(4, 6).SetRelative();

        yield return new WaitForSeconds(2);
        StopCoroutine("SinusoideFire");
        StopCoroutine("SkullAttack");
        targetingPlayer = false;

        SkullClose();
        yield return new WaitForSeconds(1);

        // A closing pair of frag shots, 4 s apart, then 3 s before the attack ends.
        SoundManager_cs.Instance.BigShot();
        _a6_gun_fragshot1.Fire(Set_a6_fragBullet);
        yield return new WaitForSeconds(4);
        SoundManager_cs.Instance.BigShot();
        _a6_gun_fragshot2.Fire(Set_a6_fragBullet);
        yield return new WaitForSeconds(3);

        _attack6 = false;

        attacking = false;
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }

    /// <summary>
    /// Repeating 3 s cycle: 0.8 s of sinusoid fire with the flamethrower sound, then 2.2 s of
    /// silence.
    /// </summary>
    IEnumerator SinusoideFire()
    {
        while (true)
        {
            SoundManager_cs.Instance.StartFlamethrowerBoss();
            _machinegunSinusoide.Fire(SetSin);
            yield return new WaitForSeconds(0.8f);
            SoundManager_cs.Instance.StopFlamethrowerBoss();
            yield return new WaitForSeconds(2.2f);
        }
    }
    /// <summary>
    /// Twice, 4 s apart: the skull dashes in 0.5 s to 1 unit inside the left screen bound, with its
    /// height jittered by up to ±1. It then returns to its rest position over 2 s, with the
    /// animator flag on for the whole sequence.
    /// </summary>
    IEnumerator SkullAttack()
    {
        _skull.GetComponentInChildren<Animator>().SetBool("Animate", true);
        for (int i = 0; i < 2; i++)
        {
            _skull.DOMove(new Vector3(LevelManager_CS.Instance.MinScreenPosition.x + 1, _skull.position.y + Random.Range(-1f, 1f), 0), .5f).OnComplete(delegate
            {
                _skull.DOLocalMove(_skullPosition, 2);
            });
            yield return new WaitForSeconds(4);
        }
        _skull.GetComponentInChildren<Animator>().SetBool("Animate", false);
    }

    void Attack6Update()
    {
        if (!_attack6)
        {
            return;
        }
        if (targetPlayer == null)
        {
            return;
        }

        // The front cannon turns toward the player, and its z angle is clamped to 140–220 degrees,
        // roughly facing left. The lateral cannon follows at one fifth of the rate.
        _frontCannon.transform.right = Vector2.Lerp(_frontCannon.right, (targetPlayer.transform.position - _frontCannon.position), Time.deltaTime);
        _frontCannon.transform.rotation = Quaternion.Euler(0, 0, Mathf.Clamp(_frontCannon.transform.eulerAngles.z, 140, 220));

        _lateralCannon.transform.right = Vector2.Lerp(_lateralCannon.right, (targetPlayer.transform.position - _lateralCannon.transform.position), Time.deltaTime * 0.2f);
    }

    /// <summary>
    /// Each frag shot clears its rotation when it explodes. The bullet reported through
    /// OnLastBullet also gets OnExplode, which spawns a new bullet where it bursts.
    /// </summary>
    void Set_a6_fragBullet(EnemyBullet_CS b)
    {
        b.GetComponent<FragShot_eBullet_CS>().OnLastBullet += OnLastBullet1;
        b.GetComponent<FragShot_eBullet_CS>().OnExplode += OnExplode1;
    }

    private void OnExplode1(EnemyBullet_CS b)
    {
        b.transform.rotation = Quaternion.identity;
    }

    private void OnLastBullet1(EnemyBullet_CS b)
    {
        b.GetComponent<FragShot_eBullet_CS>().OnExplode += OnExplode;
    }

    /// <summary>
    /// Maps each bullet spawned by OnExplode to its own container transform. The container carries
    /// the bullet and its fragments together.
    /// </summary>
    Dictionary<EnemyBullet_CS, Transform> _newBulletsContainer = new Dictionary<EnemyBullet_CS, Transform>();
    private void OnExplode(EnemyBullet_CS b)
    {
        // The new bullet is destroyed 10 s after spawning. Its container starts at the same point
        // and is stored by bullet for later lookup.
        EnemyBullet_CS newBullet = Instantiate(_a6_newBullet, b.transform.position, b.transform.rotation);
        Destroy(newBullet.gameObject, 10);

        Transform _container = new GameObject("Container").transform;
        _container.transform.position = newBullet.transform.position;
        _newBulletsContainer.Add(newBullet, _container);

        newBullet.transform.SetParent(_container);
        StartCoroutine(ShootNewBullet(newBullet));
    }
    /// <summary>
    /// After 0.5 s the container moves 5 units along the bullet's facing and back over two 1 s yoyo
    /// legs. At the same time the bullet fires, and OnSpawnNewBullet parents its fragments into
    /// that container. After 10 s the children are detached and the container is destroyed.
    /// </summary>
    IEnumerator ShootNewBullet(EnemyBullet_CS newBullet)
    {
        yield return new WaitForSeconds(0.5f);
        _newBulletsContainer[newBullet].DOMove(newBullet.transform.right * 5f, 1).SetRelative().SetLoops(2, LoopType.Yoyo);
        newBullet.Shoot();
        newBullet.GetComponent<FragShot_eBullet_CS>().OnSpawnBullet += OnSpawnNewBullet;
        yield return new WaitForSeconds(10f);

        _newBulletsContainer[newBullet].transform.DetachChildren();
        Destroy(_newBulletsContainer[newBullet].gameObject);
    }
    private void OnSpawnNewBullet(EnemyBullet_CS parent, EnemyBullet_CS b)
    {
        b.transform.SetParent(_newBulletsContainer[parent]);
    }

    /// <summary>
    /// Passes the current Time.time and 10 to each sinusoid bullet as it is fired.
    /// </summary>
    void SetSin(EnemyBullet_CS b)
    {
        b.GetComponent<Sinusoide_eBullet_CS>().Set(Time.time, 10f);
    }
    #endregion
    #endregion

    /// <summary>
    /// Picks the next drift target uniformly within the band computed in Start.
    /// </summary>
    public void NewRandomPos()
    {
        nextPos = new Vector3(Random.Range(minimumMovement.x, maximumMovement.x), Random.Range(minimumMovement.y, maximumMovement.y), 0);
    }
}
