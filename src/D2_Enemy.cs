/*
 * Enemy that moves through an Accelleration_Enemy_CS fetched in Move. When visible, it fires its
 * base weapon and the RoteatingGun_CS on that weapon object.
 */
using UnityEngine;

public class D2_Enemy : Base_Enemy_CS
{
    [SerializeField] private Transform _cannon = default;
    private Accelleration_Enemy_CS _acc;
    private Player_CS _player = default;
    private float _checkplayerTime = default;
    private bool _moving = false;

    public override void Move()
    {
        Init();
        _acc = GetComponent<Accelleration_Enemy_CS>();
        _acc.Move();
        _moving = true;
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
            // The weapon object must carry a RoteatingGun_CS, since the result is used without a
            // check.
            _weapon.GetComponent<RoteatingGun_CS>().Fire();
        }
    }
}
