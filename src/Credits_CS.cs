/*
 * Plays the end-of-game credits scene. Start runs a timed intro of three explosions, a white fade,
 * meteor waves every five seconds and the credits theme, then starts MembersRoutine, which slides
 * each member group in and then out. BottomTextRoutine then swaps the bottom captions and fades to
 * black before loading car select. Update keeps the player inside a slanted band while the credits
 * show and polls the Pause button. Once skipping is allowed, that button removes the member groups
 * and jumps straight to the ending. _creditsEnd lets the ending routine start at most once,
 * whichever path reaches it first.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Credits_CS : MonoBehaviour
{
    [SerializeField] private GameObject _content;
    [SerializeField] private RectTransform _bottomText;
    [SerializeField] private RectTransform _first;
    [SerializeField] private RectTransform _second;
    [SerializeField] private RectTransform _third;
    [SerializeField] private RectTransform[] _membersGroups;
    [SerializeField] private Text _pressButton;

    [SerializeField] private MeteorWave_CS _meteorWave;
    [SerializeField] private BossExplosion_CS _explosion;

    private Player_CS _player;
    private Rewired.Player _rewiredPlayer1;

    private bool _clampMovement;
    private bool _canSkip;
    private bool _creditsEnd;

    private IEnumerator Start()
    {
        // The pause manager is destroyed before anything else, since Skip reads the same Pause
        // button.
        Destroy(FindObjectOfType<PauseManager_CS>());

        _player = LevelManager_CS.Instance.GetPlayer(0);
        _rewiredPlayer1 = LevelManager_CS.Instance.rewiredManager.players[0];

        SoundManager_cs.Instance.StopGameTheme();

        yield return new WaitForSeconds(0.8f);
        Instantiate(_explosion, new Vector3(-3f, 3f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(1.3f);
        Instantiate(_explosion, new Vector3(4f, 1f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(1.1f);
        Instantiate(_explosion, new Vector3(2f, -2.5f, 0f), Quaternion.identity);
        yield return new WaitForSeconds(2.5f);

        // Fades to opaque white over 2 s, and the wait below keeps the meteor spawn and the player
        // reset hidden behind the full white screen.
        GUI_Manager_CS.Instance.FadeIn(Color.white, 1f, 2f);
        yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);
        // InvokeRepeating finds the method by its string name, so renaming SpawnMeteors stops the
        // waves without an error; the first wave spawns at once, then one every 5 s.
        InvokeRepeating("SpawnMeteors", 0f, 5f);
        _player.transform.position = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        SoundManager_cs.Instance.PlayCreditsTheme();
        GUI_Manager_CS.Instance.FadeOut(Color.white, 2f);

        _clampMovement = true;
        _content.SetActive(true);
        GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(3f);
        // Parks the caption 200 units below its anchor so the OutBack tween pops it up to 0 with a
        // slight overshoot.
        _bottomText.anchoredPosition = new Vector2(_bottomText.anchoredPosition.x, -200f);
        _first.gameObject.SetActive(true);
        _bottomText.DOAnchorPosY(0f, 0.3f).SetEase(Ease.OutBack);

        // Started by name so that Skip can stop it with StopCoroutine("MembersRoutine"); the two
        // strings must match.
        StartCoroutine("MembersRoutine");

        _pressButton.DOFade(1f, 0.3f).SetEase(Ease.Flash).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);
        _pressButton.transform.DOScale(_pressButton.transform.localScale * 1.1f, 0.6f).SetLoops(-1, LoopType.Yoyo);

        yield return new WaitForSeconds(7f);
        // Skipping becomes possible only here, 7 s after the credits content appears.
        _canSkip = true;
    }

    private IEnumerator BottomTextRoutine()
    {
        // Set first so that a later Skip, or the end of MembersRoutine, does not start this
        // routine a second time.
        _creditsEnd = true;

        _pressButton.gameObject.SetActive(false);

        _first.gameObject.SetActive(false);
        _second.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);

        _bottomText.anchoredPosition = new Vector2(_bottomText.anchoredPosition.x, -200f);
        _second.gameObject.SetActive(false);
        _third.gameObject.SetActive(true);
        _bottomText.DOAnchorPosY(0f, 0.3f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(5f);

        GUI_Manager_CS.Instance.FadeIn(Color.black, 1f, 1f);
        yield return new WaitWhile(() => GUI_Manager_CS.Instance.IsFading);
        GameManager_cs.Instance.LoadSceneWithLoadingScreen(BuildScene.CarSelect);
    }

    private void SpawnMeteors()
    {
        Instantiate(_meteorWave);
    }

    private IEnumerator MembersRoutine()
    {
        // With three groups the timeline is: the first slides in at 2 s, the second at 10 s and
        // the third at 18 s, and the last leaves at 22 s, when the ending starts.
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < _membersGroups.Length; i++)
        {
            // The first group has no predecessor to slide out.
            if (i - 1 >= 0)
            {
                _membersGroups[i - 1].DOAnchorPosX(-2000f, 0.5f).SetEase(Ease.Linear);
                yield return new WaitForSeconds(4f);
            }
            _membersGroups[i].gameObject.SetActive(true);
            _membersGroups[i].anchoredPosition = new Vector2(800f, _membersGroups[i].anchoredPosition.y);
            _membersGroups[i].DOAnchorPosX(0f, 0.5f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(4f);
        }

        // After the loop the last group also slides out, then the ending starts unless Skip
        // already started it.
        _membersGroups[_membersGroups.Length - 1].DOAnchorPosX(-2000f, 0.5f).SetEase(Ease.Linear);
        if (!_creditsEnd)
            StartCoroutine("BottomTextRoutine");
    }

    void Update()
    {
        if (_clampMovement)
        {
            // Keeps y inside a band whose bounds drop 0.18 for each unit of x; at x = 5 the player
            // may stay between y = -1.3 and y = 2.6. z is forced to 0.
            float y = Mathf.Clamp(_player.transform.position.y, -0.18f * _player.transform.position.x - 0.4f, -0.18f * _player.transform.position.x + 3.5f);
            _player.transform.position = new Vector3(_player.transform.position.x, y, 0);
        }

        Skip();
    }

    private void Skip()
    {
        if (_canSkip && _rewiredPlayer1.GetButtonDown("Pause"))
        {
            // This stops only a coroutine that was started with the same string.
            StopCoroutine("MembersRoutine");

            for (int i = 0; i < _membersGroups.Length; i++)
            {
                // Destroyed Unity objects compare equal to null, so a later press skips groups
                // that are already gone.
                if (_membersGroups[i] != null)
                    Destroy(_membersGroups[i].gameObject);
            }

            if (!_creditsEnd)
                StartCoroutine("BottomTextRoutine");
        }
    }
}
