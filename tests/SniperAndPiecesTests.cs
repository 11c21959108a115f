/*
 * Covers sniper mode, stage gimmicks, the demo and the trial ending. Sniper first fails to use the
 * sniper button, buys the add-on from a stage's result window, then replays the stage and turns
 * sniper mode on. The other tests enter a stage, wait or throw and simulate collisions, then read
 * positions, materials and active flags of named objects.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class SniperAndPiecesTests
{
    static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

    /// <summary>Buys the add-on in the stage's result window, then plays the stage again in sniper mode.</summary>
    static Play Sniper(string stage)
    {
        var play = Play.InStage(stage);
        // Before the purchase the button is inactive, so the host reports it and sniper mode stays
        // off.
        Assert.Contains("host: no active object SniperBallButton", play.Run("click SniperBallButton"));
        Assert.Equal(0, Play.Pref("IsSniperBallMode"));
        GoogleIAB.ownedForTest.Add("disable_ad");
        // The stage is reloaded after buying so that the now-active sniper button is found.
        play.Run("click AddonButton", "scene " + stage, "wait 3.5");
        Assert.True(Play.Active("SniperBallButton"));
        play.Run("click SniperBallButton");
        Assert.Equal(1, Play.Pref("IsSniperBallMode"));
        return play;
    }

    [Fact]
    public void TheSniperBallFliesIntoTheGlassOnceADay()
    {
        var play = Sniper("Stage-bar-01");
        // Turning sniper mode on reloads the stage, which the next frame prints.
        Assert.Contains("scene: Stage-bar-01", play.Run("wait 0.1"));
        play.Run("wait 12");
        // After the sniper throw the mode is switched off and the time of the shot is saved, which
        // gates the next use.
        Assert.Equal(0, Play.Pref("IsSniperBallMode"));
        Assert.NotEqual("", PlayerPrefs.GetString("SnipeDatetime"));
        Assert.True(Play.Find<GameUIScript>("GameUI").IsGameFinished());
        // The time left counts whole seconds of the real clock.
        System.Threading.Thread.Sleep(1100);
        // A second click within the day loads no scene and shows 23:59 left.
        Assert.DoesNotContain("scene:", play.Run("click SniperBallButton", "wait 1"));
        Assert.Equal("23:59", Play.Find<UILabel>("SniperBallRemainTime").text);
    }

    [Fact]
    public void InSniperModeTheStageAppendOpensTheElevator()
    {
        // The stage's sniper setup opens the elevator doors without a button hit.
        Sniper("Stage-airport-02").Run("wait 4.5");
        Assert.Equal(-70, At("EvDoor01").z);
    }

    [Fact]
    public void TheElevatorButtonOpensDoorsThatCloseByThemselves()
    {
        var play = Play.InStage("Stage-airport-02");
        play.Run("wait 1");
        Assert.Equal(0, At("EvDoor01").z);
        // The door open is checked 2.5 s after the hit, and their return 18 s later.
        play.Run(Play.Throw, "wait 0.4", "collide ball EvButton", "wait 2.5");
        Assert.Equal(-70, At("EvDoor01").z);
        Assert.Equal(70, At("EvDoor02").z);
        play.Run("wait 18");
        Assert.Equal(0, At("EvDoor01").z);
    }

    [Fact]
    public void AirportBeltsTurnAndSuitcasesFollowTheirPath()
    {
        var play = Play.InStage("Stage-airport-01");
        Renderer belt = Play.Find<Renderer>("AIR-BELT01");
        var seen = new System.Collections.Generic.HashSet<Material>();
        // Twelve samples at 0.02 s apart, which have to catch the belt's three materials in turn.
        for (int i = 0; i < 12; i++)
        {
            seen.Add(belt.material);
            play.Run("wait 0.02");
        }
        Assert.Equal(3, seen.Count);
        // The suitcase has left its start point but keeps its height of 5 along the path.
        Assert.NotEqual(new Vector3(-40, 5, 70), At("suitcase01"));
        Assert.Equal(5, At("suitcase01").y);
    }

    [Fact]
    public void AKairouTurnerRisesThenTurns()
    {
        var play = Play.InStage("Stage-kairou-01");
        play.Run("wait 1.5");
        Assert.Equal(151, At("Turner").y);
        float angle = GameObject.Find("Turner").transform.rotation.eulerAngles.y;
        play.Run("wait 1");
        Assert.NotEqual(angle, GameObject.Find("Turner").transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void AKairouDoorContactSwapsItsObjectsAndMovesTheNoticedOnes()
    {
        var play = Play.InStage("Stage-kairou-01");
        Assert.False(Play.Active("DoorOpen"));
        Assert.Equal(30, At("Wall").z);
        play.Run(Play.Throw, "wait 0.4", "collide ball Door", "wait 1.5");
        Assert.True(Play.Active("DoorOpen"));
        Assert.False(Play.Active("DoorClosed"));
        Assert.Equal(0, At("Wall").z);
    }

    [Fact]
    public void AShadowFollowsItsObjectOntoTheGround()
    {
        var play = Play.InStage("Stage-kairou-01");
        play.Run("wait 2.5");
        Vector3 lantern = At("Lantern"), shadow = At("LanternShadow");
        Assert.True(lantern.x > 0);
        // The shadow keeps its object's x and z at a fixed height of 0.5 and stays unrotated.
        Assert.Equal(new Vector3(lantern.x, 0.5f, lantern.z), shadow);
        Assert.Equal(Vector3.zero, GameObject.Find("LanternShadow").transform.rotation.eulerAngles);
    }

    [Fact]
    public void AForestObjectOnTheFloorIsDestroyed()
    {
        var play = Play.InStage("Stage-forest-01");
        play.Run("collide ForestObj2 Floor");
        Assert.False(Play.Active("ForestObj2"));
        Assert.True(Play.Active("ForestObj1"));
    }

    [Fact]
    public void AEuropeGlassFollowsItsMover()
    {
        var play = Play.InStage("Stage-europe-01");
        play.Run("wait 2.5");
        Assert.True(At("GlassMover").x > 0);
        // The glass sits at a fixed offset of (20, 0, 100) from its mover.
        Assert.Equal(At("GlassMover") + new Vector3(20, 0, 100), At("GlassEurope"));
    }

    [Fact]
    public void TheDemoThrowsItsBallAndGoesToTheTitle()
    {
        // The demo is loaded directly, without the title path.
        var play = new Play("--scene", "Stage-bar-demo");
        play.Run("wait 0.6");
        Assert.True(Play.NewestBall().GetComponent<Rigidbody>().velocity.z < 0);
        play.Run("wait 3");
        Assert.Equal("01.Title", Play.Scene);
    }

    [Fact]
    public void TrialEndingLinksToTheRegionalStoreAndBackGoesToTheTitle()
    {
        var play = new Play("--scene", "TrialEnding");
        play.Run("tap GUI_btniTunesLink");
        Assert.Equal("http://itunes.apple.com/app/id000000000?mt=8", Application.openedURL);
        // Switching the language to Japanese adds the jp region to the store link.
        Application.systemLanguage = SystemLanguage.Japanese;
        play.Run("tap GUI_btniTunesLink");
        Assert.Equal("http://itunes.apple.com/jp/app/id000000000?mt=8", Application.openedURL);
        play.Run("tap GUI_btnBack", "wait 1");
        Assert.Equal("01.Title", Play.Scene);
    }
}
