// The player's weapons a cargo kill can drop: each with its projectile and the Resources it loads (corrosion,
// shocker propagation, area explosions), sorted into PowerupData's three weapon tiers; a few more for the
// paradox ally (`BlackParadox_CS`).
using UnityEngine;
using static Builder;
using static Content;
using static VarietyKit;

public static class VarietyWeapons
{
    /// <summary>
    /// Filled only by Register and null before it runs. It holds 20 weapons: the base gun,
    /// CargoWeapon, then the common, rare and top weapons in tier order, so CargoWeapon is both
    /// here and in the common tier.
    /// </summary>
    public static Weapon_CS[] All;

    /// <summary>
    /// The order matters: the shared resources are registered before any weapon is built. The tiers
    /// and All then replace whatever they held before. A second call would append the four ally
    /// weapons to the ally's list again.
    /// </summary>
    public static void Register()
    {
        Resources();

        BaseProjectile_CS pellet = Shot<BaseProjectile_CS>("V_Pellet", 3f, 16f);
        Shotgun_CS shotgun = Gun<Shotgun_CS>("V_Shotgun", "Shotgun", "Six pellets at once", pellet, 0.5f, MuzzleFlashType.Big, "_bullets", 6, "_spread", 8f);
        RadiusShot_CS radius = Gun<RadiusShot_CS>("V_RadiusShot", "Radius shot", "A fan where you fly", Shot<BaseProjectile_CS>("V_RadiusPellet", 3f, 25f), 0.35f, MuzzleFlashType.Medium, "_spreadAngle", 45f, "_bullets", 6);
        HelixProjectile_CS helixShot = Shot<HelixProjectile_CS>("V_HelixShot", 2f, 10f, default, "_amplitude", 0.4f, "_piMultiplier", 3f);
        // GetComponentInChildren also searches the helix shot's own object, so "sr" gets the first
        // SpriteRenderer found there or below, or null if there is none.
        helixShot.Set("sr", helixShot.GetComponentInChildren<SpriteRenderer>());
        Helix_CS helix = Gun<Helix_CS>("V_Helix", "Helix", "Twin spirals", helixShot, 0.3f, MuzzleFlashType.Small);
        DartsPunkProjectile_CS dart = Shot<DartsPunkProjectile_CS>("V_Dart", 4f, 20f, default, "_fireDelay", 0.3f);
        dart.collider = dart.GetComponent<Collider2D>();
        DartsPunk_CS darts = Gun<DartsPunk_CS>("V_DartsPunk", "Darts punk", "Darts that wait, then fly", dart, 0.15f, MuzzleFlashType.None);
        Swarm_CS swarm = Gun<Swarm_CS>("V_Swarm", "Swarm", "Bees that find the line", Shot<SwarmProjectile_CS>("V_Bee", 2f, 12f, default, "_curve", 1500), 0.08f, MuzzleFlashType.Small);
        BoomerangProjectile_CS blade = Shot<BoomerangProjectile_CS>("V_Blade", 6f, 14f, default, "_force", 3, "_destroyOnReturn", true, "_impact", Effect("V_BladeImpact"));
        // The boomerang's trail lives on a child object named Scarlets, and the blade keeps that
        // child's transform as _scarlets.
        GameObject scarlets = Obj("Scarlets", blade.gameObject);
        scarlets.Add<TrailRenderer>();
        Boomerang_CS boomerang = Gun<Boomerang_CS>("V_Boomerang", "Boomerang", "Comes back to you", blade.Set("_scarlets", scarlets.transform), 0.5f, MuzzleFlashType.Small);

        // The frag shell's baseProj is a second, separate shot built inline, V_FragShard, which
        // the shell carries as its own projectile.
        FragShot_CS frag = Gun<FragShot_CS>("V_FragShot", "Frag shot", "Bursts on impact", Shot<FragShotProjectile_CS>("V_FragShell", 6f, 14f, default, "baseProj", Shot<BaseProjectile_CS>("V_FragShard", 2f, 12f)), 0.4f, MuzzleFlashType.Medium);
        CorrosiveShot_CS acid = Gun<CorrosiveShot_CS>("V_CorrosiveShot", "Corrosive shot", "Melts what it touches", Shot<CorrosiveShotProjectile_CS>("V_Acid", 6f, 14f, default, "_duration", 3f, "_impactDamage", 2f, "_mask", Enemies), 0.4f, MuzzleFlashType.Small);
        RocketProjectile_CS rocketShot = Shot<RocketProjectile_CS>("V_Rocket", 12f, 10f);
        // _homing is set to whatever the rocket's own _assistedAim field holds when this runs. The
        // blasting rocket below is wired the same way.
        Rocket_CS rocket = Gun<Rocket_CS>("V_RocketLauncher", "Rockets", "Homing rockets", rocketShot.Set("_homing", rocketShot.Get("_assistedAim")), 0.6f, MuzzleFlashType.Big);
        Shocker_CS shocker = Gun<Shocker_CS>("V_Shocker", "Shocker", "Lightning that jumps", Shot<ShockerProjectile_CS>("V_Spark", 5f, 18f, default, "_radius", 3f, "_maxPropagation", 3, "_propagationSpeed", 20f), 0.35f, MuzzleFlashType.None);
        GeyserProjectile_CS gush = Shot<GeyserProjectile_CS>("V_Gush", 10f, 0f);
        // The geyser's _collider receives the Area game object itself. The beam and rail gun
        // instead take the Collider2D fetched from their area.
        gush.Set("_collider", Area(gush, "Jet", new Vector2(5f, 1.2f), true), "_particleSystem", Obj("Spray", gush.gameObject).Add<ParticleSystem>(), "_sprite", Gfx(gush.gameObject, "Jet"));
        Geyser_CS geyser = Gun<Geyser_CS>("V_Geyser", "Geyser", "A jet that pushes you back", gush, 0.6f, MuzzleFlashType.Big);
        DualCoil_CS coil = Gun<DualCoil_CS>("V_DualCoil", "Dual coil", "Two beams that open", Shot<DualCoilProjectile_CS>("V_Coil", 4f, 0f, new Vector2(8f, 0.3f)), 0.05f, MuzzleFlashType.None, "openingSpeed", 20f, "_maxInaccuracy", 15f);

        LaserProjectile_CS beam = Shot<LaserProjectile_CS>("V_Beam", 8f, 0f);
        // The beam graphic sits under a Scale child, whose transform is stored separately as
        // _visualScale_1_1 apart from the graphic in _visual.
        GameObject scale = Obj("Scale", beam.gameObject);
        // The area is 20 wide and starts at the beam's origin, so the trigger covers 0 to 20 along
        // local +x.
        beam.Set("_visual", Gfx(scale, "Beam"), "_visualScale_1_1", scale.transform, "_particles", Obj("Particles", beam.gameObject).Add<ParticleSystem>(),
            "_muzzleFlash", Gfx(beam.gameObject, "Flash").gameObject, "_areaCollider", Area(beam, "Area", new Vector2(20f, 0.4f), true).GetComponent<Collider2D>(), "_impact", Effect("V_BeamImpact"));
        Laser_CS laser = Gun<Laser_CS>("V_Laser", "Laser", "A beam across the screen", beam, 0.4f, MuzzleFlashType.None);
        RailGunProjectile_CS rail = Shot<RailGunProjectile_CS>("V_Rail", 25f, 0f);
        rail.Set("_visual", Gfx(rail.gameObject, "Rail"), "_areaCollider", Area(rail, "Area", new Vector2(20f, 0.5f), true).GetComponent<Collider2D>());
        RailGun_CS railgun = Gun<RailGun_CS>("V_RailGun", "Rail gun", "Hold to charge, release to pierce", rail, 0.3f, MuzzleFlashType.None, "_chargingTime", 0.8f);
        // The charging particles, the charged particles and the charge ball are children of the
        // rail gun itself, not of its projectile.
        railgun.Set("chargingParticle", Obj("Charging", railgun.gameObject).Add<ParticleSystem>(), "_chargedParticles", Obj("Charged", railgun.gameObject).Add<ParticleSystem>(),
            "_chargeBall", Gfx(railgun.gameObject, "ChargeBall").transform);
        FlamethrowerProjectile_CS flame = Shot<FlamethrowerProjectile_CS>("V_Flame", 12f, 0f, default, "_colliderScale", 1f, "_colliderScaleTime", 0.3f, "_deactivationDelay", 0.2f);
        // The flame's trigger area is 3 by 1 and is created active. The flamethrower gun is also
        // given its own _colliderScaleTime of 0.3, the same value as the projectile's.
        flame.Set("_collider", Area(flame, "Fire", new Vector2(3f, 1f), true), "_particleSystem", Obj("Fire", flame.gameObject).Add<ParticleSystem>());
        Flamethrower_CS flamer = Gun<Flamethrower_CS>("V_Flamethrower", "Flamethrower", "Burns while you hold", flame, 0.1f, MuzzleFlashType.None, "rearAndDoubleShotDuration", 1f, "_colliderScaleTime", 0.3f);
        HedgehogProjectile_CS arm = Shot<HedgehogProjectile_CS>("V_Spine", 6f, 0f, new Vector2(2.5f, 0.3f), "_impact", Effect("V_SpineImpact"));
        arm.Set("_arm", Gfx(arm.gameObject, "Arm").gameObject);
        Hedgehog_CS hedgehog = Gun<Hedgehog_CS>("V_Hedgehog", "Hedgehog", "Spines all around", arm, 1f, MuzzleFlashType.None, "_duration", 2f, "_rotationSpeed", 360f);
        BlastingRocketProjectile_CS blast = Shot<BlastingRocketProjectile_CS>("V_BlastingRocket", 10f, 8f);
        Obj("Trail", blast.gameObject).Add<ParticleSystem>();
        // The blasting rocket's area attack is built on the rocket itself, next to the Trail
        // particle child added just before.
        blast.Set("_homing", blast.Get("_assistedAim"), "_aoeAttack", Aoe(blast, 2.5f, 15f));
        BlastingRocket_CS blaster = Gun<BlastingRocket_CS>("V_BlastingRocket", "Blasting rocket", "Rockets that blow up an area", blast, 0.8f, MuzzleFlashType.Big);
        EMP_GranadeProjectile_CS emp = Shot<EMP_GranadeProjectile_CS>("V_EmpGrenade", 5f, 14f);
        EMP_GranadeLauncher_CS launcher = Gun<EMP_GranadeLauncher_CS>("V_EmpLauncher", "EMP grenades", "Stops, then bursts", emp.Set("_aoeAttack", Aoe(emp, 3f, 12f)), 0.8f, MuzzleFlashType.Medium);

        // Three tiers of rarity; a tier runs out only when more than its length is held, which two players cannot.
        Weapon_CS[] common = { CargoWeapon, shotgun, helix, radius, darts, swarm, boomerang };
        // The common tier has seven entries because it includes CargoWeapon. The rare and top
        // tiers have six each, and no weapon appears in two tiers.
        Weapon_CS[] rare = { frag, acid, rocket, shocker, geyser, coil };
        Weapon_CS[] top = { laser, railgun, flamer, hedgehog, blaster, launcher };
        // The tiers are stored by index in PowerupData.weapons: 0 is Common, 1 is Rare and 2 is
        // Top.
        PowerupData.weapons = new[]
        {
            new Weapons { name = "Common", weapon = common },
            new Weapons { name = "Rare", weapon = rare },
            new Weapons { name = "Top", weapon = top },
        };
        // PowerupData.baseGun is read here, not built, and appears only in All, never in a tier.
        All = new Weapon_CS[] { PowerupData.baseGun, CargoWeapon, shotgun, helix, radius, darts, swarm, boomerang, frag, acid, rocket, shocker, geyser, coil, laser, railgun, flamer, hedgehog, blaster, launcher };

        // The ally fires with what it is given each frame: weapons that need no input or player of their own.
        BlackParadox_CS ally = BlackParadox.GetComponent<BlackParadox_CS>();
        // The cast throws InvalidCastException if the field holds another type. A null list would
        // make Concat throw ArgumentNullException.
        Weapon_CS[] allyWeapons = (Weapon_CS[])ally.Get("possibleWeapons");
        // Concat keeps the ally's existing weapons first and appends shotgun, helix, rocket and
        // laser. ToArray stores a new array rather than changing the old one.
        ally.Set("possibleWeapons", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(allyWeapons, new Weapon_CS[] { shotgun, helix, rocket, laser })));
    }

    /// <summary>A child trigger area along +x (a jet, a beam, a flame) that reports to the shot's body.</summary>
    static GameObject Area(Component shot, string name, Vector2 size, bool active)
    {
        // The area is a child of the shot's object, so it moves and rotates with the shot.
        GameObject go = Obj(name + "Area", shot.gameObject);
        // The tag and layer match those of the player's bullets, so the area is seen as player
        // fire.
        go.tag = "PlayerBullet";
        go.layer = PlayerBulletLayer;
        // The offset is half the width. For example, a width of 5 gives an offset of 2.5, so the
        // box spans 0 to 5 in front of the shot instead of being centred on it.
        go.Add<BoxCollider2D>("size", size, "offset", new Vector2(size.x / 2, 0), "isTrigger", true);
        // Every call in this file passes true, so each area starts enabled.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Three prefabs are registered by name, Corrosive, CorrosiveExplosion and ShockerPropagation,
    /// for the projectiles to load later.
    /// </summary>
    static void Resources()
    {
        GameObject corrosive = Prefab("Corrosive");
        Sprite(corrosive);
        EngineHost.RegisterResource("Corrosive", corrosive);
        GameObject corrosion = Prefab("CorrosiveExplosion");
        // The explosion's particle system is a child of the prefab, handed to its
        // CorrosiveExplosion_CS as _particles.
        corrosion.Add<CorrosiveExplosion_CS>("_particles", Obj("Particles", corrosion).Add<ParticleSystem>());
        EngineHost.RegisterResource("CorrosiveExplosion", corrosion);
        GameObject shock = Prefab("ShockerPropagation");
        // The propagation uses the player bullet layer but not the PlayerBullet tag that Area
        // sets.
        shock.layer = PlayerBulletLayer;
        shock.Add<CircleCollider2D>("radius", 0.3f, "isTrigger", true);
        // A zero gravity scale keeps the body from falling. Unity reports 2D trigger contacts only
        // when one side has a Rigidbody2D.
        shock.Add<Rigidbody2D>("gravityScale", 0f);
        // The propagation masks hits with the same Enemies mask that the corrosive shot uses.
        shock.Add<ShockerPropagation_CS>("_trail", Obj("Trail", shock).Add<TrailRenderer>(), "_propagationVelocity", 25f, "_radius", 4f, "_mask", Enemies,
            "_shockerMaterial", Asset<Material>("Shocker"), "_shockerExplosion", Effect("V_ShockerExplosion"));
        EngineHost.RegisterResource("ShockerPropagation", shock);
    }
}
