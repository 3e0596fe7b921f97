/*
 * Deals random damage to Enemy-tagged triggers it touches, then removes itself and leaves a
 * short-lived particle effect at its position.
 */
using UnityEngine;

public class BUlletdamage : MonoBehaviour
{
    [SerializeField]
    private int maxdmg;
    [SerializeField]
    private int mindmg;
    [SerializeField]
    private GameObject particalExplosion;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            // Destroy takes effect at the end of the frame, so the damage and effect lines below
            // still run.
            Destroy(gameObject);
            // Integer Random.Range excludes the upper bound: mindmg 2 and maxdmg 5 give 2, 3 or 4.
            collision.GetComponent<healthEnemy>().Health(Random.Range(mindmg, maxdmg));
            Destroy(Instantiate(particalExplosion, this.transform.position, Quaternion.identity), 2);
        }
    }

}
