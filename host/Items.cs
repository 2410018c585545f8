// The boss reward items (PowerupData_CS powerups and helpers, three rarity tiers each): Item_CS objects made of
// the game's ItemModule_CS modules, and the drones and rear shield some of them bring in. Every module class has
// an item that reaches it (BaseShot_CS through the firing drone's gun, Homing_CS and AOEAttack_CS also through
// the player's shots). Values are the code's defaults where it has them.
using UnityEngine;
using static Builder;
using static Content;

public static class Items
{
    /// <summary>
    /// A layer mask holding only the enemy layer's bit, for example EnemyLayer 8 gives 1 &lt;&lt; 8
    /// = 256. It is shared by the counter blast, the kamikaze drone and the firing drone, so all
    /// three look for targets on that one layer.
    /// </summary>
    private static readonly LayerMask Enemies = 1 << EnemyLayer;

    /// <summary>Fills the powerups (upgrades) and helpers (drones and shields) of the data, tier 0 the commonest.</summary>
    public static void Register(Item_CS hull)
    {
        // One impact effect is made here and handed to the ball drone, the blade drone and the
        // rear shield, so all three use the same prefab.
        GameObject impact = Effect("DroneImpact");

        // The stats and statsIncrease arrays pair by index: Speed gets 0.2 and AttackSpeed gets
        // 0.2. This is the only item here built with multiple set to true; the hull gets the same
        // flag separately, further down.
        Item_CS engine = Item("EngineTuning", "Engine tuning", "+20% speed and fire rate", false, true,
            go => go.Add<StatsItem_CS>("stats", new[] { Stats.Speed, Stats.AttackSpeed }, "statsIncrease", new[] { 0.2f, 0.2f }));
        Item_CS barbed = Item("BarbedWire", "Barbed wire", "Ramming hurts them more", false, false, go => go.Add<BarbedWire_CS>());
        Item_CS charger = Item("Charger", "Charger", "Hold fire to charge a double shot", false, false,
            go => go.Add<Charger_CS>("timeBeforePowerup", 3f, "PowerupAmount", 1f));

        Item_CS axisymmetric = Item("AxisymmetricSolution", "Axisymmetric solution", "+30% to all, controls reversed", false, false,
            go => go.Add<AxisymmetricSolution_CS>("statIncrease", 0.3f));
        Item_CS salvager = Item("Salvager", "Salvager", "Every 40 kills a stat grows", false, false,
            go => go.Add<Salvager_CS>("enemytoKill", 40, "increaseAmount", 0.02f));
        Item_CS rage = Item("PrimalRage", "Primal rage", "Each hit raises your attack", false, false,
            go => go.Add<PrimalRage_CS>("timeBetweenCounters", 1f, "increment", 0.1f, "cap", 0.5f));
        Item_CS cheat = Item("CheatShell", "Cheat shell", "Every tenth shot explodes", false, false, go => go.Add<CheatShell_CS>());
        Item_CS aim = Item("AssistedAim", "Assisted aim", "Your shots seek enemies", false, false, go => go.Add<AssistedAim_CS>());
        // Item runs the module factories in order. The first one adds the ShieldActivator_CS and
        // hands it to NoDamageShield_CS. The second fetches that same component with GetComponent,
        // so it also appears as its own entry in the module list. If the two were swapped,
        // GetComponent would run before the component existed.
        Item_CS shield = Item("EnergyShield", "Energy shield", "A shield after 5 s without damage", false, false,
            go => go.Add<NoDamageShield_CS>("timeBeforeShield", 5f, "shieldAmount", 10f, "item", go.Add<ShieldActivator_CS>()),
            go => go.GetComponent<ShieldActivator_CS>());

        Item_CS extra = Item("ExtraChoice", "Extra choice", "One more reward to choose from", false, false, go => go.Add<ExtraChoice_CS>());
        // The same two-step pattern as the energy shield. The AOEAttack_CS waits 0.7 s, then hits
        // enemies within radius 3 for 30 damage. It is listed both inside CounterAOE_CS and as a
        // module of its own.
        Item_CS blast = Item("CounterBlast", "Counter blast", "Getting hit blasts around you", false, false,
            go => go.Add<CounterAOE_CS>("timeBetweenCounters", 2f, "item", go.Add<AOEAttack_CS>("_blastDelay", 0.7f, "_blastRadius", 3f, "_mask", Enemies, "_blastDamage", 30f)),
            go => go.GetComponent<AOEAttack_CS>());
        // The same pattern again. Eight radial shots fire after a 0.15 s delay, and the
        // RadialShot_CS is reachable both from the counter and from the module list.
        Item_CS radial = Item("RadiatingRage", "Radiating rage", "Getting hit fires all around", false, false,
            go => go.Add<CounterRadialShot_CS>("timeBetweenCounters", 2f, "item", go.Add<RadialShot_CS>("_blastDelay", 0.15f, "_shotsNumber", 8)),
            go => go.GetComponent<RadialShot_CS>());
        Item_CS laser = Item("LaserShot", "Laser shot", "A beam through every enemy", false, false, go => go.Add<LaserShot_CS>());

        // Each drone prefab is built right here, while Register runs, and its item only carries a
        // spawner that points at it.
        Item_CS repair = DroneItem("RepairDrone", "Repair drone", "Heals you now and then", RepairDrone());
        Item_CS balls = DroneItem("BallDrone", "Ball drone", "Orbits you and rams enemies", BallDrone(impact));
        // The rear shield is a helper (drone set to true) but is not made with DroneItem. Its
        // activator holds the shield prefab, which RearShield builds in an inactive state.
        Item_CS rear = Item("RearShield", "Rear shield", "Stops bullets and rams enemies", true, false,
            go => go.Add<RearShieldActivator_CS>("rearShieldPref", RearShield(impact)));

        // FiringDrone reads PowerupData.baseGun, so that gun must already be set before Register
        // is called.
        Item_CS firing = DroneItem("FiringDrone", "Firing drone", "Aims and shoots at enemies", FiringDrone());
        Item_CS blade = DroneItem("BladeDrone", "Blade drone", "Bounces around the screen cutting", BladeDrone(impact));
        Item_CS shieldDrone = DroneItem("ShieldDrone", "Shield drone", "Wipes out bullets", ShieldDrone());

        // One kamikaze prefab serves both the factory and the counter drones. Each of those items
        // gets its own DroneSpawner_CS pointing at it.
        GameObject kamikaze = KamikazeDrone();
        Item_CS factory = Item("DronesFactory", "Drones factory", "A kamikaze drone every 12 s", true, false,
            go => go.Add<DronesFactory_CS>("delay", 12f, "mod", go.Add<DroneSpawner_CS>("drone", kamikaze)),
            go => go.GetComponent<DroneSpawner_CS>());
        Item_CS counter = Item("CounterDrones", "Counter drones", "Getting hit sends kamikaze drones", true, false,
            go => go.Add<CounterDrones_CS>("delay", 0.1f, "item", go.Add<DroneSpawner_CS>("drone", kamikaze)),
            go => go.GetComponent<DroneSpawner_CS>());

        // The hull item is built elsewhere and passed in; only its multiple flag is set here.
        hull.canBeMultiple = true;
        // Array index is the tier, 0 to 2, and Tier names each entry from that same number.
        PowerupData.powerups = new[]
        {
            Tier(0, hull, engine, barbed, charger),
            Tier(1, axisymmetric, salvager, rage, cheat, aim, shield),
            Tier(2, extra, blast, radial, laser),
        };
        PowerupData.helpers = new[]
        {
            Tier(0, repair, balls, rear),
            Tier(1, firing, blade, shieldDrone),
            Tier(2, factory, counter),
        };
    }

    private static PowerUp Tier(int tier, params Item_CS[] items)
    {
        // For example, Tier(2, extra, blast) gives a PowerUp named "Tier2" holding those two items
        // in that order.
        return new PowerUp { name = "Tier" + tier, powerup = items };
    }

    /// <summary>An item prefab: its modules added to it, all of them in its module list.</summary>
    private static Item_CS Item(string name, string label, string description, bool drone, bool multiple, params System.Func<GameObject, ItemModule_CS>[] modules)
    {
        GameObject go = Prefab(name);
        // The list has one slot per factory. Each factory is called on the new prefab, and the
        // module it returns lands at the same index. With no factories the item gets an empty
        // module list.
        ItemModule_CS[] list = new ItemModule_CS[modules.Length];
        for (int i = 0; i < modules.Length; i++) list[i] = modules[i](go);
        return go.Add<Item_CS>("modules", list, "name", label, "description", description, "drone", drone, "canBeMultiple", multiple);
    }

    /// <summary>A helper whose drone is spawned once it is collected (and again in each level it is carried to).</summary>
    private static Item_CS DroneItem(string name, string label, string description, GameObject drone)
    {
        // The DroneOnCollect_CS refers to the spawner it adds, and the second factory fetches that
        // spawner again so it also sits in the module list.
        return Item(name, label, description, true, false,
            go => go.Add<DroneOnCollect_CS>("spawner", go.Add<DroneSpawner_CS>("drone", drone)),
            go => go.GetComponent<DroneSpawner_CS>());
    }

    // ---- drones

    private static GameObject Drone(string name, float radius, bool kinematic)
    {
        GameObject go = Prefab(name);
        // Drone bodies use the Untagged tag and layer 0; only the radius and the kinematic flag
        // vary from one drone to the next.
        Body(go, "Untagged", 0, radius, kinematic);
        Gfx(go);
        return go;
    }

    private static GameObject RepairDrone()
    {
        GameObject go = Prefab("RepairDroneObject");
        Gfx(go);
        // The repair drone skips Drone(): it has graphics and a particle child but no body.
        go.Add<RepairDrone_CS>("particles", Obj("HealParticles", go).Add<ParticleSystem>());
        return go;
    }

    private static GameObject BallDrone(GameObject impact)
    {
        GameObject go = Drone("BallDroneObject", 0.3f, true);
        go.Add<BallDrone_CS>("radius", 1.4f, "speed", 1f, "_impact", impact);
        return go;
    }

    private static GameObject BladeDrone(GameObject impact)
    {
        GameObject go = Drone("BladeDroneObject", 0.3f, false);
        go.Add<BladeDrone_CS>("speed", 4.5f, "_impact", impact);
        return go;
    }

    private static GameObject KamikazeDrone()
    {
        GameObject go = Drone("KamikazeDroneObject", 0.3f, true);
        go.Add<KamikazeDrone_CS>("_radius", 10f, "_mask", Enemies);
        return go;
    }

    private static GameObject ShieldDrone()
    {
        // The shield drone has the widest body of the drones here, at 0.8. Its shield is a
        // separate sprite child that is handed to ShieldDrone_CS along with the drone graphics'
        // transform.
        GameObject go = Drone("ShieldDroneObject", 0.8f, false);
        GameObject shield = Obj("Shield", go);
        Sprite(shield);
        Transform drone = Gfx(go, "Drone").transform;
        go.Add<ShieldDrone_CS>("shield", shield, "speed", 4.5f, "drone", drone, "activeDuration", 3f, "notActiveDuration", 2f);
        return go;
    }

    /// <summary>The firing drone with its gun: a base gun of the player's shot, fired through a BaseShot_CS module.</summary>
    private static GameObject FiringDrone()
    {
        GameObject go = Prefab("FiringDroneObject");
        SpriteRenderer sprite = Gfx(go, "Sprite"), inverted = Gfx(go, "Inverted");
        // The gun fires the base gun's projectile with a 0.3 value and a small muzzle flash.
        BaseWeapon_CS gun = PlayerGun<BaseWeapon_CS>("DroneGun", "Drone gun", "The firing drone's gun", PowerupData.baseGun.GetProjectile(), 0.3f, MuzzleFlashType.Small);
        // Passing false for worldPositionStays keeps the gun's local position, so it sits at the
        // drone's origin.
        gun.transform.SetParent(go.transform, false);
        go.Add<FiringDrone_CS>("_mask", Enemies, "_precision", 5f, "_spriteRenderer", sprite, "_invertedSprite", inverted,
            "_startupDelay", 0.1f, "_findEnemyRate", 0.3f, "_overlapRadius", 10f, "weapon", gun);
        return go;
    }

    private static GameObject RearShield(GameObject impact)
    {
        GameObject go = Drone("RearShieldObject", 0.6f, true);
        // The shield prefab is stored inactive inside RearShieldActivator_CS, so it does not act
        // until it is activated.
        go.SetActive(false);
        go.Add<RearShield_CS>("speed", 18f, "_impact", impact);
        return go;
    }
}
