// Scene 0 "Menu": the boot object, the persistent services and the title menu (buttons, monitor with garage and
// options, game mode panel), as the Unity scene holds them, with blank placeholder art and sound.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Builder;

public static class MenuScene
{
    static readonly Color TextColor = new Color(0.792f, 1f, 0.161f, 1f); // GUI_Manager_CS.TEXT_COLOR

    /// <summary>
    /// The start-scene object is created first, then the persistent services, then the title menu.
    /// </summary>
    public static void Build()
    {
        Obj("StartScene").Add<StartScene_CS>();
        Services();
        Menu();
    }

    // ---- the services that live across scenes

    static void Services()
    {
        // The save component is told to save on quit, to a named file under a relative Saves
        // folder.
        Obj("★XenoSaver").Add<XenoSaver>("SaveOnQuit", true, "SaveFileName", "SaveFile.xs", "SaveFilePath", @".\Saves",
            "EncryptionPassword", "123456", "AutoAndroidPath", true);

        GameObject gm = Obj("GameManager");
        GameManager_cs game = gm.Add<GameManager_cs>();
        // GameManager_cs is added first and then filled with Set. The data manager and the powerup
        // manager sit on the same object.
        game.Set("dataManager", gm.Add<DataManager_CS>("wavesData", Content.WavesData, "powerupData", Content.PowerupData, "meteorsData", Content.MeteorsData),
            "powerupManager", gm.Add<PowerupManager_CS>());

        GameObject gui = Obj("GUI_Manager", (GameObject)null, true);
        gui.Add<Canvas>();
        Image fade = Obj("Fade", gui, true).Add<Image>();
        // The fade image is black with alpha 0, so it starts fully transparent.
        fade.color = new Color(0, 0, 0, 0);
        gui.Add<GUI_Manager_CS>("_eventSystem", Obj("EventSystem", gui).Add<EventSystem>(), "_fade", fade);

        GameObject sound = Obj("SoundManager");
        GameObject music = Obj("Music", sound);
        AudioSource musicSource = music.Add<AudioSource>();
        AudioLowPassFilter lowPass = music.Add<AudioLowPassFilter>();
        // The music's low-pass filter has a 15000 Hz cutoff and starts disabled.
        lowPass.cutoffFrequency = 15000;
        lowPass.enabled = false;
        SoundManager_cs sm = sound.Add<SoundManager_cs>("_musicSource", musicSource, "_lowPassFilter", lowPass,
            "_tracks", new[] { Track(1), Track(2) });
        FillClips(sm);

        Obj("CustomAnalytics").Add<CustomAnalytics_CS>();
    }

    static MusicTrack Track(int n)
    {
        // Each track's clips get fixed lengths: main theme 120 s, final loop 60 s, boss intro 10 s
        // and boss track 90 s.
        return new MusicTrack { mainTheme = Clip("Track" + n + "Main", 120), finalLoop = Clip("Track" + n + "Loop", 60),
            _bossTrackIntro = Clip("Track" + n + "BossIntro", 10), bossTrack = Clip("Track" + n + "Boss", 90) };
    }

    static AudioClip Clip(string name, float seconds = 1f)
    {
        // Clips default to one second long.
        return Asset<AudioClip>(name).Set("_length", seconds);
    }

    /// <summary>Every clip slot of the sound manager still empty gets a placeholder named after it (three for a list: ExplosionBig3 plays the third big explosion).</summary>
    static void FillClips(SoundManager_cs sm)
    {
        // This must run after the sound manager has been added with its music fields set, because
        // those fields are not null and so are skipped. Only AudioClip and AudioClip[] fields are
        // filled; fields of other types are left alone.
        foreach (FieldInfo f in typeof(SoundManager_cs).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (f.GetValue(sm) != null) continue;
            // A single clip takes the field's own name; a list gets three clips with the suffixes
            // 1 to 3.
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sm, Clip(f.Name));
            else if (f.FieldType == typeof(AudioClip[])) f.SetValue(sm, new[] { Clip(f.Name + "1"), Clip(f.Name + "2"), Clip(f.Name + "3") });
        }
    }

    // ---- the title menu

    static void Menu()
    {
        GameObject canvas = Obj("MenuCanvas", (GameObject)null, true);
        canvas.Add<Canvas>();
        GameObject root = Obj("MainMenu", canvas, true);

        // Background and logo (LaunchMenuAnimation_CS)
        GameObject triangle = Obj("Triangle", root, true);
        triangle.Add<Image>().sprite = Asset<Sprite>("TriangleGlow");
        RawImage stars = Obj("Stars", triangle, true).Add<RawImage>();
        GameObject paradox = Obj("Paradox", root, true);
        Image glow = Obj("ParadoxGlow", paradox, true).Add<Image>();
        // The two paradox images sit at x -300 and x 300, on either side of centre.
        Image black = Panel("BlackParadox", root, new Vector2(-300, 0)).Add<Image>();
        Image orange = Panel("OrangeParadox", root, new Vector2(300, 0)).Add<Image>();
        RectTransform logo = Panel("Logo", root, new Vector2(0, 250)).GetComponent<RectTransform>();
        logo.gameObject.Add<Image>().sprite = Asset<Sprite>("Logo");
        Animator logoAnimator = logo.gameObject.Add<Animator>();
        // The logo animator starts disabled.
        logoAnimator.enabled = false;
        root.Add<LaunchMenuAnimation_CS>("_topGridRend", Grid("TopGrid", root), "_bottomGridRend", Grid("BottomGrid", root),
            "_triangleInner", stars, "_triangle", triangle.transform, "_paradox", paradox.transform, "_paradoxGlow", glow,
            "_blackParadox", black, "_orangeParadox", orange, "_logoAnimator", logoAnimator, "_triangleNoGlow", Asset<Sprite>("TriangleNoGlow"),
            "_gridVelocity", 5f);
        // MainMenu_CS has to exist before the buttons, because their clicks and hooks are its
        // methods.
        MainMenu_CS menu = root.Add<MainMenu_CS>("_logo", logo);

        // The five main buttons; child order is the intro's order (Play first: it is selected after the intro)
        GameObject buttons = Obj("MainButtons", root, true);
        buttons.Add<CanvasGroup>();
        GameObject copyright = Label("Copyright", buttons, "").gameObject;
        copyright.SetActive(false);
        // The buttons are spread at x -700, -350, 0, 350 and 700, 350 apart, while Play at 0 is
        // created first.
        MainMenuButton_CS play = MainButton(buttons, "Play", 0, menu.OnPlayButtonClick, menu.OnPlayButtonSelect, menu.OnPlayButtonDeselect);
        MainMenuButton_CS garage = MainButton(buttons, "Garage", -700, menu.OnGarageButtonClick, menu.OnGarageButtonSelect, menu.OnGarageButtonDeselect);
        MainMenuButton_CS options = MainButton(buttons, "Options", -350, menu.OnOptionsButtonClick, menu.OnOptionButtonSelect, menu.OnOptionButtonDeselect);
        MainMenuButton_CS fullGame = MainButton(buttons, "FullGame", 350, menu.OnFullGameClick, menu.OnFullGameButtonSelect, menu.OnFullGameButtonDeselect);
        MainMenuButton_CS exit = MainButton(buttons, "Exit", 700, menu.OnExitButtonClick, menu.OnExitButtonSelect, menu.OnExitButtonDeselect);
        MainMenuButtons_Anim_CS buttonsAnim = buttons.Add<MainMenuButtons_Anim_CS>("_copyright", copyright);

        // Game mode panel: it wires Solo and Co-op clicks itself
        GameObject modePanel = Group("GameModePanel", root);
        Button solo = TextButton("Solo", modePanel, "SOLO");
        Button coop = TextButton("Coop", modePanel, "CO-OP");
        // Only the Solo button is handed to the panel; Coop reaches the menu through coopButton
        // below.
        GameModePanel_CS gameMode = modePanel.Add<GameModePanel_CS>("_mainMenu", menu, "_soloButton", solo);
        // Both mode buttons get only a cancel hook, which leads back to the panel's OnCancel.
        Hooks(solo.gameObject, null, null, gameMode.OnCancel);
        Hooks(coop.gameObject, null, null, gameMode.OnCancel);

        // Monitor with the garage and the options
        GameObject monitor = Panel("Monitor", root, new Vector2(0, -1200));
        GameObject noise = Obj("Noise", monitor, true);
        noise.Add<Image>();
        noise.Add<Animator>();
        noise.Add<MonitorNoise_CS>();
        noise.SetActive(false);
        // The garage and options screens receive the main menu's Button for their own entry.
        GarageScreen_CS garageScreen = Garage(monitor, garage.GetComponent<Button>());
        OptionsScreen_CS optionsScreen = Options(monitor, options.GetComponent<Button>());
        MonitorPanel_CS monitorPanel = monitor.Add<MonitorPanel_CS>("_monitor", monitor.GetComponent<RectTransform>(), "_noise", noise,
            "_garage", garageScreen, "_options", optionsScreen);

        // Set fills the menu's references once everything exists, and Play's button is the default
        // selection.
        menu.Set("exitButton", exit.GetComponent<Button>(), "coopButton", coop, "_buttonsAnim", buttonsAnim, "_monitor", monitorPanel,
            "_gameModePanel", gameMode, "_playB", play, "_garageB", garage, "_optionB", options, "_exitB", exit, "_fullGameB", fullGame,
            "defaultSelected", play.GetComponent<Button>());
    }

    static MainMenuButton_CS MainButton(GameObject parent, string name, float x, UnityAction click, UnityAction select, UnityAction deselect)
    {
        GameObject go = Obj(name, parent, true);
        // Every main button sits at y 132; only x differs.
        go.transform.localPosition = new Vector3(x, 132, 0);
        go.Add<Image>().sprite = Asset<Sprite>(name + "Deselected");
        Button button = go.Add<Button>();
        Text text = Label(name + "Text", go, name.ToUpperInvariant());
        text.fontSize = 65;
        button.onClick.AddListener(click);
        Hooks(go, select, deselect, null);
        // The selected and deselected sprites come from the button name, for example PlaySelected
        // and PlayDeselected.
        return go.Add<MainMenuButton_CS>("_selected", Asset<Sprite>(name + "Selected"), "_deselected", Asset<Sprite>(name + "Deselected"));
    }

    // ---- options

    static OptionsScreen_CS Options(GameObject monitor, Button optionButton)
    {
        GameObject screen = Group("OptionsScreen", monitor);
        OptionsScreen_CS options = screen.Add<OptionsScreen_CS>();
        // The sliders pass index 0 for effects and 1 for music to their select and deselect hooks.
        // Both change listeners ignore the new value.
        Slider sfx = OptionSlider("EffectsSlider", screen, options, 0);
        Slider musicSlider = OptionSlider("MusicSlider", screen, options, 1);
        sfx.onValueChanged.AddListener(v => options.ChangeSfxAudio());
        musicSlider.onValueChanged.AddListener(v => options.ChangeMusicAudio());
        // The rumble toggles use index 0 for ON and 1 for OFF.
        Toggle on = RumbleToggle("RumbleOn", screen, options, 0, "ON");
        Toggle off = RumbleToggle("RumbleOff", screen, options, 1, "OFF");
        return options.Set("_optionButton", optionButton, "_musicSlider", musicSlider, "_sfxSlider", sfx,
            "_sfxText", Label("EffectsLabel", screen, "EFFECTS"), "_musicText", Label("MusicLabel", screen, "MUSIC"),
            "_rumbleText", Label("RumbleLabel", screen, "RUMBLE"), "_rumbleOnToggle", on, "_rumbleOffToggle", off,
            "_arrow1", Arrow("EffectsArrow", screen), "_arrow2", Arrow("MusicArrow", screen), "_arrow3", Arrow("RumbleArrow", screen),
            "defaultSelected", sfx);
    }

    /// <summary>
    /// Sliders run from 0 to 1 and start at 1.
    /// </summary>
    static Slider OptionSlider(string name, GameObject parent, OptionsScreen_CS options, int idx)
    {
        GameObject go = Obj(name, parent, true);
        Slider slider = go.Add<Slider>();
        slider.minValue = 0;
        slider.maxValue = 1;
        slider.value = 1;
        go.Add<SliderMove>();
        // idx is a parameter, so each slider's hooks keep their own index.
        Hooks(go, () => options.OnSliderSelect(idx), () => options.OnSliderDeselect(idx), options.OnCancel);
        return slider;
    }

    static Toggle RumbleToggle(string name, GameObject parent, OptionsScreen_CS options, int idx, string label)
    {
        GameObject go = Obj(name, parent, true);
        Toggle toggle = go.Add<Toggle>();
        Label(name + "Text", go, label);
        Hooks(go, () => options.OnRumbleSelect(idx), () => options.OnRumbleDeselect(idx), options.OnCancel);
        return toggle;
    }

    static GameObject Arrow(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, true);
        go.Add<Image>().sprite = Asset<Sprite>("Arrow");
        go.SetActive(false);
        return go;
    }

    // ---- garage

    static GarageScreen_CS Garage(GameObject monitor, Button garageButton)
    {
        GameObject screen = Group("GarageScreen", monitor);
        GarageScreen_CS garage = screen.Add<GarageScreen_CS>("_garageButton", garageButton);
        Text money = Label("MoneyText", screen, "0");
        screen.Add<CoinsHUD_CS>("coinsText", money);

        // The shop: two market chips made from the chip prefab at its spawn points
        GameObject shopGo = Obj("ChipShop", screen, true);
        // The shop is given a dice count of 12.
        ChipShop_CS shop = shopGo.Add<ChipShop_CS>("diceNumbers", 12);
        ChipStats_CS shopStats = Stats<ChipStats_CS>("ShopChipStats", screen);
        GameObject slotsGo = Obj("ChipSlots", screen, true);
        SlotsManager_CS slots = slotsGo.Add<SlotsManager_CS>();
        // The two market chips are spawned at x -150 and x 150 under the shop object.
        shop.Set("_stats", shopStats, "chipPref", MarketChipPrefab(), "spawnpoints",
            new[] { Panel("ShopSpawn0", shopGo, new Vector2(-150, 0)).transform, Panel("ShopSpawn1", shopGo, new Vector2(150, 0)).transform },
            "moneyText", money, "slots", slots);

        // The six chip slots, the first two always unlocked
        GameObject slotChip = ChipPrefab("SlotChip");
        // Prices pair with slot index. For example, ChipSlot3 shows 10000 and ChipSlot5 shows
        // 40000.
        int[] prices = { 0, 0, 5000, 10000, 20000, 40000 };
        ChipSlot_CS[] chipSlots = new ChipSlot_CS[6];
        for (int i = 0; i < chipSlots.Length; i++) chipSlots[i] = Slot(slotsGo, i, prices[i], slotChip, slots);

        // The confirm panel for replacing an equipped chip
        GameObject confirm = Group("ConfirmPanel", slotsGo);
        Label("ConfirmText", confirm, "Replace the equipped chip?");
        Button yes = TextButton("ConfirmYes", confirm, "YES");
        Button no = TextButton("ConfirmNo", confirm, "NO");
        // A YES click runs both listeners: the panel is hidden first, then the chip is bought and
        // assigned.
        yes.onClick.AddListener(slots.HideConfirmPanel);
        yes.onClick.AddListener(garage.BuyChipAndAssignToSlot);
        no.onClick.AddListener(slots.OnConfirmPanelCancel);
        // Cancel on either button cancels the confirm panel, just as NO does.
        Hooks(yes.gameObject, null, null, slots.OnConfirmPanelCancel);
        Hooks(no.gameObject, null, null, slots.OnConfirmPanelCancel);

        SlotsChipStats_CS slotStats = Stats<SlotsChipStats_CS>("SlotChipStats", screen);
        Text alt = Label("SlotStatsHint", slotStats.gameObject, "");
        // The alternate hint starts hidden, and the stats panel gets the menu text color as its OK
        // color.
        alt.gameObject.SetActive(false);
        slotStats.Set("_altDescription", alt.gameObject, "_okColor", TextColor);
        slots.Set("_stats", slotStats, "_confirmPanel", confirm.GetComponent<CanvasGroup>(), "_confirmYesNOButton", no,
            "slots", chipSlots, "shop", shop);
        // The first chip slot's button is the garage's default selection.
        return garage.Set("_shop", shop, "_slotsManager", slots, "defaultSelected", chipSlots[0].slotButton);
    }

    static ChipSlot_CS Slot(GameObject parent, int idx, int price, GameObject chipPrefab, SlotsManager_CS manager)
    {
        GameObject go = Obj("ChipSlot" + idx, parent, true);
        // x runs from -375 + 150 × idx, so slot 0 is at -375 and slot 5 at 375, and the row is
        // centred.
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-375 + 150 * idx, -200);
        go.Add<Image>().sprite = Asset<Sprite>("ChipSlot");
        Button button = go.Add<Button>();
        Image selection = Obj("Selection" + idx, go, true).Add<Image>();
        selection.gameObject.SetActive(false);
        GameObject priceRow = Obj("PriceRow" + idx, go, true);
        Label("SlotPrice" + idx, priceRow, price.ToString());
        // The price row starts hidden.
        priceRow.SetActive(false);
        ChipSlot_CS slot = go.Add<ChipSlot_CS>("_selection", selection, "_priceRow", priceRow.GetComponent<RectTransform>(),
            "_innerText", Label("SlotInner" + idx, go, ""), "_chipName", Label("SlotChipName" + idx, go, ""),
            "_chipLevel", Label("SlotChipLevel" + idx, go, ""), "idx", idx, "pref", chipPrefab, "manager", manager,
            "slotButton", button, "unlockPrice", price);
        // The listener is added after ChipSlot_CS exists, because it points at that component's
        // method.
        button.onClick.AddListener(slot.ButtonClicked);
        return slot;
    }

    /// <summary>A chip's picture: UIChip_CS with its preview and one sprite per chip type.</summary>
    static GameObject ChipPrefab(string name)
    {
        GameObject go = Prefab(name);
        Image preview = Obj("Preview", go, true).Add<Image>();
        // The six chip sprites are passed in a fixed order as spriteType.
        go.Add<UIChip_CS>("preview", preview, "spriteType", new[] { Asset<Sprite>("RepairChip"), Asset<Sprite>("ShieldChip"),
            Asset<Sprite>("DodgeChip"), Asset<Sprite>("TripleChip"), Asset<Sprite>("MissileChip"), Asset<Sprite>("RearChip") });
        return go;
    }

    /// <summary>The shop's chip: a chip with a button, price, name and level, and the selection cursor.</summary>
    static GameObject MarketChipPrefab()
    {
        GameObject go = ChipPrefab("MarketChip");
        go.Add<Image>().sprite = Asset<Sprite>("MarketSlot");
        Button button = go.Add<Button>();
        Image cursor = Obj("Cursor", go, true).Add<Image>();
        cursor.sprite = Asset<Sprite>("CursorWhite");
        cursor.gameObject.Add<Animator>();
        cursor.gameObject.SetActive(false);
        Text price = Label("ChipPrice", go, ""), chipName = Label("ChipName", go, ""), level = Label("ChipLevel", go, "");
        // ChipPrefab has already added UIChip_CS; Set fills its buy button, price and name
        // afterwards.
        go.GetComponent<UIChip_CS>().Set("buyButton", button, "_price", price, "_name", chipName);
        // The white image is the cursor's starting sprite, and CursorRed is the other choice.
        MarketSlot_CS market = go.Add<MarketSlot_CS>("_whiteImage", cursor.sprite, "_redImage", Asset<Sprite>("CursorRed"),
            "_cursor", cursor, "_priceText", price, "_nameText", chipName, "_levelText", level);
        button.onClick.AddListener(market.OnClick);
        Hooks(go, market.OnSelect, market.OnDeselect, market.OnCancel);
        return go;
    }

    static T Stats<T>(string name, GameObject parent) where T : ChipStats_CS
    {
        GameObject go = Group(name, parent);
        GameObject container = Obj(name + "Container", go, true);
        // Both stats panels share this layout: a CanvasGroup from Group and four bars that start
        // empty.
        return go.Add<T>("_canvasGroup", go.GetComponent<CanvasGroup>(), "_container", container,
            "_title", Label(name + "Title", container, ""), "_description", Label(name + "Description", container, ""),
            "_level", Label(name + "Level", container, ""), "_healthBar", Bar("HealthBar", container), "_attackBar", Bar("AttackBar", container),
            "_speedBar", Bar("SpeedBar", container), "_attackSpeedBar", Bar("AttackSpeedBar", container));
    }

    static Image Bar(string name, GameObject parent)
    {
        Image bar = Obj(name, parent, true).Add<Image>();
        // Bars start empty, at a fill amount of 0.
        bar.fillAmount = 0;
        return bar;
    }

    // ---- shapes used throughout

    static GameObject Panel(string name, GameObject parent, Vector2 position)
    {
        GameObject go = Obj(name, parent, true);
        go.GetComponent<RectTransform>().anchoredPosition = position;
        return go;
    }

    /// <summary>A hidden panel behind a CanvasGroup (alpha 0, not interactable).</summary>
    static GameObject Group(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, true);
        CanvasGroup group = go.Add<CanvasGroup>();
        // Group panels start invisible and take no input until a script raises alpha and
        // interactability.
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Obj(name, parent, true).Add<Text>();
        label.text = text;
        // Every menu label takes the shared text color.
        label.color = TextColor;
        return label;
    }

    static Button TextButton(string name, GameObject parent, string text)
    {
        GameObject go = Obj(name, parent, true);
        go.Add<Image>();
        Label(name + "Text", go, text);
        return go.Add<Button>();
    }

    static Renderer Grid(string name, GameObject parent)
    {
        // The grids are sprite renderers, each using a material named after its object, such as
        // TopGrid.
        SpriteRenderer grid = Obj(name, parent).Add<SpriteRenderer>();
        grid.material = Asset<Material>(name);
        return grid;
    }

    /// <summary>Select, deselect and cancel wired as in the Inspector.</summary>
    static void Hooks(GameObject go, UnityAction select, UnityAction deselect, UnityAction cancel)
    {
        // UIEventHooks is added even when all three actions are null; only the non-null ones are
        // attached.
        UIEventHooks hooks = go.Add<UIEventHooks>();
        if (select != null) hooks.onSelect.AddListener(select);
        if (deselect != null) hooks.onDeselect.AddListener(deselect);
        if (cancel != null) hooks.onCancel.AddListener(cancel);
    }
}
