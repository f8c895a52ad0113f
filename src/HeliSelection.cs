/*
 * Runs the helicopter selection screen. nextAmbulance and previousAmbulance move
 * GameConstants.activeHeli between 1 and 3 and show that model with either a select button or a
 * lock, price and buy button, based on the heli1 and heli2 ownership preferences. Buying takes two
 * steps: buyCar checks the stored currency against the price and opens the confirm or
 * not-enough-cash panel, then buyThisVehicle deducts the price and records ownership. The cached
 * currency field mirrors the stored value, and Update writes it to the screen every frame. Store
 * purchases unlock content by writing PlayerPrefs flags.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HeliSelection : MonoBehaviour {
    public GamePlayManager gpm;
    public GameObject[] ambulances;
    public GameObject selectBtn, ambLockImg, buyBtn, priceTextObj;
    public Text priceText, playerCurrency;
    public AudioClip btnSound;
    public GameObject storePanel, notEnoughCashPanel, confirmPanel,loading;
    /// <summary>
    /// Copy of the stored currency used for display; only Start and buyThisVehicle refresh it, so a
    /// change to the stored value made elsewhere is not shown until one of them runs.
    /// </summary>
    private int currency;

    void Start() {
        currency = PlayerPrefs.GetInt(GameConstants.currency, 0);
        // Each visit starts on helicopter 1, which both browse methods always show as selectable;
        // GamePlayManager later reads activeHeli to pick the helicopter shown in gameplay.
        GameConstants.activeHeli = 1;
        GameAnalytics.NewDesignEvent("Screen: HelicopterSelection");
    }

    void Update() {
        playerCurrency.text = currency.ToString();
    }

    public void toLevelSelection() {
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        SceneManager.LoadScene("LevelSelection");
    }

    public void toGamePlay() {
        // The loading overlay goes up before the gameplay scene is requested.
        loading.SetActive(true);
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        SceneManager.LoadScene("GamePlay");
    }

    public void showStore(bool val) {
        if (val) {
            storePanel.SetActive(true);
        }
        else {
            storePanel.SetActive(false);
        }

    }

    public void showNotEnoughCash(bool val) {
        // Every panel toggle plays the button sound through an AudioSource on the main camera, so
        // that camera needs one.
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        if (val) {
            notEnoughCashPanel.SetActive(true);
        }
        else {
            notEnoughCashPanel.SetActive(false);
        }
    }

    public void showConfirmPanel(bool val) {
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        if (val) {
            confirmPanel.SetActive(true);
        }
        else {
            confirmPanel.SetActive(false);
        }
    }

    public void buyCar() {
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        // Only checks funds: helicopter 2 needs 1000, helicopter 3 needs 1500, and any other value
        // uses the 1000 threshold; nothing is deducted here. With 1200 stored, helicopter 2 opens
        // the confirm panel and helicopter 3 the not-enough-cash panel.
        switch (GameConstants.activeHeli) {
            case 2:
                if (PlayerPrefs.GetInt(GameConstants.currency) >= 1000) {
                    showConfirmPanel(true);
                    break;
                }
                else {
                    showNotEnoughCash(true);
                    break;
                }
            case 3:
                if (PlayerPrefs.GetInt(GameConstants.currency) >= 1500) {
                    showConfirmPanel(true);
                    break;
                }
                else {
                    showNotEnoughCash(true);
                    break;
                }
            default:
                if (PlayerPrefs.GetInt(GameConstants.currency) >= 1000) {
                    showConfirmPanel(true);
                    break;
                }
                else {
                    showNotEnoughCash(true);
                    break;
                }
        }
    }

    public void buyThisVehicle() {
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        // Helicopter 2 is recorded under heli1 and helicopter 3 under heli2, so each ownership key
        // is offset by one from activeHeli. The price is subtracted from the stored value and the
        // cached field refreshed before saving; 1200 minus 1000 leaves 200.
        switch (GameConstants.activeHeli) {
            case 2:
                PlayerPrefs.SetInt(GameConstants.heli1, 1);
                PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency) - 1000);
                currency = PlayerPrefs.GetInt(GameConstants.currency);
                PlayerPrefs.Save();
                break;
            case 3:
                PlayerPrefs.SetInt(GameConstants.heli2, 1);
                PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency) - 1500);
                currency = PlayerPrefs.GetInt(GameConstants.currency);
                PlayerPrefs.Save();
                break;
            default:
                break;
        }
        // These UI steps run for every activeHeli, including values the switch above does nothing
        // for.
        showConfirmPanel(false);
        ambLockImg.SetActive(false);
        buyBtn.SetActive(false);
        priceTextObj.SetActive(false);
        selectBtn.SetActive(true);
    }
    public void nextAmbulance() {
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        // Stepping past the last model clamps at 3, so pressing next on helicopter 3 keeps it
        // there rather than wrapping to 1.
        GameConstants.activeHeli++;
        if (GameConstants.activeHeli >= 4) {
            GameConstants.activeHeli = 3;
        }
        // Helicopter 1 always shows as selectable; 2 and 3 show as owned when their flag is 1, and
        // otherwise show the lock, the buy button and the same price that buyCar checks.
        switch (GameConstants.activeHeli) {
            case 1:
                ambulances[0].SetActive(true);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                selectBtn.SetActive(true);
                ambLockImg.SetActive(false);
                buyBtn.SetActive(false);
                priceTextObj.SetActive(false);
                break;
            case 2:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(true);
                ambulances[2].SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.heli1, 0) == 1) {
                    selectBtn.SetActive(true);
                    ambLockImg.SetActive(false);
                    priceTextObj.SetActive(false);
                    buyBtn.SetActive(false);
                }
                else {
                    priceTextObj.SetActive(true);
                    selectBtn.SetActive(false);
                    ambLockImg.SetActive(true);
                    buyBtn.SetActive(true);
                    priceText.text = "Price is: $1000";

                }
                break;
            case 3:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(true);
                if (PlayerPrefs.GetInt(GameConstants.heli2, 0) == 1) {
                    selectBtn.SetActive(true);
                    ambLockImg.SetActive(false);
                    priceTextObj.SetActive(false);
                    buyBtn.SetActive(false);
                }
                else {
                    priceTextObj.SetActive(true);
                    selectBtn.SetActive(false);
                    ambLockImg.SetActive(true);
                    buyBtn.SetActive(true);
                    priceText.text = "Price is: $1500";
                }
                break;
            case 4:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.amb3, 0) == 1) {
                    selectBtn.SetActive(true);
                    ambLockImg.SetActive(false);
                    priceTextObj.SetActive(false);
                    buyBtn.SetActive(false);
                }
                else {
                    priceTextObj.SetActive(true);
                    selectBtn.SetActive(false);
                    ambLockImg.SetActive(true);
                    buyBtn.SetActive(true);
                    priceText.text = "Price is: $1500";
                }
                break;
            default:
                break;
        }
    }

    public void previousAmbulance() {
        Camera.main.gameObject.GetComponent<AudioSource>().PlayOneShot(btnSound);
        GameConstants.activeHeli--;
        // Stepping below the first model clamps at 1 rather than wrapping to the last.
        if (GameConstants.activeHeli <= 0) {
            GameConstants.activeHeli = 1;
        }
        // Same display rules as nextAmbulance, so both buttons leave the screen in the same state
        // for a given activeHeli.
        switch (GameConstants.activeHeli) {
            case 1:
                ambulances[0].SetActive(true);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                selectBtn.SetActive(true);
                ambLockImg.SetActive(false);
                buyBtn.SetActive(false);
                priceTextObj.SetActive(false);
                break;
            case 2:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(true);
                ambulances[2].SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.heli1, 0) == 1) {
                    selectBtn.SetActive(true);
                    ambLockImg.SetActive(false);
                    priceTextObj.SetActive(false);
                    buyBtn.SetActive(false);
                }
                else {
                    priceTextObj.SetActive(true);
                    selectBtn.SetActive(false);
                    ambLockImg.SetActive(true);
                    buyBtn.SetActive(true);
                    priceText.text = "Price is: $1000";
                }
                break;
            case 3:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(true);
                if (PlayerPrefs.GetInt(GameConstants.heli2, 0) == 1) {
                    selectBtn.SetActive(true);
                    ambLockImg.SetActive(false);
                    priceTextObj.SetActive(false);
                    buyBtn.SetActive(false);
                }
                else {
                    priceTextObj.SetActive(true);
                    selectBtn.SetActive(false);
                    ambLockImg.SetActive(true);
                    buyBtn.SetActive(true);
                    priceText.text = "Price is: $1500";
                }
                break;
            case 4:
                ambulances[0].SetActive(false);
                ambulances[1].SetActive(false);
                ambulances[2].SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.amb3, 0) == 1) {
                    selectBtn.SetActive(true);
                    ambLockImg.SetActive(false);
                    priceTextObj.SetActive(false);
                    buyBtn.SetActive(false);
                }
                else {
                    priceTextObj.SetActive(true);
                    selectBtn.SetActive(false);
                    ambLockImg.SetActive(true);
                    buyBtn.SetActive(true);
                    priceText.text = "Price is: $1500";
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Product ids map to unlocks: one id removes ads only, one sets the level record to 15
    /// together with skipAll, one marks every vehicle owned, and two do all of these; any unknown
    /// id falls through to removing ads.
    /// </summary>
    public void PurchaseSuccessfullEvent(string categoryName, string skuId, float value) {
        Debug.Log("test Purchased of: " + skuId);
        switch (skuId) {
            case "android.test.purchased":
                PlayerPrefs.SetInt(MoPubAds._RemoveAdPrefs, 1);
                MoPubAds.destroyBanner();
                // Writing 15 to "totallevelsno" raises the stored level record that
                // GamePlayManager.checkNextLevel compares against.
                PlayerPrefs.SetInt("totallevelsno", 15);
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.SetInt(GameConstants.amb1, 1);
                PlayerPrefs.SetInt(GameConstants.amb2, 1);
                PlayerPrefs.SetInt(GameConstants.amb3, 1);
                PlayerPrefs.SetInt(GameConstants.heli1, 1);
                PlayerPrefs.SetInt(GameConstants.heli2, 1);
                PlayerPrefs.Save();
                // The lock UI is cleared here because the helicopter currently on screen is now
                // owned.
                ambLockImg.SetActive(false);
                selectBtn.SetActive(true);
                buyBtn.SetActive(false);
                priceTextObj.SetActive(false);
                Debug.Log("test Purchased");
                break;
            case "ralmedex.ras.removeads":
                PlayerPrefs.SetInt(MoPubAds._RemoveAdPrefs, 1);
                PlayerPrefs.Save();
                MoPubAds.destroyBanner();
                break;
            case "ralmedex.ras.skiplevels":
                // This id leaves vehicle ownership and ads unchanged.
                PlayerPrefs.SetInt("totallevelsno", 15);
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            case "ralmedex.ras.unlockcars":
                PlayerPrefs.SetInt(GameConstants.amb1, 1);
                PlayerPrefs.SetInt(GameConstants.amb2, 1);
                PlayerPrefs.SetInt(GameConstants.amb3, 1);
                PlayerPrefs.SetInt(GameConstants.heli1, 1);
                PlayerPrefs.SetInt(GameConstants.heli2, 1);
                PlayerPrefs.Save();
                ambLockImg.SetActive(false);
                selectBtn.SetActive(true);
                buyBtn.SetActive(false);
                priceTextObj.SetActive(false);
                break;
            case "ralmedex.ras.unlockall":
                PlayerPrefs.SetInt(MoPubAds._RemoveAdPrefs, 1);
                MoPubAds.destroyBanner();
                PlayerPrefs.SetInt("totallevelsno", 15);
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.SetInt(GameConstants.amb1, 1);
                PlayerPrefs.SetInt(GameConstants.amb2, 1);
                PlayerPrefs.SetInt(GameConstants.amb3, 1);
                PlayerPrefs.SetInt(GameConstants.heli1, 1);
                PlayerPrefs.SetInt(GameConstants.heli2, 1);
                PlayerPrefs.Save();
                ambLockImg.SetActive(false);
                selectBtn.SetActive(true);
                buyBtn.SetActive(false);
                priceTextObj.SetActive(false);
                break;
            default:
                Debug.Log("Used Default Success");
                PlayerPrefs.SetInt(MoPubAds._RemoveAdPrefs, 1);
                PlayerPrefs.Save();
                MoPubAds.destroyBanner();
                break;
        }
    }
}
