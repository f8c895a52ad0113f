/*
 * Drives the HeliSelection scene through UnityHost and checks browsing, buying, store purchases
 * and leaving. The host builds three helicopters in the ambulances array with the first shown, and
 * starts the lock image, buy button and price text hidden and the select button shown. Cash is
 * written to PlayerPrefs before each Open so the scene's start can read it, and the heli1 and
 * heli2 prefs mark the second and third helicopters as owned.
 */
using UnityEngine;
using Xunit;

public class HeliSelectionTests : SceneTest {
    HeliSelection selection;

    void Open(int cash = 0) {
        PlayerPrefs.SetInt(GameConstants.currency, cash);
        UnityHost.Open("HeliSelection");
        selection = Script<HeliSelection>();
    }

    /// <summary>
    /// A locked helicopter shows its lock image, buy button and price and hides the select button;
    /// an owned one shows the reverse.
    /// </summary>
    void AssertLocked(bool locked) {
        Assert.Equal(new[] { locked, locked, locked, !locked },
            new[] { selection.ambLockImg.activeSelf, selection.buyBtn.activeSelf, selection.priceTextObj.activeSelf, selection.selectBtn.activeSelf });
    }

    [Fact]
    public void OpeningShowsTheSavedCashWithHelicopterOneChosen() {
        // Opening is expected to choose helicopter 1 whatever was chosen before.
        GameConstants.activeHeli = 3;
        Open(700);
        Assert.Equal("700", selection.playerCurrency.text);
        Assert.Equal(1, GameConstants.activeHeli);
        Assert.Contains("analytics: Screen: HelicopterSelection", Printed());
    }

    [Fact]
    public void BrowsingShowsLockAndPriceOnHelicoptersNotBought() {
        Open();
        Run("nextAmbulance");
        Assert.True(selection.ambulances[1].activeSelf && !selection.ambulances[0].activeSelf);
        AssertLocked(true);
        // The second helicopter costs 1000, the third 1500.
        Assert.Equal("Price is: $1000", selection.priceText.text);
        Run("nextAmbulance");
        Assert.Equal("Price is: $1500", selection.priceText.text);
        Run("previousAmbulance", "previousAmbulance");
        Assert.True(selection.ambulances[0].activeSelf);
        AssertLocked(false);
    }

    [Fact]
    public void BrowsingStopsAtTheFirstAndLastHelicopter() {
        Open();
        // Browsing stops at the ends: back from 1 stays on 1, and three steps on from 1 stop at 3.
        Run("previousAmbulance");
        Assert.Equal(1, GameConstants.activeHeli);
        Run("nextAmbulance", "nextAmbulance", "nextAmbulance");
        Assert.Equal(3, GameConstants.activeHeli);
        Assert.True(selection.ambulances[2].activeSelf);
    }

    [Fact]
    public void BuyingWithEnoughCashConfirmsPaysAndUnlocks() {
        Open(1200);
        // The host accepts buyCar only while buyBtn is shown, so a locked helicopter is chosen
        // first.
        Run("nextAmbulance", "buyCar");
        Assert.True(selection.confirmPanel.activeSelf);
        Run("buyThisVehicle");
        Assert.False(selection.confirmPanel.activeSelf);
        // 1200 minus the 1000 price leaves 200, and heli1 marks the second helicopter owned.
        Assert.Equal(200, PlayerPrefs.GetInt(GameConstants.currency));
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.heli1));
        Assert.Equal("200", selection.playerCurrency.text);
        AssertLocked(false);
    }

    [Fact]
    public void BuyingChargesEachHelicoptersPriceOrSaysNotEnoughCash() {
        // 1499 is one short of 1500, so the not-enough-cash panel shows and no cash is taken.
        Open(1499);
        Run("nextAmbulance", "nextAmbulance", "buyCar");
        Assert.True(selection.notEnoughCashPanel.activeSelf);
        Assert.False(selection.confirmPanel.activeSelf);
        Assert.Equal(1499, PlayerPrefs.GetInt(GameConstants.currency));
        Open(1500);
        Run("nextAmbulance", "nextAmbulance", "buyCar", "buyThisVehicle");
        Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.currency));
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.heli2));
        Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.heli1));
        // Stepping away and back refreshes the lock state of the now owned third helicopter.
        Run("previousAmbulance", "nextAmbulance");
        AssertLocked(false);
        // Cash is now 0, so the still locked second helicopter cannot be bought.
        Run("previousAmbulance", "buyCar");
        Assert.True(selection.notEnoughCashPanel.activeSelf);
    }

    [Fact]
    public void StorePanelOpensAndCloses() {
        Open();
        Run("showStore true");
        Assert.True(selection.storePanel.activeSelf);
        Run("showStore false");
        Assert.False(selection.storePanel.activeSelf);
    }

    [Fact]
    public void LeavingGoesToLevelSelectionOrToPlayWithTheChosenHelicopter() {
        Open();
        Run("toLevelSelection");
        Assert.Contains("load scene: LevelSelection", Printed());
        // Only the third is owned, so on the second the select button is hidden and the host
        // refuses toGamePlay; one more step reaches the third.
        PlayerPrefs.SetInt(GameConstants.heli2, 1);
        Open();
        Run("nextAmbulance", "toGamePlay");
        Assert.Contains("the button selectBtn is hidden", Printed());
        Run("nextAmbulance", "toGamePlay");
        // GamePlay replaced this scene, and its manager shows the third helicopter.
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(Script<GamePlayManager>().helis, h => h.activeSelf));
    }

    [Fact]
    public void UnlockAllBuysEverything() {
        Open();
        Run("nextAmbulance");
        // Bought while the second helicopter is shown, so its lock is expected gone.
        selection.PurchaseSuccessfullEvent("store", "ralmedex.ras.unlockall", 1);
        Assert.Equal(new[] { 1, 15, 1, 1, 1, 1, 1, 1 }, Prefs());
        AssertLocked(false);
    }

    /// <summary>
    /// Reads, in the order of the expected arrays, remove ads, levels reached, skip levels, the
    /// three ambulances and the two helicopters.
    /// </summary>
    static int[] Prefs() {
        return System.Array.ConvertAll(new[] { MoPubAds._RemoveAdPrefs, "totallevelsno", GameConstants.skipAll, GameConstants.amb1,
            GameConstants.amb2, GameConstants.amb3, GameConstants.heli1, GameConstants.heli2 }, key => PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void EachStorePurchaseSetsWhatItBuysAndRemovedAdsStayAway() {
        foreach (var (sku, bought) in new[] {
            ("ralmedex.ras.removeads", new[] { 1, 0, 0, 0, 0, 0, 0, 0 }), ("ralmedex.ras.skiplevels", new[] { 0, 15, 1, 0, 0, 0, 0, 0 }),
            ("ralmedex.ras.unlockcars", new[] { 0, 0, 0, 1, 1, 1, 1, 1 }), ("android.test.purchased", new[] { 1, 15, 1, 1, 1, 1, 1, 1 }) }) {
            // Emptied before each purchase, so each array shows what that product alone sets.
            PlayerPrefs.DeleteAll();
            Open();
            selection.PurchaseSuccessfullEvent("store", sku, 1);
            Assert.Equal(bought, Prefs());
        }
        Printed();
        // The last product bought everything, remove ads included, so no banner or interstitial
        // prints through play, completion, restart and failure.
        Run("toGamePlay", "levelComplete", "restart", "levelFail");
        string printed = Printed();
        Assert.DoesNotContain("ad: banner", printed);
        Assert.DoesNotContain("ad: interstitial", printed);
    }
}
