/*
 * Keeps the object moving left or right at a constant rate while preserving its vertical velocity,
 * flipping sprite and probe together.
 */
using UnityEngine;

public class blessedMove : MonoBehaviour
{
    [SerializeField]
    private float speed;
    private float distance;

    private bool moveRigth = true;

    public Transform GroundDetect;
    SpriteRenderer spriterender;

    Vector2 pos;
    Rigidbody2D myRb;
    int i = 0;
    void Start()
    {
        spriterender = GetComponentInChildren<SpriteRenderer>();
        myRb = GetComponent<Rigidbody2D>();

    }

    /// <summary>
    /// Walks its platform and turns round where GroundDetect finds no ground below it.
    /// </summary>
    void FixedUpdate()
    {
        if (moveRigth)
        {
            // Velocity is speed times the physics step: 250 at 0.02 s gives 5 units per second.
            myRb.velocity = new Vector2(speed * Time.deltaTime, myRb.velocity.y);
        }
        else
        {
            myRb.velocity = new Vector2((speed * -1) * Time.deltaTime, myRb.velocity.y);
        }

        // The ray is cast straight down for distance units. On a miss, mirroring GroundDetect's
        // local x keeps the probe ahead of the new direction, so 0.5 becomes -0.5.
        if (!Physics2D.Raycast(GroundDetect.position, Vector2.down, distance))
        {
            moveRigth = !moveRigth;
            spriterender.flipX = !spriterender.flipX;
            GroundDetect.localPosition = new Vector3(GroundDetect.localPosition.x * -1,
                GroundDetect.localPosition.y, 0);
        }
    }

}
