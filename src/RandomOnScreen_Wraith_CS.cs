/*
 * Drives an enemy between random on-screen points using DOTween, from the call to Move until Stop.
 * Each finished tween picks a fresh viewport target, so movement loops without end. Update
 * restarts the tween if the object leaves the vertical band. When rotation is enabled, it also
 * tilts the object toward the target's height.
 */
using DG.Tweening;
using UnityEngine;

public class RandomOnScreen_Wraith_CS : MonoBehaviour, IEnemyBehaviour_CS
{
    [SerializeField]
    private float _baseVelocity;
    [SerializeField]
    private Vector2 xRange;
    public System.Action OnPositionReached;

    private Boss_CS _boss;
    private bool _moving;
    private Camera _camera;

    private Vector3 _targetPosition;
    [SerializeField]
    private bool _roteate = true;
    private float y_limit;

    public void Move()
    {
        _boss = GetComponent<Boss_CS>();
        _camera = Camera.main;
        // Viewport height 0.9 at depth 10 sets the upper bound, and Update uses its negation as
        // the lower bound.
        y_limit = _camera.ViewportToWorldPoint(new Vector3(0, 0.9f, 10)).y;
        _moving = true;
        MoveAtPosition(transform.position);
    }

    private void MoveAtPosition(Vector3 startPosition)
    {
        // X comes from the serialized viewport range xRange, and y stays between 0.2 and 0.8 of
        // screen height.
        _targetPosition = _camera.ViewportToWorldPoint(new Vector3(Random.Range(xRange.x, xRange.y), Random.Range(0.2f, 0.8f), 10));
        // SetSpeedBased makes _baseVelocity a speed in units per second instead of a duration.
        transform.DOMove(_targetPosition, _baseVelocity, false)
        	.SetSpeedBased()
            .OnComplete(()=>
            {
                MoveAtPosition(transform.position);
            })
            .SetEase(Ease.InOutFlash);
    }


    void Update ()
    {
    	if(!_moving)
    		return;

        // On leaving the band, the running tween is killed before a new one starts, so only one
        // tween moves the object.
        if(transform.position.y < -y_limit || transform.position.y > y_limit)
        {
            transform.DOKill();
            MoveAtPosition(transform.position);
        }

        if(_roteate)
        {
            // Within 1.5 units of the target height the object levels out. Otherwise it tilts to
            // -17 degrees toward a higher target or to +17 toward a lower one.
            if(Mathf.Abs(_targetPosition.y - transform.position.y) < 1.5f)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 2);
            }
            else if(_targetPosition.y > transform.position.y )
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, -17), Time.deltaTime * 2);
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 17), Time.deltaTime * 2);
            }
        }
    }


    public void Stop()
    {
        // Clearing the flag stops Update from retargeting, and DOKill ends the tween without
        // firing OnComplete, which breaks the chain.
        _moving = false;
        transform.DOKill();
    }
}
