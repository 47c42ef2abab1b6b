using UnityEngine;

// Enters a level of the game scene as the example builds it; the first 5x5 level is the help's layout.
public abstract class PlayTest : GameTest
{
    /// <summary>
    /// The paths for the first 5x5 level, in screen pixels with 96-pixel cells. The x values run 48
    /// to 432 and the y values 250 to 634.
    /// </summary>
    protected static readonly string[] Solution =
    {
        "drag 144 250 432 250 432 346",
        "drag 48 250 48 634",
        "drag 144 346 336 346",
        "drag 144 442 432 442",
        "drag 144 538 432 538 432 634 144 634"
    };

    protected void Enter(int man, int level)
    {
        Data.SetCurrentMan(man);
        Data.SetCurrentLevel(level);
        Application.LoadLevel("lev1");
        // Gives the scene time to load before anyone touches the board.
        Run("wait 2");
    }

    // The first 5x5 level without its help.
    protected void EnterFirst()
    {
        // A level with a star skips the help, so play starts at state 0.
        Data.GetLD(0, 0).Star = 1;
        Enter(0, 0);
    }

    protected static TouchControl Board
    {
        get { return (TouchControl)GameObject.FindGameObjectWithTag("Touch").GetComponent(typeof(TouchControl)); }
    }

    protected static int Count(string name)
    {
        // Only untagged objects are counted, looked up by name.
        return System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == name).Length;
    }

    protected static int Lines(int type)
    {
        return Count("line_" + type);
    }

    protected static GameObject Lamp(int index)
    {
        return GameObject.FindGameObjectWithTag("Level").transform.GetChild(index).gameObject;
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }
}
