/*
 * Game-over screen. GameOverPanel_CS fills each boss preview slot with its index, coin value and
 * beaten state. Show opens the panel once: it fills the stats, muffles the music and puts focus on
 * Retry. Selecting a slot records its index on the panel, clears every slot's selector, lights its
 * own and shows that boss's description. Selecting Retry or Menu relights the last recorded slot.
 * UICancel from either active player moves focus to the garage button, and the confirm prompt
 * follows player 1's controller type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BossPreview_GO_CS : MonoBehaviour, UnityEngine.EventSystems.ISelectHandler, UnityEngine.EventSystems.IDeselectHandler
{
    [SerializeField] private GameObject _selector;
    [SerializeField] private GameObject _busted;
    [SerializeField] private Text _credits;

    private int _idx;
    GameOverPanel_CS _gameOverPanel;

    void Awake()
    {
        _selector.SetActive(false);
        _busted.SetActive(false);
        // Cached for Select; OnSelect looks the panel up again.
        _gameOverPanel = GetComponentInParent<GameOverPanel_CS>();
    }

    /// <summary>
    /// Only ever turns the selector on; Deselect is the only way to turn it off. The busted marker
    /// shows a boss already beaten.
    /// </summary>
    public void Set(int idx, int credits, bool busted, bool selected = false)
    {
        _idx = idx;
        _credits.text = credits.ToString();
        _busted.SetActive(busted);

        if (selected)
            _selector.SetActive(true);
    }

    public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Clears every selector first, so that Select below leaves only this slot lit.
        GetComponentInParent<GameOverPanel_CS>().SetLastBossSelected(_idx);
        Select();
    }
    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData) { Deselect(); }

    public void Select()
    {
        _selector.SetActive(true);
        _gameOverPanel.SetDescription(_idx);
    }

    public void Deselect()
    {
        _selector.SetActive(false);
    }
}

public class GameOverPanel_CS : MonoBehaviour
{
    [SerializeField] private Image _fade;
    [SerializeField] private RectTransform _panel;
    [SerializeField] private Transform _retry;
    [SerializeField] private Transform _menu;
    [SerializeField] private Button _garageButton;
    [SerializeField] private GameOverStats_CS stats;
    /// <summary>
    /// Index i here matches the slot index given in Start, which links each slot to its description
    /// and name sprite.
    /// </summary>
    [SerializeField] private BossPreviewData[] _bossesData;
    [SerializeField] private Text _bossDescription;
    [SerializeField] private Image _bossName;

    [SerializeField] private GameObject _confirmButtonKeyboard;
    [SerializeField] private GameObject _confirmButtonJoypad;

    private Rewired.Player _player1;
    private Rewired.Player _player2;
    private CanvasGroup _canvasGroup;

    private bool _isOpen;
    /// <summary>
    /// Defaults to 0, so the first boss is relit if a button gains focus before any slot has been
    /// selected.
    /// </summary>
    int _lastBossSelected;

    void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += OnControllerChange;
    }

    void Start()
    {
        _player1 = LevelManager_CS.Instance.rewiredManager.players[0];

        // _player2 stays null while player 2 is inactive; Update reads it only under the same
        // check.
        if (GameManager_cs.Instance.GetPlayer2Active())
            _player2 = LevelManager_CS.Instance.rewiredManager.players[1];

        // Each slot gets its array index, which later indexes _bossesData in SetDescription. The
        // slots start at the first level, 2, so slot i holds the boss of level i + 2, beaten once
        // the run is past that level.
        for (int i = 0; i < _bossesData.Length; i++)
            _bossesData[i].slot.Set(i, _bossesData[i].prefab.Coins, i + 2 < LevelManager_CS.Instance.GetCurrentLevel() ? true : false);

        // Called once with player 1's current controller type, so the prompt is correct before any
        // change event arrives.
        OnControllerChange(0, LevelManager_CS.Instance.rewiredManager.GetPlayerControllerType(0));
    }

    public void Show()
    {
        // _isOpen is set only here and never cleared in this class, so the panel opens at most
        // once per instance.
        if (!_isOpen)
        {
            // Runs before anything else because SetTexts reads the run's stats and then resets
            // them.
            stats.SetTexts();
            SoundManager_cs.Instance.LowPassMusic(true);
            GameManager_cs.Instance.dataManager.SetPlayerDied(true);
            _retry.GetComponent<Button>().Select();

            _isOpen = true;
            Extension_Methods_CS.ActivateCanvas(_canvasGroup, 1f);
            // Slides in over 0.2 s of unscaled time, so it moves even while timeScale is 0; the
            // camera blur starts only once the panel is in place.
            _panel.DOAnchorPos(new Vector2(0f, -25f), 0.2f).SetUpdate(true).OnComplete(()=>
            {
                CameraShakeAndEffects_CS.Instance.Blur(true);
            });
        }
    }

    public void SetDescription(int idx)
    {
        _bossDescription.text = _bossesData[idx].description;
        _bossName.sprite = _bossesData[idx].nameSprite;
    }

    public void OnSelectButton(int idx)
    {
        // idx 0 is Retry and any other value is Menu; the label at child 0 turns white and the
        // first child of child 1 is shown.
        if (idx == 0)
        {
            _retry.GetChild(0).GetComponent<Text>().color = Color.white;
            _retry.GetChild(1).GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            _menu.GetChild(0).GetComponent<Text>().color = Color.white;
            _menu.GetChild(1).GetChild(0).gameObject.SetActive(true);
        }

        // Moving focus from a slot to a button fires that slot's OnDeselect, so this call relights
        // the last slot and refreshes its description.
        _bossesData[_lastBossSelected].slot.Select();
    }

    public void OnDeselectButton(int idx)
    {
        if (idx == 0)
        {
            // The label returns to the shared textColor parsed by GUI_Manager_CS.
            _retry.GetChild(0).GetComponent<Text>().color = GUI_Manager_CS.textColor;
            _retry.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            _menu.GetChild(0).GetComponent<Text>().color = GUI_Manager_CS.textColor;
            _menu.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }
    }

    public void Retry()
    {
        LevelManager_CS.Instance.Restart();
    }

    public void Menu()
    {
        LevelManager_CS.Instance.Exit();
    }

    void Update()
    {
        if (_isOpen)
        {
            if (_player1.GetButtonDown("UICancel"))
                _garageButton.Select();

            if (GameManager_cs.Instance.GetPlayer2Active())
            {
                if (_player2.GetButtonDown("UICancel"))
                    _garageButton.Select();
            }
        }
    }

    public void SetLastBossSelected(int idx)
    {
        _lastBossSelected = idx;

        foreach (var boss in _bossesData)
            boss.slot.Deselect();
    }

    private void OnControllerChange(int playerID, Rewired.ControllerType type)
    {
        if (playerID == 0)
        {
            // Only player 1's changes swap the prompt, and any type other than keyboard shows the
            // joypad prompt.
            if (type == Rewired.ControllerType.Keyboard)
            {
                _confirmButtonKeyboard.SetActive(true);
                _confirmButtonJoypad.SetActive(false);
            }
            else
            {
                _confirmButtonKeyboard.SetActive(false);
                _confirmButtonJoypad.SetActive(true);
            }
        }
    }
}
