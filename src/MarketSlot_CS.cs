/*
 * Represents one chip for sale in the shop. It keeps an affordability flag by comparing the chip
 * price with the player's money at Start and on each coins-added event, which is subscribed in
 * Awake and released in OnDestroy. Selecting it shows the chip's stats and its cursor; clicking
 * enters the garage buy mode only when affordable, otherwise it plays an error sound. SetBuyed
 * marks it sold for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketSlot_CS : MonoBehaviour
{
    [SerializeField]
    Sprite _whiteImage;
    [SerializeField]
    Sprite _redImage;
    [SerializeField]
    Image _cursor;
    [SerializeField]
    Text _priceText, _nameText, _levelText;

    GarageScreen_CS _garageScreen;
    ChipShop_CS _shop;
    Button _button;
    UIChip_CS _chip;
    Animator _selectionAnimator;

    bool _selected;
    bool _buyed;
    bool _canBuy;

    DataManager_CS _dataManager;

    public bool Buyed { get { return _buyed; } }

    void Awake()
    {
        _shop = GetComponentInParent<ChipShop_CS>();
        _garageScreen = GetComponentInParent<GarageScreen_CS>();
        _button = GetComponent<Button>();
        _dataManager = GameManager_cs.Instance.dataManager;
        _dataManager.onCoinsAdded += OnCoinsAdded;
        _chip = GetComponent<UIChip_CS>();
        _selectionAnimator = _cursor.GetComponent<Animator>();
    }

    void Start()
    {
        _priceText.text = GetComponentInChildren<UIChip_CS>().GetPrice().ToString();
        _levelText.text = _chip.levelText;
        CheckPrice();
    }

    public UIChip_CS GetChip()
    {
        return _chip;
    }

    void CheckPrice()
    {
        // A sold slot returns early so its SOLD text and colors are never overwritten.
        if (_buyed) return;

        _priceText.text = GetComponentInChildren<UIChip_CS>().GetPrice().ToString();

        // A strictly lower balance blocks buying; with 100 money a price of 150 turns red, while a
        // price of 100 exactly stays buyable.
        if (GameManager_cs.Instance.dataManager.GetMoney() < GetComponentInChildren<UIChip_CS>().GetPrice())
        {
            _nameText.color = Color.red;
            _priceText.color = Color.red;
            _canBuy = false;
        }
        else
        {
            _nameText.color = GUI_Manager_CS.textColor;
            _priceText.color = GUI_Manager_CS.textColor;
            _canBuy = true;
        }
    }

    public void OnSelect()
    {
        _shop.ShowChipStat(_chip);

        if (!_garageScreen.IsOnFocus)
        {
            _garageScreen.FocusDefault();
        }

        _cursor.gameObject.SetActive(true);
        SoundManager_cs.Instance.UiNavigate();
    }

    public void OnDeselect()
    {
        // In buy mode the stats and cursor stay visible for the purchase.
        if (!_garageScreen.IsBuyMode)
        {
            _shop.HideChipStats();
        }

        StopCoroutine("OnDeselectRoutine");
        // The cursor hides after the end of the frame, giving the click time to switch buy mode on
        // first; restarting keeps one pending check.
        StartCoroutine("OnDeselectRoutine");
    }

    IEnumerator OnDeselectRoutine()
    {
        yield return new WaitForEndOfFrame();
        if (!_garageScreen.IsBuyMode)
        {
            _cursor.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        _selected = true;

        if (_canBuy)
        {
            // Passes itself so the garage screen knows which slot is being bought.
            _garageScreen.SetBuyMode(true,this);
        }
        else
        {
            SoundManager_cs.Instance.ButtonError();
        }

    }

    public void OnCancel()
    {
        _garageScreen.SelectPanelButton();
    }

    public void EnableButton()
    {
        _button.enabled = true;
        // Enabled slots use the white cursor sprite and disabled ones use the red sprite.
        _cursor.sprite = _whiteImage;
    }

    public void DisableButton()
    {
        _button.enabled = false;
        _cursor.sprite = _redImage;
    }

    public void SetRed(bool red)
    {
        if (red)
        {
            // The BuyMode flag is set only while the cursor object is active; an inactive cursor
            // is left unchanged.
            if (_selectionAnimator.gameObject.activeSelf)
            {
                _selectionAnimator.SetBool("BuyMode", true);
            }
        }
        else
        {
            if (_selectionAnimator.gameObject.activeSelf)
            {
                _selectionAnimator.SetBool("BuyMode", false);
            }
        }
    }

    public void SetBuyed()
    {
        _buyed = true;
        // Clearing _canBuy here makes any later click give the error sound.
        _canBuy = false;
        _priceText.text = "SOLD";
        _priceText.color = Color.red;
        _chip.preview.color = Color.grey;
        _nameText.color = Color.red;
    }

    void OnCoinsAdded()
    {
        CheckPrice();
    }

    void OnDestroy()
    {
        _dataManager.onCoinsAdded -= OnCoinsAdded;
    }

}
