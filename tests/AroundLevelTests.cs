/*
 * Drives the game through text commands to check the flows around a level: the in-game back,
 * replay and menu buttons, the result panel's next, replay and menu buttons, the rate prompt, the
 * help finger, and the ad banner calls each scene makes. Each test enters a level through
 * PlayTest, sends tap, drag and wait commands to the host, then inspects scene objects, sprite
 * names, ManData, the board's TouchControl, the saved-progress file and the captured console
 * output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class InGameMenuTests : PlayTest
{
    [Fact]
    public void ReplayRestartsBackGoesToTheLevelBeforeAndMenuLeaves()
    {
        EnterFirst();
        // On level 0 the back button shows its down sprite, and the tap below leaves both the
        // current level and the game state at 0.
        Assert.Equal("UI_btn_back_down", Sprite("BackBut"));
        Run("tap 60 819");
        Assert.Equal(0, Data.GetCurrentLevel());
        Assert.Equal(0, Board.GetGameState());
        // One drag lays a line, then the replay tap at x 240 clears it: no line_1 objects remain
        // and the move counter Mnum1 is back to digit 0.
        Run("drag 144 250 336 250", "tap 240 819", "wait 1");
        Assert.Equal(0, Lines(1));
        Assert.Equal("nums1_0", Sprite("Mnum1"));
        Assert.Equal(0, Data.GetCurrentLevel());
        // Level 0 of pack 1; back from here moves to level 59 of pack 0, so the board drops from 6
        // cells a side to 5 (RectCount 5).
        Enter(1, 0);
        Assert.Equal("UI_btn_back_up", Sprite("BackBut"));
        Run("tap 60 819", "wait 2");
        Assert.Equal(0, Data.GetCurrentMan());
        Assert.Equal(59, Data.GetCurrentLevel());
        Assert.Equal("59", Saved("FLOW_LD_CurLevel_0"));
        Assert.Equal(5, Board.RectCount);
        Assert.Equal("nums3_0", Sprite("Lnum2"));
        // A second back stays in pack 0 and steps from 59 to 58.
        Run("tap 60 819", "wait 2");
        Assert.Equal(58, Data.GetCurrentLevel());
        Run("tap 420 819");
        Assert.Equal("SelectL", Player.SceneName);
    }
}

public class ResultPanelTests : PlayTest
{
    [Fact]
    public void NextReplayAndMenuFromTheResultPanel()
    {
        Data.bRate = 1;
        EnterFirst();
        Run(Solution);
        // After a win, the tap on the board moves past the TapContinue state and the wait lets the
        // result panel arrive.
        Run("tap 240 100", "wait 3");
        ClearOutput();
        // Next at x 390 starts an ad, moves to level 1 and saves 1 as pack 0's current level.
        Run("tap 390 277", "wait 2");
        Assert.Contains("android StartGameAd()", Output);
        Assert.Equal(1, Data.GetCurrentLevel());
        Assert.Equal("1", Saved("FLOW_LD_CurLevel_0"));
        Assert.Equal(0, Board.GetGameState());
        // Level 1's first lamp is in cell (0, 0): x = -240 + 48 = -192 and y = 15 + 240 - 48 = 207
        // on a 5x5 board of 96-unit cells.
        Assert.Equal(new Vector3(-192, 207, 0), Lamp(0).transform.position);
        // x = 96*c + 48 gives 48, 144, 240, 336, 432, the middle of each of the five columns; one
        // drag per column from y 634 to 250 fills level 1.
        for (int c = 0; c < 5; c++)
            Run("drag " + (96 * c + 48) + " 634 " + (96 * c + 48) + " 250");
        // Replay at x 240 after a win keeps level 1, resets the state to 0 and clears the lines,
        // while level 1's three stars and the opened level 2 remain.
        Run("tap 240 100", "wait 3", "tap 240 277", "wait 1");
        Assert.Equal(1, Data.GetCurrentLevel());
        Assert.Equal(0, Board.GetGameState());
        Assert.Equal(0, Lines(1));
        Assert.Equal(3, Data.GetLD(0, 1).Star);
        Assert.Equal(1, Data.GetLD(0, 2).State);
        Run("wait 2");
        for (int c = 0; c < 5; c++)
            Run("drag " + (96 * c + 48) + " 634 " + (96 * c + 48) + " 250");
        Run("tap 240 100", "wait 3", "tap 90 277");
        Assert.Equal("SelectL", Player.SceneName);
    }

    [Fact]
    public void NextIsDownOnTheLastLevel()
    {
        // Level 59 of pack 3, the last level of the 8x8 pack.
        Enter(3, 59);
        // Columns are 60 wide on 8 cells, so x = 60*c + 30 runs 30, 90, ... 450; these eight
        // vertical drags solve the level.
        for (int c = 0; c < 8; c++)
            Run("drag " + (60 * c + 30) + " 652 " + (60 * c + 30) + " 232");
        Run("tap 240 100", "wait 3");
        // With no level after it, Next shows its down sprite, and tapping it starts no ad and
        // leaves pack 3, level 59 in place.
        Assert.Equal("UI_btn_next_down", Sprite("OverNext"));
        ClearOutput();
        Run("tap 390 277", "wait 1");
        Assert.DoesNotContain("StartGameAd", Output);
        Assert.Equal(59, Data.GetCurrentLevel());
        Assert.Equal(3, Data.GetCurrentMan());
    }

    [Fact]
    public void NextGoesOnlyToAnOpenLevelThatExists()
    {
        Enter(2, 59);
        // Next returns 0 when it moves on; from the last level of pack 2 it crosses into pack 3.
        Assert.Equal(0, Board.Next());
        Assert.Equal(3, Data.GetCurrentMan());
        // On a 240-wide screen pack 2 is the last one Next can reach, so it returns -1 and stays
        // in pack 2.
        Player.ScreenWidth = 240;
        Enter(2, 59);
        Assert.Equal(-1, Board.Next());
        Assert.Equal(2, Data.GetCurrentMan());
        Player.ScreenWidth = 480;
        // Level 11 of pack 1 is still locked in a fresh game, so Next from level 10 also returns
        // -1 and the level stays 10.
        Enter(1, 10);
        Assert.Equal(-1, Board.Next());
        Assert.Equal(10, Data.GetCurrentLevel());
    }

    [Fact]
    public void NextDoesNothingAfterAFailWhileTheNextLevelIsLocked()
    {
        EnterFirst();
        // Four of the five paths plus a short drag that joins the last pair directly leave cells
        // empty, which fails the level.
        Run(Solution[0], Solution[1], Solution[2], Solution[3], "drag 144 538 144 634", "wait 5");
        Assert.Equal("lcf_txt_levelfailed", Sprite("OverResult"));
        ClearOutput();
        // Next after a fail, with level 1 still locked, starts no ad and keeps level 0 in state 2.
        Run("tap 390 277", "wait 1");
        Assert.DoesNotContain("StartGameAd", Output);
        Assert.Equal(0, Data.GetCurrentLevel());
        Assert.Equal(2, Board.GetGameState());
    }
}

public class RatePromptTests : PlayTest
{
    /// <summary>
    /// Uses Enter rather than EnterFirst, so the caller sets the star on level 0 that keeps the
    /// help away.
    /// </summary>
    void Win()
    {
        Enter(0, 0);
        Run(Solution);
        Run("tap 240 100", "wait 3");
    }

    [Fact]
    public void PromptComesOnTheThirdAndEveryTenthFinishUntilRated()
    {
        Data.GetLD(0, 0).Star = 1;
        // RateCount 2 makes the coming win the third finish.
        Data.RateCount = 2;
        Win();
        Assert.True(Shown("RateObj"));
        Assert.False(Shown("OverPanel"));
        // The tap at x 140 closes the prompt without rating: the result panel follows and the
        // count is saved as 3.
        Run("tap 140 367", "wait 3");
        Assert.False(Shown("RateObj"));
        Assert.Equal("lcf_txt_excellent", Sprite("OverResult"));
        Assert.Equal("3", Saved("FLOW_LD_RateCount"));
        Win();
        Assert.False(Shown("RateObj"));
        // 12 becomes 13 on this win, ten after 3, so the prompt returns.
        Data.RateCount = 12;
        Win();
        Assert.True(Shown("RateObj"));
        ClearOutput();
        // The tap at x 340 rates: the rate dialog is requested and FLOW_LD_Rate is saved as 1,
        // after which even the 23rd finish brings no prompt.
        Run("tap 340 367", "wait 3");
        Assert.Contains("android StartRateDlg(10000)", Output);
        Assert.Equal("1", Saved("FLOW_LD_Rate"));
        Assert.True(Shown("OverResult"));
        Data.RateCount = 22;
        Win();
        Assert.False(Shown("RateObj"));
        Assert.True(Shown("OverResult"));
    }
}

public class HelpTests : PlayTest
{
    [Fact]
    public void FingerShowsTheFirstPathThenHides()
    {
        Enter(0, 0);
        Assert.Equal(3, Board.GetGameState());
        Assert.True(Shown("HelpFinger"));
        // The centre of cell (4, 3); the loop watches for the finger at 64 units to the right of
        // it.
        Vector3 last = Board.ConvertToPosition(new Vector3(4, 3, 0));
        bool reached = false;
        // At most 750 frames, stopping early once the finger is gone.
        for (int i = 0; i < 30 * 25 && Shown("HelpFinger"); i++)
        {
            Player.Frame();
            reached |= GameObject.Find("HelpFinger") != null && GameObject.Find("HelpFinger").transform.position.x == last.x + 64;
        }
        Assert.True(reached);
        Assert.False(Shown("HelpFinger"));
        Assert.False(Shown("HelpBg"));
        Assert.Equal(0, Board.GetGameState());
    }

    [Fact]
    public void TouchStopsTheHelpAndPlayGoesOn()
    {
        Enter(0, 0);
        // Any tap ends the help at once with state 0, so the first path can be drawn straight
        // after.
        Run("tap 240 100");
        Assert.False(Shown("HelpBg"));
        Assert.Equal(0, Board.GetGameState());
        Run(Solution[0]);
        Assert.Equal(3, Lines(1));
    }

    [Fact]
    public void NoHelpOnceTheLevelHasStars()
    {
        EnterFirst();
        Assert.Equal(0, Board.GetGameState());
        Assert.False(Shown("HelpBg"));
    }
}

public class AdTests : PlayTest
{
    [Fact]
    public void EachSceneOpensAndClosesItsBanner()
    {
        Data.GetLD(0, 0).Star = 1;
        // Walks start, SelectL, SmallLev and a level, wins it, replays, then leaves for the menu.
        Run("wait 2", "tap 240 267", "tap 240 427", "tap 120 627", "wait 2");
        Run(Solution);
        Run("tap 240 100", "wait 3", "tap 240 277", "wait 1", "tap 420 819");
        // Keeps only android calls and scene changes, in order, so every StartAd is checked
        // against the EndAd that closes it; menus use StartAd(2) and the level StartAd(1).
        string[] calls = Regex.Matches(Output, "android \\w+\\(\\d*\\)|scene \\w+").Cast<Match>().Select(m => m.Value).ToArray();
        Assert.Equal(new[] { "scene start", "android StartAd(2)", "android EndAd()", "scene SelectL", "android StartAd(2)",
            "android EndAd()", "scene SmallLev", "android StartAd(2)", "android EndAd()", "scene LoadLev", "scene lev1",
            "android StartAd(1)", "android EndAd()", "android StartAd(2)", "android EndAd()", "android StartAd(1)",
            "android EndAd()", "scene SelectL", "android StartAd(2)" }, calls);
    }
}
