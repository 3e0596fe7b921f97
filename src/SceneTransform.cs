/*
 * A trigger that moves the player to NewPosPlayerTransform and the main camera to SecondLVl's
 * position.
 */
using UnityEngine;

public class SceneTransform : MonoBehaviour
{
    [SerializeField]
    private Transform NewPosPlayerTransform;
    [SerializeField]
    private Transform SecondLVl;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The Player-tagged collider sits on a child object, so its parent is moved, with z forced
        // to 0.
        if (collision.tag == "Player")
        {
            //Player position change. New + Camera change to another level
            collision.transform.parent.position = new Vector3(NewPosPlayerTransform.transform.position.x,
                NewPosPlayerTransform.transform.position.y,
                0);
            // The camera copies all three coordinates of SecondLVl, including z.
            Camera.main.transform.position = SecondLVl.transform.position;      
        }
    }
}
