/*
 * Exercises the level scene through the same text commands the start reads. Each fact gets a
 * CustomController from Level or Board, runs commands through Run, and checks the script's fields,
 * PlayerPrefs and the printed sound and ad lines. The facts cover boarding and dropping
 * passengers, driving and braking with the racebar, the countdown, store upgrades, pausing and the
 * level's exits.
 */
using System.Globalization;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest {
    [Fact]
    public void BoardingCountsPassengersAndFreesTheBar() {
        CustomController c = Level();
        // A boarded passenger drops out of FindGameObjectsWithTag, which returns only shown
        // objects, leaving four.
        Run("enter PickPassenger0 Passenger0");
        Assert.Equal("1 / 40", c.passengersText.text);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Passengers").Length);
        // PickPassenger2 starts hidden, and "enter" ignores a hidden object, so the count stays at
        // 1.
        Run("enter PickPassenger2 Passenger1");
        Assert.Equal("1 / 40", c.passengersText.text);
        Assert.False(c.racebar.enabled);
        // After five boardings and a second of frames the bar is enabled, and the horn has sounded
        // just once.
        string shown = Run("enter PickPassenger1 Passenger1", "enter PickPassenger0 Passenger2",
            "enter PickPassenger0 Passenger3", "enter PickPassenger1 Passenger4", "wait 1");
        Assert.Equal("5 / 40", c.passengersText.text);
        Assert.True(c.racebar.enabled);
        Assert.Equal(1, Count(shown, "sound: horn"));
    }

    [Fact]
    public void GettingOffLowersTheCountAndPays() {
        CustomController c = Level();
        Run("enter PickPassenger0 Passenger0", "enter DropCollider0 DropPassengers0");
        Assert.Equal("0 / 40", c.passengersText.text);
        int paid = PlayerPrefs.GetInt("YourTotalScore");
        // The fare is one of four values; exactly one of the four shared popups shows "+ fare" in
        // green.
        Assert.Contains(paid, new[] { 15, 20, 25, 30 });
        Text popup = Assert.Single(c.DropCollider[0].GetComponent<DropPassengers>().AddScoreText, t => t.text != "");
        Assert.Equal("+ " + paid, popup.text);
        Assert.Equal(Color.green, popup.color);
        // Dropping with nobody aboard keeps the count at 0, yet the score still rises.
        Run("enter DropCollider1 DropPassengers1");
        Assert.Equal(0, CustomController.PickPassengers);
        Assert.True(PlayerPrefs.GetInt("YourTotalScore") > paid);
    }

    [Fact]
    public void TheBarDrivesTheTrainAndStopTrainBrakes() {
        CustomController c = Board();
        Run("bar 1", "wait 20");
        SplineController front = c.ForntWheel[0].GetComponent<SplineController>();
        // engineSpeed 1 * (105 / 2 coaches) / 2
        Assert.InRange(front.Speed, 26.1f, 26.3f);
        Assert.Equal(front.Speed, c.BackWheel[1].GetComponent<SplineController>().Speed);
        Assert.Equal("" + (int)(front.Speed * 4), c.SpeedText.text);
        float km = float.Parse(c.DistanceText.text.Replace(" KM", ""), CultureInfo.InvariantCulture);
        // Station 0 sits at x = 1000, so a train at x = 500 would read 2 KM.
        Assert.Equal((1000 - c.Train.position.x) / 250, km, 0.01f);
        Assert.InRange(km, 1, 3.5f);
        Assert.Contains("sound: brackClip", Run("click StopTrain", "wait 1"));
        Assert.Equal(0, c.racebar.value);
        // 31 braking steps of 0.01, where the plain step would be 0.005.
        Assert.InRange(front.Speed, 17.8f, 18.4f);
        Run("wait 4");
        // Once the train has stopped, StopTrain plays no brake sound.
        Assert.DoesNotContain("brackClip", Run("click StopTrain"));
    }

    [Fact]
    public void TimerCountsDownPaddedAndCashIsShown() {
        PlayerPrefs.SetInt("YourTotalScore", 1234);
        CustomController c = Level();
        // 345 frames of 1/30 s each.
        Run("wait 11.5");
        Assert.Equal("08 : 08", c.timeText.text);
        Assert.Equal(Color.white, c.timeText.color);
        Assert.Equal("1234", c.CashText.text);
        Assert.Equal("1234", c.StoreCashText.text);
        // A second of game time a frame.
        Time.timeScale = 30;
        // 483 frames of a whole second each bring the clock down to 5 seconds, shown in red.
        Run("wait 16.1");
        Assert.Equal("00 : 05", c.timeText.text);
        Assert.Equal(Color.red, c.timeText.color);
    }

    static bool[] Banners(CustomController c) {
        return new[] { c.EngineUpgraded.activeSelf, c.CoachUpgraded.activeSelf, c.RouteUpgraded.activeSelf };
    }

    [Fact]
    public void UpgradesSpendAndApplyAtOnce() {
        PlayerPrefs.SetInt("YourTotalScore", 3500);
        CustomController c = Level();
        // The engine costs 1000 here, 3500 falling to 2500; each upgrade shows only its own
        // banner.
        Run("click UpGradeEngine");
        Assert.Equal(2500, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Engine"));
        Assert.Same(c.EngineSpeedSprite[1], c.EngineSpeedImages.sprite);
        Assert.Equal(new[] { true, false, false }, Banners(c));
        Run("click UpGradeCoach");
        Assert.Equal(1, PlayerPrefs.GetInt("Coach"));
        Assert.Same(c.CoachsSprite[1], c.CoachsImages.sprite);
        // Coach level 1 shows the fourth coach with its wheels, pick-up point and train, but not
        // the fifth, and raises the seats to 80.
        Assert.True(c.ForntWheel[3].activeSelf && c.PickPassenger[3].activeSelf && c.PassengerTrain[3].activeSelf);
        Assert.False(c.ForntWheel[4].activeSelf);
        Assert.Equal("0 / 80", c.passengersText.text);
        Assert.Equal(new[] { false, true, false }, Banners(c));
        Run("click UpGradeRoute");
        Assert.Equal(1, PlayerPrefs.GetInt("Route"));
        Assert.Same(c.RouteSprite[1], c.RouteImages.sprite);
        Assert.Equal(new[] { false, false, true }, Banners(c));
        Run("click CrossStoreDialogs");
        Assert.Equal(new[] { false, false, false }, Banners(c));

        // A second engine click leaves Engine at 1, with 500 coins left.
        Run("click UpGradeEngine");
        Assert.Equal(500, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Engine"));
        PlayerPrefs.SetInt("YourTotalScore", 2000);
        PlayerPrefs.SetInt("Coach", 3);
        // With Coach already at 3 the click spends nothing and shows no banner.
        Run("click UpGradeCoach");
        Assert.Equal(2000, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("Coach"));
        Assert.False(c.CoachUpgraded.activeSelf);
    }

    [Fact]
    public void PauseHoldsGameTimeAndControlsAnswer() {
        CustomController c = Level();
        // As a station's collider does: the standing train stops there and the store is due.
        CustomController.isDestination = true;
        // Pausing shows an ad; game time then holds, so neither the timer nor the due store moves.
        Assert.Contains("ad: no interstitial shown", Run("click paused"));
        Assert.True(c.pauseDialog.activeSelf);
        string time = c.timeText.text;
        Run("wait 5");
        Assert.Equal(time, c.timeText.text);
        Assert.False(c.Store.activeSelf);
        // After Resume time runs again and the store opens within 4.5 s.
        Run("click Resume", "wait 4.5");
        Assert.False(c.pauseDialog.activeSelf);
        Assert.True(c.Store.activeSelf);
        Assert.NotEqual(time, c.timeText.text);

        // Camera and headlight buttons toggle at each click; Horn plays its clip.
        Run("click BackCameraView");
        Assert.True(c.BackCamera.activeSelf && !c.MainCamera.activeSelf);
        Run("click BackCameraView");
        Assert.True(!c.BackCamera.activeSelf && c.MainCamera.activeSelf);
        Run("click HeadLight");
        Assert.True(c.HeadLights.activeSelf);
        Run("click HeadLight");
        Assert.False(c.HeadLights.activeSelf);
        Assert.Contains("sound: horn", Run("click Horn"));
    }

    [Fact]
    public void LeavingLoadsTheSceneWithTheCountAndFlagsReset() {
        foreach (string button in new[] { "Restart", "MainMenu", "Exit" }) {
            CustomController c = Level();
            CustomController.PickPassengers = 3;
            CustomController.isDestination = true;
            CustomController.isFail = true;
            Run("click " + button);
            // c is the old scene's script, still readable after the reload. Restart loads level 2
            // behind the loading screen, the others the menu, and the statics are reset either
            // way.
            Assert.Equal(button == "Restart" ? 2 : 0, Application.loadedLevel);
            Assert.Equal(button == "Restart", c.loading.activeSelf);
            Assert.NotSame(c, Program.script);
            Assert.Equal(0, CustomController.PickPassengers);
            Assert.False(CustomController.isDestination || CustomController.isFail);
        }
        foreach (string button in new[] { "Exit", "Next" }) {
            Level();
            // One ad from the button, one from the menu's Start.
            Assert.Equal(2, Count(Run("click " + button), "ad: no interstitial shown"));
            Assert.Equal(0, Application.loadedLevel);
        }
    }
}
