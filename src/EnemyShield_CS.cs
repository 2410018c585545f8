/*
 * A destructible shield with settable life. It flashes on every hit, and when life drops to zero
 * or below it raises OnShieldDestroy and destroys its own GameObject. IsVisible always reports
 * true, and SetFlash has an empty body.
 */
using UnityEngine;

public class EnemyShield_CS : MonoBehaviour, IDestructible_CS
{
    public bool IsVisible {get{return true;}}
    public float Life { get { return _life; } }
    [SerializeField] private bool _isSmall;
    [SerializeField] private FlashColor_CS _flashColor;
    public System.Action OnShieldDestroy;

    private float _life;

    public void SetLife(float life)
    {
        _life = life;
    }

    public void SetFlash(bool flash)
    {
    }

    public void DecreaseLife(float damage, int idx)
    {
        _flashColor.Flash();
        
        _life -= damage;
        if (_life <= 0)
        {
            // The callback fires before Destroy, and Destroy takes effect at the end of the frame,
            // so listeners can still reach the shield.
            if (OnShieldDestroy != null) OnShieldDestroy();
            Destroy(gameObject);
        }
    }
}
