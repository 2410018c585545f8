/*
 * Draws one player's HUD: health segments, a paradox meter, weapon names and the paradox button
 * hint. For a second player who is not active, Start hides the HUD. Otherwise it subscribes to the
 * player's health, weapon and paradox events and to the level's game-finished event. It then
 * refreshes everything and, if the object is still active, starts the paradox blink loop. Fewer
 * than four health segments makes every segment pulse and sets the player's low-health flag. A
 * full paradox meter starts a sweeping glow and a pulsing button hint, which stop when the meter
 * drops again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

public class PlayerHUD_CS : MonoBehaviour {

    /// <summary>
    /// The player index this HUD follows. Index 0 is never hidden by Start; higher indices are
    /// shown only while player 2 is active.
    /// </summary>
    [SerializeField] private int idx;
    Player_CS player;
    [SerializeField] private Image[] healthBars;
    [SerializeField] private Image paradoxBar;
    [SerializeField] private RectTransform paradoxGlow;
    [SerializeField] private Text paradoxButtons;
    [SerializeField] private Text weapon1;
    [SerializeField] private Text weapon2;
    /// <summary>
    /// Holds the segment count from the last update, so the low-health flag is sent only when the
    /// count changes.
    /// </summary>
    private int previousActiveHealt;
    private Color startParadoxColor;
    private bool _bpCharged;
    private bool _isKeyboard;

    // Use this for initialization
    void Start () {
        startParadoxColor = paradoxBar.color;

        if (idx > 0 && !GameManager_cs.Instance.GetPlayer2Active())
        {
            this.gameObject.SetActive(false);
        } else
        {
            player = LevelManager_CS.Instance.GetPlayer(idx);
            player.OnPlayerHealthChange += UpdateHealth;
            player.OnPlayerWeaponSwitch += UpdateWeapon;
            player.OnWeaponCollect += UpdateWeapon; 
            player.OnPlayerParadoxChange += UpdateParadox;
            LevelManager_CS.Instance.OnGameFinished += Hide;
        }

        // UpdateWeapon runs first because it fetches the player when Start skipped that step, and
        // the next two calls read that player.
        UpdateWeapon();
        UpdateHealth();
        UpdateParadox();
        if (this.gameObject.activeSelf)
        {
            this.StartCoroutine("ParadoxCoroutine");
        }

        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += OnControllerChange;
    }

    public void Hide()
    {
        gameObject.GetComponent<CanvasGroup>().DeactivateCanvas();
    }
	
	public void UpdateHealth() {
		float counter = 0;
		float hp = player.GetHealthPercentage();
        int activeHealt = 0;
		foreach (Image bar in healthBars) {
			// Segment i shows while hp > i/N. With 8 segments and hp 0.3, counter passes 0, 0.125
			// and 0.25 below hp, so 3 segments show.
			if (hp > counter ) {
				if (!bar.gameObject.activeInHierarchy) {
					bar.gameObject.SetActive (true);
				}
				activeHealt++;
			} else if (bar.gameObject.activeInHierarchy) {
				bar.gameObject.SetActive (false);
				

			}


			counter += 1f / healthBars.Length;
            // A dead player hides every segment regardless of the percentage.
            if (!player.IsAlive())
                bar.gameObject.SetActive(false);
		}

        // Fewer than four shown segments counts as low health. The example of 8 segments at 0.3
        // gives 3, so every segment pulses.
        if (activeHealt<4)
        {
            foreach(Image bar in healthBars)
            {
                // Old fades are killed and alpha is reset to 1 before each new loop, so the pulses
                // do not stack.
                DOTween.Kill(bar,false);
                bar.color = new Color(bar.color.r, bar.color.g, bar.color.b, 1);
                bar.DOFade(0, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
            if (activeHealt != previousActiveHealt)
                player.SetLowHealt(true);
            previousActiveHealt = activeHealt;
        }
        else
        {
            foreach (Image bar in healthBars)
            {
                DOTween.Kill(bar, false);
                bar.color = new Color(bar.color.r, bar.color.g, bar.color.b, 1);
            }
            if (activeHealt != previousActiveHealt)
                player.SetLowHealt(false);
            previousActiveHealt = activeHealt;
        }
	}

	public void UpdateWeapon(){
        if (player == null)
        {
            player = LevelManager_CS.Instance.GetPlayer(idx);
           
        }
		if (player.getWeapon () != null) {
            weapon1.text = player.getWeapon ().GetName ();
		} else {
            weapon1.text = "------";
		}
        if (player.getWeapon2() != null) {
            weapon2.text = player.getWeapon2().GetName();
        } else {
            weapon2.text = "------";
        }
	}

    public void UpdateParadox()
    {
        float parPercent = player.GetParadoxPercentage();
        paradoxBar.fillAmount = parPercent;
        // _bpCharged limits the glow and pulse setup to the moment the meter reaches full, and
        // their teardown to the moment it drops below full.
        if (parPercent >= 1 && !_bpCharged)
        {
            _bpCharged = true;
            paradoxGlow.gameObject.SetActive(true);
            paradoxGlow.anchoredPosition = new Vector2(160, 0);
            // The glow sweeps from x 160 to -150 in one second and restarts until its tween is
            // killed.
            paradoxGlow.DOAnchorPosX(-150, 1).SetLoops(-1, LoopType.Restart).SetEase(Ease.OutQuint);
            DOTween.Kill(paradoxButtons, false);
            paradoxButtons.DOFade(1, 0.3f).SetEase(Ease.InOutSine);
            paradoxButtons.rectTransform.DOKill();
            paradoxButtons.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).OnComplete(()=> paradoxButtons.rectTransform.localScale = Vector3.one);
        }
        else if (parPercent < 1 && _bpCharged)
        {
            _bpCharged = false;
            paradoxGlow.gameObject.SetActive(false);
            paradoxGlow.DOKill();
            DOTween.Kill(paradoxButtons, false);
            paradoxButtons.rectTransform.DOKill();
            paradoxButtons.DOFade(0, 0.3f).SetEase(Ease.InOutSine);
        }
    }

    IEnumerator ParadoxCoroutine()
    {
        // While the bar is full, it flashes white on a fixed rhythm: white and original for 0.2 s
        // each, twice for 0.05 s each, and again for 0.2 s each, then it rests for 1.5 s. After
        // each wait the bar is checked again; if it is no longer full, the original colour is
        // restored and the loop starts over.
        while (true)
        {
            if (paradoxBar.fillAmount == 1)
            {
                paradoxBar.color = Color.white;
                yield return new WaitForSeconds(0.2f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = startParadoxColor;
                yield return new WaitForSeconds(0.2f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = Color.white;
                yield return new WaitForSeconds(0.05f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = startParadoxColor;
                yield return new WaitForSeconds(0.05f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = Color.white;
                yield return new WaitForSeconds(0.05f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = startParadoxColor;
                yield return new WaitForSeconds(0.05f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = Color.white;
                yield return new WaitForSeconds(0.2f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                paradoxBar.color = startParadoxColor;
                yield return new WaitForSeconds(0.2f);
                if (paradoxBar.fillAmount != 1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                if (paradoxBar.fillAmount!=1)
                {
                    paradoxBar.color = startParadoxColor;
                    continue;
                }
                
                yield return new WaitForSeconds(1.5f);
            }
            else {
                // When the bar is not full, the original colour is restored and the bar is checked
                // again after the frame.
                if (paradoxBar.color != startParadoxColor)
                {
                    paradoxBar.color = startParadoxColor;
                }
                yield return new WaitForEndOfFrame();
            }

            

        }
    }

    void OnControllerChange(int idx, ControllerType type)
    {
        if (this.idx == idx)
        {
            // Keyboard clears the hint and joystick shows "L+R"; other controller types leave the
            // text unchanged.
            switch (type)
            {
                case ControllerType.Keyboard:
                    paradoxButtons.text = string.Empty;
                    break;
                case ControllerType.Joystick:
                    paradoxButtons.text = "L+R";
                    break;
            }
        }
    }

   private void OnDestroy()
    {
        // Unsubscribes from the controller-change event so the rewired manager no longer calls
        // this component.
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange -= OnControllerChange;
    }

}
