/*
 * Base for bosses: tracks hit points, flashes the sprite red while taking damage, and pays out
 * coins and ends the level on death. InitBoss must run first, because it sets hit points, installs
 * the flash material and registers with the boss health bar. Subclasses decide when the boss
 * becomes vulnerable by clearing _invincible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class Boss_CS : MonoBehaviour, IDestructible_CS
{
    /// <summary>
    /// While true, DecreaseLife ignores all damage.
    /// </summary>
    protected bool _invincible = true;
    private Tween _flashTween;

    [SerializeField]
    protected float maxHp;
    protected float actualHp;
    private float flashDuration = 0.6f;
    [SerializeField]
    private int coins; // how many coins boss drops

    private bool _isDead;
    private bool _canFlash = true;

    [SerializeField]
    private SpriteRenderer mainRenderer;

    /// <summary>
    /// Raised on every damage call that passes the early checks, including zero damage.
    /// </summary>
    public Action OnBossDamaged;

    public virtual bool IsVisible { get { return true; } }

    public float Life
    {
        get { return actualHp; }
    }

    public int Coins
    {
        get { return coins; }
    }

    public void InitBoss()
    {
        this.actualHp = this.maxHp;
        // The flash shader's _FlashAmount and _FlashColor are driven below.
        mainRenderer.material = new Material(Resources.Load<Material>("FlashMaterialDamage"));
        BossUIHP_CS bossUIHP = FindObjectOfType<BossUIHP_CS>();
        bossUIHP.ActivateBoss(this);
    }

    protected virtual void Death()
    {
        GameManager_cs.Instance.dataManager.AddMoney(coins);
        //  Instantiate explosion
        BossExplosion_CS bossExp = Instantiate(Resources.Load<BossExplosion_CS>("Explosions/BossExplosion"));
        bossExp.transform.localPosition = transform.position;
        // Notify boss death
        LevelManager_CS.Instance.ShowDemoEnd();
        SoundManager_cs.Instance.StopFlamethrower();
        SoundManager_cs.Instance.ShadowGatlingStop();
        SoundManager_cs.Instance.BonesMachinegunStop();
        SoundManager_cs.Instance.StopWarlockChain();
        // Cancels pending Invoke chains and coroutines such as the flash so none run after the
        // boss is destroyed.
        CancelInvoke();
        StopAllCoroutines();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Stops the same looping sounds again so they also end when the boss is destroyed without
    /// dying.
    /// </summary>
    protected virtual void OnDestroy()
    {
        SoundManager_cs.Instance.StopFlamethrower();
        SoundManager_cs.Instance.ShadowGatlingStop();
        SoundManager_cs.Instance.BonesMachinegunStop();
        SoundManager_cs.Instance.StopWarlockChain();
    }

    public virtual void DecreaseLife(float damage, int idx)
    {
        if (_invincible)
        {
            return;
        }
        // A negative player index means the hit has no player to credit, so it is dropped.
        if (idx < 0)
        {
            return;
        }

        this.actualHp -= damage;

        if (damage > 0)
        {
            LevelManager_CS.Instance.GetPlayer(idx).enemyHit(damage);
        }

        // Each hit pushes the flash end back to 0.6 seconds after the latest hit, so steady fire
        // keeps the boss flashing.
        StartCoroutine("FlashRoutine");
        CancelInvoke("StopAnimation");
        Invoke("StopAnimation", flashDuration);

        if (OnBossDamaged != null)
        {
            OnBossDamaged();
        }

        // _isDead makes sure that Death and the kill credit run only once, even when more hits
        // land the same frame.
        if (actualHp <= 0 && !_isDead)
        {
            _isDead = true;
            LevelManager_CS.Instance.GetPlayer(idx).enemykilled(transform.position);
            Death();
        }
    }

    void StopAnimation()
    {
        StopCoroutine("FlashRoutine");
        // Kill(true) completes the tween before it is dropped, and the flash amount is then forced
        // to 0.
        _flashTween?.Kill(true);
        _flashTween = null;
        mainRenderer.material.SetFloat("_FlashAmount", 0);
    }

    public void SetFlash(bool flash)
    {
        // Passing false also ends any flash in progress.
        _canFlash = flash;
        StopAnimation();
    }

    IEnumerator FlashRoutine()
    {
        if (_canFlash)
        {
            if (_flashTween == null)
            {
                // The material is replaced with a fresh copy of the flash resource whenever its
                // name differs.
                if (String.Compare(mainRenderer.material.name,"FlashMaterialDamage (Instance)") != 0)
                {
                    mainRenderer.material = new Material(Resources.Load<Material>("FlashMaterialDamage"));
                }

                mainRenderer.material.SetColor("_FlashColor", Color.red);
                // Only one looping tween exists at a time. It swings _FlashAmount toward 0.35 in
                // 0.15 seconds and back, until StopAnimation kills it.
                _flashTween = DOTween.To(() => GetFlashAmount(mainRenderer.material), v => SetFlashAmount(mainRenderer.material, v), 0.35f, 0.15f)
                .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
            yield return new WaitForSeconds(0.13f);
        }

    }

    void SetFlashAmount(Material m, float value)
    {
        m.SetFloat("_FlashAmount", value);
    }

    float GetFlashAmount(Material m)
    {
        return m.GetFloat("_FlashAmount");
    }

    public float getHp()
    {
        return actualHp;
    }

    public virtual float getHpPercentage()
    {
        // Hit points are not clamped, so this can go negative. For example, maxHp 200 gives 0.25
        // at 50 HP and -0.05 at -10 HP.
        return actualHp / maxHp;
    }
}
