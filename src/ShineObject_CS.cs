/*
 * Tweens shader values on the sprite's material with DOTween. When enabled, the shine location
 * runs from x to y of its vector over its time, and the glow power does the same. Each tween
 * either loops forever or plays once.
 */
using UnityEngine;
using DG.Tweening;

public class ShineObject_CS : MonoBehaviour
{
    [SerializeField] bool _locationEnabled;
    [SerializeField] Vector2 _location;
    [SerializeField] float _locationTime;
    [SerializeField] bool _locationLoop;
    [SerializeField] LoopType _locationLoopType;
    [SerializeField] bool _glowEnabled;
    [SerializeField] Vector2 _glow;
    [SerializeField] float _glowTime;
    [SerializeField] bool _glowLoop;
    private Material _shinyMaterial;

    // Start is called before the first frame update
    void Start()
    {
        // Reading material gives this renderer its own material instance, so the tweens change
        // only this sprite.
        _shinyMaterial = GetComponent<SpriteRenderer>().material;
        if(_locationEnabled)
        {
            _shinyMaterial.SetFloat("_ShineLocation", _location.x);
            // In DOTween, -1 loops means infinite; the chosen loop type decides whether each cycle
            // restarts or reverses.
            _shinyMaterial.DOFloat(_location.y, "_ShineLocation", _locationTime).SetLoops(_locationLoop ? -1 : 1, _locationLoopType);
        }
        if(_glowEnabled)
        {
            _shinyMaterial.SetFloat("_GlowPower", _glow.x);
            // The glow uses DOTween's default loop type, so each cycle restarts from x.
            _shinyMaterial.DOFloat(_glow.y, "_GlowPower", _glowTime).SetLoops(_glowLoop ? -1 : 1);
        }

    }
}
