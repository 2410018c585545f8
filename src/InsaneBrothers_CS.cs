/*
 * Drives the InsaneBrothers boss, which picks a new wander target every 2 s and runs an attack
 * loop started by AttackRoulette. The attacks are a homing ram to the left edge that ends in a
 * burst and a slow reverse, rotating-gun sweeps that drop mines or proximity mines, and a six-shot
 * fan of frag shots. Attacks chain through Invoke calls by method name or through coroutines, and
 * each ends by scheduling AttackRoulette again. Below 0.2 health the boss switches for good into a
 * faster crazy mode that only charges. Update applies the charge phases as forces on the
 * Rigidbody2D, scaled by frame time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Rewired;

public class InsaneBrothers_CS : Boss_CS
{
    Player_CS targetPlayer;
    Vector3 minimumMovement;
    Vector3 maximumMovement;
    /// <summary>
    /// Normal rolls give 0 to 3; index 4, the crazy charge, is chosen only by the health check in
    /// AttackRoulette.
    /// </summary>
    int attackNumber = 4;
    int selectedAttack;
    bool attacking;

    Vector3 nextPos, speed = Vector3.zero;
    Rigidbody2D body;
    int[] latestAttacks;
    bool attackCharge;
    /// <summary>
    /// While true, Update steers the boss toward the right bound at the target player's height.
    /// </summary>
    bool homingCharge;
    float chargeForce = 1000f;
    /// <summary>
    /// Set once the ram has stopped at the left edge; it pushes the boss back to the right until it
    /// passes x = 0.
    /// </summary>
    bool reverseGear;
    bool charging;

    [SerializeField] Base_eWeapon_CS chargeWeapon;

    [SerializeField] Base_eWeapon_CS mineCannon;
    /// <summary>
    /// Half-width, in degrees, of the random spread for mine and frag launches.
    /// </summary>
    [SerializeField] float randomMineAngle;
    int minesLaunched;

    [SerializeField] RoteatingGunShadow_CS roteatingGun;

    [SerializeField] Base_eWeapon_CS proximityMineCannon;

    [SerializeField] Base_eWeapon_CS fragCannon;
    int fragsToShoot;
    int fragsShot;

    /// <summary>
    /// Set only by AttackCrazyCharge and never cleared; it shortens timings and raises the forces
    /// and the burst size.
    /// </summary>
    bool isCrazy;

    // Start is called before the first frame update
    void Start()
    {
        // Health is assigned before InitBoss runs.
        maxHp = 1100f;
        actualHp = 1100f;

        InitBoss();
        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1f, 0.7f, 0f);
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(0.7f, 0.7f, 0f);

        body = GetComponent<Rigidbody2D>();

        InvokeRepeating("NewRandomPos", 0f, 2f);
        Invoke("AttackRoulette", 2.1f);

        latestAttacks = new int[2];
        latestAttacks[0] = -1;
        latestAttacks[1] = -1;

        CustomAnalytics_CS.Instance.BossReached("InsaneBrothers");
    }

    // Update is called once per frame
    void Update()
    {
        if (!attacking)
        {
            if (!isCrazy)
            {
                transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 2.5f);
            }
            else
            {
                // Crazy mode uses a shorter smoothing time, so the drift is quicker.
                transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1.5f);
            }
        }

        if (homingCharge)
        {
            // Keeps running after StartCharge until the left edge is reached, so the height keeps
            // following the player during the ram.
            if (!isCrazy)
            {
                if (targetPlayer != null)
                {
                    transform.position = Vector3.SmoothDamp(transform.position, new Vector3(maximumMovement.x, targetPlayer.transform.position.y, transform.position.z), ref speed, 1.5f);
                }
            }
            else
            {
                if (targetPlayer != null)
                {
                    transform.position = Vector3.SmoothDamp(transform.position, new Vector3(maximumMovement.x, targetPlayer.transform.position.y, transform.position.z), ref speed, 0.9f);
                }
            }
        }

        if (charging)
        {
            // Both branches push left; the split only checks for the left edge while the boss is
            // already moving left.
            if (body.velocity.x < 0f)
            {
                if (transform.position.x < minimumMovement.x)
                {
                    // At the edge the boss stops and fires a burst of 13 shots, or 21 when crazy,
                    // at random integer angles from -80 to 79 degrees. It then shakes the camera,
                    // calls SmallRumble for indexes 0 and 1, and starts reversing 1 s later.
                    body.velocity = Vector2.zero;
                    Invoke("StartReverseGear", 1f);
                    charging = false;
                    homingCharge = false;

                    if (!isCrazy)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            float angle = Random.Range(-80, 80);
                            chargeWeapon.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0f, 0f, 1f));
                            chargeWeapon.Fire();
                            SoundManager_cs.Instance.ExplosionSmall();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 21; i++)
                        {
                            float angle = Random.Range(-80, 80);
                            chargeWeapon.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0f, 0f, 1f));
                            chargeWeapon.Fire();
                            SoundManager_cs.Instance.ExplosionSmall();
                        }
                    }

                    CameraShakeAndEffects_CS.Instance.SmallShake();
                    LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
                    LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
                }
                else
                {
                    if (!isCrazy)
                    {
                        // The force is scaled by deltaTime because it is added once per frame.
                        body.AddForce(new Vector2(-chargeForce, 0) * Time.deltaTime);
                    }
                    else
                    {
                        body.AddForce(new Vector2(-chargeForce * 1.5f, 0) * Time.deltaTime);
                    }
                }
            }
            else
            {
                if (!isCrazy)
                {
                    body.AddForce(new Vector2(-chargeForce, 0) * Time.deltaTime);
                }
                else
                {
                    body.AddForce(new Vector2(-chargeForce * 1.5f, 0) * Time.deltaTime);
                }
            }
        }

        if (reverseGear)
        {
            // Reversing ends once the boss crosses x = 0.
            if(transform.position.x > 0f)
            {
                ChargeEnd();
            }
            else
            {
                if (!isCrazy)
                {
                    // The reverse uses 30% of the charge force, or 50% when crazy.
                    body.AddForce(new Vector2(chargeForce * 0.3f, 0) * Time.deltaTime);
                }
                else
                {
                    body.AddForce(new Vector2(chargeForce * 0.5f, 0) * Time.deltaTime);
                }
            }
        }
    }

    public void NewRandomPos()
    {
        nextPos = new Vector3(Random.Range(maximumMovement.x * 0.15f, maximumMovement.x), Random.Range(minimumMovement.y, maximumMovement.y), transform.position.z);
    }

    public void AttackRoulette()
    {
        // Any invincibility still set is cleared when each new attack starts.
        if (_invincible)
        {
            _invincible = false;
        }

        selectedAttack = Random.Range(0, attackNumber);

        Player_CS player = LevelManager_CS.Instance.GetNearestPlayer(transform.position);

        // Steps forward, wrapping at 4, past the two most recent attacks. Example: recent {1,2}
        // and a roll of 1 gives 1, then 2, then 3.
        while (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
        {
            selectedAttack++;

            if (selectedAttack >= attackNumber)
                selectedAttack = 0;
        }

        // When the nearest player is level with or right of the boss, a coin flip picks charge or
        // frag, and falls back to the other if the first was used recently.
        if (player.transform.position.x >= transform.position.x)
        {
            int random = Random.Range(0, 2);

            if (random == 0)
            {
                selectedAttack = 0;

                if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                    selectedAttack = 3;
            }
            else
            {
                selectedAttack = 3;

                if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                    selectedAttack = 0;
            }
        }

        // Below 0.2 health the crazy charge is chosen. isCrazy is checked after this, so once it
        // is set every pick becomes the plain charge, 0.
        if (getHpPercentage() < 0.2f)
        {
            selectedAttack = 4;
        }

        if (isCrazy)
        {
            selectedAttack = 0;
        }



        // Shifts the history so the next roll avoids this pick and the one before it.
        latestAttacks[1] = latestAttacks[0];
        latestAttacks[0] = selectedAttack;

        attacking = true;

        switch (selectedAttack)
        {
            case 0:
                AttackCharge();
                break;
            case 1:
                AttackMine();
                break;
            case 2:
                AttackProximityMine();
                break;
            case 3:
                AttackFrag();
                break;
            case 4:
                AttackCrazyCharge();
                break;
        }
    }

    public void AttackCharge()
    {
        attackCharge = true;
        // The target stays fixed for the whole charge.
        targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
        homingCharge = true;
        if (!isCrazy)
        {
            // The homing window before the ram is 1.75 s, or 1.15 s when crazy.
            Invoke("StartCharge", 1.75f);
        }
        else
        {
            Invoke("StartCharge", 1.15f);
        }
    }

    public void StartCharge()
    {
        charging = true;
        SoundManager_cs.Instance.BossChargeShort();
    }

    public void StartReverseGear()
    {
        reverseGear = true;
        // The drift toward nextPos resumes while the reverse force still pushes right.
        attacking = false;
    }

    public void ChargeEnd()
    {
        attackCharge = false;
        body.velocity = Vector2.zero;
        reverseGear = false;
        if (!isCrazy)
        {
            // The next attack follows after 1 to 2.5 s, or 0.8 to 2 s when crazy.
            Invoke("AttackRoulette", Random.Range(1f, 2.5f));
        }
        else
        {
            Invoke("AttackRoulette", Random.Range(0.8f, 2f));
        }
    }

    public void AttackMine()
    {
        // Cleared so the boss keeps drifting during the mine volley.
        attacking = false;
        minesLaunched = 0;
        StartCoroutine("MineRoutine");
    }

    /// <summary>
    /// Runs four cycles. Each starts the gun sweep, waits 0.4 s, fires the machine gun with the
    /// gatling sound until Shooting turns false, drops a mine, then pauses 0.6 s. The next attack
    /// follows 2 s after the loop.
    /// </summary>
    IEnumerator MineRoutine()
    {
        minesLaunched = 0;

        while(minesLaunched < 4)
        {
            roteatingGun.Fire();

            yield return new WaitForSeconds(0.4f);

            roteatingGun.GetComponent<MachineGun_eWeapon_CS>().Fire();
            SoundManager_cs.Instance.ShadowGatlingStart();

            yield return new WaitWhile(() => roteatingGun.GetComponent<MachineGun_eWeapon_CS>().Shooting);
            SoundManager_cs.Instance.ShadowGatlingStop();

            LaunchMine();

            yield return new WaitForSeconds(0.6f);

            minesLaunched++;
        }

        Invoke("AttackRoulette", 2f);
    }

    public void LaunchMine()
    {
        // Points the cannon left, at -180 degrees plus a random spread.
        mineCannon.transform.rotation = Quaternion.AngleAxis(-180 + Random.Range(-randomMineAngle, randomMineAngle), new Vector3(0f, 0f, 1f));
        // setMineSpeed then sets each mine's speed and direction.
        mineCannon.Fire(setMineSpeed);
    }

    public void AttackProximityMine()
    {
        attacking = false;
        minesLaunched = 0;
        StartCoroutine("ProximityMineRoutine");
    }

    /// <summary>
    /// Same cycle as MineRoutine, but with two proximity mines.
    /// </summary>
    IEnumerator ProximityMineRoutine()
    {
        minesLaunched = 0;

        while (minesLaunched < 2)
        {
            roteatingGun.Fire();

            yield return new WaitForSeconds(0.4f);

            roteatingGun.GetComponent<MachineGun_eWeapon_CS>().Fire();
            SoundManager_cs.Instance.ShadowGatlingStart();

            yield return new WaitWhile(() => roteatingGun.GetComponent<MachineGun_eWeapon_CS>().Shooting);
            SoundManager_cs.Instance.ShadowGatlingStop();

            LaunchProximityMine();

            yield return new WaitForSeconds(0.6f);

            minesLaunched++;
        }

        Invoke("AttackRoulette", 2f);
    }

    public void LaunchProximityMine()
    {
        proximityMineCannon.transform.rotation = Quaternion.AngleAxis(-180 + Random.Range(-randomMineAngle, randomMineAngle), new Vector3(0f, 0f, 1f));
        proximityMineCannon.Fire(setMineSpeed);
    }

    public void AttackFrag()
    {
        fragsShot = 0;
        fragsToShoot = Random.Range(2, 5);
        attacking = false;

        StartCoroutine("FragRoutine");
    }

    /// <summary>
    /// Fires six shots, turning the cannon by 15, -15, 30, -30, 45 and -45 degrees between them,
    /// with waits growing from 0.6 s to 1.2 s. The gun is told to stop after each shot.
    /// </summary>
    IEnumerator FragRoutine()
    {
        RotateCannon(15f);

        yield return new WaitForSeconds(0.6f);

        LaunchFragShot();
        roteatingGun.StopFiring();
        RotateCannon(-15f);

        yield return new WaitForSeconds(0.8f);

        LaunchFragShot();
        roteatingGun.StopFiring();
        RotateCannon(30f);

        yield return new WaitForSeconds(1f);

        LaunchFragShot();
        roteatingGun.StopFiring();
        RotateCannon(-30f);

        yield return new WaitForSeconds(1.2f);

        LaunchFragShot();
        roteatingGun.StopFiring();
        RotateCannon(45f);

        yield return new WaitForSeconds(1.2f);

        LaunchFragShot();
        roteatingGun.StopFiring();
        RotateCannon(-45f);

        yield return new WaitForSeconds(1.2f);

        LaunchFragShot();
        roteatingGun.StopFiring();

        Invoke("AttackRoulette", Random.Range(1f, 2.5f));
    }

    public void LaunchFragShot()
    {
        fragCannon.Fire(setMineSpeed);
        fragsShot++;
    }

    public void AttackCrazyCharge()
    {
        // Crazy mode shortens the wander interval from 2 s to 1.35 s before the first crazy
        // charge.
        isCrazy = true;
        CancelInvoke("NewRandomPos");
        InvokeRepeating("NewRandomPos", 0f, 1.35f);
        AttackCharge();
    }

    /// <summary>
    /// Callback run on each fired bullet. It activates the bullet, makes frag shots explode on
    /// screen, and sets a velocity of speed -11 to -7.5 at a random angle within randomMineAngle,
    /// drawn separately from the cannon's own spread. Example: angle 0 and speed -9 give (-9, 0),
    /// moving left.
    /// </summary>
    void setMineSpeed(EnemyBullet_CS mine)
    {
        mine.gameObject.SetActive(true);
        if (mine.GetComponent<FragShot_eBullet_CS>() != null)
        {
            mine.GetComponent<FragShot_eBullet_CS>().ForceExplodeInScreen(true);
        }

        float angleInRadian = Random.Range(-randomMineAngle, randomMineAngle) * Mathf.Deg2Rad;
        float randomSpeed = Random.Range(-11f, -7.5f);

        Vector2 releaseForce = new Vector2(randomSpeed * Mathf.Cos(angleInRadian), randomSpeed * Mathf.Sin(angleInRadian));
        // A random angular drag makes each mine's spin slow down at a different rate.
        mine.GetComponent<Rigidbody2D>().angularDrag = Random.Range(0.5f, 1.2f);
        mine.GetComponent<Rigidbody2D>().velocity = releaseForce;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only while ramming: hitting a Mine_CS or FollowMine_CS object tagged Enemy detonates it
        // and costs the boss 15 or 20 health.
        if (charging && other.tag == "Enemy")
        {
            if (other.GetComponent<Mine_CS>() != null)
            {
                other.GetComponent<Mine_CS>().Explode();
                DecreaseLife(15f, 0);
            }

            if (other.GetComponent<FollowMine_CS>() != null)
            {
                other.GetComponent<FollowMine_CS>().Explode();
                DecreaseLife(20f, 0);
            }
        }
    }

    public void RotateCannon(float angle)
    {
        roteatingGun.Fire(angle);
    }

    protected override void OnDestroy()
    {
        // Stops coroutines and pending Invokes so no scheduled step runs on the destroyed boss.
        StopAllCoroutines();
        CancelInvoke();
        base.OnDestroy();
    }
}
