/*
 * Checks play on a level: what entering draws, how drags lay lines between pairs and update the
 * counters, how a full board wins stars and opens the next level, how joining all pairs on an
 * unfilled board fails, the gizmo guide lines, and the board's cell geometry and path rules on
 * every pack size.
 */
using UnityEngine;
using Xunit;

public class PlayTests : PlayTest
{
    [Fact]
    public void EnteringShowsTheBoardAndDrawingJoinsAPair()
    {
        EnterFirst();
        GameObject lamp = Lamp(0);
        // Lamp 0 sits at column 1, row 4: x = -240 + 96 + 48 = -96, y = 15 + 240 - 384 - 48 =
        // -177.
        Assert.Equal(new Vector3(-96, -177, 0), lamp.transform.position);
        Assert.Equal(1.5f, ((exSprite)lamp.GetComponent(typeof(exSprite))).scale.x);
        Assert.Equal("nums1_0", Sprite("Mnum1"));
        Assert.Equal("nums2_5", Sprite("Bnum1"));
        Assert.Equal("nums4_0", Sprite("Fnum3"));
        Assert.Equal("nums3_1", Sprite("Lnum1"));
        Assert.Equal(1f, GameObject.Find("Panel").transform.localScale.x);
        // One drag from x 144 to 336 lays two line_1 pieces and raises Mnum1 to 1.
        Run("drag 144 250 336 250");
        Assert.Equal(2, Lines(1));
        Assert.Equal("nums1_1", Sprite("Mnum1"));
        Assert.Equal("nums4_1", Sprite("Fnum2"));
        Assert.Equal("nums4_2", Sprite("Fnum3"));
        ClearOutput();
        // Continuing the same line to its partner adds one piece and plays ConnectShan twice.
        Run("drag 336 250 432 250 432 346");
        Assert.Equal(3, Lines(1));
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Output, "play ConnectShan").Count);
        Assert.Equal(2, Count("New Game Object"));
        Assert.Equal("nums1_2", Sprite("Mnum1"));
        Assert.Equal("nums4_2", Sprite("Fnum2"));
        Assert.Equal("nums4_0", Sprite("Fnum3"));
    }

    [Fact]
    public void FullBoardWinsStarsAndOpensTheNextLevel()
    {
        EnterFirst();
        // Solution fills all 25 cells and joins all five pairs; state 1 with TapContinue shown
        // holds the result until a tap.
        Run(Solution);
        Assert.True(Shown("TapContinue"));
        Assert.Equal(1, Board.GetGameState());
        Run("tap 240 100", "wait 4");
        Assert.Equal(2, Board.GetGameState());
        Assert.Equal("lcf_txt_excellent", Sprite("OverResult"));
        Assert.True(Shown("Star3"));
        Assert.True(Shown("OverNext"));
        // Both the three stars and the opened level 1 are written to the prefs file.
        Assert.Equal("3", Saved("FLOW_LD_Star_0_0"));
        Assert.Equal("1", Saved("FLOW_LD_State_0_1"));
    }

    [Fact]
    public void JoinedPairsOnAnUnfilledBoardBreakTheLamps()
    {
        EnterFirst();
        // The last pair is joined straight down, leaving the cells of Solution[4]'s long route
        // empty.
        Run(Solution[0], Solution[1], Solution[2], Solution[3]);
        ClearOutput();
        Run("drag 144 538 144 634", "wait 2");
        Assert.Contains("play brokeLight", Output);
        Assert.Contains("play LevelFail", Output);
        Assert.Equal("light_1_broken", Sprite(Lamp(0)));
        Run("wait 2");
        Assert.Equal("lcf_txt_levelfailed", Sprite("OverResult"));
        // A fail saves 0 stars and writes no State key for level 1.
        Assert.Equal("0", Saved("FLOW_LD_Star_0_0"));
        Assert.Null(Saved("FLOW_LD_State_0_1"));
    }

    [Fact]
    public void GizmosDrawTheSevenGuideLines()
    {
        EnterFirst();
        ClearOutput();
        Run("gizmos");
        // Counts output lines starting with "line "; seven are expected, one of them the bottom
        // edge from x -240 to 240 at y -427.
        Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(Output, "^line ", System.Text.RegularExpressions.RegexOptions.Multiline).Count);
        Assert.Contains("line (-240,-427,2) (240,-427,2)", Output);
    }
}

public class BoardRuleTests : PlayTest
{
    [Fact]
    public void CellsAndTheirCentresMatchOnEveryBoardSize()
    {
        for (int man = 0; man < 4; man++)
        {
            Enter(man, 1);
            // n runs 5 to 8 cells and d = 480 / n in integer division: 96, 80, 68, 60.
            int n = man + 5, d = 480 / n;
            Assert.Equal(n, Board.RectCount);
            Assert.Equal(d, Board.RectLen);
            foreach (int c in new[] { 0, n - 1 })
            {
                // For n = 5, c = 0: x = -240 + 0 + 48 = -192, y = 15 + 240 - 384 - 48 = -177;
                // CalculatePosition must map this centre back to its cell.
                Vector3 centre = Board.ConvertToPosition(new Vector3(c, n - 1 - c, 0));
                Assert.Equal(-n * d / 2f + d * c + d / 2f, centre.x);
                Assert.Equal(15 + n * d / 2f - d * (n - 1 - c) - d / 2f, centre.y);
                Assert.Equal(new Vector3(c, n - 1 - c, 0), Board.CalculatePosition(centre));
            }
            // One unit inside the top-left corner is cell (0, 0); one unit outside gives (-1, -1).
            Assert.Equal(new Vector3(0, 0, 0), Board.CalculatePosition(new Vector3(-n * d / 2f + 1, 15 + n * d / 2f - 1, 0)));
            Assert.Equal(new Vector3(-1, -1, 0), Board.CalculatePosition(new Vector3(-n * d / 2f - 1, 15 + n * d / 2f + 1, 0)));
        }
    }

    [Fact]
    public void PathsStepBackGetCutAreBlockedAndStopAtTheirPartner()
    {
        EnterFirst();
        // Going back over a cell shortens the path: out to 336 and back to 240 leaves one piece.
        Run("drag 144 250 240 250 336 250 240 250");
        Assert.Equal(1, Lines(1));
        // A drag from an empty cell draws nothing and does not count as a move.
        Run("drag 144 346 144 442");
        Assert.Equal(0, Lines(3));
        Assert.Equal("nums1_1", Sprite("Mnum1"));
        // This path crosses line_1 at 240 250, which removes line_1 entirely and counts as the
        // second move.
        Run("drag 144 442 240 442 240 346 240 250");
        Assert.Equal(0, Lines(1));
        Assert.Equal(3, Lines(4));
        Assert.Equal("nums1_2", Sprite("Mnum1"));
        Assert.Equal("nums4_1", Sprite("Fnum2"));
        Assert.Equal("nums4_6", Sprite("Fnum3"));
        Run("drag 240 346 240 442");
        Assert.Equal(1, Lines(4));
        // The path reaches its partner at 336 346, and the step on to 336 442 is not added.
        Run("drag 144 346 240 346 336 346 336 442");
        Assert.Equal(1, Lines(3));
        Assert.Equal(0, Board.GetGameState());
    }

    [Fact]
    public void StarsGoByMovesAgainstPairs()
    {
        EnterFirst();
        Data.TapCountDis = 3;
        // One extra drag makes six moves for five pairs, giving two stars with TapCountDis at 3;
        // eleven moves below give one.
        Run("drag 144 250 240 250", Solution[0], Solution[1], Solution[2], Solution[3], Solution[4]);
        Assert.False(Shown("TapContinue"));
        Run("tap 240 100", "wait 3");
        Assert.Equal("lcf_txt_great", Sprite("OverResult"));
        Assert.Equal(2, Data.GetLD(0, 0).Star);
        Enter(0, 0);
        for (int i = 0; i < 6; i++)
            Run("drag 144 250 240 250");
        Run(Solution);
        Run("tap 240 100", "wait 3");
        Assert.Equal("lcf_txt_good", Sprite("OverResult"));
        Assert.Equal(1, Data.GetLD(0, 0).Star);
    }
}
