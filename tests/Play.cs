using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the host does, in a fresh working directory, and keeps what it prints.</summary>
static class Play
{
    public static readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    static Play()
    {
        Directory.CreateDirectory(Dir);
        Directory.SetCurrentDirectory(Dir);
    }

    /// <summary>Boots the host at a scene with the given settings; PlayerPrefs are cleared unless kept.</summary>
    public static string Boot(string scene, bool keepPrefs = false, string locale = null, string ggtype = null)
    {
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        Environment.SetEnvironmentVariable("LOCALE_AREA", locale);
        Environment.SetEnvironmentVariable("GGTYPE", ggtype);
        return Output(() => Host.Boot(scene));
    }

    public static string Run(params string[] commands) => Output(() => Array.ForEach(commands, Host.Run));

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static int Count(string output, string text) => output.Split('\n').Count(l => l.Contains(text));

    public static GameObject Find(string name) => GameObject.Find(name);

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
