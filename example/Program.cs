/*
 * Drives the game from standard input: it registers the scene builders, queues MainScene and runs
 * one second of frames so the scene loads and starts before the first screen is printed. Each
 * click or wait line runs more frames and reprints the screen, and quit or end of input ends with
 * Host.Quit.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: loads MainScene, then reads taps and waits from standard input and
/// prints the screen after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainScene");
        Host.Run(1);
        Console.Write(Scenes.Screen());

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Split in at most two, so a name after click may hold spaces.
            string[] words = line.Trim().Split(' ', 2);
            float seconds;
            if (words.Length == 2 && words[0] == "click")
            {
                if (!Scenes.Tap(words[1]))
                {
                    Console.WriteLine("No active object named " + words[1]);
                    continue;
                }
                Host.Run(1);
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Host.Run(seconds);
            }
            else
            {
                Console.WriteLine("Unknown command: " + line);
                continue;
            }
            Console.Write(Scenes.Screen());
        }
        Host.Quit();
    }
}
