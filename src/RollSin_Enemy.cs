/*
 * Enemy that moves along a Sinusoide_Enemy_CS path and spins its _roll transform every frame. It
 * starts the drill sound in Move and stops it on destroy.
 */
using UnityEngine;

public class RollSin_Enemy : Base_Enemy_CS
{
    [SerializeField] private Transform _roll = default;
    private Sinusoide_Enemy_CS _sin;

    public override void Move()
    {
        Init();
        _sin = GetComponent<Sinusoide_Enemy_CS>();
        _sin.Move();
        SoundManager_cs.Instance.StartDrill();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }

    private void OnDestroy()
    {
        SoundManager_cs.Instance.StopDrill();
    }

    protected override void Update()
    {
        base.Update();
        // Spins 250 degrees per second about z; scaling by deltaTime keeps that speed independent
        // of frame rate.
        _roll.Rotate(new Vector3(0, 0, 250 * Time.deltaTime));
      

    }
}
