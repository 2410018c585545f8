/*
 * The first instance of this bootstrap object survives scene loads and opens the Menu scene. Any
 * later copy destroys itself before loading anything.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene_CS : MonoBehaviour
{
    static StartScene_CS _instance;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        SceneManager.LoadScene("Menu");
    }
}
