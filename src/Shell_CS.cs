/*
 * A casing that gets a random upward kick and spin on enable, then after 5 s deactivates itself
 * and returns to its controller's stack.
 */
using UnityEngine;

public class Shell_CS : MonoBehaviour
{
    ShellController_CS _controller;

    public void Set(ShellController_CS controller)
    {
        _controller = controller;
    }

    private void OnEnable()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();

        rb.velocity = Vector2.zero;

        // The direction is 90 to 109 degrees from right, because the integer range excludes 110,
        // so up and slightly left; the strength is 2.5 to 4.
        Vector2 force = (Quaternion.Euler(0, 0, Random.Range(90, 110)) * Vector2.right) * Random.Range(2.5f, 4f);

        rb.AddForce(force, ForceMode2D.Impulse);
        rb.AddTorque(Random.Range(1f, 2f), ForceMode2D.Impulse);

        Invoke("OnDisable", 5);
    }

    private void OnDisable()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        CancelInvoke("OnDisable");
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        if (_controller != null)
        {
            _controller.StoreShell(this);
        }
    }
}
