/*
 * Moves the object left along x at _speed units per second every frame, and pins y and z to 0.
 */
using UnityEngine;
using DG.Tweening;

public class W_Bricks_Movement_CS : MonoBehaviour
{
    private float _speed;


    void Update()
    {
        transform.position = new Vector2(transform.position.x + Time.deltaTime * -_speed, 0);
    }

    public void SetSpeed(float n)
    {
        _speed = n;
    }
}
