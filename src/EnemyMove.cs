/*
 * Drives a ground enemy that chases the player horizontally while the player is within 6 units and
 * stands still otherwise. enemyAttk sets the public EnemyAttk flag when it lands a hit. This
 * script then holds the enemy in place for about three seconds and clears the flag itself. Facing
 * is shown by flipping the sprite and by enabling only the attack-point object on the player's
 * side. After game over, it only stops the walk animation.
 */
using UnityEngine;

public class EnemyMove : MonoBehaviour
{
    GameObject Player;

    float pos;

    [SerializeField]
    private float speed;
    [SerializeField]
    private float WakTime;
    [SerializeField]
    private GameObject[] attkpos;

    /// <summary>
    /// Attack pause countdown in seconds. It is reset to 3 on every step without an attack, so each
    /// attack starts a full pause.
    /// </summary>
    float EnemyAttksetFalseTime = 3f;

    private float WakTimeWas;

    private bool changePos = true;

    private Rigidbody2D myRb;
    SpriteRenderer spriterender;
   
    private Animator myAnim;

    public bool EnemyAttk = false;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        myRb = GetComponent<Rigidbody2D>();
        spriterender = GetComponentInChildren<SpriteRenderer>();
        myAnim = GetComponentInChildren<Animator>();
        WakTimeWas = WakTime;
    }

    void FixedUpdate()
    {
        if(!GameManager.Instance.GameOver)
        {
            // Signed horizontal offset: a positive value means the player is to the right.
            pos = Player.transform.position.x - transform.position.x;
            if (!EnemyAttk)
            {
                EnemyAttksetFalseTime = 3f;
                // At exactly 6 units neither branch runs, so the previous velocity is kept.
                if (Vector2.Distance(Player.transform.position, transform.position) < 6)
                {

                    if (pos > 0)
                    {
                        // Velocity is speed times the physics step, so speed 300 at a 0.02 s step
                        // gives 6 units per second. Vertical velocity is kept so gravity still
                        // acts.
                        myRb.velocity = new Vector2(speed * Time.deltaTime, myRb.velocity.y);
                        myAnim.SetBool("Walk", true);
                        spriterender.flipX = true;
                        // attkpos[0] is active while the player is to the right and attkpos[1]
                        // while the player is to the left, so the array needs at least two
                        // entries.
                        attkpos[0].SetActive(true);
                        attkpos[1].SetActive(false);
                    }
                    else if (pos < 0)
                    {
                        myRb.velocity = new Vector2((speed * -1) * Time.deltaTime, myRb.velocity.y);
                        myAnim.SetBool("Walk", true);
                        spriterender.flipX = false;
                        attkpos[0].SetActive(false);
                        attkpos[1].SetActive(true);
                    }

                }
                else if (Vector2.Distance(Player.transform.position, transform.position) > 6)
                {
                    myRb.velocity = Vector2.zero;
                    myAnim.SetBool("Walk", false);
                }
            }
            else if(EnemyAttk)
            {     
                    myAnim.SetBool("Walk", false);
                    myRb.velocity = Vector2.zero;
                
                    // The test comes before the decrement, so the flag clears one step after the
                    // timer reaches zero.
                    if(EnemyAttksetFalseTime <= 0)
                    {
                        EnemyAttk = false;
                    }
                    else
                    {
                    EnemyAttksetFalseTime -= Time.deltaTime;
                    }
            }
        }
        else if(GameManager.Instance.GameOver)
        {
            myAnim.SetBool("Walk", false);
        }
    }

}
