/*
 * Applies damage over time to an object carrying IDestructible_CS and shows it with an overlay
 * sprite and a pulsing flash. Corrode starts or extends an episode. Update drains life while
 * _isDamaging is set, and FlashRoutine pulses _FlashAmount on the child materials. StopAnimation,
 * fired by Invoke, ends the episode. If the object is disabled after dying mid-episode, OnDisable
 * spawns a CorrosiveExplosion_CS with the same settings, and the component then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CorrodeEnemy_CS : MonoBehaviour
{
    private IDestructible_CS _enemy;
    private float _damage;
    private bool _isDamaging;
    private float _duration;
    private int _idx;
    private LayerMask _mask;
    private CorrosiveShotProjectile_CS _projectile;
    private SpriteRenderer _corrosive;
    private SpriteRenderer[] _renderers;
    private List<SpriteMask> _masks = new List<SpriteMask>();

    /// <summary>
    /// Each call restarts the StopAnimation timer, so a new hit extends the episode to forTime from
    /// now. Damage, index and mask are only taken when no episode is running.
    /// </summary>
    public void Corrode(float damage, float forTime, int idx, LayerMask mask)
    {
        CancelInvoke("StopAnimation");
        Invoke("StopAnimation", forTime);
        if (!_isDamaging)
        {
            _enemy = GetComponent<IDestructible_CS>();
            _enemy.SetFlash(false);
            _isDamaging = true;
            _mask = mask;
            _idx = idx;
            _damage = damage;
            _duration = forTime;
            // The first episode draws the overlay at a sorting order equal to the instance ID.
            // Each other child renderer gets its own corrosion material and a SpriteMask of its
            // sprite spanning that order ±1, so the overlay shows only inside these sprites.
            if (_corrosive == null) {
                _corrosive = Instantiate(Resources.Load<SpriteRenderer>("Corrosive"));
                _corrosive.transform.SetParent(transform);
                _corrosive.sortingOrder = gameObject.GetInstanceID();
                if (_enemy == null || _corrosive == null) { return; }
                _renderers = GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer r in _renderers) {
                    if(r != null) {
                        if(r.Equals(_corrosive)) { continue; }
                        r.material = new Material(Resources.Load<Material>("FlashMaterialCorrosion"));
                        SpriteMask spriteMask = r.gameObject.AddComponent<SpriteMask>();
                        if (spriteMask == null) { continue; }
                        spriteMask.isCustomRangeActive = true;
                        spriteMask.frontSortingLayerID = _corrosive.sortingLayerID;
                        spriteMask.backSortingLayerID = _corrosive.sortingLayerID;
                        spriteMask.frontSortingOrder = _corrosive.sortingOrder + 1;
                        spriteMask.backSortingOrder = _corrosive.sortingOrder - 1;
                        spriteMask.sprite = r.sprite;
                        _masks.Add(spriteMask);
                    }
                }
            }
            else {
                SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer r in renderers) {
                    if(r != null) {
                        if(r.Equals(_corrosive)) { continue; }
                        r.material = new Material(Resources.Load<Material>("FlashMaterialCorrosion"));
                    }
                }
            }
            if(!_corrosive.enabled) {
                _corrosive.enabled = true;
            }
            if(gameObject.activeSelf) {
                StartCoroutine("FlashRoutine");
            }
        }
    }

    /// <summary>
    /// Steps through 0.03, 0.1 and 0.2, each held for 0.2 s and followed by 0.1 s at zero, so one
    /// cycle lasts 0.9 s.
    /// </summary>
    IEnumerator FlashRoutine()
    {
        int selector = 0;
        while (true)
        {

            if (selector == 0)
            {
                SetFlashColorTo(0.03f);
            }
            else if (selector == 1)
            {
                SetFlashColorTo(0.1f);
            }
            else if (selector == 2)
            {
                SetFlashColorTo(0.2f);
            }
            selector = (selector + 1) % 3;


            yield return new WaitForSeconds(0.2f);
            SetFlashColorTo(0.0f);
            yield return new WaitForSeconds(0.1f);
        }
    }
    private void Update()
    {
        if(_isDamaging && _enemy != null)
        {
            // Damage is a rate per second: with damage 10 at 60 frames per second, each frame
            // removes about 0.167 life.
            _enemy.DecreaseLife(_damage * Time.deltaTime, _idx);
            if (_enemy.Life <= 0)
            {
                CancelInvoke("StopAnimation");
                Destroy(_corrosive.gameObject);
                Destroy(this);
            }
        }
    }
    /// <summary>
    /// Only renderers whose material carries the corrosion instance name are changed. It reads
    /// _renderers, which the first Corrode fills.
    /// </summary>
    public void SetFlashColorTo(float f)
    {

        foreach (SpriteRenderer r in _renderers)
        {
            if (r != null && r.material != null && r.material.name == "FlashMaterialCorrosion (Instance)")
            {
                r.material.SetFloat("_FlashAmount", f);
            }
        }

    }
    /// <summary>
    /// Resets the flash, hides the overlay and clears _isDamaging so Update stops draining life.
    /// SetFlash(true) undoes the SetFlash(false) from Corrode.
    /// </summary>
    private void StopAnimation()
    {
        if(_renderers == null) { return; }
        foreach (SpriteRenderer r in _renderers)
        {
            if (r.Equals(_corrosive)) { continue; }
            if (r != null)
            {
                r.material.SetFloat("_FlashAmount", 0.0f);
            }
        }
        StopCoroutine("FlashRoutine");
        _corrosive.enabled = false;
        SetFlashColorTo(0.0f);
        _isDamaging = false;
        _enemy.SetFlash(true);

    }
    public void ActivateCorrosionEffect()
    {
        if(_isDamaging)
        {
            _corrosive.enabled = true;
        }
    }
    public void DeactivateCorrosionEffect()
    {
        _corrosive.enabled = false;
    }
    /// <summary>
    /// Runs on any disable, but only a death (Life below zero) mid-episode spreads corrosion, at
    /// the collider centre or else at the transform. The overlay, child sprite masks and this
    /// component are then removed, so a later hit rebuilds them.
    /// </summary>
    private void OnDisable()
    {
        if(_isDamaging && _enemy != null && _enemy.Life < 0)
        {
            Collider2D collider = GetComponentInChildren<Collider2D>();
            Vector3 pos = collider != null ? collider.bounds.center : transform.position;
            CorrosiveExplosion_CS expl = Instantiate(Resources.Load<CorrosiveExplosion_CS>("CorrosiveExplosion"), pos, Quaternion.identity);
            expl.Set(_damage, _duration, _mask, _idx);
        }
        _isDamaging = false;
        Destroy(_corrosive);
        SpriteMask[] m = GetComponentsInChildren<SpriteMask>();
        for (int i = 0; i < m.Length; i++)
        {
            Destroy(m[i]);
        }
        Destroy(this);
    }
}
