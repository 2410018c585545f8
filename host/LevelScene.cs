// Scene 1, GameLevel, as the scene holds it: LevelManager_CS and everything it points at (players, waves, pools,
// powerup spawner, HUDs, game over, demo end, pause, tutorial), the cameras and the background. The level
// manager is made first, so that its Awake and Start run before every other script's.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Builder;
using static Content;

public static class LevelScene
{
    /// <summary>
    /// The object that will hold LevelManager_CS is created first, but the component itself is
    /// added only at the end, once every object it references exists.
    /// </summary>
    public static void Build()
    {
        GameObject managerObject = Obj("LevelManager");

        GameObject mainCamera = Obj("Main Camera");
        mainCamera.tag = "MainCamera";
        // Both cameras sit at z -10, looking at sprites at z 0. An orthographic size of 5 shows 10
        // world units from top to bottom.
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.Add<Camera>("orthographic", true, "orthographicSize", 5f);
        PostProcessVolume volume = Obj("PostProcessVolume", mainCamera).Add<PostProcessVolume>();
        // The post-processing profile is created in memory rather than loaded, and it holds a
        // single DepthOfField setting that CameraShakeAndEffects_CS gets through _volume.
        volume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        volume.profile.settings.Add(ScriptableObject.CreateInstance<DepthOfField>());
        // There are three shake strengths. Duration grows from 0.2 to 0.4 s and the shake range
        // from 0.02–0.05 up to 0.1–0.2.
        mainCamera.Add<CameraShakeAndEffects_CS>("_duration_small", 0.2f, "_shakeMin_small", 0.02f, "_shakeMax_small", 0.05f,
            "_duration_medium", 0.3f, "_shakeMin_medium", 0.05f, "_shakeMax_medium", 0.1f,
            "_duration_big", 0.4f, "_shakeMin_big", 0.1f, "_shakeMax_big", 0.2f, "_volume", volume);
        GameObject uiCamera = Obj("UI Camera");
        uiCamera.tag = "UI_Camera";
        uiCamera.transform.position = new Vector3(0, 0, -10);
        uiCamera.Add<Camera>("orthographic", true, "orthographicSize", 5f);

        GameObject pools = Obj("Pools");
        pools.Add<BulletsPooling_CS>();
        pools.Add<ProjectilePooling_CS>();
        pools.Add<MeteorsPooling_CS>();
        // Each prefab is picked by casting its enum value to an array index, so the Explosions and
        // Collisions arrays must be ordered to match ExplosionType and CollisionType.
        pools.Add<ExplosionsPooling_CS>(
            "_smallEnemyExplosionPref", Explosions[(int)ExplosionType.SmallEnemyExplosion], "_mediumEnemyExplosionPref", Explosions[(int)ExplosionType.MediumEnemyExplosion],
            "_bigEnemyExplosionPref", Explosions[(int)ExplosionType.BigEnemyExplosion], "_smallExplosionGreenPref", Explosions[(int)ExplosionType.SmallGreen],
            "_mediumGreenExplosionPref", Explosions[(int)ExplosionType.MediumGreen], "_bigEnemyExplosionNoFlashPref", Explosions[(int)ExplosionType.BigExplosionNoFlash],
            "_collisionVioletPref", Collisions[(int)CollisionType.Violet], "_collisionRedPref", Collisions[(int)CollisionType.Red],
            "_collisionGreenPref", Collisions[(int)CollisionType.Green], "_collisionMissilePref", Collisions[(int)CollisionType.Missile]);

        RewiredManager_CS rewired = Obj("RewiredManager").Add<RewiredManager_CS>();
        // The players get indices 0 and 1, which also number their HUDs and pause slots.
        Player_CS[] players = { Player(0), Player(1) };
        Player_CS fake = Obj("PlayerFake").Add<Player_CS>("idx", 0, "_gameData", GameData);
        // The fake player shares index 0 with the first player and starts inactive.
        fake.gameObject.SetActive(false);

        GameObject debug = Canvas("DebugCanvas");
        // The debug canvas supplies the three empty labels. The dice count is 6, and meteor
        // probability 0.02 is passed as _meteroProb.
        WavesController_CS waves = Obj("WavesController").Add<WavesController_CS>(
            "_actualLevel", Label(debug, "ActualLevel", ""), "_choosedLevel", Label(debug, "ChoosedLevel", ""), "_timer", Label(debug, "Timer", ""),
            "_dices", 6, "_bossesGameObjects", Bosses, "_cargosWaves", CargoWaves, "_meteorsWaves", MeteorWaves, "_meteroProb", 0.02f);

        GameObject hud = Canvas("HUD");
        PlayerHud(hud, 0);
        PlayerHud(hud, 1);
        GameObject coins = Obj("Coins", hud, true);
        coins.Add<CoinsHUD_CS>("coinsText", Label(coins, "CoinsText", ""));
        BossHp(hud);
        GameOverPanel_CS gameOver = GameOver(hud);
        DemoEnd_CS demoEnd = DemoEnd(hud);
        PauseManager_CS pause = Pause(hud);
        TutorialManager_CS tutorial = Tutorial(hud);

        GameObject powerups = Obj("Powerups");
        // Collected powerups are instantiated from CollectiblePowerUp under the Powerups object.
        PowerupSpawner_CS spawner = Obj("PowerupSpawner").Add<PowerupSpawner_CS>("pref", CollectiblePowerUp, "targetParent", powerups.transform);
        // Clouds get a random Y between -3 and 3, and background bodies come at random intervals
        // of 10 to 20. The flash colors alternate between red and white.
        Obj("Background").Add<BackgroundManager_CS>("bgPrefabs", Backgrounds, "cloudsPref", Clouds, "cloudsRandomY", new Vector2(-3f, 3f),
            "kinetikLines", KinetikLines, "shootingStar", ShootingStar, "_backgroundFlashMaterial", Asset<Material>("BackgroundFlash"),
            "_flashColors", new[] { Color.red, Color.white }, "cameraBg", Gfx(Obj("CameraBackground"), "Sky"), "bodiesRandomInterval", new Vector2(10f, 20f));
        Obj("WarningsSystem").Add<WarningsSystem_CS>("_warningPrefab", Warning);

        // Every reference LevelManager_CS needs is built by this point, including the players
        // array, the fake player and the panels returned by the UI builders.
        managerObject.Add<LevelManager_CS>("_gameOverPanel", gameOver, "_wavesController", waves, "_playerFake", fake, "_credits", Credits,
            "_tutorial", tutorial, "_demoEnd", demoEnd, "rewiredManager", rewired, "players", players, "powerupSpawner", spawner, "pauseMan", pause);
    }

    // ---- UI parts

    private static GameObject Canvas(string name)
    {
        // A null parent makes this a root object, which suits a top-level canvas.
        GameObject go = Obj(name, (Transform)null, true);
        go.Add<Canvas>();
        return go;
    }

    /// <summary>A panel that starts hidden: its canvas group transparent and not interactable.</summary>
    private static GameObject Panel(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent, true);
        // The panel starts invisible and ignores input until its scripts raise alpha and
        // interactability.
        go.Add<CanvasGroup>("alpha", 0f, "interactable", false, "blocksRaycasts", false);
        return go;
    }

    /// <summary>A button with its label (child 0) and an arrow holder (child 1, arrow inactive), what the
    /// Inspector's On Click and event triggers would call.</summary>
    private static Button Button(GameObject parent, string name, string label, UnityAction click,
        UnityAction select = null, UnityAction deselect = null, UnityAction cancel = null)
    {
        // The label becomes child 0 and the arrow holder child 1, because they are created before
        // any other child.
        GameObject go = Obj(name, parent, true);
        Label(go, name + "Label", label);
        Picture(Obj("ArrowHolder", go, true), "Arrow", false);
        Button button = go.Add<Button>();
        if (click != null) button.onClick.AddListener(click);
        // When no select, deselect or cancel action is given, the button gets no UIEventHooks at
        // all.
        if (select == null && deselect == null && cancel == null) return button;
        UIEventHooks hooks = go.Add<UIEventHooks>();
        if (select != null) hooks.onSelect.AddListener(select);
        if (deselect != null) hooks.onDeselect.AddListener(deselect);
        if (cancel != null) hooks.onCancel.AddListener(cancel);
        return button;
    }

    private static void PlayerHud(GameObject hud, int idx)
    {
        GameObject go = Obj("PlayerHUD" + (idx + 1), hud, true);
        go.Add<CanvasGroup>();
        // Eight health bars, HealthBar0 to HealthBar7, are passed to PlayerHUD_CS in that order.
        Image[] bars = new Image[8];
        for (int i = 0; i < bars.Length; i++) bars[i] = Picture(go, "HealthBar" + i);
        GameObject glow = Obj("ParadoxGlow", go, true);
        // The paradox glow starts inactive.
        glow.SetActive(false);
        go.Add<PlayerHUD_CS>("idx", idx, "healthBars", bars, "paradoxBar", Picture(go, "ParadoxBar"), "paradoxGlow", glow.transform,
            "paradoxButtons", Label(go, "ParadoxButtons", ""), "weapon1", Label(go, "Weapon1", ""), "weapon2", Label(go, "Weapon2", ""));
    }

    private static void BossHp(GameObject hud)
    {
        GameObject go = Obj("BossHP", hud, true);
        GameObject bar = Obj("BossHealth", go, true);
        GameObject[] ticks = new GameObject[10];
        // Ten ticks, Tick0 to Tick9, all start inactive, and the whole boss health bar is hidden
        // until a boss appears.
        for (int i = 0; i < ticks.Length; i++) ticks[i] = Picture(bar, "Tick" + i, false).gameObject;
        bar.SetActive(false);
        go.Add<BossUIHP_CS>("bossHealth", bar, "BossHpTicks", ticks, "_barVibroAmount", 5f, "_barVibroTime", 0.2f);
    }

    private static GameOverPanel_CS GameOver(GameObject hud)
    {
        GameObject go = Panel(hud, "GameOverPanel");
        // The button lambdas capture this variable, not its current value. It is still null when
        // they are created and is assigned below, before any click can reach them.
        GameOverPanel_CS panel = null;
        GameObject box = Obj("Panel", go, true);
        ((RectTransform)box.transform).anchoredPosition = new Vector2(0, -800f);
        GameObject stats = Obj("Stats", box, true);
        Text stats2 = Label(stats, "Stats2", "");
        stats2.transform.localPosition = new Vector3(600f, 0, 0);
        stats.Add<GameOverStats_CS>("text1", Label(stats, "Stats1", ""), "text2", stats2);
        Button retry = Button(box, "Retry", "RETRY", () => panel.Retry(), () => panel.OnSelectButton(0), () => panel.OnDeselectButton(0));
        Button menu = Button(box, "Menu", "MENU", () => panel.Menu(), () => panel.OnSelectButton(1), () => panel.OnDeselectButton(1));
        // The garage button also calls Menu, and it gets no select or deselect hooks.
        Button garage = Button(box, "Garage", "GARAGE", () => panel.Menu());
        GameObject bosses = Obj("Bosses", box, true);
        List<BossPreviewData> data = new List<BossPreviewData>();
        // Preview slots start at boss index 2. For example, five bosses give slots Boss2 to Boss4;
        // two or fewer bosses give an empty array.
        for (int level = 2; level < Bosses.Length; level++)
        {
            GameObject slot = Obj("Boss" + level, bosses, true);
            Picture(slot, "Portrait");
            BossPreview_GO_CS preview = slot.Add<BossPreview_GO_CS>("_selector", Picture(slot, "Selector").gameObject,
                "_busted", Picture(slot, "Busted").gameObject, "_credits", Label(slot, "Credits", ""));
            // Each preview pairs a slot with that boss prefab's Boss_CS and a sprite named after
            // the level, such as BossName3.
            data.Add(new BossPreviewData { slot = preview, prefab = Bosses[level].GetComponent<Boss_CS>(), description = "Boss of level " + level, nameSprite = Asset<Sprite>("BossName" + level) });
        }
        panel = go.Add<GameOverPanel_CS>("_fade", Picture(go, "Fade"), "_panel", box.transform, "_retry", retry.transform, "_menu", menu.transform,
            "_garageButton", garage, "stats", stats.GetComponent<GameOverStats_CS>(), "_bossesData", data.ToArray(),
            "_bossDescription", Label(box, "BossDescription", ""), "_bossName", Picture(box, "BossName"),
            "_confirmButtonKeyboard", Picture(box, "ConfirmKeyboard").gameObject, "_confirmButtonJoypad", Picture(box, "ConfirmJoypad").gameObject);
        return panel;
    }

    private static DemoEnd_CS DemoEnd(GameObject hud)
    {
        GameObject go = Panel(hud, "DemoEnd");
        // This uses the same captured-null pattern as the game-over panel; demoEnd is assigned
        // before the button can call it.
        DemoEnd_CS demoEnd = null;
        Label(go, "Thanks", "THANKS FOR PLAYING THE DEMO");
        Button confirm = Button(go, "BuyFullGame", "GET THE FULL GAME", () => demoEnd.OnConfirm(), cancel: () => demoEnd.OnCancel());
        // The confirm button starts non-interactable.
        confirm.interactable = false;
        demoEnd = go.Add<DemoEnd_CS>("_text", confirm.transform, "_controllerButtons", Picture(go, "JoypadButtons").gameObject,
            "_keyboardButtons", Picture(go, "KeyboardButtons").gameObject);
        return demoEnd;
    }

    private static PauseManager_CS Pause(GameObject hud)
    {
        GameObject go = Panel(hud, "Pause");
        PauseManager_CS pause = null;
        // Neither button has a click action; selecting one passes its option index, 0 or 1, and
        // cancel on either calls Cancel.
        Button resume = Button(go, "Resume", "RESUME", null, () => pause.OptionSelected(0), cancel: () => pause.Cancel());
        Button exit = Button(go, "Exit", "EXIT", null, () => pause.OptionSelected(1), cancel: () => pause.Cancel());
        PauseArrow_CS[] arrows = { Obj("ResumeArrow", go, true).Add<PauseArrow_CS>(), Obj("ExitArrow", go, true).Add<PauseArrow_CS>() };
        pause = go.Add<PauseManager_CS>("_options", new[] { resume, exit }, "_arrows", arrows, "_player1Slots", Slots(go, 1), "_player2Slots", Slots(go, 2));
        return pause;
    }

    private static PauseItemPreview_CS[] Slots(GameObject pause, int player)
    {
        // Each player has six item slots. Their Selectable is added but disabled.
        PauseItemPreview_CS[] slots = new PauseItemPreview_CS[6];
        for (int i = 0; i < slots.Length; i++)
        {
            GameObject slot = Obj("P" + player + "Slot" + i, pause, true);
            slot.Add<Selectable>().enabled = false;
            slots[i] = slot.Add<PauseItemPreview_CS>("description", Label(slot, "Description", ""), "img", Picture(slot, "Item", false),
                "upgradeSprite", Asset<Sprite>("Upgrade"), "helperSprite", Asset<Sprite>("Helper"),
                "_selector", Picture(slot, "Selector", false), "_arrow", Picture(slot, "Arrow", false));
        }
        return slots;
    }

    private static TutorialManager_CS Tutorial(GameObject hud)
    {
        GameObject go = Panel(hud, "TutorialGUI");
        GameObject pivot = Obj("Pivot", go, true);
        // The step texts and TutorialButtons entries are parallel arrays; each entry's name is its
        // step text, and every instruction object starts inactive.
        string[] steps = { "MOVE", "SHOOT THE ENEMIES", "PICK UP THE WEAPON", "SWAP WEAPONS", "UNLEASH THE BLACK PARADOX", "GOOD LUCK" };
        TutorialButtons[] buttons = new TutorialButtons[steps.Length];
        for (int i = 0; i < steps.Length; i++)
        {
            GameObject instruction = Obj("Instruction" + i, pivot, true);
            Label(instruction, "Text", steps[i]);
            buttons[i] = new TutorialButtons { name = steps[i], instruction = instruction, keyboard = Picture(instruction, "Keyboard").gameObject, joypad = Picture(instruction, "Joypad").gameObject };
            instruction.SetActive(false);
        }
        Tutorial_GUI_CS gui = go.Add<Tutorial_GUI_CS>("_pivot", pivot.transform, "_tutorialButtons", buttons);
        // The tutorial manager lives on its own root object and drives the GUI panel built above.
        return Obj("Tutorial").Add<TutorialManager_CS>("_gui", gui, "_wave", TutorialWave, "_cargoWave", TutorialCargoWave, "_cargoWeapon", CargoWeapon);
    }

    /// <summary>A player ship: trigger body, sprites for the hull, shield and low health, the heal and paradox
    /// effects, and the base stats with the base gun from the game data.</summary>
    private static Player_CS Player(int idx)
    {
        GameObject go = Obj("Player" + (idx + 1));
        // The player body uses the Player tag and layer, with radius 0.4, and true as the body's
        // last argument.
        Body(go, "Player", PlayerLayer, 0.4f, true);
        SpriteRenderer body = Gfx(go, "Body");
        SpriteRenderer shield = Gfx(go, "Shield");
        SpriteRenderer lowHealth = Gfx(go, "LowHealth");
        // The low-health sprite starts hidden.
        lowHealth.gameObject.SetActive(false);
        GameObject heal = Obj("HealEffect", go);
        heal.Add<PlayerHealtEffect_CS>("_particles", Obj("Particles", heal).Add<ParticleSystem>(), "_smoke", Obj("Smoke", heal).Add<ParticleSystem>(), "_shineSprite", Gfx(heal, "Shine"));
        GameObject buttons = Obj("BlackParadoxButtons", go);
        GameObject keyboard = Obj("Keyboard", buttons);
        Label(keyboard, "Keys", "");
        buttons.Add<BlackParadoxButtons_CS>("_xboxButtons", Obj("Joypad", buttons), "_keyboardButtons", keyboard);
        GameObject charged = Obj("ParadoxCharged", go);
        Sprite(charged);
        Obj("Particles", charged).Add<ParticleSystem>();
        // Base stats are health 40, attack 1, speed 10 and attack speed 1. Shots spawn from a
        // child 0.6 units along x, and the item list starts empty.
        return go.Add<Player_CS>("baseHealth", 40f, "baseAttack", 1f, "baseSpeed", 10f, "baseAttackSpeed", 1f, "_lerpMovement", 10f,
            "spawnPoint", Child(go, "SpawnPoint", new Vector3(0.6f, 0, 0)), "idx", idx, "_gameData", GameData, "items", new List<Item_CS>(),
            "shieldSprite", shield, "_explosion", PlayerExplosion, "_healEffect", heal.GetComponent<PlayerHealtEffect_CS>(), "_powerupTakeEffectPrefab", PowerupTakeEffect,
            "_bp_buttons", buttons.GetComponent<BlackParadoxButtons_CS>(), "playerFlashMaterial", Asset<Material>("PlayerFlash"), "body", body,
            "chipPref", Chip, "missilePrefab", Missile,
            "blackParadoxPref", BlackParadox, "lowHealthRenderer", lowHealth, "_blackParadoxChargedEffect", charged.Add<BlackParadoxChargedEffect_CS>());
    }
}
