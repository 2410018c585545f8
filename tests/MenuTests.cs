/*
 * Drives the game's menu scene through a scripted host and checks the title buttons, options,
 * garage shop and saved progress. Each test starts in its own new temporary working folder with
 * freshly reloaded preferences. The constructor routes host errors into exceptions and host output
 * into a buffer, which tests search for log lines such as scene loads, analytics events and opened
 * pages. Most tests seed preference keys first, then call `Boot`, then send input scripts through
 * `Do`, then assert on found objects or stored data. `Dispose` restores the global host settings
 * and the previous working folder, because both are process-wide.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The title menu, options, garage and the save, through scene 0 as the host builds it, in a fresh working folder.</summary>
public class MenuTests : IDisposable
{
    /// <summary>
    /// Saved before the constructor changes folders, so `Dispose` can return to it.
    /// </summary>
    private readonly string _oldDirectory = Directory.GetCurrentDirectory();
    private readonly StringWriter _output = new StringWriter();

    public MenuTests()
    {
        // A new temporary folder keeps each test's save file apart from other tests and from real
        // data; the reload must follow so prefs read from this folder.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("menu").FullName);
        XenoPrefs.ReLoad();
        // With errors thrown, any engine error fails the test instead of only being logged.
        EngineHost.ThrowErrors = true;
        // Captured here so tests can assert on log lines such as "Scene loaded: 1 GameLevel" or
        // "Analytics: Slot2Unlocked".
        EngineHost.Output = s => _output.WriteLine(s);
    }

    public void Dispose()
    {
        EngineHost.ThrowErrors = false;
        EngineHost.Output = Console.WriteLine;
        Directory.SetCurrentDirectory(_oldDirectory);
    }

    // ---- helpers

    private static void Do(string script)
    {
        // Script lines are host commands such as "wait 0.5", "frames 2", "press UISubmit", "select
        // Garage" and "axis Horizontal -1".
        Program.RunScript(new StringReader(script));
    }

    /// <summary>Starts the host and skips the intro with a button: Play selected at 1.5 s.</summary>
    private static void Boot()
    {
        Program.Boot();
        Do("wait 1\npress UISubmit\nwait 0.5");
    }

    /// <summary>
    /// These helpers look objects up by name or through singletons, so each one is only valid after
    /// `Boot` has built the scene.
    /// </summary>
    private static DataManager_CS Data => GameManager_cs.Instance.dataManager;
    private static string Selected => EventSystem.current.currentSelectedGameObject?.name;
    private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    private static float Alpha(string name) => Get<CanvasGroup>(name).alpha;
    /// <summary>
    /// The effects source is fetched by its member name "_effectsSource" through `Get`, not through
    /// a typed property.
    /// </summary>
    private static AudioSource Effects => (AudioSource)SoundManager_cs.Instance.Get("_effectsSource");
    /// <summary>
    /// Name of the last one-shot clip played on the effects source, or null if none has played.
    /// </summary>
    private static string LastSound => Effects.lastOneShot?.name;

    private static void SaveOffer(params int[][] chips)
    {
        // Each value is stored under key + offer index + "save01"; for example chip 1's level goes
        // to "ChipShopLevel1save01". The order of the six ints in each chip array follows this key
        // order.
        string[] keys = { "ChipShopType", "ChipShopLevel", "ChipShopHp", "ChipShopAtt", "ChipShopSp", "ChipShopAs" };
        for (int i = 0; i < chips.Length; i++)
            for (int k = 0; k < keys.Length; k++) MyPlayerPrefs_CS.SetInt(keys[k] + i + "save01", chips[i][k]);
        // A zero here keeps the seeded offer on boot instead of having it rerolled.
        MyPlayerPrefs_CS.SetInt("PlayerDiedsave01", 0);
    }

    private static void OpenGarage()
    {
        // Assumes `Boot` has run and Play is selected; Garage is selected, then submitted to enter
        // the garage.
        Do("select Garage\nwait 0.5\npress UISubmit\nwait 0.5");
    }

    /// <summary>The car colour carousel, which no scene holds: three colours, the first free, the others 1000 each.</summary>
    private static ColorManager_CS Colours()
    {
        // `Add` takes name/value pairs that fill the component's fields; three cars, targets and
        // locks are built so index 2 is a valid colour in the tests.
        GameObject go = Builder.Obj("Colours", (Transform)null, true);
        Image[] cars = new Image[3];
        RectTransform[] targets = new RectTransform[3];
        GameObject[] locks = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cars[i] = Builder.Obj("Car" + i, go, true).Add<Image>();
            targets[i] = Builder.Obj("Target" + i, go, true).GetComponent<RectTransform>();
            locks[i] = Builder.Obj("Lock" + i, go, true);
        }
        return go.Add<ColorManager_CS>("cars", cars, "carContent", go.GetComponent<RectTransform>(), "targets", targets,
            "colors", new[] { Color.white, Color.red, Color.yellow }, "prices", new[] { 0, 1000, 1000 }, "locks", locks,
            "confirmPanel", Builder.Obj("Confirm", go, true), "playText", Builder.Obj("PlayText", go, true).Add<Text>());
    }

    // ---- what the player does

    [Fact]
    public void BootRaisesTheFiveButtonsAndSelectsPlay()
    {
        Program.Boot();
        // No input is sent: the intro plays out alone within six seconds.
        Do("wait 6");

        Assert.NotNull(SoundManager_cs.Instance);
        Assert.NotNull(GUI_Manager_CS.Instance);
        Assert.NotNull(CustomAnalytics_CS.Instance);
        Assert.NotNull(GameManager_cs.Instance.powerupManager);
        Assert.Equal(5, GameObject.Find("MainButtons").GetComponentsInChildren<MainMenuButton_CS>().Length);
        foreach (MainMenuButton_CS b in GameObject.Find("MainButtons").GetComponentsInChildren<MainMenuButton_CS>())
            Assert.Equal(132f, b.transform.localPosition.y, 2);
        Assert.Equal("Play", Selected);
    }

    [Fact]
    public void AnyButtonSkipsTheIntro()
    {
        Program.Boot();
        // Any button, not only submit, must skip the intro; the Exit button already at rest proves
        // the skip.
        Do("wait 0.5\npress Fire\nwait 0.5");

        Assert.Equal("Play", Selected);
        Assert.Equal(132f, GameObject.Find("Exit").transform.localPosition.y, 2);
    }

    [Fact]
    public void GarageAndOptionsSlideTheMonitorAndTheSelectedButtonIsHighlighted()
    {
        Boot();
        Do("select Garage\nwait 1");

        // Selecting Garage alone, without submitting, moves the monitor and fades in the garage
        // screen.
        Assert.Equal(74.74f, Get<RectTransform>("Monitor").anchoredPosition.y, 2);
        Assert.Equal(1f, Alpha("GarageScreen"));
        Assert.Equal("GarageSelected", Get<Image>("Garage").sprite.name);
        Assert.Equal(80, Get<Text>("GarageText").fontSize);
        Assert.Equal("PlayDeselected", Get<Image>("Play").sprite.name);

        Do("select Options\nwait 1");

        Assert.Equal(1f, Alpha("OptionsScreen"));
        Assert.Equal(0f, Alpha("GarageScreen"));
        Assert.Equal("GarageDeselected", Get<Image>("Garage").sprite.name);
    }

    [Fact]
    public void OptionsChangeAndSaveTheVolumesAndRumbleAndCancelGoesBack()
    {
        Boot();
        // Submit opens options with the effects slider focused; pushing left for two frames and
        // releasing lowers it, then the same is done on the music slider, and rumble is turned on
        // and then off.
        Do("select Options\nwait 0.5\npress UISubmit\nwait 0.5\naxis Horizontal -1\nframes 2\naxis Horizontal 0\n" +
           "select MusicSlider\nframes 2\naxis Horizontal -1\nframes 2\naxis Horizontal 0\n" +
           "select RumbleOn\nframes 2\nselect RumbleOff\nframes 2");

        Assert.Equal(0.9f, MyPlayerPrefs_CS.GetFloat("EffectsVolume"), 3);
        Assert.Equal(0.9f, Effects.volume, 3);
        Assert.Equal(0.9f, MyPlayerPrefs_CS.GetFloat("MusicVolume"), 3);
        // The music source plays at 0.9 times the stored value: 0.9 stored gives 0.81.
        Assert.Equal(0.81f, Get<AudioSource>("Music").volume, 3);
        Assert.False(Data.CanRumble);

        Do("press UICancel\nwait 0.5");
        // Cancel leaves the options screen and returns focus to the Options button.
        Assert.Equal("Options", Selected);
    }

    [Fact]
    public void SoloStartsTheLoadingScreenAndLoadsTheLevelWhileCoopIsRefusedWithoutAJoystick()
    {
        Boot();
        Do("press UISubmit\nwait 0.5");
        Assert.Equal("Solo", Selected);

        // Without a joystick for a second player Coop does nothing: after 2.5 s only one scene is
        // open and no "game_start" line was logged.
        Do("select Coop\nframes 2\npress UISubmit\nwait 2.5");
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.DoesNotContain("game_start", _output.ToString());

        Do("select Solo\nframes 2\npress UISubmit\nframes 2");
        // Input is switched off right after Solo is chosen so nothing can be pressed during
        // loading.
        Assert.False(GUI_Manager_CS.Instance.EventSystem.enabled);
        Do("wait 2.5");
        Assert.StartsWith("LOADING ", Get<Text>("CarLoadingText").text);

        // Steps at most 600 frames until the level scene is active, so a failed load ends the loop
        // and fails the asserts below.
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().buildIndex != 1; i++) EngineHost.Step();
        Assert.Contains("Scene loaded: 1 GameLevel", _output.ToString());
        Assert.False(GameManager_cs.Instance.GetPlayer2Active());
    }

    [Fact]
    public void GarageSellsAChipIntoAFreeSlotAndShowsItsStats()
    {
        MyPlayerPrefs_CS.SetInt("moneysave01", 20000);
        SaveOffer(new[] { 4, 1, 2, 0, 2, 0 }, new[] { 1, 2, 0, 3, 0, 2 });
        Boot();
        OpenGarage();
        Do("press UISubmit\nwait 0.5");
        Assert.Equal("MarketChip(Clone)", Selected);

        // The two chips share one name; the second on offer costs 6522, the first 3422
        Program.Command("select", "MarketChip(Clone)", "2");
        UIChip_CS chip = EventSystem.current.currentSelectedGameObject.GetComponent<UIChip_CS>();
        Do("frames 2\npress UISubmit\nframes 2");
        // After buying, focus moves to the first chip slot so the player can place the chip.
        Assert.Equal("ChipSlot0", Selected);
        Do("press UISubmit\nwait 0.5\nselect ChipSlot0\nframes 2");

        Assert.Equal(20000 - 6522, Data.GetMoney());
        Assert.Equal(1, Data.GetChipTypeForIdx(0));
        // The slot keeps the bought chip's own stats, not only its type.
        Assert.Equal(chip.getHealth(), Data.GetChipHpLevelForIdx(0));
        Assert.Equal("SOLD", chip.transform.Find("ChipPrice").GetComponent<Text>().text);
        Assert.Equal(1f, Alpha("SlotChipStats"));
        Assert.Equal(chip.titleText, Get<Text>("SlotChipStatsTitle").text);
    }

    [Fact]
    public void FullGameOpensTheStorePage()
    {
        Boot();
        Do("select FullGame\nframes 2\npress UISubmit\nframes 2");

        Assert.Contains("Application.OpenURL: https://store.", _output.ToString());
    }

    [Fact]
    public void ExitQuitsAndWritesTheSaveFile()
    {
        Boot();
        Do("select Exit\nframes 2\npress UISubmit\nframes 2");

        Assert.True(EngineHost.quitRequested);
        Assert.True(File.Exists(Path.Combine(XenoSaver.GetPath(), XenoSaver.GetFilename())));
    }

    [Fact]
    public void ASecondRunFindsTheMoneyChipsSlotsAndOptionsOfTheFirst()
    {
        Boot();
        Data.AddMoney(7000);
        Data.UnlockChipSlot(3);
        GameObject.Find("ChipSlot1").GetComponent<ChipSlot_CS>().EquipChip(5, 2, 1, 0, 3, 0);
        SoundManager_cs.Instance.SetMusicVolume(0.4f);
        Data.CanRumble = false;
        Do("select Exit\nframes 2\npress UISubmit\nframes 2");

        XenoPrefs.ReLoad();
        Boot();

        Assert.Equal("7000", Get<Text>("MoneyText").text);
        Assert.True(Get<ChipSlot_CS>("ChipSlot3").isUnlocked());
        Assert.Equal(5, Get<ChipSlot_CS>("ChipSlot1").GetChip().getType());
        Assert.Equal(0.4f, Get<Slider>("MusicSlider").value, 3);
        Assert.True(Get<Toggle>("RumbleOff").isOn);
    }

    // ---- the rules they rest on

    [Fact]
    public void TheShopKeepsItsPricedOfferUntilThePlayerDiedThenRerollsWithinTheMoney()
    {
        SaveOffer(new[] { 4, 1, 2, 0, 2, 0 }, new[] { 1, 2, 0, 3, 0, 2 });
        Boot();
        UIChip_CS[] offer = GameObject.Find("ChipShop").GetComponentsInChildren<UIChip_CS>();
        // 1000 * 1.35^(power - 3) + 800 * (power - 3), for power 5 and 7
        Assert.Equal(new[] { 3422, 6522 }, new[] { offer[0].GetPrice(), offer[1].GetPrice() });
        // The shown level is the power minus 2: power 5 shows "Lv. 3", power 7 "Lv. 5".
        Assert.Equal(new[] { "Lv. 3", "Lv. 5" }, new[] { offer[0].levelText, offer[1].levelText });

        Data.SetPlayerDied(true);
        Data.AddMoney(2500);
        // Booting again with the died flag set rerolls the offer and clears the flag.
        Boot();

        Assert.False(Data.GetPlayerDied());
        foreach (UIChip_CS chip in GameObject.Find("ChipShop").GetComponentsInChildren<UIChip_CS>())
        {
            int power = chip.getLevel() + chip.getHealth() + chip.getAttack() + chip.getSpeed() + chip.getAttackSpeed();
            Assert.InRange(power, 3, 15);
            // With 2500 money the reroll only offers chips the player can afford; 1000 is the
            // price at the lowest power of 3.
            Assert.InRange(chip.GetPrice(), 1000, 2500);
        }
    }

    [Fact]
    public void WithTooLittleMoneyTheErrorSoundPlaysAndNothingIsBought()
    {
        // A fresh save has zero money, so both purchases below must fail.
        Boot();
        OpenGarage();
        Do("select MarketChip(Clone)\nframes 2\npress UISubmit\nframes 2");

        Assert.Equal("_buttonError", LastSound);
        // A chip that cannot be paid for never enters buy mode, so no slot is asked for.
        Assert.False(Get<GarageScreen_CS>("GarageScreen").IsBuyMode);

        Do("select ChipSlot2\nframes 2\npress UISubmit\nframes 2");

        Assert.Equal("_buttonError", LastSound);
        Assert.False(Get<ChipSlot_CS>("ChipSlot2").isUnlocked());
        Assert.Equal(0, Data.GetMoney());
    }

    [Fact]
    public void ALockedSlotUnlocksForItsPrice()
    {
        // Unlocking slot 2 costs 5000, leaving 1000 of the 6000.
        MyPlayerPrefs_CS.SetInt("moneysave01", 6000);
        Boot();
        OpenGarage();
        Do("select ChipSlot2\nframes 2\npress UISubmit\nframes 2");

        Assert.True(Data.GetChipSlotUnlocked(2));
        Assert.Equal(1000, Data.GetMoney());
        Assert.Equal("EMPTY", Get<Text>("SlotInner2").text);
        Assert.Contains("Analytics: Slot2Unlocked", _output.ToString());
    }

    [Fact]
    public void AnOccupiedSlotAsksBeforeItsChipIsReplaced()
    {
        MyPlayerPrefs_CS.SetInt("moneysave01", 5000);
        // Seeding a type-2 chip in slot 0 makes the slot occupied before the garage opens.
        MyPlayerPrefs_CS.SetInt("ChipType0save01", 2);
        SaveOffer(new[] { 4, 1, 2, 0, 2, 0 }, new[] { 1, 2, 0, 3, 0, 2 });
        Boot();
        OpenGarage();
        // The first match is the 3422 chip of type 4, placed onto the occupied slot 0.
        Do("select MarketChip(Clone)\nframes 2\npress UISubmit\nframes 2\nselect ChipSlot0\nframes 2\npress UISubmit\nframes 2");

        Assert.Equal(1f, Alpha("ConfirmPanel"));
        // The confirm panel starts on No, so a stray submit does not replace the chip.
        Assert.Equal("ConfirmNo", Selected);
        Assert.Equal(2, Data.GetChipTypeForIdx(0));

        Do("select ConfirmYes\nframes 2\npress UISubmit\nframes 2");

        Assert.Equal(0f, Alpha("ConfirmPanel"));
        Assert.Equal(4, Data.GetChipTypeForIdx(0));
        Assert.Equal(5000 - 3422, Data.GetMoney());
    }

    [Fact]
    public void MusicAndEffectsTurnOffAndOnAgain()
    {
        Boot();
        SoundManager_cs sound = SoundManager_cs.Instance;
        sound.EnableMusic(false);
        sound.EnableEffects(false);
        Assert.True(Get<AudioSource>("Music").mute);
        Assert.True(Effects.mute);

        sound.EnableMusic(true);
        sound.EnableEffects(true);
        Assert.False(Get<AudioSource>("Music").mute);
        // Once effects are unmuted again a button click reaches the effects source.
        sound.ButtonClick();
        Assert.Equal("_buttonClick", LastSound);
    }

    [Fact]
    public void AShopChipSetAgainIsPricedByItsNewStatsAlone()
    {
        SaveOffer(new[] { 4, 1, 2, 0, 2, 0 }, new[] { 1, 2, 0, 3, 0, 2 });
        Boot();
        UIChip_CS chip = GameObject.Find("ChipShop").GetComponentsInChildren<UIChip_CS>()[1];
        // Giving the power-7 chip the power-5 stats must give the power-5 price, so nothing of the
        // old price carries over.
        chip.setChip(4, 1, 2, 0, 2, 0, true);

        Assert.Equal(3422, chip.GetPrice());
        Assert.Equal("Lv. 3", chip.levelText);
    }

    [Fact]
    public void ABoughtCarColourIsStillUnlockedOnTheNextStart()
    {
        MyPlayerPrefs_CS.SetInt("moneysave01", 5000);
        Boot();
        ColorManager_CS colours = Colours();
        // One host step runs the new carousel's first frame before it is used.
        EngineHost.Step();
        // `Set` writes the field by name, choosing the third colour, priced 1000.
        colours.Set("selectedColor", 2);
        colours.buyConfirmed();
        Assert.Equal(4000, Data.GetMoney());
        // Buying a colour must not touch slot unlock data, here slot 2.
        Assert.False(Data.GetChipSlotUnlocked(2));

        // A second carousel reads the stored purchase: colour 2 shows no lock while unbought
        // colour 1 stays locked.
        ColorManager_CS again = Colours();
        EngineHost.Step();
        Assert.False(again.locks[2].activeSelf);
        Assert.True(again.locks[1].activeSelf);
    }

    [Fact]
    public void TheOptionsShowAndUseTheStoredValues()
    {
        MyPlayerPrefs_CS.SetFloat("MusicVolume", 0.3f);
        MyPlayerPrefs_CS.SetFloat("EffectsVolume", 0.6f);
        // A stored 1 in "CanRumblesave01" shows the RumbleOff toggle as on.
        MyPlayerPrefs_CS.SetInt("CanRumblesave01", 1);
        Boot();

        Assert.Equal(0.3f, Get<Slider>("MusicSlider").value, 3);
        Assert.Equal(0.6f, Get<Slider>("EffectsSlider").value, 3);
        Assert.True(Get<Toggle>("RumbleOff").isOn);
        Assert.False(Get<Toggle>("RumbleOn").isOn);
        // 0.3 stored gives a music volume of 0.3 * 0.9 = 0.27, while effects use the stored 0.6
        // unchanged.
        Assert.Equal(0.27f, Get<AudioSource>("Music").volume, 3);
        Assert.Equal(0.6f, Effects.volume, 3);
        // Booting and showing the options must not rewrite the stored volume.
        Assert.Equal(0.3f, MyPlayerPrefs_CS.GetFloat("MusicVolume"), 3);
    }
}
