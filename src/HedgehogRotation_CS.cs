/*
 * Spins this object about the Z axis, lowering its angle by _rotationSpeed degrees every second.
 */
using UnityEngine;

public class HedgehogRotation_CS : MonoBehaviour
{
    private float _angle;
    [SerializeField] private float _rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        _angle -= Time.deltaTime * _rotationSpeed;
        gameObject.transform.rotation = Quaternion.AngleAxis(_angle, Vector3.forward);
    }
}
