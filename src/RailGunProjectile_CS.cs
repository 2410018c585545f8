/*
 * A piercing beam shot: OnEnable only hides the beam, and ShootRailGun places it at the spawn
 * point, shows it and opens its trigger. The trigger stays open for 0.2 s and damages every enemy
 * that enters without ending the shot. The beam then fades over 0.5 s, and the object is pooled
 * about 0.7 s after firing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RailGunProjectile_CS : Projectile_CS
{
    [SerializeField] private SpriteRenderer _visual;
    [SerializeField] private Collider2D _areaCollider;

    protected override bool _IsAssistedAim { get { return false; } }

    bool _readyForPool;

    protected override void OnEnable()
    {
        base.OnEnable();
        _visual.DOFade(0, 0);
    }

    public void ShootRailGun(Transform spawnPoint)
    {
        transform.position = spawnPoint.position;
        _visual.DOFade(1, 0);
        _areaCollider.enabled = true;

        Invoke("DoFade", 0.2f);
        StartCoroutine(WaitAndDisable());
    }

    private void DoFade()
    {
        _visual.DOFade(0, 0.5f).SetEase(Ease.OutQuad); ;
    }

    IEnumerator WaitAndDisable()
    {
        yield return new WaitForSeconds(0.2f);
        _areaCollider.enabled = false;
        yield return new WaitForSeconds(0.5f);
        _readyForPool = true;
        DestroyProjectile();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            IDestructible_CS destructible = other.GetComponentInObjectOrParent<IDestructible_CS>();
            if (destructible != null)
            {
                destructible.DecreaseLife(_damage, _playerIdx);
            }
            else
            {
                Debug.LogError(other.name + "non è idestructable");
            }
        }
    }

    protected override void OnDisable()
    {
        CancelInvoke("DestroyProjectile");
        _isCheatShell = false;
    }

    public override void DestroyProjectile()
    {
        // Only the coroutine sets this flag, so the base 15-second timer and other early calls
        // don't pool a beam that is still showing.
        if (_readyForPool)
        {
            _readyForPool = false;
            base.DestroyProjectile();
        }
    }
}
