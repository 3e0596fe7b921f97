/*
 * Acts as an enemy's attack zone. While a PlayerHealth-tagged collider stays inside and the parent
 * EnemyMove is not already attacking, it triggers the attack animation, stuns and knocks back the
 * player, and removes one hit point. Setting EnemyAttk blocks further hits until EnemyMove clears
 * it about three seconds later.
 */
using UnityEngine;

public class enemyAttk : MonoBehaviour
{
    Animator myAnim;

    float damagegetTime = 20f;

    [SerializeField]
    GameObject Sprites;

    public bool insideTrigger;

    void Start()
    {
        myAnim = Sprites.GetComponent<Animator>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "PlayerHealth"  && !GetComponentInParent<EnemyMove>().EnemyAttk && !GameManager.Instance.GameOver)
        {
            GetComponentInParent<EnemyMove>().EnemyAttk = true;

            damagegetTime = 3f;
                   
            myAnim.SetTrigger("Attk");
            

            // EnemyMove leaves the sprite unflipped when the player is to its left, so -1 pushes
            // the player away from the enemy.
            if(!Sprites.GetComponent<SpriteRenderer>().flipX)
            {
                PlayerMove.Instance.GotHited(-1);
            }
            else if(Sprites.GetComponent<SpriteRenderer>().flipX)
            {
                PlayerMove.Instance.GotHited(1);
            }
            collision.GetComponent<PlayerHealth>().Health();
        }
    }
}
