using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Rewired;

// What the level's tests share: a fresh working folder and output, and the level started from the menu's services.
public abstract class LevelTestBase : IDisposable
{
    protected readonly string _oldDirectory;
    protected readonly List<string> _output = new List<string>();

    protected LevelTestBase()
    {
        _oldDirectory = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("level").FullName);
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

    // ---- helpers

    /// <summary>A new start, then the level loaded straight from the menu's services, the players in place.</summary>
    protected static LevelManager_CS StartLevel(bool coop = false, bool tutorialDone = true)
    {
        Program.Boot();
        if (tutorialDone) GameManager_cs.Instance.dataManager.SetFirstTutorialDone();
        GameManager_cs.Instance.SetPlayer2Active(coop);
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
        Assert.True(RunUntil(() => LevelManager_CS.Instance != null, 10f));
        EngineHost.Run(3.2f);
        return LevelManager_CS.Instance;
    }

    /// <summary>The level with no waves: what a test places is all there is.</summary>
    protected static LevelManager_CS QuietLevel(bool coop = false)
    {
        LevelManager_CS level = StartLevel(coop);
        Object.FindObjectOfType<WavesController_CS>().Stop();
        foreach (Base_Wave_CS w in Object.FindObjectsOfType<Base_Wave_CS>()) Object.Destroy(w.gameObject);
        foreach (MeteorWave_CS w in Object.FindObjectsOfType<MeteorWave_CS>()) Object.Destroy(w.gameObject);
        foreach (Base_Enemy_CS e in Object.FindObjectsOfType<Base_Enemy_CS>()) Object.Destroy(e.gameObject);
        foreach (Meteor_CS m in Object.FindObjectsOfType<Meteor_CS>()) Object.Destroy(m.gameObject);
        foreach (EnemyBullet_CS b in Object.FindObjectsOfType<EnemyBullet_CS>()) Object.Destroy(b.gameObject);
        EngineHost.Run(1.4f); // and any invulnerability from a hit is over
        Assert.Empty(Object.FindObjectsOfType<EnemyBullet_CS>());
        return level;
    }

    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.Step();
        return done();
    }

    protected static Base_Enemy_CS SmallEnemyPrefab => (Base_Enemy_CS)Resources.Load<B2_Wave_CS>("Waves/Small/Old").Get("_enemyPrefab");

    protected static EnemyBullet_CS SmallBulletPrefab => (EnemyBullet_CS)SmallEnemyPrefab.Get("_bulletPrefab");

    /// <summary>A small enemy placed (and set up as a wave would) at a point. Init gives a shield by chance (1% a level),
    /// so the level is set for it: 99 for a shield for sure, -1 for none, then put back.</summary>
    protected static Base_Enemy_CS PlaceEnemy(Vector3 position, bool shielded = false)
    {
        Base_Enemy_CS enemy = Object.Instantiate(SmallEnemyPrefab, position, Quaternion.identity);
        int level = GameManager_cs.Instance.currentLevel;
        GameManager_cs.Instance.currentLevel = shielded ? 99 : -1;
        enemy.Init();
        GameManager_cs.Instance.currentLevel = level;
        return enemy;
    }

    protected static void Press(string action, int player = 0)
    {
        InputScript.Press(player, action);
        EngineHost.Step();
    }
}
