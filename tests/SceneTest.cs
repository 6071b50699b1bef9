using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no saved prefs, the level's static flags cleared and the start's output
/// kept; it loads its scenes and types its commands through the start.
/// </summary>
public abstract class SceneTest {
    protected StringWriter output = new StringWriter();

    protected SceneTest() {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        CustomController.PickPassengers = 0;
        CustomController.isDestination = false;
        CustomController.isFail = false;
        CustomController.isComplete = false;
        Application.quit = false;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Types the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] commands) {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) {
            Program.Command(command);
        }
        return output.ToString().Substring(start);
    }

    protected static CustomController Level() {
        Program.Load(2);
        return (CustomController)Program.script;
    }

    /// <summary>
    /// The level with all five passengers aboard the first coach.
    /// </summary>
    protected CustomController Board() {
        CustomController level = Level();
        for (int i = 0; i < 5; i++) {
            Run("enter PickPassenger0 Passenger" + i);
        }
        return level;
    }

    protected static int Count(string text, string part) {
        return text.Split(part).Length - 1;
    }
}
