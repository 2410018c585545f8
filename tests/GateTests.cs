/*
 * Runs whole levels frame by frame through EngineHost to check what follows a boss's defeat. It
 * covers the reward pickups, the carry-over of the chosen item into the next level or its loss on
 * a restart or exit, coop endings, the credits after level six, and the effect of each family of
 * item module. Each test starts from QuietLevel, hands over items with Give, causes hits by
 * parking a pool bullet on a target with BulletAt, and waits on game state with RunUntil or fixed
 * EngineHost.Run spans. Most asserted numbers therefore depend on the simulated seconds between
 * steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// What lies behind the demo gate: the tests call LevelManager_CS.BossDefeated themselves (nothing in the program does).
public class GateTests : LevelTestBase
{
    /// <summary>
    /// Flattens both reward lists, powerups then helpers, into one sequence of item prefabs taken
    /// from each tier's powerup array. It is rebuilt on every read, so an entry appended later
    /// shows up too, nulls included.
    /// </summary>
    private static IEnumerable<Item_CS> AllItems => Content.PowerupData.powerups.Concat(Content.PowerupData.helpers).SelectMany(t => t.powerup);

    /// <summary>
    /// Holds the reward pickups present at the moment of reading; an array kept in a local stays
    /// that moment's snapshot.
    /// </summary>
    private static CollectiblePowerUp_CS[] Pickups => Object.FindObjectsOfType<CollectiblePowerUp_CS>();

    /// <summary>An item of the reward data given to the player as ReassignItems gives a kept one (AddItem; collectItem would also count it as the boss reward).</summary>
    private static Item_CS Give(Player_CS player, string name)
    {
        // Instantiated under the player's transform, so the copy moves with the ship; First throws
        // if no prefab has that name.
        Item_CS item = Object.Instantiate(AllItems.First(i => i.name == name), player.transform);
        // Gives the copy the prefab's name again, so the name matches the reward data that owned
        // counts and lookups are keyed on.
        item.name = name;
        player.AddItem(item);
        // One frame runs before the caller reads stats or looks for the objects the item spawns.
        EngineHost.Step();
        return item;
    }

    /// <summary>An enemy bullet from the pool left still at a point for two frames.</summary>
    private static EnemyBullet_CS BulletAt(Vector3 position)
    {
        // A pooled bullet may be a reused one. Zeroing its velocity keeps it on the spot, and the
        // two steps let the overlap with whatever is there be detected and the hit applied before
        // the caller asserts.
        EnemyBullet_CS bullet = BulletsPooling_CS.GetBullet(SmallBulletPrefab);
        bullet.transform.position = position;
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        EngineHost.Step();
        EngineHost.Step();
        return bullet;
    }

    /// <summary>
    /// StatsItemsChangeThePlayersStats divides this by 40 and expects 1 at the start, so a fresh
    /// ship's maximum health is 40.
    /// </summary>
    private static float MaxHealth(Player_CS p) => (float)p.Get("maxHealth");

    /// <summary>The player takes the first reward, from clear of them all: a pickup left in the same physics step
    /// as another is entered clears the prompt.</summary>
    private static void CollectReward(Player_CS player)
    {
        // Parks the ship at (0, 3) for 0.1 s, so that moving onto a pickup next is a fresh entry.
        player.transform.position = new Vector3(0, 3f, 0);
        EngineHost.Run(0.1f);
        // Waits 0.2 s on the first pickup so the prompt is up before Collect is pressed.
        player.transform.position = Pickups[0].transform.position;
        EngineHost.Run(0.2f);
        Press("Collect");
    }

    // ---- the reward and the next level

    [Theory]
    [InlineData("Restart")]
    [InlineData("Exit")]
    public void TheBossRewardOffersItemsOfTheTiersAndThePickIsKeptInTheNextLevelUntilRestartOrExit(string leave)
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        // ExtraChoice raises the offer from two pickups to three, as asserted below.
        Give(player, "ExtraChoice");

        level.BossDefeated(new Vector3(5f, 0, 0));
        // Nothing appears in the first 3.9 s, but a pickup appears within the next 0.3 s, so the
        // reward comes between 3.9 and 4.2 s after the boss falls.
        EngineHost.Run(3.9f);
        Assert.Empty(Pickups);
        Assert.True(RunUntil(() => Pickups.Length > 0, 0.3f));
        CollectiblePowerUp_CS[] offered = Pickups;
        Assert.Equal(3, offered.Length); // two, and one for the extra choice
        // Each pickup names a distinct item, and every name exists in the reward data.
        Assert.Equal(3, offered.Select(p => p.GetName()).Distinct().Count());
        Assert.All(offered, p => Assert.Contains(AllItems, i => i.GetName() == p.GetName()));
        EngineHost.Run(2f);

        CollectiblePowerUp_CS choice = offered[0];
        string name = choice.GetName();
        Item_CS prefab = AllItems.First(i => i.GetName() == name);
        // Standing on the pickup for 0.2 s arms the prompt, and Collect then takes it.
        player.transform.position = choice.transform.position;
        EngineHost.Run(0.2f);
        Press("Collect");
        Assert.Contains(player.GetItems(), i => i.GetName() == name);
        // The pick is marked as taken in the powerup manager; the end of the test checks that a
        // restart or exit clears this mark.
        Assert.True(GameManager_cs.Instance.powerupManager.itemAlreadyPicked(prefab));
        // Picking ends the level at once: the counter goes from 2 to 3, and a new run starts at 2,
        // as asserted at the end.
        Assert.Equal(3, level.GetCurrentLevel());
        EngineHost.Step();
        // One step later, the pickups that were not chosen are gone.
        Assert.Empty(Pickups);

        // Waits up to 20 s for a new LevelManager_CS to replace this one; the output shows the
        // loading scene loaded additively on the way.
        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 20f));
        Assert.Contains("Scene loaded: 2 LoadingScene (additive)", _output);
        EngineHost.Run(1f);
        level = LevelManager_CS.Instance;
        Assert.Equal(3, level.GetCurrentLevel());
        // Both items come across in order, the given ExtraChoice and then the pick. GetName gives
        // the display form "EXTRA CHOICE".
        Assert.Equal(new[] { "EXTRA CHOICE", name }, level.GetPlayer(0).GetItems().Select(i => i.GetName()));
        Assert.True(level.GetPlayer(0).GetExtraChoice());

        if (leave == "Restart")
        {
            level.Restart();
            EngineHost.Step();
        }
        else
        {
            level.Exit();
            // Exit goes back to car select; the wait also requires loading to have finished before
            // a new game is started from there.
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect && !GameManager_cs.Instance.IsLoading(), 15f));
            GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
            Assert.True(RunUntil(() => LevelManager_CS.Instance != null, 10f));
        }
        EngineHost.Run(1f);
        Assert.NotSame(level, LevelManager_CS.Instance);
        // Either way, the run starts again at level 2 with no items, the pick is no longer marked
        // as taken, and no instance of it is left in the scene.
        Assert.Equal(2, LevelManager_CS.Instance.GetCurrentLevel());
        Assert.Empty(LevelManager_CS.Instance.GetPlayer(0).GetItems());
        Assert.False(GameManager_cs.Instance.powerupManager.itemAlreadyPicked(prefab));
        Assert.DoesNotContain(Object.FindObjectsOfType<Item_CS>(), i => i.GetName() == name);
    }

    [Fact]
    public void InCoopTheLevelEndsOnceEachLivingPlayerHasPickedOne()
    {
        LevelManager_CS level = QuietLevel(coop: true);
        level.BossDefeated(new Vector3(5f, 0, 0));
        // 6 s covers the roughly 4 s before the reward appears.
        EngineHost.Run(6f);
        CollectiblePowerUp_CS[] offered = Pickups;
        // Two pickups in coop, with no ExtraChoice given.
        Assert.Equal(2, offered.Length);

        level.GetPlayer(0).transform.position = offered[0].transform.position;
        level.GetPlayer(1).transform.position = offered[1].transform.position;
        EngineHost.Run(0.2f);
        // Only the first player's Collect is pressed here, so it gets one item and the level stays
        // at 2 while the second player has not picked.
        Press("Collect");
        Assert.Single(level.GetPlayer(0).GetItems());
        Assert.Equal(2, level.GetCurrentLevel());
        // Standing on the other pickup and collecting again leaves the first player at one item,
        // because a player who has already picked takes no more.
        level.GetPlayer(0).transform.position = offered[1].transform.position;
        EngineHost.Run(0.2f);
        Press("Collect"); // one each
        Assert.Single(level.GetPlayer(0).GetItems());
        Assert.Equal(2, level.GetCurrentLevel());
        // The second player's pick completes the set, and the level advances to 3.
        Press("Collect", 1);
        Assert.Single(level.GetPlayer(1).GetItems());
        Assert.Equal(3, level.GetCurrentLevel());
    }

    [Fact]
    public void RewardItemsLeftByARestartDoNotHoldTheNextRewardOpen()
    {
        LevelManager_CS level = QuietLevel();
        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Run(6f);
        Assert.Equal(2, Pickups.Length); // none picked: the run restarts

        // The two unpicked pickups of the first reward are left over from before the restart.
        level.Restart();
        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 5f));
        level = LevelManager_CS.Instance;
        // 3.2 s into the new level, the waves are stopped and the player is made invincible, so
        // nothing interferes with the second reward.
        EngineHost.Run(3.2f);
        Object.FindObjectOfType<WavesController_CS>().Stop();
        level.GetPlayer(0).SetInvincible();
        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Run(6f);
        // A single pick ends this level; the leftover pickups of the earlier run do not keep the
        // reward open.
        CollectReward(level.GetPlayer(0));
        Assert.Equal(3, level.GetCurrentLevel());
    }

    [Fact]
    public void APlayerDeadAtTheLevelsEndIsRevivedAliveWithItsHandlersOnce()
    {
        LevelManager_CS level = QuietLevel(coop: true);
        Player_CS second = level.GetPlayer(1);
        // Counts the OnItemCollect handlers before the death, to compare after the revivals.
        int handlers = second.OnItemCollect.GetInvocationList().Length;
        // One health point and one bullet kill the second player.
        second.Set("actualHealth", 1f);
        BulletAt(second.transform.position);
        Assert.False(second.IsAlive());

        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Run(6f);
        CollectReward(level.GetPlayer(0)); // the level ends and the players are revived
        Assert.Equal(3, level.GetCurrentLevel());
        Assert.True(second.IsAlive());
        // A further revival after the one at the level's end must not subscribe the handlers
        // again, so the count stays as it was.
        level.RevivePlayers();
        Assert.Equal(handlers, second.OnItemCollect.GetInvocationList().Length);
    }

    [Fact]
    public void RewardItemsComeFromTheNextTierWhenTheFirstIsAllTaken()
    {
        LevelManager_CS level = QuietLevel();
        // The first player's owned counts, keyed by item name: every middle-tier item is marked as
        // owned once.
        Dictionary<string, int> owned = (Dictionary<string, int>)GameManager_cs.Instance.powerupManager.Get("player1Powerups");
        Item_CS[] middle = Content.PowerupData.powerups[1].powerup; // longer than the commonest tier, tried next
        foreach (Item_CS item in middle) owned[item.name] = 1;
        // Each call spawns two pickups, so 30 calls give 60, and none of them is an owned
        // middle-tier item.
        for (int i = 0; i < 30; i++) level.powerupSpawner.SpawnPowerup(Vector3.zero);
        Assert.Equal(60, Pickups.Length);
        Assert.DoesNotContain(Pickups, p => middle.Any(i => i.GetName() == p.GetName()));
    }

    [Fact]
    public void ANullEntryInTheRewardDataIsSkipped()
    {
        QuietLevel();
        // A null is appended to the commonest tier, then Init runs again; it must not throw, and
        // every real item must still read as not picked.
        Content.PowerupData.powerups[0].powerup = Content.PowerupData.powerups[0].powerup.Append(null).ToArray();
        GameManager_cs.Instance.powerupManager.Init(); // as on each scene load
        Assert.All(AllItems.Where(i => i != null), i => Assert.False(GameManager_cs.Instance.powerupManager.itemAlreadyPicked(i)));
    }

    // ---- the credits

    [Fact]
    public void AtLevelSixTheBossLeadsToTheCreditsAndBackToTheMenu()
    {
        LevelManager_CS level = QuietLevel();
        // At level 6, the boss leads to the credits instead of a reward.
        GameManager_cs.Instance.currentLevel = 6;
        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Step();
        // One step later the credits exist, the game is marked as completed, and the pause manager
        // is gone, so the later Pause press reaches the credits.
        Assert.NotNull(Object.FindObjectOfType<Credits_CS>());
        Assert.True(GameManager_cs.Instance.GameCompleted);
        Assert.Null(Object.FindObjectOfType<PauseManager_CS>());
        // True when any Text in the scene shows exactly this string.
        Func<string, bool> shown = s => Object.FindObjectsOfType<Text>().Any(t => t.text == s);

        // The thanks line is already showing when the first team name appears, and the second team
        // follows within 10 s.
        Assert.True(RunUntil(() => shown("TEAM 1"), 20f));
        Assert.True(shown("THANKS FOR PLAYING"));
        Assert.True(RunUntil(() => shown("TEAM 2"), 10f));
        Press("Pause"); // skips the rest of the names
        Assert.True(RunUntil(() => shown("SEE YOU"), 1f));
        Assert.True(RunUntil(() => shown("THE END"), 5f));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect, 20f));
        // Uses ==, which for UnityEngine.Object also treats a destroyed object as null, where
        // Assert.Null would not.
        Assert.True(LevelManager_CS.Instance == null);
    }

    // ---- the item modules, by family

    [Fact]
    public void StatsItemsChangeThePlayersStats()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        // Baselines for attack and speed. The four multipliers are maximum health over its
        // starting 40, attack and speed over these baselines, and attack speed read directly.
        float attack = player.getAttack(), speed = (float)player.Get("actualSpeed");
        Func<float[]> multipliers = () => new[] { MaxHealth(player) / 40f, player.getAttack() / attack, (float)player.Get("actualSpeed") / speed, player.getAttackSpeed() };
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, multipliers());

        Give(player, "HullPlating");
        Give(player, "EngineTuning");
        // With both items: health ×1.25, attack unchanged, speed ×1.2 and attack speed 1.2.
        Assert.Equal(new[] { 1.25f, 1f, 1.2f, 1.2f }, multipliers());
        // Raising the maximum health keeps the ship at full health.
        Assert.Equal(1f, player.GetHealthPercentage());

        Give(player, "PrimalRage");
        BulletAt(player.transform.position);
        // After one hit, PrimalRage adds 0.1 to attack: 1 becomes 1.1.
        Assert.Equal(1.1f, multipliers()[1], 4);

        Give(player, "Salvager");
        float sum = multipliers().Sum();
        DataManager_CS data = GameManager_cs.Instance.dataManager;
        // Each enemy takes 100 damage and dies outright. The loops run by kill count, so 39 kills
        // change nothing, and the 40th adds 0.02 to the sum of the multipliers.
        int killed = data.GetKilledEnemies();
        while (data.GetKilledEnemies() < killed + 39) PlaceEnemy(new Vector3(4f, 3f, 0)).DecreaseLife(100f, 0);
        Assert.Equal(sum, multipliers().Sum(), 4);
        while (data.GetKilledEnemies() < killed + 40) PlaceEnemy(new Vector3(4f, 3f, 0)).DecreaseLife(100f, 0);
        Assert.Equal(sum + 0.02f, multipliers().Sum(), 4);

        float[] before = multipliers();
        Give(player, "AxisymmetricSolution");
        // AxisymmetricSolution adds 0.3 to each of the four multipliers; both sides are rounded to
        // 4 places to absorb float error.
        Assert.Equal(before.Select(m => Math.Round(m + 0.3f, 4)), multipliers().Select(m => Math.Round(m, 4)));
        float x = player.transform.position.x;
        // Holding right for 0.3 s moves the ship more than 0.5 to the left.
        InputScript.Axis(0, "Horizontal", 1f);
        EngineHost.Run(0.3f);
        InputScript.Axis(0, "Horizontal", 0f);
        Assert.True(player.transform.position.x < x - 0.5f); // the controls are reversed

        before = multipliers();
        Give(player, "Charger");
        EngineHost.Run(0.2f);
        Assert.Equal(before[1] + 1f, multipliers()[1], 4); // charged after a while without shooting
        InputScript.Hold(0, "Fire");
        EngineHost.Run(0.1f);
        InputScript.Release(0, "Fire");
        Assert.Equal(before[1], multipliers()[1], 4); // the shot took the charge
        // After the shot, there is still no charge 2.5 s on, but the charge is back by 3.2 s.
        EngineHost.Run(2.5f);
        Assert.Equal(before[1], multipliers()[1], 4);
        EngineHost.Run(0.7f);
        Assert.Equal(before[1] + 1f, multipliers()[1], 4);
    }

    [Fact]
    public void PrimalRagesBonusIsClearedForTheNextLevel()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        Item_CS rage = Give(player, "PrimalRage");
        BulletAt(player.transform.position);
        // The item's own attack multiplier after one hit.
        Assert.Equal(0.1f, rage.getStatMultiplier(Stats.Attack), 4);

        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Run(6f);
        CollectReward(player);
        Assert.Equal(3, level.GetCurrentLevel());
        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 20f));
        EngineHost.Run(1f);
        // The same item instance reaches the next level, with its attack and health bonuses reset
        // to 0.
        Assert.Contains(rage, LevelManager_CS.Instance.GetPlayer(0).GetItems());
        Assert.Equal(0f, rage.getStatMultiplier(Stats.Attack));
        Assert.Equal(0f, rage.getStatMultiplier(Stats.Health));
    }

    [Fact]
    public void DronesSpawnAndAct()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);

        Give(player, "BallDrone");
        EngineHost.Run(1f);
        BallDrone_CS ball = Object.FindObjectOfType<BallDrone_CS>();
        Assert.InRange(Vector3.Distance(ball.transform.position, player.transform.position), 1.1f, 1.5f); // orbiting, 1.4 away
        // An enemy starts with 20 life; the ball drone's contact leaves it 10 within two steps.
        Base_Enemy_CS enemy = PlaceEnemy(ball.transform.position);
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(10f, enemy.Life);
        // Each drone and its enemy are removed before the next item, so later finds see only the
        // new ones.
        Object.Destroy(ball.gameObject);
        Object.Destroy(enemy.gameObject);

        Give(player, "BladeDrone");
        EngineHost.Run(1f);
        BladeDrone_CS blade = Object.FindObjectOfType<BladeDrone_CS>();
        Assert.True(Vector3.Distance(blade.transform.position, player.transform.position) > 3f); // it flies off
        enemy = PlaceEnemy(blade.transform.position);
        EngineHost.Step();
        EngineHost.Step();
        // The blade drone takes 15, leaving 5.
        Assert.Equal(5f, enemy.Life);
        Object.Destroy(blade.gameObject);
        Object.Destroy(enemy.gameObject);

        Give(player, "FiringDrone");
        enemy = PlaceEnemy(player.transform.position + new Vector3(5f, 2f, 0));
        bool droneShots = false;
        // droneShots stays true once any DroneBullet has existed, since the bullets may be gone by
        // the time the enemy's life drops.
        Assert.True(RunUntil(() => (droneShots |= GameObject.FindGameObjectsWithTag("DroneBullet").Length > 0) && enemy.Life < 20f, 5f));
        Object.Destroy(Object.FindObjectOfType<FiringDrone_CS>().gameObject);
        Object.Destroy(enemy.gameObject);

        // Health is set to 30 of 40, so a repair can show.
        player.Set("actualHealth", 30f);
        Give(player, "RepairDrone");
        Give(player, "CounterDrones");
        Assert.Single(Object.FindObjectsOfType<RepairDrone_CS>());
        // CounterDrones sends no kamikaze drone until the ship is hit.
        Assert.Empty(Object.FindObjectsOfType<KamikazeDrone_CS>());
        BulletAt(player.transform.position);
        float hurt = player.GetHealthPercentage();
        EngineHost.Run(0.2f);
        Assert.InRange(Object.FindObjectsOfType<KamikazeDrone_CS>().Length, 2, 3); // sent back for the hit
        enemy = PlaceEnemy(player.transform.position + new Vector3(6f, -2f, 0));
        Assert.True(RunUntil(() => enemy == null, 3f)); // 40 each, into it
        Assert.True(RunUntil(() => player.GetHealthPercentage() > hurt, 7f)); // repaired
        Object.Destroy(Object.FindObjectOfType<RepairDrone_CS>().gameObject);
        foreach (KamikazeDrone_CS k in Object.FindObjectsOfType<KamikazeDrone_CS>()) Object.Destroy(k.gameObject);

        Give(player, "DronesFactory");
        // None appear in the first 11.8 s, and exactly one appears by 12.2 s.
        EngineHost.Run(11.8f);
        Assert.Empty(Object.FindObjectsOfType<KamikazeDrone_CS>());
        Assert.True(RunUntil(() => Object.FindObjectsOfType<KamikazeDrone_CS>().Length == 1, 0.4f)); // one every 12 s
    }

    [Fact]
    public void ShieldsAbsorbBullets()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);

        Give(player, "EnergyShield");
        // EnergyShield gives 10. One bullet takes 5 from the shield and nothing from health.
        Assert.Equal(10f, player.getShield());
        BulletAt(player.transform.position);
        Assert.Equal(5f, player.getShield());
        Assert.Equal(1f, player.GetHealthPercentage());
        // No regeneration at 4.5 s; the shield is back at 10 within the next second.
        EngineHost.Run(4.5f);
        Assert.Equal(5f, player.getShield());
        Assert.True(RunUntil(() => player.getShield() == 10f, 1f)); // 5 s without damage

        Give(player, "RearShield");
        EngineHost.Run(0.5f);
        RearShield_CS rear = Object.FindObjectOfType<RearShield_CS>();
        Assert.Equal(0f, Vector3.Distance(rear.transform.position, player.transform.position), 1); // it trails the ship
        // The ship moves 3 up and away from the rear shield. A bullet just above the shield is
        // deactivated, and the ship's shield stays at 10.
        player.transform.position += new Vector3(0, 3f, 0);
        EnemyBullet_CS bullet = BulletAt(rear.transform.position + new Vector3(0, 0.5f, 0));
        EngineHost.Step();
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(10f, player.getShield());
        Object.Destroy(rear.gameObject);

        Give(player, "ShieldDrone");
        ShieldDrone_CS drone = Object.FindObjectOfType<ShieldDrone_CS>();
        GameObject shield = drone.transform.Find("Shield").gameObject;
        // The drone's shield switches off within 6 s and comes back within 3 s.
        Assert.True(RunUntil(() => !shield.activeSelf, 6f));
        Assert.True(RunUntil(() => shield.activeSelf, 3f));
        EngineHost.Run(0.5f); // past the flicker
        bullet = BulletAt(drone.transform.position);
        EngineHost.Step();
        Assert.False(bullet.gameObject.activeSelf);
    }

    [Fact]
    public void ContactRadialAndAreaAttacksHitEnemies()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        Vector3 p = player.transform.position;

        Give(player, "BarbedWire");
        Base_Enemy_CS enemy = PlaceEnemy(p);
        Assert.True(RunUntil(() => enemy == null, 0.2f)); // 25 on contact
        EngineHost.Run(1.4f);

        Give(player, "CounterBlast");
        enemy = PlaceEnemy(p + new Vector3(2.5f, 0, 0));
        // The ship is hit with the enemy 2.5 units to its right. The enemy is untouched at first
        // at 20, then dies within 0.8 s.
        BulletAt(p);
        Assert.Equal(20f, enemy.Life);
        Assert.True(RunUntil(() => enemy == null, 0.8f)); // 30 around the ship
        EngineHost.Run(2f);

        Give(player, "RadiatingRage");
        enemy = PlaceEnemy(p + new Vector3(0, -4f, 0)); // out of the blast's reach, under the ship
        BulletAt(p);
        EngineHost.Run(0.2f);
        // Eight active projectiles 0.2 s after the hit.
        Assert.Equal(8, Object.FindObjectsOfType<Projectile_CS>().Count(s => s.gameObject.activeInHierarchy));
        Assert.True(RunUntil(() => enemy.Life < 20f, 0.5f));
        Object.Destroy(enemy.gameObject);
        EngineHost.Run(1f);

        Give(player, "CheatShell");
        BaseWeapon_CS gun = (BaseWeapon_CS)player.getWeapon();
        InputScript.Hold(0, "Fire");
        // Fire is held until the gun's projectile count reads 9, then released for 1 s.
        Assert.True(RunUntil(() => (int)gun.Get("projectileCount") == 9, 2f));
        InputScript.Release(0, "Fire");
        EngineHost.Run(1f);
        Base_Enemy_CS target = PlaceEnemy(player.spawnPoint.position + new Vector3(3f, 0, 0));
        Base_Enemy_CS bystander = PlaceEnemy(player.spawnPoint.position + new Vector3(3f, 1.3f, 0));
        InputScript.Press(0, "Fire"); // the tenth shot
        EngineHost.Step();
        Assert.True(RunUntil(() => bystander == null, 1.5f)); // three times the shot around where it hits

        Item_CS laser = Give(player, "LaserShot"); // nothing in the game launches it: the module's own call
        enemy = PlaceEnemy(player.spawnPoint.position + new Vector3(6f, 0, 0));
        laser.modules[0].LaunchLaserShot(player.getWeapon(), player.spawnPoint, 7f);
        // The laser's 7 damage leaves the enemy at 20 − 7 = 13.
        Assert.Equal(13f, enemy.Life);
    }

    [Fact]
    public void AssistedAimTurnsTheShotsToTheEnemies()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        // The enemy sits 4 ahead and 2.5 above the spawn point; the count of 20 after 1 s of fire
        // shows the straight shots missing it.
        Base_Enemy_CS enemy = PlaceEnemy(player.spawnPoint.position + new Vector3(4f, 2.5f, 0));
        InputScript.Hold(0, "Fire");
        EngineHost.Run(1f);
        Assert.Equal(20f, enemy.Life); // straight shots pass under it

        Give(player, "AssistedAim");
        Assert.True(player.GetAssistedAim());
        // With AssistedAim, some projectile rises faster than 1 unit/s within 0.5 s.
        Assert.True(RunUntil(() => Object.FindObjectsOfType<Projectile_CS>().Any(s => s.GetComponent<Rigidbody2D>().velocity.y > 1f), 0.5f));
        Assert.True(RunUntil(() => enemy == null, 2f));
    }

    [Fact]
    public void TheLaserShotsDoubleBeamsFanOutFromTheMainOne()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        Item_CS laser = Give(player, "LaserShot");
        Vector3 p = player.spawnPoint.position;
        Base_Enemy_CS ahead = PlaceEnemy(p + new Vector3(6f, 0, 0));
        // The second enemy is the same 6 units away, turned 10 degrees up about the z axis.
        Base_Enemy_CS above = PlaceEnemy(p + Quaternion.AngleAxis(10f, Vector3.forward) * new Vector3(6f, 0, 0));
        // A chance of 1 makes the double beam fire on every launch.
        player.Set("doubleShotChance", 1f);
        laser.modules[0].LaunchLaserShot(player.getWeapon(), player.spawnPoint, 7f);
        Assert.Equal(13f, ahead.Life); // once, by the main beam
        Assert.Equal(13f, above.Life); // by the beam turned 10 degrees up
    }

    [Fact]
    public void InCoopEachPlayersShotsFollowItsOwnAssistedAim()
    {
        LevelManager_CS level = QuietLevel(coop: true);
        Player_CS first = level.GetPlayer(0), second = level.GetPlayer(1);
        Give(second, "AssistedAim");
        Base_Enemy_CS enemy = PlaceEnemy((first.spawnPoint.position + second.spawnPoint.position) / 2 + new Vector3(4f, 0, 0));
        // Placed midway between the two spawn points, 4 ahead, with 100000 life so it outlasts 120
        // frames of fire.
        enemy.SetLife(100000);
        InputScript.Hold(0, "Fire");
        InputScript.Hold(1, "Fire");
        bool[] turned = new bool[2];
        // Over 120 steps, any active projectile whose vertical speed exceeds 1 marks its owner's
        // index as turned.
        for (int f = 0; f < 120; f++)
        {
            EngineHost.Step();
            foreach (Projectile_CS s in Object.FindObjectsOfType<Projectile_CS>().Where(s => s.gameObject.activeInHierarchy && Mathf.Abs(s.GetComponent<Rigidbody2D>().velocity.y) > 1f))
            {
                turned[s.GetPlayerIndex()] = true;
            }
        }
        Assert.False(turned[0]); // the first player has no assisted aim
        Assert.True(turned[1]);
    }
}
