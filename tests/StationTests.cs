/*
 * Drives the level through the base class's commands, with a train reaching station colliders and
 * the tests checking timers, dialogs, saved prefs and fail colliders. Stopping at a station turns
 * off that station's fail collider, and the second stop ends the line unless the route is
 * upgraded.
 */
using UnityEngine;
using Xunit;

public class StationTests : SceneTest {
    /// <summary>
    /// The 8-second wait lets the store open, which it does between 2 and 5.5 seconds after the
    /// stop.
    /// </summary>
    void Stop(int station) {
        Run("enter DestinationColliders" + station + " Train", "click StopTrain", "wait 8");
    }

    [Fact]
    public void ArrivingStopsTheTrainAndOpensTheStore() {
        CustomController c = Board();
        Run("bar 1", "wait 5", "enter DestinationColliders0 Train");
        string shown = Run("click StopTrain", "wait 2");
        Assert.Equal(1, Count(shown, "sound: horn"));
        Assert.False(c.FailColliders[0].activeSelf);
        Assert.True(c.FailColliders[1].activeSelf);
        Assert.False(c.racebar.enabled);
        Assert.False(c.Store.activeSelf);
        Run("wait 3.5");
        Assert.True(c.Store.activeSelf);
        Assert.False(c.racebar.enabled);
        Run("wait 3");
        Assert.True(c.racebar.enabled);
    }

    [Fact]
    public void StoppingAtTheEndOfTheLineWinsOnce() {
        CustomController c = Board();
        Stop(0);
        Run("click CloseStore", "wait 1");
        Assert.False(c.winDialog.activeSelf);
        Stop(1);
        Run("click CloseStore", "wait 1", "click CloseStore", "wait 1");
        Assert.True(c.winDialog.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenLevels"));

        // Prefs survive Board within one test, so this score pays for UpGradeRoute, which leaves
        // the score at 0 and no win.
        PlayerPrefs.SetInt("YourTotalScore", 1000);
        c = Board();
        Stop(0);
        Stop(1);
        Run("click UpGradeRoute");
        Assert.False(c.FailColliders[1].activeSelf);
        Run("click CloseStore", "wait 1");
        Assert.False(c.winDialog.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("YourTotalScore"));
    }

    [Fact]
    public void RunningPastAStationLoses() {
        CustomController c = Board();
        Assert.Contains("ad: no interstitial shown", Run("enter FailColliders0 Train"));
        Assert.True(c.loseDialog.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // Stop(0) turns off FailColliders0, so entering it afterwards no longer loses.
        c = Board();
        Stop(0);
        Run("enter FailColliders0 Train");
        Assert.False(c.loseDialog.activeSelf);
    }
}
