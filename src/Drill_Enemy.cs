/*
 * Homing enemy driven by a Kamikaze_Enemy_CS that Init fetches, so Init must run before Move. Move
 * starts the homing and the drill sound. Update then mirrors the enemy to face its target, and the
 * sound stops on destroy.
 */
using UnityEngine;

public class Drill_Enemy : Base_Enemy_CS
{
    private Kamikaze_Enemy_CS _kami;
    private bool _moving = false;

    public override void Init()
    {
        base.Init();
        _kami = GetComponent<Kamikaze_Enemy_CS>();
    }

    public override void Move()
    {
        _kami.Move();
        _moving = true;
        SoundManager_cs.Instance.StartDrill();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }

    protected override void Update()
    {
        base.Update();

        // _moving becomes true only in Move, so no facing is done before the enemy has started.
        if (_moving && _kami.GetTargetPlayer() != null)
        {
            // A target at or left of the enemy keeps normal scale. For example, a player at x 5
            // and an enemy at x 2 give 3, which is above 0, so x scale -1 mirrors it.
            if (_kami.GetTargetPlayer().transform.position.x - transform.position.x <= 0)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }

    private void OnDestroy()
    {
        SoundManager_cs.Instance.StopDrill();
    }
}
