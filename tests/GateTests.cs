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

// Job 18, behind the demo gate: the tests call LevelManager_CS.BossDefeated themselves (nothing in the program does).
public class GateTests : IDisposable
{
    private readonly string _oldDirectory;
    private readonly List<string> _output = new List<string>();

    public GateTests()
    {
        _oldDirectory = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("gate").FullName);
        XenoPrefs.ReLoad();
        EngineHost.ThrowErrors = true;
        EngineHost.Output = _output.Add;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        EngineHost.Output = Console.WriteLine;
        Directory.SetCurrentDirectory(_oldDirectory);
    }

    // ---- helpers (the boot as in LevelTests)

    /// <summary>A new start, the level loaded from the menu's services, its waves and enemies cleared.</summary>
    private static LevelManager_CS QuietLevel()
    {
        Program.Boot();
        GameManager_cs.Instance.dataManager.SetFirstTutorialDone();
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
        Assert.True(RunUntil(() => LevelManager_CS.Instance != null, 10f));
        EngineHost.Run(3.2f);
        Object.FindObjectOfType<WavesController_CS>().Stop();
        foreach (Base_Wave_CS w in Object.FindObjectsOfType<Base_Wave_CS>()) Object.Destroy(w.gameObject);
        foreach (Base_Enemy_CS e in Object.FindObjectsOfType<Base_Enemy_CS>()) Object.Destroy(e.gameObject);
        foreach (EnemyBullet_CS b in Object.FindObjectsOfType<EnemyBullet_CS>()) Object.Destroy(b.gameObject);
        EngineHost.Run(0.2f);
        return LevelManager_CS.Instance;
    }

    private static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.Step();
        return done();
    }

    private static void Press(string action)
    {
        InputScript.Press(0, action);
        EngineHost.Step();
    }

    private static IEnumerable<Item_CS> AllItems => Content.PowerupData.powerups.Concat(Content.PowerupData.helpers).SelectMany(t => t.powerup);

    private static CollectiblePowerUp_CS[] Pickups => Object.FindObjectsOfType<CollectiblePowerUp_CS>();

    // ---- the reward and the next level

    [Theory]
    [InlineData("Restart")]
    [InlineData("Exit")]
    public void TheBossRewardOffersItemsByRarityThePickIsKeptInTheNextLevelUntilRestartOrExit(string leave)
    {
        LevelManager_CS level = QuietLevel();
        Player_CS player = level.GetPlayer(0);
        player.AddItem(Object.Instantiate(AllItems.First(i => i.name == "ExtraChoice"), player.transform));

        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Run(3.9f);
        Assert.Empty(Pickups);
        Assert.True(RunUntil(() => Pickups.Length > 0, 0.3f));
        CollectiblePowerUp_CS[] offered = Pickups;
        Assert.Equal(3, offered.Length); // two, and one for the extra choice
        Assert.Equal(3, offered.Select(p => p.GetName()).Distinct().Count());
        Assert.All(offered, p => Assert.Contains(AllItems, i => i.GetName() == p.GetName()));
        EngineHost.Run(2f);

        CollectiblePowerUp_CS choice = offered[0];
        string name = choice.GetName();
        Item_CS prefab = AllItems.First(i => i.GetName() == name);
        player.transform.position = choice.transform.position;
        EngineHost.Run(0.2f);
        Press("Collect");
        Assert.Contains(player.GetItems(), i => i.GetName() == name);
        Assert.True(GameManager_cs.Instance.powerupManager.itemAlreadyPicked(prefab));
        Assert.Equal(3, level.GetCurrentLevel());
        EngineHost.Step();
        Assert.Empty(Pickups);

        Assert.True(RunUntil(() => LevelManager_CS.Instance != level && LevelManager_CS.Instance != null, 20f));
        Assert.Contains("Scene loaded: 2 LoadingScene (additive)", _output);
        EngineHost.Run(1f);
        level = LevelManager_CS.Instance;
        Assert.Equal(3, level.GetCurrentLevel());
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
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect && !GameManager_cs.Instance.IsLoading(), 15f));
            GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
            Assert.True(RunUntil(() => LevelManager_CS.Instance != null, 10f));
        }
        EngineHost.Run(1f);
        Assert.NotSame(level, LevelManager_CS.Instance);
        Assert.Equal(2, LevelManager_CS.Instance.GetCurrentLevel());
        Assert.Empty(LevelManager_CS.Instance.GetPlayer(0).GetItems());
        Assert.False(GameManager_cs.Instance.powerupManager.itemAlreadyPicked(prefab));
        Assert.DoesNotContain(Object.FindObjectsOfType<Item_CS>(), i => i.GetName() == name);
    }

    // ---- the credits

    [Fact]
    public void AtLevelSixTheBossLeadsToTheCreditsAndBackToTheMenu()
    {
        LevelManager_CS level = QuietLevel();
        GameManager_cs.Instance.currentLevel = 6;
        level.BossDefeated(new Vector3(5f, 0, 0));
        EngineHost.Step();
        Assert.NotNull(Object.FindObjectOfType<Credits_CS>());
        Assert.True(GameManager_cs.Instance.GameCompleted);
        Assert.Null(Object.FindObjectOfType<PauseManager_CS>());
        Func<string, bool> shown = s => Object.FindObjectsOfType<Text>().Any(t => t.text == s);

        Assert.True(RunUntil(() => shown("TEAM 1"), 20f));
        Assert.True(shown("THANKS FOR PLAYING"));
        Assert.True(RunUntil(() => shown("TEAM 2"), 10f));
        Press("Pause"); // skips the rest of the names
        Assert.True(RunUntil(() => shown("SEE YOU"), 1f));
        Assert.True(RunUntil(() => shown("THE END"), 5f));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == (int)BuildScene.CarSelect, 20f));
        Assert.True(LevelManager_CS.Instance == null);
    }
}
