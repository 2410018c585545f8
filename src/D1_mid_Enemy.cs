/*
 * Mid-size enemy with an aiming cannon and two machine guns. Move caches both guns and starts
 * aiming. Weapon 0 fires through a coroutine that spins the cannon and blocks new shots and aiming
 * until the spin ends. Weapon 1 fires whenever its gun is idle.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class D1_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init
    [SerializeField] private Transform _cannon;

    private MachineGun_eWeapon_CS _gun1;
    private MachineGun_eWeapon_CS _gun2;
    private Player_CS _player;
    private float _checkplayerTime;
    private bool _moving;

    private bool _shooting;

    public override void Move()
    {
        Init();

        _gun1 = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        _gun2 = _weapon2.GetComponent<MachineGun_eWeapon_CS>();

        _moving = true;
    }

    public override void Shoot(int weapon, Action<EnemyBullet_CS> setFunc)
    {
        // While the spin runs, neither weapon can fire.
        if (_shooting) return;

        if (_renderer.isVisible)
        {
            if (weapon == 0)
            {
                // Started by name, so the string must match the coroutine method.
                StartCoroutine("FireWeapon1");
            }
            else
            {
                if (_gun2.Shooting) return;
                _weapon2.Fire(setFunc);
            }
        }
    }

    private IEnumerator FireWeapon1()
    {
        if (_shooting || _gun1.Shooting) yield break;
        _shooting = true;
        // Each loop adds 360 degrees over 0.8 s, so two incremental loops give two turns in 1.6 s;
        // OnComplete runs after the last loop and clears the flag.
        _cannon.DORotate(new Vector3(0, 0, 360), .8f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).OnComplete(() => _shooting = false).SetLoops(2, LoopType.Incremental); 
        _weapon.Fire();
    }

    protected override void Update()
    {
        base.Update();
        if (_moving && !_shooting)
        {
            if (_checkplayerTime < 0.5f || _player == null)
            {
                _checkplayerTime = 0.5f;
                _player = LevelManager_CS.Instance.GetNearestPlayer(_cannon.position);
            }

            if (_player == null)
            {
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0, 0, -180),
                    Time.deltaTime * 10);
            }
            else
            {
                // Lerps the right vector toward the unnormalized player offset with t = deltaTime,
                // so the cannon turns gradually instead of snapping.
                _cannon.right = Vector2.Lerp(_cannon.right, _player.transform.position - _cannon.transform.position,
                    Time.deltaTime);
            }

            _checkplayerTime -= Time.deltaTime;
        }
    }
}
