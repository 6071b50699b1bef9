/*
 * Drives the menu and vehicle selection scenes by loading them with Program.Load and clicking
 * their buttons, then checks the saved PlayerPrefs keys, the lock and coin panels and each
 * vehicle's scale. The last fact feeds Main a scripted standard input and reads everything it
 * printed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
    [Fact]
    public void MenuPlaysOpensTheStoreAndQuits() {
        Program.Load(0);
        // MoreGames opens a store page and also shows an ad.
        string shown = Run("click MoreGames");
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.moregames", shown);
        Assert.Contains("ad: no interstitial shown", shown);
        Run("click Exit");
        Assert.True(Application.quit);
        // quit is static and Main stops on it, so it is reset before escape is tried.
        Application.quit = false;
        Run("key escape");
        Assert.True(Application.quit);
        // Play's request loads level 1 once its frame ends.
        Run("click Play");
        Assert.IsType<VehicleSelection>(Program.script);
    }

    static float[] Scales(VehicleSelection s) {
        // The chosen vehicle stays at scale 1 and the others shrink to 0.8.
        return new[] { s.van, s.truck, s.pickuptruck }.Select(g => g.GetComponent<RectTransform>().localScale.x).ToArray();
    }

    [Fact]
    public void ChoosingAVehicleSavesItAndComesBack() {
        // Unlocks are saved before Load, so the scene starts with them.
        PlayerPrefs.SetInt("Truck", 1);
        PlayerPrefs.SetInt("PickUpTruck", 1);
        Program.Load(1);
        VehicleSelection s = (VehicleSelection)Program.script;
        Assert.False(s.LockTruck.activeSelf);
        Run("click Truck");
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle"));
        Assert.Equal(new[] { 0.8f, 1, 0.8f }, Scales(s));
        Run("click PickUpTruck");
        Assert.Equal(2, PlayerPrefs.GetInt("vehicle"));
        // A reload starts from the saved choice, 2.
        Program.Load(1);
        s = (VehicleSelection)Program.script;
        Assert.Equal(new[] { 0.8f, 0.8f, 1 }, Scales(s));
        Run("click Van");
        Assert.Equal(0, PlayerPrefs.GetInt("vehicle"));
        Assert.Equal(new[] { 1, 0.8f, 0.8f }, Scales(s));
        // Next goes to level 2; Back and escape both return to the menu.
        Run("click Next");
        Assert.Equal(2, Application.loadedLevel);
        Program.Load(1);
        Run("click Back");
        Assert.Equal(0, Application.loadedLevel);
        Program.Load(1);
        Run("key escape");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void UnlockingNeedsThePriceAndSpendsIt() {
        PlayerPrefs.SetInt("YourTotalScore", 5000);
        Program.Load(1);
        VehicleSelection s = (VehicleSelection)Program.script;
        Run("click PickUpTruck");
        Assert.True(s.EnoughCoinsUnLockBg.activeSelf);
        Run("click UnLock");
        // The pick-up truck costs 3000: 5000 falls to 2000, and it is unlocked and chosen at once.
        Assert.Equal(2000, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal("2000", s.coins.text);
        Assert.Equal(1, PlayerPrefs.GetInt("PickUpTruck"));
        Assert.Equal(2, PlayerPrefs.GetInt("vehicle"));
        Assert.False(s.LockPickUpTruck.activeSelf || s.EnoughCoinsUnLockBg.activeSelf);
        Assert.Equal(new[] { 0.8f, 0.8f, 1 }, Scales(s));

        Run("click ClickOnTruckLock");
        Assert.True(s.DoNotEnoughCoinsUnLockBg.activeSelf);
        // With 2000 coins the truck shows the not-enough panel, so Command refuses UnLock.
        Assert.Contains("not shown", Run("click UnLock"));
        Run("click Cross");
        Assert.False(s.DoNotEnoughCoinsUnLockBg.activeSelf);
        PlayerPrefs.SetInt("YourTotalScore", 5000);
        Run("click Truck");
        Assert.True(s.EnoughCoinsUnLockBg.activeSelf);
        // Spent meanwhile: UnLock checks again and closes the panels.
        PlayerPrefs.SetInt("YourTotalScore", 2000);
        Run("click UnLock");
        Assert.False(s.DoNotEnoughCoinsUnLockBg.activeSelf || s.EnoughCoinsUnLockBg.activeSelf);
        Assert.Equal(2000, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("Truck"));

        PlayerPrefs.SetInt("YourTotalScore", 5000);
        Run("click ClickOnTruckLock", "click UnLock");
        // At 5000 coins the truck takes all of them.
        Assert.Equal(0, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Truck"));
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle"));
        Assert.False(s.LockTruck.activeSelf);
        Assert.Equal(new[] { 0.8f, 1, 0.8f }, Scales(s));
    }

    [Fact]
    public void ControlModesAreSavedAndCloseTheSettings() {
        Program.Load(1);
        VehicleSelection s = (VehicleSelection)Program.script;
        // Each mode button saves its number and closes the settings panel.
        foreach ((string button, int mode) in new[] { ("Steering", 2), ("Accelerometer", 1), ("LeftRight", 0) }) {
            Run("click Setting");
            Assert.True(s.setting.activeSelf);
            Run("click " + button);
            Assert.Equal(mode, PlayerPrefs.GetInt("setting"));
            Assert.False(s.setting.activeSelf);
        }
    }

    [Fact]
    public void FreeCoinsPanelOpensAndCloses() {
        Program.Load(1);
        VehicleSelection s = (VehicleSelection)Program.script;
        Run("click GetCoins");
        Assert.True(s.GetFreeCoinsBg.activeSelf);
        Run("click GetFreeCoin");
        Assert.False(s.GetFreeCoinsBg.activeSelf);
    }

    [Fact]
    public void TheStartTakesTypedCommandsFromTheMenuToTheLevel() {
        // Input ends after show, so ReadLine returns null and Main returns; "fly" matches no
        // command.
        System.Console.SetIn(new StringReader("click Play\nfly\nclick Next\nwait 1\nshow\n"));
        Program.Main();
        string shown = output.ToString();
        Assert.Contains("unknown command or object: fly", shown);
        Assert.Contains("timeText: '08 : 18' white", shown);
        Assert.Contains("passengersText: '0 / 40' white", shown);
        Assert.Contains("DistanceText: '4 KM' white", shown);
    }
}
