using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game with no saved values and plays it with the program's typed commands.
/// </summary>
public static class Game
{
    private static StringWriter output;

    /// <summary>
    /// Registers the example's assets and scenes and loads scene; by default the intro was seen.
    /// </summary>
    public static void Start(int scene, bool introSeen = true)
    {
        Host.Reset();
        Scenes.Register();
        if (introSeen)
        {
            PlayerPrefs.SetInt("openVideo", 1);
        }
        Console.SetOut(output = new StringWriter());
        Host.Load(scene);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>How many printed lines hold text.</summary>
    public static int Said(string text) => output.ToString().Split('\n').Count(l => l.Contains(text));
    public static int Scene => SceneManager.GetActiveScene().buildIndex;
    public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static Vector3 Player => Find("Player").transform.position;
}
