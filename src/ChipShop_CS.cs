/*
 * This code builds the two chip offers shown in the shop. When the player-died flag is set, it
 * rolls new offers: a type taken from a shuffled list of 1..6, two specialization stats, a power
 * budget drawn from the player's power plus dice noise and lowered until affordable, and then
 * per-stat levels shared out to match that power. Each offer is saved through dataManager, and the
 * flag is cleared so later loads rebuild the same offers from saved data. Buying hands the chip to
 * SlotsManager_CS, and the shop counts as equipping until the equip is confirmed or cancelled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChipShop_CS : MonoBehaviour
{
    [SerializeField] private ChipStats_CS _stats;

    public GameObject chipPref;
    private UIChip_CS[] chips;
    public Transform[] spawnpoints;
    private float averageExpectedPower;
    private bool equipping;
    private UIChip_CS toBuyChip;
    public Text moneyText;
    public SlotsManager_CS slots;
    private float basePrice = 1000;
    private float multiplyerPerPowerLv = 1.35f;
    private float extraPerLevel = 800;

    private int prevChipType = -1;
    [SerializeField] private int diceNumbers = 12;

    private void Awake()
    {
        chips = new UIChip_CS[2];
        if (GameManager_cs.Instance.dataManager.GetPlayerDied())
        { 
            //generate stuff
            int playerPower = GameManager_cs.Instance.dataManager.getPlayerPower();
            // playerPower / 4 is integer division. For a player power of 14: 14/4 gives 3, 14/3.5
            // gives 4, (15-4)/15 ≈ 0.733, and times 3 that is 2.2, for an average of 5.2.
            averageExpectedPower = (playerPower / 4) + (3 * ((15 - (playerPower / 3.5f)) / 15));

            float power = averageExpectedPower;
            int[] indices = new int[6];
            for (int i = 0; i < 6; i++)
            { 
                // The candidate chip types are 1..6. Offer i takes indices[i] after the shuffle.
                indices[i] = (i + 1);
            }
            indices.Shuffle(0);
            for (int i = 0; i < 2; ++i)
            {
                chips[i] = Instantiate(chipPref, spawnpoints[i]).GetComponent<UIChip_CS>();
                chips[i].transform.localPosition = Vector2.zero;
                int type = indices[i];
                int[] specialization = new int[2];
                int[] levels = new int[5];
                if (i < 3)
                {
                    // The first specialization is 1 or 3, picked with even odds.
                    int roll = UnityEngine.Random.Range(0, 2);
                    if (roll == 0)
                    {
                        specialization[0] = 1;
                    }
                    else
                    {
                        specialization[0] = 3;
                    }
                }
                else
                {
                    int roll = UnityEngine.Random.Range(0, 2);
                    if (roll == 0)
                    {
                        specialization[0] = 2;
                    }
                    else
                    {
                        specialization[0] = 4;
                    }
                }
                // The second specialization is drawn from 1..4. If it matches the first, it is
                // bumped to the next value, wrapping 5 back to 1, so the two always differ; for
                // example, a first of 3 and a roll of 3 gives 4.
                specialization[1] = UnityEngine.Random.Range(1, 5);
                if (specialization[1] == specialization[0])
                {
                    specialization[1]++;
                    if (specialization[1] >= 5)
                    {
                        specialization[1] = 1;
                    }
                }

                power = averageExpectedPower;
                // Twelve uniform draws in [-2, 2] are summed. The noise can reach ±24 but clusters
                // near 0, with a standard deviation of about 4.
                for (int j = 0; j < diceNumbers; ++j)
                {
                    power += UnityEngine.Random.Range(-2f, 2f);
                }
                power = Mathf.Round(power);

                // The price is 1000·1.35^(power−3) + 800·(power−3). Power 3 costs 1000, power 4
                // costs 1350+800 = 2150, and power 6 costs 2460.375+2400, which rounds to 4860.
                int price = (int)Mathf.Round(basePrice * Mathf.Pow(multiplyerPerPowerLv,(power - 3)) + extraPerLevel * (power - 3));

                int money = GameManager_cs.Instance.dataManager.GetMoney();

                // Power drops one step at a time until the price fits the player's money or power
                // reaches 3. At power 3 the price can still be above the money held.
                while (price > money && power > 3)
                {
                    power--;
                    price = (int)Mathf.Round(basePrice * Mathf.Pow(multiplyerPerPowerLv, (power - 3)) + extraPerLevel * (power - 3));
                }

                if (power < 3)
                {
                    power = 3;
                }

                // Power is bounded to 3..15 before the levels are shared out.
                if (power > 15)
                {
                    power = 15;
                }


                // roll2 rotates the starting index, so the stats are visited in a random cyclic
                // order. Only stat 0 and the two specialization stats get levels; the other two
                // stay 0.
                int roll2 = UnityEngine.Random.Range(0, 5);

                for (int j = 0; j < 5; ++j)
                {
                    int idx = j + roll2;
                    idx = idx % 5;

                    if (idx == 0 || idx == specialization[0] || idx == specialization[1])
                    {
                        // Each active stat first gets a random level from 1 to 5, which the two
                        // loops below then adjust.
                        levels[idx] = UnityEngine.Random.Range(1, 6);

                        int cur = 0;
                        int active = 0;
                        for (int z = 0; z < 5; ++z)
                        {
                            cur += levels[z];
                            if (levels[z] != 0)
                            {
                                active++;
                            }
                        }

                        // The level is lowered while the power left over is less than the number
                        // of active stats still to fill, so each later stat can still get at least
                        // 1. For power 5 with a first roll of 4: 5−4=1 < 2, so the level drops to
                        // 3, and then 2 < 2 stops the loop.
                        while ((int)power - cur < 3 - active)
                        {
                            levels[idx]--;

                            cur = 0;
                            active = 0;
                            for (int z = 0; z < 5; ++z)
                            {
                                cur += levels[z];
                                if(levels[z] != 0)
                                {
                                    active++;
                                }
                            }
                        }

                        // The level is raised while the power left over exceeds what the remaining
                        // stats could hold at 5 each. For power 15 with a first roll of 2, the
                        // level climbs to 5, where 10 > 10 fails. On the third active stat,
                        // 3−active is 0, so together the two loops make the levels sum exactly to
                        // power.
                        while (power - cur > (3 - active)*5)
                        {
                            levels[idx]++;

                            cur = 0;
                            active = 0;
                            for (int z = 0; z < 5; ++z)
                            {
                                cur += levels[z];
                                if (levels[z] != 0)
                                {
                                    active++;
                                }
                            }
                        }
                    }
                }

                chips[i].setShop(this);
                // Shop chips pass true as the last setChip argument, while slot chips pass false.
                chips[i].setChip(type, levels[0], levels[1], levels[2], levels[3], levels[4], true);

                // The offer is saved per index so that the else branch below rebuilds identical
                // offers on later loads.
                GameManager_cs.Instance.dataManager.SetChipShopTypeForIdx(i, type);

                GameManager_cs.Instance.dataManager.SetChipShopLevelForIdx(i, levels[0]);
                GameManager_cs.Instance.dataManager.SetChipShopHpLevelForIdx(i, levels[1]);
                GameManager_cs.Instance.dataManager.SetChipShopAttLevelForIdx(i, levels[2]);
                GameManager_cs.Instance.dataManager.SetChipShopSpLevelForIdx(i, levels[3]);
                GameManager_cs.Instance.dataManager.SetChipShopAsLevelForIdx(i, levels[4]);

                // Clearing the flag keeps these offers until SlotsManager_CS.EquipConfirmed sets
                // it true again after a purchase.
                GameManager_cs.Instance.dataManager.SetPlayerDied(false);
            }
        }
        else
        {
            for (int i = 0; i < 2; ++i)
            {
                int type = GameManager_cs.Instance.dataManager.GetChipShopTypeForIdx(i);
                int[] levels = new int[5] {
                    GameManager_cs.Instance.dataManager.GetChipShopLevelForIdx(i),
                    GameManager_cs.Instance.dataManager.GetChipShopHpLevelForIdx(i),
                    GameManager_cs.Instance.dataManager.GetChipShopAttLevelForIdx(i),
                    GameManager_cs.Instance.dataManager.GetChipShopSpLevelForIdx(i),
                    GameManager_cs.Instance.dataManager.GetChipShopAsLevelForIdx(i),
                };
                chips[i] = Instantiate(chipPref, spawnpoints[i]).GetComponent<UIChip_CS>();
                chips[i].transform.localPosition = Vector2.zero;
                chips[i].setShop(this);
                chips[i].setChip(type, levels[0], levels[1], levels[2], levels[3], levels[4], true);
            }
           
        }
        moneyText.text = GameManager_cs.Instance.dataManager.GetMoney() + "";
    }

    /// <summary>
    /// The chosen chip is handed to SlotsManager_CS as the pending equip. equipping stays true
    /// until equipped, EquipConfirmed or EquipCancelled is called.
    /// </summary>
    public void chipBought(UIChip_CS c)
    {
        equipping = true;
        toBuyChip = c;
        slots.setToEquip(c);
    }

    public void equipped()
    {
        equipping = false;
    }

    public bool isEquipping()
    {
        return equipping;
    }

    public void EquipConfirmed()
    {
        equipped();
    }

    /// <summary>
    /// SlotsManager_CS.EquipBlocked calls this after it has dropped the pending chip.
    /// </summary>
    public void EquipCancelled()
    {
        equipping = false;
    }

    public void ShowChipStat(UIChip_CS chip)
    {
        _stats.ShowChipStats(chip);
    }

    public void HideChipStats()
    {
        _stats.HideStats();
    }
}
