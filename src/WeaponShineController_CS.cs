/*
 * Plays a shine sweep on a weapon sprite by tweening its material's _ShineLocation from 0 to 1
 * over 1.2 s. The component stays disabled except while shining, so Update runs only then and
 * stops the sweep once the sprite is off screen.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class WeaponShineController_CS : MonoBehaviour
{
    private Material _shinyMaterial;
    private SpriteRenderer _renderer;

    private void Awake()
    {
        // Copying the material keeps the tween on this sprite alone.
        _shinyMaterial = new Material(Resources.Load<Material>("Weapon_charge_material"));
        _shinyMaterial.SetFloat("_ShineLocation", 0);
        _renderer = GetComponent<SpriteRenderer>();
        _renderer.material = _shinyMaterial;
        enabled = false;
    }

    public void Shine(bool loop = false)
    {
        enabled = true;
        _shinyMaterial.SetFloat("_ShineLocation", 0);
        // A loop count of -1 repeats the sweep forever; otherwise it plays once.
        _shinyMaterial.DOFloat(1, "_ShineLocation", 1.2f).SetEase(Ease.Linear).SetLoops(loop ? -1 : 1, LoopType.Restart);
    }

    public void StopShine()
    {
        enabled = false;
        _shinyMaterial.DOKill();
        _shinyMaterial.SetFloat("_ShineLocation", 0);
    }

    private void Update()
    {
        if (!_renderer.isVisible) StopShine();
    }

    private void OnDestroy()
    {
        // The material copy is this weapon's own, so it goes with it.
        _shinyMaterial.DOKill();
        Destroy(_shinyMaterial);
    }
}
