/*
 * Drives the title, stage select, score attack, help and option menus through host commands. It
 * checks the scenes they load, the prefs they write and the purchase flow, reading state back
 * through PlayerPrefs, scene names and found components. Stage buttons are clones without fixed
 * names, so they are tapped by position through TapAt.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleButtonsLoadTheirScenesAndEachStartCountsLaunches()
    {
        // One prefs file serves two starts, so the second start reads the launch count the first
        // wrote and raises it from 2 to 3.
        string file = Path.GetTempFileName();
        var play = new Play("--prefs", file);
        play.Run("wait 3");
        Assert.Equal(2, Play.Pref("AppLaunchCnt"));
        Host.Stop();
        play = new Play("--prefs", file);
        play.Run("wait 3");
        Assert.Equal(3, Play.Pref("AppLaunchCnt"));
        string[,] buttons = { { "GUI_btnPlay", "02.StageSelect" }, { "GUI_btnHighscore", "03.ScoreAttack" }, { "GUI_btnHelp", "04.Help" }, { "GUI_btnOption", "05.OptionNGUI" } };
        // Each row pairs a title button with the scene it must load; the title is reloaded before
        // every tap so the button exists.
        for (int i = 0; i < 4; i++)
        {
            play.Run("scene 01.Title", "tap " + buttons[i, 0], "wait 1");
            Assert.Equal(buttons[i, 1], Play.Scene);
        }
    }

    static GameObject[] StageButtons()
    {
        // Stage buttons are instantiated at run time, so they are picked by the (Clone) suffix in
        // Engine.objects order.
        return Engine.objects.Where(g => g.name.EndsWith("(Clone)")).ToArray();
    }

    static string TapAt(Play play, GameObject button)
    {
        // Taps the centre of the texture's screen rectangle, e.g. x 100 and width 80 give x 140,
        // then waits so a loaded scene is printed.
        Rect r = button.GetComponent<GUITexture>().screenRect;
        return play.Run("tap " + (r.x + r.width / 2) + " " + (r.y + r.height / 2), "wait 1");
    }

    [Fact]
    public void StageSelectShowsUnlockedStagesPagesAndLoadsTheChosenStage()
    {
        var play = Play.AtTitle();
        play.Run("tap GUI_btnPlay", "wait 2");
        GameObject[] buttons = StageButtons();
        // With default prefs the first stage is unlocked and the second is offered, unlike the
        // purchased case below where it is locked.
        Assert.Equal(50, buttons.Length);
        Assert.Equal("btnUnlocked(Clone)", buttons[0].name);
        Assert.Equal("btnOffer(Clone)", buttons[1].name);
        TapAt(play, buttons[1]);
        Assert.Equal("02.StageSelect", Play.Scene);
        // A 200-pixel leftward drag turns to page 1, which sets SelectedSceneNo and slides the
        // first page's buttons off to the left.
        play.Run("drag 400 100 200 100", "wait 2");
        Assert.Equal(1, Play.Pref("SelectedSceneNo"));
        Assert.True(buttons[0].GetComponent<GUITexture>().screenRect.x < 0);
        play.Run("drag 200 100 400 100", "wait 2");
        Assert.Equal(0, Play.Pref("SelectedSceneNo"));
        Assert.Contains("Stage-bar-01", TapAt(play, buttons[0]));
        play.Run("scene 02.StageSelect", "wait 2", "tap GUI_btnBack", "wait 1");
        Assert.Equal("01.Title", Play.Scene);
    }

    [Fact]
    public void WithoutAdsTheNextStageIsPlainlyLocked()
    {
        var play = Play.Bought();
        play.Run("wait 3", "tap GUI_btnPlay", "wait 2");
        Assert.Equal("btnLocked(Clone)", StageButtons()[1].name);
    }

    [Fact]
    public void ScoreAttackMenuShowsRankingAndLoadsEachLevel()
    {
        var play = Play.AtTitle();
        play.Run("tap GUI_btnHighscore", "wait 1");
        // A fresh prefs file has no scores, so every level ranks 0.
        Assert.Contains("ranking: easy 0, normal 0, hard 0", play.Run("tap GUI_btnRanking"));
        foreach (string level in new[] { "Easy", "Normal", "Hard" })
            Assert.Contains("Stage-scoreattack-" + level.ToLower(), play.Run("scene 03.ScoreAttack", "tap GUI_btnSelect" + level, "wait 1"));
        play.Run("scene 03.ScoreAttack", "tap GUI_btnBack", "wait 1");
        Assert.Equal("01.Title", Play.Scene);
    }

    [Fact]
    public void HelpPagesFollowDragsAndBackLoadsTheTitle()
    {
        var play = Play.AtTitle();
        // Each help page draws a texture named page0, page1 and so on; one drag replaces the first
        // page with the second.
        string first = play.Run("tap GUI_btnHelp", "wait 1", "show");
        Assert.Contains("drawn: texture page0 ", first);
        string next = play.Run("drag 400 100 200 100", "wait 0.1", "show");
        Assert.Equal(1, Play.Find<SwipeControl>("SwipeControlJS").currentValue);
        Assert.Contains("drawn: texture page1 ", next);
        Assert.DoesNotContain("page0", next);
        play.Run("tap GUI_btnBack", "wait 1");
        Assert.Equal("01.Title", Play.Scene);
    }

    [Fact]
    public void OptionBoxesOpenWithSavedValuesAndSaveChanges()
    {
        // The saved values pick the swing control box and leave notifications off; sound is on
        // without a saved value.
        var play = Play.AtTitle("ControlType=0", "NotificationEnabled=0");
        play.Run("tap GUI_btnOption", "wait 1");
        Assert.True(Play.Find<UICheckbox>("SoundCheckbox").isChecked);
        Assert.True(Play.Find<UICheckbox>("Checkbox-Swing").isChecked);
        Assert.False(Play.Find<UICheckbox>("NotificationCheckbox").isChecked);
        play.Run("click SoundCheckbox", "wait 0.1");
        Assert.Equal(0, Play.Pref("SoundEnabled"));
        Assert.False(Play.Find<AudioSource>("BGM_Title").isPlaying);
        play.Run("click SoundCheckbox", "wait 0.1");
        Assert.Equal(1, Play.Pref("SoundEnabled"));
        Assert.True(Play.Find<AudioSource>("BGM_Title").isPlaying);
        play.Run("click Checkbox-Flick", "wait 0.1");
        Assert.Equal(1, Play.Pref("ControlType"));
        // The control boxes act as a group, so exactly one of the three stays checked after a
        // click.
        Assert.Single(new[] { "Checkbox-Swing", "Checkbox-Flick", "Checkbox-Both" }, n => Play.Find<UICheckbox>(n).isChecked);
        play.Run("click NotificationCheckbox", "wait 0.1");
        Assert.Equal(1, Play.Pref("NotificationEnabled"));
    }

    [Fact]
    public void OptionPurchaseNeedsAPaymentAndRestoreFindsIt()
    {
        var play = Play.AtTitle();
        // Without a purchase the test owns, buying only logs that nothing was paid and leaves
        // DisableAds at 0.
        Assert.Contains("billing: nothing was paid for disable_ad", play.Run("tap GUI_btnOption", "wait 1", "click AddonBuyButton"));
        Assert.Equal(0, Play.Pref("DisableAds"));
        GoogleIAB.ownedForTest.Add("disable_ad");
        play.Run("click AddonBuyButton");
        Assert.Equal(1, Play.Pref("DisableAds"));
        Assert.Contains("ad banner: hidden", play.Run("show"));
        Assert.Equal("Purchased", Play.Find<UILabel>("AddonBuyLabel").text);

        // A fresh start, where the owned purchase is found by restore instead of buy.
        play = Play.AtTitle();
        GoogleIAB.ownedForTest.Add("disable_ad");
        play.Run("tap GUI_btnOption", "wait 1");
        Assert.Contains("PurchasesListReceived:", play.Run("click AddonRestoreButton"));
        Assert.Equal(1, Play.Pref("DisableAds"));
    }
}
