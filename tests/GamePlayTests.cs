/*
 * Drives the GamePlay scene through UnityHost, as typed lines would, and checks what
 * GamePlayManager and HeliHealth show, store and print. Opening a scene empties the script list,
 * so after any Open, including one started by a scene load, the manager must be fetched again.
 * GameConstants and PlayerPrefs carry over between Opens within one test, and the rate-us and
 * level-progress tests depend on that; only SceneTest's constructor resets them.
 */
using UnityEngine;
using Xunit;

public class GamePlayTests : SceneTest {
    GamePlayManager gpm;

    /// <summary>
    /// Open also runs Awake, Start and one Update, so the scene is past its start when this
    /// returns.
    /// </summary>
    void Open() {
        UnityHost.Open("GamePlay");
        gpm = Script<GamePlayManager>();
    }

    [Fact]
    public void StartingALevelResetsItsFlagsAndShowsItsTextsAndVehicles() {
        // The host builds four ambulances and three helicopters here, so activeAmb 4 and
        // activeHeli 3 pick the last of each: only ambulance index 3 and helicopter index 2 are
        // expected shown, though ambulances[0] starts shown.
        GameConstants.activeLevel = 3;
        GameConstants.activeAmb = 4;
        GameConstants.activeHeli = 3;
        GameConstants.isSirenOn = GameConstants.isGameCompleted = true;
        Open();
        Assert.False(GameConstants.isSirenOn || GameConstants.isGameCompleted);
        Assert.True(GameConstants.pauseCheck);
        Assert.StartsWith("A Car has Fallen of Track", gpm.sceneObjdialogText.text);
        Assert.StartsWith("Rescue and Give Aid to the Car Driver in Hilly Area", gpm.dialogText.text);
        Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(gpm.ambulances, a => a.activeSelf));
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(gpm.helis, h => h.activeSelf));
        Assert.True(gpm.nextBtn.activeSelf);
        // Nothing was cleared yet, so this holds every print from opening the scene.
        string printed = Printed();
        Assert.Contains("ad: banner", printed);
        Assert.Contains("ad: rewarded video ready", printed);
        Assert.Contains("analytics: Screen", printed);
    }

    [Fact]
    public void EscapePausesAndResumeGoesOn() {
        Open();
        // The key is down only for the frame this line runs; Frame clears it after Update.
        Run("key Escape");
        Assert.True(gpm.pausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The host turns "false" into the method's bool argument.
        Run("showPausePanel false");
        Assert.False(gpm.pausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapeDoesNotPauseAnEndedLevel() {
        Open();
        Run("levelFail", "key Escape");
        Assert.False(gpm.pausePanel.activeSelf);
    }

    [Fact]
    public void SwitchingVehiclesShowsOneAndHidesTheOther() {
        Open();
        Run("togglePlayerHeli false", "togglePlayerCar true");
        Assert.False(gpm.heliCopter.activeSelf || gpm.heliCam.activeSelf || gpm.heli_controls.activeSelf);
        Assert.True(gpm.carCam.activeSelf && gpm.car_controls.activeSelf);
        Run("togglePlayerCar false", "togglePlayerHeli true");
        Assert.False(gpm.carCam.activeSelf || gpm.car_controls.activeSelf);
        Assert.True(gpm.heliCopter.activeSelf && gpm.heliCam.activeSelf && gpm.heli_controls.activeSelf);
    }

    [Fact]
    public void SirenTogglesOnAndOff() {
        Open();
        Run("toggleSiren");
        Assert.True(gpm.sirenObj.activeSelf && GameConstants.isSirenOn);
        Run("toggleSiren");
        Assert.False(gpm.sirenObj.activeSelf || GameConstants.isSirenOn);
    }

    [Fact]
    public void FadeOutComesBackIn1Point5Seconds() {
        Open();
        // Drops the prints of opening so that only the fades are compared.
        Printed();
        // Invoke times are absolute game times, so after 1.4 seconds the fade back is still
        // pending; the extra 0.1 reaches the 1.5 seconds after startFade.
        Run("startFade", "wait 1.4");
        Assert.Equal("camera fade to 1 in 1.5 s\n", Printed());
        Run("wait 0.1");
        Assert.Equal("camera fade to 0 in 1.5 s\n", Printed());
    }

    [Fact]
    public void CompletingALevelUnlocksTheNextAndPays100() {
        Open();
        Printed();
        Run("levelComplete");
        Assert.True(gpm.levelCompletePanel.activeSelf);
        // Level 1 done: activeLevel moves to 2, two levels are recorded, and 100 is paid into a
        // currency pref that started at 0.
        Assert.Equal(2, GameConstants.activeLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("totallevelsno"));
        Assert.Equal(100, PlayerPrefs.GetInt(GameConstants.currency));
        string printed = Printed();
        Assert.Contains("ad: interstitial", printed);
        Assert.Contains("analytics: Complete Level - 1", printed);
    }

    [Fact]
    public void LevelProgressRisesOnlyForTheNewestLevelAndReplaysACompletedOne() {
        PlayerPrefs.SetInt("totallevelsno", 5);
        GameConstants.activeLevel = 2;
        Open();
        Run("levelComplete");
        // Level 5 is already reached, so completing level 2 leaves the count at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("totallevelsno"));
        Run("restart");
        Assert.Equal(2, GameConstants.activeLevel);
        // restart reloaded GamePlay, so gpm belongs to a closed scene; the fresh manager shows
        // level 2's text again.
        Assert.StartsWith("Fire has Erupted in one of the Apartment", Script<GamePlayManager>().sceneObjdialogText.text);
        GameConstants.activeLevel = 10;
        Open();
        // The host maps gotoNextLevel to nextBtn and refuses the press while that object is
        // hidden.
        Assert.False(gpm.nextBtn.activeSelf);
        Printed();
        Run("gotoNextLevel");
        Assert.Equal("the button nextBtn is hidden\n", Printed());
    }

    [Fact]
    public void RateUsShowsOnEveryThirdCompletionUntilRated() {
        // Completions keep counting across these Opens; the panel is expected only on the third.
        for (int completion = 1; completion <= 3; completion++) {
            Open();
            Run("levelComplete");
            Assert.Equal(completion == 3, gpm.rateUsPanel.activeSelf);
        }
        Run("rateUs");
        Assert.False(gpm.rateUsPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("open URL: " + GameConstants.RateUsLink, Printed());
        // Once rated, three more completions never show the panel.
        for (int completion = 1; completion <= 3; completion++) {
            Open();
            Run("levelComplete");
            Assert.False(gpm.rateUsPanel.activeSelf);
        }
    }

    [Fact]
    public void ClosingRateUsHidesIt() {
        Open();
        Run("levelComplete");
        // A first completion does not show the panel, so it is shown by hand.
        gpm.rateUsPanel.SetActive(true);
        Run("closeRateUsPanel");
        Assert.False(gpm.rateUsPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("open URL", Printed());
    }

    [Fact]
    public void FailingALevelHidesTheGameAndShowsTheFailPanel() {
        Open();
        Printed();
        Run("levelFail");
        Assert.False(gpm.main_UI.activeSelf);
        Assert.True(gpm.levelFailPanel.activeSelf);
        string printed = Printed();
        Assert.Contains("ad: interstitial", printed);
        Assert.Contains("analytics: Fail Level-1", printed);
    }

    [Fact]
    public void SkippingAFailedLevelWithAVideoGoesOnAndCloseGoesBack() {
        Open();
        Run("levelFail", "showskipPanel true");
        Assert.True(gpm.skipPanel.activeSelf);
        Assert.False(gpm.levelFailPanel.activeSelf);
        Run("closeSkipPanel");
        Assert.False(gpm.skipPanel.activeSelf);
        Assert.True(gpm.levelFailPanel.activeSelf);
        Run("showskipPanel true", "showRewardedVideo");
        Assert.Contains("load scene: LevelSelection", Printed());
        Assert.Equal(2, GameConstants.activeLevel);
    }

    [Fact]
    public void SkippingGoesStraightOnWhenBoughtAndNotWithoutAVideo() {
        Open();
        // Set after Open had marked a video ready, so no video is available for the skip.
        GameConstants.rewardVideoCheck = false;
        Run("levelFail", "showskipPanel true", "showRewardedVideo");
        // Without a video the rewarded-video text shows and the level stays 1.
        Assert.True(gpm.rewardedVidText.gameObject.activeSelf);
        Assert.Equal(1, GameConstants.activeLevel);
        // With skip levels bought, opening the skip panel moves on at once.
        PlayerPrefs.SetInt(GameConstants.skipAll, 1);
        Open();
        Printed();
        Run("levelFail", "showskipPanel true");
        Assert.Contains("load scene: LevelSelection", Printed());
        Assert.Equal(2, GameConstants.activeLevel);
    }

    [Fact]
    public void LeavingLoadsTheMenusWithOrWithoutAnAd() {
        // Each tuple is a button, the scene it loads and whether an interstitial comes with it;
        // scenes other than GamePlay open empty, and each pass opens GamePlay again.
        foreach (var (button, scene, ad) in new[] {
            ("gotoMainMenu", "MainMenu", false), ("restart", "GamePlay", false), ("gotoMainMenuWithAd", "MainMenu", true),
            ("restartWithAd", "GamePlay", true), ("restartWithAd2", "Tutorial", true), ("gotoNextLevel", "LevelSelection", false) }) {
            Open();
            Printed();
            Run(button);
            string printed = Printed();
            Assert.Contains("load scene: " + scene, printed);
            Assert.Equal(ad, printed.Contains("ad: interstitial"));
        }
    }

    [Fact]
    public void ThreeHitsSetTheHelicopterOnFireAndFailTheLevel() {
        Open();
        // activeHeli is 1, so the third hit is expected to show fire1 and, three seconds on, the
        // fail panel.
        Run("hit Building", "hit Building", "hit Building", "wait 3");
        Assert.True(Script<HeliHealth>().fire1.activeSelf);
        Assert.True(gpm.levelFailPanel.activeSelf);
    }

    [Fact]
    public void CrashIgnoresStartAndEndWaitsThreeSecondsAndBurnsTheActiveHelicopter() {
        GameConstants.activeHeli = 3;
        Open();
        var heliHealth = Script<HeliHealth>();
        // Start and End are ignored, so only Building and Tree count: two hits, no fire yet.
        Run("hit Start", "hit End", "hit Building", "hit Tree");
        Assert.False(heliHealth.fire3.activeSelf);
        // The third hit burns helicopter 3's fire3, while the fail panel waits 3 seconds: 2.9
        // falls short and 0.1 more reaches it.
        Run("hit Building", "wait 2.9");
        Assert.True(heliHealth.fire3.activeSelf);
        Assert.False(heliHealth.fire1.activeSelf);
        Assert.False(gpm.levelFailPanel.activeSelf);
        Run("wait 0.1");
        Assert.True(gpm.levelFailPanel.activeSelf);
    }

    [Fact]
    public void StorePurchaseDuringPlayBuysSkipLevels() {
        Open();
        // The store callback is called directly; the skip-levels product sets the skipAll pref.
        gpm.PurchaseSuccessfullEvent("skip", "ralmedex.ras.skiplevels", 1);
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.skipAll));
    }
}
