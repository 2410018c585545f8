/*
 * A world pickup that holds either an item or a weapon prefab, shows its name and description in a
 * bobbing label above or below itself, and hands a clone of the prefab to a player through
 * collectPowerup. Appear and Disappear count the players nearby, choose the label side from the
 * pickup's height and show a pulsing input prompt that follows player 0's controller type. Weapon
 * pickups drift left and are pulled toward a close player. The object destroys itself once it
 * holds neither prefab, and it spawns a take effect on destruction only if something is still
 * held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;
using Rewired;

public class CollectiblePowerUp_CS : MonoBehaviour {
    /// <summary>
    /// Filled by SetItem or SetWeapon; Update destroys the pickup on the first frame in which both
    /// this and weapon are null.
    /// </summary>
    [SerializeField]
    private Item_CS item;
    [SerializeField]
    private Weapon_CS weapon;
    [SerializeField]
    private Animator anim;
    /// <summary>
    /// Indexed by the setters: 0 for a weapon, 1 for an ordinary item, 2 for a drone item.
    /// </summary>
    [SerializeField]
    private RuntimeAnimatorController[] animations;

    [SerializeField] 
    private Transform textTransform;
    [SerializeField] 
    private Transform textTransformBottom;
    [SerializeField] 
    private Text nameTexts;
    [SerializeField] 
    private Text descriptionTexts;
    [SerializeField] 
    private Text nameTextsBottom;
    [SerializeField] 
    private Text descriptionTextsBottom;
    [SerializeField] 
    private ParticleSystem particle;
    [SerializeField] 
    private ParticleSystem particleBottom;

    [SerializeField]
    private SpriteRenderer _renderer;
    [SerializeField]
    private SpriteRenderer _rendererBottom;

    private Material material;
    private Material materialBottom;

    [SerializeField]
    private RectTransform _buttonController;
    [SerializeField]
    private RectTransform _buttonKeyboard;

    /// <summary>
    /// Player transform recorded by OnTriggerEnter2D for weapon pickups; Update clears it once that
    /// player is 1.8 units or more away.
    /// </summary>
    private Transform player;

    /// <summary>
    /// Raised by Appear and lowered by Disappear; the label is scheduled to hide only when this
    /// drops to zero or below.
    /// </summary>
    private int playersInside;

    [SerializeField]
    private GameObject _powerupTakeEffectPrefab;

    /// <summary>
    /// Player index that collectPowerup refuses with an error sound; stays -1 until setCantCollect
    /// sets it.
    /// </summary>
    private int idxCantCollect = -1;

    /// <summary>
    /// Whichever of the two prompts matches player 0's current controller; Appear and
    /// Actuallydisappear toggle only this one.
    /// </summary>
    private RectTransform _currentButton;

    private bool shouldReEnter = true;

    private void Start()
    {
        //tweener animation name
        nameTexts.transform.DOLocalMoveY(10, 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        //tweener animation description
        descriptionTexts.transform.DOLocalMoveY(10, 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        // The bottom labels bob the opposite way, 10 units down and back, looping forever like the
        // top ones.
        nameTextsBottom.transform.DOLocalMoveY(-10, 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        descriptionTextsBottom.transform.DOLocalMoveY(-10, 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

        // Paired with the removal of the same handler in OnDestroy.
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange += OnControllerChange;

        // A joystick gets the controller prompt; any other controller type falls back to the
        // keyboard prompt, and the unused prompt is hidden.
        if (LevelManager_CS.Instance.rewiredManager.GetPlayerControllerType(0) == ControllerType.Joystick)
        {
            _currentButton = _buttonController;
            _buttonKeyboard.gameObject.SetActive(false);
        }
        else
        {
            _currentButton = _buttonKeyboard;
            _buttonController.gameObject.SetActive(false);
        }
    }

    public void ResetMaterialFlash()
    {
    }

    public void ResetMaterialBottomFlash()
    {
    }

    /// <summary>
    /// Only weapon pickups move. They slide left at one unit per second, or, while the tracked
    /// player stays within 1.8 units, close 0.5 × deltaTime of the gap each frame (about 0.8% of
    /// the distance per frame at 60 fps).
    /// </summary>
    private void Update() {
	if (weapon != null) {
	    if (player != null) {
		if ((player.position - transform.position).magnitude < 1.8f) {
		    transform.position = Vector3.Lerp(transform.position, player.position, Time.deltaTime*0.5f);
		} else {
		    player = null;
		    transform.position = new Vector3(transform.position.x - Time.deltaTime, transform.position.y, transform.position.z);
		}
	    } else {
		transform.position = new Vector3(transform.position.x - Time.deltaTime, transform.position.y, transform.position.z);
	    }
	}

	// A pickup with neither prefab set removes itself, and OnDestroy then skips the take effect.
	if (weapon == null && item == null) {
	    Destroy(gameObject);
	}
    }

    /// <summary>
    /// Drone items get animator 2 and other items animator 1. Both the top and bottom texts are
    /// filled so that Appear can show either side later.
    /// </summary>
    public void SetItem(Item_CS it, bool drone) {
	item = it;

	if (!drone) {
	    anim.runtimeAnimatorController = animations[1];
	} else {
	    anim.runtimeAnimatorController = animations[2];
	}

        nameTexts.text = it.GetName();
        nameTextsBottom.text = it.GetName();
        descriptionTexts.text = it.GetDescription();
        descriptionTextsBottom.text = it.GetDescription();
    }

    public void SetWeapon(Weapon_CS wp) {
	weapon = wp;
	anim.runtimeAnimatorController = animations[0];

        nameTexts.text = wp.GetName();
        descriptionTexts.text = wp.GetDescription();
        nameTextsBottom.text = wp.GetName();
        descriptionTextsBottom.text = wp.GetDescription();
    }

    /// <summary>
    /// A refused player index only plays an error sound. An item is cloned next to the pickup in
    /// the hierarchy and moved onto the player before being handed over, while a weapon is cloned
    /// as a child of the player.
    /// </summary>
    public void collectPowerup(Player_CS player) {
        if (player.getIdx() != idxCantCollect) {
            if (item != null)
            {
                // Stops any tweens targeting the prefab's transform before it is cloned.
                DOTween.Kill(item.transform);

                Item_CS it = Instantiate(item, transform.parent);

                it.transform.position = player.transform.position;
                // Removes Unity's "(Clone)" suffix so the copy carries the prefab's plain name.
                it.name = it.name.Replace("(Clone)", string.Empty);

                player.GetComponent<Player_CS>().collectItem(it);

                SoundManager_cs.Instance.Powerup();

                CustomAnalytics_CS.Instance.PowerupCollected(it.GetName());

                Destroy(gameObject);
            }

            if (weapon != null)
            {
                DOTween.Kill(weapon.transform);

                Weapon_CS wp = Instantiate(weapon, player.transform);

                wp.name = wp.name.Replace("(Clone)", string.Empty);

                // When the player already holds a second weapon, the player's current weapon goes
                // to the power-up manager together with this pickup, and the pickup is not
                // destroyed here. Otherwise the pickup is destroyed after the hand-over.
                if (player.getWeapon2() != null)
                {
                    GameManager_cs.Instance.powerupManager.DepositWeaponInCollectible(player.getWeapon(), this);

                    player.collectingWeapon(wp);

                    CustomAnalytics_CS.Instance.WeaponCollected(wp.GetName());
                }
                else
                {
                    player.collectingWeapon(wp);

                    CustomAnalytics_CS.Instance.WeaponCollected(wp.GetName());
                    Destroy(gameObject);
                }
            }
        } else {
            SoundManager_cs.Instance.ButtonError();
        }
    }

    public void setCantCollect(int idx) {
	idxCantCollect = idx;
    }

    /// <summary>
    /// An item takes precedence over a weapon, and an empty pickup yields an empty string;
    /// GetDescription below follows the same order.
    /// </summary>
    public string GetName()
    {
        if(item != null)
        {
            return item.GetName();
        }
        if (weapon != null)
        {
            return weapon.GetName();
        }

        return string.Empty;
    }

    public string GetDescription()
    {
        if (item != null)
        {
            return item.GetDescription();
        }
        if (weapon != null)
        {
            return weapon.GetDescription();
        }

        return string.Empty;
    }

    /// <summary>
    /// Only weapon pickups record the player, which turns on the pull toward that player in Update.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
	if (weapon != null) {
	    if (other.tag == "Player") {
		player = other.transform;
	    }
	}
    }

    /// <summary>
    /// Each call counts one more player nearby, cancels any pending hide and restarts the prompt
    /// pulse. The string forms of StartCoroutine and StopCoroutine let the coroutine be stopped by
    /// name.
    /// </summary>
    public void Appear()
    {
        _currentButton.gameObject.SetActive(true);

        StopCoroutine("ButtonScale");
        StartCoroutine("ButtonScale");

        playersInside++;

        CancelInvoke("Actuallydisappear");

        // Skipped while the top label is at full width; in every other case the label side is
        // recomputed.
        if (textTransform.localScale.x != 1)
        {
            // Pickups in the lower quarter of the top screen coordinate show the top label with
            // the prompt 80 units below. For example, with MaxScreenPosition.y = 8 the cut is 2,
            // so y = 1.5 uses the top label and y = 3 uses the bottom label with the prompt 80
            // units above.
            if (transform.position.y <= LevelManager_CS.Instance.MaxScreenPosition.y * 0.25f)
            {
                textTransform.DOScaleX(1, 0.1f).SetEase(Ease.InCubic);
                // Killing the other label's tweens first keeps a running scale-up from fighting
                // the collapse to zero.
                DOTween.Kill(textTransformBottom);
                textTransformBottom.DOScaleX(0, 0.1f).SetEase(Ease.InCubic);
                particleBottom.gameObject.SetActive(false);
                particle.gameObject.SetActive(true);
                _buttonKeyboard.anchoredPosition = new Vector2(0, -80);
                _buttonController.anchoredPosition = new Vector2(0, -80);
            } else
            {
                textTransformBottom.DOScaleX(1, 0.1f).SetEase(Ease.InCubic);
                DOTween.Kill(textTransform);
                textTransform.DOScaleX(0, 0.1f).SetEase(Ease.InCubic);
                 particleBottom.gameObject.SetActive(true);
                particle.gameObject.SetActive(false);
                 _buttonKeyboard.anchoredPosition = new Vector2(0, 80);
                _buttonController.anchoredPosition = new Vector2(0, 80);
            }
        }
    }

    /// <summary>
    /// The hide waits 0.8 s, so a player who steps back in, or another one arriving, cancels it
    /// through Appear.
    /// </summary>
    public void Disappear() {
        playersInside--;

        if (playersInside <= 0) {
            CancelInvoke("Actuallydisappear");
            Invoke("Actuallydisappear", 0.8f);
        }
    }

    /// <summary>
    /// Collapses both labels to zero width, which also makes the next Appear recompute the label
    /// side.
    /// </summary>
    public void Actuallydisappear() {
        _currentButton.gameObject.SetActive(false);

        StopCoroutine("ButtonScale");

        DOTween.Kill(textTransform);
        DOTween.Kill(textTransformBottom);
        textTransform.DOScaleX(0, 0.1f).SetEase(Ease.InCubic);
        textTransformBottom.DOScaleX(0, 0.1f).SetEase(Ease.InCubic);
        particle.gameObject.SetActive(false);
        particleBottom.gameObject.SetActive(false);

        shouldReEnter = true;
    }

    /// <summary>
    /// Pulses the prompts: full size after 0.2 s and 0.9 scale after another 0.3 s, looping until
    /// it is stopped by name.
    /// </summary>
    IEnumerator ButtonScale()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            _buttonKeyboard.localScale = Vector3.one;
            _buttonController.localScale = Vector3.one;
            yield return new WaitForSeconds(0.3f);
            _buttonKeyboard.localScale = Vector3.one * 0.9f;
            _buttonController.localScale = Vector3.one * 0.9f;
        }
    }

    /// <summary>
    /// Only player 0's changes matter. The new prompt is shown only if the old one was visible,
    /// then it becomes current while the other prompt is hidden.
    /// </summary>
    private void OnControllerChange(int playerid, ControllerType type)
    {
        if(playerid == 0)
        {
            if (type == ControllerType.Joystick)
            {
                if(_currentButton.gameObject.activeInHierarchy)
                {
                    _buttonController.gameObject.SetActive(true);
                }
                _currentButton = _buttonController;
                _buttonKeyboard.gameObject.SetActive(false);
            }
            else
            {
                if (_currentButton.gameObject.activeInHierarchy)
                {
                    _buttonKeyboard.gameObject.SetActive(true);
                }
                _currentButton = _buttonKeyboard;
                _buttonController.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The take effect spawns only if the pickup still held something, so an empty pickup removed
    /// by Update shows none.
    /// </summary>
    private void OnDestroy()
    {
        LevelManager_CS.Instance.rewiredManager.OnPlayer_ControllerChange -= OnControllerChange;

        if(item != null || weapon != null)
        Instantiate(_powerupTakeEffectPrefab, transform.position, Quaternion.identity);
    }
}
