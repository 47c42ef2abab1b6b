/*
 * Checks the two menus between start and a level: the pack carousel in SelectL, which snaps to the
 * nearest pack after a drag and scales the centred one up, and the SmallLev level grid, whose
 * buttons show lock, stars and digits and whose pages move with drags.
 */
using UnityEngine;
using Xunit;

public class PackSelectionTests : GameTest
{
    static float X(string name)
    {
        return GameObject.Find(name).transform.position.x;
    }

    static float Scale(string name)
    {
        return ((exSprite)GameObject.Find(name).GetComponent(typeof(exSprite))).scale.x;
    }

    [Fact]
    public void DragSnapsToTheNearestPackAndATapOnItOpensItsLevels()
    {
        // Pack 1's saved current level, which SmallLev shows as current once pack 1 is opened.
        PlayerPrefs.SetInt("FLOW_LD_CurLevel_1", 25);
        Run("wait 2", "tap 240 267");
        Assert.Equal(0f, X("L55"));
        Assert.Equal(1f, Scale("L55"));
        ClearOutput();
        // A 200-unit drag to the left moves one pack: L66 ends centred at scale 1 and L55 sits 340
        // to the left at 0.7.
        Run("drag 400 427 200 427");
        Assert.Contains("play button", Output);
        Assert.Equal(0f, X("L66"), 3);
        Assert.Equal(-340f, X("L55"), 3);
        Assert.Equal(1f, Scale("L66"), 3);
        Assert.Equal(0.7f, Scale("L55"), 3);
        // Tapping the centred pack opens it, saves its index as CurMan and titles the page 6x6.
        Run("tap 240 427");
        Assert.Equal("SmallLev", Player.SceneName);
        Assert.Equal(1, Data.GetCurrentMan());
        Assert.Equal("1", Saved("FLOW_LD_CurMan"));
        Assert.Equal(25, Data.GetCurrentLevel());
        Assert.Equal("ls_txt_6x6", Sprite("Title"));
        Run("tap 60 67");
        Assert.Equal("SelectL", Player.SceneName);
        Assert.Equal(0f, X("L66"));
        // Dragging right brings L55 back to the centre.
        Run("drag 100 427 400 427");
        Assert.Equal(0f, X("L55"), 3);
        // A tap away from the centred pack stays in SelectL.
        Run("tap 240 700");
        Assert.Equal("SelectL", Player.SceneName);
    }

    [Fact]
    public void SmallScreenHasNo8x8Pack()
    {
        Player.ScreenWidth = 240;
        Run("wait 2", "tap 120 267");
        Assert.Null(GameObject.Find("L88"));
        // Four left drags from pack 0 stop at L77, the last pack on a 240-wide screen.
        Run("drag 200 427 0 427", "drag 200 427 0 427", "drag 200 427 0 427", "drag 200 427 0 427");
        Assert.Equal(0f, X("L77"), 3);
    }

    [Fact]
    public void PackButtonsStartTheirFirstLevelAndBackGoesToStart()
    {
        // Back at 60 807 returns to start; the button at 420 97 goes to pack 3's level 0 on an 8x8
        // board.
        Run("wait 2", "tap 240 267", "tap 60 807");
        Assert.Equal("start", Player.SceneName);
        Run("wait 2", "tap 240 267", "tap 420 97", "wait 1");
        Assert.Equal("lev1", Player.SceneName);
        Assert.Equal(3, Data.GetCurrentMan());
        Assert.Equal(0, Data.GetCurrentLevel());
        TouchControl tc = (TouchControl)GameObject.FindGameObjectWithTag("Touch").GetComponent(typeof(TouchControl));
        Assert.Equal(8, tc.RectCount);
    }
}

public class LevelSelectionTests : GameTest
{
    static string Child(string button, string child)
    {
        exSprite sp = (exSprite)GameObject.Find(button).transform.FindChild(child).GetComponent(typeof(exSprite));
        return sp.atlas.GetName(sp.index);
    }

    [Fact]
    public void ButtonsShowLockStarsAndNumbers()
    {
        // Buttons are numbered from 1, so Lev1 is level 0 and Lev12 is level 11.
        Data.GetLD(0, 0).Star = 3;
        Data.GetLD(0, 1).State = 1;
        Data.GetLD(0, 11).State = 1;
        Data.GetLD(0, 11).Star = 2;
        Application.LoadLevel("SmallLev");
        Run("wait 1");
        Assert.Equal("ls_txt_5x5", Sprite("Title"));
        Assert.Equal("ls_level5x5_up", Sprite("Lev1"));
        Assert.Equal("ls_level_star3", Child("Lev1", "Levstar"));
        Assert.Equal("nums3_1", Child("Lev1", "Num1"));
        // A one-digit number has no Num2 child.
        Assert.Null(GameObject.Find("Lev1").transform.FindChild("Num2"));
        Assert.Equal("ls_level_star0", Child("Lev2", "Levstar"));
        // Lev3 is level 2, which is still locked.
        Assert.Equal("ls_level_lock", Sprite("Lev3"));
        Assert.Equal("ls_level_star0", Child("Lev3", "Levstar"));
        Assert.Equal("ls_level_star2", Child("Lev12", "Levstar"));
        Assert.Equal("nums3_1", Child("Lev12", "Num1"));
        Assert.Equal("nums3_2", Child("Lev12", "Num2"));
    }

    [Fact]
    public void OpenLevelTapLoadsItAndLockedTapDoesNothing()
    {
        Data.GetLD(0, 4).State = 1;
        Run("wait 2", "tap 240 267", "tap 240 427");
        // This tap lands on a locked level and stays in SmallLev; the tap at 120 537 loads the
        // opened level 4.
        Run("tap 200 627");
        Assert.Equal("SmallLev", Player.SceneName);
        ClearOutput();
        Run("tap 120 537");
        Assert.Contains("stop menubgog", Output);
        Assert.Contains("scene LoadLev", Output);
        Assert.Equal("lev1", Player.SceneName);
        Assert.Equal(4, Data.GetCurrentLevel());
        Assert.Equal("4", Saved("FLOW_LD_CurLevel_0"));
    }

    [Fact]
    public void PageOfTheCurrentLevelIsCentredAndDragsMoveBetweenPages()
    {
        Data.SetCurrentLevel(45);
        Application.LoadLevel("SmallLev");
        Run("wait 1");
        Assert.Equal(0f, GameObject.Find("LM3").transform.position.x);
        Run("drag 100 427 300 427");
        Assert.Equal(0f, GameObject.Find("LM2").transform.position.x, 3);
        // Two left drags from LM2 still end on LM3, so a drag past the last page does not move
        // further.
        Run("drag 300 427 100 427", "drag 300 427 100 427");
        Assert.Equal(0f, GameObject.Find("LM3").transform.position.x, 3);
        // The button at 420 67 returns to start.
        Run("tap 420 67");
        Assert.Equal("start", Player.SceneName);
    }
}
