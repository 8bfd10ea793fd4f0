// Drives the example's scenes through the engine stand-in with console commands, as a person would,
// each test with a PlayerPrefs file of its own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    /// <summary>
    /// A fresh file per session keeps one test's saved settings from leaking into another; Dispose
    /// removes it.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "handtools-" + Guid.NewGuid() + ".json");
    public string Screen { get; private set; }

    public Session() => Scenes.Boot(prefs);

    public string Do(params string[] commands)
    {
        foreach (string command in commands)
            Screen = Driver.Run(command);
        // With no commands this returns the previous screen, null before the first.
        return Screen;
    }

    public string Press(string key, int times = 1)
    {
        for (int i = 0; i < times; i++)
            Do("press " + key);
        return Screen;
    }

    /// <summary>Ends the program as the end of input does and starts it again on the same PlayerPrefs file.</summary>
    public void Restart()
    {
        Engine.End();
        Scenes.Boot(prefs);
    }

    /// <summary>From the main menu: these commands in the configuration, then back to the main menu.</summary>
    public string Configure(params string[] commands) =>
        Do(new[] { "click configuration" }.Concat(commands).Concat(new[] { "press Esc", "click main-menu" }).ToArray());

    /// <summary>From the main menu: campaign start (tab 7 field, value), then Adventure, loading it.</summary>
    public string Begin(int calendar, params (int field, string value)[] start)
    {
        Do("click configuration", "click start", "select calendar " + calendar);
        foreach (var (field, value) in start)
            Do($"type {field} {value}");
        return Do("press Esc", "click main-menu", "click adventure", "click yes");
    }

    /// <summary>
    /// Single throws unless exactly one active object has this name, so inactive copies are ignored
    /// but two visible ones fail the test.
    /// </summary>
    GameObject Shown(string name) => Engine.Objects.Single(o => o.name == name && o.activeInHierarchy);

    public string Text(string name) => Shown(name).GetComponent<Text>().text;

    public InputField Field(string name) => Shown(name).GetComponent<InputField>();

    /// <summary>
    /// Searches components of every object, active or not, and throws unless exactly one is of type
    /// T.
    /// </summary>
    public T Script<T>() => Engine.Objects.SelectMany(o => o.components).OfType<T>().Single();

    public bool IsShown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);

    public void Dispose() => File.Delete(prefs);
}
