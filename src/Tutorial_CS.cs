/*
 * Shows the tutorial once, on first play. It picks keyboard or controller art by the joystick
 * count, freezes time and marks the tutorial done. It then fades in until player 0 presses submit,
 * fire, collect or pause, fades out and restores time.
 */
using UnityEngine;
using Rewired;
using UnityEngine.UI;

public class Tutorial_CS : MonoBehaviour {

	bool fadingIn;
	[SerializeField] CanvasGroup tut;
    [SerializeField] GameObject _controller;
    [SerializeField] GameObject _keyboard;

	// Use this for initialization
	void Start () {
		if (!GameManager_cs.Instance.dataManager.GetFirstTutorialDone()) {
            if (ReInput.controllers.GetControllerCount(ControllerType.Joystick) < 1)
            {
                _keyboard.SetActive(true);
                _controller.SetActive(false);
            }
            else
            {
                _keyboard.SetActive(false);
                _controller.SetActive(true);
            }
			Time.timeScale = 0;
			fadingIn = true;
			GameManager_cs.Instance.dataManager.SetFirstTutorialDone();
		}else{
			gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (fadingIn) {
			// Unscaled time is needed because timeScale is 0. At 5 alpha per second, a full fade
			// takes 0.2 s.
			if (tut.alpha < 1)
				tut.alpha += Time.unscaledDeltaTime*5;
		}else{
			if (tut.alpha > 0) {
				tut.alpha -= Time.unscaledDeltaTime*5;
				if (tut.alpha <= 0) {
					Time.timeScale = 1;
					gameObject.SetActive (false);
				}
			}
		}

		if (ReInput.players.GetPlayer (0).GetButton ("UISubmit") || ReInput.players.GetPlayer (0).GetButton ("Fire") || ReInput.players.GetPlayer (0).GetButton ("Collect") || ReInput.players.GetPlayer (0).GetButton ("Pause")) {
			fadingIn = false;
		}
	}
}
