using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
    [Fact]
    public void StartScreenAnimatesAndShowsTheBanner()
    {
        Assert.Contains("play menubgog", Output);
        Assert.Contains("android StartAd(2)", Output);
        Run("wait 2");
        foreach (string name in new[] { "more", "start", "ExitBut" })
            Assert.Equal(0f, GameObject.Find(name).transform.position.x);
        foreach (string name in new[] { "logo", "sound", "music", "help" })
            Assert.Equal(1f, GameObject.Find(name).transform.localScale.x);
        Run("wait 1");
        Assert.True(GameObject.Find("logo2").renderer.materials[0].color.a < 0.5f);
        Run("wait 3");
        Assert.True(GameObject.Find("logo2").renderer.materials[0].color.a > 0.5f);
        bool blinked = false, smiled = false;
        for (int i = 0; i < 600; i++)
        {
            Player.Frame();
            blinked |= GameObject.Find("blink") != null;
            smiled |= GameObject.Find("smile") != null && GameObject.Find("shine") != null;
        }
        Assert.True(blinked && smiled);
        ClearOutput();
        Run("tap 240 267");
        Assert.Contains("android EndAd()", Output);
        Assert.Contains("scene SelectL", Output);
        Run("tap 60 807");
        Assert.Equal("start", Player.SceneName);
        Assert.Single(GameObject.FindGameObjectsWithTag("data"));
    }
}
