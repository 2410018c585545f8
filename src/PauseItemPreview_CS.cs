/*
 * A pause-menu slot that shows an item's icon and text and forwards UI selection and cancel events
 * to the pause manager above it. SetItem fills the slot. Selecting it registers it as the
 * manager's last slot, passes -1 to OptionSelected, shows the selector and arrow, and bolds the
 * item name. Deselecting hides both markers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseItemPreview_CS : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler
{
    [SerializeField] private Text description;
    [SerializeField] private Image img;
    [SerializeField] private Sprite upgradeSprite, helperSprite;

    [SerializeField] private Image _selector;
    [SerializeField] private Image _arrow;

    Item_CS _item;
    PauseManager_CS _pauseManager;

    /// <summary>
    /// A slot counts as used only once SetItem has stored a non-null item.
    /// </summary>
    public bool Used { get { return _item != null; } }

    private void Awake()
    {
        // Found once among ancestors; OnSelect and OnCancel use it without a null check.
        _pauseManager = GetComponentInParent<PauseManager_CS>();
    }

    public void SetItem(Item_CS it)
    {
        // The Selectable is switched on here, so a slot becomes selectable only after it receives
        // an item.
        GetComponent<Selectable>().enabled = true;
        _item = it;
        // Drone items get the helper sprite; every other item gets the upgrade sprite.
        if (it.IsDrone()) img.sprite = helperSprite;
        else img.sprite = upgradeSprite;
        img.gameObject.SetActive(true);
        description.text = it.GetName() + "\n" + it.GetDescription();
    }

    public void OnSelect(BaseEventData eventData)
    {
        _pauseManager.SetLastSlotSelected(this);
        _pauseManager.OptionSelected(-1);

        _selector.gameObject.SetActive(true);
        _arrow.gameObject.SetActive(true);
        if (_item != null)
        {
            description.text = "<B>" + _item.GetName() + "</B>:\n" + _item.GetDescription();
            
        }
        else
        {
            description.text = string.Empty;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        RemoveSelection();
    }

    /// <summary>
    /// Unlike OnSelect, this shows only the selector, not the arrow, and does not notify the
    /// manager.
    /// </summary>
    public void SetSelected()
    {
        if (Used)
        {
            _selector.gameObject.SetActive(true);
            description.text = "<B>" + _item.GetName() + "</B>:\n" + _item.GetDescription();
        }
        else
        {
            description.text = string.Empty;
        }
   
    }

    public void RemoveSelection()
    {
        _selector.gameObject.SetActive(false);
        _arrow.gameObject.SetActive(false);
    }

    public void OnCancel(BaseEventData eventData)
    {
        _pauseManager.Cancel();
    }
}
