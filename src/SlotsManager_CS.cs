/*
 * This code coordinates the chip slots with the shop's purchase flow. The shop passes the chip to
 * buy through setToEquip, and slot clicks record a target index through EquipClicked or
 * SlotClicked. EquipConfirmed copies the chip's type and levels into the recorded slot, sets the
 * player-died flag so ChipShop_CS rolls new offers on its next Awake, raises OnEquipChip and logs
 * the purchase. The confirm panel returns focus to the target slot when it is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SlotsManager_CS : MonoBehaviour
{
    public Action OnEquipChip;

    [SerializeField] private SlotsChipStats_CS _stats;

    [SerializeField] private CanvasGroup _confirmPanel;
    [SerializeField] private Button _confirmYesNOButton;

    public ChipSlot_CS[] slots;
    public ChipShop_CS shop;
    private UIChip_CS toEquip;
    private int idxToEquip;
    private int idxSlotToUnlock;
    
    public void setToEquip(UIChip_CS chip)
    {
        toEquip = chip;
    }

    public UIChip_CS GetChipToEquip()
        {
        return toEquip;
        }

    public void EquipClicked(int idx)
    {
        idxToEquip = idx;
    }

    public void SlotClicked(int idx)
    {
        idxSlotToUnlock = idx;
    }

    public void SlotConfirmed()
    {
        slots[idxSlotToUnlock].Unlock();
    }

    public void SlotCancelled()
    {

    }

	public void EquipConfirmed()
	{
        // setToEquip and EquipClicked must both have run first, since this reads toEquip and
        // idxToEquip.
        slots[idxToEquip].EquipChip(toEquip.getType(), toEquip.getLevel(), toEquip.getHealth(), toEquip.getAttack(), toEquip.getSpeed(), toEquip.getAttackSpeed());

        SoundManager_cs.Instance.Buy();
        // Setting the died flag makes ChipShop_CS generate fresh offers the next time it wakes.
        GameManager_cs.Instance.dataManager.SetPlayerDied(true);

        // OnEquipChip is null when nothing has subscribed to it.
        if(OnEquipChip != null)
        {
            OnEquipChip();
        }

        // The analytics value is the sum of the chip's five levels.
        CustomAnalytics_CS.Instance.LogScreenChipBuy(toEquip.getType(),toEquip.getLevel()+toEquip.getHealth()+toEquip.getAttack()+toEquip.getSpeed()+toEquip.getAttackSpeed());
    }

    public void EquipBlocked()
    {
        // Clearing toEquip drops the pending purchase, and the shop leaves equipping mode.
        toEquip = null;
        shop.EquipCancelled();
    }

    public void EquipChange()
    {
    }

    public void ShowConfiemPanel()
	{
        Extension_Methods_CS.ActivateCanvas(_confirmPanel, 1);
        _confirmYesNOButton.Select();

        SoundManager_cs.Instance.UiNavigate();
    }

    public void HideConfirmPanel()
	{
        Extension_Methods_CS.DeactivateCanvas(_confirmPanel);
        // The slot at idxToEquip must carry a Button component for focus to return to it.
        slots[idxToEquip].GetComponent<Button>().Select();
    }

    public void OnConfirmPanelCancel()
    {
        HideConfirmPanel();
        SoundManager_cs.Instance.ButtonError();
    }

    public void ShowChipStats(ChipSlot_CS chipSlot)
    {
        _stats.ShowChipStats(chipSlot);
    }

    public void HideChipStats()
    {
        _stats.HideStats();
    }
}
