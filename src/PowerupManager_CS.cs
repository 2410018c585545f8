/*
 * Tracks how many of each powerup and weapon each player holds, keyed by object name, and keeps
 * name-to-prefab tables for everything in the game's powerup data. Init fills these at start and
 * after every scene load, adding zero counts only for names not yet present, so counts carry over
 * between levels. Boss reward collectibles register through itemSpawned and are counted off in
 * addItem. addItem ends the level once the number taken reaches the number of living players.
 * StoreItems, ResetItems and ReassignItems set a player's equipped items aside, discard them, or
 * give them back with fresh copies of each held weapon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class PowerupManager_CS : MonoBehaviour
{
    /// <summary>
    /// Name-to-object tables. The first object seen under a name is kept and later duplicates are
    /// skipped. ReassignItems and DepositWeaponInCollectible look weapons up here.
    /// </summary>
    Dictionary<string, Item_CS> _allPowerups = new Dictionary<string, Item_CS>();
    Dictionary<string, Weapon_CS> _allWeapons = new Dictionary<string, Weapon_CS>();

    /// <summary>
    /// Counts per name, where a value above zero means held. Lookups use the indexer, so a name
    /// must have been registered by Init or it throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, int> player1Powerups;
    Dictionary<string, int> player1Weapons;

    Dictionary<string, int> player2Powerups;
    Dictionary<string, int> player2Weapons;

    /// <summary>
    /// Items set aside by StoreItems, one array for player 0 and one for any other index.
    /// ReassignItems and ResetItems use them.
    /// </summary>
    private Item_CS[] storedItems1;
    private Item_CS[] storedItems2;

    public PowerupSpawner_CS spawner;

    /// <summary>
    /// Boss reward collectibles currently spawned. spawnedAmount is raised by itemSpawned and
    /// lowered by addItem.
    /// </summary>
    private List<CollectiblePowerUp_CS> bossItems;
    private int spawnedAmount;

    [SerializeField] private PowerupTexts_CS texts = default;

    void Start()
    {
        // Makes Init rerun on every scene load. The dictionaries persist, so reruns only add names
        // that are new.
        SceneManager.sceneLoaded += OnSceneLoaded;
        Init();
    }

    public void Init()
    {
        bossItems = new List<CollectiblePowerUp_CS>();
        // The count goes with the list, so items left from a reloaded level do not hold the next
        // reward open.
        spawnedAmount = 0;
        // Created once; later Init calls keep the existing counts.
        if (player1Powerups == null)
        {
            player1Powerups = new Dictionary<string, int>();
            player1Weapons = new Dictionary<string, int>();
        }

        var powerUpData = GameManager_cs.Instance.dataManager.powerupData;

        // Only indices 0 to 2 of powerups, helpers and weapons are read here, so each list needs
        // at least three entries or this throws. Null entries are skipped, as in the loops below.
        foreach (Item_CS key in powerUpData.powerups[0].powerup)
        {
            if (key != null && !player1Powerups.ContainsKey(key.name))
            {
                player1Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.powerups[1].powerup)
        {
            if (key != null && !player1Powerups.ContainsKey(key.name))
            {
                player1Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.powerups[2].powerup)
        {
            if (key != null && !player1Powerups.ContainsKey(key.name))
            {
                player1Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.helpers[0].powerup)
        {
            if (key != null && !player1Powerups.ContainsKey(key.name))
            {
                player1Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.helpers[1].powerup)
        {
            if (key != null && !player1Powerups.ContainsKey(key.name))
            {
                player1Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.helpers[2].powerup)
        {
            if (key != null && !player1Powerups.ContainsKey(key.name))
            {
                player1Powerups.Add(key.name, 0);
            }
        }
        foreach (Weapon_CS key in powerUpData.weapons[0].weapon)
        {
            if (key != null && !player1Weapons.ContainsKey(key.name))
            {
                player1Weapons.Add(key.name, 0);
            }
        }
        foreach (Weapon_CS key in powerUpData.weapons[1].weapon)
        {
            if (key != null && !player1Weapons.ContainsKey(key.name))
            {
                player1Weapons.Add(key.name, 0);
            }
        }
        foreach (Weapon_CS key in powerUpData.weapons[2].weapon)
        {
            if (key != null && !player1Weapons.ContainsKey(key.name))
            {
                player1Weapons.Add(key.name, 0);
            }
        }
        // The base gun is added on its own, so its name is a key even if the weapon lists do not
        // contain it.
        if (!player1Weapons.ContainsKey(powerUpData.baseGun.name))
        {
            player1Weapons.Add(powerUpData.baseGun.name, 0);
        }

        //player 2
        if (player2Powerups == null)
        {
            player2Powerups = new Dictionary<string, int>();
            player2Weapons = new Dictionary<string, int>();
        }

        foreach (Item_CS key in powerUpData.powerups[0].powerup)
        {
            if (key != null && !player2Powerups.ContainsKey(key.name))
            {
                player2Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.powerups[1].powerup)
        {
            if (key != null && !player2Powerups.ContainsKey(key.name))
            {
                player2Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.powerups[2].powerup)
        {
            if (key != null && !player2Powerups.ContainsKey(key.name))
            {
                player2Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.helpers[0].powerup)
        {
            if (key != null && !player2Powerups.ContainsKey(key.name))
            {
                player2Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.helpers[1].powerup)
        {
            if (key != null && !player2Powerups.ContainsKey(key.name))
            {
                player2Powerups.Add(key.name, 0);
            }
        }
        foreach (Item_CS key in powerUpData.helpers[2].powerup)
        {
            if (key != null && !player2Powerups.ContainsKey(key.name))
            {
                player2Powerups.Add(key.name, 0);
            }
        }
        foreach (Weapon_CS key in powerUpData.weapons[0].weapon)
        {
            if (key != null && !player2Weapons.ContainsKey(key.name))
            {
                player2Weapons.Add(key.name, 0);
            }
        }
        foreach (Weapon_CS key in powerUpData.weapons[1].weapon)
        {
            if (key != null && !player2Weapons.ContainsKey(key.name))
            {
                player2Weapons.Add(key.name, 0);
            }
        }
        foreach (Weapon_CS key in powerUpData.weapons[2].weapon)
        {
            if (key != null && !player2Weapons.ContainsKey(key.name))
            {
                player2Weapons.Add(key.name, 0);
            }
        }
        if (!player2Weapons.ContainsKey(powerUpData.baseGun.name))
        {
            player2Weapons.Add(powerUpData.baseGun.name, 0);
        }

        // Creazione liste powerups / weapons
        foreach (PowerUp powerups in powerUpData.powerups)
        {
            foreach (Item_CS powerup in powerups.powerup)
            {
                if (powerup != null && !_allPowerups.ContainsKey(powerup.name))
                    _allPowerups.Add(powerup.name, powerup);
            }
        }
        foreach (PowerUp helpers in powerUpData.helpers)
        {
            foreach (Item_CS powerup in helpers.powerup)
            {
                if (powerup != null && !_allPowerups.ContainsKey(powerup.name))
                    _allPowerups.Add(powerup.name, powerup);
            }
        }
        foreach (Weapons weaponList in powerUpData.weapons)
        {
            foreach (Weapon_CS weapon in weaponList.weapon)
            {
                if (weapon != null && !_allWeapons.ContainsKey(weapon.name))
                    _allWeapons.Add(weapon.name, weapon);
            }
        }
        if (!_allWeapons.ContainsKey(powerUpData.baseGun.name))
            _allWeapons.Add(powerUpData.baseGun.name, powerUpData.baseGun);
    }
    void Update()
    {
        // Searches the scene every frame until a spawner is found, and again after the one held
        // has been destroyed.
        if (spawner == null)
        {
            spawner = FindObjectOfType<PowerupSpawner_CS>();
        }
    }

    /// <summary>
    /// Counts the item for the picking player, so its name must be registered. Then every boss
    /// collectible gets setCantCollect with that player's index, and the level-end rule below is
    /// checked.
    /// </summary>
    public void addItem(Item_CS it, int playerIdx)
    {
        switch (playerIdx)
        {
            case 0:
                player1Powerups[it.name]++;
                break;
            case 1:
                if (player2Powerups != null)
                {
                    player2Powerups[it.name]++;
                }
                break;
        }
        spawnedAmount--;
        for (int i = 0; i < bossItems.Count; i++)
        {
            if (bossItems[i] != null)
            {
                bossItems[i].setCantCollect(playerIdx);
            }
        }
        var aliveCount = 0;
        if (LevelManager_CS.Instance.GetPlayer(0).IsAlive()) aliveCount +=1;
        if (LevelManager_CS.Instance.GetPlayer(1).IsAlive()) aliveCount += 1;
        // Taken count reaches living players. With 3 boss items and two players alive, the first
        // pickup leaves 2 <= 3-2 false and the second leaves 1 <= 1 true. With one player alive,
        // the first pickup leaves 2 <= 2 and ends the level. On end, all remaining collectibles
        // are destroyed and the counters reset.
        if (spawnedAmount <= bossItems.Count - aliveCount)
        {
            for (int i = 0; i < bossItems.Count; i++)
            {
                if (bossItems[i] != null)
                {
                    Destroy(bossItems[i].gameObject);
                }
            }
            bossItems.Clear();
            spawnedAmount = 0;
            LevelManager_CS.Instance.LevelEnd();
        }
        else
        {
            Debug.Log($"livello non finito. playernumber = {aliveCount}, spawnedamount = {spawnedAmount}, bossitem.count = {bossItems.Count}");
        }
    }

    /// <summary>
    /// The old weapon's count is set to zero rather than decremented, and the new one is raised, so
    /// a player's weapon table marks what is held now. newWeapon's name must already be a key. The
    /// loop only logs held weapons.
    /// </summary>
    public void sobstituteWeapon(Weapon_CS oldWeapon, Weapon_CS newWeapon, int playerIdx)
    {
        switch (playerIdx)
        {
            case 0:
                if (oldWeapon != null && player1Weapons.ContainsKey(oldWeapon.name))
                    player1Weapons[oldWeapon.name] = 0;
                player1Weapons[newWeapon.name]++;
                foreach(KeyValuePair<string, int> pair in player1Weapons)
                {
                    if (pair.Value > 0) Debug.Log("weapon in dictionary = " + pair.Key);
                }
                break;
            case 1:
                if (player2Weapons != null)
                {
                    if (oldWeapon != null && player2Weapons.ContainsKey(oldWeapon.name))
                        player2Weapons[oldWeapon.name] = 0;
                    player2Weapons[newWeapon.name]++;
                    foreach (KeyValuePair<string, int> pair in player2Weapons)
                    {
                        if (pair.Value > 0) Debug.Log("weapon in dictionary = " + pair.Key);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// True if either player holds the item. The per-player overload checks one index, and any
    /// index other than 0 or 1 gives false. The weapon versions below follow the same rule.
    /// </summary>
    public bool itemAlreadyPicked(Item_CS it)
    {
        bool alreadyPick = false;   
        alreadyPick = alreadyPick || player1Powerups[it.name] != 0;

        if(player2Powerups != null)
        {
            alreadyPick = alreadyPick || player2Powerups[it.name] != 0;
        }

        return alreadyPick;
    }
    public bool itemAlreadyPicked(Item_CS it, int playerIdx)
    {
        bool alreadyPick = false;
        switch (playerIdx)
        {
            case 0:
                alreadyPick = alreadyPick || player1Powerups[it.name] != 0;
                break;
            case 1:
                if (player2Powerups != null)
                {
                    alreadyPick = alreadyPick || player2Powerups[it.name] != 0;
                }
                break;
        }

        return alreadyPick;
    }

    public bool weaponAlreadyPicked(Weapon_CS wp)
    {
        bool alreadyPick = false;
        alreadyPick = alreadyPick || player1Weapons[wp.name] != 0;
        if(player2Weapons != null)
        {
            alreadyPick = alreadyPick || player2Weapons[wp.name] != 0;
        }

        return alreadyPick;
    }
    public bool weaponAlreadyPicked(Weapon_CS wp, int playerIdx)
    {
        bool alreadyPick = false;
        switch (playerIdx)
        {
            case 0:
                alreadyPick = alreadyPick || player1Weapons[wp.name] != 0;
                break;
            case 1:
                if (player2Weapons != null)
                {
                    alreadyPick = alreadyPick || player2Weapons[wp.name] != 0;
                }
                break;
        }

        return alreadyPick;
    }

    /// <summary>
    /// Each non-null collectible raises the count that addItem lowers. A null one is only logged
    /// and does not count.
    /// </summary>
    public void itemSpawned(CollectiblePowerUp_CS it)
    {
        if (it != null)
        {
            spawnedAmount++;
            bossItems.Add(it);
        }

        else
        {
            Debug.LogError("mi è stato passato un collectiblepowerup null");
        }
    }

    /// <summary>
    /// Keeps the passed array itself and moves each item under this manager's transform. Any idx
    /// other than 0 fills the second slot.
    /// </summary>
    public void StoreItems(Item_CS[] equip, int idx)
    {
        if (idx == 0)
        {
            storedItems1 = equip;
        }
        else
        {
            storedItems2 = equip;
        }
        
        foreach(Item_CS it in equip)
        {
            it.transform.parent = transform;
            Debug.Log(it.GetName() + "stored correctly");
        }
    }

    /// <summary>
    /// Clear removes the keys rather than zeroing them. Init must run again before addItem,
    /// sobstituteWeapon or the AlreadyPicked checks, or their indexers throw.
    /// </summary>
    public void ResetItems()
    {
        player1Weapons.Clear();
        player2Weapons.Clear();

        player1Powerups.Clear();
        player2Powerups.Clear();

        bossItems.Clear();
        spawnedAmount = 0;


        if (storedItems1 != null)
        {
            foreach (Item_CS it in storedItems1)
            {
                Destroy(it.gameObject);
            }
            storedItems1 = null;
        }

        if (storedItems2 != null)
        {
            foreach (Item_CS it in storedItems2)
            {
                Destroy(it.gameObject);
            }
            storedItems2 = null;
        }
    }

    /// <summary>
    /// Moves each stored item onto its player, resets it and adds it. The stored arrays are not
    /// cleared, so a second call reuses the same objects.
    /// </summary>
    public void ReassignItems()
    {
        if (storedItems1 != null)
        {
            foreach (Item_CS it in storedItems1)
            {
                it.transform.position = LevelManager_CS.Instance.GetPlayer(0).transform.position;
                it.transform.parent = LevelManager_CS.Instance.GetPlayer(0).transform;
                it.ResetItem();
                LevelManager_CS.Instance.GetPlayer(0).AddItem(it);
                Debug.Log(it.GetName() + " assegnato con successo al player 1");
            }
        }
        
        // Every weapon with a count of at least one is rebuilt from the prefab table, not from a
        // stored instance.
        foreach(KeyValuePair<string, int> pair in player1Weapons)
        {
            if(pair.Value >= 1)
            {
                Weapon_CS weapon = Instantiate(_allWeapons[pair.Key], LevelManager_CS.Instance.GetPlayer(0).transform);
                // Unity appends "(Clone)" to instantiated names. Stripping it keeps the name equal
                // to the dictionary keys that later lookups use.
                weapon.name = weapon.name.Replace("(Clone)", string.Empty);
                LevelManager_CS.Instance.GetPlayer(0).ReCollectingWeapon(weapon);
                LevelManager_CS.Instance.GetPlayer(0).SwitschWeapons();
                Debug.Log(weapon.GetName() + " assegnato con successo al player 1");
            }
        }


        if (storedItems2 != null)
        {
            foreach (Item_CS it in storedItems2)
            {
                it.transform.position = LevelManager_CS.Instance.GetPlayer(1).transform.position;
                it.transform.parent = LevelManager_CS.Instance.GetPlayer(1).transform;
                it.ResetItem();
                LevelManager_CS.Instance.GetPlayer(1).AddItem(it);
                Debug.Log(it.GetName() + " assegnato con successo al player 2");
            }
        }

        if(player2Weapons != null)
        {
            foreach (KeyValuePair<string, int> pair in player2Weapons)
            {
                if (pair.Value >= 1)
                {
                    Weapon_CS weapon = Instantiate(_allWeapons[pair.Key], LevelManager_CS.Instance.GetPlayer(1).transform);
                    weapon.name = weapon.name.Replace("(Clone)", string.Empty);
                    LevelManager_CS.Instance.GetPlayer(1).ReCollectingWeapon(weapon);
                    LevelManager_CS.Instance.GetPlayer(1).SwitschWeapons();
                    Debug.Log(weapon.GetName() + " assegnato con successo al player 2");
                }
            }
        }


    }

    /// <summary>
    /// Called on each scene load through the sceneLoaded subscription made in Start.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Init();
    }


    /// <summary>
    /// Looks the prefab up by the weapon's name, so the collectible gets the prefab, not the passed
    /// instance. This relies on clones having had "(Clone)" removed from their names.
    /// </summary>
    public void DepositWeaponInCollectible(Weapon_CS weapon, CollectiblePowerUp_CS collectible)
    {
        collectible.SetWeapon(_allWeapons[weapon.name]);
    }
}
