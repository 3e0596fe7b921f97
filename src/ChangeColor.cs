/*
 * A pickup that, when the Player touches it, copies its own sprite color onto every listed object
 * and then removes itself.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour
{
    [SerializeField]
    private GameObject[] ChangeObjectColor;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            for(int i = 0; i < ChangeObjectColor.Length; i++)
            {
                // Each listed object must carry a SpriteRenderer, and so must this pickup.
                ChangeObjectColor[i].GetComponent<SpriteRenderer>().color =
                    this.GetComponent<SpriteRenderer>().color;
            }
            Destroy(gameObject);
        }
    }
}
