/*
 * Rotating weapon that, when fired, spawns a projectile parented to itself, plus extra parented
 * projectiles from the rear and double rolls. Update then spins the weapon for _duration seconds
 * so that all of them sweep around it. When the time runs out, Update destroys the main projectile
 * and every extra, clears the list, and resets the angle, timer and cooldown. While idle,
 * horizontal input sets the starting angle: 90 for right or no input, and -90 for left. Fire
 * refuses to start while a sweep is under way.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hedgehog_CS : Weapon_CS
{
    #region Variables
    /// <summary>
    /// Holds only the extras from RearAndDoubleShot; the main projectile is kept separately in
    /// _actualProj, and both are destroyed when the sweep ends.
    /// </summary>
    private List<HedgehogProjectile_CS> _activeProj;
    private float _angle;
    [SerializeField] private float _duration;
    private float _currentDuration;
    [SerializeField] private float _rotationSpeed;

    /// <summary>
    /// Main projectile of the current sweep.
    /// </summary>
    private Projectile_CS _actualProj;
    #endregion

    #region MonoBehaviour_Callbacks
    protected override void Awake()
    {
        base.Awake();
        _activeProj = new List<HedgehogProjectile_CS>();
        
    }
    protected override void Update()
    {
        base.Update();

        if(isFiring)
        {
            // The angle decreases, so the weapon turns clockwise about Z. For example, a speed of
            // 360 at a deltaTime of 0.02 turns it 7.2 degrees per frame.
            _angle -= Time.deltaTime * _rotationSpeed;
            _currentDuration += Time.deltaTime;
            // The rotation is absolute, and the parented projectiles turn with it.
            transform.rotation = Quaternion.AngleAxis(_angle, Vector3.forward);
            if (_currentDuration >= _duration)
            {
                isFiring = false;
                _actualProj.DestroyProjectile();
                _currentDuration = 0;
                _angle = 90;
                // Zeroing the cooldown here makes the next sweep wait a full _weaponRate measured
                // from the end of this one.
                _rateCooldown = 0;
                foreach(var item in _activeProj)
                {
                    item.DestroyProjectile();
                }
                _activeProj.Clear();
                
            }
        }
        else
        {
            float input = me.GetAxis("Horizontal");
            // Zero input counts as right, giving 90 degrees.
            if(input >=0)
            {
                _angle = 90;
            }
            else if(input < 0)
            {
                _angle = -90;
            }
        }

    }
    #endregion
    #region Methods
    protected override void Listening()
    {
        // Firing needs a non-drone weapon, a live and playable player, an unpaused game with
        // nonzero time scale, Fire held, the primary slot, and a switch wait longer than
        // _weaponRate.
        if (!gameObject.CompareTag("DroneWeapon") && player.IsAlive() && player.IsPlayable && Time.timeScale != 0 && me.GetButton("Fire") && IsPrimary && !LevelManager_CS.Instance.GetPaused() && _waitOnSwitch > _weaponRate)
        {
            Fire();
        }
    }
    public override void Fire()
    {
        // The !isFiring check stops a second sweep from starting until Update ends the current
        // one.
        if (_rateCooldown > _weaponRate && !isFiring)
        {
            if(!gameObject.CompareTag("DroneWeapon"))
            {
                player.PlayerShoot();
            }
            isFiring = true;
            _actualProj = InstantiateProjectile(spawnPoint.transform.position);
            // Parenting makes the projectile follow the weapon's rotation during the sweep.
            _actualProj.transform.SetParent(gameObject.transform);
            RearAndDoubleShot();
        }
    }
    private void RearAndDoubleShot()
    {
        float rearShot = UnityEngine.Random.Range(0.001f, 1);
        float doubleShot = UnityEngine.Random.Range(0.001f, 1);
        // Offsets are local, so with both rolls passing the ring sits at 0, -60, -120, -180, -240
        // and -300 degrees, and the rear and double shots, already in it, are not added.
        if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance() && doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
        {
            HedgehogProjectile_CS proj1 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj1.transform.SetParent(gameObject.transform);
            proj1.transform.localRotation = Quaternion.AngleAxis(-60, Vector3.forward);
            _activeProj.Add(proj1);
            HedgehogProjectile_CS proj2 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj2.transform.SetParent(gameObject.transform);
            proj2.transform.localRotation = Quaternion.AngleAxis(-120, Vector3.forward);
            _activeProj.Add(proj2);
            HedgehogProjectile_CS proj3 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj3.transform.SetParent(gameObject.transform);
            proj3.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
            _activeProj.Add(proj3);
            HedgehogProjectile_CS proj4 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj4.transform.SetParent(gameObject.transform);
            proj4.transform.localRotation = Quaternion.AngleAxis(-240, Vector3.forward);
            _activeProj.Add(proj4);
            HedgehogProjectile_CS proj5 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj5.transform.SetParent(gameObject.transform);
            proj5.transform.localRotation = Quaternion.AngleAxis(-300, Vector3.forward);
            _activeProj.Add(proj5);
        }
        else if (rearShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetRearShotChance())
        {
            // Rear alone adds one projectile at -180 degrees local, opposite the main one.
            HedgehogProjectile_CS proj2 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj2.transform.SetParent(gameObject.transform);
            proj2.transform.localRotation = Quaternion.AngleAxis(-180, Vector3.forward);
            _activeProj.Add(proj2);
        }
        else if (doubleShot <= LevelManager_CS.Instance.GetPlayer(_playerIdx).GetDoubleShotChance())
        {
            // Double alone adds projectiles at -60 and -120 degrees local, so together with the
            // main one they cover a third of the ring.
            HedgehogProjectile_CS proj3 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj3.transform.SetParent(gameObject.transform);
            proj3.transform.localRotation = Quaternion.AngleAxis(-60, Vector3.forward);
            _activeProj.Add(proj3);
            HedgehogProjectile_CS proj4 = (HedgehogProjectile_CS)InstantiateProjectile(spawnPoint.transform.position);
            proj4.transform.SetParent(gameObject.transform);
            proj4.transform.localRotation = Quaternion.AngleAxis(-120, Vector3.forward);
            _activeProj.Add(proj4);
        }
    }
    /// <summary>
    /// attack is assigned from att rather than multiplied, and a drone weapon always gets 0.2
    /// whatever att is. For example, rate 1 with speed 2 becomes 0.5.
    /// </summary>
    public virtual void updateStats(float attackSpeed, float att)
    {
        _weaponRate /= attackSpeed;
        attack = att;
        if (_equippedByDrone) attack = 0.2f;
    }
    #endregion
}
