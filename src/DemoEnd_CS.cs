/*
 * Runs the end-of-demo screen. `Show` fades the canvas in, selects the confirm button and makes it
 * pulse. Confirm opens an external store page; cancel restores the time scale and loads car
 * select. Button hints follow player 0's controller type.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DemoEnd_CS : MonoBehaviour {
    [SerializeField]
    private Transform _text = null;
    [SerializeField]
    private GameObject _controllerButtons = null;
    [SerializeField]
    private GameObject _keyboardButtons = null;

    // Use this for initialization
    void Start ()
    {
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += OnControllerChange;
        // The subscription only fires on later changes, so this call sets the hints for the
        // current controller.
        OnControllerChange(0, LevelManager_CS.Instance.rewiredManager.GetPlayerControllerType(0));
    }

    public void Show()
    {
        GetComponent<CanvasGroup>().ActivateCanvas(1f);
        Button confirm = _text.GetComponent<Button>();
        confirm.interactable = true;
        confirm.Select();

        // A loop count of -1 with Yoyo makes the scale pulse between its current size and 1.05
        // every 0.4 s without end.
        _text.DOScale(1.05f, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    public void OnConfirm()
    {
        Application.OpenURL("https://store.steampowered.com/app/858680/Black_Paradox/");
    }

    public void OnCancel()
    {
        // Restored before loading so the next scene does not start paused or slowed.
        Time.timeScale = 1;
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.CarSelect);
    }

    private void OnControllerChange(int id, Rewired.ControllerType type)
    {
        // Only player 0 changes the hints. Any controller type other than Joystick shows the
        // keyboard set.
        if (id == 0)
        {
            if (type == Rewired.ControllerType.Joystick)
            {
                _controllerButtons.SetActive(true);
                _keyboardButtons.SetActive(false);
            }
            else
            {
                _controllerButtons.SetActive(false);
                _keyboardButtons.SetActive(true);
            }
        }
    }
}
