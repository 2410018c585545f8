using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

/// <summary>The level's variety through the prefabs the host builds: waves, enemy weapons and bullets, the
/// player's weapons and pick-ups, the paradox ally and the bosses, each in a running level.</summary>
public class VarietyTests : IDisposable
{
    readonly string _oldDir = Directory.GetCurrentDirectory();
    Player_CS _player;

    public VarietyTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("variety").FullName);
        EngineHost.ThrowErrors = false;
        EngineHost.Output = s => { };
        UnityEngine.Random.InitState(9);
        XenoPrefs.ReLoad();
        Program.Boot();
        EngineHost.Run(0.5f);
        GameManager_cs.Instance.dataManager.SetFirstTutorialDone();
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)BuildScene.GameLevel);
        EngineHost.Step();
        // The level's own waves are kept out: each test sends what it looks at.
        UnityEngine.Object.FindObjectOfType<WavesController_CS>().gameObject.SetActive(false);
        EngineHost.Run(3.5f);
        _player = LevelManager_CS.Instance.GetPlayer(0);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(_oldDir);
    }

    static IEnumerable<Type> Classes<T>() => typeof(T).Assembly.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(T));

    static T[] Live<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();

    void Fresh()
    {
        _player.Heal(1f);
        _player.Set("elapsedInvincibilityTime", 10f);
    }

    void ClearBullets()
    {
        foreach (EnemyBullet_CS b in UnityEngine.Object.FindObjectsOfType<EnemyBullet_CS>()) UnityEngine.Object.Destroy(b.gameObject);
        EngineHost.Step();
        Fresh();
    }

    /// <summary>Every wave class is in the content, and spawns what then moves: enemies by their behaviour, or mines.</summary>
    [Fact]
    public void EveryWaveClassSpawnsEnemiesThatMove()
    {
        Base_Wave_CS[] inLevel = Resources.LoadAll<Base_Wave_CS>("Waves");
        Assert.All(inLevel, w => Assert.InRange(w.Level, 0, 4));
        List<Base_Wave_CS> waves = inLevel.Concat(Content.CargoWaves).Concat(new Base_Wave_CS[] { Content.TutorialWave, Content.TutorialCargoWave })
            .GroupBy(w => w.GetType()).Select(g => g.First()).ToList();
        Assert.Empty(Classes<Base_Wave_CS>().Except(waves.Select(w => w.GetType())));
        List<Type> behaviours = new List<Type>();
        // Mines blow up what is near them (their grids overlap), so the mine and meteor hazards go one by one.
        Func<Base_Wave_CS, bool> mines = w => w is H_I_Wave || w is H_L_Wave || w is H_M_Wave || w is Meteors_Grid_Wave_CS;
        foreach (Base_Wave_CS[] batch in waves.Where(w => !mines(w)).Chunk(14).Concat(waves.Where(mines).Chunk(1)))
        {
            Dictionary<Base_Wave_CS, Base_Wave_CS> spawned = batch.ToDictionary(w => w, w => UnityEngine.Object.Instantiate(w));
            foreach (Base_Wave_CS w in spawned.Values) w.Spawn();
            Dictionary<Transform, Vector3> start = new Dictionary<Transform, Vector3>();
            Dictionary<Base_Wave_CS, float> moved = spawned.Keys.ToDictionary(w => w, w => 0f);
            for (int f = 0; f < 240; f++)
            {
                EngineHost.Step();
                if (f % 30 == 0) Fresh();
                foreach (KeyValuePair<Base_Wave_CS, Base_Wave_CS> w in spawned)
                {
                    if (w.Value == null) continue;
                    foreach (Transform t in w.Value.GetComponentsInChildren<Base_Enemy_CS>().Select(e => e.transform).Concat(w.Value.GetComponentsInChildren<EnemyBullet_CS>().Select(b => b.transform)))
                    {
                        if (!start.ContainsKey(t)) start[t] = t.position;
                        moved[w.Key] = Math.Max(moved[w.Key], Vector3.Distance(start[t], t.position));
                        foreach (IEnemyBehaviour_CS b in t.GetComponents<IEnemyBehaviour_CS>()) behaviours.Add(b.GetType());
                    }
                }
            }
            Assert.All(moved, m => Assert.True(m.Value > 1f, m.Key.name + " moved " + m.Value));
            foreach (Base_Wave_CS w in spawned.Values) if (w != null) UnityEngine.Object.Destroy(w.gameObject);
            foreach (Base_Enemy_CS e in UnityEngine.Object.FindObjectsOfType<Base_Enemy_CS>()) UnityEngine.Object.Destroy(e.gameObject);
            ClearBullets();
        }
        // The bosses' own movers are theirs; the rest are met in the waves.
        Assert.Empty(Classes<IEnemyBehaviour_CS>().Except(behaviours).Except(new[] { typeof(RandomOnScreen_Warlock_CS), typeof(RandomOnScreen_Wraith_CS) }));

        // A big meteor splits into medium ones when it dies.
        Meteor_CS big = MeteorsPooling_CS.GetAMeteroOfSize(MeteorSize.Big);
        int medium = Live<Meteor_CS>().Count(m => Content.MeteorsData.mediumMeteors.Any(p => p.type == m.type));
        big.DecreaseLife(1000f, 0);
        Assert.True(Live<Meteor_CS>().Count(m => Content.MeteorsData.mediumMeteors.Any(p => p.type == m.type)) >= medium + 2);
    }

    /// <summary>W_A: its towers fire from one loop, which Awake starts; Spawn adds none.</summary>
    [Fact]
    public void TheWallWaveFiresFromOneLoop()
    {
        W_A_Wave_CS wave = UnityEngine.Object.Instantiate(Resources.LoadAll<W_A_Wave_CS>("Waves/Big/Old").First(), new Vector3(-8f, 0, 0), Quaternion.identity);
        wave.Set("_shootRandom", new Vector2(100f, 100f)); // a loop: the first tower shoots once, then waits
        wave.Spawn();
        HashSet<EnemyBullet_CS> shots = new HashSet<EnemyBullet_CS>();
        for (int f = 0; f < 150; f++)
        {
            EngineHost.Step();
            shots.UnionWith(Live<EnemyBullet_CS>());
        }
        Assert.Single(shots);
    }

    /// <summary>D1 big: its cannon's shells gather and explode together, even when one is taken back by the pool
    /// (as when it hits the player) on its way.</summary>
    [Fact]
    public void TheD1BigShellsExplodeTogetherWhenOneIsTakenOnTheWay()
    {
        Base_Enemy_CS prefab = (Base_Enemy_CS)Resources.LoadAll<D1_big_Wave_CS>("Waves/Big/Old").First().Get("_enemyPrefab");
        D1_big_Enemy d1 = (D1_big_Enemy)UnityEngine.Object.Instantiate(prefab, new Vector3(3f, 2f, 0), Quaternion.identity);
        d1.Init();
        d1.Shoot(0, null);
        EngineHost.Step();
        List<EnemyBullet_CS> shells = (List<EnemyBullet_CS>)d1.Get("_bullets");
        shells[0].DisableDelayed(0);
        EngineHost.Run(2f);
        Assert.Empty(shells);
    }

    /// <summary>Every prefab the content reaches from where the code looks (the Waves folders, the data assets,
    /// the level's bosses, cargo, meteor and tutorial waves, the paradox ally), through serialized references,
    /// components and children.</summary>
    static List<UnityEngine.Object> Reach()
    {
        HashSet<object> seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
        Stack<object> todo = new Stack<object>(Resources.LoadAll<UnityEngine.Object>("Waves").Concat(Content.Bosses).Concat(Content.CargoWaves).Concat(Content.MeteorWaves)
            .Concat(new UnityEngine.Object[] { Content.PowerupData, Content.MeteorsData, Content.GameData, Content.BlackParadox, Content.TutorialWave, Content.TutorialCargoWave }));
        while (todo.Count > 0)
        {
            object o = todo.Pop();
            if (o == null || o is string || o.GetType().IsPrimitive || o.GetType().IsEnum || !seen.Add(o)) continue;
            switch (o)
            {
                case GameObject go:
                    foreach (Component c in go.GetComponents<Component>()) todo.Push(c);
                    foreach (Transform child in go.transform) todo.Push(child.gameObject);
                    break;
                case Component c:
                    todo.Push(c.gameObject);
                    Fields(c, todo);
                    break;
                case System.Collections.IEnumerable items:
                    foreach (object item in items) todo.Push(item);
                    break;
                default:
                    Fields(o, todo);  // data assets and the serialized structs in them (weapon tiers)
                    break;
            }
        }
        return seen.OfType<UnityEngine.Object>().ToList();
    }

    static void Fields(object o, Stack<object> todo)
    {
        const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
        for (Type t = o.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
        {
            foreach (System.Reflection.FieldInfo f in t.GetFields(all))
            {
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) todo.Push(f.GetValue(o));
            }
        }
    }

    /// <summary>Every enemy class, enemy weapon and bullet is in the content; each weapon puts bullets in the air
    /// that hurt the player, and each bullet hurts the player it reaches.</summary>
    [Fact]
    public void EveryEnemyWeaponPutsBulletsInTheAirThatDamageAPlayer()
    {
        List<UnityEngine.Object> reached = Reach();
        Assert.Empty(Classes<Base_Enemy_CS>().Except(reached.Select(o => o.GetType())));
        Assert.Empty(Classes<Base_eWeapon_CS>().Except(reached.Select(o => o.GetType())));
        Assert.Empty(Classes<EnemyBullet_CS>().Except(reached.Select(o => o.GetType())));
        Vector3 at = _player.transform.position;

        foreach (Base_eWeapon_CS prefab in reached.OfType<Base_eWeapon_CS>().Where(w => w.transform.parent == null && w.GetComponent<RoteatingGun_CS>() == null && w.Get("_bullet") != null).GroupBy(w => w.GetType()).Select(g => g.First()))
        {
            Fresh();
            // From behind: the wall of bullets' frag shots fly both ways along a line whichever way their gun faces.
            Base_eWeapon_CS weapon = UnityEngine.Object.Instantiate(prefab, at - new Vector3(2.5f, 0, 0), Quaternion.identity);
            weapon.Set((EnemyBullet_CS)prefab.Get("_bullet"), EnemySize.Small);
            EngineHost.Step();
            weapon.Fire();
            int bullets = 0;
            for (int f = 0; f < 180 && _player.GetHealthPercentage() == 1f; f++)
            {
                EngineHost.Step();
                bullets = Math.Max(bullets, Live<EnemyBullet_CS>().Length);
            }
            Assert.True(bullets > 0, prefab.name + " put no bullet in the air");
            Assert.True(_player.GetHealthPercentage() < 1f, prefab.name + "'s bullets did not hurt the player");
            UnityEngine.Object.Destroy(weapon.gameObject);
            ClearBullets();
        }

        // Mines, explosions, flames and the like wait where they are; the others fly at the player from close by.
        Type[] still = { typeof(Mine_CS), typeof(MineExplosion_CS), typeof(IntelligentMissileExplosion_CS), typeof(BossFlame_CS), typeof(WarlockBall_CS), typeof(WraithSkullBullet_CS) };
        foreach (EnemyBullet_CS prefab in reached.OfType<EnemyBullet_CS>().GroupBy(b => b.GetType()).Select(g => g.OrderBy(b => b.transform.parent == null ? 0 : 1).ThenBy(b => (float)b.Get("_velocity") > 0 ? 0 : 1).First()))
        {
            Fresh();
            bool waits = still.Contains(prefab.GetType());
            EnemyBullet_CS bullet = UnityEngine.Object.Instantiate(prefab, at + (waits ? Vector3.zero : new Vector3(0.8f, 0, 0)), Quaternion.Euler(0, 0, 180f));
            bullet.gameObject.SetActive(true);
            bullet.Shoot();
            for (int f = 0; f < 120 && _player.GetHealthPercentage() == 1f; f++) EngineHost.Step();
            Assert.True(_player.GetHealthPercentage() < 1f, prefab.name + " (" + prefab.GetType().Name + ") did not hurt the player");
            ClearBullets();
        }
    }

    /// <summary>A homing missile speeds up to its top speed; a frag machine gun's spray flies both ways along its
    /// line, each shot facing where it flies; a double frag's later ring of fragments splits too.</summary>
    [Fact]
    public void EnemyBulletsKeepTheirSpeedAimAndSplits()
    {
        IntelligentMissile_eBullet_CS missile = UnityEngine.Object.Instantiate(VarietyWaves.HomingMissile, new Vector3(6f, 3f, 0), Quaternion.Euler(0, 0, 180f));
        missile.Shoot();
        EngineHost.Run(0.8f);
        Assert.InRange(missile.GetComponent<Rigidbody2D>().velocity.magnitude, 4f, 5.2f);
        UnityEngine.Object.Destroy(missile.gameObject);

        FragMachinegun_eBullet_CS wall = UnityEngine.Object.Instantiate(Reach().OfType<FragMachinegun_eBullet_CS>().First(), new Vector3(6f, 3f, 0), Quaternion.identity);
        wall.SetFragTime(0.2f);
        wall.Shoot();
        EngineHost.Run(0.8f);
        Rigidbody2D[] spray = Live<Linear_eBullet_CS>().Select(b => b.GetComponent<Rigidbody2D>()).ToArray();
        Assert.Contains(spray, b => b.velocity.x < 0);
        Assert.Contains(spray, b => b.velocity.x > 0);
        Assert.All(spray, b => Assert.True(Vector2.Angle(b.transform.right, b.velocity) < 1f));
        ClearBullets();

        // Two rings of four fragments half a second apart, each fragment splitting into four a second later.
        DoubleFragmentation_CS frag = UnityEngine.Object.Instantiate(VarietyWaves.DoubleFrag, new Vector3(5f, 2f, 0), Quaternion.identity);
        frag.SetFirstFrag(Vector3.zero, 0.25f, 4, 2, 0.5f, 5f, 1f);
        frag.Shoot();
        EngineHost.Run(1.9f);
        Assert.Equal(32, Live<Linear_eBullet_CS>().Count(b => b.GetComponent<Rigidbody2D>().velocity.magnitude > 4f));
        EngineHost.Run(0.3f);
        Assert.True(frag == null);
        ClearBullets();
    }

    /// <summary>A mine that was seen and then left the screen goes back to the pool; taken again and put off
    /// screen, as waves spawn them, it waits there for the screen to reach it.</summary>
    [Fact]
    public void PooledMinesWaitOffScreenAgain()
    {
        foreach (EnemyBullet_CS prefab in new EnemyBullet_CS[] { VarietyWaves.Mine, VarietyWaves.FollowMine })
        {
            EnemyBullet_CS mine = BulletsPooling_CS.GetBullet(prefab);
            mine.transform.position = new Vector3(4f, 3f, 0);
            mine.Shoot();
            EngineHost.Run(0.2f);
            mine.transform.position = new Vector3(30f, 3f, 0);
            EngineHost.Run(0.2f);
            Assert.False(mine.gameObject.activeSelf, prefab.name + " was not recycled off screen");
            Assert.Same(mine, BulletsPooling_CS.GetBullet(prefab));
            mine.transform.position = new Vector3(12f, 3f, 0);
            mine.Shoot();
            EngineHost.Run(0.5f);
            Assert.True(mine.gameObject.activeSelf, prefab.name + " reused off screen was recycled at once");
            Assert.Equal(new Vector3(12f, 3f, 0), mine.transform.position);
        }
    }

    /// <summary>The warlock's turning machine gun starts and ends each shot, so it fires again.</summary>
    [Fact]
    public void TheWarlocksTurningGunFiresAgain()
    {
        GameObject boss = UnityEngine.Object.Instantiate(Content.Bosses.First(b => b.GetComponentInChildren<Warlock_CS>() != null));
        RoteatingGunMaxAngle_CS gun = boss.GetComponentInChildren<RoteatingGunMaxAngle_CS>();
        int starts = 0, stops = 0;
        gun.OnStartFiring += () => starts++;
        gun.OnStopFiring += () => stops++;
        gun.Fire();
        EngineHost.Step();
        gun.Fire();
        Assert.Equal(2, starts);
        Assert.Equal(2, stops);
        Assert.False(gun.Shooting);
        UnityEngine.Object.Destroy(boss);
    }

    /// <summary>An enemy that stands still where the player's shots reach it, with plenty of life.</summary>
    Base_Enemy_CS Target(Vector3 position, float life = 1000f)
    {
        Base_Enemy_CS prefab = (Base_Enemy_CS)Resources.LoadAll<H_B_Wave>("Waves/Hazards").First().Get("_enemyPrefab");
        Base_Enemy_CS target = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
        target.Init();
        target.SetLife((int)life);
        return target;
    }

    static Weapon_CS[] Droppable => Content.PowerupData.weapons.SelectMany(w => w.weapon).ToArray();

    /// <summary>Every player weapon is the base gun or in a tier a cargo kill drops from, and its shots reduce an enemy's life.</summary>
    [Fact]
    public void EveryPlayerWeaponsProjectilesReduceAnEnemysLife()
    {
        Weapon_CS[] weapons = Droppable.Prepend(Content.PowerupData.baseGun).ToArray();
        Assert.Empty(Classes<Weapon_CS>().Except(weapons.Select(w => w.GetType())));
        Assert.Empty(Classes<Projectile_CS>().Except(Reach().Select(o => o.GetType())));
        foreach (Weapon_CS prefab in weapons)
        {
            _player.transform.position = new Vector3(-4f, 0, 0);
            Base_Enemy_CS target = Target(new Vector3(-1.5f, 0, 0));
            Weapon_CS weapon = UnityEngine.Object.Instantiate(prefab, _player.transform);
            weapon.name = prefab.name;
            _player.collectingWeapon(weapon);
            InputScript.Hold(0, "Fire");
            EngineHost.Run(1.5f);
            InputScript.Release(0, "Fire");
            EngineHost.Run(0.7f);
            Assert.True(target.Life < 1000f, prefab.name + " did not hurt the enemy");
            UnityEngine.Object.Destroy(target.gameObject);
            Fresh();
        }
    }

    /// <summary>A cargo kill drops a weapon; Collect picks it up; two are held (with the base gun) and a third
    /// replaces the current one, which goes back into the pick-up; SwapWeapon swaps.</summary>
    [Fact]
    public void CargoDropsWeaponsAndThePlayerHoldsTwo()
    {
        Base_Enemy_CS cargo = UnityEngine.Object.Instantiate((Base_Enemy_CS)Content.CargoWaves[0].Get("_enemyPrefab"), new Vector3(2f, 0, 0), Quaternion.identity);
        cargo.Init();
        cargo.SetCargo(true);
        cargo.DecreaseLife(100000f, 0);
        EngineHost.Step();
        CollectiblePowerUp_CS drop = Live<CollectiblePowerUp_CS>().Single();
        string first = drop.GetName();
        Assert.Contains(Droppable, w => w.GetName() == first);

        Collect(drop);
        Assert.Equal(first, _player.getWeapon().GetName());
        Assert.Equal(Content.PowerupData.baseGun.GetName(), _player.getWeapon2().GetName());

        LevelManager_CS.Instance.powerupSpawner.SpawnWeapon(Vector3.zero);
        EngineHost.Step();
        drop = Live<CollectiblePowerUp_CS>().Single();
        string second = drop.GetName();
        Assert.NotEqual(first, second);
        Collect(drop);
        Assert.Equal(second, _player.getWeapon().GetName());
        Assert.Equal(Content.PowerupData.baseGun.GetName(), _player.getWeapon2().GetName());
        Assert.True(drop != null, "the pick-up keeps the weapon it was given back");
        Assert.Equal(first, drop.GetName());

        InputScript.Press(0, "SwapWeapon");
        EngineHost.Step();
        Assert.Equal(Content.PowerupData.baseGun.GetName(), _player.getWeapon().GetName());
        Assert.Equal(second, _player.getWeapon2().GetName());
    }

    /// <summary>With every weapon of the commonest tier held, a drop that starts there comes from the next tier,
    /// which is shorter.</summary>
    [Fact]
    public void WeaponDropsComeFromTheNextTierWhenTheFirstIsAllHeld()
    {
        Weapon_CS[] common = Content.PowerupData.weapons[0].weapon;
        foreach (Weapon_CS w in common) GameManager_cs.Instance.powerupManager.sobstituteWeapon(null, w, 0);
        for (int i = 0; i < 40; i++) LevelManager_CS.Instance.powerupSpawner.SpawnWeapon(Vector3.zero);
        EngineHost.Step();
        Assert.Equal(40, Live<CollectiblePowerUp_CS>().Length);
        Assert.DoesNotContain(Live<CollectiblePowerUp_CS>(), d => common.Any(w => w.GetName() == d.GetName()));
    }

    /// <summary>The shocker's chain starts on the enemy its shot hit and jumps to the next one, without hitting the
    /// first one again on the way out.</summary>
    [Fact]
    public void TheShockersChainLeavesTheFirstEnemyWithTheShotsHitOnly()
    {
        _player.transform.position = new Vector3(-4f, 0, 0);
        Base_Enemy_CS first = Target(new Vector3(-1.5f, 0, 0));
        Base_Enemy_CS next = Target(new Vector3(-1.5f, 2.5f, 0));
        Weapon_CS prefab = Droppable.First(w => w is Shocker_CS);
        Weapon_CS weapon = UnityEngine.Object.Instantiate(prefab, _player.transform);
        weapon.name = prefab.name;
        _player.collectingWeapon(weapon);
        InputScript.Press(0, "Fire");
        for (int f = 0; f < 60 && next.Life == 1000f; f++) EngineHost.Step();
        float hit = 1000f - next.Life; // the chain deals the shot's damage
        Assert.True(hit > 0f, "the chain did not reach the next enemy");
        Assert.Equal(1000f - hit, first.Life);
    }

    /// <summary>The dual coil's firing sound stops when fire is released.</summary>
    [Fact]
    public void TheDualCoilsSoundStopsOnRelease()
    {
        Weapon_CS prefab = Droppable.First(w => w is DualCoil_CS);
        Weapon_CS weapon = UnityEngine.Object.Instantiate(prefab, _player.transform);
        weapon.name = prefab.name;
        _player.collectingWeapon(weapon);
        AudioSource sound = (AudioSource)SoundManager_cs.Instance.Get("machinegunSource");
        InputScript.Hold(0, "Fire");
        EngineHost.Run(0.5f);
        Assert.True(sound.isPlaying);
        InputScript.Release(0, "Fire");
        EngineHost.Run(1f);
        Assert.False(sound.isPlaying);
    }

    void Collect(CollectiblePowerUp_CS drop)
    {
        EngineHost.Run(2.2f);
        _player.transform.position = drop.transform.position;
        EngineHost.Run(0.1f);
        InputScript.Press(0, "Collect");
        EngineHost.Run(0.1f);
    }

    /// <summary>A repair kit heals; a battery and hits on enemies charge the paradox meter; at full charge both
    /// upper triggers launch the paradox ally, which fights and drains the charge until it is gone.</summary>
    [Fact]
    public void ParadoxChargesAndTheBlackParadoxFights()
    {
        _player.Set("actualHealth", 10f);
        float hurt = _player.GetHealthPercentage();
        UnityEngine.Object.Instantiate(Content.PowerupData.collectibles.Single(c => c.CompareTag("RepairKit")), _player.transform.position, Quaternion.identity);
        EngineHost.Run(0.2f);
        Assert.True(_player.GetHealthPercentage() > hurt);

        UnityEngine.Object.Instantiate(Content.PowerupData.collectibles.Single(c => c.CompareTag("ParadoxBattery")), _player.transform.position, Quaternion.identity);
        EngineHost.Run(0.2f);
        Assert.Equal(0.2f, _player.GetParadoxPercentage(), 3);
        Base_Enemy_CS enemy = Target(new Vector3(4f, 0, 0), 100000f);
        enemy.DecreaseLife(50f, 0);
        Assert.Equal(0.3f, _player.GetParadoxPercentage(), 3);

        InputScript.Hold(0, "LeftUpTrigger");
        InputScript.Hold(0, "RightUpTrigger");
        EngineHost.Step();
        Assert.Null(UnityEngine.Object.FindObjectOfType<BlackParadox_CS>());
        enemy.DecreaseLife(400f, 0);
        Assert.Equal(1f, _player.GetParadoxPercentage());
        EngineHost.Step();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BlackParadox_CS>());
        InputScript.Release(0, "LeftUpTrigger");
        InputScript.Release(0, "RightUpTrigger");
        float life = enemy.Life;
        EngineHost.Run(4f);
        Assert.True(enemy.Life < life, "the paradox ally did not fight");
        Assert.InRange(_player.GetParadoxPercentage(), 0.01f, 0.99f);
        for (int f = 0; f < 600 && _player.GetParadoxPercentage() > 0f; f++) EngineHost.Step();
        EngineHost.Step();
        // Gone with the charge (its last shots, still flying, may give a little back).
        Assert.Null(UnityEngine.Object.FindObjectOfType<BlackParadox_CS>());
        Assert.InRange(_player.GetParadoxPercentage(), 0f, 0.1f);
    }

    /// <summary>Every boss, at its level's index, runs its attack roulette (bullets or enemies sent), moves to its
    /// next phase, loses life to hits and dies, paying its coins and ending the demo.</summary>
    [Fact]
    public void EveryBossAttacksLosesLifeToHitsAndDies()
    {
        Assert.Empty(Classes<Boss_CS>().Except(Content.Bosses.Select(b => b.GetComponentInChildren<Boss_CS>().GetType())));
        int money = GameManager_cs.Instance.dataManager.GetMoney();
        foreach (GameObject prefab in Content.Bosses.Distinct())
        {
            Boss_CS boss = UnityEngine.Object.Instantiate(prefab).GetComponentInChildren<Boss_CS>();
            // Its roulette has run (the boss takes hits from then on) and sent bullets or enemies of its own.
            Func<int> sent = () => Live<EnemyBullet_CS>().Count(b => !b.transform.IsChildOf(boss.transform)) + Live<Base_Enemy_CS>().Length;
            bool attacked = false;
            for (int f = 0; f < 60 * 25 && !attacked; f++)
            {
                EngineHost.Step();
                if (f % 30 == 0) Fresh();
                attacked = !(bool)boss.Get("_invincible") && sent() > 0;
            }
            Assert.True(attacked, boss.name + " did not attack");
            // The Reaper's guns take the first hits.
            for (int i = 0; i < 100 && boss.getHp() >= (float)boss.Get("maxHp"); i++) boss.DecreaseLife((float)boss.Get("maxHp") * 0.2f, 0);
            Assert.True(boss.getHp() < (float)boss.Get("maxHp"), boss.name + " lost no life");
            if (boss is BossQuantumBlack_CS)
            {
                // Under two thirds of its life the quantum black's next phase sends its paradox shadows.
                while (boss.getHpPercentage() > 0.6f) boss.DecreaseLife((float)boss.Get("maxHp") * 0.1f, 0);
                for (int f = 0; f < 60 * 40 && UnityEngine.Object.FindObjectOfType<QuantumParadoxAttack_CS>() == null; f++) EngineHost.Step();
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<QuantumParadoxAttack_CS>());
            }
            for (int i = 0; i < 20 && boss != null; i++)
            {
                boss.DecreaseLife(100000f, 0);
                EngineHost.Step();
            }
            Assert.True(boss == null, prefab.name + " did not die");
            Assert.True(GameManager_cs.Instance.dataManager.GetMoney() > money);
            money = GameManager_cs.Instance.dataManager.GetMoney();
            foreach (Base_Enemy_CS e in UnityEngine.Object.FindObjectsOfType<Base_Enemy_CS>()) UnityEngine.Object.Destroy(e.gameObject);
            ClearBullets();
        }
    }
}
