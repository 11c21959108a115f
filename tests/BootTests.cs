/*
 * Boots the game on fresh prefs files and checks the path through 00.InitGame to the title, the
 * defaults it writes, and what saved clears and a purchase change.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartReachesTheTitleWithDefaultsAndTheBanner()
    {
        var play = Play.WithPrefs();
        play.Run("wait 3");
        Assert.Contains("scene: Init\n", play.All);
        Assert.True(play.All.IndexOf("scene: 00.InitGame") < play.All.IndexOf("scene: 01.Title"));
        Assert.Equal("01.Title", Application.loadedLevelName);
        Assert.Equal(2, Play.Pref("ControlType"));
        Assert.Contains("ad banner: shown", play.Run("show"));
    }

    [Fact]
    public void SavedClearsUnlockTheFollowingStagesAndThePurchaseHidesTheBanner()
    {
        var play = Play.Bought("StageCleared_1=5");
        play.Run("wait 3");
        // StageCleared_1=5 is 101 in binary, which matches the cleared flags asserted for indexes
        // 0 and 2 but not 1.
        Assert.True(InitGameScript.sceneCleared[0]);
        Assert.False(InitGameScript.sceneCleared[1]);
        Assert.True(InitGameScript.sceneCleared[2]);
        Assert.Equal(4, InitGameScript.unlockedSceneCnt);
        Assert.Contains("ad banner: hidden", play.Run("show"));
    }
}
