/*
 * Slides a tutorial panel in and out and shows one instruction at a time. Each instruction has a
 * keyboard or joypad prompt chosen by player 0's controller type. The current index is -1 while no
 * instruction is shown. The controller-change event, subscribed in Awake and removed in OnDestroy,
 * refreshes the prompt for the shown instruction.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

public class Tutorial_GUI_CS : MonoBehaviour
{
    [SerializeField] private RectTransform _pivot;
    [SerializeField] private TutorialButtons[] _tutorialButtons;
    private CanvasGroup _canvasGroup;
    private int _currentInstruction = -1;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        // The panel starts 650 units below its anchor; ShowPanel tweens it to 0 and HidePanel back
        // to -650.
        _pivot.anchoredPosition = new Vector2(0, -650f);
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += ShowControllerButton;
    }

    public void ShowPanel()
    {
        _canvasGroup.alpha = 1;
        _pivot.DOKill();
        // DOKill comes first so a hide tween still running does not keep pulling the panel down
        // while it rises.
        _pivot.DOAnchorPosY(0, 0.3f).SetEase(Ease.OutBack);
    }

    public void HidePanel()
    {
        _pivot.DOKill();
        _pivot.DOAnchorPosY(-650f, 0.3f).SetEase(Ease.OutBack).OnComplete(()=>{_canvasGroup.alpha = 1;});
    }

    /// <summary>
    /// n must be a valid index into _tutorialButtons. The prompt is refreshed at once for the
    /// current controller rather than waiting for a change event.
    /// </summary>
    public void ShowInstruction(int n)
    {
        _currentInstruction = n;
        _tutorialButtons[n].instruction.SetActive(true);
        ShowControllerButton(0, LevelManager_CS.Instance.rewiredManager.GetPlayerControllerType(0));
    }

    public void HideInstruction(int n)
    {
        // The current index is cleared whatever n is, so hiding any instruction stops prompt
        // updates until the next ShowInstruction.
        _currentInstruction = -1;
        _tutorialButtons[n].instruction.SetActive(false);
    }

    void ShowControllerButton(int idx, ControllerType type)
    {
        // Only player 0 is handled. Any type other than Keyboard, such as Joystick or Mouse, shows
        // the joypad prompt, and missing prompt objects are skipped.
        if(idx == 0 && _currentInstruction != -1)
        {
            if(type == ControllerType.Keyboard)
            {
                if(_tutorialButtons[_currentInstruction].keyboard != null)
                    _tutorialButtons[_currentInstruction].keyboard.SetActive(true);
                if(_tutorialButtons[_currentInstruction].joypad != null)
                    _tutorialButtons[_currentInstruction].joypad.SetActive(false);
            }
            else
            {
                if(_tutorialButtons[_currentInstruction].keyboard != null)
                    _tutorialButtons[_currentInstruction].keyboard.SetActive(false);
                if(_tutorialButtons[_currentInstruction].joypad != null)
                    _tutorialButtons[_currentInstruction].joypad.SetActive(true);
            }
        }
    }

    void OnDestroy()
    {
        // The unsubscribe is guarded because the level manager or its Rewired manager may already
        // be gone when this object is destroyed.
        if (LevelManager_CS.Instance != null && LevelManager_CS.Instance.rewiredManager != null)
        {
            LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange -= ShowControllerButton;
        }
    }
}
