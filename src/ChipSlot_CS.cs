/*
 * One garage chip slot shows an equipped chip, an empty unlocked slot, or a locked slot with its
 * unlock price. Awake loads its state from dataManager, keyed by idx. A click is handled according
 * to whether GarageScreen_CS is in buy mode, and it routes equip targets through SlotsManager_CS.
 * The slot subscribes to onCoinsAdded to recolour its price whenever money changes, and removes
 * that handler in OnDestroy. Selecting the slot shows its stats and deselecting hides them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChipSlot_CS : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler
{
    [SerializeField] private Image _selection;
    [SerializeField] private RectTransform _priceRow;

    public Text _innerText;
    public Text _chipName;
    public Text _chipLevel;

    private GarageScreen_CS _garageScreen;
    public int idx;
    private bool unlocked = false;
    private DataManager_CS _dataManager;
    public GameObject pref;
    private UIChip_CS chip = null;

    private bool pulsating = false;
    private float timeElapsed;
    public SlotsManager_CS manager;
    public Button slotButton;

    public int unlockPrice;

    private bool _canBuy = false;

    public bool CanBuy { get { return _canBuy; } }

	private void Awake()
	{
        _dataManager = GameManager_cs.Instance.dataManager;
        // This subscription is paired with the removal in OnDestroy.
        _dataManager.onCoinsAdded += OnCoinsAdded;
        // A GarageScreen_CS must exist on this object or one of its parents, because ButtonClicked
        // and OnCancel use it.
        _garageScreen = GetComponentInParent<GarageScreen_CS>();
        Init();
    }

    private void Init()
    {
        // Slots 0 and 1 are always unlocked, whatever is saved.
        if (idx < 2)
        {
            unlocked = true;
        }
        else
        {
            unlocked = GameManager_cs.Instance.dataManager.GetChipSlotUnlocked(idx);
        }
        // A saved type of 0 means the slot is empty. Any other value rebuilds the chip, and
        // EquipChip writes the same values back to dataManager.
        if (GameManager_cs.Instance.dataManager.GetChipTypeForIdx(idx) != 0)
        {
            //fill slot
            int t = GameManager_cs.Instance.dataManager.GetChipTypeForIdx(idx);
            int hp = GameManager_cs.Instance.dataManager.GetChipHpLevelForIdx(idx);
            int att = GameManager_cs.Instance.dataManager.GetChipAttLevelForIdx(idx);
            int sp = GameManager_cs.Instance.dataManager.GetChipSpLevelForIdx(idx);
            int aS = GameManager_cs.Instance.dataManager.GetChipAsLevelForIdx(idx);
            int l = GameManager_cs.Instance.dataManager.GetChipLevelForIdx(idx);
            EquipChip(t, l, hp, att, sp, aS);

        }
        else
        {
            if (unlocked)
            {
                _innerText.text = "EMPTY";
                _chipName.text = string.Empty;
            }
            else
            {
                _chipLevel.text = "BUY";
                CheckPrice();

                _chipName.gameObject.SetActive(false);
                _priceRow.gameObject.SetActive(true);

                // The price is written into the first Text found under the price row.
                _priceRow.GetComponentInChildren<Text>().text = unlockPrice.ToString();

                // A forced rebuild makes the row resize to the new price text immediately instead
                // of on a later layout pass.
                LayoutRebuilder.ForceRebuildLayoutImmediate(_priceRow);
            }
        }
    }
    public void EquipChip(int type, int level, int hp, int att, int sp, int aS)
    {
        // An already equipped chip is destroyed before the replacement is created, so the slot
        // holds only one chip object.
        if (chip != null)
        {
            Destroy(chip.gameObject);
        }

        // The chip is saved under this slot's idx so that Init restores it on the next load.
        GameManager_cs.Instance.dataManager.SetChipTypeForIdx(idx, type);
        GameManager_cs.Instance.dataManager.SetChipHpLevelForIdx(idx, hp);
        GameManager_cs.Instance.dataManager.SetChipAttLevelForIdx(idx, att);
        GameManager_cs.Instance.dataManager.SetChipSpLevelForIdx(idx, sp);
        GameManager_cs.Instance.dataManager.SetChipAsLevelForIdx(idx, aS);
        GameManager_cs.Instance.dataManager.SetChipLevelForIdx(idx, level);

        chip = Instantiate(pref, transform).GetComponent<UIChip_CS>();
        chip.GetComponent<UIChip_CS>().setChip(type, level, hp, att, sp, aS, false);
        chip.transform.localPosition = Vector2.zero;
        _innerText.gameObject.SetActive(false);
        _chipName.gameObject.SetActive(true);
        _chipName.text = chip.titleText;
        _chipLevel.text = chip.levelText;
        _priceRow.gameObject.SetActive(false); // hide price on equip
    }

    public bool isEquipped() 
    {
        return chip != null;
    }
    
    public bool isUnlocked()
    {
        return unlocked;
    }

    public void setPulsation(bool b)
    {
    }

    public void equipClicked()
    {
        manager.EquipClicked(idx);
    }

    public void ButtonClicked()
    {
        // In buy mode, an unlocked slot that already holds a chip asks for confirmation, while an
        // empty one records itself and buys straight away. Outside buy mode, an empty unlocked
        // slot jumps to the market and a locked slot tries to unlock. Every other combination does
        // nothing.
        if (unlocked && _garageScreen.IsBuyMode)
        {
            if (isEquipped())
            {
                manager.ShowConfiemPanel();
                // Recording idx makes SlotsManager_CS.EquipConfirmed and HideConfirmPanel act on
                // this slot.
                equipClicked();
            }
			else
			{
                // The index is recorded in the manager before the buy call.
                equipClicked();
                _garageScreen.BuyChipAndAssignToSlot();
            }
        }
        else if (unlocked && chip == null)
        {
            _garageScreen.SelectFirstVendingMarketChip();
        }
        else if (!unlocked && !_garageScreen.IsBuyMode)
        {
            // Money exactly equal to the price is enough.
            if (unlockPrice <= GameManager_cs.Instance.dataManager.GetMoney())
            {
                Unlock();
            }
            else
            {
                SoundManager_cs.Instance.ButtonError();
            }
        }
    }

    public void CheckPrice()
    {
        // _canBuy is true only for a locked slot the player can afford, and an unlocked slot
        // always reports false.
        if (!unlocked)
        {
            if (unlockPrice <= GameManager_cs.Instance.dataManager.GetMoney())
            {
                _chipName.color = GUI_Manager_CS.textColor;
                _innerText.color = GUI_Manager_CS.textColor;
                _canBuy = true;
            }
            else
            {
                _chipName.color = Color.red;
                _innerText.color = Color.red;
                _canBuy = false;
            }
        }
        else
        {
            _canBuy = false;
            _chipName.color = GUI_Manager_CS.textColor;
            _innerText.color = GUI_Manager_CS.textColor;
        }
    }
    public void Unlock()
    {
        // unlocked is set before CheckPrice so that CheckPrice takes the unlocked branch, which
        // resets the colours and clears _canBuy.
        unlocked = true;
        GameManager_cs.Instance.dataManager.UnlockChipSlot(idx);
        // Adding the negative price deducts it from the player's money.
        GameManager_cs.Instance.dataManager.AddMoney(-unlockPrice);
        CheckPrice();

        _innerText.text = "EMPTY";
        _chipName.text = string.Empty;
        _chipLevel.text = string.Empty;
        _priceRow.gameObject.SetActive(false);

        SoundManager_cs.Instance.Buy();
        CustomAnalytics_CS.Instance.SlotUnlock(idx);
    }

    public UIChip_CS GetChip()
    {
        return chip;
    }

	public void OnSelect(BaseEventData eventData)
	{
        manager.ShowChipStats(this);
        _selection.gameObject.SetActive(true);
        SoundManager_cs.Instance.UiNavigate();
    }

	public void OnDeselect(BaseEventData eventData)
	{
        manager.HideChipStats();
        _selection.gameObject.SetActive(false);
    }

    /// <summary>
    /// In buy mode, cancel only leaves buy mode. Otherwise it moves focus to the panel button.
    /// </summary>
    public void OnCancel(BaseEventData eventData)
    {
        if(_garageScreen.IsBuyMode)
        {
            _garageScreen.SetBuyMode(false, null);
            SoundManager_cs.Instance.ButtonError();
        }
        else
        {
            _garageScreen.SelectPanelButton();
        }
    }

    private void OnCoinsAdded()
    {
        CheckPrice();
    }

    private void OnDestroy()
    {
        _dataManager.onCoinsAdded -= OnCoinsAdded;
    }
}
