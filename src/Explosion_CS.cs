/*
 * Base pooled explosion: each enable gives a random spin, a sound chosen by Type, an optional
 * shake and pad rumble, and schedules EndExplosion to store the object back in the pool.
 * Subclasses override OnEnable and EndExplosion for multi-part effects.
 */
using UnityEngine;

public class Explosion_CS : MonoBehaviour {

    [SerializeField] private ExplosionType _type;
    public ExplosionType Type
    {
        get {
            return _type;
        }
    }

    private Animator _animator;
    /// <summary>
    /// -1 means both pads; any value other than 0 or 1 also rumbles both.
    /// </summary>
    private int vibrationTarget = -1;

    protected virtual void OnEnable ()
    {
        _animator = GetComponent<Animator>();
        transform.Rotate(0, 0, Random.Range(0, 360f));

        if (Type == ExplosionType.SmallEnemyExplosion)
        {
            SoundManager_cs.Instance.ExplosionSmall();
        }
        else
        {
            SoundManager_cs.Instance.ExplosionGreenSmall();
        }
        // Without an Animator nothing here schedules EndExplosion, so the object stays active
        // until something else ends it.
        if (_animator)
        {
            // Returns to the pool once the current state of layer 0 has played through.
            Invoke("EndExplosion", _animator.GetCurrentAnimatorStateInfo(0).length);
        }
        if (_type != ExplosionType.SmallEnemyExplosion && _type != ExplosionType.SmallGreen)
        {
            CameraShakeAndEffects_CS.Instance.SmallShake();
        }
        if (vibrationTarget == -1)
        {
            LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
        }
        else if (vibrationTarget == 0)
        {
            LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
        }
        else if (vibrationTarget == 1)
        {
            LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
        }
        else
        {
            LevelManager_CS.Instance.rewiredManager.SmallRumble(0);
            LevelManager_CS.Instance.rewiredManager.SmallRumble(1);
        }
    }

    /// <summary>
    /// Read only in OnEnable, so it must be set before the object is activated to affect that run.
    /// </summary>
    public void SetVibrationTarget(int n)
    {
        vibrationTarget = n;
    }

    public virtual void EndExplosion()
    {
        // Resetting here makes the next reuse from the pool rumble both pads by default.
        vibrationTarget = -1;
        ExplosionsPooling_CS.StoreExplosion(this);
    }
}
