/*
 * Homing enemy driven by Kamikaze_Enemy_CS. It plays the drill sound from Move until destroyed,
 * and spins its _roll transform at 250 degrees per second. Each frame it also flips horizontally
 * to face its target player.
 */
using UnityEngine;

public class Roll_Enemy : Base_Enemy_CS
{
    [SerializeField] private Transform _roll = default;
    private Kamikaze_Enemy_CS _kami;
    private bool _moving = false;

    public override void Move()
    {
        Init();
        _kami = GetComponent<Kamikaze_Enemy_CS>();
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
        _roll.Rotate(new Vector3(0, 0, 250 * Time.deltaTime));
        base.Update();

        // _moving is set only in Move, which keeps _kami from being read before Move has fetched
        // it.
        if (_moving && _kami.GetTargetPlayer() != null)
        {
            // A target at or left of the enemy keeps normal scale. For example, a player at x 5
            // and an enemy at x 2 give 3, which is above 0, so x scale becomes -1.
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
