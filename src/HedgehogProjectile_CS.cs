/*
 * Spiked melee attack whose trigger clears enemy bullets and hurts enemies. Bullets not marked to
 * survive collisions are removed at once with a red collision effect. Enemies on the Targettable
 * layer take float.MaxValue damage, so a single touch destroys them. Other enemies take _damage
 * and show an impact effect at the nearest contact point. DisableArm hides the arm child, and
 * OnDisable restores it and resets the rotation.
 */
using UnityEngine;

public class HedgehogProjectile_CS : Projectile_CS
{
    [SerializeField] GameObject _arm;
    [SerializeField] GameObject _impact;
    

    protected override bool _IsAssistedAim => false;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("EnemyBullet"))
        {
            if (!other.GetComponent<EnemyBullet_CS>().DontDestroyOnCollision)
            {
                var collision = ExplosionsPooling_CS.GetCollisionOfColor(CollisionType.Red);
                collision.transform.position = other.transform.position;

                var enemybullet = other.GetComponentInObjectOrParent<EnemyBullet_CS>();
                if (enemybullet != null)
                {
                    enemybullet.DisableDelayed(0);
                }
            }
        }
        else if (other.tag == "Enemy" && LayerMask.LayerToName(other.gameObject.layer) == "Targettable")
        {
            // This case is checked before the general enemy case, so Targettable enemies get only
            // this lethal hit and no impact effect.
            var destructible = other.GetComponentInObjectOrParent<IDestructible_CS>();
            if (destructible != null)
            { destructible.DecreaseLife(float.MaxValue, _playerIdx); }
        }
        else if (other.CompareTag("Enemy"))
        {
            // The distance between the two colliders gives pointA on the enemy's collider, which
            // is used as the impact point.
            var hitFX = Instantiate(_impact, other.Distance(GetComponentInChildren<Collider2D>()).pointA, transform.rotation);
            hitFX.SetActive(true);
            Destroy(hitFX, 3f);
            var destructible = other.GetComponentInParent<IDestructible_CS>();
            if (destructible != null)
            { destructible.DecreaseLife(_damage, _playerIdx); }
        }
    }

    public void DisableArm()
    {
        _arm.SetActive(false);

    }

    protected override void OnDisable()
    {
        _arm.SetActive(true);
        transform.localRotation = Quaternion.identity;
        _isCheatShell = false;
    }
}
