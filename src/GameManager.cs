/*
 * Holds scene-wide game state, reached through a lazily found Instance. It exposes the PlayerMove
 * and GameOver flags that the player and enemies read, and it owns the start, victory and
 * game-over panels. The start screen hides on mouse or horizontal input. Victory adds its argument
 * to a running sum and shows the victory panel, ends the game and shows the cursor when the sum
 * equals exactly 7.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{

    public bool PlayerMove = true;
    public bool GameOver = false;
    [SerializeField]
    private GameObject gameOver;
    [SerializeField]
    private GameObject victory;
    [SerializeField]
    private GameObject StartScrean;
    
    bool firstimePlayer = false;

    int sum = 0;

    private static GameManager instance;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Searches the scene on first access and caches the result for later calls.
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    private void Start()
    {
        // The cursor stays hidden until victory or game over makes it visible again.
        Cursor.visible = false;
    }

    private void Update()
    {
        if(Input.GetMouseButton(0) || 
            Input.GetAxis("Horizontal") > 0 ||
            Input.GetAxis("Horizontal") < 0 && !firstimePlayer)
        {
            StartScreandiActivate();
        }
    }

    public void StartScreandiActivate()
    {
        StartScrean.SetActive(false);
        firstimePlayer = true;
    }

    public void Victory(int i)
    {
        sum += i;
        if(sum == 7)
        {
            victory.SetActive(true);
            GameOver = true;
            Cursor.visible = true;
        }
    }
    public void GameOverRestart()
    {
        gameOver.SetActive(true);
        Cursor.visible = true;
    }
}
