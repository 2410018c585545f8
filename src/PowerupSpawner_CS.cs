/*
 * Spawns pickups at a given position: random one-off collectibles, weapon pickups, and rounds of
 * bonus-item or helper powerups that DOTween slides outward onto a circle of radius 3. Start
 * fetches the data tables and the powerup manager, so no spawn method works before Start has run.
 * Each spawn rolls 0–99 to choose a tier order, then PickWeapon or PickItem walks those tiers and
 * asks the manager what was already picked, so repeats are avoided until whole tiers run out. The
 * Test methods make the same choice without instantiating anything and only log the result.
 */
using UnityEngine;
using DG.Tweening;

public class PowerupSpawner_CS : MonoBehaviour
{
    public CollectiblePowerUp_CS pref;
    public Transform targetParent;
    PowerupData_CS data;
    PowerupManager_CS manager;

    // Rarity tiers to walk through, in order, when the rolled tier has nothing left to give
    static readonly int[] TopFirst = { 2, 1, 0 };
    /// <summary>
    /// Each entry is a rarity tier index into data.weapons, data.powerups or data.helpers, so each
    /// of those tables needs at least three tiers.
    /// </summary>
    static readonly int[] MiddleFirst = { 1, 0, 2 };
    static readonly int[] LowFirst = { 0, 1, 2 };

	// Use this for initialization
	void Start ()
    {
        data = GameManager_cs.Instance.dataManager.powerupData;
        manager = GameManager_cs.Instance.powerupManager;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKeyDown(KeyCode.P))
        {
            // Pressing P runs 10000 weapon choices in a single frame and logs each one, without
            // instantiating any pickups.
            for (int i = 0; i < 10000; i++)
            {
                SpawnWeaponTest();
            }
        }
	}

    public void SpawnCollectible(Vector3 pos)
    {
        CollectibleOnce_CS colRef;
        // The int overload of Random.Range excludes its maximum, so every collectible can be
        // chosen; an empty array makes the lookup throw.
        int index = Random.Range(0, data.collectibles.Length);
        colRef = Instantiate(data.collectibles[index], targetParent);
        colRef.transform.position = pos;
    }

    public void SpawnWeapon(Vector3 pos)
    {
        #region extra weapons for 2 player
        int amount = 1;

        // A second weapon is added only when both players are alive.
        if (LevelManager_CS.Instance.GetPlayer(0).IsAlive() && LevelManager_CS.Instance.GetPlayer(1).IsAlive())
            amount = 2;
        #endregion

        for (int i = 0; i < amount; i++)
        {
            #region check
            // The roll is 0–99: 82–99 (18%) prefers the top tier, 52–81 (30%) the middle tier and
            // 0–51 (52%) the lowest; the other tiers serve only as fallbacks.
            int rarityRoll = Random.Range(0, 100);

            CollectiblePowerUp_CS powerUp = Instantiate(pref, targetParent);

            Weapon_CS weapon;
            #endregion

            #region choosing weapon
            if (rarityRoll >= 82)
                weapon = PickWeapon(TopFirst);
            else if (rarityRoll >= 52)
                weapon = PickWeapon(MiddleFirst);
            else
                weapon = PickWeapon(LowFirst);
            #endregion

            powerUp.SetWeapon(weapon);

            powerUp.transform.position = pos;

            // Pickups spread evenly on a circle of radius 3 around pos: with two, i = 0 gives
            // theta 0 and ends at pos + (3, 0, 0), and i = 1 gives theta pi and ends at pos + (-3,
            // 0, 0).
            float theta = 2 * Mathf.PI / amount * i;
            Vector3 end = pos + new Vector3(3 * Mathf.Cos(theta), 3 * Mathf.Sin(theta), 0);
            powerUp.transform.DOMove(end, 2f).SetEase(Ease.OutQuad);
        }
    }

    public void SpawnPowerup(Vector3 position)
    {
        #region extra spawns for 2 player
        // Two items are offered by default, plus one for each living player whose GetExtraChoice
        // is true, so a round holds two to four.
        int amount = 2;

        if (LevelManager_CS.Instance.GetPlayer(0).IsAlive() && LevelManager_CS.Instance.GetPlayer(0).GetExtraChoice())
            amount++;

        if (LevelManager_CS.Instance.GetPlayer(1).IsAlive() && LevelManager_CS.Instance.GetPlayer(1).GetExtraChoice())
            amount++;
        #endregion

        // These hold the names of the first two items of the round, and later picks skip them so
        // the offers differ; the second pick checks only the first.
        string lastItem = string.Empty;
        string lastItem2 = string.Empty;

        bool chest;
        for (int i = 0; i < amount; i++)
        {
            #region checks
            int rarityRoll = Random.Range(0, 100);

            CollectiblePowerUp_CS powerUp = Instantiate(pref, targetParent);

            int roll = Random.Range(0, 100);
            // 40% of spawns (roll 60–99) become helper chests and the rest bonus items; bonus
            // items split 10%/35%/55% over the tier orders, helpers 14%/26%/60%.
            chest = (roll >= 60);

            Item_CS item;
            #endregion

            if (!chest)
            {
                #region bonus items
                if (rarityRoll >= 90)
                    item = PickItem(t => data.powerups[t].powerup, TopFirst, lastItem, lastItem2, true);
                else if (rarityRoll >= 55)
                    item = PickItem(t => data.powerups[t].powerup, MiddleFirst, lastItem, lastItem2, true);
                else
                    item = PickItem(t => data.powerups[t].powerup, LowFirst, lastItem, lastItem2, true);
                #endregion
            }
            else
            {
                #region helpers
                if (rarityRoll >= 86)
                    item = PickItem(t => data.helpers[t].powerup, TopFirst, lastItem, lastItem2, true);
                else if (rarityRoll >= 60)
                    item = PickItem(t => data.helpers[t].powerup, MiddleFirst, lastItem, lastItem2, true);
                else
                    item = PickItem(t => data.helpers[t].powerup, LowFirst, lastItem, lastItem2, true);
                #endregion
            }

            // Only the first two picks are remembered, so with four items the fourth is not
            // checked against the third.
            if (i == 0)
                lastItem = item.name;
            if (i == 1)
                lastItem2 = item.name;

            powerUp.SetItem(item, chest);

            manager.itemSpawned(powerUp);

            powerUp.transform.position = position;

            float theta = 2 * Mathf.PI / amount * i;
            // The end point is built from Vector3.zero rather than position, so the items slide
            // from position to a radius-3 circle around the world origin.
            Vector3 end = Vector3.zero + new Vector3(3 * Mathf.Cos(theta), 3 * Mathf.Sin(theta), 0);
            Debug.Log(item.name + " spawned");
            powerUp.transform.DOMove(end, 1.8f).SetEase(Ease.OutQuad);
        }
    }

    public void SpawnWeaponTest()
    {
        #region extra weapons for 2 player
        int amount = 1;

        if (LevelManager_CS.Instance.GetPlayer(0).IsAlive() && LevelManager_CS.Instance.GetPlayer(1).IsAlive())
            amount = 2;
        #endregion

        for (int i = 0; i < amount; i++)
        {
            #region check
            int rarityRoll = Random.Range(0, 100);

            Weapon_CS weapon;
            #endregion
            #region choosing weapon
            if (rarityRoll >= 82)
                weapon = PickWeapon(TopFirst);
            else if (rarityRoll >= 52)
                weapon = PickWeapon(MiddleFirst);
            else
                weapon = PickWeapon(LowFirst);
            #endregion

            Debug.Log(weapon.GetName() + " spawned");
        }
    }

    public void SpawnPowerupTest()
    {
        // Draws a single item with only an empty name to avoid and no step logging.
        int amount = 1;

        string lastItem = string.Empty;
        bool chest;
        for (int i = 0; i < amount; i++)
        {
            #region checks
            int rarityRoll = Random.Range(0, 100);

            int roll = Random.Range(0, 100);
            chest = (roll >= 60);

            Item_CS item;
            #endregion
            if (!chest)
            {
                #region bonus items
                if (rarityRoll >= 90)
                    item = PickItem(t => data.powerups[t].powerup, TopFirst, lastItem, null, false);
                else if (rarityRoll >= 55)
                    item = PickItem(t => data.powerups[t].powerup, MiddleFirst, lastItem, null, false);
                else
                    item = PickItem(t => data.powerups[t].powerup, LowFirst, lastItem, null, false);
                #endregion
            }
            else
            {
                #region helpers
                if (rarityRoll >= 86)
                    item = PickItem(t => data.helpers[t].powerup, TopFirst, lastItem, null, false);
                else if (rarityRoll >= 60)
                    item = PickItem(t => data.helpers[t].powerup, MiddleFirst, lastItem, null, false, "dafuq");
                else
                    item = PickItem(t => data.helpers[t].powerup, LowFirst, lastItem, null, false);
                #endregion
            }

            if (i == 0)
                lastItem = item.name;

            Debug.Log(item.name + " spawned");
        }
    }

    // Starts at a random weapon of the first tier in the order and steps forward until one
    // that was not picked yet is found; a fully picked tier moves on to the next tier.
    Weapon_CS PickWeapon(int[] order)
    {
        int step = 0;
        int rarity = order[step];
        // The starting index is drawn in the first tier only and is carried into later tiers.
        int index = Random.Range(0, data.weapons[rarity].weapon.Length);
        int start = index;
        bool found = false;

        // The index is kept when moving to the next tier, wrapped to that tier's length, and the
        // lap there starts from it.
        while (!found)
        {
            found = true;
            rarity = order[step];
            // A picked weapon moves the index forward cyclically; coming back to start means every
            // weapon in this tier was picked.
            if (manager.weaponAlreadyPicked(data.weapons[rarity].weapon[index]))
            {
                found = false;
                index++;
                if (index >= data.weapons[rarity].weapon.Length)
                    index = 0;
                if (index == start)
                {
                    step++;
                    // When every tier is used up, the loop ends and the weapon at the current
                    // index of the last tier is returned, even though it was already picked.
                    if (step == order.Length)
                        found = true;
                    else
                        start = index %= data.weapons[order[step]].weapon.Length;
                }
            }
        }

        return data.weapons[rarity].weapon[index];
    }

    // Same walk as for weapons; items that can be taken more than once are only skipped
    // when they match one of the items already offered in this round.
    Item_CS PickItem(System.Func<int, Item_CS[]> tier, int[] order, string lastItem, string lastItem2, bool logSteps, string retryLog = null)
    {
        int step = 0;
        int rarity = order[step];
        int index = Random.Range(0, tier(rarity).Length);
        int start = index;
        bool found = false;

        Item_CS candidate = tier(rarity)[index];
        // A repeatable item whose name differs from both remembered names is returned without
        // asking the manager; anything else enters the walk, where a single-use item passes if the
        // manager has not recorded it as picked.
        if (!candidate.canBeMultiple || candidate.name == lastItem || candidate.name == lastItem2)
        {
            if (retryLog != null)
                Debug.Log(retryLog);

            while (!found)
            {
                found = true;
                rarity = order[step];
                candidate = tier(rarity)[index];
                // Example: with lastItem "A", a repeatable "A" is skipped, a repeatable "B" is
                // accepted even if picked before, and a single-use "C" is accepted only if it was
                // not picked yet.
                if ((manager.itemAlreadyPicked(candidate) && !candidate.canBeMultiple) || candidate.name == lastItem || candidate.name == lastItem2)
                {
                    found = false;
                    index++;
                    if (index >= tier(rarity).Length)
                        index = 0;
                    if (index == start)
                    {
                        step++;
                        // When all tiers are exhausted, the item at the current index of the last
                        // tier is returned, even if it was picked or matches a remembered name.
                        if (step == order.Length)
                            found = true;
                        else
                            start = index %= tier(order[step]).Length;
                    }
                }

                // When logSteps is set, each step of the walk is logged, the final one included;
                // SpawnPowerup sets it and SpawnPowerupTest does not.
                if (logSteps)
                    Debug.Log("obj = " + tier(rarity)[index].name + ", multiple = " + tier(rarity)[index].canBeMultiple + " rarity = " + rarity + ", found = " + found);
            }
        }

        return tier(rarity)[index];
    }
}
