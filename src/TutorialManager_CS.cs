/*
 * Runs the first tutorial for a single player as one coroutine. Its stages show instructions and
 * spawn waves while waiting for the player to move, clear the cargo wave, take a power-up, switch
 * weapons and use the Black Paradox. It then saves completion and loads the game level. Start
 * destroys the manager instead when the tutorial is done or player 2 is active. Player events set
 * flags that the routine polls.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class TutorialManager_CS : MonoBehaviour
{

    [SerializeField] private Tutorial_GUI_CS _gui;
    [SerializeField] private Tutorial_Wave_CS _wave;
    [SerializeField] private Tutorial_big_Wave_CS _cargoWave;
    [SerializeField] private Weapon_CS _cargoWeapon;
    private Player_CS _player;
    private Rewired.Player _rewiredPlayer;
    private CollectiblePowerUp_CS _powerup;
    private bool _weaponSwitched, _blackParadoxUsed;
    private float _chargeTime;


    void Start()
    {
        _player = LevelManager_CS.Instance.GetPlayer(0);
        _rewiredPlayer = LevelManager_CS.Instance.rewiredManager.players[0];
        if(!GameManager_cs.Instance.dataManager.GetFirstTutorialDone() && !GameManager_cs.Instance.GetPlayer2Active())
            StartCoroutine("TutorialRoutine");
        else
            Destroy(gameObject);
    }

    private void Update()
    {
        // Frame time accumulates; once it exceeds 1 the player heals 0.1 and the timer restarts,
        // giving about 0.1 health per second.
        if(_chargeTime > 1)
        {
            _player.Heal(0.1f);
            _chargeTime = 0;
        }
        _chargeTime += Time.deltaTime;
    }

    System.Collections.IEnumerator TutorialRoutine()
    {
        yield return new WaitForSeconds(3f);
        _gui.ShowPanel();
        _player.SetPlayable(true);
        _gui.ShowInstruction(0);
        float distance = 0;
        Vector3 lastPlayerPosition = _player.transform.position;

        // Per-frame movement is summed, so the stage ends after 5 units travelled in total, not 5
        // units from the start point.
        while (distance < 5)
        {
            distance += (_player.transform.position - lastPlayerPosition).magnitude;
            lastPlayerPosition = _player.transform.position;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2f);
        _gui.HideInstruction(0);
        _gui.ShowInstruction(1);
        Base_Wave_CS wave = SpawnAWave(_wave);

        yield return new WaitForSeconds(6f);
        Base_Wave_CS wave2 = SpawnAWave(_cargoWave);
        float elapsedTime = 0;

        // Unity's null check turns true once the cargo wave object is destroyed. Until then, a
        // basic wave spawns every 8 seconds.
        while(wave2 != null)
        {


            elapsedTime += Time.deltaTime;
            if (elapsedTime > 8f)
            {
                elapsedTime = 0;
                SpawnAWave(_wave);
            }

            yield return new WaitForEndOfFrame();
        }
        // A CollectiblePowerUp_CS is expected in the scene by now. It gets the cargo weapon, and
        // StopPowerup disables it after 12 seconds if it is still there.
        _powerup = FindObjectOfType<CollectiblePowerUp_CS>();
        _powerup.SetWeapon(_cargoWeapon);
        Invoke("StopPowerup", 12f);
        _gui.HideInstruction(1);
        _gui.ShowInstruction(2);

        yield return new WaitForSeconds(1f);

        // Wait powerup

        yield return new WaitUntil(()=> { return _powerup == null; });

        wave = SpawnAWave(_wave);

        yield return new WaitWhile(()=> {return wave != null; });

        _gui.HideInstruction(2);
        _gui.ShowInstruction(3);
        yield return new WaitForSeconds(1f);

        // Subscribing only here means earlier switches don't count. Because elapsedTime carries
        // over from the cargo loop, the first extra wave can come sooner than 8 seconds.
        _player.OnPlayerWeaponSwitch += OnSwitchWeapon;
        while (!_weaponSwitched)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > 8f)
            {
                elapsedTime = 0;
                SpawnAWave(_wave);
            }

            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(2f);

        _gui.HideInstruction(3);
        _player.enemyHit(10000);

        _gui.ShowInstruction(4);
        yield return new WaitForSeconds(1f);

        _player.OnPlayerParadoxChange += BlackParadoxChange;
        wave = SpawnAWave(_wave);
        elapsedTime = 0;

        // In this stage a basic wave spawns every 3 seconds until the paradox-change event fires.
        while (!_blackParadoxUsed)
        {
            if (elapsedTime > 3f)
            {
                elapsedTime = 0;
                SpawnAWave(_wave);
            }
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // If no BlackParadox_CS is found, bp is null and the wait below ends at once.
        BlackParadox_CS bp = FindObjectOfType<BlackParadox_CS>();

        yield return new WaitUntil(()=> { return bp == null; });


        _gui.HideInstruction(4);
        _gui.ShowInstruction(5);

        yield return new WaitForSeconds(7f);
        _gui.HideInstruction(5);
        _gui.HidePanel();


        yield return new WaitForSeconds(3);
        // Both the flag and the saved state are set before the load request.
        GameManager_cs.Instance.TutorialJustCompleted = true;
        GameManager_cs.Instance.dataManager.SetFirstTutorialDone();
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.GameLevel);
    }

    void OnSwitchWeapon()
    {
        _weaponSwitched = true;
    }

    void BlackParadoxChange()
    {
        _blackParadoxUsed = true;
    }

    void StopPowerup()
    {
        if(_powerup != null)
            _powerup.enabled = false;
    }

    Base_Wave_CS SpawnAWave(Base_Wave_CS w)
    {
        Base_Wave_CS wave = Instantiate<Base_Wave_CS>(w);
        wave.Spawn();
        return wave;
    }

    /// <summary>
    /// The GUI sits on its own object, so it is destroyed with the manager, including when Start
    /// skips the tutorial.
    /// </summary>
    private void OnDestroy()
    {
        if(_gui != null)
            Destroy(_gui.gameObject);
    }
}
