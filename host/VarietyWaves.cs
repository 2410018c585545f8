// The level's variety of waves: every wave class under its Waves/... folder with its level and type, each with
// the enemy it names, that enemy's behaviour, weapons and bullets; the hazards, mines and meteors grid, and the
// enemies the bosses send. Levels 0 to 4 are the ones a run from level 2 picks from.
using UnityEngine;
using static Builder;
using static Content;
using static VarietyKit;

/// <summary>
/// Register builds the shared bullet and weapon prefabs into the public static fields below, then
/// builds every wave on top of them. Enemies, weapons and waves read those fields at build time, so
/// they are null until Register has run.
/// </summary>
public static class VarietyWaves
{
    /// <summary>
    /// Folder paths that W passes to Wave as each wave's folder; hazards sit in a folder of their
    /// own rather than under Small, Medium or Big.
    /// </summary>
    const string Small = "Waves/Small/Old", Medium = "Waves/Medium/Old", Big = "Waves/Big/Old", Hazards = "Waves/Hazards";
    /// <summary>
    /// W passes Soon to every wave, just after its enemy. Often is the (min, max) pair most waves
    /// take as their random shot interval; a few pass tighter ranges instead, such as (0.5, 1) or
    /// (0.2, 0.6).
    /// </summary>
    static readonly Vector2 Soon = new Vector2(1f, 2f), Often = new Vector2(2f, 3.5f);

    // Bullets, weapons and enemies the bosses reuse.
    public static Linear_eBullet_CS SmallShot, MediumShot, BigShot;
    /// <summary>
    /// Frag and FragBomb carry SmallShot as their fragment, so SmallShot must already be built when
    /// they are.
    /// </summary>
    public static FragShot_eBullet_CS Frag;
    public static FragBomb_eBullet_CS FragBomb;
    public static Sinusoide_eBullet_CS Sine;
    public static IntelligentMissile_eBullet_CS HomingMissile;
    public static Granade_eBullet_CS Grenade;
    public static Mine_CS Mine;
    public static FollowMine_CS FollowMine;
    public static TntBullet_CS Tnt;
    public static MeteoriteBullet_CS Meteorite;
    public static DoubleFragmentation_CS DoubleFrag;
    public static Laser_ebullet_CS Laser;
    /// <summary>
    /// The plain gun loaded with SmallShot; most enemies, hazards, towers and boss enemies take it
    /// as their first weapon.
    /// </summary>
    public static Gun_eWeapon_CS Gun;
    /// <summary>
    /// The three boss enemies are set in Boss, which Waves calls last, so they stay null until
    /// Waves has run.
    /// </summary>
    public static ShadowGhost_CS Ghost;
    public static QuantumParadoxCharge_CS ParadoxCharge;
    public static QuantumParadoxAttack_CS ParadoxAttack;
    /// <summary>
    /// Every wave W builds, in build order. Composite searches it by type, and the loop at the end
    /// of Waves walks it to give spawners their enemy.
    /// </summary>
    public static readonly System.Collections.Generic.List<Base_Wave_CS> All = new System.Collections.Generic.List<Base_Wave_CS>();

    /// <summary>
    /// The order is required: Bullets fills the static bullets and Gun that Waves, Hazard, Walls
    /// and Boss pass into their prefabs. If the calls were swapped, those prefabs would be built
    /// with null bullets and weapons.
    /// </summary>
    public static void Register()
    {
        // Clearing first keeps a second Register from leaving the previous run's waves in All
        // beside the new ones.
        All.Clear();
        Resources();
        Bullets();
        Waves();
    }

    /// <summary>What the bullets and weapons load by path.</summary>
    static void Resources()
    {
        GameObject origin = Effect("LaserOrigin");
        EngineHost.RegisterResource("LaserOrigin", origin);
        EngineHost.RegisterResource("LaserEndParticles", Effect("LaserEndParticles"));
        EngineHost.RegisterResource("LaserCharge", Effect("LaserCharge"));
        EngineHost.RegisterResource("MissileSmoke", Effect("MissileSmoke"));
        GameObject area = Prefab("AreaExplosion");
        // The area explosion gets two child graphics, Big1 and Small1; their GameObjects, not the
        // renderers, go into _big1 and _small1.
        area.Add<AreaExplosion_CS>("_type", ExplosionType.BigExplosionNoFlash, "_big1", Gfx(area, "Big1").gameObject, "_small1", Gfx(area, "Small1").gameObject);
        // This one is registered under a path with an Explosions/ folder prefix, unlike the four
        // effects above.
        EngineHost.RegisterResource("Explosions/AreaExplosion", area);
    }

    static void Bullets()
    {
        // EBullet's numbers are speed, then trigger radius: 6 and 0.15 here. BigShot below doubles
        // the radius to 0.3 and turns toward where it moves.
        SmallShot = EBullet<Linear_eBullet_CS>("V_Small", BulletType_E.b_small_e_small, 6f, 0.15f);
        MediumShot = EBullet<Linear_eBullet_CS>("V_Medium", BulletType_E.b_small_e_medium, 7f, 0.15f);
        BigShot = EBullet<Linear_eBullet_CS>("V_Big", BulletType_E.b_big_e_big, 5f, 0.3f, "rotateTowardMovement", true);
        // The fragment is SmallShot, so Frag splits into six small linear bullets after 1.5
        // seconds.
        Frag = EBullet<FragShot_eBullet_CS>("V_Frag", BulletType_E.b_big_e_small, 4f, 0.25f, "_fragment", SmallShot, "_fragmentationTime", 1.5f, "_fragments", 6, "_shoots", 1);
        // FragBomb sets no fragment count; it gives its fragments a speed range of 4 to 6 through
        // fragsVelocity.
        FragBomb = EBullet<FragBomb_eBullet_CS>("V_FragBomb", BulletType_E.b_big_enemy_medium, 5f, 0.25f, "_fragment", SmallShot, "_fragmentationTime", 1.2f, "_shoots", 1, "fragsVelocity", new Vector2(4f, 6f));
        // EBullet gets a speed of 0. The motion values go into _fallVelocity instead, (-4, 0, 0),
        // pointing along -x. Both fragment fields hold SmallShot.
        DoubleFrag = EBullet<DoubleFragmentation_CS>("V_DoubleFrag", BulletType_E.b_big_e_small, 0f, 0.25f, "_fragment1", SmallShot, "_fragment2", SmallShot, "_fallVelocity", new Vector3(-4f, 0, 0));
        Sine = EBullet<Sinusoide_eBullet_CS>("V_Sine", BulletType_E.b_small_e_medium, 5f, 0.15f, "_omega", 6f, "_amplitude", 2f);
        Meteorite = EBullet<MeteoriteBullet_CS>("V_Meteorite", BulletType_E.b_big_e_big, 6f, 0.3f, "randomSpeed", 1f);
        // Only the meteorite gets a TrailRenderer, added to the prefab's root object.
        Meteorite.gameObject.Add<TrailRenderer>();

        // Destructible bullets are tagged Enemy (the player's shots hit them); their explosions hurt.
        HomingMissile = EBullet<IntelligentMissile_eBullet_CS>("V_Missile", BulletType_E.small_missile, 0f, 0.2f, "_baseVelocity", 4f, "_accelleration", 8f, "_maxSpeed", 5f, "_followDelay", 0.4f, "_precision", 3f, "_life", 5f);
        // The grenade's explosion comes 0.3 to 0.6 seconds after it stops, and its move time of 1
        // second varies by up to 0.2.
        Grenade = EBullet<Granade_eBullet_CS>("V_Grenade", BulletType_E.small_granade, 6f, 0.2f, "_moveTime", 1f, "_randomMoveTime", 0.2f, "_explodeAfterStopRange", new Vector2(0.3f, 0.6f), "_explosionDuration", 0.5f);
        Tnt = EBullet<TntBullet_CS>("V_Tnt", BulletType_E.big_granade, 6f, 0.2f, "_gravity", 1f, "explosionTime", 1.5f, "randomExplosionTime", new Vector2(-0.3f, 0.3f), "_explosionDuration", 0.7f);
        // Mines are built with speed 0; the mine waves set their speed through _mineVelocity (2 or
        // 1.5).
        Mine = EBullet<Mine_CS>("V_Mine", BulletType_E.Mine, 0f, 0.35f, "_life", 1f, "_explosionDuration", 0.7f);
        FollowMine = EBullet<FollowMine_CS>("V_FollowMine", BulletType_E.ProxMine, 0f, 0.35f, "_life", 1f, "_maxVel", 4f, "_escapeDistance", 5f, "_explosionDuration", 0.7f);
        // EBullet tagged these five EnemyBullet on the EnemyBullet layer; the loop overwrites both
        // on the root only. Burst sets the tag and layer of its Explosion child itself, so the
        // explosions stay EnemyBullet.
        foreach (EnemyBullet_CS b in new EnemyBullet_CS[] { HomingMissile, Grenade, Tnt, Mine, FollowMine })
        {
            // Setting tag through a component sets the tag of its GameObject.
            b.tag = "Enemy";
            b.gameObject.layer = EnemyLayer;
        }
        // Each explosion is a hidden trigger child of its bullet. The missile explodes as
        // big_missile with radius 0.8, although the missile itself is typed small_missile.
        HomingMissile.Set("_explosion", Burst<IntelligentMissileExplosion_CS>(HomingMissile, BulletType_E.big_missile, 0.8f));
        Grenade.Set("_explosion", Burst<IntelligentMissileExplosion_CS>(Grenade, BulletType_E.big_granade, 1.2f));
        // The TNT, mine and follow mine use MineExplosion_CS; the missile and grenade use
        // IntelligentMissileExplosion_CS.
        Tnt.Set("_explosion", Burst<MineExplosion_CS>(Tnt, BulletType_E.big_granade, 1.2f));
        Mine.Set("_explosion", Burst<MineExplosion_CS>(Mine, BulletType_E.Mine, 1.5f));
        FollowMine.Set("_explosion", Burst<MineExplosion_CS>(FollowMine, BulletType_E.ProxMine, 1.5f));
        // The follow area has a body of its own, so what enters it is told to the area and not to the mine.
        GameObject follow = Obj("FollowArea", FollowMine.gameObject);
        // At radius 3, the follow area reaches far beyond the mine's own body (0.35) and its
        // explosion (1.5).
        follow.Add<CircleCollider2D>("radius", 3f, "isTrigger", true);
        // A kinematic body with no gravity keeps the area fixed to the mine instead of being
        // pushed by physics.
        follow.Add<Rigidbody2D>("gravityScale", 0f, "isKinematic", true);
        follow.Add<FollowMineArea_CS>();

        // A beam laid along its gun: a long box that is there while the gun shoots.
        GameObject beam = Prefab("V_Laser");
        // The laser is built without EBullet, so it gets no Rigidbody2D and no velocity; it only
        // takes the bullet tag and layer.
        beam.tag = "EnemyBullet";
        beam.layer = EnemyBulletLayer;
        // The sprite is scaled to the collider's 12 by 0.4 size so the graphic and the hit area
        // match.
        Gfx(beam, "Beam").transform.localScale = new Vector3(12f, 0.4f, 1f);
        // An offset of 6 on a box 12 long runs the box from x = 0 to x = 12, so the beam starts at
        // the object's origin and reaches along +x.
        beam.Add<BoxCollider2D>("size", new Vector2(12f, 0.4f), "offset", new Vector2(6f, 0), "isTrigger", true);
        Laser = beam.Add<Laser_ebullet_CS>("type", BulletType_E.b_big_e_big);

        // EWeapon gives it the default muzzle flash; enemies fire it with the bullet passed to
        // their Foe call.
        Gun = EWeapon<Gun_eWeapon_CS>("V_Gun", SmallShot);
    }

    // ---- weapons

    static MachineGun_eWeapon_CS MachineGun(string name, EnemyBullet_CS bullet, int shots = 4) =>
        EWeapon<MachineGun_eWeapon_CS>(name, bullet, "_shoot_N_Bullets", shots, "_shootInterval", 0.15f, "_randomAngle", 5f);

    /// <summary>A machine gun that sweeps its tagged cannon while it shoots.</summary>
    static MachineGun_eWeapon_CS Sweeper(string name, EnemyBullet_CS bullet)
    {
        // Five shots 0.15 seconds apart, against the default four, so a burst spans 0.6 seconds
        // between its first and last shot.
        MachineGun_eWeapon_CS mg = MachineGun(name, bullet, 5);
        // The rotating gun turns a cannon tagged Enemy_Cannon. Every enemy here that is given a
        // Sweeper also gets Cannon(..., true), and that call is what sets the tag.
        mg.gameObject.Add<RoteatingGun_CS>("_angleToRotate", 40f, "_timeOfRotation", 0.4f, "_loops", 2, "_lookPlayer", true, "_default", true);
        return mg;
    }

    static LaserGun_eWeapon_CS LaserGun(string name, float seconds)
    {
        // Each laser gun fires the one shared Laser beam; only the firing time changes, 1.2 s or 2
        // s in Waves.
        LaserGun_eWeapon_CS gun = EWeapon<LaserGun_eWeapon_CS>(name, Laser, "_shootForSeconds", seconds);
        // A child Flash with a ParticleSystem serves as the gun's _explosion.
        return gun.Set("_explosion", Obj("Flash", gun.gameObject).Add<ParticleSystem>());
    }

    // ---- the waves

    static T W<T>(string folder, WaveType type, int level, Base_Enemy_CS enemy, params object[] fields) where T : Base_Wave_CS
    {
        // The prefab name is the class name plus the level: A1_Wave_CS at level 0 becomes
        // A1_Wave_CS_L0. The number chosen by type is 16 for Big, 13 for Medium, and 10 for
        // everything else, Hazard included.
        T wave = Wave<T>(folder, typeof(T).Name + "_L" + level, type, level, type == WaveType.Big ? 16f : type == WaveType.Medium ? 13f : 10f, enemy, Soon, fields);
        // Registering here is what lets Composite find the B1 and G1 waves and the closing loop
        // reach every spawner.
        All.Add(wave);
        return wave;
    }

    static void Waves()
    {
        // Each weapon is built once and reused by several enemies; the prefab names differ, so no
        // two calls share a prefab.
        MachineGun_eWeapon_CS mg = MachineGun("V_MachineGun", SmallShot);
        MachineGun_eWeapon_CS sineMg = MachineGun("V_SineMachineGun", Sine);
        // The missile launcher fires two homing missiles per burst instead of four.
        MachineGun_eWeapon_CS missileMg = MachineGun("V_MissileLauncher", HomingMissile, 2);
        PrecisionGun_eWeapon_CS precise = EWeapon<PrecisionGun_eWeapon_CS>("V_PrecisionGun", SmallShot, "_randomize", 5f);
        ShotgunNWay_eWeapon_CS fan = EWeapon<ShotgunNWay_eWeapon_CS>("V_Shotgun", SmallShot, "_projectiles", 3, "_maxAngle", 20f);
        // The cross guns hold FollowMine both as their base _bullet and in their own _bulletPrefab
        // field.
        CrossGuns_eWeapon_CS cross = EWeapon<CrossGuns_eWeapon_CS>("V_CrossGuns", FollowMine, "_bulletPrefab", FollowMine);
        // This is a bullet, built with EBullet and typed b_big_e_small; it moves along (-6, 0, 0),
        // pauses, mirrors, and fires SmallShot as its linear bullet.
        FragMachinegun_eBullet_CS fragMg = EBullet<FragMachinegun_eBullet_CS>("V_FragMachinegun", BulletType_E.b_big_e_small, 4f, 0.25f, "_fragTime", 1f, "_direction", new Vector3(-6f, 0, 0),
            "_pauseTime", 0.3f, "_fragShootTime", 0.2f, "_mirror", true, "_linearBullet", SmallShot);
        // The walls weapon fires fragMg, given both as its bullet and as _fragBullet, four times
        // within a maximum of 1 second.
        WallsOfBullets_eWeapon_CS walls = EWeapon<WallsOfBullets_eWeapon_CS>("V_WallsOfBullets", fragMg, "_fragBullet", fragMg, "_shoots", 4, "_maxTime", 1f);
        Gun_eWeapon_CS missileGun = EWeapon<Gun_eWeapon_CS>("V_MissileGun", HomingMissile);
        LaserGun_eWeapon_CS laserGun = LaserGun("V_LaserGun", 1.2f), bigLaser = LaserGun("V_BigLaserGun", 2f);

        // A: straight lines and cowards.
        A1_Enemy a1 = Foe<A1_Enemy>("V_A1_Enemy", 10, EnemySize.Small, Gun, Frag, "_fragBulletPrefab", Frag);
        // The movement component is added after Foe; Foe itself gives no movement.
        a1.gameObject.Add<Linear_Enemy_CS>();
        FromPoints(W<A1_Wave_CS>(Small, WaveType.Small, 0, a1, "_angle", 60f, "_velocity", 3f, "_shootRandom", Often), 4, 1f, 2, 0.4f, 3f, -3f);
        // A1_Wave_CS1 at level 1 reuses the same a1 prefab with a steeper angle, 70 against 60.
        FromPoints(W<A1_Wave_CS1>(Small, WaveType.Small, 1, a1, "_angle", 70f, "_velocity", 3f, "_shootRandom", Often), 2, 1f, 3, 0.4f, 2f, -2f);
        // A mid enemy's second pair goes in _weapon2Prefab and _bullet2Prefab; here a machine gun
        // firing SmallShot backs a gun firing MediumShot.
        A1_mid_Enemy a1m = Foe<A1_mid_Enemy>("V_A1_mid_Enemy", 40, EnemySize.Medium, Gun, MediumShot, "_weapon2Prefab", mg, "_bullet2Prefab", SmallShot);
        a1m.gameObject.Add<Linear_Enemy_CS>();
        FromPoints(W<A1_mid_Wave_CS>(Medium, WaveType.Medium, 0, a1m, "_angle", 70f, "_velocity", 2f, "_shootRandom", Often), 2, 2f, 1, 0f, 3f, -3f);
        A2_mid_Enemy a2m = Foe<A2_mid_Enemy>("V_A2_mid_Enemy", 40, EnemySize.Medium, Gun, BigShot, "_weapon2Prefab", fan, "_bullet2Prefab", SmallShot);
        a2m.gameObject.Add<Coward_Enemy_CS>("_endPositionView", 0.75f, "_duration", 2f, "_delay", 3f, "_randomX", 0.05f, "_randomY", 1f);
        // Wave classes name their shot interval field differently (_shootRandom, _randShoots,
        // _randShotInterval, _shootRandomTime), so each call uses the name its class declares.
        FromPoints(W<A2_mid_Wave_CS>(Medium, WaveType.Medium, 0, a2m, "_randShoots", Often), 2, 2f, 1, 0f, 2f, -2f);

        // B and C: curves, sines and cannons that aim.
        B1_Enemy b1 = Foe<B1_Enemy>("V_B1_Enemy", 10, EnemySize.Small, Gun, SmallShot);
        // The curve starts at 160 degrees and changes by 20 per update. After 1 second it
        // decreases by 20, until it stops at zero.
        b1.gameObject.Add<Curve_Enemy_CS>("_startAngle", 160f, "_angleForUpdate", 20f, "_decreaseAfter", 1f, "_angleDecrease", 20f, "_stopAtZero", true, "_velocity", 3f);
        FromPoints(W<B1_Wave_CS>(Small, WaveType.Small, 1, b1, "_shootRandom", Often), 4, 1f, 2, 0.5f, 3f, -3f);
        B2_mid_Enemy b2m = Foe<B2_mid_Enemy>("V_B2_mid_Enemy", 40, EnemySize.Medium, mg, SmallShot, "_weapon2Prefab", Gun, "_bullet2Prefab", MediumShot);
        // This wave is not passed to FromPoints; it carries its own enemy count, 2, and a 1 second
        // interval between them.
        W<B2_mid_Wave_CS>(Medium, WaveType.Medium, 1, b2m, "_shootRandomTime", Often, "_enemiesInterval", 1f, "_enemies", 2, "_randomizeViewPos", new Vector2(0.05f, 0), "_timeOfAnimation", 2f);
        C1_Enemy c1 = Foe<C1_Enemy>("V_C1_Enemy", 10, EnemySize.Small, Gun, Frag);
        c1.gameObject.Add<Sinusoide_Enemy_CS>("_velocity", 2.5f, "_amplitude", 2f, "_omega", 2f);
        // An untagged cannon: the spawn point moves under it to local (0.4, 0), so shots leave
        // from the turning cannon. No rotating gun is attached to it.
        Cannon(c1, false);
        FromPoints(W<C1_Wave_CS>(Small, WaveType.Small, 1, c1, "_shootRandom", Often, "_shootProb", 0.9f), 3, 1.2f, 3, 0.5f, 2f, -2f);
        C1_mid_Enemy c1m = Foe<C1_mid_Enemy>("V_C1_mid_Enemy", 40, EnemySize.Medium, Gun, MediumShot, "_weapon2Prefab", mg, "_bullet2Prefab", SmallShot);
        c1m.gameObject.Add<Accelleration_Enemy_CS>("_baseVelocity", 2f, "_stop", true, "_stopAfter", 2f, "_randStopAfter", 0.3f, "_decelerationTIme", 0.5f, "_stopTime", 3f, "_accelleration", 300f, "_randAccDirection", 10f);
        Cannon(c1m, false);
        // The shot range here is (0.5, 1), shorter than Often, with a 0.5 second gap between
        // bullets.
        FromPoints(W<C1_mid_Wave_CS>(Medium, WaveType.Medium, 1, c1m, "_shootRandom", new Vector2(0.5f, 1f), "_shootProb", 0.8f, "_bulletsInterval", 0.5f), 2, 2f, 1, 0f, 2.5f, -2.5f);
        C2_Enemy c2 = Foe<C2_Enemy>("V_C2_Enemy", 10, EnemySize.Small, precise, SmallShot);
        c2.gameObject.Add<Curve_Enemy_CS>("_startAngle", 170f, "_angleForUpdate", 15f, "_decreaseAfter", 1.5f, "_angleDecrease", 15f, "_stopAtZero", true, "_velocity", 3f);
        Cannon(c2, false);
        FromPoints(W<C2_Wave_CS>(Small, WaveType.Small, 1, c2, "_shootRandom", Often), 4, 1f, 2, 0.5f, 3f, -3f);
        C2_mid_Enemy c2m = Foe<C2_mid_Enemy>("V_C2_mid_Enemy", 40, EnemySize.Medium, Gun, MediumShot, "_weapon2Prefab", Gun, "_bullet2Prefab", Frag);
        c2m.gameObject.Add<Sinusoide_Enemy_CS>("_velocity", 1.5f, "_amplitude", 1.5f, "_omega", 1.5f);
        Cannon(c2m, false);
        FromPoints(W<C2_mid_Wave_CS>(Medium, WaveType.Medium, 1, c2m, "_shootRandom", Often, "_shootProb", 0.8f), 2, 2f, 1, 0f, 2f, -2f);

        // D and E: rotating guns, tweened entries and bottom guns.
        D1_Enemy d1 = Foe<D1_Enemy>("V_D1_Enemy", 12, EnemySize.Small, Sweeper("V_D1_Sweeper", SmallShot), SmallShot);
        // Tagged, because D1's weapon is a Sweeper and the rotating gun turns only a tagged
        // cannon.
        Cannon(d1, true);
        W<D1_Wave_CS>(Small, WaveType.Small, 2, d1, "_enemiesInterval", 1f, "_enemies", 3, "_randomizeViewPos", new Vector2(0.05f, 0), "_timeOfAnimation", 2f);
        D2_Enemy d2 = Foe<D2_Enemy>("V_D2_Enemy", 12, EnemySize.Small, Sweeper("V_D2_Sweeper", SmallShot), SmallShot);
        d2.gameObject.Add<Accelleration_Enemy_CS>("_baseVelocity", 2.5f, "_stopAfter", 2f, "_accelleration", 250f, "_randAccDirection", 15f);
        Cannon(d2, true);
        FromPoints(W<D2_Wave_CS>(Small, WaveType.Small, 2, d2, "_shootRandom", Often), 3, 1f, 2, 0.5f, 2f, -2f);
        // The second weapon is a separate four-shot machine gun firing MediumShot, not the shared
        // mg.
        D1_mid_Enemy d1m = Foe<D1_mid_Enemy>("V_D1_mid_Enemy", 40, EnemySize.Medium, mg, SmallShot, "_weapon2Prefab", MachineGun("V_D1_mid_Gun2", MediumShot), "_bullet2Prefab", MediumShot);
        Cannon(d1m, false);
        W<D1_mid_Wave_CS>(Medium, WaveType.Medium, 2, d1m, "_shootRandomTime", Often, "_enemiesInterval", 1f, "_enemies", 2, "_randomizeViewPos", new Vector2(0.05f, 0), "_timeOfAnimation", 2f);
        // Both weapons sweep: the first fires Frag, the second SmallShot.
        D2_mid_Enemy d2m = Foe<D2_mid_Enemy>("V_D2_mid_Enemy", 40, EnemySize.Medium, Sweeper("V_D2_mid_Sweeper", Frag), Frag, "_weapon2Prefab", Sweeper("V_D2_mid_Sweeper2", SmallShot), "_bullet2Prefab", SmallShot);
        d2m.gameObject.Add<Curve_Enemy_CS>("_startAngle", 170f, "_angleForUpdate", 10f, "_decreaseAfter", 2f, "_angleDecrease", 10f, "_stopAtZero", true, "_velocity", 2f);
        Cannon(d2m, true);
        FromPoints(W<D2_mid_Wave_CS>(Medium, WaveType.Medium, 2, d2m, "_shootRandomTime", Often, "_shootProb", 0.8f), 2, 2f, 1, 0f, 2.5f, -2.5f);
        D1_big_Enemy d1b = Foe<D1_big_Enemy>("V_D1_big_Enemy", 150, EnemySize.Big, Sweeper("V_D1_big_Sweeper", Frag), Frag, "_weapon2Prefab", Sweeper("V_D1_big_Sweeper2", SmallShot), "_bullet2Prefab", SmallShot);
        d1b.gameObject.Add<RandomOnScreen_Enemy_CS>("_baseVelocity", 2f);
        Cannon(d1b, true);
        // A big enemy is sent alone, with one group of one.
        FromRight(W<D1_big_Wave_CS>(Big, WaveType.Big, 2, d1b, "_randShotInterval", Often), 1, 0f, 1, 0f);
        // E1's second weapon fields are named _weapon2Pref and _weapon2Bullet, not _weapon2Prefab
        // and _bullet2Prefab like the mid enemies.
        E1_Enemy e1 = Foe<E1_Enemy>("V_E1_Enemy", 15, EnemySize.Small, Gun, Sine, "_weapon2Pref", sineMg, "_weapon2Bullet", Sine);
        // Spot's default angle of 180 makes the bottom mount face left. Its offset grows with
        // size: small (-0.4, -0.3), medium (-0.7, -0.5), big (-1.2, -0.8).
        e1.Set("_bottomSpawn", Spot(e1, "BottomSpawn", -0.4f, -0.3f));
        FromPoints(W<E1_Wave_CS>(Small, WaveType.Small, 2, e1, "_timeToReachTarget", 2f, "_pause", 2f, "_exitTime", 2f), 3, 1f, 2, 0.5f, 3f, -3f);
        E1_mid_Enemy e1m = Foe<E1_mid_Enemy>("V_E1_mid_Enemy", 40, EnemySize.Medium, sineMg, Sine, "_weapon2Prefab", mg, "_bullet2Prefab", MediumShot, "_weapon2BottomPrefab", mg);
        e1m.Set("_bottomSpawn", Spot(e1m, "BottomSpawn", -0.7f, -0.5f));
        FromPoints(W<E1_mid_Wave_CS>(Medium, WaveType.Medium, 2, e1m, "_timeToReachTarget", 2f, "_pause", 3f, "_exitTime", 2f, "_shootProb", 0.8f, "_randShoots", Often), 2, 2f, 1, 0f, 2.5f, -2.5f);
        // The big E1 has a bottom weapon for each of its two weapons: mg and sineMg.
        E1_big_Enemy e1b = Foe<E1_big_Enemy>("V_E1_big_Enemy", 150, EnemySize.Big, mg, MediumShot, "_weapon2Prefab", sineMg, "_bullet2Prefab", Sine, "_weapon1BottomPrefab", mg, "_weapon2BottomPrefab", sineMg);
        e1b.Set("_bottomSpawn", Spot(e1b, "BottomSpawn", -1.2f, -0.8f));
        e1b.gameObject.Add<RandomOnScreen_Enemy_CS>("_baseVelocity", 2f);
        FromRight(W<E1_big_Wave_CS>(Big, WaveType.Big, 3, e1b, "_randShoots", Often), 1, 0f, 1, 0f);
        // E2 has no second bullet; its bottom weapon is the walls weapon, fired after a 0.5 second
        // delay.
        E2_Enemy e2 = Foe<E2_Enemy>("V_E2_Enemy", 20, EnemySize.Small, mg, SmallShot, "_weapon2Delay", 0.5f, "_bottomWeaponPrefab", walls);
        e2.Set("_bottomSpawn", Spot(e2, "BottomSpawn", -0.4f, -0.3f));
        e2.gameObject.Add<Linear_Enemy_CS>();
        FromPoints(W<E2_Wave_CS>(Small, WaveType.Small, 2, e2, "_velocity", 2.5f, "_shootInterval", Often), 3, 1f, 2, 0.5f, 2f, -2f);
        // E2_mid's bottom weapon is the homing missile gun, delayed 0.5 seconds.
        E2_mid_Enemy e2m = Foe<E2_mid_Enemy>("V_E2_mid_Enemy", 40, EnemySize.Medium, sineMg, Sine, "_weapon2Prefab", mg, "_bullet2Prefab", MediumShot, "_weapon2BottomPrefab", missileGun, "_weapon2BottomDelay", 0.5f);
        e2m.Set("_bottomSpawn", Spot(e2m, "BottomSpawn", -0.7f, -0.5f));
        e2m.gameObject.Add<Curve_Enemy_CS>("_startAngle", 170f, "_angleForUpdate", 10f, "_decreaseAfter", 2f, "_angleDecrease", 10f, "_stopAtZero", true, "_velocity", 2f);
        FromPoints(W<E2_mid_Wave_CS>(Medium, WaveType.Medium, 3, e2m, "_randShoots", Often, "_w1_interval", 0.5f), 2, 2f, 1, 0f, 2.5f, -2.5f);

        // F and G: cowards, rectangles, lasers.
        F1_Enemy f1 = Foe<F1_Enemy>("V_F1_Enemy", 10, EnemySize.Small, precise, MediumShot);
        f1.gameObject.Add<Coward_Enemy_CS>("_endPositionView", 0.8f, "_duration", 2f, "_delay", 4f, "_randomX", 0.05f, "_randomY", 1f);
        // FromRight takes four values, while FromPoints here takes extra trailing values.
        FromRight(W<F1_Wave_CS>(Small, WaveType.Small, 3, f1, "_shots", 4, "_shotsInterval", 1f), 3, 1f, 2, 0.5f);
        F1_mid_Enemy f1m = Foe<F1_mid_Enemy>("V_F1_mid_Enemy", 40, EnemySize.Medium, mg, MediumShot, "_weapon2Prefab", missileMg, "_bullet2Prefab", HomingMissile);
        f1m.gameObject.Add<Coward_Enemy_CS>("_endPositionView", 0.75f, "_duration", 2f, "_delay", 5f, "_randomX", 0.05f, "_randomY", 1f);
        FromPoints(W<F1_mid_Wave_CS>(Medium, WaveType.Medium, 3, f1m, "_randomShoot", Often), 2, 2f, 1, 0f, 2f, -2f);
        F2_Enemy f2 = Foe<F2_Enemy>("V_F2_Enemy", 10, EnemySize.Small, fan, SmallShot);
        f2.gameObject.Add<Curve_Enemy_CS>("_startAngle", 150f, "_angleForUpdate", 25f, "_decreaseAfter", 1f, "_angleDecrease", 25f, "_stopAtZero", true, "_velocity", 3.5f);
        FromPoints(W<F2_Wave_CS>(Small, WaveType.Small, 3, f2, "_shootRandom", Often, "_shootProb", 0.9f), 4, 1f, 2, 0.4f, 3f, -3f);
        F2_mid_Enemy f2m = Foe<F2_mid_Enemy>("V_F2_mid_Enemy", 40, EnemySize.Medium, Gun, Grenade, "_weapon2Prefab", mg, "_bullet2Prefab", MediumShot);
        // Linear movement here gets an explicit direction, (-1.5, 0, 0); the other Linear_Enemy_CS
        // uses above keep the class's own direction.
        f2m.gameObject.Add<Linear_Enemy_CS>("_direction", new Vector3(-1.5f, 0, 0));
        FromPoints(W<F2_mid_Wave_CS>(Medium, WaveType.Medium, 3, f2m, "_randShotInterval", Often), 2, 2f, 1, 0f, 2f, -2f);
        G1_Enemy g1 = Foe<G1_Enemy>("V_G1_Enemy", 10, EnemySize.Small, Gun, DoubleFrag);
        g1.gameObject.Add<Sinusoide_Enemy_CS>("_velocity", 3f, "_amplitude", 2f, "_omega", 3f);
        FromRight(W<G1_Wave_CS>(Small, WaveType.Small, 3, g1, "_shootProb", 0.7f, "_shootRandom", Often), 3, 1f, 3, 0.4f);
        G1_mid_Enemy g1m = Foe<G1_mid_Enemy>("V_G1_mid_Enemy", 40, EnemySize.Medium, laserGun, Laser);
        g1m.gameObject.Add<Sinusoide_Enemy_CS>("_velocity", 1.5f, "_amplitude", 1f, "_omega", 1f);
        FromPoints(W<G1_mid_Wave_CS>(Medium, WaveType.Medium, 3, g1m, "_randShotInterval", Often), 2, 2f, 1, 0f, 2f, -2f);
        // The big G1 pairs the 1.2 second laser gun with the 2 second one, and both fire the
        // shared Laser.
        G1_big_Enemy g1b = Foe<G1_big_Enemy>("V_G1_big_Enemy", 150, EnemySize.Big, laserGun, Laser, "_weapon2Prefab", bigLaser, "_bullet2Prefab", Laser);
        g1b.gameObject.Add<RandomOnScreen_Enemy_CS>("_baseVelocity", 2f, "_stopMoveinArea", true, "_areaTime", 3f);
        FromRight(W<G1_big_Wave_CS>(Big, WaveType.Big, 3, g1b, "_randShoots", Often), 1, 0f, 1, 0f);
        G2_Enemy g2 = Foe<G2_Enemy>("V_G2_Enemy", 10, EnemySize.Small, Gun, FragBomb);
        g2.gameObject.Add<RectAngle_Enemy_CS>("_startAngle", 200f, "_moveFor", 5f, "_time", 1.5f, "_stopBeforeTurn", true, "_stopFor", 1f, "_curveAplitude", 3f, "_curveVelocity", 2f, "_exitTime", 3f);
        // The wave gets null as W's enemy and receives g2 through its _enemy field instead; the
        // closing loop falls back to that field.
        FromPoints(W<G2_Wave_CS>(Small, WaveType.Small, 3, null, "_enemy", g2, "_shootRandom", new Vector2(0.2f, 0.6f)), 2, 1.5f, 4, 0.3f, 2.5f, -2.5f);
        G2_mid_Enemy g2m = Foe<G2_mid_Enemy>("V_G2_mid_Enemy", 40, EnemySize.Medium, laserGun, Laser);
        g2m.gameObject.Add<RandomOnScreen_Enemy_CS>("_baseVelocity", 2f);
        // A single trailing value and one enemy: the mid G2 comes alone.
        FromPoints(W<G2_mid_Wave_CS>(Medium, WaveType.Medium, 4, g2m, "_randShotInterval", Often), 1, 0f, 1, 0f, 0f);

        // H: curves with angles, alternating heights, carriers of smaller enemies.
        H1_Enemy h1 = Foe<H1_Enemy>("V_H1_Enemy", 10, EnemySize.Small, Gun, BigShot);
        // No _startAngle is set on the enemy, because the H1 wave gives start angles as a range,
        // 150 to 170, along with the per-update angle.
        h1.gameObject.Add<Curve_Enemy_CS>("_decreaseAfter", 1f, "_angleDecrease", 20f, "_stopAtZero", true, "_velocity", 3.5f);
        FromPoints(W<H1_Wave_CS>(Small, WaveType.Small, 4, h1, "_shootRandom", Often, "_startAngle", new Vector2(150f, 170f), "_angleFoUpdate", new Vector2(10f, 30f)), 4, 1f, 2, 0.4f, 3f, -3f);
        H2_Enemy h2 = Foe<H2_Enemy>("V_H2_Enemy", 10, EnemySize.Small, fan, SmallShot);
        // The two height ranges are disjoint, (0.1, 0.4) and (0.6, 0.9).
        h2.gameObject.Add<AlternateY_Enemy_CS>("_velocity", 2f, "_Y_Velocity", 3f, "_topRange", new Vector2(0.6f, 0.9f), "_bottomRange", new Vector2(0.1f, 0.4f));
        FromRight(W<H2_Wave_CS>(Small, WaveType.Small, 4, h2, "_shootRandom", Often), 3, 1f, 2, 0.5f);
        H1_mid_Enemy h1m = Foe<H1_mid_Enemy>("V_H1_mid_Enemy", 40, EnemySize.Medium, Gun, Tnt, "_weapon2Prefab", mg, "_bullet2Prefab", MediumShot);
        h1m.gameObject.Add<RandomY_Enemy_CS>("_velocity", 1.5f, "_Y_Velocity", 2f, "_Y_Range", 2f);
        FromRight(W<H1_mid_Wave_CS>(Medium, WaveType.Medium, 4, h1m, "_randShotInterval", Often), 2, 2f, 1, 0f);
        // The mid H2 carries h2 and releases two of them 0.5 seconds apart, so h2 must be built
        // before this line.
        H2_mid_Enemy h2m = Foe<H2_mid_Enemy>("V_H2_mid_Enemy", 50, EnemySize.Medium, Gun, MediumShot, "_enemyToSpawn", h2, "_spawns", 2, "_spawnInterval", 0.5f);
        // The carried enemies leave from a point 0.8 below the centre, facing 180 degrees by
        // Spot's default.
        h2m.Set("_enemySpawnPoint", Spot(h2m, "EnemySpawn", 0, -0.8f), "_smoke", Obj("Smoke", h2m.gameObject).Add<ParticleSystem>());
        FromPoints(W<H2_mid_Wave_CS>(Medium, WaveType.Medium, 4, h2m, "_randShotInterval", Often, "_changePositionNTimes", 5, "_animTimeRange", new Vector2(1.5f, 2.5f)), 1, 0f, 1, 0f, 0f);

        // Drills and rolls: kamikazes and sines that only ram.
        Drill_Enemy drill = Foe<Drill_Enemy>("V_Drill_Enemy", 8, EnemySize.Small, Gun, SmallShot);
        drill.gameObject.Add<Kamikaze_Enemy_CS>("_precision", 3f);
        // The drill's Gun and SmallShot are only what Foe requires; the group comment above says
        // drills only ram.
        FromRight(W<Drill_Random_Wave_CS>(Small, WaveType.Small, 0, drill), 3, 1f, 2, 0.5f);
        DrillSin_Enemy drillSin = Foe<DrillSin_Enemy>("V_DrillSin_Enemy", 8, EnemySize.Small, Gun, SmallShot);
        drillSin.gameObject.Add<Sinusoide_Enemy_CS>("_velocity", 4f, "_amplitude", 3f, "_omega", 3f);
        FromRight(W<Drill_RandomSin_Wave_CS>(Small, WaveType.Small, 2, drillSin), 3, 1f, 3, 0.4f);
        // This level 4 variant gets a right-side random spawner added directly, not through
        // FromRight: four groups of two, 0.4 s apart, kept between 0.15 and 0.85.
        W<Drill_RandomSin_Wave_CS1>(Small, WaveType.Small, 4, drillSin).gameObject.Add<SpawnRightRandom_Wave_CS1>("_groups", 4, "_groupsInterval", 1f, "_enemies", 2, "_enemiesInterval", 0.4f, "_topMargin", 0.85f, "_bottomMargin", 0.15f);
        Roll_Enemy roll = Foe<Roll_Enemy>("V_Roll_Enemy", 8, EnemySize.Small, Gun, SmallShot);
        // The roll graphic's transform goes to _roll, separate from the main graphic Foe builds.
        roll.Set("_roll", Gfx(roll.gameObject, "Roll").transform);
        roll.gameObject.Add<Kamikaze_Enemy_CS>("_precision", 2.5f);
        FromRight(W<Roll_Random_Wave_CS>(Small, WaveType.Small, 1, roll), 3, 1f, 2, 0.5f);
        RollSin_Enemy rollSin = Foe<RollSin_Enemy>("V_RollSin_Enemy", 8, EnemySize.Small, Gun, SmallShot);
        rollSin.Set("_roll", Gfx(rollSin.gameObject, "Roll").transform);
        rollSin.gameObject.Add<Sinusoide_Enemy_CS>("_velocity", 3.5f, "_amplitude", 2f, "_omega", 2f);
        FromRight(W<Roll_RandomSin_Wave_CS>(Small, WaveType.Small, 3, rollSin), 3, 1f, 2, 0.5f);

        // Composite must run after the B1 and G1 waves are in All, and the loop below after all
        // four calls, so that hazard and wall spawners are covered too.
        Hazard();
        Walls();
        Composite();
        Boss();
        // Waves that call SpawnEnemies without a prefab leave it to their spawner, which gets the wave's enemy.
        foreach (Base_Wave_CS wave in All)
        {
            // Only waves carrying a SpawnFromPoints_Wave_CS component are touched; the others pass
            // untouched.
            SpawnFromPoints_Wave_CS points = wave.GetComponent<SpawnFromPoints_Wave_CS>();
            // The ?? picks _enemy when _enemyPrefab holds null. If both are null, null is passed
            // on.
            if (points != null) points.SetEnemyPrefab((Base_Enemy_CS)wave.Get("_enemyPrefab") ?? (Base_Enemy_CS)wave.Get("_enemy"));
        }
    }

    /// <summary>A hazard drifting left: a trigger body with a renderer, a weapon and a straight course.</summary>
    static T Drifter<T>(string name, float life, Base_eWeapon_CS weapon, EnemyBullet_CS bullet, float speed, params object[] fields) where T : Base_Enemy_CS
    {
        // EnemySize.Hazard matches none of Radius's named cases, so hazards get the small radius,
        // 0.4.
        T e = Foe<T>(name, life, EnemySize.Hazard, weapon, bullet, fields);
        // The drift speed becomes a leftward direction: 3 gives (-3, 0, 0).
        e.gameObject.Add<Linear_Enemy_CS>("_direction", new Vector3(-speed, 0, 0));
        return e;
    }

    /// <summary>Turrets riding a turning frame: the towers of H_C, H_E, H_F and H_H.</summary>
    static SubTower_Enemy_CS[] Towers(Base_Enemy_CS owner, int n, Base_eWeapon_CS weapon, EnemyBullet_CS bullet)
    {
        // Main is the frame the towers hang on; it is stored in _main only when the owner's class
        // has that field.
        Transform main = Child(owner.gameObject, "Main", Vector3.zero);
        owner.SetSome("_main", main);
        SubTower_Enemy_CS[] towers = new SubTower_Enemy_CS[n];
        for (int i = 0; i < n; i++)
        {
            // Towers are spaced evenly around the circle: four at 0, 90, 180 and 270 degrees,
            // three at 0, 120 and 240.
            float a = i * 360f / n;
            // Each tower sits 1.2 from the centre along its angle (at 90 degrees, (0, 1.2)) and is
            // turned to that angle, so it faces outward.
            Transform t = Child(main.gameObject, owner.name + "_Tower" + i, Quaternion.Euler(0, 0, a) * Vector3.right * 1.2f, a);
            GameObject go = t.gameObject;
            Rigidbody2D rb = Body(go, "Enemy", EnemyLayer, 0.35f, true);
            SpriteRenderer r = Gfx(go);
            r.gameObject.Add<EnemyOnBecomeInvisible_CS>();
            // Every tower has 10 life and hazard size. Its spawn point at local (0.35, 0) lies on
            // the edge of its 0.35 body, on the outward side.
            towers[i] = go.Add<SubTower_Enemy_CS>("_life", 10f, "_enemySize", EnemySize.Hazard, "_weaponPrefab", weapon, "_bulletPrefab", bullet, "_rb", rb, "_renderer", r,
                "_spawnpoint", Child(go, "Spawnpoint", new Vector3(0.35f, 0, 0)), "_shieldSpawn", Child(go, "ShieldSpawn", Vector3.zero));
        }
        // Unlike _main, _enemies is set with Set rather than SetSome.
        owner.Set("_enemies", towers);
        return towers;
    }

    static void Hazard()
    {
        H_B_CS hb = Drifter<H_B_CS>("V_H_B", 8, Gun, Frag, 3f);
        // The four trailing values here, against two in most calls, give this hazard four
        // positions.
        FromPoints(W<H_B_Wave>(Hazards, WaveType.Hazard, 1, hb, "_shootRandom", Often), 4, 0.8f, 2, 0.4f, 4f, 1.5f, -1.5f, -4f);
        // H_C drifts at 1.5, half the speed of H_B.
        H_C_CS hc = Drifter<H_C_CS>("V_H_C", 20, Gun, SmallShot, 1.5f, "_rotation", 60f);
        Towers(hc, 4, Gun, MediumShot);
        FromPoints(W<H_C_Wave>(Hazards, WaveType.Hazard, 2, hc, "_shootRandom", Often), 2, 2f, 1, 0f, 2.5f, -2.5f);
        H_D_CS hd = Drifter<H_D_CS>("V_H_D", 8, Gun, Sine, 2.5f);
        FromPoints(W<H_D_Wave>(Hazards, WaveType.Hazard, 3, hd, "_shootRandom", Often), 3, 1f, 2, 0.4f, 3.5f, -3.5f);
        // H_E turns the other way, -45, and gets two base sprites.
        H_E_CS he = Drifter<H_E_CS>("V_H_E", 20, Gun, SmallShot, 1.5f, "_rotation", -45f, "_basesSprites", new[] { Asset<Sprite>("BaseA"), Asset<Sprite>("BaseB") });
        // H_E's towers fire a three-way fan 15 degrees wide, instead of the 20 degrees of the
        // shared shotgun.
        Towers(he, 4, EWeapon<ShotgunNWay_eWeapon_CS>("V_TowerShotgun", SmallShot, "_projectiles", 3, "_maxAngle", 15f), SmallShot);
        FromPoints(W<H_E_Wave>(Hazards, WaveType.Hazard, 4, he, "_shootRandom", Often), 2, 2f, 1, 0f, 2f, -2f);
        H_F_CS hf = Drifter<H_F_CS>("V_H_F", 20, Gun, SmallShot, 1.5f, "_2TowerTime", 0.6f);
        Towers(hf, 3, Gun, BigShot);
        FromPoints(W<H_F_Wave>(Hazards, WaveType.Hazard, 0, hf, "_shootRandom", Often), 2, 2.5f, 1, 0f, 2f, -2f);
        H_G_CS hg = Drifter<H_G_CS>("V_H_G", 8, Gun, MediumShot, 2.5f);
        // An untagged cannon serves as the turret; the look-at-player component on it turns its
        // Turret sprite.
        Transform turret = Cannon(hg, false);
        turret.gameObject.Add<Hazard_LookPlayer_CS>("_sprite", Gfx(turret.gameObject, "Turret").transform, "_precision", 4f, "_particles", Obj("Sparks", turret.gameObject).Add<ParticleSystem>());
        FromPoints(W<H_G_Wave>(Hazards, WaveType.Hazard, 2, hg, "_shootRandom", Often), 3, 1f, 2, 0.5f, 3f, -3f);
        H_H_CS hh = Drifter<H_H_CS>("V_H_H", 20, Gun, SmallShot, 1.2f, "_rotationVelocity", 90f);
        Towers(hh, 3, Gun, MediumShot);
        FromPoints(W<H_H_Wave>(Hazards, WaveType.Hazard, 3, hh, "_shootRandom", Often), 2, 2.5f, 1, 0f, 2f, -2f);
        // The mine waves have no enemy; each sets its mine prefab, and H_L uses follow mines.
        W<H_I_Wave>(Hazards, WaveType.Hazard, 1, null, "_mines", 8, "_minesInterval", new Vector2(0.4f, 0.8f), "_minePrefab", Mine, "_mineVelocity", 2f);
        W<H_L_Wave>(Hazards, WaveType.Hazard, 2, null, "_mines", 6, "_minesInterval", new Vector2(0.5f, 1f), "_minePrefab", FollowMine, "_mineVelocity", 1.5f);
        W<H_M_Wave>(Hazards, WaveType.Hazard, 4, null, "_minePrefab", Mine, "_mineVelocity", 1.5f);
        // Columns and rows are given as floats; the meteor grid drops plain mines.
        W<Meteors_Grid_Wave_CS>(Hazards, WaveType.Hazard, 0, null, "_meteorVelocity", 2f, "_columns", 5f, "_rows", 5f, "_minePrefab", Mine);
    }

    /// <summary>W_A: a wall of bricks with tower cannons built into the wave, scrolling left together.</summary>
    static void Walls()
    {
        // The wall's wave has no enemy prefab; its enemies are the towers built inside it below.
        W_A_Wave_CS wa = W<W_A_Wave_CS>(Big, WaveType.Big, 2, null, "_speed", 1.5f, "_shootRandom", new Vector2(1f, 2f));
        GameObject bricks = Obj("Bricks", wa.gameObject);
        // The bricks start 12 units to the right of the wave's origin.
        bricks.transform.localPosition = new Vector3(12f, 0, 0);
        // Five bricks are stacked 2 apart: i = 0 to 4 gives y = -4, -2, 0, 2, 4.
        for (int i = 0; i < 5; i++) Gfx(bricks, "Brick" + i).transform.localPosition = new Vector3(0, i * 2f - 4f, 0);
        Base_Enemy_CS[] towers = new Base_Enemy_CS[3];
        for (int i = 0; i < towers.Length; i++)
        {
            // The towers are enemies inside the wave's prefab, so they are built here rather than as prefabs.
            GameObject go = Obj("W_A_Tower" + i, wa.gameObject);
            // Three towers at y = -3, 0 and 3, half a unit in front of the bricks at x 11.5.
            go.transform.localPosition = new Vector3(11.5f, i * 3f - 3f, 0);
            Rigidbody2D rb = Body(go, "Enemy", EnemyLayer, 0.5f, true);
            SpriteRenderer r = Gfx(go);
            r.gameObject.Add<EnemyOnBecomeInvisible_CS>();
            // The cast gives both branches of the ?: a common type. Only the middle tower (i == 1)
            // fires cross guns with follow mines; the others use Gun.
            towers[i] = go.Add<W_A_TowerCannon_CS>("_life", 25f, "_enemySize", EnemySize.Small, "_weaponPrefab", i == 1 ? (Base_eWeapon_CS)EWeapon<CrossGuns_eWeapon_CS>("V_TowerCross", FollowMine, "_bulletPrefab", FollowMine) : Gun,
                "_bulletPrefab", SmallShot, "_rb", rb, "_renderer", r, "_spawnpoint", Child(go, "Spawnpoint", new Vector3(-0.5f, 0, 0), 180f), "_shieldSpawn", Child(go, "ShieldSpawn", Vector3.zero));
        }
        // The bricks get their own movement component, stored in _bricks alongside the towers.
        wa.Set("_enemies", towers, "_bricks", bricks.Add<W_Bricks_Movement_CS>());
    }

    /// <summary>MultipleWavesSpawner: two small waves started at offsets, under one big wave.</summary>
    static void Composite()
    {
        // Find returns the first wave of each type in All, that is, the B1 and G1 waves built
        // earlier in Waves.
        Base_Wave_CS first = All.Find(w => w is B1_Wave_CS), second = All.Find(w => w is G1_Wave_CS);
        // Offsets pair with waves by index: B1 starts at 0 s, G1 at 3 s.
        W<MultipleWavesSpawner_CS>(Big, WaveType.Big, 1, null, "waves", new[] { first, second }, "wavesOffsetTime", new[] { 0f, 3f });
    }

    /// <summary>The enemies bosses send: ghosts, paradox charges and paradox shadows with their weapons.</summary>
    static void Boss()
    {
        Ghost = Foe<ShadowGhost_CS>("V_ShadowGhost", 15, EnemySize.Medium, Gun, SmallShot);
        // The ghost crosses at 9, and the paradox charge below at 15, both far faster than any
        // wave enemy.
        Ghost.gameObject.Add<Linear_Enemy_CS>("_direction", new Vector3(-9f, 0, 0));
        ParadoxCharge = Foe<QuantumParadoxCharge_CS>("V_ParadoxCharge", 30, EnemySize.Medium, Gun, SmallShot);
        ParadoxCharge.gameObject.Add<Linear_Enemy_CS>("_direction", new Vector3(-15f, 0, 0));
        ParadoxAttack = Foe<QuantumParadoxAttack_CS>("V_ParadoxAttack", 60, EnemySize.Medium, Gun, SmallShot);
        // The renderer and collider already on the object go to sprite and coll. The paradox
        // attack chooses among three weapons: Gun, a six-shot machine gun firing MediumShot, and a
        // five-way fan 30 degrees wide.
        ParadoxAttack.Set("sprite", ParadoxAttack.GetRenderer(), "coll", ParadoxAttack.GetComponent<Collider2D>(),
            "possibleWeapons", new Base_eWeapon_CS[] { Gun, MachineGun("V_ParadoxMachineGun", MediumShot, 6), EWeapon<ShotgunNWay_eWeapon_CS>("V_ParadoxShotgun", MediumShot, "_projectiles", 5, "_maxAngle", 30f) });
    }
}
