using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage page of the monitor: the chip market and the chip slots. Picking an affordable market
/// chip enters buy mode, where the next chip slot pressed receives it.
/// </summary>
public class GarageScreen_CS : UIPanel_CS
{
    [SerializeField] private Button _garageButton;
    [SerializeField] private ChipShop_CS _shop;
    [SerializeField] private SlotsManager_CS _slotsManager;

    private CanvasGroup _canvas;
    private MarketSlot_CS[] _marketSlots;
    private MarketSlot_CS _marketSlot;

    private bool _isOpen;

    // The shop's equipping flag is the buy mode, so both always agree.
    public bool IsBuyMode => _shop.isEquipping();

    private void Awake()
    {
        // Needs a CanvasGroup on the same object; show and close tween it.
        _canvas = GetComponent<CanvasGroup>();
        _slotsManager.OnEquipChip += OnChipEquipped;
    }

    private void Start()
    {
        // Read in Start because the shop creates its market chips in its own Awake.
        _marketSlots = GetComponentsInChildren<MarketSlot_CS>(true);
    }

    public override void FocusDefault()
    {
        ShowGarage(false);
        base.FocusDefault();
    }

    public void ShowGarage(bool fast)
    {
        if (!_isOpen)
        {
            _isOpen = true;
            _canvas.DOKill();
            _canvas.ActivateCanvas(0);
            _canvas.DOFade(1, fast ? 0 : 0.1f);
        }
    }

    public void CloseGarage(Action onClosed)
    {
        // As with the options, the callback only runs when the garage was open.
        if (_isOpen)
        {
            _isOpen = false;
            _canvas.DOKill();
            _canvas.DOFade(0, 0.1f).OnComplete(() =>
            {
                _canvas.DeactivateCanvas();
                onClosed?.Invoke();
            });
        }
    }

    public void SetBuyMode(bool buyMode, MarketSlot_CS marketSlot)
    {
        if (buyMode)
        {
            _marketSlot = marketSlot;
            // chipBought sets the shop's equipping flag and hands the chip to the slots manager.
            _shop.chipBought(marketSlot.GetChip());
            marketSlot.SetRed(true);
            foreach (MarketSlot_CS slot in _marketSlots)
            {
                if (slot != marketSlot) slot.DisableButton();
            }
            SelectChipSlot();
        }
        else if (_marketSlot != null)
        {
            _shop.EquipCancelled();
            foreach (MarketSlot_CS slot in _marketSlots)
            {
                slot.EnableButton();
            }
            _marketSlot.SetRed(false);
            // Hidden before reselecting, since the market slot shows its stats again on select.
            _shop.HideChipStats();
            _marketSlot.GetComponent<Button>().Select();
            _marketSlot = null;
        }
    }

    private void SelectChipSlot()
    {
        // The first empty unlocked slot, else the first slot (always unlocked), to replace its chip.
        foreach (ChipSlot_CS slot in _slotsManager.slots)
        {
            if (slot.isUnlocked() && !slot.isEquipped())
            {
                slot.slotButton.Select();
                return;
            }
        }
        _slotsManager.slots[0].slotButton.Select();
    }

    /// <summary>
    /// Pays for the chip kept by the slots manager and equips it in the slot last clicked.
    /// </summary>
    public void BuyChipAndAssignToSlot()
    {
        UIChip_CS chip = _slotsManager.GetChipToEquip();
        // Checked again here, like a slot unlock, rather than trusting the market slot's colour.
        if (chip == null || chip.GetPrice() > GameManager_cs.Instance.dataManager.GetMoney())
        {
            SoundManager_cs.Instance.ButtonError();
            SetBuyMode(false, null);
            return;
        }
        GameManager_cs.Instance.dataManager.AddMoney(-chip.GetPrice());
        _slotsManager.EquipConfirmed();
    }

    private void OnChipEquipped()
    {
        if (_marketSlot != null) _marketSlot.SetBuyed();
        _shop.EquipConfirmed();
        SetBuyMode(false, null);
    }

    public void SelectFirstVendingMarketChip()
    {
        foreach (MarketSlot_CS slot in _marketSlots)
        {
            if (!slot.Buyed)
            {
                slot.GetComponent<Button>().Select();
                return;
            }
        }
        SoundManager_cs.Instance.ButtonError();
    }

    public void SelectPanelButton()
    {
        LoseFocus();
        _garageButton.Select();
    }

    private void OnDestroy()
    {
        _slotsManager.OnEquipChip -= OnChipEquipped;
    }
}
