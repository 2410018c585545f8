/*
 * Steers a projectile toward the nearest visible enemy. StartHoming attaches the module to a
 * projectile and schedules FindEnemy repeatedly to refresh the target. FixedUpdate then either
 * turns the projectile and keeps its speed along the new heading (type 1) or pushes it with a
 * force and aligns it with its velocity (type 2). Disabling the component, as StopHoming does,
 * cancels the search and forgets the projectile.
 */
using UnityEngine;

public class Homing_CS : ItemModule_CS {
    [SerializeField]
    private LayerMask _mask;

    /// <summary>
    /// Reused buffer for the overlap query; results beyond its 1000 slots are dropped.
    /// </summary>
    private Collider2D[] _closeEnemies = new Collider2D[1000];

    private Collider2D _target;
    private float _angle;

    [SerializeField]
    private float _startupDelay;
    [SerializeField]
    private float _findEnemyRate;
    [SerializeField]
    private float _overlapRadius;
    [SerializeField]
    private float _homingPrecision;

    private Projectile_CS _proj;
    private Rigidbody2D _projRb;

    /// <summary>
    /// Type 1 rotates the projectile and redirects its velocity, type 2 applies a force; the Range
    /// attribute limits the Inspector to these two values.
    /// </summary>
    [Range(1,2)]
    [SerializeField]
    private int _type = 1;

    public Homing_CS() { }

    public override void StartHoming(Projectile_CS p) {
	enabled = true;
        _proj = p;
        _projRb = _proj.GetComponent<Rigidbody2D>();

        // Prevents a second repeating search from stacking when a projectile is handed over again.
        if(!IsInvoking("FindEnemy"))
        {
            InvokeRepeating("FindEnemy", _startupDelay, _findEnemyRate);
        }
    }

    /// <summary>
    /// Zeroes the velocity before disabling; OnDisable then clears the rest of the state.
    /// </summary>
    public void StopHoming()
    {
        if(_projRb != null)
        {
            _projRb.velocity = Vector3.zero;
        }
        enabled = false;
    }

    //Starts an overlapcircle that will try to find the closest valid enemy.
    void FindEnemy()
    {
        // Counts only colliders on _mask layers within _overlapRadius of the projectile.
        int count = Physics2D.OverlapCircleNonAlloc(_proj.transform.position, _overlapRadius, _closeEnemies, _mask);

        if (count > 0)
        {
            Collider2D enemy = null;
            float minDist = float.MaxValue;
            
            float dist;
            for (int i = 0; i < count; i++)
            {
                // A candidate needs an active object with a child renderer that a camera currently
                // sees. The one closest by squared distance to its bounds centre wins, and if none
                // qualifies the target becomes null.
                if (_closeEnemies[i] != null && _closeEnemies[i].GetComponentInChildren<Renderer>() != null &&
                    _closeEnemies[i].gameObject.activeSelf && _closeEnemies[i].GetComponentInChildren<Renderer>().isVisible)
                {
                    dist = (_proj.transform.position - _closeEnemies[i].bounds.center).sqrMagnitude;

                    if (dist < minDist)
                    {
                        minDist = dist;
                        enemy = _closeEnemies[i];
                    }
                }
            }

            _target = enemy;
        }
        else
        {
            _target = null;
        }
    }

    void FixedUpdate()
    {
        if(_target == null)
        {
            return;
        }
        if (_type == 1)
        {
            Vector3 targetDir = _target.bounds.center - _proj.transform.position;
            targetDir.Normalize();

            _angle = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;

            Quaternion rot = Quaternion.AngleAxis(_angle, _proj.transform.forward);
            // Turn step in degrees is (360 + |angle|/2) × deltaTime × precision. For example, an
            // angle of 90, a 0.02 step and precision 1 give 405 × 0.02 = 8.1 degrees per physics
            // step.
            _proj.transform.rotation = Quaternion.RotateTowards(_proj.transform.rotation, rot, (360 + Mathf.Abs(_angle) * 0.5f) * Time.deltaTime * _homingPrecision);

            // Helix projectiles keep their own velocity; other projectiles keep their speed but
            // now travel along the rotated right axis.
            if (_proj.GetType() != typeof(HelixProjectile_CS))
            {
                _projRb.velocity = new Vector2(_projRb.velocity.magnitude * _proj.transform.right.x, _projRb.velocity.magnitude * _proj.transform.right.y);
            }
        }
        else if (_target != null && _type == 2)
        {
            Vector3 heading = _target.bounds.center - _proj.transform.position;
            heading = heading.normalized * Time.deltaTime * 100f;
            // The force is direction × deltaTime × 100 × 40 × precision; at a 0.02 step and
            // precision 1 that is 80 units toward the target.
            Vector2 forcePos = new Vector2(heading.x * 10 * _homingPrecision * 4, heading.y * 10 * _homingPrecision * 4);

            _projRb.AddForce(forcePos);

            _angle = Mathf.Atan2(_projRb.velocity.y, _projRb.velocity.x) * Mathf.Rad2Deg;
            _proj.transform.rotation = Quaternion.AngleAxis(_angle, Vector3.forward);
        }
    }

    /// <summary>
    /// Also runs when StopHoming sets enabled to false.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("FindEnemy");
        _angle = 0;
        _target = null;
        _proj = null;
        _projRb = null;
    }

    /// <summary>
    /// A one-off turn toward a fixed point that applies one rotation step and redirects the
    /// velocity once, without starting the repeating search.
    /// </summary>
    public void SingleHoming(Projectile_CS p, Vector3 target)
    {
        enabled = true;
        _proj = p;
        _projRb = _proj.GetComponent<Rigidbody2D>();


        Vector3 targetDir = (target - _proj.transform.position).normalized;

        _angle = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;

        Quaternion rot = Quaternion.AngleAxis(_angle, _proj.transform.forward);
        _proj.transform.rotation = Quaternion.RotateTowards(_proj.transform.rotation, rot, (360 + Mathf.Abs(_angle) * 0.5f) * Time.deltaTime * _homingPrecision);

        _projRb.velocity = new Vector2(_projRb.velocity.magnitude * _proj.transform.right.x, _projRb.velocity.magnitude * _proj.transform.right.y);
    }
}
