using UnityEngine;

public class healthEnemy : MonoBehaviour
{
    [SerializeField]
    private int health;

    /// <summary>
    /// Each enemy that dies adds one to GameManager's total; the seventh shows the victory screen.
    /// </summary>
    public void Health(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            GameManager.Instance.Victory(1);
            Destroy(gameObject);
        }
    }
}
