/*
 * Short burst that fires as soon as it is enabled. It jolts the player one unit left with an
 * overshoot ease, rumbles the controller, shows its collider and sprite, and after roughly 0.2
 * seconds hides the sprite and returns itself to the pool. Any enemy entering the collider during
 * that window takes _damage once per entry.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GeyserProjectile_CS : Projectile_CS
{
    [SerializeField] GameObject _collider;
    [SerializeField] ParticleSystem _particleSystem;
    [SerializeField] SpriteRenderer _sprite;

    protected override bool _IsAssistedAim => false;

    protected override void OnEnable()
    {
        base.OnEnable();
        Transform playerT = LevelManager_CS.Instance.GetPlayer(_playerIdx).transform;
        playerT.DOKill();
        // SetRelative makes this a shift of -1 on x from wherever the player stands, not a move to
        // the world position (-1, 0, 0).
        playerT.DOMove(new Vector3(-1, 0, 0), 0.15f).SetRelative(true).SetEase(Ease.OutBack);
        LevelManager_CS.Instance.rewiredManager.SmallRumble(_playerIdx);
        _collider.gameObject.SetActive(true);
        _sprite.gameObject.SetActive(true);
        StartCoroutine(WaitAndDisable());
    }

    IEnumerator WaitAndDisable()
    {
        yield return new WaitForEndOfFrame();
        _collider.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        _sprite.gameObject.SetActive(false);
        DestroyProjectile();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            var destructible = other.GetComponentInParent<IDestructible_CS>();
            if (destructible != null)
            {
                destructible.DecreaseLife(_damage, _playerIdx);
            }
            else { Debug.Log("---------------" + other.name); }
        }
    }

    /// <summary>
    /// Left empty, so the base class's disable handling is not run for this projectile.
    /// </summary>
    protected override void OnDisable()
    {

    }
}
