// The Resources content and the game's data assets, made in code with blank placeholder art and sound: the
// prefabs the code loads by path (waves, shields, materials, muzzle flashes, explosions, the boss presentation)
// and the assets the scenes point at (player weapons, meteors, cargo and meteor waves, bosses, the tutorial's
// waves). Enemies, weapons and waves come from small table-like helpers, so more can be added a line each.
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static class Content
{
    public static PowerupData_CS PowerupData;
    public static MeteorsData_CS MeteorsData;
    public static WavesData_CS WavesData;

    // Assets the level scene points at.
    public static GameData_ScriptableObject GameData;
    public static GameObject[] Bosses;
    public static Base_Wave_CS[] CargoWaves;
    public static MeteorWave_CS[] MeteorWaves;
    public static Tutorial_Wave_CS TutorialWave;
    public static Tutorial_big_Wave_CS TutorialCargoWave;
    public static Weapon_CS CargoWeapon;
    public static GameObject BlackParadox;
    public static Explosion_CS[] Explosions;   // by ExplosionType
    public static Collision_CS[] Collisions;   // by CollisionType
    public static PlayerExplosion_CS PlayerExplosion;
    public static GameObject PowerupTakeEffect, Missile, Clouds, KinetikLines, ShootingStar;
    public static GameObject[] Backgrounds;
    public static Chip_CS Chip;
    public static CollectiblePowerUp_CS CollectiblePowerUp;
    public static Transform Warning;
    public static Credits_CS Credits;

    public const int EnemyLayer = 9, PlayerLayer = 10, PlayerBulletLayer = 11, EnemyBulletLayer = 12;

    // The levels a wave can be picked for from level 2: the dice pick at most two levels away.
    private static readonly int[] WaveLevels = { 0, 1, 2, 3, 4 };

    public static void Register()
    {
        // Clears the material cached by an earlier Register call, so SpriteMaterial looks up
        // Sprites-Default again.
        _spriteMaterial = null;
        // Fresh data objects on every call. Everything below fills these four, so they have to
        // exist before Weapons, Meteors and Waves run.
        PowerupData = ScriptableObject.CreateInstance<PowerupData_CS>();
        MeteorsData = ScriptableObject.CreateInstance<MeteorsData_CS>();
        WavesData = ScriptableObject.CreateInstance<WavesData_CS>();
        GameData = ScriptableObject.CreateInstance<GameData_ScriptableObject>();

        foreach (string m in new[] { "FlashMaterialDamage", "FlashMaterialCorrosion", "ProjectileGlow", "Weapon_charge_material" })
        {
            EngineHost.RegisterResource(m, Asset<Material>(m));
        }
        // Each flash is registered as "MuzzleFlash" plus its size, e.g. "MuzzleFlashBig", the path
        // the flashes are loaded by.
        foreach (string size in new[] { "Small", "Medium", "Big", "Huge" })
        {
            GameObject flash = Prefab("MuzzleFlash" + size);
            Gfx(flash, "Flash");
            flash.Add<MuzzleFlash_CS>();
            EngineHost.RegisterResource("MuzzleFlash" + size, flash);
        }
        foreach (string size in new[] { "Small", "Medium" })
        {
            foreach (string color in new[] { "blue", "violet" })
            {
                GameObject shield = Prefab(size + "EnemyShield_" + color);
                shield.tag = "Enemy";
                shield.layer = EnemyLayer;
                // Small shields get a 0.7 trigger radius and medium ones 1.2, a little larger than
                // the 0.5 and 0.8 bodies of the small and medium enemies.
                shield.Add<CircleCollider2D>("radius", size == "Small" ? 0.7f : 1.2f, "isTrigger", true);
                Sprite(shield);
                FlashColor_CS flash = shield.Add<FlashColor_CS>("_maxValue", 0.4f, "_flashTime", 0.1f);
                shield.Add<EnemyShield_CS>("_isSmall", size == "Small", "_flashColor", flash);
                // The path is "Shield/" plus the prefab name, e.g.
                // "Shield/MediumEnemyShield_violet".
                EngineHost.RegisterResource("Shield/" + shield.name, shield);
            }
        }
        GameObject bossExplosion = Prefab("BossExplosion");
        bossExplosion.Add<BossExplosion_CS>("_slowExplosion", Gfx(bossExplosion, "Slow").gameObject, "_explosionsAnimations", Blasts(bossExplosion, 4),
            "_smallExplosion", Gfx(bossExplosion, "Small").gameObject);
        // LevelAssets loads this by the same path for the credits, so it is registered before
        // LevelAssets runs.
        EngineHost.RegisterResource("Explosions/BossExplosion", bossExplosion);
        EngineHost.RegisterResource("BossPresentation", BossPresentation());

        // Order matters. Weapons sets PowerupData.baseGun before Items.Register reads it for the
        // firing drone. Meteors fills MeteorWaves before LevelAssets takes MeteorWaves[0] for the
        // credits.
        Weapons();
        Meteors();
        Waves();
        Bosses = new GameObject[7];
        GameObject reaper = Reaper();
        // All seven level slots hold the same Reaper object.
        for (int level = 0; level < Bosses.Length; level++) Bosses[level] = reaper;
        LevelAssets();
        Variety.Register();
    }

    // ---- parts

    /// <summary>A child object at a local position (rotated by z degrees).</summary>
    public static Transform Child(GameObject parent, string name, Vector3 position, float z = 0f)
    {
        Transform t = Obj(name, parent).transform;
        t.localPosition = position;
        // z is in degrees about the local z axis, so 180 turns a child to face left.
        t.localRotation = Quaternion.Euler(0, 0, z);
        return t;
    }

    /// <summary>A child with a blank sprite: what the code looks up as the object's renderer.</summary>
    public static SpriteRenderer Gfx(GameObject parent, string name = "Sprite")
    {
        return Sprite(Obj(name, parent), name);
    }

    /// <summary>A blank sprite on the object itself, with the default sprite material as every sprite has.</summary>
    public static SpriteRenderer Sprite(GameObject go, string name = null)
    {
        SpriteRenderer r = go.Add<SpriteRenderer>();
        // The sprite asset is named after the child, or after the object itself when no name is
        // given.
        r.sprite = Asset<Sprite>(name ?? go.name);
        r.sharedMaterial = SpriteMaterial;
        return r;
    }

    private static Material _spriteMaterial;
    /// <summary>
    /// Looked up once and then cached until Register clears it.
    /// </summary>
    public static Material SpriteMaterial => _spriteMaterial != null ? _spriteMaterial : (_spriteMaterial = Asset<Material>("Sprites-Default"));

    /// <summary>Tag, layer, a trigger circle and a rigidbody without gravity (kinematic bodies ignore forces).</summary>
    public static Rigidbody2D Body(GameObject go, string tag, int layer, float radius, bool kinematic)
    {
        go.tag = tag;
        go.layer = layer;
        go.Add<CircleCollider2D>("radius", radius, "isTrigger", true);
        // Gravity is always zero here. Only the kinematic flag changes between callers.
        return go.Add<Rigidbody2D>("gravityScale", 0f, "isKinematic", kinematic);
    }

    public static GameObject Effect(string name)
    {
        GameObject go = Prefab(name);
        Gfx(go);
        go.Add<ParticleSystem>();
        return go;
    }

    /// <summary>Blank explosion sprites under a parent: templates that an explosion sequence clones.</summary>
    public static GameObject[] Blasts(GameObject parent, int n)
    {
        GameObject[] list = new GameObject[n];
        // Children are named Blast0 to Blast(n-1).
        for (int i = 0; i < n; i++) list[i] = Gfx(parent, "Blast" + i).gameObject;
        return list;
    }

    // ---- player weapons

    public static Shell_CS Shell;

    private static void Weapons()
    {
        GameObject shell = Prefab("Shell");
        Gfx(shell);
        // The shell is the only body here with gravity 1, so ejected shells fall while shots fly
        // straight.
        shell.Add<Rigidbody2D>("gravityScale", 1f);
        Shell = shell.Add<Shell_CS>();

        Projectile_CS baseShot = Projectile<BaseProjectile_CS>("BaseProjectile", 10f, 18f);
        BaseWeapon_CS baseGun = PlayerGun<BaseWeapon_CS>("BaseGun", "Base gun", "Standard issue blaster", baseShot, 0.1f, MuzzleFlashType.Small);
        MachineGun_CS machineGun = PlayerGun<MachineGun_CS>("MachineGun", "Machine gun", "Fast and inaccurate", Projectile<BaseProjectile_CS>("MachineGunProjectile", 7f, 20f), 0.07f, MuzzleFlashType.Medium);
        machineGun.Set("_maxInaccuracy", 6f);
        // The cargo drops the machine gun, the same object tier rewards hand out.
        CargoWeapon = machineGun;

        // The player starts with the base gun alone.
        GameData.playerWeapons = new Weapon_CS[] { baseGun };
        PowerupData.baseGun = baseGun;
        PowerupData.weapons = new Weapons[3];
        // All three tiers offer only the machine gun. Each tier gets its own Weapons entry and
        // array, named Tier0 to Tier2.
        for (int tier = 0; tier < 3; tier++) PowerupData.weapons[tier] = new Weapons { name = "Tier" + tier, weapon = new Weapon_CS[] { machineGun } };

        GameObject item = Prefab("HullPlating");
        // 0.25 is the +25% the description promises.
        StatsItem_CS stats = item.Add<StatsItem_CS>("stats", new[] { Stats.Health }, "statsIncrease", new[] { 0.25f });
        Item_CS hull = item.Add<Item_CS>("modules", new ItemModule_CS[] { stats }, "name", "Hull plating", "description", "+25% health");
        // Must follow the baseGun assignment above, because Items builds the firing drone's gun
        // from baseGun's projectile.
        Items.Register(hull);
        PowerupData.collectibles = new[] { Collectible("RepairKit"), Collectible("ParadoxBattery") };

        BlackParadox = Prefab("BlackParadox");
        Gfx(BlackParadox);
        Obj("Light", BlackParadox).Add<LightBender>();
        GameObject disappear = Effect("ParadoxDisappear");
        Gfx(disappear, "Glow");
        // The mask is bit 9 alone (value 512), so only the enemy layer is searched.
        BlackParadox.Add<BlackParadox_CS>("_mask", (LayerMask)(1 << EnemyLayer), "_disappearEffect", disappear.transform,
            "_startupDelay", 0.1f, "_findEnemyRate", 0.3f, "_overlapRadius", 20f, "possibleWeapons", new Weapon_CS[] { baseGun, machineGun },
            "spawnPoint", Child(BlackParadox, "SpawnPoint", new Vector3(0.6f, 0, 0)));
    }

    /// <summary>A pooled player shot: a moving trigger with an animated sprite that goes back to the pool off screen.</summary>
    public static T Projectile<T>(string name, float damage, float velocity) where T : Projectile_CS
    {
        GameObject go = Prefab(name);
        Rigidbody2D rb = Body(go, "PlayerBullet", PlayerBulletLayer, 0.15f, false);
        SpriteRenderer r = Gfx(go);
        r.gameObject.Add<Animator>();
        r.gameObject.Add<ProjectileOnBecameInvisible_CS>();
        // Every shot carries a homing component and a separate AOE prefab, named after the shot,
        // e.g. "BaseProjectileAOE". These are what the assisted-aim and cheat-shell items reach.
        Homing_CS homing = go.Add<Homing_CS>("_mask", (LayerMask)(1 << EnemyLayer), "_startupDelay", 0.05f, "_findEnemyRate", 0.1f, "_overlapRadius", 5f, "_homingPrecision", 1f);
        GameObject aoe = Prefab(name + "AOE");
        AOEAttack_CS blast = aoe.Add<AOEAttack_CS>("_blastRadius", 1.5f, "_mask", (LayerMask)(1 << EnemyLayer));
        return go.Add<T>("_velocity", velocity, "_rb", rb, "_damage", damage, "_cheatShellAOE", blast, "_assistedAim", homing);
    }

    /// <summary>A player weapon firing its projectile through a base shot module, with a shell ejector.</summary>
    public static T PlayerGun<T>(string name, string label, string description, Projectile_CS projectile, float rate, MuzzleFlashType flash) where T : Weapon_CS
    {
        GameObject go = Prefab(name);
        Sprite(go);
        Transform shellSpawn = Child(go, "ShellSpawn", Vector3.zero);
        // The shot spawn point and the muzzle flash point both sit 0.6 ahead of the gun.
        T gun = go.Add<T>("_projectile", projectile, "spawnPoint", Child(go, "SpawnPoint", new Vector3(0.6f, 0, 0)), "name", label,
            "description", description, "_muzzleFlashType", flash, "_muzzleFlashSpawn", Child(go, "MuzzleFlashSpawn", new Vector3(0.6f, 0, 0)),
            "_damage", projectile.Get("_damage"), "_weaponRate", rate, "_slowingPercentage", 1f);
        // Needs Shell, which Weapons creates before its first PlayerGun call.
        return gun.Set("_shellController", go.Add<ShellController_CS>("_shellPref", Shell), "_shellSpawn", shellSpawn, "baseShot", go.Add<BaseShot_CS>());
    }

    private static CollectibleOnce_CS Collectible(string tag)
    {
        GameObject go = Prefab(tag);
        // The tag is the collectible's own name, e.g. "RepairKit". It sits on the default layer
        // with a kinematic body.
        Body(go, tag, 0, 0.4f, true);
        Gfx(go);
        return go.Add<CollectibleOnce_CS>();
    }

    // ---- enemies

    /// <summary>A linear enemy bullet of a type of the game's damage table.</summary>
    public static Linear_eBullet_CS Bullet(string name, BulletType_E type, float velocity, float radius = 0.15f)
    {
        GameObject go = Prefab(name);
        Rigidbody2D rb = Body(go, "EnemyBullet", EnemyBulletLayer, radius, false);
        Gfx(go);
        return go.Add<Linear_eBullet_CS>("type", type, "_velocity", velocity, "_rb", rb);
    }

    /// <summary>An enemy weapon; Default muzzle flashes take the size of the enemy that carries them.</summary>
    public static T EnemyWeapon<T>(string name, params object[] fields) where T : Base_eWeapon_CS
    {
        GameObject go = Prefab(name);
        // The Default muzzle flash is set first and the extra fields are applied after it.
        return go.Add<T>("_muzzleFlahType", MuzzleFlashType.Default).Set(fields);
    }

    /// <summary>An enemy: trigger body tagged Enemy, a sprite that reports its visibility, a weapon spawn point
    /// facing left, a shield spawn point, and its life, size, weapon and bullet.</summary>
    public static T Enemy<T>(string name, float life, EnemySize size, float radius, Base_eWeapon_CS weapon, EnemyBullet_CS bullet, params object[] fields) where T : Base_Enemy_CS
    {
        GameObject go = Prefab(name);
        Rigidbody2D rb = Body(go, "Enemy", EnemyLayer, radius, false);
        SpriteRenderer r = Gfx(go);
        // The sprite is scaled to the collider's diameter: a 0.5 radius gives a scale of 1.
        r.transform.localScale = Vector3.one * radius * 2f;
        r.gameObject.Add<EnemyOnBecomeInvisible_CS>();
        // The weapon spawn point sits on the front edge of the circle, at -radius, turned 180
        // degrees so shots leave to the left.
        T enemy = go.Add<T>("_life", life, "_enemySize", size, "_weaponPrefab", weapon, "_bulletPrefab", bullet, "_rb", rb, "_renderer", r,
            "_spawnpoint", Child(go, "Spawnpoint", new Vector3(-radius, 0, 0), 180f), "_shieldSpawn", Child(go, "ShieldSpawn", Vector3.zero),
            "_shieldColor", ShieldColor.Blue);
        // Extra fields are applied last.
        return enemy.Set(fields);
    }

    /// <summary>A wave registered under its Resources folder: its type, level, time and enemy.</summary>
    public static T Wave<T>(string folder, string name, WaveType type, int level, float time, Base_Enemy_CS enemy, Vector2 firstShot, params object[] fields) where T : Base_Wave_CS
    {
        GameObject go = Prefab(name);
        T wave = go.Add<T>("_type", type, "_level", level, "_waveTime", time, "_enemyPrefab", enemy, "_firstShotAtTime", firstShot).Set(fields);
        // With a null folder the wave is never registered. The cargo and tutorial waves therefore
        // stay out of the WavesData pool and are reached only through their own fields.
        if (folder != null) EngineHost.RegisterResource(folder, go);
        return wave;
    }

    /// <summary>The spawner of groups at random heights just past the right edge.</summary>
    public static SpawnRightRandom_Wave_CS FromRight(Component wave, int groups, float groupsInterval, int enemies, float enemiesInterval)
    {
        // Groups appear between 15% and 85% of the screen height.
        return wave.gameObject.Add<SpawnRightRandom_Wave_CS>("_groups", groups, "_groupsInterval", groupsInterval, "_enemies", enemies,
            "_enemiesInterval", enemiesInterval, "_topMargin", 0.85f, "_bottomMargin", 0.15f);
    }

    /// <summary>The spawner from points past the right edge (y values: above 0 top points, below bottom).</summary>
    public static SpawnFromPoints_Wave_CS FromPoints(Component wave, int groups, float groupInterval, int enemiesInGroup, float enemiesInterval, params float[] ys)
    {
        System.Collections.Generic.List<Transform> top = new System.Collections.Generic.List<Transform>(), bottom = new System.Collections.Generic.List<Transform>();
        // A y of 0 counts as a top point. Points sit at x 11, named after y, e.g. "Spawn-3".
        foreach (float y in ys) (y >= 0 ? top : bottom).Add(Child(wave.gameObject, "Spawn" + y, new Vector3(11f, y, 0)));
        return wave.gameObject.Add<SpawnFromPoints_Wave_CS>("_topSpawns", top.ToArray(), "_bottomSpawns", bottom.ToArray(), "_groups", groups,
            "_groupInterval", groupInterval, "_enemiesInGroup", enemiesInGroup, "_enemiesInterval", enemiesInterval, "_randomizePos", new Vector2(0, 0.5f));
    }

    /// <summary>The big carrier: a gun, and smaller enemies it lets out, moving from point to point on screen.</summary>
    private static H1_big_Enemy Carrier(string name, Base_eWeapon_CS gun, EnemyBullet_CS bullet, Base_Enemy_CS carried, bool anywhere)
    {
        // A carrier has 240 life and radius 1.2, and lets out three of the carried enemy, 0.5 s
        // apart.
        H1_big_Enemy h1 = Enemy<H1_big_Enemy>(name, 240f, EnemySize.Big, 1.2f, gun, bullet, "_enemyToSpawn", carried, "_spawns", 3, "_spawnInterval", 0.5f);
        h1.Set("_enemiesSpawn", Child(h1.gameObject, "EnemiesSpawn", new Vector3(0, -1f, 0)), "_smoke", Obj("Smoke", h1.gameObject).Add<ParticleSystem>());
        // anywhere sets _alternate. Targets stay within 60–75% across and 45–55% up the screen.
        h1.gameObject.Add<RandomOnScreen_Enemy_CS>("_baseVelocity", 2f, "_alternate", anywhere, "xRange", new Vector2(0.6f, 0.75f), "yRange", new Vector2(0.45f, 0.55f));
        return h1;
    }

    private static void Waves()
    {
        Linear_eBullet_CS small = Bullet("SmallBullet", BulletType_E.b_small_e_small, 6f);
        Linear_eBullet_CS medium = Bullet("MediumBullet", BulletType_E.b_small_e_medium, 7f);
        Linear_eBullet_CS big = Bullet("BigBullet", BulletType_E.b_big_e_big, 5f, 0.3f);
        Gun_eWeapon_CS gun = EnemyWeapon<Gun_eWeapon_CS>("Gun");
        // Four bullets per burst, 0.15 s apart, up to 5 degrees off line.
        MachineGun_eWeapon_CS machineGun = EnemyWeapon<MachineGun_eWeapon_CS>("MachineGun", "_shoot_N_Bullets", 4, "_shootInterval", 0.15f, "_randomAngle", 5f);

        B2_Enemy b2 = Enemy<B2_Enemy>("B2_Enemy", 20f, EnemySize.Small, 0.5f, gun, small);
        b2.gameObject.Add<RandomY_Enemy_CS>("_velocity", 2.5f, "_Y_Velocity", 3f, "_Y_Range", 2f);
        A2_Enemy a2 = Enemy<A2_Enemy>("A2_Enemy", 16f, EnemySize.Small, 0.5f, gun, small);
        a2.gameObject.Add<Coward_Enemy_CS>("_endPositionView", 0.75f, "_duration", 2f, "_delay", 2f, "_randomX", 0.1f, "_randomY", 1f);
        // Both weapons use the same machine gun prefab. The first fires medium bullets and the
        // second small ones.
        B1_mid_Enemy b1 = Enemy<B1_mid_Enemy>("B1_mid_Enemy", 80f, EnemySize.Medium, 0.8f, machineGun, medium, "_weapon2Prefab", machineGun, "_bullet2Prefab", small);
        b1.gameObject.Add<RandomY_Enemy_CS>("_velocity", 1.5f, "_Y_Velocity", 3f, "_Y_Range", 2f);
        H1_big_Enemy h1 = Carrier("H1_big_Enemy", gun, big, b2, true);
        // The tutorial's cargo keeps to the right half, level with the ship's start, so the first shots find it.
        H1_big_Enemy tutorialCargo = Carrier("H1_big_TutorialEnemy", gun, big, b2, false).Set("_isCargo", true);
        H2_mid_Enemy h2 = Enemy<H2_mid_Enemy>("H2_mid_Enemy", 100f, EnemySize.Medium, 0.8f, gun, medium, "_enemyToSpawn", b2, "_spawns", 2, "_spawnInterval", 0.5f);
        h2.Set("_enemySpawnPoint", Child(h2.gameObject, "EnemySpawn", new Vector3(0, -0.8f, 0)), "_smoke", Obj("Smoke", h2.gameObject).Add<ParticleSystem>());
        H_A_CS hazard = Enemy<H_A_CS>("H_A_Enemy", 12f, EnemySize.Hazard, 0.4f, gun, small);
        hazard.gameObject.Add<Linear_Enemy_CS>("_direction", new Vector3(-3f, 0, 0));

        foreach (int level in WaveLevels)
        {
            // Names carry the level, B2_Wave_L0 to B2_Wave_L4.
            B2_Wave_CS b2Wave = Wave<B2_Wave_CS>("Waves/Small/Old", "B2_Wave_L" + level, WaveType.Small, level, 10f, b2, new Vector2(1f, 2f), "_shootRandom", new Vector2(2f, 3f));
            FromRight(b2Wave, 2, 1.5f, 3, 0.6f);
            A2_Wave_CS a2Wave = Wave<A2_Wave_CS>("Waves/Small/Old", "A2_Wave_L" + level, WaveType.Small, level, 8f, a2, new Vector2(1f, 2f), "_enemy", a2);
            FromRight(a2Wave, 3, 1f, 2, 0.5f);
            B1_mid_Wave_CS b1Wave = Wave<B1_mid_Wave_CS>("Waves/Medium/Old", "B1_mid_Wave_L" + level, WaveType.Medium, level, 12f, b1, new Vector2(1.5f, 2.5f), "_shootRandom", new Vector2(2f, 3f));
            // One top point at y 3 and one bottom point at y -3.
            FromPoints(b1Wave, 2, 2f, 1, 0f, 3f, -3f);
            // Big waves exist only for levels 0, 2 and 4.
            if (level % 2 == 0)
            {
                H1_big_Wave_CS h1Wave = Wave<H1_big_Wave_CS>("Waves/Big/Old", "H1_big_Wave_L" + level, WaveType.Big, level, 15f, h1, new Vector2(1f, 2f), "_randShotInterval", new Vector2(2f, 3f));
                // A single point at y 0, which lands in the top list and leaves the bottom list
                // empty.
                FromPoints(h1Wave, 1, 0f, 1, 0f, 0f);
            }
            H_A_Wave hazardWave = Wave<H_A_Wave>("Waves/Hazards", "H_A_Wave_L" + level, WaveType.Hazard, level, 10f, hazard, new Vector2(0.5f, 1f), "_shootRandom", new Vector2(1.5f, 2.5f));
            // Two top points (4 and 1.5) and two bottom points (-1.5 and -4).
            FromPoints(hazardWave, 4, 0.8f, 2, 0.4f, 4f, 1.5f, -1.5f, -4f).Set("_enemyPrefab", hazard);
        }

        // Level 2 and unregistered, so this wave only enters play through CargoWaves.
        H1_big_Wave_CS cargoBig = Wave<H1_big_Wave_CS>(null, "H1_big_CargoWave", WaveType.Big, 2, 15f, h1, new Vector2(1f, 2f), "_randShotInterval", new Vector2(2f, 3f));
        FromPoints(cargoBig, 1, 0f, 1, 0f, 0f);
        H2_mid_Wave_CS cargoMedium = Wave<H2_mid_Wave_CS>(null, "H2_mid_CargoWave", WaveType.Medium, 2, 12f, h2, new Vector2(1f, 2f), "_randShotInterval", new Vector2(1.5f, 3f), "_changePositionNTimes", 5, "_animTimeRange", new Vector2(1.5f, 2.5f));
        FromPoints(cargoMedium, 1, 0f, 1, 0f, 0f);
        CargoWaves = new Base_Wave_CS[] { cargoBig, cargoMedium };

        TutorialWave = Wave<Tutorial_Wave_CS>(null, "Tutorial_Wave", WaveType.Small, 0, 8f, b2, new Vector2(1f, 2f), "_shootRandom", new Vector2(2f, 3f));
        // Three enemies 0.6 s apart, from one top point at 1.5 and one bottom point at -1.5.
        FromPoints(TutorialWave, 1, 0f, 3, 0.6f, 1.5f, -1.5f);
        TutorialCargoWave = Wave<Tutorial_big_Wave_CS>(null, "Tutorial_big_Wave", WaveType.Big, 0, 15f, tutorialCargo, new Vector2(1f, 2f), "_randShotInterval", new Vector2(2f, 3f));
        FromPoints(TutorialCargoWave, 1, 0f, 1, 0f, 0f);

        // Must come after every registration above. The loop registers 23 waves: four per level,
        // plus a big wave for levels 0, 2 and 4.
        WavesData._waves = Resources.LoadAll<Base_Wave_CS>("Waves");
    }

    // ---- meteors

    private static Meteor_CS Meteor(MeteorType type, MeteorSize size, float radius, float energy)
    {
        // The prefab is named after the type, e.g. "MeteorA_Small".
        GameObject go = Prefab(type.ToString());
        Rigidbody2D rb = Body(go, "Enemy", EnemyLayer, radius, false);
        SpriteRenderer r = Gfx(go);
        // The sprite is scaled to the collider's diameter, as for enemies.
        r.transform.localScale = Vector3.one * radius * 2f;
        Meteor_CS meteor = go.Add<Meteor_CS>("_rb", rb, "_renderer", r, "_size", size, "_startEnergy", energy);
        meteor.type = type;
        return meteor;
    }

    private static void Meteors()
    {
        // Radius and start energy grow with size: 0.3/5, 0.6/15 and 1/30.
        MeteorsData.smallMeteors = new[] { Meteor(MeteorType.MeteorA_Small, MeteorSize.Small, 0.3f, 5f), Meteor(MeteorType.MeteorB_Small, MeteorSize.Small, 0.3f, 5f) };
        MeteorsData.mediumMeteors = new[] { Meteor(MeteorType.MeteorA_Medium, MeteorSize.Medium, 0.6f, 15f), Meteor(MeteorType.MeteorB_Medium, MeteorSize.Medium, 0.6f, 15f) };
        MeteorsData.bigMeteors = new[] { Meteor(MeteorType.MeteorA_Big, MeteorSize.Big, 1f, 30f), Meteor(MeteorType.MeteorB_Big, MeteorSize.Big, 1f, 30f) };
        MeteorWaves = new[]
        {
            MeteorWave("MeteorRain", MeteorWaveType.TopRain, 20, 0.25f, new Vector3(-1.5f, -4f, 0)),
            MeteorWave("MeteorField", MeteorWaveType.Random, 15, 0.4f, new Vector3(-4f, 0, 0)),
        };
    }

    private static MeteorWave_CS MeteorWave(string name, MeteorWaveType type, int meteors, float pause, Vector3 direction)
    {
        return Prefab(name).Add<MeteorWave_CS>("_meteors", meteors, "type", type, "_pauseTime", pause, "_meteorsDirection", direction,
            "_angleRandomness", 15f, "_velocityRandomness", 0.2f);
    }

    // ---- bosses

    /// <summary>The boss presentation: a canvas of four portraits and, for each level index, its sprites and three cries.</summary>
    private static GameObject BossPresentation()
    {
        GameObject go = Prefab("BossPresentation");
        go.Add<Canvas>();
        go.Add<Animator>();
        // Seven entries, one per slot of Bosses.
        BossPresentationSpritesAndSounds[] entries = new BossPresentationSpritesAndSounds[7];
        for (int i = 0; i < entries.Length; i++)
        {
            entries[i] = new BossPresentationSpritesAndSounds
            {
                name = "Boss" + i,
                smallBoss = Asset<Sprite>("BossSmall" + i),
                trailBoss = Asset<Sprite>("BossTrail" + i),
                bigBoss = Asset<Sprite>("BossBig" + i),
                bossName = Asset<Sprite>("BossName" + i),
                sounds = new[] { Asset<AudioClip>("BossCry" + i + "a"), Asset<AudioClip>("BossCry" + i + "b"), Asset<AudioClip>("BossCry" + i + "c") },
            };
        }
        GameObject name = Obj("NamePivot", go, true);
        go.Add<BossPresentation_CS>("_particlesPrefab", Effect("BossPresentationParticles"), "_bossPresentationsSpritesAndSounds", entries,
            "_bossBigImage", Obj("Big", go, true).Add<Image>(), "_bossSmallImage", Obj("Small", go, true).Add<Image>(),
            "_bossTrailImage", Obj("Trail", go, true).Add<Image>(), "_bossNameImage", Obj("Name", name, true).Add<Image>());
        return go;
    }

    /// <summary>The Reaper: five guns that soak up damage before its body (0, 1 and 4 machine guns, 4 rotating), a
    /// flame area and a charge.</summary>
    private static GameObject Reaper()
    {
        GameObject go = Prefab("BossReaper");
        Rigidbody2D rb = Body(go, "Enemy", EnemyLayer, 1f, false);
        // Body's circle is switched off so the 3 by 4 box is the only trigger. Body is still used
        // for its tag, layer and rigidbody.
        go.GetComponent<CircleCollider2D>().enabled = false;
        go.Add<BoxCollider2D>("size", new Vector2(3f, 4f), "isTrigger", true);
        // Starts at x 12, past the wave spawn points at x 11.
        go.transform.position = new Vector3(12f, 0, 0);
        SpriteRenderer body = Gfx(go, "Body");
        // The body sprite is scaled to match the box collider.
        body.transform.localScale = new Vector3(3f, 4f, 1f);
        Linear_eBullet_CS bullet = Bullet("ReaperBullet", BulletType_E.b_small_e_small, 7f);
        Base_eWeapon_CS[] guns = new Base_eWeapon_CS[5];
        SpriteRenderer[] sprites = new SpriteRenderer[5];
        for (int i = 0; i < guns.Length; i++)
        {
            sprites[i] = Gfx(go, "GunSprite" + i);
            // The top and bottom machine guns spray outwards, 25 degrees off the boss's line.
            Transform mount = Child(go, "Gun" + i, new Vector3(-1.5f, new[] { 1.6f, -1.6f, 0.8f, -0.8f, 0f }[i], 0), i == 0 ? 155f : i == 1 ? 205f : 180f);
            // Only the centre gun is tagged Enemy_Cannon.
            if (i == 4) mount.tag = "Enemy_Cannon";
            Transform muzzle = Child(mount.gameObject, "Muzzle", Vector3.zero);
            // Guns 2 and 3 fire single shots with big flashes. Guns 0, 1 and 4 fire bursts of
            // three.
            guns[i] = i == 2 || i == 3
                ? (Base_eWeapon_CS)muzzle.gameObject.Add<Gun_eWeapon_CS>("_bullet", bullet, "_muzzleFlahType", MuzzleFlashType.Big)
                : muzzle.gameObject.Add<MachineGun_eWeapon_CS>("_bullet", bullet, "_muzzleFlahType", MuzzleFlashType.Medium, "_shoot_N_Bullets", 3, "_shootInterval", 0.15f, "_randomAngle", 12f);
            // Starting at -30 and turning 60, the centre gun sweeps from -30 to +30 degrees,
            // twice.
            if (i == 4) muzzle.gameObject.Add<RoteatingGunShadow_CS>("_startAngle", -30f, "_angleToRotate", 60f, "_timeOfRotation", 0.5f, "_loops", 2);
        }
        GameObject flame = Obj("FlameArea", go);
        flame.transform.localPosition = new Vector3(0, -3f, 0);
        // Tagged and layered as an enemy bullet so the flame hits like one, as type b_big_e_small.
        flame.tag = "EnemyBullet";
        flame.layer = EnemyBulletLayer;
        flame.Add<BoxCollider2D>("size", new Vector2(1.5f, 4f), "isTrigger", true);
        flame.Add<BossFlame_CS>("type", BulletType_E.b_big_e_small);
        // Off in the prefab, so it cannot hit anything until it is switched on.
        flame.SetActive(false);
        go.Add<BossReaper_CS>("maxHp", 300f, "coins", 500, "mainRenderer", body, "weapons", guns, "weaponsSprites", sprites,
            "flameArea", flame, "flameParticle", Obj("FlameParticles", go).Add<ParticleSystem>());
        return go;
    }

    // ---- the assets the level scene points at

    public static Text Label(GameObject parent, string name, string text)
    {
        Text t = Obj(name, parent, true).Add<Text>();
        t.text = text;
        return t;
    }

    public static Image Picture(GameObject parent, string name, bool active = true)
    {
        Image image = Obj(name, parent, true).Add<Image>();
        image.sprite = Asset<Sprite>(name);
        image.gameObject.SetActive(active);
        return image;
    }

    private static void LevelAssets()
    {
        // Indexed by the enum value, so every ExplosionType must be below 6, or the store throws
        // IndexOutOfRangeException. The same holds for CollisionType with 4 below.
        Explosions = new Explosion_CS[6];
        foreach (ExplosionType type in System.Enum.GetValues(typeof(ExplosionType)))
        {
            GameObject go = Prefab(type.ToString());
            Gfx(go);
            go.Add<Animator>();
            Explosions[(int)type] = go.Add<Explosion_CS>("_type", type);
        }
        Collisions = new Collision_CS[4];
        foreach (CollisionType type in System.Enum.GetValues(typeof(CollisionType)))
        {
            GameObject go = Prefab("Collision" + type);
            Gfx(go);
            Collisions[(int)type] = go.Add<Collision_CS>("_type", type);
        }

        GameObject explosion = Prefab("PlayerExplosion");
        PlayerExplosion = explosion.Add<PlayerExplosion_CS>("_slowExplosion", Gfx(explosion, "Slow").gameObject, "_explosionsAnimations", Blasts(explosion, 4),
            "_smallExplosion", Gfx(explosion, "Small").gameObject, "_frontalExplosions", new[] { Gfx(explosion, "Front0").gameObject, Gfx(explosion, "Front1").gameObject });
        PowerupTakeEffect = Effect("PowerupTakeEffect");
        // Removed one second after it spawns.
        PowerupTakeEffect.Add<Autodestroy_CS>("time", 1f);
        Chip = Prefab("Chip").Add<Chip_CS>();
        // Only the GameObject is kept: a 5-damage shot at velocity 10.
        Missile = Projectile<BaseProjectile_CS>("Missile", 5f, 10f).gameObject;

        GameObject pickup = Prefab("CollectiblePowerUp");
        // The pickup sits on the default layer, tagged Powerup, with a kinematic body.
        Body(pickup, "Powerup", 0, 0.6f, true);
        GameObject top = Obj("Texts", pickup, true), bottom = Obj("TextsBottom", pickup, true), buttons = Obj("Buttons", pickup, true);
        CollectiblePowerUp = pickup.Add<CollectiblePowerUp_CS>("anim", pickup.Add<Animator>(),
            "animations", new[] { Asset<RuntimeAnimatorController>("Weapon"), Asset<RuntimeAnimatorController>("Item"), Asset<RuntimeAnimatorController>("Drone") },
            "textTransform", top.transform, "textTransformBottom", bottom.transform, "nameTexts", Label(top, "Name", ""), "descriptionTexts", Label(top, "Description", ""),
            "nameTextsBottom", Label(bottom, "Name", ""), "descriptionTextsBottom", Label(bottom, "Description", ""),
            "particle", Obj("Particles", pickup).Add<ParticleSystem>(), "particleBottom", Obj("ParticlesBottom", pickup).Add<ParticleSystem>(),
            "_renderer", Gfx(pickup), "_rendererBottom", Gfx(pickup, "SpriteBottom"),
            "_buttonController", Picture(buttons, "JoypadButton").transform, "_buttonKeyboard", Picture(buttons, "KeyboardButton").transform,
            "_powerupTakeEffectPrefab", PowerupTakeEffect);

        GameObject warning = Prefab("Warning");
        Sprite(warning);
        Warning = warning.transform;

        Backgrounds = new GameObject[3];
        for (int i = 0; i < Backgrounds.Length; i++)
        {
            Backgrounds[i] = Prefab("Background" + i);
            Sprite(Backgrounds[i]);
        }
        Clouds = Prefab("Clouds");
        Gfx(Clouds);
        Clouds.Add<Rigidbody2D>("gravityScale", 0f);
        Clouds.Add<BackgroundItem_CS>("speedRange", new Vector2(2f, 3f));
        KinetikLines = Prefab("KinetikLines");
        Gfx(KinetikLines);
        KinetikLines.Add<Autodestroy_CS>("time", 0.4f);
        ShootingStar = Prefab("ShootingStar");
        Gfx(ShootingStar);
        ShootingStar.Add<ShootingStarDestroyer_CS>();
        ShootingStar.Add<Autodestroy_CS>("time", 1f);

        GameObject credits = Prefab("Credits");
        credits.Add<Canvas>();
        // Animator off and content hidden until the credits start.
        credits.Add<Animator>().enabled = false;
        GameObject content = Obj("Content", credits, true);
        content.SetActive(false);
        GameObject line = Obj("BottomText", content, true);
        RectTransform[] members = new RectTransform[3];
        for (int i = 0; i < members.Length; i++)
        {
            members[i] = (RectTransform)Obj("Members" + i, content, true).transform;
            // Placeholder names run from "TEAM 1" to "TEAM 3".
            Label(members[i].gameObject, "Names", "TEAM " + (i + 1));
            members[i].gameObject.SetActive(false);
        }
        RectTransform[] lines = new RectTransform[3];
        string[] texts = { "THANKS FOR PLAYING", "SEE YOU", "THE END" };
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = (RectTransform)Label(line, "Line" + i, texts[i]).transform;
            lines[i].gameObject.SetActive(false);
        }
        Credits = credits.Add<Credits_CS>("_content", content, "_bottomText", line.transform, "_first", lines[0], "_second", lines[1], "_third", lines[2],
            "_membersGroups", members, "_pressButton", Label(content, "PressButton", "PRESS PAUSE TO SKIP"), "_meteorWave", MeteorWaves[0],
            "_explosion", Resources.Load<BossExplosion_CS>("Explosions/BossExplosion"));
    }
}
