/*
 * Mid-size enemy that moves with Accelleration_Enemy_CS and, once moving, turns a cannon toward
 * the nearest player every frame. When no player is found, the cannon eases toward a fixed -180
 * degree Z rotation instead.
 */
using DG.Tweening;
using UnityEngine;

public class C1_mid_Enemy : Base_Mid_Enemy_CS
{
    // Enemy Init 
    [SerializeField] private Transform _cannon;

    private Accelleration_Enemy_CS _acc;
    private Player_CS _player;
    private float _checkplayerTime;
    private bool _moving;

    public override void Move()
    {
        Init();

        _acc = GetComponent<Accelleration_Enemy_CS>();
        _acc.Move();

        _moving = true;
    }

    protected override void Update()
    {
        base.Update();

        if (_moving)
        {
            // Looks up the nearest player when none is held or the countdown is below 0.5 seconds.
            if (_checkplayerTime < 0.5f || _player == null)
            {
                _checkplayerTime = 0.5f;
                _player = LevelManager_CS.Instance.GetNearestPlayer(_cannon.position);
            }

            if (_player == null)
            {
                // With t = deltaTime * 10, at 60 fps each frame covers about a sixth of the
                // remaining turn.
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0, 0, -180),
                    Time.deltaTime * 10);
            }
            else
            {
                // Setting right points the cannon's local X axis straight at the player.
                _cannon.right = _player.transform.position - _cannon.transform.position;
            }

            _checkplayerTime -= Time.deltaTime;
        }
    }
}
