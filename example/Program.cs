// The host's part of the game: what the Unity engine does with the project's scenes and prefabs.
// Registers the prefabs and a builder for each scene, loads the first scene, then reads commands
// from stdin (wait, swipe, click, key, screen, quit) and prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
    public static int Main(string[] args) {
        Host.Setup();
        EngineHost.LoadFirstScene(args.Length > 0 ? args[0] : "Main menu");
        EngineHost.Run(0.5f);
        string line;
        while ((line = Console.ReadLine()) != null) {
            if (!Execute(line.Trim())) {
                break;
            }
        }
        EngineHost.Quit();
        return 0;
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Execute(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) {
            return true;
        }
        Console.WriteLine("> " + line);
        switch (words[0]) {
            case "wait":
                EngineHost.Run(Number(words, 1));
                break;
            case "swipe":
                Swipe(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 3), Number(words, 4)),
                      words.Length >= 7 ? new Vector2(Number(words, 5), Number(words, 6)) : (Vector2?)null);
                break;
            case "click":
                Click(string.Join(" ", words.Skip(1)));
                break;
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                EngineHost.Frame();
                EngineHost.Frame();
                break;
            case "screen":
                PrintScreen();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Commands: wait S | swipe X0 Y0 X1 Y1 [XM YM] | click NAME | key K | screen | quit");
                break;
        }
        return true;
    }

    private static float Number(string[] words, int index) {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    /// <summary>A one-finger swipe in screen pixels over a few frames, through the middle point when given.</summary>
    public static void Swipe(Vector2 from, Vector2 to, Vector2? middle = null) {
        Vector2 mid = middle ?? (from + to) / 2f;
        EngineHost.TouchBegan(from);
        EngineHost.Frame();
        const int steps = 6;
        for (int i = 1; i <= steps; i++) {
            float t = (float)i / steps;
            Vector2 a = Vector2.Lerp(from, mid, t), b = Vector2.Lerp(mid, to, t);
            EngineHost.TouchMoved(Vector2.Lerp(a, b, t));
            EngineHost.Frame();
        }
        EngineHost.TouchEnded(to);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>Clicks the active, interactable Button of the GameObject with that name.</summary>
    public static bool Click(string name) {
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.IsPressable());
        if (button == null) {
            Console.WriteLine("No clickable button named \"" + name + "\"");
            return false;
        }
        button.Press();
        EngineHost.Frame();
        return true;
    }

    public static void PrintScreen() {
        Console.WriteLine("[scene " + SceneManager.GetActiveScene().name + "]");
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text) && Visible(t.transform))) {
            Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
        }
        var buttons = Object.FindObjectsOfType<Button>().Where(b => b.IsPressable()).Select(b => b.name).Distinct();
        Console.WriteLine("  buttons: " + string.Join(", ", buttons));
    }

    /// <summary>False under a CanvasGroup faded out to nothing.</summary>
    private static bool Visible(Transform transform) {
        for (; transform != null; transform = transform.parent) {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f) {
                return false;
            }
        }
        return true;
    }
}
