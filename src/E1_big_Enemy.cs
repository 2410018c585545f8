/*
 * Drives a large enemy with two top guns and two bottom guns cloned from prefabs under
 * _bottomSpawn. Shoot fires them in pairs, and only while the renderer is visible: weapon 0 fires
 * the first top and bottom guns, any other value the second pair.
 */
using UnityEngine;

public class E1_big_Enemy : Base_Mid_Enemy_CS {
    private MachineGun_eWeapon_CS _gun1Top;
    private MachineGun_eWeapon_CS _gun2Top;
    private MachineGun_eWeapon_CS _gun1Bottom;
    private MachineGun_eWeapon_CS _gun2Bottom;
    
    [SerializeField]
    private Transform _bottomSpawn;
    [SerializeField]
    private MachineGun_eWeapon_CS _weapon1BottomPrefab;
    [SerializeField]
    private MachineGun_eWeapon_CS _weapon2BottomPrefab;
    private RandomOnScreen_Enemy_CS _rand;
    public bool Shooting {
        get { return _gun1Top.Shooting || _gun2Top.Shooting || _gun1Bottom.Shooting || _gun2Bottom.Shooting; }
    }
    /// <summary>
    /// Setup happens here rather than in Init, so Shooting and Shoot rely on Move having run. Each
    /// call adds another pair of bottom guns.
    /// </summary>
    public override void Move() {
        Init();
        _weapon.transform.position = _spawnpoint.transform.position;
        _gun1Top = _weapon.GetComponent<MachineGun_eWeapon_CS>();
        // The first bottom gun takes the spawn point's rotation, and the second is turned so its
        // right axis matches the spawn's.
        _gun1Bottom = Instantiate(_weapon1BottomPrefab, _bottomSpawn);
        _gun1Bottom.transform.position = _bottomSpawn.position;
        _gun1Bottom.transform.localRotation = Quaternion.identity;
        _gun2Top = _weapon2.GetComponent<MachineGun_eWeapon_CS>();
        _gun2Bottom = Instantiate(_weapon2BottomPrefab, _bottomSpawn);
        _gun2Bottom.transform.position = _bottomSpawn.position;
        _gun2Bottom.transform.right = _bottomSpawn.right;

        _rand = GetComponent<RandomOnScreen_Enemy_CS>();
        _rand.Move();
    }
    public override void Shoot(int weapon, System.Action<EnemyBullet_CS> setFunc) {
        if (_renderer.isVisible) {
            if(weapon == 0) {
                _weapon.Fire(null);
                _gun1Bottom.Fire(null);
            }
            else {
                _weapon2.Fire(null);
                _gun2Bottom.Fire(null);
            }
        }
    }
}
