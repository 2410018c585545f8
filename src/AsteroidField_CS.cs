/*
 * Keeps an asteroid field from sliding past the left screen edge, and scatters its meteors once
 * the linked boss is gone.
 */
using UnityEngine;

public class AsteroidField_CS : MonoBehaviour
{
    [SerializeField]
    GameObject _boss;

    bool _exploded = false;

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < LevelManager_CS.Instance.MinScreenPosition.x + 0.1f)
        {
            transform.position += new Vector3(Time.deltaTime * 0.5f, 0, 0);
        }

        // A destroyed boss compares equal to null, and _exploded makes the scatter happen only
        // once.
        if (_boss == null && !_exploded)
        {
            Explode();
        }
    }

    void Explode()
    {
        RotatingMeteors_CS[] childMeteors = GetComponentsInChildren<RotatingMeteors_CS>();

        foreach (RotatingMeteors_CS meteor in childMeteors)
        {
            // Each meteor gets a new physics body, pushed by a random impulse of magnitude up to
            // 5, and is removed 10 s later.
            Rigidbody2D rb = meteor.gameObject.AddComponent<Rigidbody2D>();
            rb.AddForce(Random.insideUnitCircle * 5f, ForceMode2D.Impulse);
            Destroy(meteor.gameObject, 10f);
        }

        _exploded = true;
    }
}
