// The start: it does Unity's part and no more. It builds the three scenes in code as
// ../shared/SCENES.md lays them out, runs frames and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts as the engine would: Main loads the menu and hands each input line to
/// Command, Command runs one frame after most actions, and Frame loads a requested scene only once
/// its Updates and due Invokes have run.
/// </summary>
public static class Program {
    /// <summary>
    /// The loaded scene's script: MainMenu, VehicleSelection or CustomController.
    /// </summary>
    public static MonoBehaviour script;
    /// <summary>
    /// Four score texts built for level 2 and shared by every DropPassengers; null until a level 2
    /// load, so Show reads it only when the script is a CustomController.
    /// </summary>
    static Text[] popups;
    /// <summary>
    /// Indexed by level number, so Load accepts only 0, 1 or 2; any other index throws.
    /// </summary>
    static Type[] scripts = { typeof(MainMenu), typeof(VehicleSelection), typeof(CustomController) };
    /// <summary>
    /// Lets Call reach the private Awake, Start, Update and trigger methods that scripts declare;
    /// static methods are not found.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main() {
        Load(0);
        string line;
        // Quit is checked before each read, so a command that quits ends the loop without taking
        // another line; end of input ends it too.
        while (!Application.quit && (line = Console.ReadLine()) != null) {
            Command(line);
        }
    }

    /// <summary>
    /// Drops the scene, builds the one asked for, calls every Awake and then every Start, and runs
    /// the scene's first frame, as Unity does before the player sees it.
    /// </summary>
    public static void Load(int level) {
        // Both lists are static: without clearing, the old scene's objects would still get Update
        // and be found by tag, and its pending Invokes would fire on dropped scripts.
        GameObject.scene.Clear();
        MonoBehaviour.invokes.Clear();
        Application.loadedLevel = level;
        // Reset before the Frame below, which would otherwise see the old request and load again
        // without end.
        Application.levelToLoad = -1;
        script = (MonoBehaviour)new GameObject(level == 2 ? "Level" : scripts[level].Name).AddComponent(scripts[level]);
        // Wire must come before the builders, which read the fields it fills.
        Wire(script);
        if (level == 1) {
            BuildSelection((VehicleSelection)script);
        } else if (level == 2) {
            BuildLevel((CustomController)script);
        }
        // Scripts() is read afresh for each pass, so components added by the builders get their
        // messages; every Awake finishes before any Start.
        foreach (MonoBehaviour s in Scripts()) {
            Call(s, "Awake");
        }
        foreach (MonoBehaviour s in Scripts()) {
            Call(s, "Start");
        }
        Frame();
    }

    /// <summary>
    /// Every public field gets an object of its own named after it; an array gets 12.
    /// </summary>
    static void Wire(MonoBehaviour s) {
        // Only public instance fields are filled; numbers, strings and other non-engine types keep
        // their defaults.
        foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(type)) {
                continue;
            }
            if (f.FieldType.IsArray) {
                // Each element is named after the field plus its index, e.g. PickPassenger0 to
                // PickPassenger11, which is how "enter PickPassenger0 Passenger0" finds them.
                Array items = Array.CreateInstance(type, 12);
                for (int i = 0; i < 12; i++) {
                    items.SetValue(Make(type, f.Name + i), i);
                }
                f.SetValue(s, items);
            } else {
                f.SetValue(s, Make(type, f.Name));
            }
        }
    }

    /// <summary>
    /// A component gets a new GameObject of the given name; other assets such as clips and sprites
    /// come from their parameterless constructor and never join the scene.
    /// </summary>
    static UnityEngine.Object Make(Type type, string name) {
        if (type == typeof(GameObject)) {
            return new GameObject(name);
        }
        if (typeof(Component).IsAssignableFrom(type)) {
            GameObject g = new GameObject(name);
            // The GameObject constructor has already added a Transform, so that one is returned.
            return type == typeof(Transform) ? g.transform : g.AddComponent(type);
        }
        UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
        asset.name = name;
        return asset;
    }

    static void BuildSelection(VehicleSelection s) {
        // These panels start hidden; Command's UnLock check depends on the enough-coins panel
        // staying off until a script shows it.
        foreach (GameObject g in new[] { s.setting, s.GetFreeCoinsBg, s.EnoughCoinsUnLockBg, s.DoNotEnoughCoinsUnLockBg }) {
            g.SetActive(false);
        }
        foreach (GameObject g in new[] { s.van, s.truck, s.pickuptruck }) {
            // Replaces each vehicle's Transform with a RectTransform, so
            // GetComponent<RectTransform> finds one at scale 1.
            g.AddComponent<RectTransform>();
        }
    }

    static void BuildLevel(CustomController c) {
        GameObject[] hidden = { c.loading, c.Store, c.BackCamera, c.HeadLights, c.winDialog, c.loseDialog, c.pauseDialog,
            c.EngineUpgraded, c.CoachUpgraded, c.RouteUpgraded };
        // Every element of each of these arrays starts hidden, along with the dialogs and cameras
        // listed above.
        foreach (GameObject g in hidden.Concat(c.ForntWheel).Concat(c.BackWheel).Concat(c.ChaseTarget).Concat(c.DropCollider)
            .Concat(c.PassengerTrain).Concat(c.LookAtObject).Concat(c.PickPassenger).Concat(c.DropPassengers)) {
            g.SetActive(false);
        }
        popups = new Text[4];
        for (int i = 0; i < 4; i++) {
            popups[i] = new GameObject("Popup" + i).AddComponent<Text>();
            popups[i].gameObject.AddComponent<Animation>();
        }
        for (int i = 0; i < 12; i++) {
            Tag(c.ForntWheel[i], "Coachs").AddComponent<SplineController>();
            Tag(c.BackWheel[i], "Coachs").AddComponent<SplineController>();
            // Stations sit 1000 apart on x: index 0 at 1000, index 11 at 12000.
            c.Stations[i].position = new Vector3(1000 * (i + 1), 0, 0);
            c.DestinationColliders[i].AddComponent<DestinationCollider>();
            c.FailColliders[i].AddComponent<FailCollider>();
            c.PickPassenger[i].AddComponent<PickPassengers>();
            c.DropCollider[i].AddComponent<DropPassengers>().AddScoreText = popups;
            Tag(c.DropPassengers[i], "DropPassengers");
            Wagon(Tag(c.PassengerTrain[i], "Weagon").transform);
        }
        // Passenger0 to Passenger4, each with a Collider so it can be the second name of an
        // "enter" command.
        for (int i = 0; i < 5; i++) {
            Tag(new GameObject("Passenger" + i), "Passengers");
        }
        // The object named "Train" is the locomotive; the Train field follows the front wheels.
        Tag(c.Train.gameObject, "Trains");
        c.Train = c.ForntWheel[0].transform;
    }

    /// <summary>
    /// The Collider lets the object be the second name of an "enter" command, which ignores objects
    /// without one; returning the object lets calls chain.
    /// </summary>
    static GameObject Tag(GameObject g, string tag) {
        g.tag = tag;
        g.AddComponent<Collider>();
        return g;
    }

    /// <summary>
    /// Three children, the third with six; its 2/4 and 2/5 each hold two hidden groups, the first
    /// of which holds one object.
    /// </summary>
    static void Wagon(Transform wagon) {
        // For a wagon W: W/0, W/1, W/2; then W/2/0 to W/2/5; under W/2/4 and W/2/5 a hidden .../0
        // holding .../0/0, and a hidden .../1.
        Child(wagon);
        Child(wagon);
        Transform third = Child(wagon);
        for (int i = 0; i < 6; i++) {
            Child(third);
        }
        for (int i = 4; i < 6; i++) {
            Transform first = Child(third.GetChild(i));
            Child(first);
            first.gameObject.SetActive(false);
            Child(third.GetChild(i)).gameObject.SetActive(false);
        }
    }

    static Transform Child(Transform parent) {
        // The name is built before the child is added, so it carries its coming index: the third
        // child of "W" is "W/2".
        Transform child = new GameObject(parent.gameObject.name + "/" + parent.childCount).transform;
        child.SetParent(parent);
        return child;
    }

    static List<MonoBehaviour> Scripts() {
        // A new list each call, so callers can add or remove objects while walking it; order is
        // scene order, then component order.
        return GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }

    /// <summary>
    /// A script without the method is skipped silently; DoNotWrapExceptions lets a script's
    /// exception surface as itself.
    /// </summary>
    static void Call(object target, string method, params object[] args) {
        MethodInfo m = target.GetType().GetMethod(method, Any);
        if (m != null) {
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>
    /// Update on each enabled script of each shown object, then the Invokes that are due; after a
    /// frame in which a script asked for another scene, that scene is loaded.
    /// </summary>
    public static void Frame() {
        // 30 frames per game second at scale 1; at scale 30 each frame is a whole second, and at 0
        // time stands still, holding back Invokes too.
        Time.deltaTime = Time.timeScale / 30f;
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour s in Scripts()) {
            // Destroy marks objects inactive, so scripts destroyed earlier in this frame are
            // skipped though still in the list.
            if (s.enabled && s.gameObject.activeInHierarchy) {
                Call(s, "Update");
            }
        }
        // Invokes added by these calls wait for the next frame's check; each entry is removed
        // before its call.
        foreach (var due in MonoBehaviour.invokes.Where(i => i.due <= Time.time).ToList()) {
            MonoBehaviour.invokes.Remove(due);
            Call(due.script, due.method);
        }
        // Cleared after the frame, so a key is down for exactly one frame's Updates.
        Input.key = KeyCode.None;
        if (Application.levelToLoad >= 0) {
            Load(Application.levelToLoad);
        }
    }

    public static void Command(string line) {
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : "";
        float number;
        // Invariant culture so "11.5" parses the same everywhere; isNumber gates bar and wait.
        bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        if (verb == "click" && arg == "UnLock" && script is VehicleSelection selection && !selection.EnoughCoinsUnLockBg.activeSelf) {
            // A button on a hidden panel can't be pressed: UnLock sits on the enough-coins panel.
            Console.WriteLine("UnLock is on the enough-coins panel, which is not shown");
            return;
        } else if (verb == "click" && script.GetType().GetMethod(arg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) is MethodInfo button
            && button.GetParameters().Length == 0) {
            button.Invoke(script, null);
        } else if (verb == "key" && arg == "escape") {
            Input.key = KeyCode.Escape;
        } else if (verb == "bar" && script is CustomController && isNumber) {
            Scrollbar bar = ((CustomController)script).racebar;
            if (bar.enabled) {
                bar.value = number;
            } else {
                Console.WriteLine("the racebar is disabled and stays at " + bar.value);
            }
        } else if (verb == "enter" && Find(arg) is GameObject self && Find(words.Length > 2 ? words[2] : "") is GameObject other) {
            // A hidden or destroyed object feels nothing, as in Unity.
            Collider collider = other.GetComponent<Collider>();
            if (self.activeInHierarchy && other.activeInHierarchy && collider != null) {
                foreach (MonoBehaviour s in self.components.OfType<MonoBehaviour>()) {
                    Call(s, "OnTriggerEnter", collider);
                }
            }
        } else if (verb == "wait" && isNumber) {
            // Runs round(N × 30) frames, e.g. wait 11.5 = 345, stopping early on quit; it returns,
            // so no extra frame follows.
            for (int i = 0; i < Math.Round(number * 30) && !Application.quit; i++) {
                Frame();
            }
            return;
        } else if (verb == "show") {
            Show();
            return;
        } else {
            Console.WriteLine("unknown command or object: " + line);
            return;
        }
        // Each other handled command is followed by exactly one frame, so its effects pass through
        // Update and any scene load.
        Frame();
    }

    static GameObject Find(string name) {
        return GameObject.scene.Find(g => g.name == name);
    }

    static void Show() {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            object value = f.GetValue(script);
            if (value is GameObject g) {
                float scale = g.transform.localScale.x;
                // e.g. "truck: on 0.8"; the scale appears only when it isn't 1.
                Console.WriteLine(f.Name + ": " + (g.activeSelf ? "on" : "off") + (scale != 1 ? " " + scale : ""));
            } else if (value is Text t) {
                Print(f.Name, t);
            } else if (value is Scrollbar bar) {
                Console.WriteLine(f.Name + ": " + (bar.enabled ? "enabled " : "disabled ") + bar.value);
            }
        }
        if (script is CustomController) {
            foreach (Text popup in popups) {
                Print(popup.gameObject.name, popup);
            }
        }
        Console.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.Lines()));
    }

    static void Print(string name, Text text) {
        // e.g. "timeText: '08 : 18' white".
        Console.WriteLine(name + ": '" + text.text + "' " + text.color);
    }
}
