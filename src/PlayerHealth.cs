/*
 * Tracks three player hit points and hides one heart icon per hit. At zero, Die shows the
 * game-over panel, darkens the sprite and sets GameOver.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    private int HealthPlayer = 3; 

    [SerializeField]
    private GameObject[] Hearths;
    [SerializeField]
    private GameObject Sprite;

    SpriteRenderer spriteRender;

    void Start()
    {
        spriteRender = Sprite.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(HealthPlayer <= 0)
        {
            Die();
        }
    }

    public void Health()
    { 
            // Hearths must be ordered so the last live heart sits at index HealthPlayer-1: with 3
            // points, index 2 is hidden first.
            Hearths[HealthPlayer-1].SetActive(false);
            HealthPlayer -= 1;
        if (HealthPlayer <= 0)
        {
            Die();
        }
    }

    public void Die()
    {
        GameManager.Instance.GameOverRestart();
        spriteRender.color = Color.HSVToRGB(0,0,0.2f);
        GameManager.Instance.GameOver = true;
    }

}
