/*
 * A curving shot that turns toward world right at _curve degrees per second and holds its speed at
 * _velocity; shots flagged isFromRadiatingRage fly straight for 0.2 s before they start turning.
 */
using UnityEngine;

public class SwarmProjectile_CS : Projectile_CS
{
    protected override bool _IsAssistedAim { get { return false; } }

    [SerializeField] [Range(500, 5000)] private int _curve;

    private float _elapsedTime = 0;
    public bool isFromRadiatingRage = false;

    protected override void OnEnable()
    {
        base.OnEnable();
        _elapsedTime = 0;
    }

    // Update is called once per frame
    protected override void Update()
    {
        _elapsedTime += Time.deltaTime;
        if (isFromRadiatingRage && _elapsedTime >= 0.2f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, _curve * Time.deltaTime); ;
        }
        else if (!isFromRadiatingRage)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, _curve * Time.deltaTime); ;
        }

        // Reassigned every frame, so a speed passed to Shoot lasts only until the next frame.
        _rb.velocity = _velocity * transform.right;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Reset so a reused shot turns at once unless the flag is set again.
        isFromRadiatingRage = false;
    }
}
