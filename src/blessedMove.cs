using UnityEngine;

/// <summary>
/// Only caches its sprite renderer and rigidbody; FixedUpdate is empty, so it moves nothing yet.
/// </summary>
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

    void FixedUpdate()
    {
        
    }

}
