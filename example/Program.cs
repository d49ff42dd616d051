using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: loads scene 0, then presses the button each input line names, runs frames
/// until nothing waits and prints the screen. Stops at the end of input or when the game quits.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
        PlayerLoop.Boot();
        PrintScreen();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string name = line.Trim();
            if (!Scenes.Press(name))
                Console.WriteLine("There is no button '" + name + "' on this screen.");
            PlayerLoop.RunUntilIdle();
            if (!quit)
                PrintScreen();
        }
    }

    static void PrintScreen()
    {
        Console.WriteLine("== " + Scenes.names[PlayerLoop.scene]);
        Console.WriteLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>()
            .Select(b => b.gameObject.name + (b.interactable ? "" : " (off)"))));
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
    }
}
