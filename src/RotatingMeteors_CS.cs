using UnityEngine;

public class RotatingMeteors_CS : MonoBehaviour {
    private float angle, angleSpeed;
    // Start is called before the first frame update
    void Start() {
        // Keeps the spin speed at least 4 degrees per second in magnitude, so a roll of 1.2
        // becomes 4 and -2 becomes -4.
        angleSpeed = Random.Range(-15f, 15f);
        if (angleSpeed < 4 && angleSpeed >= 0)
            angleSpeed = 4;
        if (angleSpeed > -4 && angleSpeed <= 0)
            angleSpeed = -4;
    }

    // Update is called once per frame
    void Update() {
        angle += Time.deltaTime * angleSpeed;
        transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
    }
}
