/*
 * Base fixture that runs the game's host in-process: each test gets a new temp prefs file named
 * through the FLOW_PREFS environment variable, has Console output captured into a buffer, and
 * starts the host; Dispose restores the console and deletes the file. Helpers send text commands,
 * find components by tag or name, read keys back from the prefs file, and post single touches each
 * followed by one frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example host from a cleared engine with its own saved-progress file.
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        // Console.Out and environment variables are process-wide, which is why parallel test runs
        // are turned off.
        Environment.SetEnvironmentVariable("FLOW_PREFS", prefs);
        Console.SetOut(output);
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected void ClearOutput()
    {
        output.GetStringBuilder().Clear();
    }

    // A new run of the example on the same saved progress.
    protected void Restart()
    {
        Player.Reset();
        Host.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Command(command);
    }

    protected static ManData Data
    {
        get { return (ManData)GameObject.FindGameObjectWithTag("data").GetComponent(typeof(ManData)); }
    }

    protected static string Sprite(string name)
    {
        return Sprite(GameObject.Find(name));
    }

    protected static string Sprite(GameObject go)
    {
        exSprite sp = (exSprite)go.GetComponent(typeof(exSprite));
        return sp.atlas.GetName(sp.index);
    }

    protected string Saved(string key)
    {
        // Returns the text after the first key= line; a missing key, including any key in the new,
        // empty temp file, gives null.
        foreach (string line in File.ReadAllLines(prefs))
            if (line.StartsWith(key + "="))
                return line.Substring(key.Length + 1);
        return null;
    }

    protected static void Press(float x, float y)
    {
        Player.Touch(TouchPhase.Began, x, y);
        Player.Frame();
    }

    protected static void Release(float x, float y)
    {
        Player.Touch(TouchPhase.Ended, x, y);
        Player.Frame();
    }
}
