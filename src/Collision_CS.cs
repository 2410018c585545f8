/*
 * Returns each enabled collision effect to the pool after one second, unless it was already
 * deactivated by then.
 */
using UnityEngine;

public class Collision_CS : MonoBehaviour {

    [SerializeField] private CollisionType _type;

    public CollisionType Type
    {
        get
        {
            return _type;
        }
    }

    private void OnEnable()
    {
        Invoke("EndCollision", 1);
    }

    void EndCollision ()
    {
        if (gameObject.activeSelf)
        {
            ExplosionsPooling_CS.StoreCollision(this);
        }
    }

}
