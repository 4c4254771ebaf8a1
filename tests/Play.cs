using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh launch of the example for each test: the game's inputs are the example's input lines,
/// and what it writes is kept in Output.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected Play()
    {
        Console.SetOut(Output);
        // A new process starts with GameHandler's statics at their initial values.
        foreach (FieldInfo f in typeof(GameHandler).GetFields(BindingFlags.Public | BindingFlags.Static))
            f.SetValue(null, 0);
        typeof(GameHandler).TypeInitializer.Invoke(null, null);
        Host.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Do(line);
    }

    /// <summary>Menu choices, then Continue through the loading panel into the scene.</summary>
    protected static void Open(params string[] clicks)
    {
        foreach (string button in clicks) Do("click " + button);
        Do("click Continue", "click Continue", "click Continue", "wait 0.5");
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<Text>(name).text;

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static int Value(string target) => Get<CardValue>(target).value;

    /// <summary>The targets of the round, from left to right in the given order of values.</summary>
    protected static void Lay(params string[] targets)
    {
        for (int i = 0; i < targets.Length; i++)
            Do($"track {targets[i]} {2 * i - targets.Length} 0 10");
    }

    /// <summary>The round's operation laid right: N, the operator card, S, then the result.</summary>
    protected static string[] Operation()
    {
        string[] numbers = Targets(4).Where(t => Value(t) >= 0).ToArray();
        return new[] { numbers[0], Targets(4).Single(t => Value(t) < 0), numbers[1], numbers[2] };
    }

    protected static string[] Targets(int n) => Enumerable.Range(1, n).Select(i => "ImageTarget_" + i).ToArray();
}
