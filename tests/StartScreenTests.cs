/*
 * Checks the start scene and the persistent ManData: the intro animation of the logo and buttons,
 * the sound, music, more-games, share and splash buttons, on/off settings kept across a restart,
 * which levels a fresh or reloaded game opens and keeps, and that sound effects and music obey
 * their switches.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
    [Fact]
    public void StartScreenAnimatesAndShowsTheBanner()
    {
        // The constructor has already started the host, so the menu music and banner show up in
        // the output before any command.
        Assert.Contains("play menubgog", Output);
        Assert.Contains("android StartAd(2)", Output);
        Run("wait 2");
        // After 2 seconds the buttons have slid to x 0 and the logo and toggles are at full scale.
        foreach (string name in new[] { "more", "start", "ExitBut" })
            Assert.Equal(0f, GameObject.Find(name).transform.position.x);
        foreach (string name in new[] { "logo", "sound", "music", "help" })
            Assert.Equal(1f, GameObject.Find(name).transform.localScale.x);
        Run("wait 1");
        // logo2's alpha is below half after 3 seconds and above half after 6, so it fades in
        // between.
        Assert.True(GameObject.Find("logo2").renderer.materials[0].color.a < 0.5f);
        Run("wait 3");
        Assert.True(GameObject.Find("logo2").renderer.materials[0].color.a > 0.5f);
        int blinks = 0, smiles = 0;
        bool blink = false, smile = false;
        // Over 600 frames, counts each change in whether blink is shown and whether smile and
        // shine are both shown; two or more changes mean each appeared and went away again.
        for (int i = 0; i < 600; i++)
        {
            Player.Frame();
            if (blink != (GameObject.Find("blink") != null))
                blinks++;
            if (smile != (GameObject.Find("smile") != null && GameObject.Find("shine") != null))
                smiles++;
            blink = GameObject.Find("blink") != null;
            smile = GameObject.Find("smile") != null && GameObject.Find("shine") != null;
        }
        Assert.True(blinks >= 2 && smiles >= 2);
        ClearOutput();
        Run("tap 240 267");
        Assert.Contains("android EndAd()", Output);
        Assert.Contains("scene SelectL", Output);
        Run("tap 60 807");
        Assert.Equal("start", Player.SceneName);
        // Coming back to start must not leave a second data object.
        Assert.Single(GameObject.FindGameObjectsWithTag("data"));
    }
}

public class StartButtonTests : GameTest
{
    [Fact]
    public void SoundToggleKeepsItsSettingAndSilencesEffects()
    {
        // Sound off is saved as 0; the later tap on more still reaches the activity but plays no
        // sound.
        Run("wait 2", "tap 240 57");
        Assert.Equal("sound_down", Sprite("sound"));
        Assert.Equal("0", Saved("FLOW_LD_Sound"));
        ClearOutput();
        Run("tap 240 367");
        Assert.Contains("android gaShowMoreGame()", Output);
        Assert.DoesNotContain("play", Output);
        Run("tap 240 57");
        Assert.Equal("sound_up", Sprite("sound"));
        Assert.Equal("1", Saved("FLOW_LD_Sound"));
    }

    [Fact]
    public void MusicToggleStopsAndStartsTheMenuMusic()
    {
        Run("wait 2");
        ClearOutput();
        Run("tap 390 57");
        Assert.Contains("stop menubgog", Output);
        Assert.Equal("music_down", Sprite("music"));
        Assert.Equal("0", Saved("FLOW_LD_Music"));
        ClearOutput();
        Run("tap 390 57");
        Assert.Contains("play menubgog", Output);
        Assert.Equal("1", Saved("FLOW_LD_Music"));
    }

    [Fact]
    public void ButtonsReachTheActivityAndStartLoadsPackSelection()
    {
        Run("wait 2");
        // Press and Release each run one frame, so the down sprite can be seen between them.
        Press(240, 367);
        Assert.Equal("more_down", Sprite("more"));
        Release(240, 367);
        Assert.Equal("more_up", Sprite("more"));
        Run("tap 90 57", "tap 240 167");
        // Carriage returns are removed so the newline check holds with either line ending.
        Assert.Contains("android gaShowMoreGame()\n", Output.Replace("\r", ""));
        Assert.Contains("android ShareApp()", Output);
        Assert.Contains("android adsplashActivty()", Output);
        Run("tap 240 267");
        Assert.Equal("SelectL", Player.SceneName);
    }

    [Fact]
    public void SettingsSurviveARestart()
    {
        Run("wait 2", "tap 240 57", "tap 390 57");
        ClearOutput();
        // A new run on the same prefs file brings back both 0 settings, and no menu music starts.
        Restart();
        Assert.Equal(0, Data.sound);
        Assert.Equal(0, Data.music);
        Assert.Equal("sound_down", Sprite("sound"));
        Assert.Equal("music_down", Sprite("music"));
        Assert.DoesNotContain("play menubgog", Output);
    }
}

public class ManDataTests : GameTest
{
    [Fact]
    public void FreshGameOpensTheFirstLevelOfEachPackOnly()
    {
        for (int man = 0; man < 4; man++)
        {
            // Level 0 of every pack is open, later levels are locked and nothing has stars; music
            // and sound start on.
            Assert.Equal(1, Data.GetLD(man, 0).State);
            Assert.Equal(0, Data.GetLD(man, 1).State);
            Assert.Equal(0, Data.GetLD(man, 59).State);
            Assert.Equal(0, Data.GetLD(man, 0).Star);
        }
        Assert.Equal(1, Data.music);
        Assert.Equal(1, Data.sound);
        Assert.Equal(0, Data.GetCurrentMan());
        Assert.Equal(0, Data.GetCurrentLevel());
    }

    [Fact]
    public void SavedLevelsPackAndRateSurviveARestartButUnsavedChangesDoNot()
    {
        Data.SetCurrentMan(2);
        Data.SaveCurrentMan(2);
        Data.SetCurrentLevel(58);
        Data.SaveCurrentLevel(58);
        Data.GetLD(2, 58).Star = 2;
        Data.SaveData(2, 58);
        // With current level 58, UnlockLevel(2) opens level 59 of pack 2, which persists without a
        // save; the later UnlockLevel(1) at level 59 must leave pack 3 untouched, and the unsaved
        // star on pack 1 is lost.
        Data.UnlockLevel(2);
        Data.SetCurrentLevel(59);
        Data.UnlockLevel(1);
        Data.GetLD(1, 0).Star = 3;
        Data.RateCount = 4;
        Data.SaveRate();
        Restart();
        Assert.Equal(2, Data.GetCurrentMan());
        Assert.Equal(58, Data.GetCurrentLevel());
        Assert.Equal(58, Data.GetManLevelCur(2));
        Assert.Equal(0, Data.GetManLevelCur(0));
        Assert.Equal(2, Data.GetLD(2, 58).Star);
        Assert.Equal(1, Data.GetLD(2, 59).State);
        Assert.Equal(0, Data.GetLD(3, 0).Star);
        Assert.Equal(0, Data.GetLD(3, 1).State);
        Assert.Equal(0, Data.GetLD(1, 0).Star);
        Assert.Equal(4, Data.RateCount);
    }

    [Fact]
    public void SoundEffectsAndMusicPlayOnlyWhileSwitchedOn()
    {
        ClearOutput();
        Data.sound = 0;
        // The last argument 1 follows the sound switch and 2 the music switch, so with sound off
        // only ConnectShan plays.
        Data.PlaySource("button", false, 1);
        Data.PlaySource("ConnectShan", false, 2);
        Assert.Equal("play ConnectShan", Output.Trim());
        ClearOutput();
        Data.music = 0;
        Data.sound = 1;
        Data.PlaySource("LevelWin", false, 1);
        Data.PlaySource("ResultOg", false, 2);
        Assert.Equal("play LevelWin", Output.Trim());
        // menubgog reports playing until StopPlay; ResultOg, blocked by music 0, never started.
        Assert.True(Data.isPlaying("menubgog"));
        Data.StopPlay("menubgog");
        Assert.False(Data.isPlaying("menubgog"));
        Assert.False(Data.isPlaying("ResultOg"));
    }
}
