/*
 * Resets the shared static state before each test and captures console output; tests run one at a
 * time since scene, constants and prefs are static.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty PlayerPrefs and GameConstants' start values, and reads what the stand-ins print.
public abstract class SceneTest : IDisposable {
    static readonly FieldInfo[] constants = typeof(GameConstants).GetFields();
    /// <summary>
    /// Taken when the class loads, before any test changes the constants.
    /// </summary>
    static readonly object[] startValues = Array.ConvertAll(constants, field => field.GetValue(null));
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected SceneTest() {
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < constants.Length; i++) constants[i].SetValue(null, startValues[i]);
        // Pause and rate-us leave time stopped, and the host's wait scales by it.
        Time.timeScale = 1;
        Console.SetOut(output);
    }

    public void Dispose() {
        Console.SetOut(console);
    }

    // what was printed since the last call
    protected string Printed() {
        string printed = output.ToString();
        // Clearing makes each call return only new output.
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static void Run(params string[] lines) {
        foreach (string line in lines) UnityHost.Run(line);
    }

    protected static T Script<T>() where T : MonoBehaviour {
        return MonoBehaviour.FindObjectOfType<T>();
    }
}
