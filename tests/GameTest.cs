using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh run of the game on the stand-in engine, with its own saved preferences,
/// started through the example's scenes.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string noMusic = Directory.CreateTempSubdirectory().FullName;
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(folder, "prefs"));
        Environment.SetEnvironmentVariable("PHONE_MUSIC", noMusic);
        Host.Reset();
    }

    public void Dispose() => Directory.Delete(folder, true);

    protected static void StartGame()
    {
        Scenes.Start();
        Host.Frames(3);
    }

    /// <summary>Starts a round from the menu, with the given song stored as FileBrowser stores a phone song.</summary>
    protected static void StartRound(string song = null, string length = "2000")
    {
        StartGame();
        if (song != null) Save.UpdateValues("tone", "file://" + song.Replace(" ", "%20"), length, "1");
        Host.Press("MenuVisualizer", "NextLevel");
        Host.Frames(5);
    }

    protected static SaveScript Save => GameObject.Find("Savepoint").GetComponent<SaveScript>();
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>The heights of the bottom row, named "1/20/0" to "20/20/0" in the menu and in the round.</summary>
    protected static float[] BottomHeights() => Enumerable.Range(1, 20).Select(i => GameObject.Find(i + "/20/0").transform.localScale.y).ToArray();
    protected static string[] Screen(string kind) => Host.Describe().Split('\n').Where(l => l.StartsWith(kind)).ToArray();

    /// <summary>Writes a mono 16-bit WAV sine tone.</summary>
    protected string Tone(string name, float seconds, int rate, double hertz, double amplitude = 0.5)
    {
        string path = Path.Combine(folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        int count = (int)(seconds * rate);
        using BinaryWriter w = new BinaryWriter(File.Create(path));
        w.Write("RIFF".ToCharArray()); w.Write(36 + count * 2); w.Write("WAVEfmt ".ToCharArray());
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
        w.Write("data".ToCharArray()); w.Write(count * 2);
        for (int i = 0; i < count; i++) w.Write((short)(amplitude * 32767 * Math.Sin(2 * Math.PI * hertz * i / rate)));
        return path;
    }
}
