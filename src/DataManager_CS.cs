/*
 * Stores per-save-slot progress, money, chip upgrades, shop stock, settings and run statistics as
 * key/value entries through MyPlayerPrefs_CS. Each key is built from a fixed name, an optional
 * index and the slot suffix. Nothing is cached in the component: every getter reads the store and
 * every setter or adder writes it at once, so values persist across scene loads. AddMoney also
 * feeds the per-run money counter through the GameManager_cs singleton and then fires
 * onCoinsAdded, and ResetGameOverStats clears the four run counters.
 */
using UnityEngine;
using System;

public class DataManager_CS : MonoBehaviour { 

    public WavesData_CS wavesData;
    public PowerupData_CS powerupData;
    public MeteorsData_CS meteorsData;
    /// <summary>
    /// Invoked after every AddMoney call, for spending as well as earning, and even when the total
    /// was clamped to zero.
    /// </summary>
    public Action onCoinsAdded;

    /// <summary>
    /// Appended to every key, so "money" becomes "moneysave01" and the chip level for index 2
    /// becomes "ChipLevel2save01".
    /// </summary>
    string slotString = "save01"; //aqui en un futuro, puedo cambiar esta string por save02 o 03 dependiendo si el jugador escoge guardar en el slot 1, 2 o 3

	void Awake () 
	{
		
	}

    private void Update()
    {
    }

    // ============= Money =============
    public int GetMoney()
    {
        return MyPlayerPrefs_CS.GetInt("money" + slotString);    
    }

	public void AddMoney(int n)
    {
        // A negative n spends money, and the sum is clamped so the stored total never goes below
        // zero. For example, 30 stored with n = -50 gives -20, which is stored as 0.
        int money = MyPlayerPrefs_CS.GetInt("money" + slotString) + n;
        if(money < 0)
        {
            money = 0;
            Debug.Log("money < 0");
        }
        else if (n > 0)
        {
            // Only earnings count toward the per-run total read on game over. They reach it
            // through the GameManager_cs singleton, which must already exist.
            GameManager_cs.Instance.dataManager.AddMoneyPerPlay(n);
        }
        MyPlayerPrefs_CS.SetInt("money" + slotString, money);

        if (onCoinsAdded != null) onCoinsAdded();
    }

    // ============= Car Upgrades =============
    public bool GetChipSlotUnlocked(int idx)
    {
        // Only a stored 1 counts as unlocked; any other value reads as locked.
        return MyPlayerPrefs_CS.GetInt("ChipSlotUnlocked" + idx + slotString) == 1;
    }

    public void UnlockChipSlot(int idx)
    {
        MyPlayerPrefs_CS.SetInt("ChipSlotUnlocked" + idx + slotString, 1);
    }

    // ============= Car Colors =============
    public bool GetColorUnlocked(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("CarColorUnlocked" + idx + slotString) == 1;
    }

    public void UnlockColor(int idx)
    {
        MyPlayerPrefs_CS.SetInt("CarColorUnlocked" + idx + slotString, 1);
    }

    public int GetSelectedColor()
    {
        return MyPlayerPrefs_CS.GetInt("SelectedColor" + slotString);
    }

    public void SetSelectedColor(int idx)
    {
        MyPlayerPrefs_CS.SetInt("SelectedColor" + slotString, idx);
    }

    // ============= Player Upgrades =============

    public int GetChipTypeForIdx(int idx)
    {
        // Each chip index keeps six separate integer entries (type, level, hp, att, sp, as), which
        // the methods below read and write one at a time.
        return MyPlayerPrefs_CS.GetInt("ChipType" + idx + slotString);
    }

    public int GetChipLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipLevel" + idx + slotString);
    }

    public int GetChipHpLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipHp" + idx + slotString);
    }

    public int GetChipAttLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipAtt" + idx + slotString);
    }

    public int GetChipSpLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipSp" + idx + slotString);
    }

    public int GetChipAsLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipAs" + idx + slotString);
    }

    public void SetChipTypeForIdx(int idx, int type)
    {
        MyPlayerPrefs_CS.SetInt("ChipType" + idx + slotString, type);
    }

    public void SetChipLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipLevel" + idx + slotString, amount);
    }

    public void SetChipHpLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipHp" + idx + slotString, amount);
    }

    public void SetChipAttLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipAtt" + idx + slotString, amount);
    }

    public void SetChipSpLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipSp" + idx + slotString, amount);
    }

    public void SetChipAsLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipAs" + idx + slotString, amount);
    }

    // ============= Power =============
    public int getPlayerPower()
    {
        // Sums the level and the four stat levels of chip indices 0 to 3, which is twenty entries;
        // shop chips are not counted. One chip at level 2 with hp level 1 and everything else 0
        // gives a power of 3.
        int power = 0;

        for (int i = 0; i < 4; i++)
        {
            power += GetChipLevelForIdx(i);
            power += GetChipHpLevelForIdx(i);
            power += GetChipAttLevelForIdx(i);
            power += GetChipSpLevelForIdx(i);
            power += GetChipAsLevelForIdx(i);
        }

        return power;
    }

    // ============= Tutorial =============

    public bool GetFirstTutorialDone()
    {
        // Any non-zero stored value counts as done.
        return MyPlayerPrefs_CS.GetInt("TutorialDone" + slotString) == 0 ? false : true;
    }

    public void SetFirstTutorialDone()
    {
        MyPlayerPrefs_CS.SetInt("TutorialDone" + slotString, 1);
    }

    // ============= PlayerDied =============

    public bool GetPlayerDied()
    {
        // A slot with no entry yet reports that the player died, so a fresh save starts as if
        // after a death. Once SetPlayerDied has run, the stored 0 or 1 decides.
        if (!MyPlayerPrefs_CS.HasKey("PlayerDied" + slotString)) return true;
        return MyPlayerPrefs_CS.GetInt("PlayerDied" + slotString) == 1;
    }

    public void SetPlayerDied(bool b)
    {
        if (b)
        {
            MyPlayerPrefs_CS.SetInt("PlayerDied" + slotString, 1);
        }
        else
        {
            MyPlayerPrefs_CS.SetInt("PlayerDied" + slotString, 0);
        }
    }

    // ============= ChipShop Objects =============

    public int GetChipShopTypeForIdx(int idx)
    {
        // Shop stock uses its own ChipShop key prefix, so it never overwrites the equipped chip
        // entries, even for the same index.
        return MyPlayerPrefs_CS.GetInt("ChipShopType" + idx + slotString);
    }

    public int GetChipShopLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipShopLevel" + idx + slotString);
    }

    public int GetChipShopHpLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipShopHp" + idx + slotString);
    }

    public int GetChipShopAttLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipShopAtt" + idx + slotString);
    }

    public int GetChipShopSpLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipShopSp" + idx + slotString);
    }

    public int GetChipShopAsLevelForIdx(int idx)
    {
        return MyPlayerPrefs_CS.GetInt("ChipShopAs" + idx + slotString);
    }

    public void SetChipShopTypeForIdx(int idx, int type)
    {
        MyPlayerPrefs_CS.SetInt("ChipShopType" + idx + slotString, type);
    }

    public void SetChipShopLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipShopLevel" + idx + slotString, amount);
    }

    public void SetChipShopHpLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipShopHp" + idx + slotString, amount);
    }

    public void SetChipShopAttLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipShopAtt" + idx + slotString, amount);
    }

    public void SetChipShopSpLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipShopSp" + idx + slotString, amount);
    }

    public void SetChipShopAsLevelForIdx(int idx, int amount)
    {
        MyPlayerPrefs_CS.SetInt("ChipShopAs" + idx + slotString, amount);
    }

    // ========== Background ==========
    public int NextBg(int lenght)
    {
        // Returns the stored background index and advances it for the next call, wrapping to 0.
        // With lenght 3, stored 0 returns 0 and stores 1; stored 2 returns 2 and, since 3 is not
        // below 3, stores 0.
        int count = MyPlayerPrefs_CS.GetInt("NextBg" + slotString);

        if (count+1 < lenght) MyPlayerPrefs_CS.SetInt("NextBg" + slotString, count + 1);
        else MyPlayerPrefs_CS.SetInt("NextBg" + slotString, 0);

        return count;
    }

    // ============= Game Over stats =============

    public int GetKilledEnemies()
    {
        // These run statistics accumulate across level loads until ResetGameOverStats zeroes them.
        return MyPlayerPrefs_CS.GetInt("killedEnemies" + slotString);
    }

    public void AddKilledEnemies()
    {
        MyPlayerPrefs_CS.SetInt("killedEnemies" + slotString, MyPlayerPrefs_CS.GetInt("killedEnemies" + slotString) + 1);
    }

    public float GetPlayTime()
    {
        return MyPlayerPrefs_CS.GetFloat("PlayTime" + slotString);
    }

    public void AddPlayTime(float f)
    {
        // Adds seconds to the stored total. LevelManager_CS passes its own play timer here at
        // level end and at game over.
        MyPlayerPrefs_CS.SetFloat("PlayTime" + slotString, MyPlayerPrefs_CS.GetFloat("PlayTime" + slotString) + f);
    }

    public int GetShotBullets()
    {
        return MyPlayerPrefs_CS.GetInt("ShotBullets" + slotString);
    }

    public void AddShotBullets()
    {
        MyPlayerPrefs_CS.SetInt("ShotBullets" + slotString, MyPlayerPrefs_CS.GetInt("ShotBullets" + slotString)+1);
    }

    public int GetMoneyPerPlay()
    {
        return MyPlayerPrefs_CS.GetInt("MoneyPerPlay" + slotString);
    }

    public void AddMoneyPerPlay(int n)
    {
        MyPlayerPrefs_CS.SetInt("MoneyPerPlay" + slotString, MyPlayerPrefs_CS.GetInt("MoneyPerPlay" + slotString) + n);
    }

    /// <summary>
    /// Zeroes only the four counters read on game over; money and chip data are left as they are.
    /// </summary>
    public void ResetGameOverStats()
    {
        MyPlayerPrefs_CS.SetInt("MoneyPerPlay" + slotString, 0);
        MyPlayerPrefs_CS.SetInt("ShotBullets" + slotString, 0);
        MyPlayerPrefs_CS.SetFloat("PlayTime" + slotString, 0);
        MyPlayerPrefs_CS.SetInt("killedEnemies" + slotString, 0);
    }

    public bool CanRumble
    {
        get
        {
            // Stored inverted: rumble is on while no entry exists, so a new slot defaults to on.
            // Turning rumble off writes an entry, and turning it on deletes it.
            return !MyPlayerPrefs_CS.HasKey("CanRumble" + slotString);
        }
        set
        {
            if (value) MyPlayerPrefs_CS.DeleteKey("CanRumble" + slotString);
            else MyPlayerPrefs_CS.SetInt("CanRumble" + slotString, 1);
        }
    }
}
