/*
 * Drives a boss that drifts between inset screen bounds and cycles through six timed attacks.
 * Start schedules a new drift target every 2.6 seconds and the first AttackRoulette. The roulette
 * picks an attack that is not one of the last two, and every attack chain ends by invoking
 * AttackRoulette again, so only one chain runs at a time. The attacking and isUsingCannon flags
 * are shared with Update: attacking freezes the drift, and isUsingCannon pulls the boss toward a
 * fixed height. Steps are chained through Invoke by method name, so renaming an invoked method
 * silently breaks the chain.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class BossAngryBones_CS : Boss_CS  {
    /// <summary>
    /// Attack index from 0 to 5, matching the cases of the dispatch switch in AttackRoulette.
    /// </summary>
    int selectedAttack;
    Vector3 minimumMovement, maximumMovement;
    bool attacking = false;
    Vector3 nextPos;
    Vector3 speed = Vector3.zero;
    Rigidbody2D body;
    /// <summary>
    /// The last two attacks, newest at [0]; -1 marks an empty slot.
    /// </summary>
    int[] latestAttacks;
    [SerializeField]
    Base_eWeapon_CS[] weapons;
    /// <summary>
    /// Cursor for the all-out sequence; ShootNextWeapon advances it.
    /// </summary>
    int nextAttack;

    /// <summary>
    /// Must equal the number of cases in the dispatch switch, or the roulette can pick an index
    /// that only logs an error.
    /// </summary>
    int attackNumber = 6;
    /// <summary>
    /// Percent chance, rolled once per weapon, of a bonus shot after every attack except all-out.
    /// </summary>
    int shootChance = 5;

    [SerializeField]
    Base_eWeapon_CS helixGun1;
    [SerializeField]
    Base_eWeapon_CS helixGun2;
    [SerializeField]
    Base_eWeapon_CS bigFragGun;

    [SerializeField]
    Base_eWeapon_CS frontBombCannon;
    /// <summary>
    /// While true, Update moves the boss toward height 0.5, even when attacking is true.
    /// </summary>
    bool isUsingCannon = false;
    [SerializeField]
    Base_eWeapon_CS meteoriteCannon;
    [SerializeField]
    MeteorWave_CS meteoriteWave;
    [SerializeField]
    Base_eWeapon_CS rearRainCannon;
    [SerializeField]
    Base_eWeapon_CS frontRainCannon;
    [SerializeField]
    Base_eWeapon_CS orbitalGun;
    // Use this for initialization
    void Start () {
        InitBoss();
        // The bounds are inset from the screen edges, more at the top than at the bottom.
        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1.0f, 0.8f, 0);
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1.0f, 1.3f, 0);
        body = this.GetComponent<Rigidbody2D>();
        InvokeRepeating("NewRandomPos", 0.0f, 2.6f);
        Invoke("AttackRoulette", 2.0f);
        // Both slots start at -1 so the first roulette excludes nothing. This runs before the
        // 2-second invoke fires.
        latestAttacks = new int[2];
        latestAttacks[0] = -1;
        latestAttacks[1] = -1;
        CustomAnalytics_CS.Instance.BossReached("AngryBones");
    }

    // Update is called once per frame
    void Update () {
        // Only drift while no attack has frozen the boss. This shares the speed velocity with the
        // cannon branch below.
        if (!attacking)
        {
            this.transform.position = Vector3.SmoothDamp(this.transform.position, nextPos, ref speed, 1.3f);
        }

        if (isUsingCannon)
        {
            // Keeps the drift x target but pins y to 0.5 with a quicker 0.9 smooth time so the
            // cannon lines up.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, new Vector3(nextPos.x, 0.5f, this.transform.position.z), ref speed, 0.9f);
        }

        // Polled every frame: the looping machine-gun sound stops only once both helix guns and
        // weapons 2 to 4 have all stopped shooting.
        if (!helixGun1.GetComponent<MachineGun_eWeapon_CS>().Shooting 
            && !helixGun2.GetComponent<MachineGun_eWeapon_CS>().Shooting
            && !weapons[2].GetComponent<MachineGun_eWeapon_CS>().Shooting
            && !weapons[3].GetComponent<MachineGun_eWeapon_CS>().Shooting
            && !weapons[4].GetComponent<MachineGun_eWeapon_CS>().Shooting)
        {
            SoundManager_cs.Instance.BonesMachinegunStop();
        }
    }

    public void NewRandomPos()
    {
        // x is drawn from 15% of the maximum x up to the maximum x. For example, with a maximum x
        // of 8 the target x falls between 1.2 and 8.
        nextPos = new Vector3(UnityEngine.Random.Range(maximumMovement.x*0.15f, maximumMovement.x), UnityEngine.Random.Range(minimumMovement.y, maximumMovement.y), this.transform.position.z);
    }

    /*-------------- ATTACKS ROULETTE -----------------*/
    public void AttackRoulette()
    {
        // The base class starts the boss invincible, so it takes no damage until its first attack.
        if (_invincible)
        {
            _invincible = false;
        }

        selectedAttack = UnityEngine.Random.Range(0, attackNumber);
        Player_CS player = LevelManager_CS.Instance.GetNearestPlayer(transform.position);

        // This steps forward, wrapping past 5 to 0, until the pick is not one of the last two.
        // With six attacks and two excluded, it ends within three steps. For example, with last
        // attacks {2, 4}, a roll of 2 becomes 3.
        while(selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
        {
            selectedAttack++;
            if (selectedAttack >= attackNumber)
            {
                selectedAttack = 0;
            }
        }

        // When the player is level with or to the right of the boss, the pick is remapped. Both 0
        // and 1 become 2, 2 becomes 4, and 3 becomes 5, each with the fallback shown. Helix (1)
        // and frag bomb (3) can therefore never run in this branch.
        if (player.transform.position.x >= this.transform.position.x)
        {
            int goingTo = UnityEngine.Random.Range(0, 4);
            switch (selectedAttack)
            {
                case 0:
                    selectedAttack = 0;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                    {
                        selectedAttack = 2;
                    }
                    break;
                case 1:
                    selectedAttack = 2;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                    {
                        selectedAttack = 4;
                    }
                    break;
                case 2:
                    selectedAttack = 4;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                    {
                        selectedAttack = 5; 
                    }
                    break;
                case 3:
                    selectedAttack = 5;
                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                    {
                        selectedAttack = 0;
                    }
                    break;
            }
        }
        
        // Freezes the drift. Attacks that should keep moving set it back to false themselves.
        attacking = true;
        // Shift the history so the new pick becomes newest and the oldest drops out.
        latestAttacks[1] = latestAttacks[0];
        latestAttacks[0] = selectedAttack;

        switch (selectedAttack)
        {
            case 0:
                AttackAllOut();
                break;
            case 1:
                AttackHelix();
                break;
            case 2:
                AttackFrag();
                break;
            case 3:
                AttackFragBomb();
                break;
            case 4:
                AttackMeteorite();
                break;
            case 5:
                AttackRain();
                break;
            default:
                Debug.LogError(selectedAttack + " isnt an attack");
                break;
        }

        // Helix also fires weapon 0 twice now and weapon 1 half a second later.
        if (selectedAttack == 1)
        {
            ShootSingleWeapon(0);
            ShootSingleWeapon(0);
            Invoke("ShootSecondMissile", 0.5f);
        }
        else
        {
            if (selectedAttack != 0)
            {
                // Each weapon gets its own 5% roll. A hit on 0 or 1, or on 2 to 4, fires that
                // group and ends the loop. Hits on 6 or 7 fire that weapon and keep rolling, and
                // index 5 does nothing.
                for (int i = 0; i < weapons.Length; i++)
                {
                    int chance = UnityEngine.Random.Range(0, 100);
                    if (chance < shootChance)
                    {
                        if (i == 0 || i == 1)
                        {
                            ShootSingleWeapon(0);
                            Invoke("ShootSecondMissile", 0.5f);
                            break;
                        }
                        else if (i == 2 || i == 3 || i == 4)
                        {
                            ShootSingleWeapon(2);
                            ShootSingleWeapon(3);
                            ShootSingleWeapon(4);
                            SoundManager_cs.Instance.BonesMachinegunStart();
                            break;
                        }
                        else if (i == 6 || i == 7)
                        {
                            SoundManager_cs.Instance.BonesMachinegunStart();
                            ShootSingleWeapon(i);
                        }
                    }
                }
            }
        }
    }

    private void ShootSecondMissile()
    {
        ShootSingleWeapon(1);
    }

    /*-------------- ALL OUT  ---------------*/
    public void AttackAllOut()
    {
        // Resetting attacking lets the boss keep drifting during the first steps of the sequence.
        nextAttack = 0;
        attacking = false;
        ShootNextWeapon();
    }

    /// <summary>
    /// One step every 0.7 seconds: weapons 0 to 5 fire one at a time, then 6 and 7 fire together.
    /// </summary>
    public void ShootNextWeapon()
    {
        if (nextAttack < weapons.Length)
        {
            if (nextAttack <= 1)
            {
                ShootSingleWeapon(nextAttack);
                nextAttack++;
                Invoke("ShootNextWeapon", 0.7f);
            }
            else if (nextAttack == 2 || nextAttack == 3 || nextAttack == 4 || nextAttack == 5)
            {
                ShootSingleWeapon(nextAttack);
                nextAttack++;
                if (nextAttack != 5)
                {
                    SoundManager_cs.Instance.BonesMachinegunStart();
                }
                Invoke("ShootNextWeapon", 0.7f);
            }
            else if (nextAttack == 6)
            {
                // The final volley freezes the boss.
                attacking = true;
                // Pushes the cursor past the array length, so the next call takes the else branch
                // and ends the sequence.
                nextAttack += 100000;
                ShootSingleWeapon(6);
                ShootSingleWeapon(7);
                SoundManager_cs.Instance.BonesMachinegunStart();
                Invoke("ShootNextWeapon", 0.7f);
            }
        }
        else
        {
            // Reached one step after the last volley, or as soon as the cursor passes the array
            // length.
            Invoke("EndAttackAllOut", 1f);
        }
    }

    public void EndAttackAllOut()
    {
        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 3f));
    }

    /*-------------- HELIX  ---------------*/
    public void AttackHelix()
    {
        helixGun1.Fire(null);
        // The second gun's bullets are set to the inverse wave, so the two streams mirror each
        // other.
        helixGun2.Fire(setInverseHelix);
        SoundManager_cs.Instance.BonesMachinegunStart();
        Invoke("EndAttackHelix", 2.1f);
    }

    public void EndAttackHelix()
    {
        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 3f));
    }

    /*-------------- BIG FRAG  ---------------*/
    public void AttackFrag()
    {
        // The boss keeps drifting while the frag flies. The longer 4.2 to 6 second delay before
        // the next roulette replaces a separate end step.
        attacking = false;
        bigFragGun.Fire(SetBigFrag);
        Invoke("AttackRoulette", UnityEngine.Random.Range(4.2f, 6f));
    }
    private void SetBigFrag(EnemyBullet_CS b)
    {
        // Makes the frag shot explode when it leaves the screen.
        b.GetComponent<FragShot_eBullet_CS>().ForceExplodeOutScreen(true);
    }

    /*-------------- FRONT FRAG BOMB CANNON ---------------*/
    public void AttackFragBomb()
    {
        // Pulls the boss to height 0.5 while the cannon turns and fires.
        isUsingCannon = true;
        RotateFrontCannon(0.0f);
        Invoke("FireFragBomb", 1.6f);
    }

    public void RotateFrontCannon(float angle)
    {
        // Fire(angle) on the rotating gun component turns the cannon to that angle; StopFiring
        // ends it.
        frontBombCannon.GetComponent<RoteatingGunAngryBones_CS>().Fire(angle);
    }

    public void RotateRearCannon(float angle)
    {
        rearRainCannon.GetComponent<RoteatingGunAngryBones_CS>().Fire(angle);
    }

    public void FireFragBomb()
    {
        // ClearTrail runs on the fired bullet so its trail keeps no earlier points.
        frontBombCannon.Fire(ClearTrail);
        SoundManager_cs.Instance.CannonAngryBonesShoot();
        Invoke("EndFragBomb", 1.2f);
    }

    public void EndFragBomb()
    {
        isUsingCannon = false;
        frontBombCannon.GetComponent<RoteatingGunAngryBones_CS>().StopFiring();
        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(1.5f, 3.5f));
    }

    /*-------------- Meteorite CANNON ---------------*/
    public void AttackMeteorite()
    {
        isUsingCannon = true;
        // Aims the front bomb cannon, while the shot itself comes from meteoriteCannon.
        RotateFrontCannon(-30.0f);
        Invoke("FireCannonMeteorite", 1.6f);
    }

    public void FireCannonMeteorite()
    {
        meteoriteCannon.Fire(ClearTrail);
        SoundManager_cs.Instance.CannonAngryBonesShoot();
        Invoke("FireMeteorite", 1.8f);
    }

    public void FireMeteorite()
    {
        frontBombCannon.GetComponent<RoteatingGunAngryBones_CS>().StopFiring();
        isUsingCannon = false;
        attacking = false;
        // The meteor wave is created under the boss's parent rather than the boss, so it does not
        // move with the boss.
        MeteorWave_CS met = Instantiate(meteoriteWave, this.transform.parent);
        Invoke("MeteoriteEnd", 1f);
    }

    public void MeteoriteEnd()
    {
        isUsingCannon = false;
        // The roulette starts 4.4 seconds after the meteorite attack began plus this random delay.
        Invoke("AttackRoulette", UnityEngine.Random.Range(3.2f, 5f));
    }

    /*-------------- RAIN CANNON ---------------*/
    public void AttackRain()
    {
        // attacking stays true and isUsingCannon stays false, so the boss holds still. Both
        // cannons turn to -30 degrees, fire 0.15 seconds apart, and the orbital shot comes at 5.5
        // seconds.
        RotateFrontCannon(-30.0f);
        RotateRearCannon(-30.0f);
        Invoke("FireRainCannon1", 1.6f);
        Invoke("FireRainCannon2", 1.75f);
        Invoke("shotOrbitalGun", 5.5f);
    }

    public void FireRainCannon1()
    {
        frontRainCannon.Fire(CannonShooted);
    }

    public void FireRainCannon2()
    {
        rearRainCannon.Fire(CannonShooted);
    }

    public void shotOrbitalGun()
    {
        // Stops both rotating cannons before the orbital shot, then releases the boss to drift.
        frontBombCannon.GetComponent<RoteatingGunAngryBones_CS>().StopFiring();
        rearRainCannon.GetComponent<RoteatingGunAngryBones_CS>().StopFiring();
        orbitalGun.Fire(OrbitalShooted);
        attacking = false;
        Invoke("AttackRoulette", UnityEngine.Random.Range(3.2f, 6f));
    }

    /*-------------- SHOOT ONE WEAPON ---------------*/
    public void ShootSingleWeapon(int n)
    {
        if (n == 7)
        {
            // Weapon 7 fires inverted so it mirrors weapon 6 when both fire in the all-out volley.
            weapons[n].Fire(setInverseHelix);
        }
        else weapons[n].Fire(null);
    }
    private void setInverseHelix(EnemyBullet_CS sinBul)
    {
        sinBul.GetComponent<Sinusoide_eBullet_CS>().SetInverse(true);
    }

    public void ClearTrail(EnemyBullet_CS b)
    {
        b.GetComponent<TrailRenderer>().Clear();
    }

    public void CannonShooted(EnemyBullet_CS b)
    {
        b.GetComponent<TrailRenderer>().Clear();
        // Each rain cannon shot also plays the cannon sound here, so no separate sound call is
        // needed.
        SoundManager_cs.Instance.CannonAngryBonesShoot();
    }

    public void OrbitalShooted(EnemyBullet_CS b)
    {
        b.GetComponent<TrailRenderer>().Clear();
        // The orbital shot plays a falling sound instead of the firing sound.
        SoundManager_cs.Instance.CannonAngryBonesFall();
    }
}
