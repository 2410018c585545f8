/*
 * Each test drives the level frame by frame through EngineHost, either booting the program and
 * going through the menu, or starting straight from the base class's StartLevel and QuietLevel.
 * After that it places things, feeds input through InputScript and reads private state by field
 * name through Get and Set. Held inputs and axis values stay set until changed, so a test advances
 * time with Step, Run or RunUntil before checking what that input caused. Log lines the host
 * writes collect in the inherited _output list, where tests look for the loading-scene and OpenURL
 * messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The level (scene 1) as the host builds it, started from the menu's services.
public class LevelTests : LevelTestBase
{
    /// <summary>An enemy bullet taken from the pool and left still on the player.</summary>
    private static void BulletOn(Player_CS player)
    {
        // The bullet comes from the shared pool and its velocity is zeroed so it stays on the
        // player's position. The two steps that follow give the hit time to land, because callers
        // read health straight after this returns.
        EnemyBullet_CS bullet = BulletsPooling_CS.GetBullet(SmallBulletPrefab);
        bullet.transform.position = player.transform.position;
        bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        EngineHost.Step();
        EngineHost.Step();
    }

    private static int HealthBars(int idx)
    {
        // The player's HUD is picked by matching its private idx to the player index; First throws
        // if no HUD has that index. The result is the number of active bar images, which is 8 at
        // full health in the damage test and 7 after one bullet.
        PlayerHUD_CS hud = Object.FindObjectsOfType<PlayerHUD_CS>().First(h => (int)h.Get("idx") == idx);
        return ((Image[])hud.Get("healthBars")).Count(b => b.gameObject.activeSelf);
    }

    private static float Alpha(string panel)
    {
        // GameObject.Find sees only active objects, so the panel must stay active while hidden;
        // tests read alpha 1 as shown and 0 as hidden.
        return GameObject.Find(panel).GetComponent<CanvasGroup>().alpha;
    }

    /// <summary>
    /// The null-conditional chain gives null when there is no EventSystem or nothing is selected,
    /// so a failed focus check shows null instead of throwing.
    /// </summary>
    private static string Selected => EventSystem.current?.currentSelectedGameObject?.name;

    /// <summary>Down to its last point of health, then a bullet.</summary>
    private static void Kill(Player_CS player)
    {
        // The shield is emptied first so the bullet's damage reaches health, and health is set to
        // 1 through the private field, so a single hit ends the player.
        player.setShield(0);
        player.Set("actualHealth", 1f);
        BulletOn(player);
        Assert.False(player.IsAlive());
    }

    // ---- starting a game

    /// <summary>From the title menu: Play, then Solo or Co-op, as the start command would.</summary>
    private static void PlayFromTheMenu(string mode)
    {
        // The waits let each menu screen appear before the next submit. The mode button ("Solo" or
        // "Coop") is selected by its object name instead of by navigating to it. RunUntil checks
        // once per frame at 60 frames a second, so 10 seconds allows up to 600 steps for the
        // level's LevelManager_CS to appear.
        EngineHost.Run(1f);
        Press("UISubmit"); // skips the intro
        EngineHost.Run(0.5f);
        Press("UISubmit"); // Play
        EngineHost.Run(0.5f);
        EventSystem.current.SetSelectedGameObject(GameObject.Find(mode));
        EngineHost.Step();
        Press("UISubmit");
        Assert.True(RunUntil(() => LevelManager_CS.Instance != null, 10f));
    }

    [Fact]
    public void SoloOpensTheLevelWithOnePlayerWhoFliesInAndBecomesPlayable()
    {
        Program.Boot();
        // The tutorial flag is set before the menu is used, so Solo opens the level itself and not
        // the tutorial.
        GameManager_cs.Instance.dataManager.SetFirstTutorialDone();
        PlayFromTheMenu("Solo");
        // The level is reached through the loading scene, loaded additively; the host's log line
        // for it is caught in _output.
        Assert.Contains("Scene loaded: 2 LoadingScene (additive)", _output);
        LevelManager_CS level = LevelManager_CS.Instance;
        Player_CS p1 = level.GetPlayer(0);
        EngineHost.Step();
        Assert.False(level.GetPlayer(1).gameObject.activeSelf);
        Assert.False(p1.IsPlayable);
        // The player is placed left of the screen's minimum x and is not playable yet while it
        // flies in.
        Assert.True(p1.transform.position.x < level.MinScreenPosition.x);

        Assert.True(RunUntil(() => p1.IsPlayable, 4f));
        // The arrival point is MinScreenPosition.x - 2 + 7, checked to two decimals; with a
        // minimum x of -9 the player ends at -4. Health is full on arrival.
        Assert.Equal(level.MinScreenPosition.x - 2f + 7f, p1.transform.position.x, 2);
        Assert.Equal(1f, p1.GetHealthPercentage());
    }

    [Fact]
    public void CoopWithAJoystickOpensTheLevelWithTwoPlayers()
    {
        Program.Boot();
        // A joystick is connected before the menu is used, so the Coop choice has a second
        // controller.
        InputScript.Joystick(true);
        PlayFromTheMenu("Coop");
        LevelManager_CS level = LevelManager_CS.Instance;
        Assert.True(RunUntil(() => level.GetPlayer(1).IsPlayable, 4f));
        Assert.True(level.GetPlayer(0).IsPlayable);
        // In co-op the two players sit mirrored about the middle, at y 2.5 and -2.5. The tutorial
        // flag is never set in this test, yet no tutorial runs in co-op.
        Assert.Equal(2.5f, level.GetPlayer(0).transform.position.y, 2);
        Assert.Equal(-2.5f, level.GetPlayer(1).transform.position.y, 2);
        Assert.Null(Object.FindObjectOfType<TutorialManager_CS>());
    }

    [Fact]
    public void AfterCoopAndARetryOnlyTheLiveLevelHearsTheControllerEvents()
    {
        Program.Boot();
        InputScript.Joystick(true);
        PlayFromTheMenu("Coop");
        LevelManager_CS level = LevelManager_CS.Instance;
        Assert.True(RunUntil(() => level.GetPlayer(1).IsPlayable, 4f));
        // Restart replaces the level. The wait is for an instance that is both new and not null,
        // so it does not stop on the old instance or on the gap between the two.
        level.Restart();
        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 2f));
        level = LevelManager_CS.Instance;
        Assert.True(RunUntil(() => level.GetPlayer(1).IsPlayable, 4f));

        // Unplugging the joystick pauses the live level within 0.2 s.
        InputScript.Joystick(false);
        EngineHost.Run(0.2f);
        Assert.True(level.GetPaused());
        foreach (string name in new[] { "ControllerConnectedEvent", "ControllerDisconnectedEvent" })
        {
            // ReInput's private static event fields are read by reflection. Every handler still
            // attached must belong to the current level, so the level that was replaced by the
            // retry no longer gets controller events. A field with no handlers is null, and the
            // empty array lets Assert.All pass.
            Delegate handlers = (Delegate)typeof(ReInput).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.All(handlers?.GetInvocationList() ?? new Delegate[0], h => Assert.Same(level, h.Target));
        }
    }

    // ---- the tutorial

    [Fact]
    public void TheFirstSoloRunPlaysTheTutorialSavesItsFlagAndLoadsTheLevel_ALaterRunSkipsIt()
    {
        EngineHost.ThrowErrors = false; // BlackParadox_CS.OnDestroy looks for its light among children already gone
        LevelManager_CS level = StartLevel(tutorialDone: false);
        TutorialManager_CS tutorial = Object.FindObjectOfType<TutorialManager_CS>();
        Assert.NotNull(tutorial);
        Player_CS player = level.GetPlayer(0);
        // The current tutorial prompt is the text of the first Text whose parent's name starts
        // with "Instruction", or null while none is shown.
        Func<string> instruction = () => Object.FindObjectsOfType<Text>().Where(t => t.transform.parent.name.StartsWith("Instruction")).Select(t => t.text).FirstOrDefault();

        Assert.True(RunUntil(() => instruction() == "MOVE", 2f));
        // The player moves up for one step and is then put back, which counts as the movement the
        // MOVE step asks for while the player keeps its place.
        player.transform.position += new Vector3(0, 3f, 0);
        EngineHost.Step();
        player.transform.position -= new Vector3(0, 3f, 0);
        Assert.True(RunUntil(() => instruction() == "SHOOT THE ENEMIES", 4f));
        // The tutorial's cargo enemy is found by IsCargo and destroyed with damage far above its
        // life, and the prompt then moves on to the weapon pickup.
        Assert.True(RunUntil(() => Object.FindObjectsOfType<Base_Enemy_CS>().Any(e => e.IsCargo), 8f));
        Object.FindObjectsOfType<Base_Enemy_CS>().First(e => e.IsCargo).DecreaseLife(10000f, 0);
        Assert.True(RunUntil(() => instruction() == "PICK UP THE WEAPON", 3f));

        CollectiblePowerUp_CS pickup = Object.FindObjectOfType<CollectiblePowerUp_CS>();
        // DOKill stops the pickup's DOTween tweens; otherwise they would carry it away from the
        // player's position before Collect is pressed.
        pickup.transform.DOKill();
        pickup.transform.position = player.transform.position;
        EngineHost.Run(0.2f);
        Press("Collect");
        Assert.Equal("MACHINE GUN", player.getWeapon().GetName());

        // Every enemy is killed on each frame of the wait, so the tutorial's next stage is not
        // held up by live enemies.
        Assert.True(RunUntil(() =>
        {
            foreach (Base_Enemy_CS e in Object.FindObjectsOfType<Base_Enemy_CS>()) e.Death();
            return instruction() == "SWAP WEAPONS";
        }, 6f));
        EngineHost.Run(1.1f);
        Press("SwapWeapon");
        // Swapping from the collected machine gun brings back the base gun.
        Assert.Equal("BASE GUN", player.getWeapon().GetName());
        Assert.True(RunUntil(() => instruction() == "UNLEASH THE BLACK PARADOX", 4f));
        // Holds stay on until released, so both triggers stay pressed together until the Black
        // Paradox object appears.
        InputScript.Hold(0, "LeftUpTrigger");
        InputScript.Hold(0, "RightUpTrigger");
        Assert.True(RunUntil(() => Object.FindObjectOfType<BlackParadox_CS>() != null, 2f));
        Assert.True(RunUntil(() => instruction() == "GOOD LUCK", 12f));

        // After "GOOD LUCK" the tutorial loads the real level through the loading screen; the wait
        // accepts only a new level instance, for up to 20 s.
        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 20f));
        Assert.Contains("Scene loaded: 2 LoadingScene (additive)", _output);
        // The tutorial flag is set in the data manager. The two steps let the tutorial objects go
        // before checking that none is left and that real waves start.
        Assert.True(GameManager_cs.Instance.dataManager.GetFirstTutorialDone());
        EngineHost.Step();
        EngineHost.Step();
        Assert.Null(Object.FindObjectOfType<TutorialManager_CS>());
        Assert.True(RunUntil(() => Object.FindObjectsOfType<Base_Wave_CS>().Length > 0, 4f));

        Application.Quit(); // the save file is written on the way out
        // ReLoad reads back the save written on quit. StartLevel then leaves the flag alone, so
        // the missing tutorial shows that the flag came from the saved file.
        XenoPrefs.ReLoad();
        StartLevel(tutorialDone: false);
        Assert.Null(Object.FindObjectOfType<TutorialManager_CS>());
        Assert.True(LevelManager_CS.Instance.GetPlayer(0).IsPlayable);
    }

    // ---- the level and its waves

    [Fact]
    public void WavesByLevelMeteorsHazardCargoAndAfter85SecondsTheBoss()
    {
        LevelManager_CS level = StartLevel();
        // The invincible player lets the run reach the boss. The loop runs in one-second chunks,
        // at most 140 of them, and ends as soon as a BossReaper_CS exists.
        level.GetPlayer(0).SetInvincible();
        HashSet<string> waves = new HashSet<string>();
        HashSet<int> levels = new HashSet<int>();
        Dictionary<Base_Enemy_CS, Vector3> firstSeen = new Dictionary<Base_Enemy_CS, Vector3>();
        Dictionary<Base_Enemy_CS, int> seenAt = new Dictionary<Base_Enemy_CS, int>();
        bool moved = false, fired = false, meteors = false, hazard = false, cargo = false;
        Text timer = GameObject.Find("Timer").GetComponent<Text>();
        bool presentation = false;
        for (int second = 0; second < 140 && Object.FindObjectOfType<BossReaper_CS>() == null; second++)
        {
            EngineHost.Run(1f);
            foreach (Base_Wave_CS w in Object.FindObjectsOfType<Base_Wave_CS>())
            {
                // Each wave adds its name and Level. It counts as a hazard when its parent is
                // HazardWavesContainer and as cargo when its name contains "Cargo".
                waves.Add(w.name);
                levels.Add(w.Level);
                hazard |= w.transform.parent != null && w.transform.parent.name == "HazardWavesContainer";
                cargo |= w.name.Contains("Cargo");
            }
            foreach (Base_Enemy_CS e in Object.FindObjectsOfType<Base_Enemy_CS>())
            {
                // An enemy's first position and the second it was first seen are recorded once.
                // After that, moving more than 1 unit from that first position counts as movement.
                if (!firstSeen.ContainsKey(e)) { firstSeen[e] = e.transform.position; seenAt[e] = second; }
                else moved |= Vector3.Distance(firstSeen[e], e.transform.position) > 1f;
                // The ship doesn't shoot, so the player's part is played here: an enemy still there after 20 s is shot down,
                // or waves that stay until killed would hold the level's clock (it runs only while fewer than three waves are on).
                if (second - seenAt[e] >= 20) e.DecreaseLife(1000f, 0);
            }
            fired |= Object.FindObjectsOfType<EnemyBullet_CS>().Length > 0;
            meteors |= Object.FindObjectsOfType<Meteor_CS>().Length > 0;
            presentation |= Object.FindObjectOfType<BossPresentation_CS>() != null;
            // The Run comes before the check, so at second 40 the loop has run 41 s, on top of
            // StartLevel's 3.2 s. The timer text, parsed with the invariant culture, must lie
            // between 38 and 44.
            if (second == 40) Assert.InRange(float.Parse(timer.text, System.Globalization.CultureInfo.InvariantCulture), 38f, 44f);
        }

        // At least four different wave names must have been seen; the message lists them if not.
        Assert.True(waves.Count >= 4, string.Join(", ", waves));
        Assert.All(levels, l => Assert.InRange(l, 0, 4));
        Assert.True(moved && fired && meteors && hazard && cargo, $"moved {moved} fired {fired} meteors {meteors} hazard {hazard} cargo {cargo}");
        // By the time the boss is on, the timer reads at least 85, the boss presentation has
        // shown, no ordinary enemies are left, and the boss health bar appears within 5 s.
        Assert.True(float.Parse(timer.text, System.Globalization.CultureInfo.InvariantCulture) >= 85f);
        Assert.NotNull(Object.FindObjectOfType<BossReaper_CS>());
        Assert.True(presentation);
        Assert.Empty(Object.FindObjectsOfType<Base_Enemy_CS>());
        Assert.True(RunUntil(() => GameObject.Find("BossHealth") != null, 5f));
    }

    [Fact]
    public void AWavesControllerWithTheDefaultDicePicksWaves()
    {
        QuietLevel();
        WavesController_CS scene = Object.FindObjectOfType<WavesController_CS>();
        // The object is made inactive before AddComponent so the new controller's Awake does not
        // run until the scene controller's fields have been copied into it. Reactivating it then
        // starts it with those values.
        GameObject go = new GameObject("DefaultWaves");
        go.SetActive(false);
        WavesController_CS waves = go.AddComponent<WavesController_CS>();
        foreach (string field in new[] { "_actualLevel", "_choosedLevel", "_timer", "_bossesGameObjects", "_cargosWaves", "_meteorsWaves" }) waves.Set(field, scene.Get(field));
        go.SetActive(true);
        waves.StartSpawn();
        // The test passes once _choosed leaves -1 within 2 s of StartSpawn.
        Assert.True(RunUntil(() => (int)waves.Get("_choosed") != -1, 2f));
    }

    [Fact]
    public void FromLevel4TheCargoWaitsWhileABigAndTwoMediumWavesLeaveNoRoom()
    {
        QuietLevel();
        WavesController_CS waves = Object.FindObjectOfType<WavesController_CS>();
        // From level 4 the cargo's room depends on the waves under the containers. Empty objects
        // parented to the big and medium containers fill them: one big and two medium.
        GameManager_cs.Instance.currentLevel = 4;
        Transform medium = GameObject.Find("MediumWavesContainer").transform;
        new GameObject("Big").transform.SetParent(GameObject.Find("BigWavesContainer").transform);
        new GameObject("Medium1").transform.SetParent(medium);
        GameObject second = new GameObject("Medium2");
        second.transform.SetParent(medium);
        // A cargo time of 0.5 s, with the coroutine started by name, makes the cargo due long
        // before the 2 s wait ends. It must still not appear while there is no room.
        waves.Set("_cargoTime", 0.5f);
        waves.StartCoroutine("CargoRoutine");
        EngineHost.Run(2f);
        Assert.Null(waves.Get("_cargoWave"));

        // Destroying one medium child frees a place. Within 1 s the cargo wave is made and placed
        // under the medium container.
        Object.Destroy(second);
        Assert.True(RunUntil(() => waves.Get("_cargoWave") != null, 1f));
        Assert.Same(medium, ((Base_Wave_CS)waves.Get("_cargoWave")).transform.parent);
    }

    [Fact]
    public void ACargoCarrierLetsOutItsLevelPlusOneEnemiesAnAttack()
    {
        QuietLevel();
        GameManager_cs.Instance.currentLevel = 0; // one an attack, where a carrier that is not cargo lets out three
        // SetCargo is called before Spawn, so the wave comes in as cargo from the start.
        Base_Wave_CS wave = Object.Instantiate(Content.CargoWaves[0]);
        wave.SetCargo(true);
        wave.Spawn();
        Assert.True(RunUntil(() => Object.FindObjectOfType<H1_big_Enemy>() != null, 3f));
        H1_big_Enemy carrier = Object.FindObjectOfType<H1_big_Enemy>();
        wave.StopAllCoroutines(); // its own attacks are this test's
        // The wait is for the carrier to be visible before Shoot is called. With level 0, one
        // attack gives 0 + 1 = 1 enemy in its spawned-enemies container.
        Assert.True(RunUntil(() => carrier.GetRenderer().isVisible, 5f));
        carrier.Shoot(1, null);
        EngineHost.Run(2f);
        Assert.Equal(1, ((Transform)carrier.Get("_spawnedEnemiesContainer")).childCount);
    }

    // ---- moving, firing and kills

    [Fact]
    public void ThePlayerMovesInsideTheScreenAndItsShotsKillAnEnemyForCoins()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        // Full right and up for 2 s must leave the player inside the screen bounds, at least at x
        // 7 and y 4. Full left for 2.5 s then reaches somewhere between the minimum x and -7.
        InputScript.Axis(0, "Horizontal", 1f);
        InputScript.Axis(0, "Vertical", 1f);
        EngineHost.Run(2f);
        Assert.InRange(player.transform.position.x, 7f, level.MaxScreenPosition.x);
        Assert.InRange(player.transform.position.y, 4f, level.MaxScreenPosition.y);
        InputScript.Axis(0, "Horizontal", -1f);
        InputScript.Axis(0, "Vertical", 0f);
        EngineHost.Run(2.5f);
        InputScript.Axis(0, "Horizontal", 0f);
        Assert.InRange(player.transform.position.x, level.MinScreenPosition.x, -7f);
        // Player and enemy share y 0, so shots fired straight ahead meet the enemy at x 3.
        player.transform.position = new Vector3(-5f, 0, 0);

        DataManager_CS data = GameManager_cs.Instance.dataManager;
        int money = data.GetMoney(), killed = data.GetKilledEnemies(), shots = data.GetShotBullets();
        Base_Enemy_CS enemy = PlaceEnemy(new Vector3(3f, 0, 0));
        float life = enemy.Life;
        InputScript.Hold(0, "Fire");
        Assert.True(RunUntil(() => enemy.Life < life, 1f));
        Assert.True(RunUntil(() => enemy == null, 2f));
        InputScript.Release(0, "Fire");
        EngineHost.Step();

        // The reward is (int)(life * 0.8 * 3); for a small enemy with 20 life that is 48 coins,
        // the same sum the clearing test expects. The coins text must show the new total.
        Assert.Equal(money + (int)(life * 0.8f * 3), data.GetMoney());
        Assert.Equal(data.GetMoney().ToString(), GameObject.Find("CoinsText").GetComponent<Text>().text);
        Assert.Equal(killed + 1, data.GetKilledEnemies());
        Assert.True(data.GetShotBullets() > shots);
        // The true argument includes inactive children, because a used explosion goes back into
        // StoredExplosions switched off.
        Assert.Contains(GameObject.Find("StoredExplosions").GetComponentsInChildren<Explosion_CS>(true), e => e.Type == ExplosionType.SmallEnemyExplosion);
    }

    [Fact]
    public void AnExplosionForAPlayerComesOfEveryTypeAndLastsItsAnimation()
    {
        QuietLevel();
        Explosion_CS explosion = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.BigExplosionNoFlash, 0);
        Assert.Equal(ExplosionType.BigExplosionNoFlash, explosion.Type);
        EngineHost.Step();
        Assert.False(explosion.gameObject.activeSelf); // its placeholder animation has no length

        // With the animator's private state length set to 0.5 s, asking for the same type returns
        // the same pooled object. It stays active at 0.4 s and is off by 0.6 s.
        explosion.GetComponent<Animator>().Set("_stateLength", 0.5f);
        Assert.Same(explosion, ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.BigExplosionNoFlash, 0));
        EngineHost.Run(0.4f);
        Assert.True(explosion.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(explosion.gameObject.activeSelf);
    }

    [Fact]
    public void AWarningAskedForAnEnemyAlreadyOnScreenIsDroppedAtOnce()
    {
        QuietLevel();
        Base_Enemy_CS enemy = PlaceEnemy(new Vector3(3f, 0, 0));
        // One step lets the renderer count as visible before the warning is asked for.
        EngineHost.Step();
        Assert.True(enemy.GetRenderer().isVisible);

        WarningsSystem_CS.Instance.SetWarningOnTarget(enemy.GetRenderer());
        EngineHost.Step();
        // A single step is enough for the system to drop the on-screen target: its _targets
        // dictionary is empty and no warning object was made.
        Assert.Empty((System.Collections.IDictionary)WarningsSystem_CS.Instance.Get("_targets"));
        Assert.Null(GameObject.Find("Warning(Clone)"));
    }

    [Fact]
    public void AShieldedEnemyTakesNoDamageUntilItsShieldBreaks()
    {
        LevelManager_CS level = QuietLevel();
        // PlaceEnemy sets the level to 99 for the shield, which starts with half of the enemy's
        // life.
        Base_Enemy_CS enemy = PlaceEnemy(new Vector3(3f, 0, 0), shielded: true);
        EnemyShield_CS shield = enemy.GetComponentInChildren<EnemyShield_CS>();
        Assert.NotNull(shield);
        Assert.Equal(enemy.Life / 2, shield.Life);

        // While the shield is up the enemy's 20 life stays the same after 5 damage. Firing from x
        // -5 must break the shield within 2 s, after which hits reach the enemy.
        enemy.DecreaseLife(5f, 0);
        Assert.Equal(20f, enemy.Life);
        level.GetPlayer(0).transform.position = new Vector3(-5f, 0, 0);
        InputScript.Hold(0, "Fire");
        Assert.True(RunUntil(() => shield == null, 2f));
        Assert.True(RunUntil(() => enemy == null || enemy.Life < 20f, 1f));
    }

    // ---- damage and game over

    [Fact]
    public void BulletsAndContactHurtTheShieldFirstThenHealthWithInvulnerabilityBetween()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        Assert.Equal(8, HealthBars(0));

        BulletOn(player);
        // The percentages are written over 40 points: one bullet takes health from 40/40 to 35/40,
        // which is one bar fewer of 8.
        Assert.Equal(35f / 40f, player.GetHealthPercentage(), 3);
        Assert.Equal(7, HealthBars(0));
        BulletOn(player);
        // A second bullet straight after the first changes nothing, because the invulnerability
        // after a hit is still on.
        Assert.Equal(35f / 40f, player.GetHealthPercentage(), 3);

        // After 1.3 s the invulnerability has ended. With 8 shield, the 5-point bullet leaves 3
        // shield and health at 35/40.
        EngineHost.Run(1.3f);
        player.setShield(8f);
        BulletOn(player);
        Assert.Equal(3f, player.getShield());
        Assert.Equal(35f / 40f, player.GetHealthPercentage(), 3);

        EngineHost.Run(1.3f);
        // Touching an enemy hits for 5: the 3 left in the shield go first and the other 2 reach
        // health, 35 to 33 of 40. The zeroed velocity keeps the enemy on the player for the two
        // steps.
        Base_Enemy_CS enemy = PlaceEnemy(player.transform.position);
        enemy.GetRigidBody().velocity = Vector2.zero;
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(0f, player.getShield());
        Assert.Equal(33f / 40f, player.GetHealthPercentage(), 3);
    }

    [Fact]
    public void DeathShowsTheStatsAndRetryReloadsTheLevel()
    {
        LevelManager_CS level = QuietLevel();
        Kill(level.GetPlayer(0));
        // GameOver is set at once; the panel then fades in within 6 s with Retry focused and the
        // stats text filled.
        Assert.True(level.GameOver);
        Assert.True(RunUntil(() => Alpha("GameOverPanel") == 1f, 6f));
        Assert.Equal("Retry", Selected);
        Assert.Contains("enemies", GameObject.Find("Stats1").GetComponent<Text>().text);
        Assert.Contains("parsecs", GameObject.Find("Stats1").GetComponent<Text>().text);

        // One step after the submit a new level instance already stands in for the old one, and
        // its player becomes playable within 4 s.
        Press("UISubmit");
        EngineHost.Step();
        Assert.NotSame(level, LevelManager_CS.Instance);
        Assert.NotNull(LevelManager_CS.Instance);
        Assert.True(RunUntil(() => LevelManager_CS.Instance.GetPlayer(0).IsPlayable, 4f));
    }

    [Fact]
    public void MenuGoesThroughTheLoadingScreenToTheMenuWithTheGarageFocused()
    {
        LevelManager_CS level = QuietLevel();
        Kill(level.GetPlayer(0));
        Assert.True(RunUntil(() => Alpha("GameOverPanel") == 1f, 6f));
        // Menu is selected by name instead of the default Retry focus.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Menu"));
        Press("UISubmit");

        // The menu scene becomes active within 15 s after the loading scene; focus then lands on
        // Garage, and the failure message shows what was selected.
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect, 15f));
        Assert.Contains("Scene loaded: 2 LoadingScene (additive)", _output);
        Assert.True(RunUntil(() => Selected == "Garage", 5f), Selected);
    }

    [Fact]
    public void TheStatsScrollAndTheBossesOfLevelsPassedShowBusted()
    {
        LevelManager_CS level = QuietLevel();
        // LevelEnd loads the next level through the same replacement of the LevelManager_CS
        // instance, and the new level reports level 3.
        level.LevelEnd(); // as after the first boss: the next level
        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 20f));
        level = LevelManager_CS.Instance;
        Assert.True(RunUntil(() => level.GetPlayer(0).IsPlayable, 4f));
        Assert.Equal(3, level.GetCurrentLevel());
        Kill(level.GetPlayer(0));
        Assert.True(RunUntil(() => Alpha("GameOverPanel") == 1f, 6f));

        // Boss preview slots are sorted by their private _idx. Only the first shows busted, for
        // the single level passed.
        BossPreview_GO_CS[] slots = Object.FindObjectsOfType<BossPreview_GO_CS>().OrderBy(b => (int)b.Get("_idx")).ToArray();
        Assert.Equal(new[] { true, false, false, false, false }, slots.Select(b => ((GameObject)b.Get("_busted")).activeSelf));
        Transform stats = GameObject.Find("Stats1").transform;
        float x = stats.localPosition.x;
        EngineHost.Run(1f);
        // The stats text scrolls left by 5 units in the second of running, checked to one decimal.
        Assert.Equal(x - 5f, stats.localPosition.x, 1);
    }

    // ---- the boss and the demo end

    /// <summary>The quiet level with the level's boss brought in (the waves' end after 85 s has its own test).</summary>
    private static BossReaper_CS Boss(LevelManager_CS level)
    {
        // The player is made invincible so the boss fight cannot end the test. The boss prefab is
        // chosen by the current level's index and gets 0.5 s to settle.
        level.GetPlayer(0).SetInvincible();
        GameObject boss = Object.Instantiate(Content.Bosses[level.GetCurrentLevel()]);
        EngineHost.Run(0.5f);
        return boss.GetComponent<BossReaper_CS>();
    }

    [Fact]
    public void TheBossHasItsBarAttacksTakesDamageAndPaysAtDeathThenTheDemoEndOpensTheStore()
    {
        LevelManager_CS level = QuietLevel();
        BossReaper_CS boss = Boss(level);
        GameObject bar = GameObject.Find("BossHealth");
        Assert.NotNull(bar);
        Assert.True(RunUntil(() => Object.FindObjectsOfType<EnemyBullet_CS>().Length > 0, 4f));
        int ticks = bar.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        // With the boss fresh and already firing, all 10 ticks of its health bar are active.
        Assert.Equal(10, ticks);

        float hp = boss.getHpPercentage();
        // A 325 hit lowers the boss's percentage and takes at least one tick off the bar after one
        // step.
        boss.DecreaseLife(325f, 0);
        EngineHost.Step();
        Assert.True(boss.getHpPercentage() < hp);
        Assert.True(bar.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf) < ticks);

        int money = GameManager_cs.Instance.dataManager.GetMoney();
        // Up to six hits of 1000 are given, stopping as soon as the destroyed boss compares equal
        // to null.
        for (int i = 0; i < 6 && boss != null; i++) boss.DecreaseLife(1000f, 0);
        EngineHost.Step();
        // The money rises by exactly the boss's Coins. The demo-end panel then fades in within 9 s
        // with BuyFullGame focused.
        Assert.Equal(money + boss.Coins, GameManager_cs.Instance.dataManager.GetMoney());
        Assert.NotNull(Object.FindObjectOfType<BossExplosion_CS>());
        Assert.True(RunUntil(() => Alpha("DemoEnd") == 1f, 9f));
        Assert.Equal("BuyFullGame", Selected);

        Press("UISubmit");
        // Submitting opens the store through Application.OpenURL, which the host logs. A pause
        // asked for afterwards is refused.
        Assert.Contains(_output, l => l.StartsWith("Application.OpenURL: https://store."));
        level.pauseGame();
        EngineHost.Run(0.1f);
        Assert.False(level.GetPaused());
    }

    /// <summary>With its last gun shot down the body attacks while the other guns still fire; after a body attack
    /// the roulette runs on: guns fire or the body attacks again, time after time.</summary>
    [Fact]
    public void TheBossKeepsAttackingAfterABodyAttack()
    {
        LevelManager_CS level = QuietLevel();
        BossReaper_CS boss = Boss(level);
        ((float[])boss.Get("weaponsHealth"))[4] = 0f;
        // The boss is busy while any gun is attacking or the body is attacking. Each round of the
        // loop waits for it to go quiet and then requires a new attack within 6 s.
        Func<bool> busy = () => (int)boss.Get("attackingWeapons") > 0 || (bool)boss.Get("attacking");
        // With the weapon at index 4 set to zero health just before this, the body attack must
        // begin within 30 s.
        Assert.True(RunUntil(() => (bool)boss.Get("attacking"), 30f));
        for (int i = 0; i < 4; i++)
        {
            Assert.True(RunUntil(() => !busy(), 20f));
            Assert.True(RunUntil(busy, 6f), "the boss stopped attacking");
        }
    }

    [Fact]
    public void ABossGunStoppedDuringItsStartClipDoesNotLoopAfterwards()
    {
        Program.Boot();
        // This needs only the booted program, no level. The flamethrower and machine-gun sources
        // are read from private fields so their playing state can be checked.
        SoundManager_cs sound = SoundManager_cs.Instance;
        AudioSource flame = (AudioSource)sound.Get("flamethrowerBossSource");
        AudioSource guns = (AudioSource)sound.Get("bossesMachinegunSource");
        sound.StartFlamethrowerBoss();
        sound.BonesMachinegunStart();
        // Each stop comes 0.5 s after its start, and 1 s later neither source may be playing.
        EngineHost.Run(0.5f);
        sound.StopFlamethrowerBoss();
        sound.BonesMachinegunStop();
        EngineHost.Run(1f);
        Assert.False(flame.isPlaying);
        Assert.False(guns.isPlaying);

        // The gatling uses the same bossesMachinegunSource, so it is checked the same way after a
        // stop at 0.5 s.
        sound.ShadowGatlingStart();
        EngineHost.Run(0.5f);
        sound.ShadowGatlingStop();
        EngineHost.Run(1f);
        Assert.False(guns.isPlaying);
    }

    [Fact]
    public void CancelOnTheDemoEndGoesBackToTheMenu()
    {
        LevelManager_CS level = QuietLevel();
        BossReaper_CS boss = Boss(level);
        // Damage is given only after the boss's _invincible flag clears, so the hits count.
        Assert.True(RunUntil(() => !(bool)boss.Get("_invincible"), 3f));
        for (int i = 0; i < 6 && boss != null; i++) boss.DecreaseLife(1000f, 0);
        Assert.True(RunUntil(() => Alpha("DemoEnd") == 1f, 9f));
        // Cancel on the demo-end panel goes to the menu scene within 15 s.
        Press("UICancel");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect, 15f));
    }

    // ---- pause

    [Fact]
    public void PauseStopsTimeAndMusicShowsTheItemsAndResumes()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        // An item is added so the pause panel has a description to show; the playing music source
        // is picked before pausing.
        player.AddItem(Object.Instantiate(Content.PowerupData.powerups[0].powerup[0], player.transform));
        AudioSource music = SoundManager_cs.Instance.GetComponentsInChildren<AudioSource>().First(s => s.clip != null && s.isPlaying);

        Press("Pause");
        // Time.timeScale is 0 while paused. The menu track must stop, the panel must be fully
        // shown with Resume focused, and the item's description must start with "HULL PLATING".
        EngineHost.Run(1.2f);
        Assert.True(level.GetPaused());
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying && music.clip.name.Contains("Track"), music.clip.name);
        Assert.Equal(1f, Alpha("Pause"));
        Assert.Equal("Resume", Selected);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "Description" && t.text.StartsWith("HULL PLATING"));
        float x = player.transform.position.x;
        // Horizontal input given during the pause must leave the player's x unchanged.
        InputScript.Axis(0, "Horizontal", 1f);
        EngineHost.Run(0.5f);
        InputScript.Axis(0, "Horizontal", 0f);
        Assert.Equal(x, player.transform.position.x);

        // Resume restores a time scale of 1, hides the panel and starts a "Track" clip again.
        Press("UISubmit");
        EngineHost.Run(1.2f);
        Assert.False(level.GetPaused());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Alpha("Pause"));
        Assert.True(SoundManager_cs.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name.Contains("Track")));
    }

    [Fact]
    public void ThePauseThemePlaysWithTheMusicOnTheSoundManager()
    {
        QuietLevel();
        SoundManager_cs sound = SoundManager_cs.Instance;
        sound.Set("_musicSource", sound.gameObject.AddComponent<AudioSource>()); // where its source loops look for it
        Press("Pause");
        EngineHost.Run(0.2f);
        // Pausing starts the _tempMainThemeAS source, which plays alongside the added music
        // source.
        Assert.True(((AudioSource)sound.Get("_tempMainThemeAS")).isPlaying);
    }

    [Fact]
    public void ExitFromThePauseGoesToTheMenu()
    {
        LevelManager_CS level = QuietLevel();
        Press("Pause");
        EngineHost.Run(0.2f);
        // Exit is selected by name. The time scale is already back to 1 straight after the submit,
        // before the menu scene loads.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Exit"));
        Press("UISubmit");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect, 15f));
    }

    // ---- controller hints and rumble

    [Fact]
    public void AJoystickSwitchesTheHudHintsAndHitsRumbleOnlyWhenEnabled()
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        // With the keyboard the paradox hint is empty; a connected joystick shows "L+R". Each
        // device change is followed by a Fire press and a step before the text is read.
        Text hint = GameObject.Find("ParadoxButtons").GetComponent<Text>();
        InputScript.Press(0, "Fire");
        EngineHost.Step();
        Assert.Equal("", hint.text);

        InputScript.Joystick(true);
        InputScript.Press(0, "Fire");
        EngineHost.Step();
        Assert.Equal("L+R", hint.text);
        InputScript.Joystick(false);
        InputScript.Press(0, "Fire");
        EngineHost.Step();
        Assert.Equal("", hint.text);

        // With rumble off, a hit that lowers health leaves both vibration values at 0. The 1.3 s
        // wait ends the invulnerability, so the second hit with rumble on lands and vibrates.
        GameManager_cs.Instance.dataManager.CanRumble = false;
        BulletOn(player);
        Assert.True(player.GetHealthPercentage() < 1f);
        Assert.Equal((0f, 0f), InputScript.Vibration(0, 0));
        EngineHost.Run(1.3f);
        GameManager_cs.Instance.dataManager.CanRumble = true;
        BulletOn(player);
        Assert.NotEqual(0f, InputScript.Vibration(0, 0).level);
    }

    // ---- the rules

    [Fact]
    public void InCoopTheGameIsOverOnlyOnceBothPlayersAreDead()
    {
        // In co-op one dead player leaves the game running for at least 5 s with the panel hidden;
        // the second death ends it at once.
        LevelManager_CS level = QuietLevel(coop: true);
        Kill(level.GetPlayer(0));
        EngineHost.Run(5f);
        Assert.False(level.GameOver);
        Assert.False(level.GetPlayer(0).IsAlive());
        Assert.Equal(0f, Alpha("GameOverPanel"));

        Kill(level.GetPlayer(1));
        Assert.True(level.GameOver);
        Assert.True(RunUntil(() => Alpha("GameOverPanel") == 1f, 6f));
    }

    [Fact]
    public void AKillPaysCoinsAClearingDoesNot()
    {
        QuietLevel();
        DataManager_CS data = GameManager_cs.Instance.dataManager;
        int money = data.GetMoney();
        Base_Enemy_CS enemy = PlaceEnemy(new Vector3(3f, 2f, 0));
        // Death(false) takes the enemy away without pay. A 100 hit on the next one kills it and
        // pays (int)(20 * 0.8 * 3) = 48.
        enemy.Death(false);
        Assert.Equal(money, data.GetMoney());
        enemy = PlaceEnemy(new Vector3(3f, 2f, 0));
        enemy.DecreaseLife(100f, 0);
        Assert.Equal(money + 48, data.GetMoney());
    }

    [Fact]
    public void PauseIsRefusedOnceTheLevelHasEnded()
    {
        LevelManager_CS level = QuietLevel();
        // Once the demo-end screen is shown, Pause leaves the level unpaused and time running.
        level.ShowDemoEnd();
        Press("Pause");
        EngineHost.Run(0.2f);
        Assert.False(level.GetPaused());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InCoopTheSecondPlayersDualCoilHitsForItsOwner()
    {
        LevelManager_CS level = QuietLevel(coop: true);
        Player_CS second = level.GetPlayer(1);
        // The first DualCoil_CS in the weapon lists is used. The copy keeps the prefab's name
        // instead of the "(Clone)" suffix that Instantiate adds.
        Weapon_CS prefab = Content.PowerupData.weapons.SelectMany(w => w.weapon).First(w => w is DualCoil_CS);
        Weapon_CS coil = Object.Instantiate(prefab, second.transform);
        coil.name = prefab.name;
        second.collectingWeapon(coil);
        // The enemy stands 3 units ahead of the second player's spawn point, and its life of
        // 100000 keeps it alive for the whole 0.5 s of fire from player index 1.
        Base_Enemy_CS enemy = PlaceEnemy(second.spawnPoint.position + new Vector3(3f, 0, 0));
        enemy.SetLife(100000);
        InputScript.Hold(1, "Fire");
        EngineHost.Run(0.5f);
        Assert.True(enemy.Life < 100000f);
        // The first player's paradox meter must stay at 0.
        Assert.True(second.GetParadoxPercentage() > 0f); // its hits charge its own paradox meter
        Assert.Equal(0f, level.GetPlayer(0).GetParadoxPercentage());
    }
}
