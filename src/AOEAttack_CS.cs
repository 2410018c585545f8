/*
 * Deals area damage after a delay. LaunchAOE starts a coroutine that waits _blastDelay seconds. It
 * then gathers colliders on _mask within _blastRadius of the point and calls DecreaseLife with
 * _blastDamage and the caller's index on each destructible it finds. IsOperating reports true from
 * launch until that pass ends.
 */
using System.Collections;
using UnityEngine;

public class AOEAttack_CS : ItemModule_CS
{
    [SerializeField] private float _blastDelay = 0.7f;
    public float _blastRadius;

    [SerializeField] private LayerMask _mask = default;
    [SerializeField] private float _blastDamage = default;

    private bool _isOperating;

    private float baseDamage;
    /// <summary>
    /// Reused result buffer: OverlapCircleNonAlloc fills at most 1000 slots, so colliders beyond
    /// that are not hit.
    /// </summary>
    private Collider2D[] _closeEnemies = new Collider2D[1000];

    void Start()
    {
        
    }
    public override void LaunchAOE(Vector2 pos, int idx)
    {
        if (gameObject.activeSelf)
        {
            _isOperating = true;
            StartCoroutine(Blast(pos, idx));
        }
    }

    private IEnumerator Blast(Vector2 pos, int idx)
    {
        yield return new WaitForSeconds(_blastDelay);

        int closeEnemiesLength  = Physics2D.OverlapCircleNonAlloc(pos, _blastRadius, _closeEnemies, _mask);

        if(closeEnemiesLength  > 0)
        {
            for (int i = 0; i < closeEnemiesLength; i++)
            {
                if (_closeEnemies[i] != null)
                {
                    IDestructible_CS h = _closeEnemies[i].GetComponentInObjectOrParent<IDestructible_CS>();

                    if (h != null)
                        h.DecreaseLife(_blastDamage, idx);
                }
            }
        }

        _isOperating = false;

    }

    public void SetBlastDamage(float n)
    {
        _blastDamage = n;
    }

    public bool IsOperating()
    {
        return _isOperating;
    }

    /// <summary>
    /// baseDamage is captured on the first call where it is still zero, so scaling starts from the
    /// original value each time. Base 20 with att 1.5 gives 30, then att 2 gives 40, not 60.
    /// </summary>
    public void UpdateStats(float att)
    {
        if (baseDamage == 0)
        {
            baseDamage = this._blastDamage;
        }
        if (baseDamage > 0)
        {
            this._blastDamage = baseDamage * att;
        }
    }
}
