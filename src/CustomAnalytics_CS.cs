/*
 * Keeps a single instance alive across scene loads and forwards gameplay events to Unity
 * Analytics. Standard events carry a `Multiplayer` flag, and custom events encode their details in
 * the event name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CustomAnalytics_CS : MonoBehaviour
{

    /// <summary>
    /// Stays null until some instance's `Awake` has run, so callers reaching `Instance` earlier get
    /// null.
    /// </summary>
    private static CustomAnalytics_CS _instance;

    public static CustomAnalytics_CS Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // The first instance survives scene changes. Any later copy, such as one placed in a
            // reloaded scene, destroys itself.
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start ()
    {
        UnityEngine.Analytics.Analytics.FlushEvents();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void LevelEnd(int lv, bool multiplayer = false)
    {
        // Example: `LevelEnd(3, true)` sends a level-complete event named "level 3" with
        // Multiplayer = true.
        System.Collections.Generic.IDictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();
        eventData.Add("Multiplayer", multiplayer);
        UnityEngine.Analytics.AnalyticsEvent.LevelComplete(("level " + lv), eventData);
    }

    public void TutorialStart()
    {
        UnityEngine.Analytics.AnalyticsEvent.TutorialStart(null, null);
    }

    public void TutorialComplete()
    {
        UnityEngine.Analytics.AnalyticsEvent.TutorialComplete(null, null);
    }

    public void GameStart(bool multiplayer = false)
    {
        System.Collections.Generic.IDictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();
        eventData.Add("Multiplayer", multiplayer);
        UnityEngine.Analytics.AnalyticsEvent.GameStart(eventData);
    }

    public void GameOver(int lv, int playerLevel, bool multiplayer = false)
    {
        System.Collections.Generic.IDictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();
        eventData.Add("Multiplayer", multiplayer);
        // Game-over events also carry the player's level under "CarLevel".
        eventData.Add("CarLevel", playerLevel);
        UnityEngine.Analytics.AnalyticsEvent.GameOver(("level " + lv), eventData);
    }

    public void LogScreenChipBuy(int type, int lv)
    {
        string sendString = "ChipOfType";
        // Types 1–6 append a chip name. Any other type sends the bare "ChipOfType".
        switch (type)
        {
            case 1:
                sendString += "RepairUnlocked";
                break;
            case 2:
                sendString += "shieldUnlocked";
                break;
            case 3:
                sendString += "DodgeUnlocked";
                break;
            case 4:
                sendString += "TripleUnlocked";
                break;
            case 5:
                sendString += "MissileUnlocked";
                break;
            case 6:
                sendString += "RearUnlocked";
                break;
            default:
                break;
        }
        UnityEngine.Analytics.AnalyticsEvent.Custom(sendString, null);
        // Each purchase sends two events; for example, level 4 gives "ChipOfLevel4Unlocked".
        UnityEngine.Analytics.AnalyticsEvent.Custom("ChipOfLevel" + lv + "Unlocked", null);
    }

    public void SlotUnlock(int idx)
    {
        // Example: slot 2 sends "Slot2Unlocked". The weapon, powerup and boss events below build
        // their names the same way.
        UnityEngine.Analytics.AnalyticsEvent.Custom("Slot" + idx + "Unlocked", null);
    }

    public void WeaponCollected(string name)
    {
        UnityEngine.Analytics.AnalyticsEvent.Custom("Weapon" + name + "Collected", null);
    }

    public void PowerupCollected(string name)
    {
        UnityEngine.Analytics.AnalyticsEvent.Custom("Powerup" + name + "Collected", null);
    }

    public void BossReached(string name)
    {
        UnityEngine.Analytics.AnalyticsEvent.Custom("Boss" + name + "Reached", null);
    }
}
