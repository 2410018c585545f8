using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Solo / co-op choice shown after Play; cancel goes back to the main menu buttons.
/// </summary>
public class GameModePanel_CS : UIPanel_CS
{
    [SerializeField] private MainMenu_CS _mainMenu;
    [SerializeField] private Button _soloButton;

    private CanvasGroup _canvas;

    private bool _isOpen;

    private void Awake()
    {
        // Needs a CanvasGroup on the same object; show and close tween it.
        _canvas = GetComponent<CanvasGroup>();
        defaultSelected = _soloButton;
        _soloButton.onClick.AddListener(_mainMenu.OnSoloButtonClick);
        // The co-op button is the main menu's, which it enables only while a joystick is connected.
        _mainMenu.coopButton.onClick.AddListener(_mainMenu.OnCoopButtonClick);
    }

    public void ShowPanel()
    {
        if (!_isOpen)
        {
            _isOpen = true;
            _canvas.DOKill();
            _canvas.ActivateCanvas(0);
            _canvas.DOFade(1, 0.1f);
        }
        // Focus waits for the end of the frame, so the main buttons are already hidden when Play
        // loses selection and the logo is not shrunk.
        StartCoroutine(FocusAtEndOfFrame());
    }

    private IEnumerator FocusAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        FocusDefault();
    }

    public void ClosePanel()
    {
        // Selection is left alone: ShowButtons has already handed it to the main menu.
        if (_isOpen)
        {
            _isOpen = false;
            _canvas.DOKill();
            _canvas.DOFade(0, 0.1f).OnComplete(() => _canvas.DeactivateCanvas());
        }
    }

    public void OnCancel()
    {
        ClosePanel();
        _mainMenu.ShowButtons();
    }
}
