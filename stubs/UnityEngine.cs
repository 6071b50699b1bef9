// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts
// and the start (example/) call, doing plain work in memory. Nothing is drawn or heard; the start
// builds the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// At once, unlike Unity's end of frame: the object and its children leave the scene and
        /// their parent.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject gameObject = (GameObject)obj;
            if (gameObject.transform.parent != null) {
                gameObject.transform.parent.children.Remove(gameObject.transform);
            }
            gameObject.Leave();
        }
    }

    public class GameObject : Object {
        /// <summary>
        /// The loaded scene's objects; the start clears it when it loads another.
        /// </summary>
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        bool active = true;

        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value) {
            active = value;
        }
        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }
        /// <summary>
        /// A Transform, such as a UI object's RectTransform, takes the place of the one it has.
        /// </summary>
        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform) {
                components.Remove(transform);
                transform = (Transform)component;
            }
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
        internal void Leave() {
            scene.Remove(this);
            active = false;
            foreach (Transform child in transform.children) {
                child.gameObject.Leave();
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) {
            return children[index];
        }
        public void SetParent(Transform parent) {
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    public class RectTransform : Transform {
    }

    public class Collider : Component {
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>
        /// Pending Invokes, due at a game time; the start runs them after each frame's Updates.
        /// </summary>
        internal static List<(float due, MonoBehaviour script, string method)> invokes = new List<(float, MonoBehaviour, string)>();

        public void Invoke(string methodName, float time) {
            invokes.Add((Time.time + time, this, methodName));
        }
    }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip) {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Animation : Behaviour {
        public void Play() {
        }
    }

    public class AudioClip : Object {
    }

    public class Sprite : Object {
    }

    public class Material : Object {
    }

    public class HideInInspector : Attribute {
    }

    public class SpaceAttribute : Attribute {
        public SpaceAttribute(float height) {
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
        public static float Distance(Vector3 a, Vector3 b) {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }
    }

    /// <summary>
    /// Only the named colours that the scripts use; a colour prints as its name.
    /// </summary>
    public struct Color {
        string name;

        public static Color red { get { return new Color { name = "red" }; } }
        public static Color green { get { return new Color { name = "green" }; } }
        public static Color white { get { return new Color { name = "white" }; } }
        public override string ToString() {
            return name;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input {
        /// <summary>
        /// The key that the start holds down for one frame.
        /// </summary>
        internal static KeyCode key;

        public static bool GetKeyDown(KeyCode code) {
            return key == code;
        }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public static class Application {
        public static int loadedLevel;
        internal static int levelToLoad = -1;
        internal static bool quit;

        public static void LoadLevel(int index) {
            levelToLoad = index;
        }
        public static void OpenURL(string url) {
            Console.WriteLine("open: " + url);
        }
        public static void Quit() {
            quit = true;
        }
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept as KEY=VALUE lines in a plain text file in the working directory.
    /// </summary>
    public static class PlayerPrefs {
        const string path = "prefs.txt";
        static Dictionary<string, int> prefs;

        public static int GetInt(string key) {
            int value;
            Read().TryGetValue(key, out value);
            return value;
        }
        public static void SetInt(string key, int value) {
            Read()[key] = value;
            File.WriteAllLines(path, Lines());
        }
        public static void DeleteAll() {
            prefs = new Dictionary<string, int>();
            File.Delete(path);
        }
        internal static IEnumerable<string> Lines() {
            return Read().Select(p => p.Key + "=" + p.Value);
        }
        /// <summary>
        /// Read from the file once, then kept in memory.
        /// </summary>
        static Dictionary<string, int> Read() {
            if (prefs == null) {
                prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return prefs;
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Scrollbar : Behaviour {
        public float value;
    }
}
