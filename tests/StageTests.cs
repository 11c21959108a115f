/*
 * Plays stages through host commands: throws are flicks, and hits are simulated with collide
 * commands between named objects. The tests check scores, clear and fail states, saved prefs,
 * result-window buttons, pause, score-attack combos and timeout, sharing, the ending camera loop
 * and ball spawning rules. The ball count and score are read from the camera's InputManager and
 * the GameUI script.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Looked up anew on each use, since every scene load replaces these objects.
    /// </summary>
    static InputManager Input { get { return Play.Find<InputManager>("Main Camera"); } }
    static GameUIScript UI { get { return Play.Find<GameUIScript>("GameUI"); } }

    [Fact]
    public void AThrowIntoTheGlassClearsTheStageAndNextLoadsTheFollowingOne()
    {
        var play = Play.InStage("Stage-bar-01");
        play.Run(Play.Throw, "wait 0.4");
        Assert.True(Play.NewestBall().GetComponent<Rigidbody>().velocity.z > 0);
        // Each stage starts with 5 balls, so one throw leaves 4.
        Assert.Equal(4, Input.ballNo);
        Assert.Equal(Vector3.zero, GameObject.Find("shadow(Clone)").transform.rotation.eulerAngles);
        play.Run("collide ball Glass");
        Assert.Equal(100, UI.score);
        play.Run("collide ball GlassPoint", "wait 6");
        Assert.Equal(1, Play.Pref("StageCleared_1"));
        Assert.Equal(2, Play.Pref("UnlockedSceneCnt"));
        Assert.True(Play.Active("SpriteStageClear"));
        Assert.False(Play.Active("SpriteStageFailed"));
        // 100 from the glass hit, 3000, and 800 for each of the 4 balls left give 6300, the same
        // value saved in score1.
        Assert.Equal((100 + 3000 + 4 * 800).ToString(), Play.Find<UILabel>("ResultScoreLabel").text);
        Assert.Equal(6300, Play.Pref("score1"));
        play.Run("click NextButton", "wait 1");
        Assert.Equal("Stage-bar-02", Play.Scene);
    }

    [Fact]
    public void FiveBallsOnTheFloorFailTheStageAndRetryLoadsItAgain()
    {
        var play = Play.InStage("Stage-bar-01");
        // Each of the five balls is thrown and made to land on the floor.
        for (int i = 0; i < 5; i++) play.Run(Play.Throw, "wait 0.4", "collide ball Floor");
        play.Run("wait 3");
        Assert.True(UI.IsGameFinished());
        Assert.True(Play.Active("SpriteStageFailed"));
        Assert.False(Play.Active("SpriteStageClear"));
        Assert.False(Play.Active("NextButton"));
        Assert.True(Play.Active("NextButtonDisabled"));
        string output = play.Run("click RetryButton", "wait 0.1");
        Assert.Contains("scene: Stage-bar-01", output);
    }

    [Fact]
    public void PauseStopsTimeResumeRestoresItAndTheMenusLoad()
    {
        var play = Play.InStage("Stage-bar-01");
        play.Run("click PauseButton");
        Assert.Equal(0, Time.timeScale);
        play.Run("click ResumeButton", "wait 0.5");
        // The stage runs at a time scale of 7, so resuming has to restore 7 rather than 1.
        Assert.Equal(7, Time.timeScale);
        play.Run("click MenuButton", "wait 1");
        Assert.Equal("02.StageSelect", Play.Scene);
        play.Run("scene Stage-bar-01", "wait 1", "click TopButton", "wait 1");
        Assert.Equal("01.Title", Play.Scene);
    }

    [Fact]
    public void ScoreAttackCombosLuckyBallMovingGlassAndTimeout()
    {
        var play = Play.InStage("Stage-scoreattack-easy");
        Vector3 glass = GameObject.Find("GlassBar").transform.position;
        for (int i = 1; i <= 7; i++)
        {
            play.Run(Play.Throw, "wait 0.4");
            // Only throws 1, 2 and 7 reach the GlassPoint: the first scores 1000, the second
            // brings the combo total to 3000, and the seventh adds 5000 for 8000.
            if (i == 1 || i == 2 || i == 7) play.Run("collide ball GlassPoint");
            if (i == 1) Assert.Equal(1000, UI.score);
            if (i == 2) Assert.Equal(3000, UI.score);
        }
        Assert.Equal(8000, UI.score);
        play.Run("wait 3");
        Assert.NotEqual(glass, GameObject.Find("GlassBar").transform.position);
        // Waits out the score attack's time limit so the game finishes and the score is handed on.
        play.Run("wait 62");
        Assert.True(UI.IsGameFinished());
        Assert.Equal(8000, Play.Find<LobiScript>("LobiScript").easy);
    }

    [Fact]
    public void ShareButtonsPostTheResult()
    {
        var play = Play.InStage("Stage-bar-01");
        play.Run(Play.Throw, "wait 0.4", "collide ball GlassPoint", "wait 6");
        string post = UI.CreatePostString(true);
        Assert.StartsWith("I have just cleared stage 1.", post);
        play.Run("click TwitterButton");
        Assert.Equal(post, Play.Find<SNSScript>("SNSScript").lastPost);
        // Cleared so that the Facebook assertion proves that button posted on its own.
        Play.Find<SNSScript>("SNSScript").lastPost = null;
        play.Run("click FacebookButton");
        Assert.Equal(post, Play.Find<SNSScript>("SNSScript").lastPost);
    }

    [Fact]
    public void AddonInTheResultWindowNeedsAPayment()
    {
        var play = Play.InStage("Stage-bar-01");
        // A click without a purchase the test owns leaves DisableAds at 0.
        play.Run("click AddonButton");
        Assert.Equal(0, Play.Pref("DisableAds"));
        GoogleIAB.ownedForTest.Add("disable_ad");
        play.Run("click AddonButton");
        Assert.Equal(1, Play.Pref("DisableAds"));
        Assert.Contains("ad banner: hidden", play.Run("show"));
    }

    [Fact]
    public void NextAfterTheLastStageLoadsTheEndingWhoseCameraLoops()
    {
        var play = Play.InStage("Stage-kairou-10");
        play.Run(Play.Throw, "wait 0.4", "collide ball GlassPoint", "wait 6", "click NextButton", "wait 1");
        Assert.Equal("Ending", Play.Scene);
        // Along the path the camera only comes down; a loop takes it back up to the start.
        Transform camera = GameObject.Find("Main Camera").transform;
        // A rise of more than 10 units within one 0.1 s step is taken as the loop's jump back, and
        // 40 steps give 4 s to catch it.
        bool backUp = false;
        for (int i = 0; i < 40; i++)
        {
            float y = camera.position.y;
            play.Run("wait 0.1");
            backUp |= camera.position.y > y + 10;
        }
        Assert.True(backUp);
    }

    [Fact]
    public void AShortDragRemovesTheBall()
    {
        var play = Play.InStage("Stage-bar-01");
        // A 10-pixel drag is too short to throw, so the ball is removed and the count stays at 5.
        play.Run("drag 288 200 288 210", "wait 0.1");
        Assert.Null(Play.NewestBall());
        Assert.Equal(5, Input.ballNo);
    }

    [Fact]
    public void APressInTheFreeCornerSpawnsNoBall()
    {
        var play = Play.InStage("Stage-bar-01");
        // A press at the lower-left corner spawns nothing, while moving into the play area spawns
        // the ball.
        play.Run("press 40 1000");
        Assert.Null(Play.NewestBall());
        play.Run("move 288 200");
        Assert.NotNull(Play.NewestBall());
    }

    [Fact]
    public void TheFifthThrownBallFadesTheOldest()
    {
        var play = Play.InStage("Stage-scoreattack-easy");
        play.Run(Play.Throw, "wait 0.4");
        GameObject first = Play.NewestBall();
        for (int i = 0; i < 3; i++) play.Run(Play.Throw, "wait 0.4");
        Assert.True(first.active);
        // After the fifth throw the oldest ball fades out within the second, leaving four active
        // balls.
        play.Run(Play.Throw, "wait 1");
        Assert.False(first.active);
        Assert.Equal(4, Engine.objects.Count(g => g.name == "ball(Clone)" && g.active));
    }
}
