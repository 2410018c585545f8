/*
 * A compound enemy: a _main transform that spins continuously, carrying child enemies, while the
 * whole moves through a Linear_Enemy_CS. Init initializes this object and every child. Shoot
 * forwards to each surviving child. Update spins _main and tears the whole down once the children
 * are gone. Move depends on Init having run first, because _linear is only assigned there.
 */
using UnityEngine;

public class H_C_CS : Base_Enemy_CS
{
    [SerializeField] private Transform _main;
    [SerializeField] private Base_Enemy_CS[] _enemies;
    [SerializeField] private float _rotation;

    private Linear_Enemy_CS _linear;

    public override void Init()
    {
        base.Init();
        _linear = GetComponent<Linear_Enemy_CS>();

        for (int i = 0; i < _enemies.Length; i++)
        {
            _enemies[i].Init();
        }
    }
    public override void Move()
    {
        _linear.Move();
    }
    public override void Shoot()
    {
        for (int i = 0; i < _enemies.Length; i++)
        {
            // Destroyed children compare equal to null through Unity's overloaded ==, so only
            // surviving children fire.
            if (_enemies[i] != null) _enemies[i].Shoot();
        }
    }

    protected override void Update()
    {
        base.Update();
        // Nothing spins or is checked until the _initialized flag inherited from Base_Enemy_CS is
        // set.
        if (!_initialized) return;

        _main.transform.Rotate(0, 0, Time.deltaTime * _rotation);

        CheckDeath();
    }

    private void CheckDeath()
    {
        int enemiesNull = 0;

        foreach (var item in _enemies)
        {
            if (item == null) enemiesNull++;
        }

        // The whole enemy dies only when exactly four entries in _enemies are null.
        if (enemiesNull == 4)
        {
            // The big explosion is pulled from the pool only if the enemy is on screen, but the
            // object is destroyed either way.
            if (_renderer.isVisible)
            {
                Explosion_CS exp = ExplosionsPooling_CS.GetExplosion(EnemySize.Big);
                exp.transform.position = transform.position;
            }

            Destroy(this.gameObject);
        }
    }
}
