/*
 * Runs the main menu's button intro and its outro. Awake drops every child button 200 units; the
 * Start coroutine raises them in a fixed staggered order, then selects the first button and pulses
 * them all. Any button press on player 0 or 1 before that selection calls SkipAnimation, which
 * finishes the intro at once. Show and Hide fade the canvas group, and LoadingLevelAnimation drops
 * the buttons again and starts the launch menu's load animation.
 */
using System.Collections;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenuButtons_Anim_CS : MonoBehaviour
{
    const float BUTTON_POS = 132;
    [SerializeField]
    float _showButtonAfter;
    [SerializeField]
    GameObject _copyright;

    LaunchMenuAnimation_CS _launchMenuAnimation;

    MainMenuButton_CS[] _buttons;
    CanvasGroup _canvas;

    bool _stopped;
    bool _defaultButtonSelected;

    bool _isOpen = true;
    /// <summary>
    /// Tracks Show and Hide and is read elsewhere to decide whether the logo may shrink.
    /// </summary>
    public bool IsOpen { get { return _isOpen; } }

    void Awake()
    {
        _canvas = GetComponent<CanvasGroup>();
        _launchMenuAnimation = GetComponentInParent<LaunchMenuAnimation_CS>();
        _buttons = GetComponentsInChildren<MainMenuButton_CS>();

        foreach (MainMenuButton_CS item in _buttons)
        {
            item.transform.localPosition -= Vector3.up * 200f;
        }

    }

    IEnumerator Start()
    {
        // Needs at least five buttons. Their order is 0, then 2, then 1 and 4 together, then 3, so
        // the last lands at 2.4 + 2.82 = 5.22 seconds, the wait below.
        MoveButton(_buttons[0], BUTTON_POS, 2.82f, 0f);
        MoveButton(_buttons[2], BUTTON_POS, 2.82f, 0.8f);
        MoveButton(_buttons[1], BUTTON_POS, 2.82f, 1.6f);
        MoveButton(_buttons[4], BUTTON_POS, 2.82f, 1.6f);
        MoveButton(_buttons[3], BUTTON_POS, 2.82f, 2.4f);
        SoundManager_cs.Instance.PlayMainTheme();
        yield return new WaitForSeconds(5.22f);
        _copyright.SetActive(true);
        EventSystem.current.SetSelectedGameObject(_buttons[0].gameObject);
        _defaultButtonSelected = true;
        _launchMenuAnimation.ShowBlackParadox();
        yield return new WaitForSeconds(4.3f);
        // Runs 4.3 seconds after the buttons land.
        PulseInSequence();
    }

    void MoveButton(MainMenuButton_CS b, float yPos, float time, float delay, Ease ease = Ease.Linear)
    {
        b.transform.DOLocalMoveY(yPos, time).SetDelay(delay).SetEase(ease).OnComplete(
        delegate
        {
        });
    }

    public void PulseInSequence()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            // Each button grows to 1.1 and back over 0.2 seconds, starting 0.2 seconds after the
            // previous one.
            _buttons[i].transform.DOScale(1.1f, 0.1f).SetDelay(0.2f * i).SetLoops(2, LoopType.Yoyo);
        }
    }

    void Update()
    {
        // Skipping is polled only until the intro selects its default button; later skip calls are
        // stopped by the _stopped guard.
        if (_defaultButtonSelected) return;

        if (ReInput.players.GetPlayer(0).GetAnyButton() || ReInput.players.GetPlayer(1).GetAnyButton())
        {
            SkipAnimation(false, true);
        }

    }

    public void SkipAnimation(bool fast = false, bool selectPlay = true, System.Action func = null)
    {
        float animationSpeed = 0.2f;

        if (!_stopped)
        {
            // Only the first call does anything, and it also stops the Start coroutine.
            _stopped = true;
            StopAllCoroutines();
            if (fast)
            {
                foreach (MainMenuButton_CS b in _buttons)
                {
                    b.transform.DOKill();
                    MoveButton(b, BUTTON_POS, 0f, 0f);
                }
            }
            else
            {
                // Input stays off until the 0.2-second move ends, plus 0.05 seconds of margin.
                GUI_Manager_CS.Instance.EventSystem.enabled = false;

                foreach (MainMenuButton_CS b in _buttons)
                {
                    b.transform.DOKill();
                    MoveButton(b, BUTTON_POS, animationSpeed, 0f);
                }

                StartCoroutine(ReactivateEventSystem(animationSpeed + 0.05f, selectPlay, func));
            }

        }
    }

    IEnumerator ReactivateEventSystem(float wait, bool selectPlay, System.Action func)
    {
        yield return new WaitForSeconds(wait);
        GUI_Manager_CS.Instance.EventSystem.enabled = true;
        if (selectPlay)
        {
            SoundManager_cs.Instance.UiNavigate();
            _launchMenuAnimation.ShowBlackParadox();
            GUI_Manager_CS.Instance.EventSystem.SetSelectedGameObject(_buttons[0].gameObject);
        }
        _copyright.SetActive(true);

        if (func != null) func();
    }

    public void Show()
    {
        if (!_isOpen)
        {
            _isOpen = true;
            // Killing the running fade stops a pending Hide from deactivating the canvas after
            // this Show.
            _canvas.DOKill();
            _canvas.ActivateCanvas();
            _canvas.DOFade(1, 0.2f);
        }
    }

    public void Hide()
    {
        if (_isOpen)
        {
            _isOpen = false;
            _canvas.DOKill();
            _canvas.DOFade(0, 0.2f).OnComplete(delegate
            {
                _canvas.DeactivateCanvas();
            });
        }
    }

    public void LoadingLevelAnimation()
    {
        Show();
        // Same order as the intro, but the buttons sink to -200 with back easing; the last one
        // finishes at 0.6 + 0.6 = 1.2 seconds.
        MoveButton(_buttons[0], -200, 0.6f, 0f, Ease.InBack);
        MoveButton(_buttons[2], -200, 0.6f, 0.2f, Ease.InBack);
        MoveButton(_buttons[1], -200, 0.6f, 0.4f, Ease.InBack);
        MoveButton(_buttons[4], -200, 0.6f, 0.4f, Ease.InBack);
        MoveButton(_buttons[3], -200, 0.6f, 0.6f, Ease.InBack);
        _launchMenuAnimation.LoadLevelAnimation();
    }
}
