// Play: the console start. It builds the game's two scenes in code and plays them on the engine
// stand-in, a frame for each typed line, printing what would be drawn.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(SceneNamesScript.Menu);
        PlayerLoop.RunFrame();
        Print();
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            string problem = Run(line);
            if (problem != null)
            {
                Console.WriteLine(problem);
            }
            else
            {
                Print();
            }
        }
    }

    /// <summary>
    /// Plays one line: key names held for one frame, or for N frames with a last word xN; or
    /// "click NAME", which clicks that active button and runs a frame. Returns what is wrong with
    /// a line that can't be played, else null.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            Button button = PlayerLoop.Drawn().OfType<Button>().FirstOrDefault(b => b.name == words[1]);
            if (button == null)
            {
                return "No active button named " + words[1];
            }
            button.onClick.Invoke();
            PlayerLoop.RunFrame();
            return null;
        }
        int frames = 1;
        if (words.Length > 0 && words[^1].StartsWith("x"))
        {
            if (!int.TryParse(words[^1].Substring(1), out frames) || frames < 1)
            {
                return "Can't read: " + line;
            }
            words = words[..^1];
        }
        if (words.Any(w => !Enum.GetNames<KeyCode>().Contains(w)))
        {
            return "Can't read: " + line;
        }
        KeyCode[] keys = words.Select(Enum.Parse<KeyCode>).ToArray();
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame(keys);
        }
        return null;
    }

    static void Print()
    {
        Console.WriteLine("Frame " + Time.frameCount + " " + PlayerLoop.scene);
        foreach (Component c in PlayerLoop.Drawn())
        {
            Vector3 p = c.transform.position;
            string shown = c is Text text ? "\"" + text.text + "\""
                : c is Image image ? "fill " + image.fillAmount.ToString("0.000")
                : c is Button ? "button" : "sprite";
            Console.WriteLine("  " + c.name + " (" + (int)Math.Round(p.x) + ", " + (int)Math.Round(p.y) + ") " + shown);
        }
        foreach (var box in PlayerLoop.boxes)
        {
            Console.WriteLine("  box (" + box.rect.x + ", " + box.rect.y + ") \"" + box.text + "\"");
        }
    }
}
