/*
 * Pulses the sprite material's _FlashAmount between its current value and _maxValue while Flash
 * keeps being called. Once calls stop, it resets the value to zero.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

[RequireComponent(typeof(SpriteRenderer))]
public class FlashColor_CS : MonoBehaviour
{
    [SerializeField] private float _maxValue;
    [SerializeField] private float _flashTime;

    private TweenerCore<float, float, FloatOptions> _tween;
    private SpriteRenderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    public void Flash() 
    {
        // Only one tween exists at a time. Further calls while flashing only push StopFlash back.
        if(_tween == null) 
        {
            _tween = DOTween.To(() => { return GetFlashAmount(_renderer.material); }, (v) => { SetFlashAmount(_renderer.material, v); }, _maxValue, _flashTime)
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
        CancelInvoke("StopFlash");
        // Stops four flash times after the latest call, so a flash time of 0.1 s gives 0.4 s.
        Invoke("StopFlash", _flashTime * 4);
        
    }

    void SetFlashAmount(Material m, float value) 
    {
        m.SetFloat("_FlashAmount", value);
    }

    float GetFlashAmount(Material m) 
    {
        return m.GetFloat("_FlashAmount");
    }

    void StopFlash() 
    {
        StopCoroutine("FlashRoutine");
        // Kill(true) completes the tween before removing it, and the next line forces the property
        // back to 0.
        _tween.Kill(true);
        _tween = null;
        _renderer.material.SetFloat("_FlashAmount", 0f);
    }
}
