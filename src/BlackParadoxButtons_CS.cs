/*
 * Shows one of two prompt sets for a single player, a gamepad set or a keyboard set, and makes it
 * blink while shown. ShowButtons stores the player id and picks the set through
 * OnControllerChange, which the rewired manager also calls whenever any player's controller type
 * changes. FlashRoutine then toggles whichever set is current, and HideButtons stops the blinking
 * and hides that set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class BlackParadoxButtons_CS : MonoBehaviour {

    [SerializeField] private GameObject _xboxButtons;
    [SerializeField] private GameObject _keyboardButtons;
    private GameObject _currentButtons;

    private bool _active = false;

    private int _playerID;

    private void Awake() {
        _xboxButtons.SetActive(false);
        // The keyboard set's label pulses between its own scale and 0.6 every 0.3 s, with no end.
        _keyboardButtons.GetComponentInChildren<Text>().transform.DOScale(0.6f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += OnControllerChange;
    }

    public void ShowButtons(int id) {
        if(_active == false) {
            _active = true;
            _playerID = id;
            // _playerID is set first because the handler ignores every other player. _active is
            // set first so that the handler switches the chosen set on.
            OnControllerChange(id, LevelManager_CS.Instance.rewiredManager.GetPlayerControllerType(id));
            // Stops any earlier loop so that only one blink cycle runs.
            StopCoroutine("FlashRoutine");
            StartCoroutine("FlashRoutine");
        }
    }
    public void HideButtons() {
        StopCoroutine("FlashRoutine");
        _active = false;
        if(_currentButtons != null)
            _currentButtons.SetActive(false);
    }

    private IEnumerator FlashRoutine() {
        _active = true;
        while(true) {
            yield return new WaitForSeconds(5f);
            // Each cycle keeps the set visible for 5 s and hidden for 12 s, which repeats every 17
            // s until stopped.
            _currentButtons.SetActive(false);
            yield return new WaitForSeconds(12f);
            _currentButtons.SetActive(true);
        }
    }

    private void OnControllerChange(int playerID, Rewired.ControllerType type) {
        if(_playerID == playerID) {
            if(type == Rewired.ControllerType.Joystick) {
                // While inactive, a controller switch only changes which set is current and does
                // not show it.
                if(_active) {
                    _xboxButtons.SetActive(true);
                }
                _keyboardButtons.SetActive(false);
                _currentButtons = _xboxButtons;
            } else {
                if(_active)
                    _keyboardButtons.SetActive(true);
                _xboxButtons.SetActive(false);
                _currentButtons = _keyboardButtons;
            }
        }
    }

    /// <summary>
    /// Removes the handler so the manager no longer calls into this destroyed object.
    /// </summary>
    private void OnDestroy() {
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange -= OnControllerChange;
    }
}
