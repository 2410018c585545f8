using UnityEngine;
using DG.Tweening;

/// <summary>
/// Ghost that only moves, through Linear_Enemy_CS; it never shoots.
/// </summary>
public class ShadowGhost_CS : Base_Enemy_CS {
    Linear_Enemy_CS linear;

    private void Awake() {
        linear = GetComponent<Linear_Enemy_CS>();
    }
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
    public override void Shoot() {
    }
    public override void Move() {
        Init();
        linear.Move();
    }
}
