/*
 * Enemy with no movement component of its own. When visible, Shoot fires its base weapon with a
 * recoil callback, then fires the RoteatingGun_CS on the same weapon object.
 */
using UnityEngine;

public class D1_Enemy : Base_Enemy_CS
{
    [SerializeField] private Transform _cannon = default;
    private Player_CS _player = default;
    private float _checkplayerTime = default;
    private bool _moving = false;

    public override void Move()
    {
        Init();
        _moving = true;
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire(Recoil);
            // The weapon object must carry a RoteatingGun_CS, since the result of GetComponent is
            // used without a check.
            _weapon.GetComponent<RoteatingGun_CS>().Fire();
        }
    }

    private void Recoil(EnemyBullet_CS b)
    {
        // Runs once for each bullet fired, moving the enemy 0.1 units along Vector3.left turned by
        // the bullet's rotation.
        transform.position += b.transform.rotation * Vector3.left * 0.1f;
    }

    protected override void Update()
    {
        base.Update();
    }
}
