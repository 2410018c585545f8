/*
 * Drives the Shadow boss. Start sets the movement box, picks a new wander target every 1.4 s and
 * schedules the first AttackRoulette, which picks one of seven attacks while avoiding the two most
 * recent. Each attack is a chain of Invoke calls that name methods as strings, so renaming any of
 * these methods silently breaks the chain. Every attack ends by scheduling AttackRoulette again,
 * which keeps the loop going. Update moves the boss each frame: it drifts toward nextPos unless
 * attacking, wraps the dash across the screen during a charge, and follows the target player's
 * height during the ghost shot.
 */
using UnityEngine;
using DG.Tweening;
using Rewired;

public class BossShadow_CS : Boss_CS
{
    Player_CS targetPlayer;
    Vector3 minimumMovement;
    Vector3 maximumMovement;
    /// <summary>
    /// Attack indices run 0 to 6, matching the cases dispatched in AttackRoulette.
    /// </summary>
    int attackNumber = 7;
    int selectedAttack;
    /// <summary>
    /// While true, Update stops drifting toward nextPos. Attacks that should keep the boss moving
    /// clear it when they start rather than when they end.
    /// </summary>
    bool attacking;

    Vector3 nextPos, speed = Vector3.zero;
    Rigidbody2D body;
    /// <summary>
    /// The last two attack indices, newest first; -1 means no attack yet.
    /// </summary>
    int[] latestAttacks;
    bool attackCharge;
    bool charging;
    /// <summary>
    /// Counts screen wraps in the current charge; each wrap adds 2.5 to the dash speed, and the
    /// fourth wrap ends the charge.
    /// </summary>
    int chargesDone;
    float chargeSpeed = 16f;
    /// <summary>
    /// Height of the movement box, used to shift the boss by 35% of it after each wrap.
    /// </summary>
    float areaSize;

    [SerializeField] Base_eWeapon_CS granadeArm;
    int granadestoLaunch;
    int granadesLaunched;

    [SerializeField] Base_eWeapon_CS gatling;
    [SerializeField] Base_eWeapon_CS[] fragGun;
    int fragToShoot;

    [SerializeField] Base_eWeapon_CS rocketGun;
    int missileToShoot;

    [SerializeField] ShadowGhost_CS ghostPref;
    [SerializeField] SpriteRenderer sprite;
    [SerializeField] SpriteRenderer weaponSprite;
    int ghostsToLaunch;
    int ghostsLaunched;
    [SerializeField] Collider2D coll;

    bool targetingPlayer;
    int ghostShotsNumber;
    int ghostShotsLaunched;
    [SerializeField] Base_eWeapon_CS machineGun;

    [SerializeField] SpriteRenderer _spriteRenderer;

    public override bool IsVisible
    {
        get
        {
            // Reports visible only when the renderer is assigned and its alpha is not exactly
            // zero.
            return _spriteRenderer != null && _spriteRenderer.color.a != 0;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InitBoss();
        // Insets the screen bounds so the boss stays slightly inside the edges.
        minimumMovement = LevelManager_CS.Instance.MinScreenPosition + new Vector3(1f, 0.7f, 0f);
        maximumMovement = LevelManager_CS.Instance.MaxScreenPosition - new Vector3(1f, 0.9f, 0f);

        body = GetComponent<Rigidbody2D>();

        areaSize = maximumMovement.y - minimumMovement.y;

        InvokeRepeating("NewRandomPos", 0f, 1.4f);
        Invoke("AttackRoulette", 2f);

        // Both slots start at -1 so the first pick is never blocked.
        latestAttacks = new int[2];
        latestAttacks[0] = -1;
        latestAttacks[1] = -1;

        CustomAnalytics_CS.Instance.BossReached("Shadow");
    }

    // Update is called once per frame
    void Update()
    {
        if (!attacking)
        {
            // speed is shared with the tracking SmoothDamp below, so switching between the two
            // keeps momentum.
            transform.position = Vector3.SmoothDamp(transform.position, nextPos, ref speed, 1f);
        }

        if (attackCharge)
        {
            // Once the dash carries the boss 4 units past the left bound, it reappears 4 units
            // past the right bound and 35% of the box higher. If that would pass the top, the
            // excess carries over from the bottom. Example: box height 8, y one unit under the
            // top: the shift is 2.8, so the new y is min.y + 1.8.
            if (transform.position.x < minimumMovement.x - 4f)
            {
                if (transform.position.y + areaSize * 0.35f < maximumMovement.y)
                    transform.position = new Vector3(maximumMovement.x + 4f, transform.position.y + (areaSize * 0.35f), transform.position.z);
                else
                    transform.position = new Vector3(maximumMovement.x + 4f, minimumMovement.y + (areaSize * 0.35f - (maximumMovement.y - transform.position.y)), transform.position.z);



                // The first pass runs at 16 from StartCharge, then 18.5, 21 and 23.5. The fourth
                // wrap sets 26, but ChargeEnd zeroes it at once, leaving the boss off-screen to
                // the right to drift back.
                chargesDone++;
                body.velocity = new Vector3(-chargeSpeed - (chargesDone * 2.5f), 0f, 0f);

                if (chargesDone >= 4)
                {
                    chargesDone = 0;
                    ChargeEnd();
                }
                else
                {
                    SoundManager_cs.Instance.BossChargeShort();
                }
            }
        }

        if (targetingPlayer)
        {
            // x still aims at the wander target, while y follows the player so the shots line up.
            if (targetPlayer != null)
            {
                transform.position = Vector3.SmoothDamp(transform.position, new Vector3(nextPos.x, targetPlayer.transform.position.y, transform.position.z), ref speed, 1f);
            }
        }
    }

    public void NewRandomPos()
    {
        // x is drawn from 15% of the right bound up to the right bound; y can be anywhere in the
        // box.
        nextPos = new Vector3(Random.Range(maximumMovement.x * 0.15f, maximumMovement.x),
            Random.Range(minimumMovement.y, maximumMovement.y),
            transform.position.z);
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

        // Steps forward, wrapping at 7, until the pick differs from both recent attacks. Example:
        // recent {2,3} and a roll of 2 gives 2, then 3, then 4.
        while (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
        {
            selectedAttack++;

            if (selectedAttack >= attackNumber)
                selectedAttack = 0;
        }

        // When the nearest player is level with or right of the boss, picks 0 to 3 are remapped to
        // charge, frag, missile and ghost charge, with one fallback if the result is recent; the
        // fallback is used without a further check. Picks 4 to 6 pass through unchanged.
        if (player.transform.position.x >= transform.position.x)
        {
            int random = Random.Range(0, 4);

            switch (selectedAttack)
            {
                case 0:
                    selectedAttack = 0;

                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                        selectedAttack = 3;
                    break;
                case 1:
                    selectedAttack = 3;

                    if (selectedAttack == latestAttacks[0] || selectedAttack == latestAttacks[1])
                        selectedAttack = 4;
                    break;
                case 2:
                    selectedAttack = 4;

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
        

        // Set before dispatch so the drift stops; some attacks clear it straight away.
        attacking = true;

        // Shifts the history so the next roll avoids this attack and the previous one.
        latestAttacks[1] = latestAttacks[0];
        latestAttacks[0] = selectedAttack;

        switch (selectedAttack)
        {
            case 0:
                AttackCharge();
                break;
            case 1:
                AttackGranade();
                break;
            case 2:
                AttackWaveGatling();
                break;
            case 3:
                AttackFrag();
                break;
            case 4:
                AttackMissile();
                break;
            case 5:
                AttackGhostCharge();
                break;
            case 6:
                AttackGhostShot();
                break;
            default:
                // Reached only if attackNumber is larger than the handled cases.
                Debug.LogError(selectedAttack + " isnt an attack");
                break;
        }
    }

    public void AttackCharge()
    {
        // Enables the wrap logic in Update. The nose tilts up over 0.2 s, levels at 0.45 s, and
        // the dash starts at 0.57 s.
        attackCharge = true;
        ChargeNoseUp();
        Invoke("ChargeNoseDown", 0.45f);
        Invoke("StartCharge", 0.57f);
    }

    public void ChargeNoseUp()
    {
        transform.DORotate(new Vector3(0f, 0f, -35f), 0.2f).SetEase(Ease.InOutCubic);
        SoundManager_cs.Instance.ShadowCharge();
    }

    public void ChargeNoseDown()
    {
        transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).SetEase(Ease.InOutCubic);
    }

    public void StartCharge()
    {
        // Only sets the velocity; Update handles the wraps and the end of the charge.
        body.velocity = new Vector3(-chargeSpeed, 0f, 0f);
        SoundManager_cs.Instance.BossChargeShort();
    }

    public void ChargeEnd()
    {
        // Clearing attacking lets the drift toward nextPos resume.
        attackCharge = false;
        body.velocity = Vector2.zero;
        attacking = false;
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }

    public void AttackGranade()
    {
        // Cleared at once, so the boss keeps drifting while it throws grenades.
        attacking = false;
        // 8 to 11 grenades, since the integer upper bound is exclusive.
        granadestoLaunch = Random.Range(8, 12);
        granadesLaunched = 0;

        Invoke("LaunchGranade", Random.Range(0.5f, 1.5f));
    }

    public void LaunchGranade()
    {
        granadesLaunched++;

        granadeArm.Fire();

        // Each throw schedules the next one 0.2 to 0.7 s later; the last throw schedules the next
        // attack.
        if (granadesLaunched < granadestoLaunch)
        {
            Invoke("LaunchGranade", Random.Range(0.2f, 0.7f));
        }
        else
        {
            Invoke("AttackRoulette", Random.Range(1.5f, 4f));
        }
    }

    public void AttackWaveGatling()
    {
        // The end time comes from the rotating gun's own total time, so the sweep and the attack
        // finish together; bullets start 0.4 s into the sweep.
        Invoke("GatlingEnd", gatling.GetComponent<RoteatingGunShadow_CS>().getTotalTime());
        Invoke("GatlingShoot", 0.4f);
        gatling.GetComponent<RoteatingGunShadow_CS>().Fire();
        SoundManager_cs.Instance.ShadowGatlingStart();
    }

    public void GatlingShoot()
    {
        gatling.Fire();
    }

    public void GatlingEnd()
    {
        attacking = false;
        SoundManager_cs.Instance.ShadowGatlingStop();
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }

    public void AttackFrag()
    {
        fragToShoot = 0;

        FragShoot();
    }

    public void FragShoot()
    {
        // Fires each fragGun in array order, 0.15 s apart. An empty array goes straight to the 1.3
        // s wait before FragEnd.
        if (fragToShoot < fragGun.Length)
        {
            fragGun[fragToShoot].Fire();
            fragToShoot++;

            Invoke("FragShoot", 0.15f);
        }
        else
        {
            Invoke("FragEnd", 1.3f);
        }
    }

    public void FragEnd()
    {
        attacking = false;

        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }

    public void AttackMissile()
    {
        missileToShoot = 0;

        MissileShoot();
    }

    public void MissileShoot()
    {
        // Four rockets 0.15 s apart, then 1.3 s before MissileEnd.
        if (missileToShoot < 4)
        {
            rocketGun.Fire();
            missileToShoot++;

            Invoke("MissileShoot", 0.15f);
        }
        else
        {
            Invoke("MissileEnd", 1.3f);
        }
    }

    public void MissileEnd()
    {
        attacking = false;

        Invoke("AttackRoulette", Random.Range(1.5f, 3f));
    }

    public void AttackGhostCharge()
    {
        // Cleared at once so the boss drifts while it is invisible.
        attacking = false;
        ghostsLaunched = 0;
        // 8 to 14 ghosts.
        ghostsToLaunch = Random.Range(8, 15);
        ChargeNoseUp();
        Invoke("ChargeNoseDown", 0.45f);
        // Vanishes just after the nose levels, and the first ghost follows 0.13 s later.
        Invoke("Disappear", 0.57f);
        Invoke("LaunchGhost", 0.7f);
    }

    public void Disappear()
    {
        sprite.DOFade(0f, 0.1f).SetEase(Ease.InOutCubic);
        weaponSprite.DOFade(0f, 0.1f).SetEase(Ease.InOutCubic);
        // The collider is turned off so the invisible boss can't be hit.
        coll.enabled = false;
        SoundManager_cs.Instance.ShadowDisappear();
        if(GetComponent<CorrodeEnemy_CS>() != null)
        {
            GetComponent<CorrodeEnemy_CS>().DeactivateCorrosionEffect();
        }
    }

    public void Reappear()
    {
        sprite.DOFade(1f, 0.1f).SetEase(Ease.InOutCubic);
        weaponSprite.DOFade(1f, 0.15f).SetEase(Ease.InOutCubic);
        coll.enabled = true;
        SoundManager_cs.Instance.ShadowLaugh();
        if (GetComponent<CorrodeEnemy_CS>() != null)
        {
            GetComponent<CorrodeEnemy_CS>().ActivateCorrosionEffect();
        }
    }

    public void LaunchGhost()
    {
        // Spawned under the boss's parent, then placed 6 units past the right bound at a random
        // height up to 0.5 outside the box.
        ShadowGhost_CS ghost = Instantiate(ghostPref, transform.parent);
        ghost.Move();
        ghost.transform.position = new Vector3(maximumMovement.x + 6f,
            Random.Range(minimumMovement.y - 0.5f, maximumMovement.y + 0.5f),
            0f);

        ghostsLaunched++;
        SoundManager_cs.Instance.BossChargeShort();
        if (ghostsLaunched < ghostsToLaunch)
        {
            Invoke("LaunchGhost", Random.Range(0.2f, 0.9f));
        }
        else
        {
            // Reappear comes 0.6 s after the last ghost, and the next attack is scheduled 0.2 s
            // after that.
            Invoke("Reappear", 0.6f);
            Invoke("GhostChargeEnd", 0.8f);
        }
    }

    public void GhostChargeEnd()
    {
        // attacking is already false from AttackGhostCharge, so this only schedules the next
        // attack.
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }

    public void AttackGhostShot()
    {
        // attacking stays true for this attack, so in Update only the player-tracking SmoothDamp
        // moves the boss.
        targetingPlayer = true;
        targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);

        // 3 or 4 shots.
        ghostShotsNumber = Random.Range(3, 5);
        ghostShotsLaunched = 0;

        // Hides 0.3 s in, shows again after 2 to 3.5 s, and fires 0.2 s after reappearing.
        Invoke("Disappear", 0.3f);
        float time = Random.Range(2f, 3.5f);
        Invoke("Reappear", time);
        Invoke("GhostShooting", time + 0.2f);
    }

    public void GhostShooting()
    {
        machineGun.Fire();
        ghostShotsLaunched++;
        if (ghostShotsLaunched < ghostShotsNumber)
        {
            // Retargets the nearest player before each further cycle, and uses the longer 0.6 s
            // delay before vanishing.
            targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);
            Invoke("Disappear", 0.6f);
            float time = Random.Range(2f, 3.5f);
            Invoke("Reappear", time);
            Invoke("GhostShooting", time + 0.2f);
        }
        else
        {
            Invoke("GhostShotEnd", 1f);
        }
    }

    public void GhostShotEnd()
    {
        // Clears both flags so the normal drift resumes.
        attacking = false;
        targetingPlayer = false;
        Invoke("AttackRoulette", Random.Range(1.5f, 4f));
    }
}
