// The example host's input and output: starts the player at the start screen and turns typed
// commands (tap, drag, wait, show, gizmos) into touches and frames, 30 a second.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
    public static void Start()
    {
        Player.SceneBuilder = Scenes.Build;
        Player.LoadScene("start");
        // Awake and Start wait for a frame after loading, so a second of frames lets the start
        // screen come up.
        Wait(1);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        float[] numbers = new float[words.Length - 1];
        // A word that is no number makes the command unknown: the help line.
        for (int i = 1; i < words.Length; i++)
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]))
                words[0] = "";
        // A tap is a one-point drag: down and up at the same place, with no move between.
        if (words[0] == "tap" && numbers.Length == 2)
            Drag(numbers);
        else if (words[0] == "drag" && numbers.Length >= 4 && numbers.Length % 2 == 0)
            Drag(numbers);
        else if (words[0] == "wait")
            Wait(numbers.Length > 0 ? numbers[0] : 1);
        else if (words[0] == "show")
            Show();
        else if (words[0] == "gizmos")
            Player.DrawGizmos();
        else
            Console.WriteLine("commands: tap X Y | drag X1 Y1 X2 Y2 ... | wait S | show | gizmos");
    }

    // Down at the first point, moving in steps of at most 8 pixels through the others, up at the last.
    public static void Drag(params float[] points)
    {
        Player.Touch(TouchPhase.Began, points[0], points[1]);
        Player.Frame();
        for (int i = 2; i < points.Length; i += 2)
        {
            float x0 = points[i - 2], y0 = points[i - 1];
            float dx = points[i] - x0, dy = points[i + 1] - y0;
            // Steps are at most 8 pixels on the longer axis: dx 20, dy 5 gives ceil(2.5) = 3
            // moves, and a repeated point gives none.
            int steps = (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 8);
            for (int s = 1; s <= steps; s++)
            {
                Player.Touch(TouchPhase.Moved, x0 + dx * s / steps, y0 + dy * s / steps);
                Player.Frame();
            }
        }
        Player.Touch(TouchPhase.Ended, points[points.Length - 2], points[points.Length - 1]);
        Player.Frame();
        // A second of frames after the release lets the game react before the next command.
        Wait(1);
    }

    public static void Wait(float seconds)
    {
        // The time is rounded to frames: 0.5 gives 15, and zero or a negative time gives none.
        for (int i = 0; i < (int)Math.Round(seconds * 30); i++)
            Player.Frame();
    }

    public static void Show()
    {
        Console.WriteLine("scene " + Player.SceneName);
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Untagged"))
        {
            exSprite sp = (exSprite)go.GetComponent(typeof(exSprite));
            if (sp != null)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} {1} {2} {3:0.##}",
                    go.name, sp.atlas.GetName(sp.index), go.transform.position, go.renderer.materials[0].color.a));
        }
    }
}
