/*
 * Drives a boss that switches between drifting idly and running one of six scripted attack
 * coroutines. Start schedules NewRandomPos every 1.4 seconds and the first AttackRoulette. Update
 * glides toward the chosen position while no attack runs. AttackRoulette picks an attack, sets
 * attacking and calls that attack's starter. Each attack routine ends by clearing attacking and
 * its own flag, then invoking AttackRoulette again after 1.5 to 4 seconds, which keeps the cycle
 * going. Fields carry the state the routines share: attacking, targetingPlayer, targetPlayer, the
 * attack history, and the wall-laser values that bullet callbacks read.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


/// <summary>
/// Subclass of Boss_CS; InitBoss, _invincible and the base OnDestroy used below come from it.
/// </summary>
public class Warlock_CS : Boss_CS {

    [SerializeField]
    MachineGun_eWeapon_CS _machineGun1;
    [SerializeField]
    ShotgunNWay_eWeapon_CS _shotgun5Way;

    [SerializeField]
    Gun_eWeapon_CS _gunLaser;
    [SerializeField]
    Gun_eWeapon_CS _gunSnow;

    [SerializeField]
    ShotgunNWay_eWeapon_CS _shootGunWhileWall;

    [SerializeField]
    Transform _cannon;

    [SerializeField]
    Transform _center;

    [SerializeField]
    Transform _chainSpawnPoint;
    [SerializeField]
    EnemyBullet_CS _chainBullet;
    [SerializeField]
    Sprite[] _chainSprites;

    [SerializeField]
    Transform _theTrapSpawn;
    [SerializeField]
    EnemyBullet_CS _theTrapBullet1;
    [SerializeField]
    EnemyBullet_CS _theTrapBullet2;
    [SerializeField]
    EnemyBullet_CS _theTrapBullet3;

    /// <summary>
    /// Parent for wall-laser bullets. Start detaches it from the boss, so these bullets stay put
    /// while the boss moves and are not destroyed with it.
    /// </summary>
    [SerializeField]
    Transform _laserBulletsContainer;

    Animator _animator;
    /// <summary>
    /// Slots in one trap ring, spaced 4.5 degrees apart; with door 1 the loop fires slots 1 to 78.
    /// </summary>
    const int TRAP_BULLETS = 80;

	/// <summary>
	/// Attack indices 0 to 5, matching the dispatch switch in AttackRoulette.
	/// </summary>
	int attackNumber = 6;
    float chargeSpeed  = 20;
	float timeBetweenShots = 0.5f;
	/// <summary>
	/// Target of the idle SmoothDamp; it also supplies x while targetingPlayer tracks a player's
	/// height.
	/// </summary>
	Vector3 nextPos;
	Vector3 speed;
    Rigidbody2D body;

    /// <summary>
    /// Playfield bounds, inset from the screen edges in Start; charge wrapping, random positions
    /// and height clamping all use them.
    /// </summary>
    Vector3 minimumMovement;
    Vector3 maximumMovement;

    /// <summary>
    /// True from AttackRoulette until the running attack routine finishes; Update skips idle
    /// drifting while it is set, and Attack6Machinegun loops on it.
    /// </summary>
    bool attacking;
    bool attackCharge;
    /// <summary>
    /// Playable height (max y minus min y); each charge wrap shifts the boss by 35 percent of it.
    /// </summary>
    float areaSize;

    int chargesDone;

    bool targetingPlayer;
    Player_CS targetPlayer;
    float _checkplayerTime;
    int selectedAttack;
    /// <summary>
    /// The last two attack indices, newest first, so AttackRoulette avoids picking the same one a
    /// third time.
    /// </summary>
    int[] latestAttacks;

    bool _attackMachineGun;
    bool _attackWallLaser;
    /// <summary>
    /// Set by AttackWallLAserRoutine before each _gunLaser.Fire; SetWallBullet reads it, together
    /// with _currentWallAngle, to place and time that bullet.
    /// </summary>
    int _currentBullet;
    float _currentWallAngle;
    bool _attackSnowFrag;
    bool _chainHelicopter;
    bool _theTrap;

    // Use this for initialization
    void Start () {

        // Detaching keeps wall bullets parented here from following the boss transform.
        _laserBulletsContainer.SetParent(null);

        _animator = GetComponentInChildren<Animator>();

        InitBoss();

        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1f, 0.7f, 0); // Arbitrary values.
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1f, 0.9f, 0); // Arbitrary values.

        body = GetComponent<Rigidbody2D>();

        areaSize = maximumMovement.y - minimumMovement.y;

        // NewRandomPos keeps running during attacks too, so a fresh target is ready when an attack
        // ends.
        InvokeRepeating("NewRandomPos", 0.0f, 1.4f);
        Invoke("AttackRoulette",1.5f);

        // Both entries start at -1, which matches no attack index, so the first pick is
        // unrestricted.
        latestAttacks = new int[2];
        latestAttacks[0] = -1;
        latestAttacks[1] = -1;

        CustomAnalytics_CS.Instance.BossReached("Warlock");
    }

    // Update is called once per frame
    void Update () {
        // While an attack runs, its routine owns movement and this idle drift pauses.
        if (!attacking) {

            transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1f);

            // Refreshes targetPlayer when the timer has dropped under 0.5 or the target is gone;
            // the timer is reset to 0.5 and then reduced by frame time below.
            if (_checkplayerTime < 0.5f || targetPlayer == null)
            {
                _checkplayerTime = 0.5f;
                targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
            }
            // Eases the cannon back toward 180 degrees at a rate scaled by frame time.
            _cannon.rotation = Quaternion.Euler(0f,0f, Mathf.LerpAngle(_cannon.rotation.eulerAngles.z, 180f, Time.deltaTime));
            _checkplayerTime -= Time.deltaTime;

        }
        else {

        }

        // During the machine-gun and chain attacks the boss follows the target player's height,
        // kept 1 unit inside the bounds, while x still comes from nextPos.
        if (targetingPlayer && targetPlayer != null)
        {
            var y = Mathf.Clamp(targetPlayer.transform.position.y, minimumMovement.y + 1f, maximumMovement.y - 1f);
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(nextPos.x, y, transform.position.z), ref speed, 1f);
        }
    }

    public void AttackRoulette() {

        // Starting any attack ends invincibility.
        if (_invincible)
        {
            _invincible = false;
        }

        selectedAttack = UnityEngine.Random.Range(0,attackNumber);
        var nearestPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);

        // No attacks 3 times in a row, avoided duplicated code by using an int array and being flexible with the numbers to look for.
        while (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1]) {
            selectedAttack++;
            if (selectedAttack >= attackNumber) {
                selectedAttack = 0;
            }
        }

        // When the nearest player is level with or right of the boss, indices 0 to 3 are remapped
        // to 0, 2, 3 and 5, each with one fallback if the mapped attack was just used; 4 and 5
        // pass through unchanged. Example: a roll of 1 with 2 in the history becomes 3.
        if (nearestPlayer.transform.position.x >= transform.position.x)
        {
            int i = UnityEngine.Random.Range(0, 4);
            switch (selectedAttack)
            {
                case 0:
                    selectedAttack = 0;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                        selectedAttack = 2;
                    break;
                case 1:
                    selectedAttack = 2;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                        selectedAttack = 3;
                    break;
                case 2:
                    selectedAttack = 3;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                        selectedAttack = 5;
                    break;
                case 3:
                    selectedAttack = 5;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                        selectedAttack = 0;
                    break;
            }
        }

		attacking = true;

        // The history shifts after remapping, so it records the attack that actually runs.
        latestAttacks[1] = latestAttacks[0];
        latestAttacks[0] = selectedAttack;

        switch(selectedAttack) {
            case 0: AttackCharge(); break;
            case 1: AttackMachineGun();break;
            case 2: AttackWallLaser(); break;
            case 3: AttackSnowFrag(); break;
            case 4: ChainHelicopter(); break;
            case 5: TheTrap(); break;
            default: Debug.LogError(selectedAttack + " isnt an attack");break;
        }
        
    }


    public void AttackCharge()
    {
        // Every starter uses the same guard: calling it while its routine is still running does
        // nothing.
        if (!attackCharge)
        {
            StartCoroutine("AttackChargeRoutine");
        }
        
    }


    IEnumerator AttackChargeRoutine() {
        attackCharge = true;
        // Charges left at chargeSpeed; physics moves the boss until it leaves the screen.
        body.velocity = new Vector3(-chargeSpeed, 0, 0);
        SoundManager_cs.Instance.BossChargeShort();
        transform.DORotate(new Vector3(0, 0, -30f), 1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuint);
        SoundManager_cs.Instance.WarlockScream();

        while (chargesDone < 7) {
            // Once 4 units past the left bound, the boss reappears 4 units past the right bound,
            // 35 percent of the area higher. If that overshoots the top, the remainder wraps up
            // from the bottom: with areaSize 8 the shift is 2.8, so from 1 unit below the top the
            // boss lands 1.8 above the bottom.
            if (transform.position.x < minimumMovement.x - 4f) {
                if (transform.position.y + areaSize * 0.35f < maximumMovement.y)
                {
                    transform.position = new Vector3(maximumMovement.x + 4f, transform.position.y + areaSize * 0.35f, transform.position.z);
                }
                else
                {
                    transform.position = new Vector3(maximumMovement.x + 4f, minimumMovement.y + (areaSize * 0.35f - (maximumMovement.y - transform.position.y)), transform.position.z);
                }
                // Seven passes in all. Each wrap adds 2.5 to the leftward speed, so the passes run
                // at 20, 22.5 and so on up to 35, and the charge sound plays only for passes still
                // to come.
                chargesDone++;
                if (chargesDone < 7)
                {
                    SoundManager_cs.Instance.BossChargeShort();
                }
                body.velocity = new Vector3(-chargeSpeed - chargesDone * 2.5f, 0, 0);
            }
            yield return new WaitForEndOfFrame();
        }
        // The boss is left just past the right edge; Update's idle drift brings it back once
        // attacking clears.
        chargesDone = 0;
        attackCharge = false;
        body.velocity = Vector2.zero;

        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));
    }

    public void NewRandomPos() {

        // During the machine-gun attack, x stays near the middle while firing and moves right
        // between bursts. Integer Random.Range excludes its upper bound, so x is -2 to 2 while
        // shooting or 5 to 7 otherwise.
        if (_attackMachineGun)
        {
            if (_machineGun1.Shooting)
            {
                nextPos = new Vector3(UnityEngine.Random.Range(-2, 3), UnityEngine.Random.Range(minimumMovement.y + 1f, maximumMovement.y - 1f), transform.position.z);
            }
            else {
                nextPos = new Vector3(UnityEngine.Random.Range(5, 8), UnityEngine.Random.Range(minimumMovement.y + 1f, maximumMovement.y - 1f), transform.position.z);
            }
        }
        else {
            // Outside that attack, x ranges from 15 percent of the right bound up to the bound,
            // and y covers the full playable height.
            nextPos = new Vector3(UnityEngine.Random.Range(maximumMovement.x*0.15f, maximumMovement.x), UnityEngine.Random.Range(minimumMovement.y, maximumMovement.y), transform.position.z);
        }
    }


    void AttackMachineGun()
    {
        if (!_attackMachineGun)
        {
            StartCoroutine("MachineGunRoutine");
        }
    }


    IEnumerator MachineGunRoutine() {

        _attackMachineGun = true;

        // Locks onto the nearest player so Update tracks that player's height for the whole
        // attack.
        targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(this.transform.position);
        targetingPlayer = true;


        // The rotating gun is enabled only for this attack and switched off at the end.
        RoteatingGunMaxAngle_CS _rotGun = _machineGun1.GetComponent<RoteatingGunMaxAngle_CS>();

        _rotGun.Activate(true);

        // Two rounds, each with: a gatling burst until the gun stops shooting, a reposition, a 0.3
        // to 0.6 second pause, four shotgun blasts 0.35 seconds apart, then a 0.8 to 1.2 second
        // pause.
        for (int i = 0; i < 2; i++)

        {
            _machineGun1.Fire();

            SoundManager_cs.Instance.ShadowGatlingStart();
            yield return new WaitWhile(() => _machineGun1.Shooting);
            SoundManager_cs.Instance.ShadowGatlingStop();

            // Called directly so the move right begins as soon as the burst ends, now that
            // Shooting is false.
            NewRandomPos();
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.6f));

            for (int j =0; j < 4; j ++) {
                SoundManager_cs.Instance.BigShot();
                _shotgun5Way.Fire();
                yield return new WaitForSeconds(0.35f);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.8f, 1.2f));
        }
        _attackMachineGun = false;
        attacking = false;
        targetingPlayer = false;
        _rotGun.Activate(false);
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));

    }

    void AttackWallLaser() {
        if (!_attackWallLaser) {
            StartCoroutine("AttackWallLAserRoutine");
        }
    }

    IEnumerator AttackWallLAserRoutine() {

        _attackWallLaser = true;
        attacking = true;

        _animator.SetBool("Helicopter", true);

        // Runs alongside the whole wall attack and loops forever, so it is stopped by name at the
        // end.
        StartCoroutine("ChainFragInSafeZone");

        bool moveCompleted = false;

        // Moves to the right bound at height 0.5 over 2 seconds, then aims the cannon at 180
        // degrees; each tween's OnComplete sets moveCompleted to release the wait.
        transform.DOMove(new Vector3(maximumMovement.x, 0.5f, 0), 2f, false).OnComplete(() => { moveCompleted = true; });
        yield return new WaitUntil(() => moveCompleted);
        moveCompleted = false;
        _cannon.DORotate(new Vector3(0f, 0f, 180f), 0.5f).OnComplete(() => { moveCompleted = true; });

        yield return new WaitUntil(() => moveCompleted);

        // Each volley fires six bullets, counting _currentBullet down from 5 to 0, one every
        // timeBetweenShots.
        _currentBullet = 5;
        while (_currentBullet >= 0) {
            _currentWallAngle = 0f;
            _gunLaser.Fire(SetWallBullet);
            yield return new WaitForSeconds(timeBetweenShots);
            _currentBullet -= 1;
        }

        // Between walls the cannon swings to 190, 170 and back to 180, each step paired with a
        // short shotgun burst and a 1.5 second pause.
        StartCoroutine(ShootGunWhileLaserWall(3,0.3f));
        _cannon.DORotate(new Vector3(0f, 0f, 190f), 0.5f);
        yield return new WaitForSeconds(1.5f);

        _currentBullet = 5;
        while (_currentBullet >= 0) {
            _currentWallAngle = 45f;
            _gunLaser.Fire(SetWallBullet);
            yield return new WaitForSeconds(timeBetweenShots);
            _currentBullet -= 1;
        }

        StartCoroutine(ShootGunWhileLaserWall(2, 0.2f));
        _cannon.DORotate(new Vector3(0f, 0f, 170f), 0.5f);
        yield return new WaitForSeconds(1.5f);

        _currentBullet = 5;
        while (_currentBullet >= 0) {
            _currentWallAngle = -45f;
            _gunLaser.Fire(SetWallBullet);
            yield return new WaitForSeconds(timeBetweenShots);
            _currentBullet -= 1;
        }

        StartCoroutine(ShootGunWhileLaserWall(2, 0.2f));
        _cannon.DORotate(new Vector3(0f, 0f, 180f), 0.5f);
        yield return new WaitForSeconds(1.5f);

        _currentBullet = 5;
        while (_currentBullet >= 0) {
            // Odd counts tilt 45 degrees and even counts -45, so the last wall alternates: 5 gives
            // 45, 4 gives -45.
            _currentWallAngle = (_currentBullet % 2 == 0) ? -45 : 45;
            _gunLaser.Fire(SetWallBullet);
            yield return new WaitForSeconds(timeBetweenShots);
            _currentBullet -= 1;
        }

        StartCoroutine(ShootGunWhileLaserWall(4, 0.2f));
        _attackWallLaser = false;
        attacking = false;
        StopCoroutine("ShootGunWhileLaserWall");

        _animator.SetBool("Helicopter", false);

        StopCoroutine("ChainFragInSafeZone");

        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));

    }

    /// <summary>
    /// The bullet with count k travels k*3.5+0.7 units along the cannon over k*0.5 seconds. Each
    /// later bullet leaves 0.5 seconds after the one before, so all six finish together. Bullet 5
    /// leaves at time 0 and moves 18.2 units over 2.5 seconds; bullet 0 leaves at 2.5 seconds and
    /// moves 0.7 units at once. The result is a wall with bullets 3.5 units apart.
    /// </summary>
    void SetWallBullet(EnemyBullet_CS bullet) {
        bullet.transform.SetParent(_laserBulletsContainer);
        // Points the bullet along up rotated by _currentWallAngle: 0 is vertical and ±45 is
        // diagonal.
        bullet.transform.right = Quaternion.Euler(0f, 0f, _currentWallAngle) * Vector2.up;
        bullet.transform.DOMove(
            _cannon.transform.right * (_currentBullet * 3.5f +0.7f),
            timeBetweenShots * _currentBullet
        ).SetRelative().SetEase(Ease.OutCubic).OnComplete(() => {
            // On arrival the bullet becomes a frag that explodes 0.5 seconds later even off
            // screen. It gets OnFragExplosion and SetLaser attached to its events and is disabled
            // by DestroyFragLaser after 2 seconds.
            var frag = bullet.GetComponent<FragShot_eBullet_CS>();
            frag.ForceExplodeOutScreen(true);
            frag.ExplodeDelayed(0.5f);
            frag.OnExplode += OnFragExplosion;
            frag.OnSpawnBullet += SetLaser;
            StartCoroutine(DestroyFragLaser(frag));
        });
    }

    /// <summary>
    /// Each physics step, any living player within 3 units of the boss's x gives a 25 percent
    /// chance of a chain frag with factor 10. Player 2 counts only when active. Both players share
    /// one 5 second scream cooldown.
    /// </summary>
    IEnumerator ChainFragInSafeZone() {

        var warlockScreamTime = 0f;

        while (true)
        {
            bool attack = false;
            if (LevelManager_CS.Instance.players[0].IsAlive()) {
                if (Mathf.Abs(LevelManager_CS.Instance.players[0].transform.position.x - transform.position.x) < 3f)
                {
                    if (warlockScreamTime <= 0f)
                    {
                        SoundManager_cs.Instance.WarlockScream();
                        warlockScreamTime = 5f;
                    }
                    attack = true;
                }
            }
            if (GameManager_cs.Instance.GetPlayer2Active() && LevelManager_CS.Instance.players[1].IsAlive()) {
                if (Mathf.Abs(LevelManager_CS.Instance.players[1].transform.position.x - transform.position.x) < 3f)
                {
                    if (warlockScreamTime <= 0f)
                    {
                        SoundManager_cs.Instance.WarlockScream();
                        warlockScreamTime = 5f;
                    }
                    attack = true;
                }
            }
            if (attack && UnityEngine.Random.value <= 0.25f)
            {
                SpawnChainFrag(10f);
            }
            // Counts down by the fixed step, since the loop resumes once per physics step.
            warlockScreamTime -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

    }

    void SetLaser(EnemyBullet_CS f, EnemyBullet_CS b) {
        // Pushes the spawned bullet half a unit forward along its own right.
        b.transform.position += (b.transform.right * 0.5f);
    }

    /// <summary>
    /// Makes the bullet passed in by the explosion event visible again.
    /// </summary>
    void OnFragExplosion(EnemyBullet_CS b) {
        b.SetRenderer(true);
    }

    IEnumerator DestroyFragLaser(FragShot_eBullet_CS b) {
        yield return new WaitForSeconds(2f);
        b.DisableDelayed(0f);
    }

    /// <summary>
    /// Fires the given number of blasts, the given interval apart, in parallel with the caller.
    /// </summary>
    IEnumerator ShootGunWhileLaserWall(int shots, float interval) {
        for (int i = 0; i < shots; i++)
        {
            _shootGunWhileWall.Fire();
            yield return new WaitForSeconds(interval);
        }
    }

    void AttackSnowFrag() {
        if (!_attackSnowFrag) {
            StartCoroutine("AttackSnowFragCoroutine");
        }
    }

    IEnumerator AttackSnowFragCoroutine() {
        _attackSnowFrag = true;
        attacking = true;

        StartCoroutine(ShotgunWhileSnowFrag());
        _cannon.DORotate(new Vector3(0f, 0f, 180f), 0.5f);

        yield return new WaitForSeconds(0.7f);

        RandomOnScreen_Warlock_CS rand = GetComponent<RandomOnScreen_Warlock_CS>();

        rand.Move();
        
        // elapsed adds only this routine's own waits, 3.2 to 4.7 seconds per loop, so the snow gun
        // fires three or four times before 10 seconds pass.
        float elapsed = 0f;
        while (elapsed < 10f)
        {
            SoundManager_cs.Instance.BigShot();
            _gunSnow.Fire(SetSnowFrag);
            float randomTime = UnityEngine.Random.Range(2.5f, 4f);
            yield return new WaitForSeconds(randomTime);

            StartCoroutine(ShotgunWhileSnowFrag());
            yield return new WaitForSeconds(0.7f);
            elapsed += randomTime + 0.7f;
        }

        rand.Stop();
        // Resets the body's rotation to zero.
        transform.DORotate(new Vector3(0f, 0f, 0f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        _attackSnowFrag = false;
        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));

    }

    void SetSnowFrag(EnemyBullet_CS bullet) {
        // Each snow frag explodes after a random 0.5 to 1 seconds.
        bullet.GetComponent<FragShot_eBullet_CS>().ExplodeDelayed(UnityEngine.Random.Range(0.5f, 1f));
    }

    IEnumerator ShotgunWhileSnowFrag() {
        for (int i = 0; i < 4; i++) {
            SoundManager_cs.Instance.BigShot();
            _shotgun5Way.Fire();
            yield return new WaitForSeconds(0.2f);
        }
    }

    void ChainHelicopter() {
        if (!_chainHelicopter) {
            StartCoroutine("ChainHelicopterRoutine");
        }
    }

    IEnumerator ChainHelicopterRoutine() {

        _chainHelicopter = true;

        _animator.SetBool("Helicopter", true);

        SoundManager_cs.Instance.StartWarlockChain();
        
        targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(this.transform.position);
        targetingPlayer = true;
        
        float elapsedTime = 0f;
        // Ten seconds of chain frags at a 25 percent chance per physics step with factor 33; after
        // WaitForFixedUpdate, Time.deltaTime returns the fixed step.
        while (elapsedTime < 10f) {
            if (UnityEngine.Random.value <= 0.25f)
            {
                SpawnChainFrag(33f);
            }
            yield return new WaitForFixedUpdate();
            elapsedTime += Time.deltaTime;
        }
        // The spawn point is shown during the 1.82 plus 0.18 second wind-up. The ball is a clone
        // of it, so the clone starts active; the original is hidden again afterwards.
        _chainSpawnPoint.gameObject.SetActive(true);

        SoundManager_cs.Instance.StartWarlockChainBall();
        SoundManager_cs.Instance.WarlockScream();

        _animator.SetBool("BallAttack", true);

        yield return new WaitForSeconds(1.82f);

        SoundManager_cs.Instance.WarlockMorningStarShot();

        yield return new WaitForSeconds(0.18f);

        var ballAttack = Instantiate(_chainSpawnPoint, _chainSpawnPoint.position, Quaternion.identity);

        _animator.SetBool("Helicopter", false);
        _animator.SetBool("BallAttack", false);


        // Re-picks the nearest player and tweens the ball to that player's position at launch in
        // 0.4 seconds on the physics update, exploding on arrival.
        targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(this.transform.position);

        ballAttack.DOMove(targetPlayer.transform.position, 0.4f).SetEase(Ease.OutQuad).SetUpdate(UpdateType.Fixed).OnComplete(() =>
        {
            ExplodeBall(ballAttack);
        });
        body.velocity = Vector3.zero;

        _chainSpawnPoint.gameObject.SetActive(false);

        targetingPlayer = false;

        SoundManager_cs.Instance.StopWarlockChain();

        _chainHelicopter = false;
        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));
    }

    void SpawnChainFrag(float xDistanceFactor) {
        var bullet = BulletsPooling_CS.GetBullet(_chainBullet);
        // Integer Random.Range excludes 3, so one of the first three sprites is chosen and
        // _chainSprites needs at least three entries.
        bullet.GetComponentInChildren<SpriteRenderer>().sprite = _chainSprites[UnityEngine.Random.Range(0, 3)];
        // Random lift of 0 to about 0.59 units.
        Vector3 ramdomOffsetY = new Vector3(0f, UnityEngine.Random.value / 1.7f, 0f);
        bullet.transform.position = _chainSpawnPoint.position + ramdomOffsetY;
        bullet.transform.right = Vector3.up;
        // xDist is the signed distance from the spawn to _center. It sets the tilt (xDist times
        // factor degrees from straight up) and the impulse (6 to 9 times xDist along that
        // heading). Example: xDist 0.5 with factor 10 tilts 5 degrees with an impulse of 3 to 4.5;
        // xDist 0 gives no impulse.
        float xDist = _center.position.x - bullet.transform.position.x;
        bullet.transform.Rotate(0f, 0f, xDist * xDistanceFactor);
        Rigidbody2D _rb = bullet.GetComponent<Rigidbody2D>();
        _rb.AddForce(bullet.transform.right *UnityEngine.Random.Range(6,10) * xDist, ForceMode2D.Impulse);
        // Spin is -5 to -2 left of x = 0 and 1 to 4 otherwise.
        _rb.AddTorque(bullet.transform.position.x < 0f ? UnityEngine.Random.Range(-5, -1) : UnityEngine.Random.Range(1, 5), ForceMode2D.Impulse);
    }

    void ExplodeBall(Transform ball) {

        // Activates the first child, hides and disables the ball's sprite and collider, and
        // removes the clone after 2 seconds.
        ball.GetChild(0).gameObject.SetActive(true);
        ball.GetComponent<SpriteRenderer>().enabled = false;
        ball.GetComponent<Collider2D>().enabled = false;
        Destroy(ball.gameObject, 2f);

        SoundManager_cs.Instance.WarlockMorningStarHit();
    }

    void TheTrap() {

        if (!_theTrap) {
            StartCoroutine("TheTrapRoutine");
        }
    }

    IEnumerator TheTrapRoutine() {

        SoundManager_cs.Instance.StartWarlockChain();

        _animator.SetBool("TheTrap", true);

        _theTrap = true;

        // The ring's opening starts at a random 160 to 199 degrees.
        _theTrapSpawn.rotation = Quaternion.Euler(0f,0f, UnityEngine.Random.Range(160,200));

        attacking = true;

        bool _positionReached = false;
        // Moves to 80 percent of the right bound at height 0 at 2 units per second
        // (SetSpeedBased), then shakes for 20 seconds; DOKill at the end stops the shake.
        transform.DOMove(new Vector3(maximumMovement.x * 0.8f, 0f), 2f).SetSpeedBased().OnComplete(() => {
            _positionReached = true;
            transform.DOShakePosition(20f, 0.5f, 1, 90f, false, false);
        });

        yield return new WaitUntil(() => _positionReached);

        
        SoundManager_cs.Instance.WarlockScream();

        float angle = 4.5f;
        // Seven waves. j is also incremented after each ring, and inside the ring loop on the last
        // wave, so each wave fires exactly one ring.
        for (int i = 0; i < 7; i++)
        {
            var _origAngle = _theTrapSpawn.rotation.eulerAngles.z;

            for (int j = 0; j < 2; j++) {

                // door leaves a gap centred on _origAngle. With door 1, k runs 1 to 78 (slots from
                // 4.5 to 351 degrees), leaving 13.5 degrees open; the last ring uses door 2,
                // leaving 22.5 degrees.
                int door = 1;
                if (i == 6) {
                    door = 2;
                }
                for (int k = door; k < TRAP_BULLETS - door; k++)
                {
                    EnemyBullet_CS bullet;
                    // Even waves use bullet 1 and odd waves bullet 2; the last wave uses bullet 3,
                    // forced to explode off screen.
                    if (i == 6) {
                        j++;
                        bullet = BulletsPooling_CS.GetBullet(_theTrapBullet3);
                        bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeOutScreen(true);
                    }
                    else if (i % 2 == 0)
                    {
                        bullet = BulletsPooling_CS.GetBullet(_theTrapBullet1);
                    }
                    else
                    {
                        bullet = BulletsPooling_CS.GetBullet(_theTrapBullet2);
                    }
                    bullet.transform.rotation = Quaternion.Euler(0f, 0f, _origAngle + angle * k);
                    // Each bullet starts 1 unit out from the spawn along its own heading.
                    bullet.transform.position = _theTrapSpawn.position + bullet.transform.right * 1f;
                    bullet.Shoot();
                }
                yield return new WaitForSeconds(0.1f);

                j++;
            }
            yield return new WaitForSeconds(0.42f);

            // Turns the opening 20 degrees either way, then folds it back into 158 to 202 degrees:
            // from 170, a turn of -20 gives 150, which is below 158, so adding 40 makes 190.
            _theTrapSpawn.Rotate(0f, 0f, UnityEngine.Random.value > 0.5f ? -20 : 20);

            if (_theTrapSpawn.rotation.eulerAngles.z < 158f)
            {
                _theTrapSpawn.Rotate(0, 0, 40f);
            }
            
            else if (_theTrapSpawn.rotation.eulerAngles.z > 202f)
            {
                _theTrapSpawn.Rotate(0, 0, -40f);
            }
        }

        _animator.SetBool("TheTrap", false);

        SoundManager_cs.Instance.StopWarlockChain();

        _theTrap = false;

        attacking = false;

        transform.DOKill();

        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));

    }

    /// <summary>
    /// Starts a combined shotgun and gatling pattern.
    /// </summary>
    void ContinuousShotgun() {
        StartCoroutine("ContinuousShotgunRoutine");
    }

    IEnumerator ContinuousShotgunRoutine() {

        attacking = true;

        RandomOnScreen_Warlock_CS rand = GetComponent<RandomOnScreen_Warlock_CS>();

        rand.Move();

        bool inPosition = false;
        // Once the cannon reaches 200 degrees, the gatling loop starts and the cannon sweeps to
        // 480 degrees and back without end (FastBeyond360, Yoyo, infinite loops).
        _cannon.DORotate(new Vector3(0f, 0f, 200f), 0.5f).OnComplete(() => { inPosition = true;
            StartCoroutine("Attack6Machinegun");
            _cannon.DORotate(new Vector3(0f, 0f, 480f), 1f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        });
        
        yield return new WaitUntil(() => inPosition);

        // 40 shotgun blasts 0.25 seconds apart, with a 0.7 second pause after every seventh (i =
        // 6, 13, ...).
        for (int i = 0; i < 40; i++) {
            SoundManager_cs.Instance.BigShot();
            _shotgun5Way.Fire();
            if ((i + 1) % 7 == 0) {
                yield return new WaitForSeconds(0.7f);
            } else {
                yield return new WaitForSeconds(0.25f);
            }
        }

        rand.Stop();

        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 4f));
    }

    IEnumerator Attack6Machinegun() {


        // Repeats bursts 0.3 seconds apart until attacking is cleared; a burst already in progress
        // finishes first.
        while (attacking) {

            _machineGun1.Fire();

            SoundManager_cs.Instance.ShadowGatlingStart();
            yield return new WaitWhile(() => _machineGun1.Shooting);
            SoundManager_cs.Instance.ShadowGatlingStop();

            yield return new WaitForSeconds(0.3f);
        }

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The container was detached in Start, so its bullets are destroyed here explicitly.
        foreach (Transform t in _laserBulletsContainer) {
            Destroy(t.gameObject);
        }
    }
}
