/*
 * Drives scripted touches and tilts through Play and checks the results: ball throws under each
 * control type, read from the main camera's InputManager ball count, and the stage-unlock button,
 * read from prefs, InitGameScript.unlockedSceneCnt and spawned unlocked-button clones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SwingAndUnlockTests
{
    static int BallsLeft { get { return Play.Find<InputManager>("Main Camera").ballNo; } }

    static void Swing(Play play)
    {
        // The press is held through a forward tilt, then released and tilted back; the last wait
        // lets the throw settle before counts are read.
        play.Run("press 288 200", "tilt 0 1 -1", "wait 0.1", "release", "tilt 0 -1 0", "wait 0.4");
    }

    [Fact]
    public void WithSwingControlASwingThrowsAndAFlickDoesNot()
    {
        var play = Play.InStage("Stage-bar-01", "ControlType=0");
        // A press and release with no tilt, which must leave all five balls under ControlType=0.
        play.Run("press 288 200", "wait 0.1", "release", "wait 0.4");
        Assert.Equal(5, BallsLeft);
        play.Run(Play.Throw, "wait 0.4");
        Assert.Equal(5, BallsLeft);
        Swing(play);
        Assert.Equal(4, BallsLeft);
        // The thrown ball must be moving along +z.
        Assert.True(Play.NewestBall().GetComponent<Rigidbody>().velocity.z > 0);
    }

    [Fact]
    public void WithFlickControlASwingDoesNotThrow()
    {
        var play = Play.InStage("Stage-bar-01", "ControlType=1");
        Swing(play);
        Assert.Equal(5, BallsLeft);
        play.Run(Play.Throw, "wait 0.4");
        // The same Play.Throw that left five balls under ControlType=0 spends one ball here.
        Assert.Equal(4, BallsLeft);
    }

    static GUITexture Unlock { get { return Play.Gui("GUI_btnUnlock"); } }

    static int UnlockedButtons { get { return Engine.objects.Count(g => g.name == "btnUnlocked(Clone)"); } }

    [Fact]
    public void UnlockWithoutEarnedPointsUnlocksNothing()
    {
        var play = Play.AtTitle();
        play.Run("tap GUI_btnPlay", "wait 2");
        Rect r = Unlock.screenRect;
        Assert.True(r.x >= 0 && r.x + r.width <= Screen.width);
        string output = play.Run("tap GUI_btnUnlock");
        // UnlockRequested stays 1 while the request is pending and is reset to 0 after the points
        // arrive.
        Assert.Equal(1, Play.Pref("UnlockRequested"));
        output += play.Run("wait 0.5");
        Assert.Contains("TapjoyViewClosedEvent", output);
        Assert.Contains("TapPointsReceived:0", output);
        Assert.Equal(0.5f, Unlock.color.a);
        Assert.Equal(0, Play.Pref("UnlockRequested"));
        Assert.Equal(1, InitGameScript.unlockedSceneCnt);
        Assert.Equal(1, UnlockedButtons);
    }

    [Fact]
    public void UnlockWithEarnedPointsUnlocksTheNextStage()
    {
        var play = Play.AtTitle();
        TapjoyPlugin.pointsForTest = 10;
        play.Run("tap GUI_btnPlay", "wait 2", "tap GUI_btnUnlock", "wait 0.5");
        Assert.Equal(2, InitGameScript.unlockedSceneCnt);
        Assert.Equal(2, Play.Pref("UnlockedSceneCnt"));
        Assert.Equal(2, UnlockedButtons);
        Assert.Equal(0, TapjoyPlugin.pointsForTest);
        Assert.Equal(0.5f, Unlock.color.a);
    }
}
