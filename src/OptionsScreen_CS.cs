/*
 * Drives the options screen inside the monitor: music and effects sliders, a two-toggle rumble
 * choice, and the arrows and text colours that mark the selected row. Awake loads the current
 * volumes and rumble flag into the controls. The slider and toggle handlers write changes back to
 * the sound manager and the data manager. Show and Close fade the canvas group, and Close runs its
 * callback only after the fade ends. Focus handling goes through the UIPanel_CS base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OptionsScreen_CS : UIPanel_CS
{
    [SerializeField] private Button _optionButton;
    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Slider _sfxSlider;
    [SerializeField] private Text _sfxText;
    [SerializeField] private Text _musicText;
    [SerializeField] private Text _rumbleText;
    [SerializeField] private Toggle _rumbleOnToggle;
    [SerializeField] private Toggle _rumbleOffToggle;
    [SerializeField] private GameObject _arrow1;
    [SerializeField] private GameObject _arrow2;
    [SerializeField] private GameObject _arrow3;

    private CanvasGroup _canvas;

    private Selectable _lastSelectable;

    private bool _isOpen;

    /// <summary>
    /// Reads and writes the rumble flag held by the data manager, so the panel keeps no copy of its
    /// own.
    /// </summary>
    private bool CanRumble
    {
        get => GameManager_cs.Instance.dataManager.CanRumble;
        set { GameManager_cs.Instance.dataManager.CanRumble = value; }
    }

    private void Awake()
    {
        _canvas = GetComponent<CanvasGroup>();
        _musicSlider.value = SoundManager_cs.Instance.GetMusicVolume();
        _sfxSlider.value = SoundManager_cs.Instance.GetEffectsVolume();
        _rumbleOnToggle.isOn = GameManager_cs.Instance.dataManager.CanRumble;
        _rumbleOffToggle.isOn = !GameManager_cs.Instance.dataManager.CanRumble;
    }

    public override void FocusDefault()
    {
        // Opening first means that focusing a closed panel also fades it in.
        ShowOptions();
        base.FocusDefault();
    }



    public void ShowOptions()
    {
        if (!_isOpen)
        {
            _isOpen = true;
            _canvas.DOKill();
            _canvas.ActivateCanvas(0);
            _canvas.DOFade(1, 0.1f);
        }
    }

    public void CloseOptions(Action OnClose)
    {
        // When the panel is already closed nothing happens, and OnClose is not called.
        if (_isOpen)
        {
            _isOpen = false;
            _canvas.DOKill();
            _canvas.DOFade(0, 0.1f).OnComplete(() =>
            {
                _canvas.DeactivateCanvas();
                OnClose?.Invoke();
            });
        }
    }


    #region Audio&Rumble
    public void ChangeSfxAudio()
    {
        SoundManager_cs.Instance.SetEffectsVolume(_sfxSlider.value);
        SoundManager_cs.Instance.UiNavigate();
    }

    public void ChangeMusicAudio()
    {
        SoundManager_cs.Instance.SetMusicVolume(_musicSlider.value);
        SoundManager_cs.Instance.UiNavigate();
    }

    public void OnSliderSelect(int idx)
    {
        // Index 0 is the effects slider; any other value is treated as music.
        if (idx == 0)
        {
            _arrow1.SetActive(true);
            _sfxText.color = Color.white;
        }
        else
        {
            _arrow2.SetActive(true);
            _musicText.color = Color.white;
        }
        SoundManager_cs.Instance.UiNavigate();
    }

    public void OnSliderDeselect(int idx)
    {
        if (idx == 0)
        {
            _arrow1.SetActive(false);
            _sfxText.color = GUI_Manager_CS.textColor;
        }
        else
        {
            _arrow2.SetActive(false);
            _musicText.color = GUI_Manager_CS.textColor;
        }
    }

    public void OnRumbleSelect(int idx)
    {
        if (!IsOnFocus)
        {
            FocusDefault();
        }

        _arrow3.SetActive(true);
        _rumbleText.color = Color.white;
        SoundManager_cs.Instance.UiNavigate();

        // When selection arrives from outside the two toggles, the passed index is replaced by the
        // current setting and selection moves to the matching toggle. Entering the row therefore
        // keeps the setting instead of changing it.
        if (GUI_Manager_CS.Instance.lastSelected != _rumbleOnToggle.gameObject && GUI_Manager_CS.Instance.lastSelected != _rumbleOffToggle.gameObject)
        {
            if (CanRumble)
            {
                idx = 0;
                StartCoroutine(SelectToggle(idx));
            }
            else
            {
                idx = 1;
                StartCoroutine(SelectToggle(idx));
            }
        }

        // Index 0 means the On toggle. Choosing a toggle sets rumble and turns that toggle's label
        // white.
        if(idx == 0)
        {
            CanRumble = true;
            _rumbleOnToggle.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            CanRumble = false;
            _rumbleOffToggle.GetComponentInChildren<Text>().color = Color.white;
        }

        SetToggles();
    }

    public void OnRumbleDeselect(int idx)
    {
        _arrow3.SetActive(false);
        _rumbleText.color = GUI_Manager_CS.textColor;
        if(idx == 0)
        {
            _rumbleOnToggle.GetComponentInChildren<Text>().color = GUI_Manager_CS.textColor;
        }
        else
        {
            _rumbleOffToggle.GetComponentInChildren<Text>().color = GUI_Manager_CS.textColor;
        }
        SetToggles();
    }

    private IEnumerator SelectToggle(int idx)
    {
        // The selection change is deferred to the end of the frame rather than made inside the
        // select handler that started it.
        yield return new WaitForEndOfFrame();

        if (idx == 0)
        {
            EventSystem.current.SetSelectedGameObject(_rumbleOnToggle.gameObject);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(_rumbleOffToggle.gameObject);
        }
    }

    private void SetToggles()
    {
        // Keeps the two toggles opposite each other and in line with the stored setting.
        if (CanRumble)
        {
            _rumbleOnToggle.isOn = true;
            _rumbleOffToggle.isOn = false;
        }
        else
        {
            _rumbleOnToggle.isOn = false;
            _rumbleOffToggle.isOn = true;
        }
    }
    #endregion

    public void OnCancel()
    {
        // Drops focus, which clears the selection, then selects the options button.
        LoseFocus();
        _optionButton.Select();
    }
}
