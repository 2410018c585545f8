/*
 * Wraps the Rewired players for one or two local players: it fetches them, forwards rumble
 * requests and tracks which controller each player used last. SetPlayers must be called before
 * Update runs, since Update reads players[0] every frame and players[1] whenever player 2 is
 * active. Listeners of OnPlayer_ControllerChange receive the player index and the new type when a
 * player switches between keyboard and joystick.
 */
using System.Linq;
using Rewired;
using UnityEngine;

public class RewiredManager_CS : MonoBehaviour
{
    public Player[] players = new Player[2];

    public System.Action<int, ControllerType> OnPlayer_ControllerChange;

    /// <summary>
    /// Both flags start false, so a player whose first input is a keyboard raises the event, while
    /// one who starts on a joystick raises nothing; other controller types leave the flag
    /// unchanged.
    /// </summary>
    private bool _player0_isKeyboard;
    private bool _player1_isKeyboard;

    public bool CanRumble {  get { return GameManager_cs.Instance.dataManager.CanRumble; } }

    public void SetPlayers()
    {
        players[0] = ReInput.players.GetPlayer(0);
        if (GameManager_cs.Instance.GetPlayer2Active())
            players[1] = ReInput.players.GetPlayer(1);

    }

    /// <summary>
    /// SmallRumble drives motor 1 only, while the medium and big presets drive motors 0 and 1 with
    /// the same intensity and duration.
    /// </summary>
    public void SmallRumble(int playerIdx)
    {
        if(CanRumble)
            Rumble(playerIdx, 1, 0.3f, 0.2f);
    }

    public void MediumRumble(int playerIdx)
    {
        if (CanRumble)
        {
            Rumble(playerIdx, 0, 0.5f, 0.3f);
            Rumble(playerIdx, 1, 0.5f, 0.3f);
        }
    }

    public void BigRumble(int playerIdx)
    {
        if (CanRumble)
        {
            Rumble(playerIdx, 0, 0.6f, 0.6f);
            Rumble(playerIdx, 1, 0.6f, 0.6f);
        }
    }

    public void Rumble(int playerIdx, int motor, float intensity, float seconds)
    {
        // Vibration is sent only when rumble is enabled in the data manager, a level manager
        // exists, and that player's slot is filled and alive.
        if(CanRumble && LevelManager_CS.Instance != null && LevelManager_CS.Instance.players[playerIdx] != null && LevelManager_CS.Instance.GetPlayer(playerIdx).IsAlive())
            players[playerIdx].SetVibration(motor, intensity, seconds);
    }

    void Update()
    {
        #region Player 1 control type check
        Controller lastController = players[0].controllers.GetLastActiveController();
        if (lastController != null)
        {
            if (lastController.type == ControllerType.Keyboard && !_player0_isKeyboard)
            {
                _player0_isKeyboard = true;
                if (OnPlayer_ControllerChange != null)
                    OnPlayer_ControllerChange(0, lastController.type);
            }
            else if (lastController.type == ControllerType.Joystick && _player0_isKeyboard)
            {
                _player0_isKeyboard = false;
                if (OnPlayer_ControllerChange != null)
                    OnPlayer_ControllerChange(0, lastController.type);
            }
        }
        #endregion

        #region Player 2 control type check
        if (GameManager_cs.Instance.GetPlayer2Active())
        {
            lastController = players[1].controllers.GetLastActiveController();
            if (lastController != null)
            {
                if (lastController.type == ControllerType.Keyboard && !_player1_isKeyboard)
                {
                    _player1_isKeyboard = true;
                    if (OnPlayer_ControllerChange != null)
                        OnPlayer_ControllerChange(1, lastController.type);
                }
                else if (lastController.type == ControllerType.Joystick && _player1_isKeyboard)
                {
                    _player1_isKeyboard = false;
                    if (OnPlayer_ControllerChange != null)
                        OnPlayer_ControllerChange(1, lastController.type);
                }
            }    
        }
        #endregion
    }

    public ControllerType GetPlayerControllerType(int idx)
    {
        // Tries the last active controller first, then reports a joystick when any is attached,
        // then the type of the first assigned controller, and finally keyboard.
        if (players[idx].controllers.GetLastActiveController() != null)
            return players[idx].controllers.GetLastActiveController().type;
        else if (players[idx].controllers.joystickCount > 0)
            return ControllerType.Joystick;
        else if (players[idx].controllers.Controllers.FirstOrDefault() != null)
            return players[idx].controllers.Controllers.FirstOrDefault().type;
        else
            return ControllerType.Keyboard;
    }
}
