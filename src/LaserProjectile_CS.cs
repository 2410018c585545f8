/*
 * Plays a short-lived beam shot on top of the pooled projectile base. Enabling it replays the
 * beam's appear animation and starts a timer that hides the beam and returns it to the pool about
 * 1.08 seconds later. Shoot deals the damage with a box cast along world right that hits every
 * enemy in line, so the beam never has to travel. DestroyProjectile is gated by a flag that only
 * that timer sets, so earlier calls leave the beam alive.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LaserProjectile_CS : Projectile_CS
{
    [SerializeField] private SpriteRenderer _visual;
    [SerializeField] private Transform _visualScale_1_1;
    [SerializeField] private ParticleSystem _particles;
    [SerializeField] private GameObject _muzzleFlash;
    [SerializeField] private Collider2D _areaCollider;
    [SerializeField] private GameObject _impact;

    protected override bool _IsAssistedAim { get { return false; } }

    bool _readyForPool;

    protected override void OnEnable()
    {
        base.OnEnable();
        _visual.DOFade(0, 0);
        _muzzleFlash.SetActive(true);
        _particles.Stop();
        _particles.Clear();
        _muzzleFlash.SetActive(true);
        _visual.DOFade(1, 0);
        _visualScale_1_1.localScale = new Vector3(1, 0, 1);
        // The beam grows from zero height to full over 0.08 s, and particles start only once it is
        // full; they were stopped and cleared above, so a reused shot starts with none.
        _visualScale_1_1.DOScale(Vector3.one, 0.08f).OnComplete(() => { _particles.Play(); });
        _areaCollider.enabled = true;
        StartCoroutine(WaitAndDisable());
    }

    public void Shoot()
    {
        // Casts a 0.1 by 0.4 box 100 units to the right at zero angle, so the beam ignores this
        // object's rotation; the gizmo below draws the same strip.
        RaycastHit2D[] enemies = Physics2D.BoxCastAll(transform.position, new Vector2(0.1f, 0.4f), 0, Vector2.right, 100);
        foreach (RaycastHit2D enemy in enemies)
        {
            if (enemy.transform.tag == "Enemy")
            {
                IDestructible_CS destructible = enemy.transform.GetComponentInObjectOrParent<IDestructible_CS>();

                GameObject impact = Instantiate(_impact, enemy.point, Quaternion.identity);
                impact.SetActive(true);
                Destroy(impact, 2);

                if (destructible != null)
                {
                    destructible.DecreaseLife(_damage, _playerIdx);
                }
                else
                {
                    Debug.LogError(enemy.transform.name + " non ha idestructible");
                }
            }
        }
    }

    private IEnumerator WaitAndDisable()
    {
        // The 0.08 s wait matches the grow tween; the extra 1 s keeps the object alive while the
        // 0.1 s fade and 0.05 s collapse finish.
        yield return new WaitForSeconds(0.08f);
        _visual.DOFade(0, 0.1f);
        _areaCollider.enabled = false;
        _muzzleFlash.SetActive(false);
        _visualScale_1_1.DOScale(new Vector3(1, 0, 1), 0.05f);
        yield return new WaitForSeconds(1f);
        _readyForPool = true;
        DestroyProjectile();
    }

    protected override void OnDisable()
    {
        // Replaces the base cleanup, so no collision effect is spawned when the laser is pooled.
        CancelInvoke("DestroyProjectile");
        _isCheatShell = false;
    }

    public override void DestroyProjectile()
    {
        if (_readyForPool)
        {
            _readyForPool = false;
            // Kills leftover tweens so a fade or scale still running can't act on the object after
            // it is reused.
            _visual.DOKill();
            _visualScale_1_1.DOKill();
            base.DestroyProjectile();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        Gizmos.DrawCube(transform.position + Vector3.right * 51, new Vector3(100, 0.4f, 0));
    }
}
