/*
 * Shows one chip as a UI card and prices it. `setChip` stores the chip's type, level and stat
 * points, adds them into a power total and derives from that both the price and the "Lv." label.
 * It then fills the title and description for the type and updates the optional texts and layout.
 * The getters hand the stored values back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIChip_CS : MonoBehaviour
{
    public Sprite[] spriteType;
    public Image preview;
    public Button buyButton;
    private int type;
    private int level;
    private int healt;
    private int attack;
    private int speed;
    private int attackSpeed;
    private bool isShop;
    [HideInInspector]
    public string levelText;
    [HideInInspector]
    public string priceText;
    [HideInInspector]
    public string titleText;
    [HideInInspector]
    public string descriptionText;
    [SerializeField]
    private Text _price;
    [SerializeField]
    private Text _name;

    //prezzo base 1.000 + 35% per livello + 800 per livello

    private int power;
    /// <summary>
    /// Price rises exponentially by 1.35 per power step plus 800 per step, starting from 1000 at
    /// power 3.
    /// </summary>
    private int price;

    private ChipShop_CS shop;

    private float basePrice = 1000f; //1000
    private float multiplyerPerPowerLv = 1.35f;
    private float extraPerLevel = 800f;

    private HorizontalLayoutGroup _hLayout;

    #region API

    public void setShop(ChipShop_CS sh)
    {
        shop = sh;
    }

    public void setChip(int tp, int lv, int hp, int att, int sp, int aS, bool sh)
    {
        _hLayout = GetComponentInChildren<HorizontalLayoutGroup>();

        type = tp;
        level = lv;
        // power restarts from this chip's level, so a second setChip on the same instance does not
        // add to the old total.
        power = lv;

        healt = hp;
        power += hp;
        attack = att;
        power += att;
        speed = sp;
        power += sp;
        attackSpeed = aS;
        power += aS;

        isShop = sh;

        // Types are 1-based, so type 1 uses sprite 0; the type must lie between 1 and the sprite
        // count.
        preview.sprite = spriteType[type - 1];

        // Example: power 4 gives 1000 × 1.35 + 800 × 1 = 2150. Power 3 gives 1000.
        price = (int)Mathf.Round((basePrice * Mathf.Pow(multiplyerPerPowerLv, (power - 3)) + extraPerLevel * (power - 3)));
        // Power 3 shows "Lv. 1", and each extra point adds one.
        levelText = "Lv. " + (power - 2);

        if (isShop)
        {
            // Outside the shop, `priceText` keeps whatever value it already had.
            priceText = string.Empty + price;
        }

        // The percentages match `Chip_CS`: repair 2 × level, shield 3 × level, dodge, triple shot
        // and missile 1 × level, and rear 2 × level. A type outside 1–6 leaves the title and
        // description unchanged.
        switch (type)
        {
            case 1:
                titleText = "Repair Chip";
                descriptionText = "Automatically heals " + (2 * level) + "% health per minute";
                break;
            case 2:
                titleText = "Shield Chip";
                descriptionText = "Start each level with a shield equal to " + (3 * level) + "% of your health";
                break;
            case 3:
                titleText = "Dodge Chip";
                descriptionText = "+" + level + "% chance to avoid damage from bullets";
                break;
            case 4:
                titleText = "Triple Shot Chip";
                descriptionText = "Each shot has a " + level + "% chance to be a triple shot";
                break;
            case 5:
                titleText = "Missile Chip";
                descriptionText = "Each shot has a " + level + "% chance to shot an extra homing missile";
                break;
            case 6:
                titleText = "Rear Shot Chip";
                descriptionText = "Each shot has a " + (2 * level) + "% chance to shot backwards too";
                break;
        }


        if (_price != null)
        {
            // The price label is filled whenever it exists, whether or not this card is a shop
            // item.
            _price.text = price.ToString();
        }

        if (_name != null)
        {
            _name.text = titleText;
        }

        if (_hLayout != null)
        {
            // Forces an immediate layout pass so the row is sized for the new texts in this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_hLayout.GetComponent<RectTransform>());
        }
    }

    #endregion

    #region GETTERS

    public int getType()
    {
        return type;
    }

    public int getLevel()
    {
        return level;
    }

    public int getHealth()
    {
        return healt;
    }

    public int getAttack()
    {
        return attack;
    }

    public int getSpeed()
    {
        return speed;
    }

    public int getAttackSpeed()
    {
        return attackSpeed;
    }

    public int GetPrice()
    {
        return price;
    }

    #endregion
}
