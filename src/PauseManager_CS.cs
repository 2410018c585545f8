using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause menu: stops time, shows each player's collected items and offers resume (option 0) and
/// exit (option 1).
/// </summary>
public class PauseManager_CS : MonoBehaviour
{
    [SerializeField] private Button[] _options;
    [SerializeField] private PauseArrow_CS[] _arrows;
    [SerializeField] private PauseItemPreview_CS[] _player1Slots;
    [SerializeField] private PauseItemPreview_CS[] _player2Slots;

    private CanvasGroup _canvas;
    private PauseItemPreview_CS _lastSlot;
    private int _lastOption;
    private bool _slotOnFocus;

    private void Awake()
    {
        // Needs a CanvasGroup on the same object; the item slots find this manager as a parent.
        _canvas = GetComponent<CanvasGroup>();
        _canvas.DeactivateCanvas();
        _options[0].onClick.AddListener(() => LevelManager_CS.Instance.pauseGame());
        _options[1].onClick.AddListener(() => LevelManager_CS.Instance.Exit());
    }

    public void SetPause(bool pause)
    {
        Time.timeScale = pause ? 0 : 1;
        SoundManager_cs.Instance.PauseMusic(pause);
        _canvas.DOKill();
        if (pause)
        {
            SoundManager_cs.Instance.Pause();
            FillSlots(LevelManager_CS.Instance.GetPlayer(0), _player1Slots);
            FillSlots(LevelManager_CS.Instance.GetPlayer(1), _player2Slots);
            // Time is stopped, so the fade runs on unscaled time.
            _canvas.ActivateCanvas(0);
            _canvas.DOFade(1, 0.1f).SetUpdate(true);
            _lastOption = 0;
            _options[0].Select();
        }
        else
        {
            _canvas.DeactivateCanvas();
            // Cleared so the first option fires its select event again on the next pause.
            GUI_Manager_CS.Instance.EventSystem.SetSelectedGameObject(null);
        }
    }

    private void FillSlots(Player_CS player, PauseItemPreview_CS[] slots)
    {
        if (!player.gameObject.activeSelf) return;

        List<Item_CS> items = player.GetItems();
        for (int i = 0; i < items.Count && i < slots.Length; i++)
        {
            slots[i].SetItem(items[i]);
        }
    }

    public void SetLastSlotSelected(PauseItemPreview_CS slot)
    {
        if (_lastSlot != null && _lastSlot != slot) _lastSlot.RemoveSelection();
        _lastSlot = slot;
    }

    /// <summary>
    /// idx is the option that took focus; -1 means an item slot has it.
    /// </summary>
    public void OptionSelected(int idx)
    {
        _slotOnFocus = idx < 0;
        if (!_slotOnFocus)
        {
            _lastOption = idx;
            // The last viewed item stays highlighted while an option has focus.
            if (_lastSlot != null) _lastSlot.SetSelected();
        }

        for (int i = 0; i < _options.Length; i++)
        {
            _arrows[i].gameObject.SetActive(i == idx);
            _options[i].GetComponentInChildren<Text>().color = i == idx ? Color.white : GUI_Manager_CS.textColor;
        }
        SoundManager_cs.Instance.UiNavigate();
    }

    /// <summary>
    /// From an item slot, focus goes back to the last option; from an option, the game resumes.
    /// </summary>
    public void Cancel()
    {
        if (_slotOnFocus)
        {
            _options[_lastOption].Select();
        }
        else
        {
            LevelManager_CS.Instance.pauseGame();
        }
    }
}
