/*
 * An area explosion that belongs to a mine. On each enable it spawns an AreaExplosion effect,
 * plays the big explosion sound and schedules its own shutdown after 0.7 seconds, which also
 * disables the parent bullet. While active, any Enemy it touches that implements IDestructible_CS
 * takes _power damage, credited to the stored player index.
 */
using UnityEngine;

public class MineExplosion_CS : EnemyBullet_CS
{
    /// <summary>
    /// Stays -1 until SetPlayer is called.
    /// </summary>
    private int _playerIX = -1;

    public void SetPlayer(int playerIX)
    {
        _playerIX = playerIX;
    }

    public override void Shoot()
    {

    }
  
    private void OnEnable()
    {
        
        AreaExplosion_CS exp = Instantiate(Resources.Load<AreaExplosion_CS>("Explosions/AreaExplosion"), transform);
        exp.transform.position = transform.position;
        exp.gameObject.SetActive(true);
        SoundManager_cs.Instance.ExplosionBig();
        Invoke("Disable", 0.7f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy")
            && other.GetComponent<IDestructible_CS>() != null)
        {            
            other.GetComponent<IDestructible_CS>().DecreaseLife(_power, _playerIX);
        }
    }
    
    private void Disable()
    {
        gameObject.SetActive(false);
        if (GetComponentInParent<EnemyBullet_CS>() != null)
        {
            GetComponentInParent<EnemyBullet_CS>().DisableDelayed(0);
        }
    }
}
