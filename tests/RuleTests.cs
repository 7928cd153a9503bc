using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    private static bool Active(string button) => Game.Find("Canvas").transform.Find("buttons/" + button).gameObject.activeSelf;

    [Fact]
    public void SelectionWrapsWaitsAndHoldsWhilePaused()
    {
        Game.Start(0);
        PlayerPrefs.SetInt("selectedLevel", 10);
        Game.Run("E");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
        Game.Run("Q");
        // A second Q in the same frame is ignored, and after 0.1 s it wraps from level 1 back to
        // 10.
        Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
        Game.Run("wait 0.1", "Q");
        Assert.Equal(10, PlayerPrefs.GetInt("selectedLevel"));
        Game.Run("Escape", "wait 0.2", "D", "Space", "wait 1");
        // While paused, both the selection keys and Space are ignored.
        Assert.Equal(10, PlayerPrefs.GetInt("selectedLevel"));
        Assert.Equal(0, Game.Scene);
    }

    [Fact]
    public void MirrorSendsStreamOppositeAndTwoOutOfHparticleDir()
    {
        Game.Start(2);
        Game.Find("Stream (1)").SetActive(false);
        Game.Run("wait 3");
        WavePassage front = Game.Get<WavePassage>("PassageF"), right = Game.Get<WavePassage>("PassageR"), back = Game.Get<WavePassage>("PassageB");
        Assert.Equal(3f, back.length, 1);
        Assert.Equal("Hparticle", back.tag);
        Assert.True(front.IsOff);
        Game.Find("Stream (1)").SetActive(true);
        // HparticleDir 0 turns the Hparticle output to the front, and the back and right outlets
        // switch off.
        Game.Get<Mirror>("Mirror").HparticleDir = 0;
        Game.Run("wait 4");
        Assert.Equal(6f, front.length, 1);
        Assert.True(front.trigger.enabled);
        Assert.True(back.IsOff);
        Assert.True(right.IsOff);
    }

    [Fact]
    public void WaveFormLeavesFragileBlock()
    {
        Game.Start(1);
        Game.Run("wait 3");
        Assert.True(Game.Find("fragile") != null);
        Assert.False(Game.Find("fragile").GetComponentInChildren<Animator>().GetBool("suffer"));
    }

    [Fact]
    public void RestartInHubDeletesSavesAndReplaysIntro()
    {
        Game.Start(0);
        PlayerPrefs.SetInt("level1", 1);
        Game.Run("Escape", "wait 0.5");
        Assert.False(Active("setCamera"));
        Assert.False(Active("playerCenter"));
        Game.Run("click restart", "wait 1.1");
        Assert.False(PlayerPrefs.HasKey("level1"));
        // Restart in the hub wipes the level saves and replays the intro in scene 8.
        Assert.Equal(8, Game.Scene);
    }

    [Fact]
    public void HomeInHubForgetsIntroAndQuits()
    {
        Game.Start(0);
        PlayerPrefs.SetInt("firstOpen", 1);
        Game.Run("Escape", "wait 0.5", "click home", "wait 0.6");
        Assert.True(Host.Quit);
        Assert.False(PlayerPrefs.HasKey("openVideo"));
        Assert.False(PlayerPrefs.HasKey("firstOpen"));
    }
}
