// Stand-in for the Unity engine: no engine, renderer or device here. It holds the members that the scripts call,
// plus what the start (example/) needs to play Unity's part, and prints what a player would see, one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Component {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component {
        // the scripts of the open scene; the start empties it when it opens another
        public static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly List<(float at, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();

        public void Invoke(string methodName, float time) {
            invokes.Add((Time.time + time, this, methodName));
        }

        // runs, in order, what Invoke scheduled for the scripts still in the scene, once game time reaches it
        public static void RunDueInvokes() {
            invokes.RemoveAll(call => !all.Contains(call.target));
            foreach (var call in invokes.Where(call => call.at <= Time.time).OrderBy(call => call.at).ToList()) {
                invokes.Remove(call);
                call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(call.target, null);
            }
        }

        public static T FindObjectOfType<T>() where T : MonoBehaviour {
            return all.OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name, bool active = true) {
            this.name = name;
            activeSelf = active;
        }

        public void SetActive(bool value) {
            if (value != activeSelf) Console.WriteLine((value ? "shown: " : "hidden: ") + name);
            activeSelf = value;
        }

        public Component AddComponent(Type componentType) {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script) MonoBehaviour.all.Add(script);
            return component;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Camera : Component {
        public static Camera main;
    }

    public class AudioClip { }

    public class AudioListener : Component { }

    public class AudioSource : Component {
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Collision {
        public GameObject gameObject;
    }

    public enum KeyCode { None, Escape }

    public static class Input {
        // the key that is down in this frame; the start sets it for one frame
        public static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key) {
            return key == keyDown;
        }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float time;
    }

    // kept in a file beside the program, so cash and unlocks stay between runs
    public static class PlayerPrefs {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, int> prefs = File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) {
            return prefs.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            prefs[key] = value;
        }

        public static void DeleteAll() {
            prefs.Clear();
        }

        public static void Save() {
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Application {
        public static void OpenURL(string url) {
            Console.WriteLine("open URL: " + url);
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        string value;

        public string text {
            get { return value; }
            set {
                if (value != this.value) Console.WriteLine(gameObject.name + ": " + value);
                this.value = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // the scene to open when this frame ends, as Unity does; the start opens it
        public static string loading;

        public static void LoadScene(string sceneName) {
            Console.WriteLine("load scene: " + sceneName);
            loading = sceneName;
        }
    }
}
