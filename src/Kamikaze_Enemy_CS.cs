/*
 * Homes in on the nearest player. After Move, each frame asks LevelManager_CS for the closest
 * player and moves the transform straight toward it at _precision units per second, ignoring the
 * rigidbody. GetTargetPlayer returns the result of the latest lookup, which is null before the
 * first frame or when no player is found.
 */
using UnityEngine;

public class Kamikaze_Enemy_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField] private float _precision;

    private Base_Enemy_CS _enemy;
    private bool _moving;
    private Player_CS _targetPlayer;

    public void Move()
    {
        _enemy = GetComponent<Base_Enemy_CS>();
        _moving = true;
    }
    private void Update()
    {
        if (!_moving) return;
        _targetPlayer = LevelManager_CS.Instance.GetNearestPlayer(transform.position);

        if (_targetPlayer != null)
        {
            // MoveTowards never overshoots, so once the enemy reaches the player it sits on the
            // player's position.
            transform.position = Vector3.MoveTowards(transform.position, _targetPlayer.transform.position, Time.deltaTime * _precision);
        }
    }
    public Player_CS GetTargetPlayer()
    {
        return _targetPlayer;
    }
    public void Stop()
    {
        _moving = false;
    }
}
