/*
 * Drives one gameplay scene. Start resets the shared GameConstants round flags, writes the
 * briefing texts for GameConstants.activeLevel, and shows the ambulance and helicopter chosen in
 * earlier scenes. UI buttons and other scripts then call the public methods to switch vehicles,
 * pause, end the level and leave the scene. Ending a level goes through showLevelCompletePanel or
 * showLevelFailPanel: both freeze time and turn off Escape pausing, and the scene-loading methods
 * set timeScale back to 1 before loading. Level progress lives in GameConstants.activeLevel plus
 * the "totallevelsno" PlayerPrefs key; checkNextLevel advances it and restart steps it back.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour {

    public GameObject heliCopter, heliCam, heli_controls, heliArrow;
    public GameObject playerCar,carCam,car_controls,carArrow;
    public GameObject main_UI, pausePanel, levelFailPanel, levelCompletePanel, rateUsPanel,skipPanel;
    public LevelManager lm;
    public Text timeText;
    public AudioSource btnSource,fireSound;
    private int ss, mm;
    private int seconds;
    public GameObject sirenObj, objDialog;
    public Text dialogText;
    public GameObject sceneDialog;
    public Text sceneObjdialogText;
    public GameObject rewardedVideo;
    private bool oneTimeCheck;
    public AudioSource gpSound;
    public GameObject nextBtn;
    public AudioListener listener;
    public Text rewardedVidText;
    public GameObject closeSkipBtn,timeObj;
    /// <summary>
    /// Indexed by GameConstants.activeAmb - 1 and activeHeli - 1 in showActiveVehicle, so they need
    /// at least four and three entries respectively.
    /// </summary>
    public GameObject[] ambulances,helis;
    public GameObject traffic;
    
    void Awake() {
        // Cleared in Awake so it is false before any Start runs; showRewardedVideo only plays the
        // skip-level video once the flag has been set back to true.
        GameConstants.rewardVideoCheck = false;
    }

    void Start () {
        // GameConstants members are static and keep their values across scene loads, so every
        // round flag is cleared each time this scene starts.
        GameConstants.firstObjectiveCleared = false;
        GameConstants.secondObjectiveCleared = false;
        GameConstants.isSirenOn = false;
        GameConstants.oneTimeCheck = false;
        GameConstants.isGameCompleted = false;
        // pauseCheck set to true lets Update open the pause panel on Escape; both end panels set
        // it back to false.
        GameConstants.pauseCheck = true;
        // Time is restored here as well as by the loading methods, so the level never starts
        // frozen.
        Time.timeScale = 1;
        if (GameConstants.activeLevel == 10) {
            nextBtn.SetActive(false);
        }
        setDialogTexts();
        showActiveVehicle();
        GameAnalytics.NewDesignEvent("Screen: AmbulanceSelection");
        // The banner is shown now, and the end-of-level interstitial and skip-level reward video
        // are requested now, so they are ready to show later from showLevelCompletePanel,
        // showLevelFailPanel and showRewardedVideo.
        MoPubAds.showBanner(MoPubAds._bannerAdUnitId);
        MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
        MoPubAds.requestRewardVideo(MoPubAds._rewardedOnSkipLevel);
    }

    public void showActiveVehicle() {
        // Each branch enables one entry and disables the rest; any value outside 1..4 falls back
        // to the first ambulance, e.g. activeAmb 0 shows ambulances[0].
        switch (GameConstants.activeAmb) {
            case 1:
                ambulances[0].SetActive(true);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                ambulances[3].SetActive(false);
                break;
            case 2:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(true);
                ambulances[2].SetActive(false);
                ambulances[3].SetActive(false);
                break;
            case 3:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(true);
                ambulances[3].SetActive(false);
                break;
            case 4:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                ambulances[3].SetActive(true);
                break;
            default:
                ambulances[0].SetActive(true);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                ambulances[3].SetActive(false);
                break;
        }

        // Same pattern for helicopters: any value outside 1..3 shows helis[0].
        switch (GameConstants.activeHeli) {
            case 1:
                helis[0].SetActive(true);
                helis[1].SetActive(false);
                helis[2].SetActive(false);
                break;
            case 2:
                helis[0].SetActive(false);
                helis[1].SetActive(true);
                helis[2].SetActive(false);
                break;
            case 3:
                helis[0].SetActive(false);
                helis[1].SetActive(false);
                helis[2].SetActive(true);
                break;
            default:
                helis[0].SetActive(true);
                helis[1].SetActive(false);
                helis[2].SetActive(false);
                break;
        }
    }

    void Update () {
        // Escape opens the pause panel only while pauseCheck is true, which is from Start until
        // either end panel appears.
        if (Input.GetKeyDown(KeyCode.Escape) && GameConstants.pauseCheck) {
            showPausePanel(true);
        }
    }

    public void setDialogTexts() {
        // Levels outside 1..10 leave both texts as they were set in the scene.
        switch (GameConstants.activeLevel) {
            case 1:
                sceneObjdialogText.text = "There is an Accident near the HighWay, The Patient is critically injured, Help Him!";
                dialogText.text = "Rescue and Give Aid to the Car Driver and Take him to Hospital!";
                break;
            case 2:
                sceneObjdialogText.text = "Fire has Erupted in one of the Apartment Complex, Rescue and Aid the Civilians at the top Building which are injured and need Help!";
                dialogText.text = "Rescue the Injured Civilian at top of Burning Apartment Complex!";
                break;
            case 3:
                sceneObjdialogText.text = "A Car has Fallen of Track in Offroad Area, the Driver is critically Injured, Rescue and Help Him!";
                dialogText.text = "Rescue and Give Aid to the Car Driver in Hilly Area and Take him to Hospital!";
                break;
            case 4:
                sceneObjdialogText.text = "A Car has Fallen of Hill in Offroad Area of City, the Driver is critically Injured, Rescue and Help Him!";
                dialogText.text = "Rescue and Give Aid to the Car Driver in Hilly Area and Take him to Hospital!";
                break;
            case 5:
                Debug.Log("inside");
                sceneObjdialogText.text = "A Civilian just had a Stroke in middle of City, he needs Quick Medical Attention, Help Him Fast!";
                dialogText.text = "Rescue and Give Aid to the Heart Stroke Patient and Take him to Hospital!";
                break;
            case 6:
                sceneObjdialogText.text = "Multiple Accidents Happened on the Motorway Due to Fog, One Driver is critcally Injured, Help Him Quickly!";
                dialogText.text = "Rescue and Give Aid to the Car Driver and Take him to Hospital!";
                break;
            case 7:
                sceneObjdialogText.text = "Fire has Erupted in one of the Office Complex,All Employees have Escaped except One, Rescue and Aid the Civilians at the top Building which is injured!";
                dialogText.text = "Rescue the Injured Civilian at top of Burning Office Complex!";
                break;
            case 8:
                sceneObjdialogText.text = "A Police Officer is Shot and Critically Injured During a Bank Shootout, Rescue And give Aid to The Police Officer!";
                dialogText.text = "Rescue and Give Aid to the Police Officer and Take him to Hospital!";
                break;
            case 9:
                sceneObjdialogText.text = "A Person Drowned in the Lake and is not breathing, Rescue and Give Aid to Him Fast!";
                dialogText.text = "Rescue and Give Aid to the Car Driver and Take him to Hospital!";
                break;
            case 10:
                sceneObjdialogText.text = "Multiple Civillians are critically Injured due to Land Sliding in Offroad Area, Rescue and Give Aid to Them!";
                dialogText.text = "Rescue and Give Aid to the Car Drivers in Hilly Area and Take them to Hospital!";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turning the car off hides only its camera and controls; the car object itself stays active,
    /// unlike togglePlayerHeli, which hides the helicopter as well.
    /// </summary>
    public void togglePlayerCar(bool value) {
        if (value) {
            playerCar.SetActive(true);
            carCam.SetActive(true);
            car_controls.SetActive(true);
        }
        else {
            carCam.SetActive(false);
            car_controls.SetActive(false);
        }
    }

    public void togglePlayerHeli(bool value) {
        if (value) {
            heliCopter.SetActive(true);
            heliCam.SetActive(true);
            heli_controls.SetActive(true);
        }
        else {
            heliCopter.SetActive(false);
            heliCam.SetActive(false);
            heli_controls.SetActive(false);
        }
    }
    public void toggleSiren() {
        // Flips the siren object and GameConstants.isSirenOn together so they stay in step; Start
        // resets the flag to false.
        if (!GameConstants.isSirenOn) {
            sirenObj.SetActive(true);
            GameConstants.isSirenOn = true;
        }
        else {
            sirenObj.SetActive(false);
            GameConstants.isSirenOn = false;
        }
    }

    /// <summary>
    /// Fades the camera to full cover over 1.5 seconds, then the Invoke with the same delay calls
    /// removeFade, which fades back over another 1.5 seconds.
    /// </summary>
    public void startFade() {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 1.5f));
        Invoke("removeFade", 1.5f);
    }
    public void removeFade() {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 0.0f, "time", 1.5f));
    }
    public void showRewardedVideo() {
        // Plays the reward video only while the flag is set, then clears it so one flag allows one
        // showing; otherwise the rewardedVidText message is shown instead.
        if (GameConstants.rewardVideoCheck) {
            MoPubAds.showRewardVideo(MoPubAds._rewardedOnSkipLevel);
            rewardedVidText.gameObject.SetActive(false);
            GameConstants.rewardVideoCheck = false;
        }
        else {
            rewardedVidText.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Advances the level counter and loads LevelSelection, the same path a skip takes.
    /// </summary>
    public void onRewardedVideoComplete() {
        checkNextLevel();
        gotoNextLevel();
    }

    /// <summary>
    /// Returns from the skip offer to the fail panel and hides the reward-not-ready text.
    /// </summary>
    public void closeSkipPanel() {
        btnSource.Play();
        skipPanel.SetActive(false);
        rewardedVidText.gameObject.SetActive(false);
        levelFailPanel.SetActive(true);
    }
    public void showskipPanel(bool val) {
        // The fail panel is hidden first; when the skipAll preference is 1 the player goes
        // straight to the next level without seeing the skip panel.
        showLevelFailPanel(false);
        if (PlayerPrefs.GetInt(GameConstants.skipAll, 0) == 1) {
            checkNextLevel();
            gotoNextLevel();
        }
        else {
            if (val) {
                skipPanel.SetActive(true);
            }
            else {
                skipPanel.SetActive(false);
            }
        }
    }

    public void showLevelCompletePanel(bool val) {
        // Marks the round completed so restart can undo the level increment made below; pauseCheck
        // set to false stops Escape from opening the pause panel over this one.
        GameConstants.isGameCompleted = true;
        GameConstants.pauseCheck = false;
        if (val) {
            levelCompletePanel.SetActive(true);
            // checkNextLevel increments activeLevel, which is why the analytics event subtracts 1:
            // finishing level 3 turns activeLevel into 4 and logs "Level - 3".
            checkNextLevel();
            gpSound.Stop();
            showRateUspanel();
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            MoPubAds.showBanner(MoPubAds._bannerAdUnitId);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level - " + (GameConstants.activeLevel - 1));
            // Each completion adds 100 to the stored currency, read with a default of 0.
            PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency, 0) + 100);
            PlayerPrefs.Save();

        }
        else {
            levelCompletePanel.SetActive(false);
        }
        // Time is frozen in both branches, even when the panel is being hidden.
        Time.timeScale = 0;
    }
    public void showLevelFailPanel(bool val) {
        // Unlike the complete path, isGameCompleted is left unchanged, so restart replays the same
        // level without decrementing.
        GameConstants.pauseCheck = false;
        if (val) {
            levelFailPanel.SetActive(true);
            gpSound.Stop();
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            MoPubAds.showBanner(MoPubAds._bannerAdUnitId);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level-" + GameConstants.activeLevel);
            PlayerPrefs.Save();
        }
        else {
            levelFailPanel.SetActive(false);
        }
        Time.timeScale = 0;
    }
    /// <summary>
    /// Both branches play the button sound; true freezes time and shows the panel, false resumes at
    /// normal speed.
    /// </summary>
    public void showPausePanel(bool check) {
        btnSource.Play();
        if (check) {
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
        else {
            Time.timeScale = 1;
            pausePanel.SetActive(false);
        }
    }

    public void gotoMainMenu() {
        btnSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    public void rateUs() {
        btnSource.Play();
        // Time stays frozen because this panel is opened from showLevelCompletePanel, which has
        // already stopped time.
        Time.timeScale = 0;
        Application.OpenURL(GameConstants.RateUsLink);
        // Storing 1 under "rateUs" stops showRateUspanel from ever showing the panel again.
        PlayerPrefs.SetInt("rateUs", 1);
        PlayerPrefs.Save();
        rateUsPanel.SetActive(false);
    }
    public void closeRateUsPanel() {
        btnSource.Play();
        Time.timeScale = 0;
        rateUsPanel.SetActive(false);
    }
    public void restart() {
        btnSource.Play();
        Time.timeScale = 1;
        // After a completion checkNextLevel has already moved activeLevel on, so it is stepped
        // back to reload the level just finished; completing 3 leaves 4, and restart makes it 3
        // again.
        if (GameConstants.isGameCompleted) {
            GameConstants.activeLevel--;
        }
        SceneManager.LoadScene("GamePlay");
    }
    public void gotoMainMenuWithAd() {
        btnSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
    }

    public void restartWithAd() {
        btnSource.Play();
        Time.timeScale = 1;
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        SceneManager.LoadScene("GamePlay");
    }

    public void restartWithAd2() {
        btnSource.Play();
        Time.timeScale = 1;
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        SceneManager.LoadScene("Tutorial");
    }

    public void gotoNextLevel() {
        btnSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("LevelSelection");
    }
    public void checkNextLevel() {
        // Only a run of the furthest level reached raises the stored "totallevelsno"; replaying an
        // earlier level advances activeLevel alone. With stored 4 and activeLevel 4 the result is
        // activeLevel 5 and stored 5; with stored 4 and activeLevel 2 it is activeLevel 3 and
        // stored still 4. With no stored key GetInt returns 0, so the first call always writes.
        if (GameConstants.activeLevel >= PlayerPrefs.GetInt("totallevelsno")) {
            Debug.Log("checkNextLevel true Before: " + PlayerPrefs.GetInt("totallevelsno", 0));
            GameConstants.activeLevel++;
            PlayerPrefs.SetInt("totallevelsno", GameConstants.activeLevel);
            PlayerPrefs.Save();
            Debug.Log("checkNextLevel true After: " + PlayerPrefs.GetInt("totallevelsno", 0));
        }
        else {
            Debug.Log("checkNextLevel false");
            GameConstants.activeLevel++;
        }
    }

    public void showRateUspanel() {
        // Counts completions in GameConstants.rateUsCount until the player has rated: at 3 the
        // panel shows and the count returns to 1, otherwise it rises by one, so starting from 1
        // the panel appears on every third completion.
        if(PlayerPrefs.GetInt("rateUs",0) != 1) {
            if (GameConstants.rateUsCount == 3) {
                rateUsPanel.SetActive(true);
                GameConstants.rateUsCount = 1;
            }
            else {
                GameConstants.rateUsCount++;
            }
        }
    }

    public void PurchaseSuccessfullEvent(string categoryName, string skuId, float value) {
        // Every branch, whatever the skuId, stores skipAll as 1, which showskipPanel reads to skip
        // levels directly.
        switch(skuId) {
            case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            case "ralmedex.ras.skiplevels":
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            default:
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
        }
    }

    public void levelComplete() {
        showLevelCompletePanel(true);
    }
    public void levelFail() {
        // Hides the in-game UI before showing the fail panel; levelComplete leaves it on.
        main_UI.SetActive(false);
        showLevelFailPanel(true);
    }
}
