/*
 * Drives a large enemy whose two weapons each carry a rotating gun and a machine gun. Shoot with
 * weapon 0 fires the first weapon and hands each frag shell to SetBullet, which parents the shell
 * here and slides it out. CheckIfExplode detonates all listed shells at once when every move has
 * ended and no weapon 0 volley is marked running. OnStopShooting, raised by either machine gun,
 * clears that mark and restores the rotating-gun settings from Init.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class D1_big_Enemy : Base_Mid_Enemy_CS {
    private List<EnemyBullet_CS> _bullets = new List<EnemyBullet_CS>();
    private Vector3 _enemyDirection;
    private RandomOnScreen_Enemy_CS _rand;
    private RoteatingGun_CS _roteatingGun1;
    private RoteatingGun_CS _roteatingGun2;
    private MachineGun_eWeapon_CS _gun1;
    private MachineGun_eWeapon_CS _gun2;
    private bool _cannonShooting;
    private int _bulletsOnPosition;

    /// <summary>
    /// True while either weapon's machine gun is firing.
    /// </summary>
    public bool Shooting {
        get { return _gun1.Shooting || _gun2.Shooting; }
    }

    public void SetEnemyDirection(Vector3 direction) {
        _enemyDirection = direction;
    }

    public override void Init() {
        Debug.Log("D1_big init");
        base.Init();
        _roteatingGun1 = _weapon.GetComponent<RoteatingGun_CS>();
        _roteatingGun2 = _weapon2.GetComponent<RoteatingGun_CS>();
        _roteatingGun1.SetDefault(false);
        _roteatingGun2.SetDefault(true);
        _gun1 = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        _gun2 = _weapon2.GetComponent<MachineGun_eWeapon_CS>();
        _gun1.OnStopShooting += OnStopShooting;
        _gun2.OnStopShooting += OnStopShooting;
        _rand = GetComponent<RandomOnScreen_Enemy_CS>();
    }
    public override void Move() {
        _rand.Move();
    }
    /// <summary>
    /// A weapon 0 volley gives SetDefault(true) to the first rotating gun and SetDefault(false) to
    /// the second. OnStopShooting swaps them back.
    /// </summary>
    public override void Shoot(int weapon, System.Action<EnemyBullet_CS> setFunc) {
        if(weapon == 0) {
            _cannonShooting = true;
            _weapon.Fire(SetBullet);
            _roteatingGun1.SetDefault(true);
            _roteatingGun2.SetDefault(false);
            _roteatingGun1.Fire();
        }
        else {
            _roteatingGun2.SetDefault(true);
            _weapon2.Fire(null);
            _roteatingGun2.Fire();
        }
    }

    private void SetBullet(EnemyBullet_CS b) {
        b.GetComponent<FragShot_eBullet_CS>().ForceExplodeOutScreen(true);
        b.transform.DOKill();
        b.transform.SetParent(transform);
        _bullets.Add(b);
        // Moves the shell one unit along its facing direction over one second, then counts it as
        // in place; a shell taken on the way (back to the pool) counts too, so the volley still ends.
        b.transform.DOLocalMove(b.transform.right, 1).SetRelative().OnKill(() =>
         {
             _bulletsOnPosition++;
             CheckIfExplode();
         });
    }
    private void ExplodeBullets() {
        foreach (EnemyBullet_CS b in _bullets) {
            // Shells taken back by the pool are no longer this enemy's.
            if(b != null && b.transform.parent == transform) {
                FragShot_eBullet_CS frag = b.GetComponent<FragShot_eBullet_CS>();
                frag.ExplodeDelayed(0f);
            }
        }
        _bullets.Clear();
    }
    private void OnStopShooting() {
        _cannonShooting = false;
        _roteatingGun1.SetDefault(false);
        _roteatingGun2.SetDefault(true);
    }
    /// <summary>
    /// Example: with three shells listed, three moves ended and the volley over, 3 &gt;= 3 holds,
    /// so all three explode and the counter resets. The list itself is cleared in ExplodeBullets.
    /// </summary>
    private void CheckIfExplode() {
        if(_cannonShooting == false && _bulletsOnPosition >= _bullets.Count) {
            ExplodeBullets();
            _bulletsOnPosition = 0;
        }
    }
}
