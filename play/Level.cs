/*
 * Builds the whole scene in code. Make names, parents and places each object, Box gives it a
 * collider, and Set fills its components' serialized fields by reflection. Build lays out the
 * screens, camera, two ground strips, pickup, level end, player, seven enemies and the creature's
 * platform, and Player and Enemy assemble the nested objects each one needs. Objects that others
 * point at are made first, so they can be passed to Set. The bullet and explosion are templates
 * kept out of the scene, so only their clones take part in frames.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene that Unity would load as build index 0: the first level from x -80 to 30,
/// the second from 60 to 160, and the creature's platform apart from both.
/// </summary>
public static class Level
{
    /// <summary>
    /// Only the ground strips get this layer, and the player's whoFind mask is 1 &lt;&lt; 8 = 256,
    /// so the ground check overlaps nothing else.
    /// </summary>
    public const int GroundLayer = 8;

    public static void Build()
    {
        GameObject startScreen = Make("StartScreen", 0, 0);
        Set(Make("GameManager", 0, 0).AddComponent<GameManager>(), "StartScrean", startScreen,
            "gameOver", EndScreen("GameOverScreen"), "victory", EndScreen("VictoryScreen"));
        Make("Main Camera", 0, 0, null, -10).AddComponent<Camera>().gameObject.tag = "MainCamera";

        // Box centres on x, so Ground1 spans -25 ± 55 = -80 to 30 and Ground2 spans 110 ± 50 = 60
        // to 160. Both tops are at y -0.5, where a 1-high body centred at y 0 rests.
        GameObject firstGround = Ground("Ground1", -25, 110);
        Ground("Ground2", 110, 100);
        GameObject pickup = Box(Make("ColorPickup", -5, 0), 1, 1, true);
        pickup.AddComponent<SpriteRenderer>().color = new Color(0.2f, 0.8f, 0.2f);
        Set(pickup.AddComponent<ChangeColor>(), "ChangeObjectColor", new[] { firstGround });
        // The level end is a 1 by 3 trigger from x 27.5 to 28.5. SceneTransform gets a start point
        // at x 95 on Ground2 and a camera point at 110, with the camera's z of -10.
        Set(Box(Make("LevelEnd", 28, 1), 1, 3, true).AddComponent<SceneTransform>(),
            "NewPosPlayerTransform", Make("SecondLevelStart", 95, 0).transform,
            "SecondLVl", Make("SecondLevelCamera", 110, 0, null, -10).transform);

        GameObject[] hearts = { Make("Heart1", -9, 5), Make("Heart2", -8, 5), Make("Heart3", -7, 5) };
        Player(hearts);
        // Seven x positions give seven enemies, three on Ground1 and four on Ground2.
        foreach (float x in new[] { 8f, 15f, 22f, 103f, 110f, 117f, 124f })
        {
            Enemy(x);
        }

        // The platform spans x -103 to -97 with its top at -0.5, well left of Ground1's edge at
        // -80.
        Box(Make("Platform", -100, -1), 6, 1, false);
        GameObject creature = Box(Make("Creature", -100, 0), 1, 1, false);
        creature.AddComponent<Rigidbody2D>();
        Make("Sprite", 0, 0, creature.transform).AddComponent<SpriteRenderer>();
        // blessedMove's distance is 0, so GroundDetect sits just inside the platform's top.
        Set(creature.AddComponent<blessedMove>(), "speed", 100f,
            "GroundDetect", Make("GroundDetect", 0.6f, -0.6f, creature.transform).transform);
    }

    static void Player(GameObject[] hearts)
    {
        GameObject player = Make("Player", 0, 0);
        player.AddComponent<Rigidbody2D>().mass = 30;
        PlayerMove move = player.AddComponent<PlayerMove>();
        player.AddComponent<AudioSource>();
        GameObject sprite = Make("Sprite", 0, 0, player.transform);
        sprite.AddComponent<SpriteRenderer>();
        // The clip event sends Footstep to this Sprite object every 0.3 s (15 frames) while the
        // Run bool is set, and PlayerSound sits on the same object to receive it.
        sprite.AddComponent<Animator>().AddClipEvent("Run", "Footstep", 0.3f);
        sprite.AddComponent<AudioSource>();
        Set(sprite.AddComponent<PlayerSound>(), "footstep", new AudioClip("footstep"));
        // Body is the solid box that the physics step lands on ground, reaching the player's
        // Rigidbody2D through its parent. Health is a trigger of the same size with its own tag.
        Box(Make("Body", 0, 0, player.transform), 1, 1, false).tag = "Player";
        GameObject health = Box(Make("Health", 0, 0, player.transform), 1, 1, true);
        health.tag = "PlayerHealth";
        Set(health.AddComponent<PlayerHealth>(), "Hearths", hearts, "Sprite", sprite);

        GameObject explosion = Make("Explosion", 0, 0);
        explosion.AddComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0);
        // The explosion is made before the bullet so the bullet's particalExplosion field can
        // point at it. Taking it out of the scene leaves it as a template that only clones come
        // from.
        explosion.KeepOutOfScene();
        // Zero gravityScale keeps a bullet's height fixed. The template is kept out of the scene,
        // so frames only see its clones, named Bullet(Clone).
        GameObject bullet = Box(Make("Bullet", 0, 0), 0.5f, 0.5f, true);
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<SpriteRenderer>();
        Set(bullet.AddComponent<BUlletdamage>(), "mindmg", 2, "maxdmg", 5, "particalExplosion", explosion);
        bullet.KeepOutOfScene();

        // GroundCheck sits at local y -0.5, the bottom edge of the 1-high Body. SpawnBullet lists
        // the right point before the left.
        Set(move, "Movespeed", 300f, "JumpSpeed", 8f, "CircleRadius", 0.1f, "whoFind", (LayerMask)(1 << GroundLayer),
            "GroundCheckCircle", Make("GroundCheck", 0, -0.5f, player.transform).transform,
            "SpawnBullet", new[] { Make("SpawnRight", 1, 0, player.transform).transform, Make("SpawnLeft", -1, 0, player.transform).transform },
            "BulletSpeed", 20f, "bullet", bullet, "BUlletSpawnTime", 0.1f,
            "shootSound", new AudioClip("shoot"), "damageSound", new AudioClip("damage"));
    }

    static void Enemy(float x)
    {
        GameObject enemy = Box(Make("Enemy", x, 0), 1, 1, false);
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody2D>();
        GameObject sprite = Make("Sprite", 0, 0, enemy.transform);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        GameObject[] attkpos = { Make("AttkRight", 0.75f, 0, enemy.transform), Make("AttkLeft", -0.75f, 0, enemy.transform) };
        foreach (GameObject attk in attkpos)
        {
            // Each attack point is a 0.5 by 1 trigger centred 0.75 to either side, so it covers
            // 0.5 to 1 beyond the enemy's centre, just outside the enemy's own box.
            Set(Box(attk, 0.5f, 1, true).AddComponent<enemyAttk>(), "Sprites", sprite);
        }
        Set(enemy.AddComponent<EnemyMove>(), "speed", 100f, "attkpos", attkpos);
        Set(enemy.AddComponent<healthEnemy>(), "health", 6);
    }

    /// <summary>
    /// End screens start inactive, so FindObjectOfType cannot see their ButtonManager until one is
    /// shown.
    /// </summary>
    static GameObject EndScreen(string name)
    {
        GameObject screen = Make(name, 0, 0);
        screen.AddComponent<ButtonManager>();
        screen.SetActive(false);
        return screen;
    }

    static GameObject Ground(string name, float x, float width)
    {
        GameObject ground = Box(Make(name, x, -1), width, 1, false);
        ground.layer = GroundLayer;
        ground.AddComponent<SpriteRenderer>();
        return ground;
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are offsets from the parent. z
    /// defaults to 0, and only the cameras use -10.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, float z = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// Returns its owner so the collider step can sit inside a chain of Make and AddComponent
    /// calls.
    /// </summary>
    static GameObject Box(GameObject owner, float width, float height, bool trigger)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return owner;
    }

    /// <summary>Sets serialized fields by name, as Unity's scene loading does: name, value, name, value...</summary>
    static void Set(object target, params object[] fields)
    {
        // Arguments come as name, value pairs, so an odd count reads past the array's end. The
        // lookup finds public and private instance fields. A name with no such field gives null
        // and then a NullReferenceException, and a value of the wrong type, such as an int for a
        // float field, makes SetValue throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
        }
    }
}
