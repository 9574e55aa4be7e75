/*
 * Drives the death, continue and win screens and checks their labels, saved values, logged calls
 * and scene changes. Each test starts from Play.Fresh with chosen DataManager values, then clicks
 * buttons by name and waits. The death screen resets the run on load. A fully watched rewarded
 * video brings the level and item count back, while an aborted one leaves them reset. Captured log
 * output shows store links, analytics, achievement reports and ad starts.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeadScreenTests
{
    static string Text(string name) => Play.Find<Text>(name).text;

    [Fact]
    public void TheScreenShowsTheScoreResetsTheRunAndItsButtonsAct()
    {
        // Level 5 beats the best score of 2, so the screen shows 5 as best and saves it, while the
        // run's level and item count are saved as 0. The -1 default tells a missing key apart from
        // a stored 0.
        Play.Fresh("DeadScene", d => { d.activeLevel = 5; d.itemCount = 3; d.bestScore = 2; d.isFirstStart = 0; d.theme = 1; });
        Assert.Equal("5", Text("Score"));
        Assert.Equal("best: 5", Text("BestScore"));
        Assert.Equal(5, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("activeLevel", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("itemCount", -1));
        Assert.Equal("Theme1", Play.Find<SpriteRenderer>("Background").sprite.name);
        // The 0.3 second wait is logged too, so output started by the click during that time is
        // captured.
        Assert.Contains("OpenURL: market://details?id=by.belrolio.mailpigeon", Play.Log("click RateButton", "wait 0.3"));
        // Levels played is 0 because Fresh cleared the saved values; the record is the 5 just
        // saved.
        Assert.Contains("Analytics: Share on death screen clicked {Levels played: 0, Player record: 5}", Play.Log("click ShareButton"));
        Play.Run("click BackButton", "wait 0.3");
        Assert.Equal("MainScene", Play.Scene);
    }

    [Fact]
    public void ANegativeLevelShowsZeroAndAnUnbeatenBestIsKept()
    {
        Play.Fresh("DeadScene", d => { d.activeLevel = -1; d.bestScore = 5; });
        Assert.Equal("0", Text("Score"));
        Assert.Equal("best: 5", Text("BestScore"));
        // Passes when the key is absent or still holds 5.
        Assert.False(PlayerPrefs.HasKey("bestScore") && PlayerPrefs.GetInt("bestScore") != 5);
    }

    [Theory]
    [InlineData(1, "TutorialScene")]
    [InlineData(0, "GameScene")]
    public void RetryGoesBackToTheTutorialUntilItIsFinished(int firstStart, string scene)
    {
        Play.Fresh("DeadScene", d => d.isFirstStart = firstStart);
        // The Continue and Share buttons exist only once the tutorial is finished.
        Assert.Equal(firstStart == 0, Play.Find<Button>("ContinueButton") != null);
        Assert.Equal(firstStart == 0, Play.Find<Button>("ShareButton") != null);
        Play.Run("click RetryButton", "wait 0.1");
        // The scene has not changed 0.1 seconds after the click, but has changed by 0.3 seconds.
        Assert.Equal("DeadScene", Play.Scene);
        Play.Run("wait 0.2");
        Assert.Equal(scene, Play.Scene);
    }

    [Theory]
    [InlineData("pt-BR", "Continuar")]
    [InlineData("zh-CHS", "继续")]
    [InlineData("pt-PT", "Continue")]
    [InlineData("fr-FR", "Continue")]
    public void TheContinueLabelFollowsTheSystemLanguage(string language, string label)
    {
        CultureInfo system = CultureInfo.CurrentUICulture;
        // Sets the UI culture before Fresh so the screen reads it on load, and the finally
        // restores it for later tests. Brazilian Portuguese and Chinese get their own label, while
        // pt-PT and fr-FR fall back to the English one.
        CultureInfo.CurrentUICulture = new CultureInfo(language);
        try
        {
            Play.Fresh("DeadScene", d => d.isFirstStart = 0);
            Assert.Equal(label, Text("ContinueText"));
        }
        finally { CultureInfo.CurrentUICulture = system; }
    }
}

public class ContinueTests
{
    static Button Continue => Play.Find<Button>("ContinueButton");

    [Fact]
    public void AVideoWatchedToTheEndContinuesTheRun()
    {
        Play.Fresh("DeadScene", d => { d.isFirstStart = 0; d.activeLevel = 4; d.itemCount = 2; });
        // A ready video makes the button usable and keeps the progress bar hidden.
        Assert.True(Continue.interactable);
        Assert.False(Play.Find<Image>("ProgressBar").enabled);
        // Two clicks start only one rewarded video.
        string log = Play.Log("click ContinueButton", "click ContinueButton", "wait 0.5");
        Assert.Single(Regex.Matches(log, "REWARDED_VIDEO started"));
        Assert.Equal("GameScene", Play.Scene);
        // The level and item count come back after a finished video, even though the death screen
        // saved them as 0 on load.
        Assert.Equal(4, PlayerPrefs.GetInt("activeLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("itemCount"));
    }

    [Theory]
    [InlineData(false, null)]
    [InlineData(true, "no connection")]
    public void WithoutAVideoContinueStaysUnusable(bool available, string error)
    {
        Play.Fresh("DeadScene", d => { d.isFirstStart = 0; FyberStandIn.adAvailable = available; FyberStandIn.requestError = error; });
        // Either no ad or a request error leaves the button not interactable, and clicking it
        // starts nothing.
        Assert.False(Continue.interactable);
        Assert.False(Play.Find<Image>("ProgressBar").enabled);
        Assert.DoesNotContain("started", Play.Log("click ContinueButton", "wait 0.5"));
        Assert.Equal("DeadScene", Play.Scene);
    }

    [Fact]
    public void AnAbortedVideoDisablesContinue()
    {
        Play.Fresh("DeadScene", d => { d.isFirstStart = 0; d.activeLevel = 4; FyberStandIn.finishMessage = "CLOSE_ABORTED"; });
        Play.Run("click ContinueButton", "wait 0.5");
        Assert.Equal("DeadScene", Play.Scene);
        // After an aborted video the Continue component itself is disabled, and the level stays at
        // the reset value of 0.
        Assert.False(Continue.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("activeLevel"));
    }
}

public class WinScreenTests
{
    static GameObject Popup => Play.One<CanvasWinScreenScript>().rateUsPanel;

    [Fact]
    public void TheScreenShowsTheLevelReportsItsAchievementAndGoesOn()
    {
        // Achievement progress is reported while the scene loads, so Fresh itself runs inside Log;
        // with the user signed out, nothing is reported.
        string log = Play.Log(() => Play.Fresh("WinScene", d => { d.activeLevel = 10; Social.localUser.authenticated = true; }));
        Assert.Equal("10", Play.Find<Text>("Score").text);
        Assert.Contains("Social: progress 100 on YOUR_ACHIEVEMENT_ID_LEVEL_10", log);
        Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID", Play.Log(() => Play.Fresh("WinScene", d => d.activeLevel = 10)));
        Play.Run("click NextButton", "wait 0.3");
        Assert.Equal("GameScene", Play.Scene);
    }

    [Theory]
    [InlineData(20, 0, 0, true)]
    [InlineData(25, 0, 0, false)]
    [InlineData(0, 0, 0, false)]
    [InlineData(40, 0, 1, true)]
    [InlineData(20, 0, 1, false)]
    [InlineData(20, 1, 0, false)]
    public void TheRatePopupShowsOnItsLevels(int level, int closed, int delayed, bool shown)
    {
        Play.Fresh("WinScene", d => { d.activeLevel = level; d.wasRateUsClosed = closed; d.wasRateUsDelayed = delayed; });
        // The popup shows at level 20 with neither flag set, and at 40 but not 20 once delayed.
        // Once closed, it stays hidden at 20; levels 25 and 0 show nothing.
        Assert.Equal(shown, Popup.activeSelf);
    }

    [Theory]
    [InlineData("LaterButton", "wasRateUsDelayed")]
    [InlineData("CloseButton", "wasRateUsClosed")]
    [InlineData("RateButton", "wasRateUsClosed")]
    public void ThePopupButtonsHideItAndSaveTheChoice(string button, string flag)
    {
        Play.Fresh("WinScene", d => d.activeLevel = 10);
        // Later saves the delayed flag, Close and Rate save the closed flag, and only Rate opens
        // the store link.
        string log = Play.Log("click " + button, "wait 0.3");
        Assert.False(Popup.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(flag));
        Assert.Equal(button == "RateButton", log.Contains("OpenURL: market://details?id=by.belrolio.mailpigeon"));
    }

    [Theory]
    [InlineData(8, true)]
    [InlineData(9, false)]
    public void AnInterstitialShowsEveryFourthLevel(int level, bool shown)
    {
        // Both Fresh and a 0.1 second wait are logged, so the interstitial is caught if it starts
        // during that time; level 8 shows it and level 9 does not.
        string log = Play.Log(() => { Play.Fresh("WinScene", d => d.activeLevel = level); Play.Run("wait 0.1"); });
        Assert.Equal(shown, log.Contains("Ads: INTERSTITIAL started"));
    }
}
