using System.IO;
using JalroNex.Game.Resources;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run of the example's game, played by the commands a player types.</summary>
public abstract class Play
{
    protected readonly StringWriter Log = new StringWriter();
    protected readonly string Prefs = Path.GetTempFileName();
    protected Session Game;

    protected Play() => Game = new Session(Log, Prefs);

    protected static int Scene => Engine.ActiveScene.buildIndex;

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) Game.Execute(command);
    }

    /// <summary>Skips the menu and the intro with Right Ctrl.</summary>
    protected void ToGame() => Do("key RightControl", "key RightControl", "wait 0.1");

    protected static GameObject Find(string name) => Session.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TMP_Text>(name).text;
    protected static int Count(ResourceData resource) => ResourceManager.GetResourcesCount(resource);
}
