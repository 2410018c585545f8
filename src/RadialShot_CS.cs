/*
 * After a short delay, fires a ring of evenly spaced shots from the given weapon and picks how
 * each shot is made from the weapon's type. LaunchRadialShot only starts a coroutine, so the call
 * returns at once and the ring appears later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RadialShot_CS : ItemModule_CS {
    [SerializeField] private float _blastDelay = 0.15f;
    [SerializeField] private int _shotsNumber = 8;
    // Start is called before the first frame update
    void Start(){
    }

    // Update is called once per frame
    void Update(){
    }

    public override void LaunchRadialShot(Vector2 pos, Weapon_CS weapon, bool cheatShell = false ) {
        StartCoroutine(Shoot(pos, weapon, cheatShell));
    }

    private IEnumerator Shoot(Vector2 pos, Weapon_CS weapon, bool cheatShell) {
        // The whole ring waits once for _blastDelay (0.15 s by default), not once per shot.
        yield return new WaitForSeconds(_blastDelay);

        for (int i = 0; i < _shotsNumber; i++ ) {
            // Angles step by 360 / _shotsNumber degrees from the right, so with 8 shots they are
            // 0, 45, 90 and so on up to 315.
            var direction = Quaternion.Euler(0, 0, ((360f / _shotsNumber) * i)) * Vector2.right;
            direction.Normalize();
            // This offset of 0.3 units from the spawn point along the shot direction is used only
            // by the generic projectile branch.
            var spawnPos = direction * 0.3f; //0.3f is the the default radius of a projectile shot
            Projectile_CS proj = null;
            
            // Weapons with their own radial behaviour get just the angle; the exact type checks
            // mean subclasses of these weapons fall through to the generic branch.
            if (weapon.GetType() == typeof(Shotgun_CS)) {
                ((Shotgun_CS)weapon).ShotgunRadiatingRage((i * (360f / _shotsNumber)));
            }else if (weapon.GetType() == typeof(Flamethrower_CS)) {
                FlamethrowerProjectile_CS flame = (FlamethrowerProjectile_CS)weapon.InstantiateProjectile(weapon.GetSpawnPoint().transform.position);
                flame.isFromRadiatingRage = true;
                flame.ActivateFlame(weapon, (i * (360f / _shotsNumber)), 1f);
            }else if(weapon.GetType() == typeof(Swarm_CS)){
                ((Swarm_CS)weapon).SwarmRadiatingRage((i * (360f / _shotsNumber)));
            }else if(weapon.GetType() == typeof(RailGun_CS)){
                var railShot = (RailGunProjectile_CS)weapon.InstantiateProjectile(weapon.GetSpawnPoint().transform.position);
                railShot.Rotate(Quaternion.Euler(0,0, i * (360f / _shotsNumber)));
                railShot.ShootRailGun(weapon.GetSpawnPoint());
            }else if(weapon.GetType() == typeof(Helix_CS)){
                ((Helix_CS)weapon).HelixRadiatingRage(i * (360f / _shotsNumber));
            }else if(weapon.GetType() == typeof(DartsPunk_CS)){
                ((DartsPunk_CS)weapon).ShootDart(i * (360f / _shotsNumber),false,true);
            }else{
                proj = weapon.InstantiateProjectile(weapon.GetSpawnPoint().transform.position + spawnPos);
                if(weapon.GetType()== typeof(Hedgehog_CS)){
                    ((HedgehogProjectile_CS)proj).DisableArm();
                }
                // The tag decides whose bullet it is: drone weapons get DroneBullet, and every
                // other weapon gets PlayerBullet.
                if(weapon.gameObject.CompareTag("DroneWeapon"))
                    proj.tag = "DroneBullet";
                else
                    proj.tag = "PlayerBullet";
                if(cheatShell){
                    proj.SetCheatShell();
                }
                proj.Rotate(Quaternion.Euler(0, 0, i * (360f / _shotsNumber)));
                proj.gameObject.SetActive(true);
                proj.Shoot();
            }
            // The sound plays once per shot, so eight times per ring by default.
            SoundManager_cs.Instance.MediumShot();
        }
    }
}
