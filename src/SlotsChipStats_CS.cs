/*
 * Fills the slot stats panel for one chip slot. A locked slot shows a purchase or not-enough-money
 * message in place of the stat container, an equipped unlocked slot shows its chip through the
 * base stats display, and an empty unlocked slot hides the stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotsChipStats_CS : ChipStats_CS
{
    [SerializeField]
    GameObject _altDescription;
    [SerializeField]
    Color _okColor;

    public void ShowChipStats(ChipSlot_CS slot)
    {
        if (!slot.isUnlocked())
        {
            Text description = _altDescription.GetComponent<Text>();
            // The slot's CanBuy flag picks the OK color and purchase text, otherwise red text says
            // money is short.
            if (slot.CanBuy)
            {
                description.color = _okColor;
                description.text = "Purchase an extra slot to equip more chips";
            }
            else
            {
                description.color = Color.red;
                description.text = "Not enough money to purchase an extra slot";
            }
            _canvasGroup.ActivateCanvas(1);
            _altDescription.SetActive(true);
            _container.SetActive(false);
        }
        else if (slot.isUnlocked() && slot.isEquipped())
        {
            _altDescription.SetActive(false);
            _container.SetActive(true);
            UIChip_CS chip = slot.GetChip();
            ShowChipStats(chip);
        }
        else
        {
            HideStats();
        }
    }
}
