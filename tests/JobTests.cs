/*
 * Plays the level under xUnit with a fresh scene for each test. The constructor seeds Random,
 * captures console output, asks for scene 0 and runs one frame so the pending load builds it. Run
 * holds keys for a number of frames and then releases them. RunUntil steps one frame at a time up
 * to a limit and asserts the condition was met. Sounds counts the "sound: " lines the audio stub
 * wrote. Engine, Input and the scene loader are static, which is why the tests run one after
 * another.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.KeyCode;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of ../shared/JOBS.md, played on play/'s level with held inputs and frames.</summary>
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // A fixed seed makes Random-driven values repeat from run to run.
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
        SceneManager.Register(0, Level.Build);
        SceneManager.LoadScene(0);
        // A load takes effect only at the next frame, so without this frame no objects would exist
        // yet.
        Engine.RunFrame();
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        Input.held.UnionWith(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
        Input.held.Clear();
    }

    static void RunUntil(Func<bool> done, int most, params KeyCode[] keys)
    {
        for (int i = 0; i < most && !done(); i++)
        {
            Run(1, keys);
        }
        Assert.True(done());
    }

    static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    static bool Shown(string name) => Find(name).activeSelf;
    static GameObject Player => Find("Player");
    static float X(GameObject g) => g.transform.position.x;
    static void Place(GameObject g, float x) => g.transform.position = new Vector3(x, 0, 0);
    static SpriteRenderer Look(GameObject g) => g.GetComponentInChildren<SpriteRenderer>();
    /// <summary>
    /// This is the HSV value, the largest channel, matching the V passed to Color.HSVToRGB.
    /// </summary>
    static float Value(Color c) => Math.Max(c.r, Math.Max(c.g, c.b));
    static GameObject[] Enemies => Engine.objects.Where(g => g.name == "Enemy").ToArray();
    static int Bullets => Engine.objects.Count(g => g.name == "Bullet(Clone)");
    /// <summary>
    /// Counts across the whole test so far, since the output is never cleared.
    /// </summary>
    int Sounds(string clip) => Regex.Matches(output.ToString(), "sound: " + clip).Count;

    [Fact]
    public void RunMovesFacesAndAnimates()
    {
        Animator animator = Player.GetComponentInChildren<Animator>();
        Run(10, RightArrow);
        // Ten frames right give x 1.2: 0.12 a frame, or 6 units a second at the 0.02 s step. Five
        // frames left then take back 0.6.
        Assert.Equal(1.2f, X(Player), 3);
        Assert.True(animator.GetBool("Run"));
        Run(5, LeftArrow);
        Assert.Equal(0.6f, X(Player), 3);
        Assert.True(Look(Player).flipX);
        Run(1);
        Assert.False(animator.GetBool("Run"));
        // From x -80, five frames left reach about -80.6, so the 1-wide body spans about -81.1 to
        // -80.1, past Ground1's edge at -80. Fifty frames of falling then take it below -5.
        Place(Player, -80);
        Run(5, LeftArrow);
        Run(50);
        Assert.True(Player.transform.position.y < -5);
    }

    [Fact]
    public void JumpLeavesTheGroundOnlyFromIt()
    {
        Run(1, Space);
        Run(50);
        float falling = Player.transform.position.y;
        Assert.True(falling > 2);
        // Holding Space in the air must not lift the player, so y drops by more than 0.5 over ten
        // frames. A y of 0 at rest puts the body's bottom at -0.5, on the ground's top.
        Run(10, Space);
        Assert.True(Player.transform.position.y < falling - 0.5f);
        Run(100);
        Assert.Equal(0f, Player.transform.position.y, 3);
    }

    [Fact]
    public void ShotsTakeTheFacedSideAndWaitForTheCooldown()
    {
        Run(1, Mouse0);
        // The first shot starts at SpawnRight, one unit right of the player at x 0.
        Assert.Equal(1f, X(Find("Bullet(Clone)")), 3);
        Assert.Equal(1f, Value(Look(Find("Bullet(Clone)")).color), 3);
        // The 0.1 s BUlletSpawnTime spans five 0.02 s frames, so five held frames make one shot
        // and ten make two.
        Run(4, Mouse0);
        Assert.Equal(1, Sounds("shoot"));
        Run(5, Mouse0);
        Assert.Equal(2, Sounds("shoot"));
        Run(10);
        Assert.Equal(0, Bullets);
        Run(1, LeftArrow, Mouse0);
        Assert.True(X(Find("Bullet(Clone)")) < X(Player));
        Assert.Equal(0.6f, Value(Look(Find("Bullet(Clone)")).color), 3);
    }

    [Fact]
    public void BulletsHurtAndKillAnEnemy()
    {
        GameObject enemy = Enemies[0];
        // At x 4.5 the player is 3.5 from the enemy at 8. Level gives the enemy health 6, so 2 to
        // 4 left means one hit of 2 to 4.
        Place(Player, 4.5f);
        RunUntil(() => Find("Explosion(Clone)") != null, 20, Mouse0);
        Assert.InRange((int)typeof(healthEnemy).GetField("health", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(enemy.GetComponent<healthEnemy>()), 2, 4);
        Assert.Equal(0, Bullets);
        RunUntil(() => !enemy, 60, Mouse0);
        // Each of the seven enemies had one AttkLeft child. A dead parent makes its children count
        // as dead too, so six remain.
        Assert.Equal(6, Engine.objects.Count(g => g.name == "AttkLeft"));
        Run(101);
        Assert.Null(Find("Explosion(Clone)"));
    }

    [Fact]
    public void EnemiesChaseOnlyWithinSixUnits()
    {
        GameObject enemy = Enemies[0];
        Run(10);
        // The enemy at 8 is 8 units from the player, beyond six, so it stays put. From x 3 the gap
        // is 5, and ten frames move it 0.4 toward the player, 0.04 a frame.
        Assert.Equal(8f, X(enemy));
        Place(Player, 3);
        Run(10);
        Assert.Equal(7.6f, X(enemy), 3);
        Assert.False(Look(enemy).flipX);
        Assert.True(Shown("AttkLeft") && !Shown("AttkRight"));
        Place(Player, 12);
        Run(1);
        Assert.True(Look(enemy).flipX);
        Assert.True(Shown("AttkRight") && !Shown("AttkLeft"));
    }

    [Fact]
    public void AStrikeTakesAHeartPushesTheStunnedPlayerAndTheEnemyWaits()
    {
        GameObject enemy = Enemies[0];
        Place(Player, 6);
        // Two units apart, the enemy strikes within 30 frames. Red, then white ten frames later
        // with still only one damage sound, shows a single strike and a short stun.
        RunUntil(() => !Shown("Heart3"), 30);
        Assert.Equal(Color.red, Look(Player).color);
        Assert.Equal(1, Sounds("damage"));
        Run(10);
        Assert.Equal(Color.white, Look(Player).color);
        Assert.Equal(1, Sounds("damage"));
        Assert.InRange(X(Player), 5.5f, 5.9f);
        float waiting = X(enemy);
        Run(130);
        Assert.Equal(waiting, X(enemy));
        Assert.True(Shown("Heart2"));
    }

    [Fact]
    public void TheThirdStrikeEndsTheGameAndInputThenDoesNothing()
    {
        Place(Player, 6);
        // With S at 0 every channel of HSVToRGB equals V, so the dead player's colour is grey 0.2,
        // 0.2, 0.2.
        RunUntil(() => Shown("GameOverScreen"), 600);
        Assert.False(Shown("Heart1"));
        Assert.True(Cursor.visible);
        Assert.Equal(Color.HSVToRGB(0, 0, 0.2f), Look(Player).color);
        Run(300);
        GameObject[] bodies = Enemies.Append(Player).ToArray();
        float[] before = bodies.Select(X).ToArray();
        // After the game ends, held movement, jump and fire change no position and make no bullet.
        Run(30, RightArrow, Space, Mouse0);
        Assert.Equal(before, bodies.Select(X));
        Assert.Equal(0, Bullets);
    }

    [Fact]
    public void TheSeventhDeadEnemyShowsVictory()
    {
        foreach (GameObject enemy in Enemies)
        {
            Assert.False(Shown("VictoryScreen"));
            // Each enemy is approached from 3.5 units to its left. Enemies is read once, so the
            // loop walks the seven that existed when it began.
            Place(Player, X(enemy) - 3.5f);
            RunUntil(() => !enemy, 100, Mouse0);
        }
        Assert.True(Shown("VictoryScreen") && Cursor.visible && GameManager.Instance.GameOver);
    }

    [Fact]
    public void TheStartScreenShowsUntilTheFirstClick()
    {
        Run(20);
        Assert.True(Shown("StartScreen"));
        Assert.False(Cursor.visible);
        Run(1, Mouse0);
        Assert.False(Shown("StartScreen"));
    }

    [Fact]
    public void TheEndScreensButtonsRestartAFreshLevelOrQuit()
    {
        Run(10, RightArrow);
        // Both end screens are hidden, so no ButtonManager is found until GameOverRestart shows
        // one.
        Assert.Null(UnityEngine.Object.FindObjectOfType<ButtonManager>());
        GameManager.Instance.GameOverRestart();
        ButtonManager buttons = UnityEngine.Object.FindObjectOfType<ButtonManager>();
        bool quit = false;
        Action quitting = () => quit = true;
        // Application.quitting is static, so the handler is removed again before later tests can
        // raise it.
        Application.quitting += quitting;
        buttons.Exit();
        Application.quitting -= quitting;
        Assert.True(quit);
        buttons.RestartGame();
        // RestartGame only asks for the load, and this frame applies it, so the player is back at
        // x 0.
        Run(1);
        Assert.Equal(0f, X(Player));
        Assert.True(!Shown("GameOverScreen") && Shown("StartScreen") && !GameManager.Instance.GameOver);
    }

    [Fact]
    public void ThePickupRecoloursTheGroundAndGoes()
    {
        Color pickup = Look(Find("ColorPickup")).color;
        // Forty frames left move the player about 4.8, so its box, about -5.3 to -4.3, overlaps
        // the pickup's box from -5.5 to -4.5.
        Run(40, LeftArrow);
        Assert.Equal(pickup, Look(Find("Ground1")).color);
        Assert.Null(Find("ColorPickup"));
    }

    [Fact]
    public void TheLevelEndTakesPlayerAndCameraToTheSecondLevel()
    {
        Place(Player, 26);
        // From 26 the body's right edge starts at 26.5 and reaches the level end's edge at 27.5
        // after about nine frames at 0.12 a frame. After that the player stands near the start
        // point at 95.
        Run(10, RightArrow);
        Assert.InRange(X(Player), 95, 96);
        Assert.Equal(Find("SecondLevelCamera").transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void FootstepsSoundOnlyWhileRunning()
    {
        Run(40, RightArrow);
        // The footstep event fires every 0.3 s (15 frames) while Run is set, so 40 frames give
        // two. Once Run clears, the timer resets and no more follow.
        Assert.Equal(2, Sounds("footstep"));
        Run(40);
        Assert.Equal(2, Sounds("footstep"));
    }

    [Fact]
    public void TheCreatureWalksItsPlatformEdgeToEdge()
    {
        GameObject creature = Find("Creature");
        RunUntil(() => Look(creature).flipX, 100);
        // The platform spans -103 to -97, so the creature turns near each edge. A y of 0 means its
        // bottom stays on the platform's top at -0.5.
        Assert.InRange(X(creature), -98, -97);
        RunUntil(() => !Look(creature).flipX, 200);
        Assert.InRange(X(creature), -103, -102);
        Assert.Equal(0f, creature.transform.position.y, 3);
    }
}
