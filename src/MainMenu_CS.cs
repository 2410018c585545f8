/*
 * Controls the main menu panel by passing button select, deselect and click events to the buttons,
 * the logo, the monitor and the game mode panel. Play, full game and exit restore the logo when
 * selected and shrink it away when deselected while the buttons are open. Garage and options open
 * their monitor screens when selected and close them a frame after deselection unless the monitor
 * kept focus. The coop button is enabled only while a joystick is connected, and it changes live
 * with controller events.
 */
using System.Collections;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu_CS : UIPanel_CS
{
    public Button exitButton;
    public Button coopButton;

    [SerializeField]
    RectTransform _logo;
    [SerializeField]
    MainMenuButtons_Anim_CS _buttonsAnim;
    [SerializeField]
    MonitorPanel_CS _monitor;
    [SerializeField]
    GameModePanel_CS _gameModePanel;
    [SerializeField]
    MainMenuButtons_Anim_CS _demoButtons;
    [SerializeField]
    MainMenuButton_CS _playB, _garageB, _optionB,_exitB,_fullGameB;

    /// <summary>
    /// Captured in Awake before any tween moves the logo, so every restore returns to the authored
    /// layout.
    /// </summary>
    Vector2 _logoAnchoredPos;
    Vector3 _logoScale;

    void Awake()
    {
        _logoAnchoredPos = _logo.anchoredPosition;
        _logoScale = _logo.localScale;
    }

    void Start()
    {
        ReInput.ControllerConnectedEvent += OnControllerChange;
        ReInput.ControllerDisconnectedEvent += OnControllerChange;

        // Zero joysticks disables coop; one or more enables it.
        if (ReInput.controllers.GetControllerCount(ControllerType.Joystick) < 1)
        {
            coopButton.interactable = false;
        }
        else
        {
            coopButton.interactable = true;
        }

        GameManager_cs.Instance.dataManager.ResetGameOverStats();
    }

    public void SelectGarageOnStart()
    {
        // Starting by name lets the routine be found by name; it waits until the end of the frame
        // before skipping.
        StartCoroutine("SkipAnimationAndSelectGarage");
    }

    IEnumerator SkipAnimationAndSelectGarage()
    {
        yield return new WaitForEndOfFrame();
        // Skips slowly without picking play, then about 0.25 seconds later moves the highlight
        // from play to garage.
        _buttonsAnim.SkipAnimation(false,false, delegate
        {
            OnPlayButtonDeselect();
            OnGarageButtonSelect();
            GetComponent<LaunchMenuAnimation_CS>().ShowBlackParadox();
            GUI_Manager_CS.Instance.EventSystem.SetSelectedGameObject(_garageB.gameObject);
        });

    }

    void OnMainButtonSelect()
    {
        _gameModePanel.LoseFocus();
        _monitor.LoseFocus();
    }

    public void OnControllerChange(ControllerStatusChangedEventArgs arg)
    {
        if (ReInput.controllers.GetControllerCount(ControllerType.Joystick) < 1)
        {
            coopButton.interactable = false;
        }
        else
        {
            coopButton.interactable = true;
        }

    }

    public void OnPlayButtonSelect()
    {
        OnMainButtonSelect();
        _playB.Select();
        _logo.DOKill();
        // DOKill stops a shrink started by the previous deselect; the restore then waits 0.2
        // seconds before the logo returns.
        _logo.DOScale(_logoScale, 0.2f).SetDelay(0.2f);
        _logo.DOAnchorPos(_logoAnchoredPos, 0.2f).SetDelay(0.2f);
        GetComponent<LaunchMenuAnimation_CS>().ShowBlackParadox();
    }

    public void OnPlayButtonDeselect()
    {
        if (_buttonsAnim.IsOpen)
        {
            _logo.DOKill();
            // The logo only shrinks to 20% and moves up 800 while the button list is open.
            _logo.DOScale(Vector3.one * 0.2f, 0.2f);
            _logo.DOAnchorPos(Vector2.up * 800, 0.2f); ;
        }
        _playB.Deselect();
    }

    public void OnPlayButtonClick()
    {
        _gameModePanel.ShowPanel();
        _buttonsAnim.Hide();
    }

    public void OnSoloButtonClick()
    {
        // The solo path unsubscribes the controller events before loading; OnDestroy releases them
        // on every other way out.
        ReInput.ControllerConnectedEvent -= OnControllerChange;
        ReInput.ControllerDisconnectedEvent -= OnControllerChange;
        GameManager_cs.Instance.SetPlayer2Active(false);
        CustomAnalytics_CS.Instance.GameStart(false);
        StartCoroutine("LoadingLevel");
    }

    public void OnCoopButtonClick()
    {
        GameManager_cs.Instance.SetPlayer2Active(true);
        CustomAnalytics_CS.Instance.GameStart(true);
        StartCoroutine("LoadingLevel");
    }

    IEnumerator LoadingLevel()
    {
        // Input stays off for the whole load so no menu button can act during the exit animation.
        GUI_Manager_CS.Instance.EventSystem.enabled = false;
        _gameModePanel.ClosePanel();
        _buttonsAnim.LoadingLevelAnimation();
        // The 2-second wait outlasts the 1.2-second button drop before the level scene loads.
        yield return new WaitForSeconds(2f);
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
        yield return null;
    }

    public void ShowButtons()
    {
        FocusDefault();
        _buttonsAnim.Show();
        _gameModePanel.ClosePanel();
    }

    public void OnGarageButtonSelect()
    {
        OnMainButtonSelect();
        _garageB.Select();
        if (!_monitor.ShowingGarage)
        {
            _monitor.ShowGarage(false);
        }
    }

    public void OnGarageButtonDeselect()
    {
        // Restarting the named routine keeps only one pending close when deselects arrive quickly.
        StopCoroutine("OnGarageButtonDeselectRoutine");
        StartCoroutine("OnGarageButtonDeselectRoutine");
    }

    IEnumerator OnGarageButtonDeselectRoutine()
    {
        // Waiting to the end of the frame lets the monitor's focus flag reflect the new selection
        // before choosing to close the garage.
        yield return new WaitForEndOfFrame();
        if (!_monitor.GaragewOnFocus)
        {
            _monitor.CloseGarage();
        }
        _garageB.Deselect();
    }

    public void OnGarageButtonClick()
    {
        _monitor.SelectGarageDefaultButton();
    }

    public void OnOptionButtonSelect()
    {
        OnMainButtonSelect();
        _optionB.Select();
        if (!_monitor.ShowingOptions)
        {
            _monitor.ShowOptions();
        }
    }

    public void OnOptionButtonDeselect()
    {
        StopCoroutine("OnOptionsButtonDeselectRoutine");
        StartCoroutine("OnOptionsButtonDeselectRoutine");
    }

    IEnumerator OnOptionsButtonDeselectRoutine()
    {
        yield return new WaitForEndOfFrame();
        // Same end-of-frame check as the garage, using the options focus flag.
        if (!_monitor.OptionsOnFocus)
        {
            _monitor.CloseOptions();
        }
        _optionB.Deselect();
    }

    public void OnOptionsButtonClick()
    {
        _monitor.SelectOptionsDefaultButton();
    }

    public void OnFullGameClick()
    {
        // Opens a fixed external store page in the system browser.
        Application.OpenURL("https://store.steampowered.com/app/858680/Black_Paradox/");
    }

    public void OnFullGameButtonSelect()
    {
        OnMainButtonSelect();
        _fullGameB.Select();
        _logo.DOKill();
        // Same logo restore as the play button.
        _logo.DOScale(_logoScale, 0.2f).SetDelay(0.2f);
        _logo.DOAnchorPos(_logoAnchoredPos, 0.2f).SetDelay(0.2f);
    }

    public void OnFullGameButtonDeselect()
    {
        if (_buttonsAnim.IsOpen)
        {
            _logo.DOKill();
            _logo.DOScale(Vector3.one * 0.2f, 0.2f);
            _logo.DOAnchorPos(Vector2.up * 800, 0.2f); ;
        }
        _fullGameB.Deselect();
    }

    public void OnExitButtonSelect()
    {
        OnMainButtonSelect();
        _exitB.Select();
        _logo.DOKill();
        _logo.DOScale(_logoScale, 0.2f).SetDelay(0.2f);
        _logo.DOAnchorPos(_logoAnchoredPos, 0.2f).SetDelay(0.2f);
    }

    public void OnExitButtonDeselect()
    {
        if (_buttonsAnim.IsOpen)
        {
            _logo.DOKill();
            _logo.DOScale(Vector3.one * 0.2f, 0.2f);
            _logo.DOAnchorPos(Vector2.up * 800, 0.2f); ;
        }
        _exitB.Deselect();
    }

    public void OnExitButtonClick()
    {
        Application.Quit();
    }

    void OnDestroy()
    {
        // The controller events are static and outlive this menu.
        ReInput.ControllerConnectedEvent -= OnControllerChange;
        ReInput.ControllerDisconnectedEvent -= OnControllerChange;
    }

}
