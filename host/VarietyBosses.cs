// The bosses by level index (the Reaper, level 2 where a run starts, is the level scene's own): each body with
// its hit points and coins and the weapons, bullets, cannons and parts its attack roulette fires.
using UnityEngine;
using static Builder;
using static Content;
using static VarietyKit;
using static VarietyWaves;

public static class VarietyBosses
{
    /// <summary>
    /// Slot 2 is not written here. Bullets such as SmallShot or HomingMissile are referenced from
    /// the static imports and are passed to several bosses, so changing one affects every boss that
    /// fires it.
    /// </summary>
    public static void Register()
    {
        Bosses[0] = Wraith();
        Bosses[1] = InsaneBrothers();
        Bosses[3] = AngryBones();
        Bosses[4] = Shadow();
        Bosses[5] = Warlock();
        Bosses[6] = QuantumBlack();
    }

    /// <summary>A boss body just past the right edge: a trigger box tagged Enemy, a body without gravity and the
    /// sprite that flashes when hit.</summary>
    static T Body<T>(string name, float hp, int coins, float w, float h) where T : Boss_CS
    {
        GameObject go = Prefab(name);
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        go.transform.position = new Vector3(12f, 0, 0);
        // The collider and the body sprite both take w by h, so the hit box matches what is drawn;
        // AngryBones, for example, is 3 wide and 3.5 tall.
        go.Add<BoxCollider2D>("size", new Vector2(w, h), "isTrigger", true);
        go.Add<Rigidbody2D>("gravityScale", 0f);
        SpriteRenderer body = Gfx(go, "Body");
        body.transform.localScale = new Vector3(w, h, 1f);
        // Returns the boss component, which the callers keep configuring with Set. Its
        // mainRenderer is the body sprite, which Shadow and QuantumBlack read back with Get.
        return go.Add<T>("maxHp", hp, "coins", coins, "mainRenderer", body);
    }

    /// <summary>A turning cannon the rotating guns under it find by its tag.</summary>
    static Transform Turret(Component boss, string name, float x, float y)
    {
        // The cannon is a child of the boss at (x, y), with 180 given as the last argument.
        // Weapons mounted on it are placed relative to it.
        Transform t = Child(boss.gameObject, name, new Vector3(x, y, 0), 180f);
        t.tag = "Enemy_Cannon";
        return t;
    }

    /// <summary>
    /// Builds a burst gun that fires the given number of shots, 0.1 s apart, with a random angle of
    /// 4. With six shots, 0.5 s passes from the first shot to the last.
    /// </summary>
    static MachineGun_eWeapon_CS Spray(Component parent, string name, float x, float y, EnemyBullet_CS bullet, int shots) =>
        Mount<MachineGun_eWeapon_CS>(parent, name, x, y, bullet, "_shoot_N_Bullets", shots, "_shootInterval", 0.1f, "_randomAngle", 4f);

    /// <summary>A frag shell bursting into small shots; nested ones burst into frag shells of their own.</summary>
    static FragShot_eBullet_CS Shell(string name, EnemyBullet_CS fragment, float time = 1.5f, float life = 1f) =>
        EBullet<FragShot_eBullet_CS>(name, BulletType_E.b_big_enemy_medium, 4f, 0.25f, "_fragment", fragment, "_fragmentationTime", time, "_fragments", 8, "_shoots", 1, "_fragLife", life);

    /// <summary>
    /// Adds a TrailRenderer and hands back the same bullet, so the call can wrap an EBullet or
    /// Shell call inline.
    /// </summary>
    static T Trail<T>(T bullet) where T : EnemyBullet_CS
    {
        bullet.gameObject.Add<TrailRenderer>();
        return bullet;
    }

    static GameObject AngryBones()
    {
        // The eight guns in w carry the numbers 0 to 7 in their names, matching their places in
        // the array. The other guns are given by field name in the Set call below.
        BossAngryBones_CS b = Body<BossAngryBones_CS>("V_AngryBones", 900f, 300, 3f, 3.5f);
        Base_eWeapon_CS[] w =
        {
            Mount<Gun_eWeapon_CS>(b, "Missile0", -1.2f, 1.2f, HomingMissile), Mount<Gun_eWeapon_CS>(b, "Missile1", -1.2f, -1.2f, HomingMissile),
            Spray(b, "Gun2", -1.5f, 0.6f, SmallShot, 6), Spray(b, "Gun3", -1.5f, 0f, SmallShot, 6), Spray(b, "Gun4", -1.5f, -0.6f, SmallShot, 6),
            Mount<ShotgunNWay_eWeapon_CS>(b, "Shotgun5", -1.5f, 0.3f, MediumShot, "_projectiles", 5, "_maxAngle", 30f),
            Spray(b, "Sine6", -1.5f, 0.9f, Sine, 6), Spray(b, "Sine7", -1.5f, -0.9f, Sine, 6),
        };
        // Both cannons sit 1.5 above the centre, the front one to the left and the rear one to the
        // right.
        Transform front = Turret(b, "FrontCannon", -1f, 1.5f), rear = Turret(b, "RearCannon", 1f, 1.5f);
        // One rain shell prefab serves both RainCannon guns: the rear one here and the front one
        // in the Set call.
        FragShot_eBullet_CS rain = Trail(Shell("V_BonesRain", SmallShot));
        // The bomb has a fragment time of 1 s, SmallShot fragments, _shoots 2 and a fragment
        // velocity of (4, 6).
        Gun_eWeapon_CS bomb = Mount<Gun_eWeapon_CS>(front, "BombCannon", 0.8f, 0f, Trail(EBullet<FragBomb_eBullet_CS>("V_BonesBomb", BulletType_E.big_granade, 6f, 0.3f,
            "_fragment", SmallShot, "_fragmentationTime", 1f, "_shoots", 2, "fragsVelocity", new Vector2(4f, 6f))));
        // Only the bomb gun and the rear rain gun get a rotation component. The front cannon's
        // meteorite and rain guns have none.
        bomb.gameObject.Add<RoteatingGunAngryBones_CS>("_timeOfRotation", 0.5f);
        Gun_eWeapon_CS rearRain = Mount<Gun_eWeapon_CS>(rear, "RainCannon", 0.8f, 0f, rain);
        rearRain.gameObject.Add<RoteatingGunAngryBones_CS>("_timeOfRotation", 0.5f);
        Gun_eWeapon_CS orbital = Mount<Gun_eWeapon_CS>(b, "OrbitalGun", 0f, 3f, Trail(EBullet<Linear_eBullet_CS>("V_BonesOrbital", BulletType_E.b_big_e_big, 6f, 0.3f)));
        // A z angle of -90 turns the gun's local x axis to point down, so from 3 above the centre
        // it aims at the area below.
        orbital.transform.localRotation = Quaternion.Euler(0, 0, -90f);
        orbital.gameObject.Add<BonesOrbitalWeapon_CS>("speed", 4f);
        // The meteor wave is its own prefab rather than a child of the boss. It holds 10 meteors
        // along (-1, -4), mostly downward and slightly left, with 15 degrees of angle randomness
        // and a velocity randomness of 0.2.
        MeteorWave_CS meteors = Prefab("V_BonesMeteors").Add<MeteorWave_CS>("_meteors", 10, "type", MeteorWaveType.TopRain, "_pauseTime", 0.3f,
            "_meteorsDirection", new Vector3(-1f, -4f, 0), "_angleRandomness", 15f, "_velocityRandomness", 0.2f);
        // Set takes pairs of a name and a value. The two helix guns are 12-shot sine sprays placed
        // 0.2 above and 0.2 below the centre line.
        b.Set("weapons", w, "helixGun1", Spray(b, "Helix1", -1.6f, 0.2f, Sine, 12), "helixGun2", Spray(b, "Helix2", -1.6f, -0.2f, Sine, 12),
            "bigFragGun", Mount<Gun_eWeapon_CS>(b, "BigFrag", -1.6f, 0f, Shell("V_BonesBigFrag", MediumShot)), "frontBombCannon", bomb,
            "meteoriteCannon", Mount<Gun_eWeapon_CS>(front, "MeteorCannon", 0.8f, 0.2f, Trail(Meteorite)), "meteoriteWave", meteors,
            "rearRainCannon", rearRain, "frontRainCannon", Mount<Gun_eWeapon_CS>(front, "RainCannon", 0.8f, -0.2f, rain), "orbitalGun", orbital);
        return b.gameObject;
    }

    static GameObject Shadow()
    {
        // A body 3 wide and 2 tall. Its renderer and collider from Body are handed back below as
        // sprite, _spriteRenderer and coll.
        BossShadow_CS b = Body<BossShadow_CS>("V_Shadow", 800f, 300, 3f, 2f);
        Transform gatlingMount = Turret(b, "GatlingMount", -1.2f, 0f);
        MachineGun_eWeapon_CS gatling = Spray(gatlingMount, "Gatling", 0.3f, 0f, SmallShot, 20);
        // The 20-shot gatling turns on its mount with a start angle of -30, an angle to rotate of
        // 60, 0.8 s per turn and two loops.
        gatling.gameObject.Add<RoteatingGunShadow_CS>("_startAngle", -30f, "_angleToRotate", 60f, "_timeOfRotation", 0.8f, "_loops", 2);
        // The three frag guns stack at heights 0.6, 0 and -0.6 on one x. coll gets the
        // BoxCollider2D that Body put on the root.
        b.Set("granadeArm", Mount<Gun_eWeapon_CS>(b, "GrenadeArm", -1f, -0.8f, Grenade), "gatling", gatling,
            "fragGun", new Base_eWeapon_CS[] { Mount<Gun_eWeapon_CS>(b, "Frag0", -1.3f, 0.6f, Frag), Mount<Gun_eWeapon_CS>(b, "Frag1", -1.3f, 0f, Frag), Mount<Gun_eWeapon_CS>(b, "Frag2", -1.3f, -0.6f, Frag) },
            "rocketGun", Mount<Gun_eWeapon_CS>(b, "Rockets", -1f, 0.8f, HomingMissile), "ghostPref", Ghost, "sprite", b.Get("mainRenderer"),
            "weaponSprite", Gfx(b.gameObject, "WeaponSprite"), "coll", b.GetComponent<Collider2D>(), "machineGun", Spray(b, "MachineGun", -1.3f, 0.3f, MediumShot, 6),
            "_spriteRenderer", b.Get("mainRenderer"));
        return b.gameObject;
    }

    static GameObject InsaneBrothers()
    {
        InsaneBrothers_CS b = Body<InsaneBrothers_CS>("V_InsaneBrothers", 1100f, 300, 3.5f, 2.5f);
        Transform turret = Turret(b, "TurretMount", -0.5f, 1f);
        // The rotating gun is a plain child with its machine gun added directly, so unlike Spray
        // it has no random angle; instead it gets a small muzzle flash.
        GameObject gun = Child(turret.gameObject, "RotatingGun", new Vector3(0.5f, 0, 0)).gameObject;
        gun.Add<MachineGun_eWeapon_CS>("_bullet", SmallShot, "_muzzleFlahType", MuzzleFlashType.Small, "_shoot_N_Bullets", 6, "_shootInterval", 0.1f);
        // roteatingGun holds the RoteatingGunShadow_CS added here, on the same object as the
        // machine gun. Mines get a random angle of 20.
        b.Set("chargeWeapon", Mount<Gun_eWeapon_CS>(b, "ChargeGun", -1.7f, 0f, SmallShot), "mineCannon", Mount<Gun_eWeapon_CS>(b, "MineCannon", -1f, -1f, Mine),
            "randomMineAngle", 20f, "roteatingGun", gun.Add<RoteatingGunShadow_CS>("_angleToRotate", 30f, "_timeOfRotation", 0.4f, "_loops", 2),
            "proximityMineCannon", Mount<Gun_eWeapon_CS>(b, "ProximityCannon", -1f, 1f, FollowMine), "fragCannon", Mount<Gun_eWeapon_CS>(turret, "FragCannon", 0.6f, 0.2f, Frag));
        return b.gameObject;
    }

    static GameObject QuantumBlack()
    {
        // 1200 hit points and 400 coins, the most of any boss built here, on a body 2.5 wide and 3
        // tall.
        BossQuantumBlack_CS b = Body<BossQuantumBlack_CS>("V_QuantumBlack", 1200f, 400, 2.5f, 3f);
        // The second frag gun's shells burst into shells that burst again, before they go back to the pool.
        FragShot_eBullet_CS nested = Shell("V_QuantumNested", Shell("V_QuantumInner", SmallShot, 0.8f), 1.2f, 2f);
        // Frag2, Paradoxal and Snake all fire from (-1.5, 0). rotatingBullet, postAtomicBullet and
        // circularBullet are bullets not mounted on a gun here, and circularBullet is the shared
        // MediumShot itself.
        b.Set("sprite", b.Get("mainRenderer"), "coll", b.GetComponent<Collider2D>(), "fragCannon1", Mount<Gun_eWeapon_CS>(b, "Frag1", -1.5f, 0.5f, Frag),
            "fragCannon2", Mount<Gun_eWeapon_CS>(b, "Frag2", -1.5f, 0f, nested), "rotatingBullet", Shell("V_QuantumRotating", SmallShot, 2f),
            "fragCannon3", Mount<Gun_eWeapon_CS>(b, "Frag3", -1.5f, -0.5f, Shell("V_QuantumAtomic", SmallShot)), "postAtomicBullet", Shell("V_QuantumPostAtomic", SmallShot, 1f),
            "paradoxChargePref", ParadoxCharge.gameObject, "paradoxAttackPref", ParadoxAttack.gameObject,
            "paradoxalWeapon", Mount<ShotgunNWay_eWeapon_CS>(b, "Paradoxal", -1.5f, 0f, MediumShot, "_projectiles", 7, "_maxAngle", 45f),
            "circularBullet", MediumShot, "fragCannon4", Spray(b, "Snake", -1.5f, 0f, Sine, 10), "_ghost", Obj("Ghost", b.gameObject).Add<ParticleSystem>());
        return b.gameObject;
    }

    static GameObject Warlock()
    {
        Warlock_CS b = Body<Warlock_CS>("V_Warlock", 1000f, 350, 3f, 3f);
        Transform cannon = Turret(b, "Cannon", -1f, 0f);
        MachineGun_eWeapon_CS mg = Spray(cannon, "MachineGun", 0.5f, 0.2f, SmallShot, 8);
        // The cannon's machine gun turns through RoteatingGunMaxAngle_CS with a 3 s rotation time.
        mg.gameObject.Add<RoteatingGunMaxAngle_CS>("_timeOfRotation", 3f);
        // The chain ball: hidden under the boss, copied and thrown, then it bursts.
        GameObject ball = Child(b.gameObject, "ChainSpawn", new Vector3(0, -1.6f, 0)).gameObject;
        // The burst is a child of the ball, so it moves with it. Its radius of 1.5 covers three
        // times the ball's 0.5.
        GameObject burst = Obj("BallExplosion", ball);
        burst.tag = ball.tag = "EnemyBullet";
        burst.Add<CircleCollider2D>("radius", 1.5f, "isTrigger", true);
        burst.Add<WarlockBall_CS>("type", BulletType_E.b_big_e_big);
        // The burst is switched off on its own as well, so it stays off when the ball is turned
        // on.
        burst.SetActive(false);
        Sprite(ball);
        ball.Add<CircleCollider2D>("radius", 0.5f, "isTrigger", true);
        ball.Add<WarlockBall_CS>("type", BulletType_E.b_big_e_big);
        ball.SetActive(false);
        Linear_eBullet_CS chain = EBullet<Linear_eBullet_CS>("V_Chain", BulletType_E.b_small_e_medium, 0f, 0.2f);
        // A gravity scale of 1 lets physics pull the chain down, unlike the boss body, which Body
        // sets to zero.
        chain.GetComponent<Rigidbody2D>().gravityScale = 1f;
        // The same cannon transform goes to this roaming component and to the boss's _cannon field
        // below.
        RandomOnScreen_Warlock_CS roam = b.gameObject.Add<RandomOnScreen_Warlock_CS>("_baseVelocity", 3f, "xRange", new Vector2(0.5f, 0.9f), "_cannon", cannon);
        Obj("Animation", b.gameObject).Add<Animator>();
        // The three chain sprites load by name through Asset. The wall and snow guns fire shells
        // with a 5 s fragment time, and _theTrapBullet3 is a shell with 2 s.
        b.Set("_machineGun1", mg, "_shotgun5Way", Mount<ShotgunNWay_eWeapon_CS>(cannon, "Shotgun5", 0.5f, 0f, MediumShot, "_projectiles", 5, "_maxAngle", 40f),
            "_gunLaser", Mount<Gun_eWeapon_CS>(cannon, "WallGun", 0.5f, -0.2f, Shell("V_WarlockWall", SmallShot, 5f)),
            "_gunSnow", Mount<Gun_eWeapon_CS>(cannon, "SnowGun", 0.5f, 0f, Shell("V_WarlockSnow", SmallShot, 5f)),
            "_shootGunWhileWall", Mount<ShotgunNWay_eWeapon_CS>(b, "WallShotgun", -1.2f, -0.6f, SmallShot, "_projectiles", 3, "_maxAngle", 20f),
            "_cannon", cannon, "_center", Child(b.gameObject, "Center", Vector3.zero), "_chainSpawnPoint", ball.transform, "_chainBullet", chain,
            "_chainSprites", new[] { Asset<Sprite>("Chain0"), Asset<Sprite>("Chain1"), Asset<Sprite>("Chain2") }, "_theTrapSpawn", Child(b.gameObject, "TrapSpawn", new Vector3(-1.5f, 0, 0)),
            "_theTrapBullet1", EBullet<Linear_eBullet_CS>("V_Trap1", BulletType_E.b_small_e_big, 4f, 0.15f), "_theTrapBullet2", EBullet<Linear_eBullet_CS>("V_Trap2", BulletType_E.b_small_e_big, 3f, 0.15f),
            "_theTrapBullet3", Shell("V_Trap3", SmallShot, 2f), "_laserBulletsContainer", Child(b.gameObject, "LaserBullets", Vector3.zero));
        return b.gameObject;
    }

    static GameObject Wraith()
    {
        Wraith_CS b = Body<Wraith_CS>("V_Wraith", 1000f, 350, 3f, 3f);
        Transform front = Turret(b, "FrontCannon", -1.2f, 0f), lateral = Turret(b, "LateralCannon", 0f, -1f);
        // The skull is a child object tagged EnemyBullet, with a 0.5 trigger circle, an animated
        // graphic and its own bullet component.
        GameObject skull = Child(b.gameObject, "Skull", new Vector3(-0.5f, 1f, 0)).gameObject;
        skull.tag = "EnemyBullet";
        skull.Add<CircleCollider2D>("radius", 0.5f, "isTrigger", true);
        Gfx(skull, "Skull").gameObject.Add<Animator>();
        skull.Add<WraithSkullBullet_CS>("type", BulletType_E.b_big_e_big);
        MachineGun_eWeapon_CS a1 = Spray(lateral, "LateralMachineGun", 0.5f, -0.2f, SmallShot, 6);
        // Only this gun sets _lookPlayer. The lateral shell gun below turns 20 degrees in 0.3 s,
        // and its shells wait 15 s before bursting.
        a1.gameObject.Add<RoteatingGun_CS>("_angleToRotate", 30f, "_timeOfRotation", 0.4f, "_loops", 2, "_lookPlayer", true);
        MachineGun_eWeapon_CS lateralGun = Spray(lateral, "LateralGun", 0.5f, 0.2f, Shell("V_WraithLateral", SmallShot, 15f), 6);
        lateralGun.gameObject.Add<RoteatingGun_CS>("_angleToRotate", 20f, "_timeOfRotation", 0.3f, "_loops", 2);
        MachineGun_eWeapon_CS frontMg = Spray(front, "FrontMachineGun", 0.5f, 0f, SmallShot, 6);
        frontMg.gameObject.Add<Wraith_RoteatingGun_CS>("_angleToRotate", 30f, "_timeOfRotation", 0.6f, "_loops", 2);
        LaserGun_eWeapon_CS orbital = Mount<LaserGun_eWeapon_CS>(b, "OrbitalLaser", 0f, 3f, Laser, "_shootForSeconds", 1.5f);
        // Turned -90 on z like the AngryBones orbital gun, so it aims down from 3 above the
        // centre.
        orbital.transform.localRotation = Quaternion.Euler(0, 0, -90f);
        LaserGun_eWeapon_CS bigLaser = Mount<LaserGun_eWeapon_CS>(front, "BigLaser", 0.6f, 0f, Laser, "_shootForSeconds", 2f);
        // Each laser gets its own Flash particle child as its _explosion.
        foreach (LaserGun_eWeapon_CS l in new[] { orbital, bigLaser }) l.Set("_explosion", Obj("Flash", l.gameObject).Add<ParticleSystem>());
        Linear_eBullet_CS radar1 = EBullet<Linear_eBullet_CS>("V_Radar1", BulletType_E.b_small_e_big, 0f, 0.15f), radar2 = EBullet<Linear_eBullet_CS>("V_Radar2", BulletType_E.b_small_e_big, 0f, 0.15f);
        // Kinematic bodies ignore forces and gravity and move only when code sets their motion.
        radar1.GetComponent<Rigidbody2D>().isKinematic = radar2.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject charge = Gfx(b.gameObject, "ElectroCharge").gameObject;
        // The electric charge starts hidden, while the orbital indicator stays active.
        charge.SetActive(false);
        GameObject indicator = Gfx(b.gameObject, "OrbitalIndicator").gameObject;
        // One nested shell feeds both A6 frag guns. The outer shell has 1.5 s to its burst and a
        // fragment life of 2, and its inner shells burst after 0.8 s.
        FragShot_eBullet_CS a6 = Shell("V_WraithA6", Shell("V_WraithA6Inner", SmallShot, 0.8f), 1.5f, 2f);
        // Same base velocity of 3 and x range of 0.5 to 0.9 as the Warlock's roaming.
        b.gameObject.Add<RandomOnScreen_Wraith_CS>("_baseVelocity", 3f, "xRange", new Vector2(0.5f, 0.9f));
        // _lateralGun_defragMachine is built with EWeapon as a separate prefab, not mounted on the
        // boss. _alerts holds two graphics made on the root.
        b.Set("_frontCannon", front, "_skull", skull.transform, "_lateralCannon", lateral, "_a1_laserGun", bigLaser, "_a1_machinegun", a1,
            "_a2_missileGun", Spray(b, "EyeMissiles", -1f, 0.5f, HomingMissile, 4), "_a2_radarShootgun", Mount<ShotgunNWay_eWeapon_CS>(b, "EyeShotgun", -1f, 0.3f, SmallShot, "_projectiles", 5, "_maxAngle", 40f),
            "_frontMachinegun", frontMg, "_gun2", Mount<Gun_eWeapon_CS>(b, "Gun2", -1.2f, -0.5f, BigShot), "_lateralGun", lateralGun,
            "_lateralGun_defragMachine", EWeapon<MachineGun_eWeapon_CS>("V_WraithDefrag", SmallShot, "_shoot_N_Bullets", 3, "_shootInterval", 0.1f),
            "_electroCHarge", charge, "_radarSPawn", Child(b.gameObject, "RadarSpawn", new Vector3(-1f, 0, 0)), "_radarBullet1", radar1, "_radarBullet2", radar2,
            "_orbitalLaserGun", orbital, "_alerts", new[] { Gfx(b.gameObject, "Alert0"), Gfx(b.gameObject, "Alert1") }, "_orbitalIndicator", indicator,
            "_a6_gun_fragshot1", Mount<Gun_eWeapon_CS>(b, "A6Frag1", -1.3f, 0.6f, a6), "_a6_gun_fragshot2", Mount<Gun_eWeapon_CS>(b, "A6Frag2", -1.3f, -0.6f, a6),
            "_machinegunSinusoide", Spray(b, "SineMachineGun", -1.3f, -0.8f, Sine, 6), "_a6_newBullet", Shell("V_WraithNew", SmallShot, 1f));
        return b.gameObject;
    }
}
