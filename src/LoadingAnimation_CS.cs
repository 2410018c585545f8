/*
 * Plays the transition between scenes. Start picks one of three coroutines from the game manager's
 * current and next scene. Each coroutine fades the screen, loads the next scene with activation
 * held back, reports the load to the game manager, and finally lets the scene activate. Update
 * turns load progress into smoothed percentage text. During a level-to-level warp, Update also
 * speeds up the animator and lets either player skip straight to LoadGame. DOTween drives
 * controller rumble through GetVibration and SetVibration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingAnimation_CS : MonoBehaviour
{
	/* Serialized Fields */
	[SerializeField] private Camera _mainCamera;

	[SerializeField] private Animator _animator;
	[SerializeField] private RectTransform _carLoadingAnimation;
	[SerializeField] private GameObject _menuFromGameAnimation;
	[SerializeField] private Text _menuFromGameLoadingText;

	/* Used Classes */
	private GameManager_cs GameManager { get { return GameManager_cs.Instance; } }
	private Rewired.Player _player1;
	private Rewired.Player _player2;

	/* LoadingAnimationVariables */
	private bool _canBeStopped;
	private bool _exit;
	private AsyncOperation _loadingProcess;
	private Text _loadingText;
	private float _currentProgress;
	private float _lastTextUpdate;
	private bool _isWarp;
	private float _rumbleAmount;
	private Tweener _tweener;

	/* Awake */
	private void Awake()
	{
		_player1 = ReInput.players.GetPlayer(0);
		_player2 = ReInput.players.GetPlayer(1);
	}

	/* Start */
	private void Start()
	{
		if (GameManager.currentScene == BuildScene.MainMenu && GameManager.nextScene == BuildScene.GameLevel)
		{
			StartCoroutine("LoadGameFromMenu");
		}
		else if (GameManager.currentScene == BuildScene.GameLevel && GameManager.nextScene == BuildScene.MainMenu)
		{
			StartCoroutine("LoadMenuFromGame");
		}
		else if (GameManager.currentScene == BuildScene.GameLevel && GameManager.nextScene == BuildScene.GameLevel)
		{
			StartCoroutine("LoadGameFromGame");
		}
	}

	/* Coroutines */
	IEnumerator LoadGameFromMenu()
	{
		_carLoadingAnimation.gameObject.SetActive(true);
		_carLoadingAnimation.DOAnchorPos(Vector2.zero, 0.4f).SetEase(Ease.OutBounce);
		_loadingText = _carLoadingAnimation.GetComponentInChildren<Text>();
		_loadingProcess = SceneManager.LoadSceneAsync((int)GameManager.nextScene);
		// With activation held, Unity stops progress at 0.9, which is why the wait below tests 0.9
		// rather than 1.
		_loadingProcess.allowSceneActivation = false;
		yield return new WaitUntil(() => _loadingProcess.progress >= 0.9f);
		// This also waits for the smoothed display in Update to reach 100%, so the text finishes
		// before the fade starts.
		yield return new WaitUntil(() => _currentProgress >= 1f);

		GUI_Manager_CS.Instance.FadeIn(Color.black, 1f, 1f);
		yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);

		GUI_Manager_CS.Instance.FadeOut(Color.black, 1);

		GameManager.SceneLoaded(BuildScene.GameLevel);

		_loadingProcess.allowSceneActivation = true;
		yield return null;
	}
	IEnumerator LoadMenuFromGame()
	{
		GUI_Manager_CS.Instance.FadeIn(Color.black, 1f, 1f);
		yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);

		SceneManager.UnloadSceneAsync((int)BuildScene.GameLevel);
		_mainCamera.gameObject.SetActive(true);

		GUI_Manager_CS.Instance.FadeOut(Color.black, 1);

		_loadingProcess = SceneManager.LoadSceneAsync((int)GameManager.nextScene);
		_loadingProcess.allowSceneActivation = false;

		_loadingText = _menuFromGameLoadingText;
		_menuFromGameAnimation.SetActive(true);

		// Exact equality is reached because MoveTowards lands exactly on its target of 1.
		yield return new WaitUntil(() => _currentProgress == 1);

		GUI_Manager_CS.Instance.FadeIn(Color.white, 1f, 0.2f);
		yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);

		GameManager.SceneLoaded(BuildScene.CarSelect);

		GUI_Manager_CS.Instance.FadeOut(Color.white, 0.2f);

		_loadingProcess.allowSceneActivation = true;
	}
	IEnumerator LoadGameFromGame()
	{
		_mainCamera.gameObject.SetActive(true);

		GUI_Manager_CS.Instance.FadeIn(Color.white, 1f, 1f);
		yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);

		SoundManager_cs.Instance.LoadingLevel();

		_isWarp = true;

		GameManager.StorePowerups();

		AsyncOperation unload = SceneManager.UnloadSceneAsync((int)BuildScene.GameLevel);
		yield return new WaitUntil(() => unload.isDone);

		GUI_Manager_CS.Instance.FadeOut(Color.white, 1);
		// Rumble ramps from its current level to 0.7 over 8 seconds, and each step passes through
		// SetVibration.
		_tweener = DOTween.To(GetVibration, SetVibration, 0.7f, 8f).SetEase(Ease.InQuad);

		_animator.gameObject.SetActive(true);
		_loadingProcess = SceneManager.LoadSceneAsync((int)GameManager.nextScene);
		_loadingProcess.allowSceneActivation = false;

		_animator.gameObject.SetActive(true);

		// Skipping opens after 2 seconds. With no skip, LoadGame starts after 5 more seconds, 7 in
		// all.
		yield return new WaitForSeconds(2);
		_canBeStopped = true;
		yield return new WaitForSeconds(5);

		StartCoroutine("LoadGame");
	}
	IEnumerator LoadGame()
	{
		GUI_Manager_CS.Instance.FadeIn(Color.black, 1f, 1f);
		yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);

		GUI_Manager_CS.Instance.FadeOut(Color.white, 1f);

		GameManager.SceneLoaded(BuildScene.GameLevel);

		_loadingProcess.allowSceneActivation = true;
	}

	/* Update */
	private void Update()
	{
		if (_loadingText != null)
		{
			// Moves the shown value by 0.009 per frame toward the real progress, counting 0.9 or
			// more as 1, so going from 0 to 100% takes about 112 frames.
			_currentProgress = Mathf.MoveTowards(_currentProgress, _loadingProcess.progress >= 0.9f ? 1 : _loadingProcess.progress, 0.009f);
			// The text refreshes about every 0.1 s of unscaled time, so it keeps counting even
			// when the time scale changes.
			if (_lastTextUpdate <= 0)
			{
				_loadingText.text = "LOADING " + (int)(_currentProgress * 100) + "%";
				_lastTextUpdate = 0.1f;
			}
			_lastTextUpdate -= Time.unscaledDeltaTime;
		}
		if (_isWarp)
			Warp();
	}

	/* Warp */
	private void Warp()
	{
		// Speed grows by 0.3 per second of scaled time, for example from 1 to 2.5 after five
		// seconds.
		_animator.speed += 0.3f * Time.deltaTime;
		if (_canBeStopped)
		{
			if (_player1 != null && _player1.GetButtonDown("UISubmit"))
			{
				// Stopping all coroutines ends the wait in LoadGameFromGame, so it does not start
				// LoadGame a second time. Clearing the flag ends the skip checks, and killing the
				// tween stops the rumble ramp.
				StopAllCoroutines();
				SoundManager_cs.Instance.SkipLoadingLevel();
				StartCoroutine("LoadGame");
				_canBeStopped = false;
				_tweener.Kill();
			}
			if (_player2 != null && _player2.GetButtonDown("UISubmit"))
			{
				StopAllCoroutines();
				SoundManager_cs.Instance.SkipLoadingLevel();
				StartCoroutine("LoadGame");
				_canBeStopped = false;
				_tweener.Kill();
			}
		}
	}

	public float GetVibration()
	{
		return _rumbleAmount;
	}
	/// <summary>
	/// Sets motors 0 and 1 for half a second per call, so the tween must keep calling it. Nothing
	/// is sent while CanRumble is false, and player 2 is only updated when active.
	/// </summary>
	public void SetVibration(float v)
	{
		_rumbleAmount = v;
		if (GameManager.dataManager.CanRumble)
		{
			_player1.SetVibration(0, _rumbleAmount, 0.5f);
			_player1.SetVibration(1, _rumbleAmount, 0.5f);
			if (GameManager.GetPlayer2Active())
			{
				_player2.SetVibration(0, _rumbleAmount, 0.5f);
				_player2.SetVibration(1, _rumbleAmount, 0.5f);
			}
		}
	}
}
