/*
 * Fires _shoots frag bullets evenly spread over _maxTime from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallsOfBullets_eWeapon_CS : Base_eWeapon_CS {

    [SerializeField] private FragMachinegun_eBullet_CS _fragBullet;
    [SerializeField] private int _shoots;
    [SerializeField] private float _maxTime;

    public override void Fire(System.Action<EnemyBullet_CS> setFunc)
    {
        StartCoroutine("FireCoroutine");
    }

    private IEnumerator FireCoroutine ()
    {
        float time = _maxTime / _shoots;
        for (int i = 0; i < _shoots; i++)
        {
            FragMachinegun_eBullet_CS bullet = Instantiate(_fragBullet);
            bullet.transform.position = this.transform.position;
            // Later bullets get shorter frag times: _maxTime 2 and _shoots 4 give 2, 1.5, 1, 0.5,
            // so launch delay plus frag time is 2 s for each.
            bullet.SetFragTime(_maxTime - (time * i));
            bullet.Shoot();
            yield return new WaitForSeconds(time);
        }
    }
}
