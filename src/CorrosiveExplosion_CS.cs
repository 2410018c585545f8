/*
 * Spreads corrosion in a circle. After Set supplies damage, duration, mask and player index, Start
 * plays sound and particles and finds colliders within radius 2.6 on the mask. It corrodes each
 * one tagged Enemy that has no EnemyShield_CS, then destroys itself after 0.6 s.
 */
using UnityEngine;

public class CorrosiveExplosion_CS : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _particles;
    private float _damage;
    private float _duration;
    private LayerMask _mask;
    private int _playerIdx;
    /// <summary>
    /// Must be called before Start runs, since Start reads the mask.
    /// </summary>
    public void Set(float damage, float duration, LayerMask mask, int playerIdx)
    {
        _damage = damage;
        _duration = duration;
        _mask = mask;
        _playerIdx = playerIdx;
    }
    private void Start()
    {
        SoundManager_cs.Instance.AcidHit();
        _particles.Play();
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 2.6f, _mask);
        for (int i = 0; i < hits.Length; i++)
        {
            if(hits[i] != null && hits[i].CompareTag("Enemy") && hits[i].GetComponentInObjectOrParent<EnemyShield_CS>() == null)
            {
                DamageEnemy(hits[i]);
            }
        }
        Destroy(gameObject, 0.6f);
    }
    /// <summary>
    /// Reuses a corrosion component already present, which only extends its timer, or adds one to
    /// the object carrying IDestructible_CS.
    /// </summary>
    public void DamageEnemy(Collider2D enemyCollider)
    {
        CorrodeEnemy_CS corrode = enemyCollider.GetComponentInObjectOrParent<CorrodeEnemy_CS>();
        if(corrode == null)
        {
            Component c = (Component)enemyCollider.GetComponentInObjectOrParent<IDestructible_CS>();
            corrode = c.gameObject.AddComponent<CorrodeEnemy_CS>();
        }
        if(corrode)
        {
            corrode.Corrode(_damage, _duration, _playerIdx, _mask);
            SoundManager_cs.Instance.AcidHit();
        }
    }
}
