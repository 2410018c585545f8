/*
 * Enemy that moves along a sinusoid, fires frag bullets forced to explode on screen while visible,
 * and each frame turns its cannon toward the nearest player.
 */
using UnityEngine;

public class C1_Enemy : Base_Enemy_CS {
    
    [SerializeField] Transform _cannon;

    Sinusoide_Enemy_CS _sin;
    Player_CS _player;
    float _checkplayerTime = 0;

    public override void Move()
    {
        Init();
        _sin = GetComponent<Sinusoide_Enemy_CS>();
        _sin.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire(setFragExplosionForced);
        }
    }

    protected override void Update()
    {
        base.Update();

        // The nearest player is looked up again whenever the timer is below half a second or none
        // is cached.
        if (_checkplayerTime < .5f || _player == null)
        {
            _player = LevelManager_CS.Instance.GetNearestPlayer(_cannon.position);
        }

        if (_player == null)
        {
            // With no player, the cannon eases toward -180 degrees around z, closing ten times
            // deltaTime of the gap each frame.
            _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0, 0, -180), Time.deltaTime * 10);
        }
        else
        {
            _cannon.right = _player.transform.position - _cannon.transform.position;
        }
    }

    void setFragExplosionForced(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<FragShot_eBullet_CS>().ForceExplodeInScreen(true);
    }
}
