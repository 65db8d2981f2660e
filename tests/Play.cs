// Starts the game as `dotnet run --project example` does and plays typed commands through the Host.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public readonly Host Host;
    public readonly StringWriter Output = new StringWriter();

    // A fresh save folder each time; `start` presses a key on the loading screen and waits for play.
    public Play(bool random = false, bool start = true, bool keepSaves = false)
    {
        string folder = Path.Combine(Path.GetTempPath(), "SpaceFamilyTests" + System.Environment.ProcessId);
        if (!keepSaves && Directory.Exists(folder)) Directory.Delete(folder, true);
        Application.persistentDataPath = folder;
        Host = new Host(random);
        if (start) Do("press Action", "wait 5");
    }

    // Runs the commands and returns what the screen shows after them.
    public string Do(params string[] commands)
    {
        foreach (var c in commands) Host.Execute(c, Output);
        return Host.Screen();
    }

    public static T Find<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();
}
