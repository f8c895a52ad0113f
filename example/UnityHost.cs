// Unity's part: builds a scene as the game's scene holds it, and turns a line of input into what Unity would do:
// a button press (METHOD [ARG]), a key down for one frame (key Escape), a hit on the helicopter (hit TAG),
// game time passing (wait SECONDS) or a scene load (scene NAME). Every script then gets one Update.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class UnityHost {
    // what starts hidden in the game's scenes; the rest starts shown
    static readonly string[] hidden = {
        "pausePanel", "levelFailPanel", "levelCompletePanel", "rateUsPanel", "skipPanel", "sirenObj", "rewardedVidText",
        "fire1", "fire2", "fire3", "storePanel", "notEnoughCashPanel", "confirmPanel", "loading",
        "ambulances[1]", "ambulances[2]", "ambLockImg", "buyBtn", "priceTextObj"
    };
    // the buttons that the scripts hide, by the method that they call
    static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
        ["toGamePlay"] = "selectBtn", ["buyCar"] = "buyBtn", ["gotoNextLevel"] = "nextBtn"
    };

    public static void Open(string scene) {
        MonoBehaviour.all.Clear();
        if (scene == "GamePlay") {
            var gpm = Build<GamePlayManager>(4);
            var heliHealth = Build<HeliHealth>(0, gpm.heliCopter);
            heliHealth.gpm = gpm;
        }
        else if (scene == "HeliSelection") {
            Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
            Camera.main.gameObject.AddComponent<AudioSource>();
            Build<HeliSelection>(3);
        }
        else {
            Console.WriteLine("scene " + scene + " is not in this project: it stays empty");
        }
        foreach (var script in MonoBehaviour.all.ToList()) Call(script, "Awake");
        foreach (var script in MonoBehaviour.all.ToList()) Call(script, "Start");
        Frame();
    }

    // the script, and an object for each field of the types that the scene holds, named after the field
    static T Build<T>(int ambulances, GameObject holder = null) where T : MonoBehaviour {
        var script = (holder ?? new GameObject(typeof(T).Name)).AddComponent<T>();
        foreach (var field in typeof(T).GetFields()) {
            if (field.FieldType == typeof(GameObject)) {
                field.SetValue(script, Make(field.Name));
            }
            else if (field.FieldType == typeof(GameObject[])) {
                int count = field.Name == "ambulances" ? ambulances : 3;
                field.SetValue(script, Enumerable.Range(0, count).Select(i => Make(field.Name + "[" + i + "]")).ToArray());
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType) && !typeof(MonoBehaviour).IsAssignableFrom(field.FieldType)) {
                field.SetValue(script, Make(field.Name).AddComponent(field.FieldType));
            }
        }
        return script;
    }

    static GameObject Make(string name) {
        return new GameObject(name, !hidden.Contains(name));
    }

    public static void Run(string line) {
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0]) {
            case "key":
                Input.keyDown = Enum.TryParse(arg, out KeyCode key) ? key : KeyCode.None;
                break;
            case "hit":
                var heliHealth = MonoBehaviour.FindObjectOfType<HeliHealth>();
                if (heliHealth == null) Console.WriteLine("no helicopter in this scene");
                else heliHealth.OnCollisionEnter(new Collision { gameObject = new GameObject(arg) { tag = arg } });
                break;
            case "wait":
                Time.time += float.Parse(arg, CultureInfo.InvariantCulture) * Time.timeScale;
                MonoBehaviour.RunDueInvokes();
                break;
            case "scene":
                SceneManager.LoadScene(arg);
                break;
            default:
                Press(words[0], arg);
                break;
        }
        Frame();
    }

    // a button's OnClick: a public method of the scene's scripts that takes no argument or one
    static void Press(string method, string arg) {
        var target = MonoBehaviour.all.Select(script => (script, method: script.GetType().GetMethod(method)))
            .FirstOrDefault(found => found.method != null && found.method.DeclaringType == found.script.GetType() && found.method.GetParameters().Length <= 1);
        if (target.method == null) {
            Console.WriteLine("no button " + method + " in this scene");
            return;
        }
        var button = buttons.TryGetValue(method, out string field) ? (GameObject)target.script.GetType().GetField(field).GetValue(target.script) : null;
        if (button != null && !button.activeSelf) {
            Console.WriteLine("the button " + button.name + " is hidden");
            return;
        }
        var parameters = target.method.GetParameters();
        try {
            var args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
            target.method.Invoke(target.script, args);
        }
        catch (Exception e) when (e is InvalidCastException || e is FormatException) {
            Console.WriteLine(method + " takes one " + parameters[0].ParameterType.Name);
        }
    }

    static void Frame() {
        foreach (var script in MonoBehaviour.all.ToList()) Call(script, "Update");
        Input.keyDown = KeyCode.None;
        if (SceneManager.loading != null) {
            string scene = SceneManager.loading;
            SceneManager.loading = null;
            Open(scene);
        }
    }

    static void Call(MonoBehaviour script, string method) {
        script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(script, null);
    }
}
