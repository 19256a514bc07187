// Plays Unity's part: registers the two scenes, loads the main menu, and turns typed commands into button
// clicks, input and frames. Each line the game shows is printed as it happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityStub;

const string Help = "commands: click start|store|menu|exit, move X Y, look X Y, press NAME, release NAME, wait SECONDS, where, quit";

Scenes.Register();
SceneManager.LoadScene(0);
Engine.Frame();
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (word.FirstOrDefault())
        {
            case null: break;
            case "click": Click(word[1]); break;
            case "move": InputAction.Set("Movement", new Vector2(float.Parse(word[1]), float.Parse(word[2]))); break;
            case "look": InputAction.Set("Look", new Vector2(float.Parse(word[1]), float.Parse(word[2]))); break;
            case "press": InputAction.Press(word[1]); break;
            case "release": InputAction.Release(word[1]); break;
            case "wait": Engine.Run(float.Parse(word[1])); break;
            case "where": Where(); break;
            case "quit": Engine.quit = true; break;
            default: Console.WriteLine(Help); break;
        }
    }
    catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
    {
        Console.WriteLine(Help);
    }
}

static void Click(string button)
{
    MainMenuManager menu = MainMenuManager.Instance;
    if (menu == null) Console.WriteLine("no menu on screen");
    else if (button == "start") menu.StartGame();
    else if (button == "store") menu.GoToStore();
    else if (button == "menu") menu.GoToMenu();
    else if (button == "exit") menu.Exit();
    else Console.WriteLine("buttons: start, store, menu, exit");
}

static void Where()
{
    foreach (Character c in UnityEngine.Object.FindObjectsOfType<Character>())
        Console.WriteLine($"{(c is Enemy e ? "Enemy " + e.id : "Player")} at {c.transform.position}{(c._dead ? ", dead" : "")}");
    foreach (Item item in UnityEngine.Object.FindObjectsOfType<Item>())
        Console.WriteLine($"{item.name} at {item.transform.position}");
}
