/*
 * Test helpers that reset saved values, the DataManager singleton, tweens, and the ad and sign-in
 * settings, then start a scene through Host and feed it command strings. Fresh must run first in
 * each test; Run, Log and the lookups then act on whatever scene Host has loaded. Because all of
 * this is shared static state, the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using FyberPlugin;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the host on fresh saved values, and plays commands as a user would.</summary>
public static class Play
{
    public static readonly string[] ToDoubleTapCell = { "wait 4", "left", "wait 3", "down", "wait 2", "right", "wait 3", "down", "wait 3" };
    public static readonly string[] ToMailbox = { "left", "wait 2", "down", "wait 3", "right", "wait 2", "down", "wait 4" };

    public static void Fresh(string scene, Action<DataManager> setup = null)
    {
        DOTween.Clear();
        PlayerPrefs.path = null;
        PlayerPrefs.DeleteAll();
        // Nulls DataManager's private static instance field by reflection, so the next line does
        // not get the previous test's object.
        typeof(DataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        DataManager.Instance.isRandomStyle = 0;
        // Default ad behaviour: a video is available, the request raises no error, and playback
        // finishes with the finished message.
        FyberStandIn.adAvailable = true;
        FyberStandIn.requestError = null;
        FyberStandIn.finishMessage = "CLOSE_FINISHED";
        Social.localUser.authenticated = false;
        // Runs after every default above and before the scene starts, so a test can override any
        // of them, such as the ad settings.
        setup?.Invoke(DataManager.Instance);
        Host.Start(scene);
    }

    public static void Run(params string[] commands)
    {
        // The command text is the failure message, so a rejected command names itself.
        foreach (string command in commands) Assert.True(Host.Do(command), command);
    }

    /// <summary>What the commands print to the log.</summary>
    public static string Log(params string[] commands) => Log(() => Run(commands));

    public static string Log(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the real console even when play throws, so later output is not
        // captured.
        try { play(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public static (int row, int col) Slot(Component thing)
    {
        UnityEngine.Object.FindObjectsOfType<MazeController>()[0].getPointOnBoard(thing.transform.position, out int row, out int col);
        return (row, col);
    }

    public static (int, int) Pigeon => Slot(GameObject.Find("Actor").transform);

    /// <summary>
    /// Sorted by row, then column, so that results can be compared with fixed lists.
    /// </summary>
    public static (int, int)[] Hazard<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Select(Slot).OrderBy(s => s).ToArray();

    /// <summary>
    /// Throws on an empty result because it indexes [0]; Find returns null instead, which lets
    /// tests check that an object is absent.
    /// </summary>
    public static T One<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>()[0];

    public static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
}
