/*
 * Enemy with a top weapon moved to the spawn point and a machine gun created under _bottomSpawn in
 * Move. Shoot fires the top weapon, and five seconds later the bottom one. Bullet callbacks set
 * each bullet's Sinusoide_eBullet_CS, giving top bullets a growing amplitude and bottom bullets
 * inverted motion.
 */
using UnityEngine;

public class E1_Enemy : Base_Enemy_CS
{
    [SerializeField] private Transform _bottomSpawn = default;
    [SerializeField] private Base_eWeapon_CS _weapon2Pref = default;
    [SerializeField] private EnemyBullet_CS _weapon2Bullet = default;
    private MachineGun_eWeapon_CS _weapon2;
    private float _amplitude = 0;
    private float _increment = 1;


    public override void Move()
    {
        Init();
        _weapon.transform.position = _spawnpoint.transform.position;
        // The cast requires _weapon2Pref to be a MachineGun_eWeapon_CS. The instance is parented
        // to _bottomSpawn.
        _weapon2 = (MachineGun_eWeapon_CS)Instantiate(_weapon2Pref, _bottomSpawn);
        _weapon2.transform.localPosition = Vector3.zero;
        _weapon2.Set(_weapon2Bullet, _enemySize);
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire(OnFireTop);
            // Invoke calls SecondShoot by name after 5 seconds.
            Invoke("SecondShoot", 5);
        }
    }

    private void SecondShoot()
    {
        _weapon2.Fire(OnFireBottom);
    }

    private void OnFireTop(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<Sinusoide_eBullet_CS>().SetAmplitude(_amplitude);
        bullet.GetComponent<Sinusoide_eBullet_CS>().SetInverse(false);
        // Each top bullet adds deltaTime times the increment, and the increment grows by 100 times
        // deltaTime, so the spread widens faster. At deltaTime 0.02 the first three bullets get 0,
        // 0.02 and 0.08.
        _amplitude += Time.deltaTime * _increment;
        _increment += 100 * Time.deltaTime;
        // The cap is 8. The value carries over between Shoot calls.
        if (_amplitude > 8)
        {
            _amplitude = 8;
        }
    }

    private void OnFireBottom(EnemyBullet_CS bullet)
    {
        bullet.GetComponent<Sinusoide_eBullet_CS>().SetInverse(true);
    }
}
