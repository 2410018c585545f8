using UnityEngine;
using DG.Tweening;

/// <summary>
/// Charging enemy that delegates movement to Linear_Enemy_CS and is destroyed after 10 seconds.
/// </summary>
public class QuantumParadoxCharge_CS : Base_Enemy_CS {
    Linear_Enemy_CS linear;

    private void Awake() {
        linear = GetComponent<Linear_Enemy_CS>();
    }
    // Start is called before the first frame update
    void Start() {
        Destroy(gameObject, 10);
    }

    // Update is called once per frame
    void Update() {

    }
    public override void Shoot() {
    }
    public override void Move() {
        // Init runs before the linear movement starts.
        Init();
        linear.Move();
    }
}
