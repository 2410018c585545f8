/*
 * Runs one level scene: it sizes the play area from the camera, flies the players in, and starts
 * the waves once any tutorial is gone. Only after the fly-in ends do the players get control. The
 * level number lives in GameManager_cs, so the increment in LevelEnd survives reloading the level
 * scene. BossDefeated either schedules a power-up or, from level 6, rolls the credits. A death of
 * both players leads to a skippable delay and the game-over panel, and short timers debounce
 * pausing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Rewired;

public class LevelManager_CS : MonoBehaviour
{
    #region Singleton
    private static LevelManager_CS _instance;
    public static LevelManager_CS Instance => _instance;
    #endregion

    #region SerializedFields
    [SerializeField]
    private GameOverPanel_CS _gameOverPanel;
    [SerializeField]
    private WavesController_CS _wavesController;
    [SerializeField]
    private Player_CS _playerFake;
    [SerializeField]
    private Credits_CS _credits;
    [SerializeField]
    private TutorialManager_CS _tutorial;
    [SerializeField]
    private DemoEnd_CS _demoEnd;
    #endregion

    #region PrivateFields
    bool changeRoutineActive = false;
    #endregion

    public Action OnGameFinished;

    #region PublicFields
    public RewiredManager_CS rewiredManager;
    public Player_CS[] players;
    public PowerupSpawner_CS powerupSpawner;
    #endregion

    #region PrivateFields
    bool player2Active = false;

    Vector2 _maxScreenPosition;
    Vector2 _minScreenPosition;

    [SerializeField]
    PauseManager_CS pauseMan;
    bool paused = false;

    private float PlayTime = 0;
    #endregion

    #region Getters
    public Vector3 MaxScreenPosition { get { return _maxScreenPosition; } }
    public Vector3 MinScreenPosition { get { return _minScreenPosition; } }

    /// <summary>
    /// Forwards to the persistent GameManager_cs field, so every level scene reads and changes the
    /// same number.
    /// </summary>
    int _currentLevel { get { return GameManager_cs.Instance.currentLevel; } set { GameManager_cs.Instance.currentLevel = value; } }
    bool _gameOver;
    public bool GameOver { get { return _gameOver; } }
    #endregion

    bool _levelEnd;
    bool canPause = true;

    private void Awake()
    {
        if (_instance == null) { _instance = this; }
        else { Destroy(gameObject); return; }

        foreach (Player_CS player in players)
        {
            // Players stay unplayable until the fly-in in Start has finished.
            player.SetPlayable(false);
        }
    }

    IEnumerator Start()
    {
        Camera camera = Camera.main;

        // The viewport corners at depth 10 give the world-space play bounds. They are kept as
        // Vector2, so the Vector3 getters return z 0.
        Vector3 max = camera.ViewportToWorldPoint(new Vector3(1, 1, 10));
        Vector3 min = camera.ViewportToWorldPoint(new Vector3(0, 0, 10));

        _maxScreenPosition = max;
        _minScreenPosition = min;

        player2Active = GameManager_cs.Instance.GetPlayer2Active();
        if (!player2Active)
        {
            players[1].gameObject.SetActive(false);
            // Players start 2 units left of the visible edge, and the tween below moves them 7
            // units right over 3 seconds.
            players[0].transform.position = new Vector3(MinScreenPosition.x - 2f, 0f, 0f);
        }
        else
        {
            players[0].transform.position = new Vector3(MinScreenPosition.x - 2f, 2.5f, 0f);
            players[1].transform.position = new Vector3(MinScreenPosition.x - 2f, -2.5f, 0f);
        }

        bool playersInPosition = false;
        foreach (Player_CS player in players)
        {
            if (player.gameObject.activeSelf)
            {

                player.transform.DOMoveX(7f, 3f).SetRelative().SetEase(Ease.OutBack).OnComplete(() => {
                    playersInPosition = true;
                });
            }
        }

        rewiredManager.SetPlayers();
        // The order matters. After 2.5 seconds, the waves start once the tutorial object is
        // destroyed, because a destroyed Unity object compares equal to null. Control is given
        // only after the fly-in has ended.
        yield return new WaitForSeconds(2.5f);

        yield return new WaitUntil(() => _tutorial == null);
        _wavesController.StartSpawn();

        yield return new WaitUntil(() => playersInPosition);

        foreach (Player_CS player in players)
        {
            if (player.gameObject.activeSelf)
            {
                player.SetPlayable(true);
            }
        }

        Rewired.ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;

        if (_currentLevel == 0)
        {
            GameManager_cs.Instance.dataManager.ResetGameOverStats();
        }
    }

    public Player_CS GetPlayer(int idx)
    {
        return players[idx];
    }

    public Player_CS GetNearestPlayer(Vector3 position)
    {
        var p1 = Vector3.Distance(players[0].transform.position, position);
        var p2 = Vector3.Distance(players[1].transform.position, position);

        // An inactive player is treated as infinitely far away. If neither player is active,
        // _playerFake is returned, and on a tie player 0 wins.
        if (!players[0].gameObject.activeSelf) p1 = float.MaxValue;
        if (!players[1].gameObject.activeSelf) p2 = float.MaxValue;

        if (p1 == float.MaxValue && p2 == float.MaxValue) return _playerFake;
        else if (p2 < p1) return players[1];
        else return players[0];
    }

    public void BossDefeated(Vector3 position)
    {
        // Levels start at 2 and LevelEnd adds 1, so bosses on levels 2 to 5 drop a power-up and
        // the boss on level 6 ends the game. Stopping first keeps a single pending spawn, which
        // appears 4 seconds later.
        if (_currentLevel < 6)
        {
            StopCoroutine("SpawnPowerups");
            StartCoroutine("SpawnPowerups", position);
        }
        else
        {
            Instantiate(_credits); //Final ending (spawned once)
            GameManager_cs.Instance.SetGameCompleted();

            //custom analytics
            if (OnGameFinished != null) OnGameFinished();
        }
    }

    IEnumerator SpawnPowerups(Vector3 position)
    {
        yield return new WaitForSeconds(4f);
        GameManager_cs.Instance.powerupManager.spawner.SpawnPowerup(position);
    }

    public void LevelEnd()
    {
        _levelEnd = true;
        // PlayTime counts scaled seconds since this component started. It is added to the stored
        // total here and also on game over.
        GameManager_cs.Instance.dataManager.AddPlayTime(PlayTime);
        // Incremented before the analytics call, so the call reports the level about to start.
        _currentLevel++;
        RevivePlayers();
        CustomAnalytics_CS.Instance.LevelEnd(_currentLevel, player2Active);
        StartCoroutine("LevelEndRoutine");
    }

    IEnumerator LevelEndRoutine()
    {
        players[0].SetPlayable(false);
        players[0].transform.DOMove(new Vector3(-6f, 0f, 0f), 2f);
        if (player2Active)
        {
            players[1].SetPlayable(false);
            players[1].transform.DOMove(new Vector3(-10f, -2.5f, 0f), 2f);
        }

        // Players gather for 2 seconds, then player 0 exits right over 1.5 seconds, and only after
        // that is the next level scene loaded.
        yield return new WaitForSeconds(2f);
        players[0].transform.DOMove(new Vector3(20f, 0f, 0f), 1.5f).SetEase(Ease.InQuint);

        yield return new WaitForSeconds(1.5f);
        SoundManager_cs.Instance.StopEffects();
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
    }

    public void RevivePlayers()
    {
        players[0].Revive();
        if (player2Active) players[1].Revive();
    }

    public int GetCurrentLevel()
    {
        return _currentLevel;
    }

    public void PlayerDead()
    {
        // Game over needs both players dead. When only one is dead, both players' attack
        // multipliers are reset.
        if (!players[0].IsAlive() && !players[1].IsAlive())
        {
            _gameOver = true;
            SoundManager_cs.Instance.OnDeath();
            StopCoroutine("DeadRoutine");
            StartCoroutine("DeadRoutine");
        }
        else
        {
            players[0].ResetAttackMultiPlayer();
            players[1].ResetAttackMultiPlayer();
        }
    }

    IEnumerator DeadRoutine()
    {
        _wavesController.Stop();
        float elapsed = 0f;

        while (elapsed < 3.3f)
        {
            // After 1.2 seconds, a Fire or UISubmit press from either controller player pushes
            // elapsed past 3.3 and ends the wait. Without a press, the panel appears after 3.3
            // seconds.
            if (elapsed > 1.2f && ( (rewiredManager.players[0] != null && (rewiredManager.players[0].GetButtonDown("Fire") || rewiredManager.players[0].GetButtonDown("UISubmit")))
                || (rewiredManager.players[1] != null && (rewiredManager.players[1].GetButtonDown("Fire") || rewiredManager.players[1].GetButtonDown("UISubmit"))) ))
            {
                elapsed = float.MaxValue;
            }

            yield return new WaitForEndOfFrame();
            elapsed += Time.deltaTime;
        }

        SoundManager_cs.Instance.StopEffects();
        GameManager_cs.Instance.dataManager.AddPlayTime(PlayTime);
        CustomAnalytics_CS.Instance.GameOver(_currentLevel, players[0].GetChipsLevel(), player2Active);
        _gameOverPanel.Show();
    }

    public void pauseGame()
    {
        if (GameManager_cs.Instance.GameCompleted || _levelEnd) return;

        if (!changeRoutineActive) //espera a que se acabe la corutina para ejecutarse de nuevo
        {
            if (!paused) //pausa desde gameplay siempre
            {
                if (canPause)
                {
                    // Pausing needs canPause, which is false for 0.04 seconds after an unpause.
                    pauseMan.SetPause(!paused);
                    StartCoroutine("changePauseBool");
                }
            }
            else if (ReInput.controllers.GetControllerCount(ControllerType.Joystick) >= 1 || !player2Active)
            {
                // Unpausing is allowed in single player, and in two player only while at least one
                // joystick is connected.
                pauseMan.SetPause(!paused);
                StartCoroutine("changePauseBool");
                canPause = false;
                Invoke("ResetCanPause", 0.04f);
            }
        }
    }

    IEnumerator changePauseBool()
    {
        // paused flips only after 0.05 real seconds, which Time.timeScale does not affect. Until
        // then GetPaused lags behind SetPause and further calls are ignored.
        changeRoutineActive = true;
        yield return new WaitForSecondsRealtime(.05f);
        changeRoutineActive = false;
        paused = !paused;
    }

    public void stopChangeBoolRoutine()
    {
        // Cancels a pending flip, so paused keeps its old value while new calls are accepted
        // again.
        StopCoroutine("changePauseBool");
        changeRoutineActive = false;
    }

    public void ResetCanPause()
    {
        canPause = true;
    }

    public bool GetPaused()
    {
        return paused;
    }

    public void Restart()
    {
        // Restores normal speed and then reloads this scene directly, without the loading screen;
        // the level ends at 2, the first level.
        Time.timeScale = 1;
        _currentLevel = 0;
        _currentLevel = 2;
        GameManager_cs.Instance.powerupManager.ResetItems();
        SoundManager_cs.Instance.StopEffects();
        CustomAnalytics_CS.Instance.GameStart(player2Active); //reset
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Exit()
    {
        _currentLevel = 0;
        _currentLevel = 2;
        Time.timeScale = 1;
        GameManager_cs.Instance.powerupManager.ResetItems();
        SoundManager_cs.Instance.StopEffects();
        // Goes through the loading screen, after which GameManager_cs also resets the level,
        // because the target is not the game level.
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.CarSelect);
    }

    private void Update()
    {
        PlayTime += Time.deltaTime;
    }

    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        // Pauses a two-player game automatically when no joystick is left connected.
        if(ReInput.controllers.GetControllerCount(ControllerType.Joystick) < 1 && player2Active && !paused)
        {
            pauseGame();
        }
    }

    private void OnDestroy()
    {
        // The controller event is static: a level left behind must not keep pausing through it.
        Rewired.ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }

    public void ShowDemoEnd()
    {
        _levelEnd = true;
        StartCoroutine("DemoEndRoutine");
    }

    IEnumerator DemoEndRoutine()
    {
        yield return new WaitForSeconds(5f);
        GUI_Manager_CS.Instance.FadeIn(Color.black, 1f, 1f);
        // Waits for the fade to black to complete before showing the demo end and fading back.
        yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);

        _demoEnd.Show();
        GUI_Manager_CS.Instance.FadeOut(Color.black, 1f);
    }
}
