/*
 * Keeps one game-wide manager alive across scene loads. It holds the current level number, the
 * scene being shown and the scene being loaded, plus the data and power-up managers. Scene changes
 * go through LoadSceneWithLoadingScreen, which records the target and adds the loading scene.
 * SceneLoaded then finishes the change, either returning stored power-ups between levels or
 * selecting the garage in the main menu, and clears the loading flag. StorePowerups acts only
 * between those two calls, while currentScene and nextScene are both GameLevel.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager_cs : MonoBehaviour
{

    //PUBLIC

    private static GameManager_cs _instance;
    public static GameManager_cs Instance { get { return _instance; } }

    public DataManager_CS dataManager;
    public PowerupManager_CS powerupManager;

    //PRIVATE
    private bool player2Active;

    public int currentLevel;
    [HideInInspector]
    public BuildScene currentScene;
    [HideInInspector]
    public BuildScene nextScene;
    
    private bool _loadinScene;
    private bool _gameCompleted;

    //GETTERS
    public bool GameCompleted { get { return _gameCompleted; } }
    public bool TutorialJustCompleted { get; set; }

    private void Awake()
    {
        //SINGLETON
        if (_instance == null)
        {
            // Only the first instance survives scene loads. Later copies destroy themselves and
            // return before resetting currentLevel, so the level number carries over.
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        //SINGLETON END

        currentLevel = 2; //El primer nivel es el nivel 2 porque es ezponencial, entonces 1^2=1 (pero el nivel 1 no existe) y 2^2=4
        // Assumes BuildScene values match scene build indices.
        currentScene = (BuildScene)SceneManager.GetActiveScene().buildIndex;

        Settings();
    }

    void Update()
    {

    }

    private void Settings()
    {
        Cursor.visible = false;
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void LoadSceneWithLoadingScreen(BuildScene sceneToLoad)
    {
        // Further requests are dropped until SceneLoadedRoutine clears the flag.
        if (!_loadinScene)
        {
            _loadinScene = true;
            nextScene = sceneToLoad;
            LoadLoadingLevel();
        }
    }

    public void LoadLoadingLevel()
    {
        SceneManager.LoadSceneAsync((int)BuildScene.LoadingScene, LoadSceneMode.Additive);
    }

    public void SceneLoaded(BuildScene current)
    {
        StartCoroutine("SceneLoadedRoutine", current);
    }

    IEnumerator SceneLoadedRoutine(BuildScene current)
    {
        if (TutorialJustCompleted)
        {
            TutorialJustCompleted = false;
            SceneManager.LoadScene((int)BuildScene.GameLevel);
        }

        else if (currentScene == BuildScene.GameLevel && nextScene == BuildScene.GameLevel)
        {
            // The new level's LevelManager_CS must have run Awake before stored power-ups can be
            // handed back to its players.
            yield return new WaitUntil(() => LevelManager_CS.Instance != null);
            powerupManager.ReassignItems();
        }
        else if(currentScene ==  BuildScene.GameLevel && nextScene == BuildScene.MainScene)
        {
            // Waits briefly so the menu scene's objects exist before searching for MainMenu_CS;
            // the garage is not selected after a completed game.
            yield return new WaitForSeconds(0.2f);
            var menu = FindObjectOfType<MainMenu_CS>();
            if (!_gameCompleted)
            {
                menu.SelectGarageOnStart();
            }
        }

        currentScene = current;
        _loadinScene = false;
        _gameCompleted = false;
        GUI_Manager_CS.Instance.EventSystem.enabled = true;
        // Leaving the level scene resets progress to the first level, 2.
        if (current != BuildScene.GameLevel) currentLevel = 2;
    }

    public void StorePowerups()
    {
        if (currentScene == BuildScene.GameLevel && nextScene == BuildScene.GameLevel)
        {
            powerupManager.StoreItems(LevelManager_CS.Instance.GetPlayer(0).GetItems().ToArray(), 0);
            if (player2Active) powerupManager.StoreItems(LevelManager_CS.Instance.GetPlayer(1).GetItems().ToArray(), 1);
        }
    }

    public void SetGameCompleted()
    {
        _gameCompleted = true;
    }

    public void SetPlayer2Active(bool b)
    {
        player2Active = b;
    }

    public bool GetPlayer2Active()
    {
        return player2Active;
    }

    public bool IsLoading()
    {
        return _loadinScene;
    }
}
