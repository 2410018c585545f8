/*
 * Moves the enemy in a straight line by setting its rigidbody velocity to _direction on Move and
 * zeroing it on Stop. The vector's length is the speed in units per second. SetDirection only
 * takes effect at the next Move.
 */
using UnityEngine;

public class Linear_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private Vector3 _direction;

    private Base_Enemy_CS _enemy;

    private void Awake()
    {
        // The Base_Enemy_CS is cached in Awake, so Move and Stop need that component on the same
        // object.
        _enemy = GetComponent<Base_Enemy_CS>();
    }
    public void SetDirection(Vector3 direction)
    {
        _direction = direction;
    }

    public void Move()
    {
        _enemy.GetRigidBody().velocity = _direction;
    }

    public void Stop()
    {
        _enemy.GetRigidBody().velocity = Vector3.zero;
    }
}
