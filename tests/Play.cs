// Drives the host, the stand-in for the Unity player, as a player would: typed commands in, the
// screen out. The engine stand-in is one static world, so the tests run one at a time.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A fresh install: no saved progress, the splash over, the main page showing. The dice
    /// are dealt from a fixed seed, so every run of a test sees the same deals.</summary>
    public static string FromMainPage()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(20261213);
        Game.Boot();
        return Do("wait 4.2");
    }

    /// <summary>Runs the commands in order and returns the screen after the last.</summary>
    public static string Do(params string[] commands) => commands.Aggregate(string.Empty, (_, c) => Game.Run(c));

    /// <summary>The line of the screen that shows the named object, or null.</summary>
    public static string Line(string screen, string name) =>
        screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + " ") || l.StartsWith(name + ":"));

    public static T Script<T>(string objectName) where T : class => GameObject.Find(objectName).GetComponent<T>();
}
