/*
 * Shell that, on hitting an enemy, deals its damage, hides itself and then releases four pooled
 * fragments from the impact point in random directions. It spawns them at the end of that frame
 * and then returns to the pool. The fragments take the owner's index, exclude the enemy that was
 * hit, and take on the player's attack multiplier when it is above 1. While the fragments are
 * being spawned, _exploded stops the shell from being removed for leaving the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FragShotProjectile_CS : Projectile_CS
{
    [SerializeField] Projectile_CS baseProj;
    float attack;
    bool _exploded = false;
    protected override bool _IsAssistedAim => true;
    Vector3 _spawnPoint;
    IDestructible_CS _enemy;
    Collider2D _hitEnemy;

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.CompareTag("Enemy"))
        {
            _exploded = true;
            _enemy = other.GetComponentInObjectOrParent<IDestructible_CS>();
            // The hit collider is kept so that the fragments can be told to exclude that enemy.
            _hitEnemy = other;
            if (_enemy != null)
            {
                _enemy.DecreaseLife(_damage, _playerIdx);
                if (_isCheatShell)
                {
                    var explosion = Instantiate(_cheatShellAOE, transform.position, Quaternion.identity);
                    Destroy(explosion.gameObject, 1f);
                    explosion.SetBlastDamage(_damage * 3);
                    explosion.LaunchAOE(transform.position, _playerIdx);
                    var explosionFX = ExplosionsPooling_CS.GetExplosionOfType(ExplosionType.BigExplosionNoFlash);
                    explosionFX.transform.position = transform.position;
                }
            }
            else
            {
                Debug.LogError("Attenzione!!! " + other.name + " non ha componente IDestructible"); 
            }
            gameObject.GetComponent<Collider2D>().enabled = false;
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;

            // The position is saved now because the fragments are spawned only at the end of the
            // frame.
            _spawnPoint = transform.position;
            StartCoroutine("Spawn");
        }
    }




    IEnumerator Spawn()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < 4; i++)
        {
            var fragment = ProjectilePooling_CS.GetBullet(baseProj);
            fragment.transform.position = _spawnPoint;
            fragment.transform.rotation = Quaternion.identity;
            fragment.SetPlayerIndex(_playerIdx);
            fragment.gameObject.tag = "PlayerBullet";
            if (_hitEnemy != null)
            {
                fragment.ExcludeEnemy(_hitEnemy.gameObject.GetInstanceID());
            }
            // The angle is a random whole number of degrees from 1 to 364, because the int version
            // of Range excludes 365.
            fragment.Rotate(Quaternion.Euler(0, 0, Random.Range(1, 365)));
            // At an attack of 1 or less, fragments are not updated and keep their current stats.
            if (attack > 1)
                fragment.updateStats(attack);

            fragment.Shoot(0f);

        }

        // Clearing the flag before removal lets this pooled shell be removed off screen again on
        // its next use.
        _exploded = false;
        DestroyProjectile();
    }



    public override void updateStats()
    {
        _damage = _baseDamage * LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
        // The attack is stored so that Spawn can pass it on to the fragments.
        attack = LevelManager_CS.Instance.GetPlayer(_playerIdx).getAttack();
    }
    public override void updateStats(float att)
    {
        _damage = _baseDamage * att;
        attack = att;
    }

    public override void Invisible(bool invisible = true)
    {
        if (!_exploded)
        {
            base.Invisible(invisible);
        }
    }
}
