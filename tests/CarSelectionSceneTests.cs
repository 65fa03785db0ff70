using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CarSelectionSceneTests
{
    /// <summary>Starts from empty prefs plus the given ones, builds the scene as the host does and runs a frame a line.</summary>
    static string run(string prefs, params string[] frames)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        foreach (string pref in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            PlayerPrefs.SetString(pref.Split('=')[0], pref.Split('=')[1]);
        Program.BuildScene();
        foreach (string frame in frames)
            Program.Frame(frame);
        return output.ToString();
    }

    static bool active(string name) => GameObject.Find(name) != null;

    [Fact]
    public void OpeningTheSceneShowsTheFirstCarAndTheSavedCash()
    {
        string output = run("cash=1234 car1=0", "");

        Assert.Contains("MoPubAds hideBanner", output);
        Assert.Contains("MoPubAds showAd", output);
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.True(active("bus1"));
        Assert.False(active("bus2") || active("bus3"));
        Assert.Contains("Label \"1234\" (645, 72, 220, 220)", output);
    }
}
