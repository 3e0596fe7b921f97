/*
 * Runs the level as a console loop. Main registers Level.Build as scene 0 and asks for it. For
 * each typed line it holds the named keys, presses an end-screen button if asked, runs the given
 * number of frames and prints every shown root object. The first pass uses an empty line, so one
 * frame runs before any input and loads the scene, and Application.quitting ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: loads the level and plays it from typed lines such as "right fire 30" or "wait 50".
/// </summary>
public static class Program
{
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["jump"] = KeyCode.Space, ["fire"] = KeyCode.Mouse0
    };

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.Register(0, Level.Build);
        SceneManager.LoadScene(0);
        for (string line = ""; !quit && line != null; line = Console.ReadLine())
        {
            // Held keys are cleared for each line, so a key stays down only for that line's
            // frames.
            Input.held.Clear();
            int frames = 1;
            string unknown = null, button = null;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // A number sets the frame count, and the last one wins. "wait" is a no-op, so
                // "wait 50" runs 50 frames with nothing held, and a line with no number runs one
                // frame.
                if (Keys.TryGetValue(word, out KeyCode key))
                {
                    Input.held.Add(key);
                }
                else if (word == "restart" || word == "exit")
                {
                    button = word;
                }
                else if (word != "wait" && !int.TryParse(word, out frames))
                {
                    unknown = word;
                }
            }
            if (unknown != null)
            {
                Console.WriteLine($"unknown word '{unknown}': line skipped");
                continue;
            }
            // The button's screen is looked up only when asked for. FindObjectOfType sees only
            // active objects, so a hidden end screen reports none.
            ButtonManager buttons = button == null ? null : UnityEngine.Object.FindObjectOfType<ButtonManager>();
            if (button != null && buttons == null)
            {
                Console.WriteLine("no screen with buttons shows");
            }
            else if (button == "restart")
            {
                buttons.RestartGame();
            }
            else if (button == "exit")
            {
                buttons.Exit();
            }
            for (int i = 0; i < frames && !quit; i++)
            {
                Engine.RunFrame();
            }
            foreach (GameObject shown in Engine.objects.Where(g => !quit && g.activeInHierarchy && g.transform.parent == null))
            {
                SpriteRenderer sprite = shown.GetComponentInChildren<SpriteRenderer>();
                // White, the SpriteRenderer default, is left out, so only recoloured objects print
                // a colour.
                string colour = sprite == null || sprite.color.Equals(Color.white) ? "" : " " + sprite.color;
                Console.WriteLine($"{shown.name} {shown.transform.position}{colour}");
            }
            Console.WriteLine(quit ? "quit" : Cursor.visible ? "cursor shown" : "cursor hidden");
        }
    }
}
