/*
 * Persistent singleton for shared UI services. It remembers the event system's latest non-null
 * selection in lastSelected, parses the shared text colour once, and drives a single full-screen
 * Image for fades. FadeIn and FadeOut share the _fading flag, and callers poll IsFading to wait
 * until a fade has finished.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Manager_CS : MonoBehaviour
{
    private static GUI_Manager_CS _instance;
    public static GUI_Manager_CS Instance { get { return _instance; } }

    [SerializeField] private UnityEngine.EventSystems.EventSystem _eventSystem;
    public const string TEXT_COLOR = "#CAFF29FF";
    public static Color textColor;
    [SerializeField] private Image _fade;

    private int _blockScreenCalls = 0;
    private float _screenBlockedForTime = 0f;

    public bool ScreenBlocked { get { return _blockScreenCalls > 0; } }
    public UnityEngine.EventSystems.EventSystem EventSystem { get { return _eventSystem; } }
    public GameObject lastSelected;
    private bool _fading;
    public bool IsFading { get { return _fading; } }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // Survives scene loads; any later copy destroys itself and returns before touching
            // textColor.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        ColorUtility.TryParseHtmlString(TEXT_COLOR, out textColor);
    }

    private void Update()
    {
        if (_eventSystem.currentSelectedGameObject != null && lastSelected != _eventSystem.currentSelectedGameObject)
            lastSelected = _eventSystem.currentSelectedGameObject;
    }

    public void FadeIn(Color color, float amount = 1f, float time = 1f)
    {
        // A call made while another fade is running is dropped, not queued.
        if (_fading)
            return;

        _fading = true;
        _fade.DOKill();
        Color newColor = color;
        newColor.a = 0f;
        _fade.color = newColor;
        // amount is the target alpha; SetUpdate(true) runs the tween on unscaled time, so it still
        // runs while timeScale is 0.
        _fade.DOFade(amount, time).OnComplete(OnCompleteOrKill).SetUpdate(true);
    }
    public void FadeOut(Color color, float time = 1f)
    {
        if (_fading)
            return;
        _fading = true;
        _fade.DOKill();
        Color newColor = color;
        newColor.a = 1f;
        _fade.color = newColor;
        _fade.DOFade(0f, time).OnComplete(OnCompleteOrKill).SetUpdate(true);
    }

    private void OnCompleteOrKill()
    {
        _fading = false;
    }
}
