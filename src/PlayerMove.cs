/*
 * Controls the player: horizontal running runs in FixedUpdate, while ground-checked jumping,
 * rate-limited shooting and the stun with knockback run in Update. Running, jumping and shooting
 * happen only while GameManager allows movement, the game is not over and the player is not
 * stunned. enemyAttk starts a stun through GotHited on the Instance. Update then applies one push
 * away from the enemy and a red tint, and restores control when stunedTime runs out. Facing,
 * stored in bulletPos, chooses which SpawnBullet point and direction a shot uses.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    [SerializeField]
    private float Movespeed;
    [SerializeField]
    private float JumpSpeed;
    [SerializeField]
    private float CircleRadius;
    [SerializeField]
    private LayerMask whoFind;
    [SerializeField]
    private Transform GroundCheckCircle;
    [SerializeField]
    private Transform[] SpawnBullet;
    [SerializeField]
    private float BulletSpeed;
    [SerializeField]
    GameObject bullet;
    [SerializeField]
    float BUlletSpawnTime;
    [SerializeField]
    AudioClip shootSound;
    [SerializeField]
    AudioClip damageSound;

    float stunDirection;
    Color color;
    float h;

    private float bulletSpawnTimeWas;
    [SerializeField]
    private float stunedTime = 1;
    private bool isGrounded;
    private bool shoot = true;
    private bool isJumping = false;
    private bool bulletPos = true;
    private bool isStanding = false;
    private bool stunned = false;
    private bool jumpinganim = true;
    private bool idleonanim;
    private bool idlonmove;

    float x;
    float Xstunned;

    Animator myAnim;
    Rigidbody2D myRb;
    AudioSource audioSource;
    SpriteRenderer spriteRender;

    private static PlayerMove instance;

    /// <summary>
    /// Found in the scene on first access and cached; enemyAttk reaches the player through it.
    /// </summary>
    public static PlayerMove Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerMove>();
            }
            return instance;
        }
    }

    void Start()
    {
        // Keeps the inspector cooldown so that BUlletSpawnTime, which counts down, can be refilled
        // after each shot.
        bulletSpawnTimeWas = BUlletSpawnTime;
        myRb = GetComponent<Rigidbody2D>();
        myAnim = GetComponentInChildren<Animator>();
        audioSource = GetComponent <AudioSource>();
        spriteRender = GetComponentInChildren<SpriteRenderer>();

    }

    void FixedUpdate()
    {
        if (GameManager.Instance.PlayerMove && !stunned && !GameManager.Instance.GameOver)
        {
            x = Input.GetAxis("Horizontal");

            if (x > 0f)
            {
                // Velocity is Movespeed times the physics step, so Movespeed 400 at 0.02 s gives 8
                // units per second. Vertical velocity is kept so gravity and jumps continue.
                myRb.velocity = new Vector3((Movespeed * Time.deltaTime), myRb.velocity.y, 0);
                spriteRender.flipX = false;
                // bulletPos true means facing right and selects SpawnBullet[0] with a rightward
                // push.
                bulletPos = true;
                // Only a player marked standing plays the ShootStanding animation when firing.
                isStanding = false;
                if(!isJumping) { myAnim.SetBool("Run", true); }
            }
            else if (x < 0f)
            {
                myRb.velocity = new Vector3((Movespeed * -1) * Time.deltaTime, myRb.velocity.y, 0);
                spriteRender.flipX = true;
                bulletPos = false;
                isStanding = false;
                if(!isJumping){ myAnim.SetBool("Run", true); }
            }
            else if (x == 0f)
            { 
                myAnim.SetBool("Run",false);
                // Keeps vertical motion so releasing the stick in the air does not freeze the player.
                if(!isJumping) {myRb.velocity = new Vector2(0, myRb.velocity.y); }
                isStanding = true;
            }
        }
        else
        {
            // Stops the run animation while stunned, blocked or after game over; velocity is left
            // to physics.
            myAnim.SetBool("Run", false);
        }
    }

    void Update()
    {
        if (GameManager.Instance.PlayerMove && !stunned && !GameManager.Instance.GameOver)
        {
            // Grounded means any collider on the whoFind layers overlaps a circle of CircleRadius
            // around GroundCheckCircle.
            isGrounded = Physics2D.OverlapCircle(GroundCheckCircle.transform.position, 
            CircleRadius, whoFind);

            if (isGrounded)
            {
                isJumping = false;
                jumpinganim = true;
            }
            // Space is read as held, so a grounded player jumps again while it stays down. The
            // vertical velocity is set rather than added, so every jump starts at the same speed.
            if (isGrounded && Input.GetKey(KeyCode.Space))
            {
                isJumping = true;
                idleonanim = true;
                myRb.velocity = new Vector2(myRb.velocity.x, JumpSpeed);

                myAnim.SetBool("Run", false);

                // jumpinganim lets the Jump trigger fire once per takeoff even if the ground check
                // still succeeds for a few frames after leaving.
                if (jumpinganim)
                {
                    myAnim.SetTrigger("Jump");
                    jumpinganim = false;
                }
            }

            // Holding the mouse button fires repeatedly, one shot each time the cooldown runs out.
            if (Input.GetMouseButton(0) && shoot && !stunned)
            {
                if(bulletPos)
                {
                    if(isStanding)
                    {
                        myAnim.SetTrigger("ShootStanding");
                    }

                    GameObject bulletClone = Instantiate(bullet, SpawnBullet[0].transform.position, Quaternion.identity);
                    ShootSound();
                    // A hue between 0.1 and 1 gives each bullet a random bright color; shots to
                    // the left use value 0.6 and look darker.
                    h = Random.Range(0.1f, 1f);
                    color = Color.HSVToRGB(h, 1f, 1f);
                    bulletClone.GetComponent<SpriteRenderer>().color = color;
                    // The impulse changes the bullet's speed at once by BulletSpeed over its mass.
                    // Its 0.2 s lifetime limits its range.
                    bulletClone.GetComponent<Rigidbody2D>().AddForce(new Vector2(BulletSpeed, 0), ForceMode2D.Impulse);
                    Destroy(bulletClone, 0.2f);
                }
                else
                {
                    if (isStanding)
                    {
                        myAnim.SetTrigger("ShootStanding");
                    }

                    GameObject bulletClone = Instantiate(bullet, SpawnBullet[1].transform.position, Quaternion.identity);
                    ShootSound();
                    h = Random.Range(0.1f, 1f);
                    color = Color.HSVToRGB(h, 1f, 0.6f);
                    bulletClone.GetComponent<SpriteRenderer>().color = color;
                    bulletClone.GetComponent<Rigidbody2D>().AddForce(new Vector2(BulletSpeed * -1, 0), ForceMode2D.Impulse);
                    Destroy(bulletClone, 0.2f);
                }

                // Restarts the cooldown from the inspector value: 0.3 s lasts about 18 frames at
                // 60 frames per second.
                BUlletSpawnTime = bulletSpawnTimeWas;

                shoot = false;
            }
            else if(!shoot)
            {
                // The test comes before the decrement, so firing resumes one frame after the timer
                // reaches zero or below.
                if(BUlletSpawnTime <= 0)
                {
                    shoot = true;
                }
                else
                {
                    BUlletSpawnTime -= Time.deltaTime;
                }
            }
        }
        else if(stunned)
        {
            // Sound, knockback and red are applied once; stunDirection 0 marks the push as done.
            if (stunDirection == -1)
            {
                audioSource.clip = damageSound;
                audioSource.Play();
                // enemyAttk sends -1 when the enemy faces left toward the player, so the push
                // carries the player further left, away from it.
                myRb.AddForce(new Vector2(-100, 0), ForceMode2D.Impulse);
                spriteRender.color = Color.red;
            }
            else if(stunDirection == 1)
            {
                audioSource.clip = damageSound;
                audioSource.Play();
                myRb.AddForce(new Vector2(100, 0), ForceMode2D.Impulse);
                spriteRender.color = Color.red;
            }
            stunDirection = 0;
            // GotHited sets stunedTime to 0.1, so control returns about 0.1 s after the hit and
            // the sprite stays red until then.
            if (stunedTime <= 0f)
            {
                stunned = false;
                spriteRender.color = Color.white;
            }
            else
            { stunedTime -= Time.deltaTime; }
        }
    }

    /// <summary>
    /// direction, -1 or 1 from enemyAttk, is the way the knockback goes; other values stun without a
    /// push.
    /// </summary>
    public void GotHited(int direction)
    {
        // Every hit overrides the inspector value of stunedTime.
        stunedTime = 0.1f;

        stunned = true;
        stunDirection = direction;
        // Clearing velocity first makes the knockback impulse the only horizontal motion at the
        // start of the stun.
        myRb.velocity = Vector2.zero;
        
    }

    /// <summary>
    /// The single AudioSource is shared with the damage sound, so a new shot restarts it and cuts
    /// off any clip already playing.
    /// </summary>
    public void ShootSound()
    {
        audioSource.clip = shootSound;
        audioSource.Play();
    }

    /// <summary>
    /// Draws the ground-check circle in the editor while the player is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(GroundCheckCircle.transform.position, CircleRadius);
    }
}
