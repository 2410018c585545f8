/*
 * When this enemy is disabled while its renderer is still visible, its sibling parts break away.
 * Every other Rigidbody2D under the same parent, except those tagged EnemyBullet, is unparented,
 * made dynamic, flung in a random direction with random spin and faded out over 1.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class H_F_BaseExplosion_CS : MonoBehaviour
{
    void OnDisable()
    {
        if (GetComponent<Base_Enemy_CS>().GetRenderer().isVisible)
        {
            Rigidbody2D[] childrens = transform.parent.GetComponentsInChildren<Rigidbody2D>();

            foreach (Rigidbody2D child in childrens)
            {
                if (!child.gameObject.Equals(this.gameObject) && child.tag != "EnemyBullet")
                {
                    child.transform.SetParent(null);
                    child.isKinematic = false;
                    // Impulse strength is 2 to 6 along a random unit direction; spin is 0 to 10.
                    child.AddForce(Random.insideUnitCircle.normalized * Random.Range(2f, 6f), ForceMode2D.Impulse);
                    child.AddTorque(Random.value * 10f, ForceMode2D.Impulse);
                    child.drag = 0.1f;

                    child.GetComponent<SpriteRenderer>().DOFade(0f, 1.5f);
                }
            }
        }
    }
}
