using UnityEngine;

public class H2_Enemy : Base_Enemy_CS
{   
    private AlternateY_Enemy_CS _alternate;

    public override void Move()
    {
        Init();
        _alternate = GetComponent<AlternateY_Enemy_CS>();
        _alternate.Move();
    }

    public override void Shoot()
    {
        if (_renderer.isVisible)
        {
            _weapon.Fire();
        }
    }
}
