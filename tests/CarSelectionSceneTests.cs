/*
 * Drives the car selection scene through the host's Program one frame at a time and checks the
 * lines the stub engine prints and the PlayerPrefs it leaves. Each test starts with run or start,
 * which swap Console output for a fresh writer and wipe the in-memory prefs before seeding them.
 * Program.BuildScene or BuildDialog then builds the objects, and Program.Frame takes one frame
 * string each: a click, a key, a wait or nothing.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The helpers and the engine stubs keep static state (scene, printed output, prefs, input, the
/// object list), which is why the assembly turns off parallel test runs.
/// </summary>
public class CarSelectionSceneTests
{
    /// <summary>
    /// Click points are design coordinates; with the stub screen at 800x480 they match GUI points
    /// one to one.
    /// </summary>
    const string Next = "click 740 290", Prev = "click 260 290", Back = "click 300 420", Play = "click 650 420";
    /// <summary>
    /// Yes and No land on the dialog buttons placed at x 240 and 430, y 270, and Ok on the one at x
    /// 335.
    /// </summary>
    const string Yes = "click 300 300", No = "click 500 300", Ok = "click 400 300";

    static CarSelectionSceneScript scene;
    static StringWriter printed;

    /// <summary>Starts from empty prefs plus the given ones, builds the scene as the host does and runs a frame a line.</summary>
    static string run(string prefs, params string[] frames)
    {
        start(prefs);
        scene = Program.BuildScene();
        foreach (string frame in frames)
            Program.Frame(frame);
        return printed.ToString();
    }

    static void start(string prefs)
    {
        // A new writer per test keeps earlier tests' lines out of printed.
        Console.SetOut(printed = new StringWriter());
        PlayerPrefs.DeleteAll();
        // Each space-separated key=value pair is stored as a string; the stub's GetInt parses it
        // back, so cash=1234 reads as 1234.
        foreach (string pref in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            PlayerPrefs.SetString(pref.Split('=')[0], pref.Split('=')[1]);
    }

    /// <summary>
    /// Find skips inactive objects, so this tells whether that car is the one on show.
    /// </summary>
    static bool active(string name) => GameObject.Find(name) != null;

    /// <summary>What the last frame printed.</summary>
    static string lastFrame() => printed.ToString().Substring(printed.ToString().LastIndexOf("-- "));

    [Fact]
    public void OpeningTheSceneShowsTheFirstCarAndTheSavedCash()
    {
        string output = run("cash=1234 car1=0", "");

        Assert.Contains("MoPubAds hideBanner", output);
        Assert.Contains("MoPubAds showAd", output);
        // The car1=0 seed is overwritten: opening the scene marks the first car as owned.
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.True(active("bus1"));
        Assert.False(active("bus2") || active("bus3"));
        Assert.Contains("Label \"1234\" (645, 72, 220, 220)", output);
    }

    [Fact]
    public void NextAndPrevSwitchTheShownCar()
    {
        run("", Next, "");
        Assert.True(active("bus2"));
        Assert.False(active("bus1") || active("bus3"));
        Assert.Contains("Label \" 31000\"", lastFrame());

        Program.Frame(Prev);
        Assert.True(active("bus1"));
        Assert.False(active("bus2"));
    }

    [Fact]
    public void BrowsingHidesNextOnTheLastCarAndPrevOnTheFirstAndLocksUnownedCars()
    {
        run("car2=1", "");
        // Button lines print the skin's background name, so a missing name means that button was
        // not drawn in the frame.
        Assert.DoesNotContain("skin_button_prev", lastFrame());

        run("car2=1", Next, "");
        Assert.DoesNotContain("texture_lock", lastFrame());

        run("car2=1", Next, Next, "");
        Assert.DoesNotContain("skin_button_next", lastFrame());
        Assert.Contains("DrawTexture texture_lock", lastFrame());
    }

    [Fact]
    public void TheBarsGrowFromZeroToFullLengthInOneSecond()
    {
        string output = run("", "");
        // The steering bar is 0 wide on the first frame, 120 after one second and still 120 after
        // five, so the bars stop at full length instead of growing past it.
        Assert.Contains("DrawTexture bar_steering (84, 393, 0, 20)", output);

        output = run("", "wait 1");
        Assert.Contains("DrawTexture bar_steering (84, 393, 120, 20)", output);
        Assert.Contains("DrawTexture bar_engine (84, 339, 78, 11)", output);

        output = run("", "wait 5");
        Assert.Contains("DrawTexture bar_steering (84, 393, 120, 20)", output);
    }

    [Fact]
    public void PlayingAnOwnedCarSavesItsStatsAndLoadsTheSavedLevel()
    {
        string output = run("car2=1 level=5", Next, Play);

        Assert.Contains("LoadLevel 5", output);
        Assert.Equal("bus2", PlayerPrefs.GetString("selected_car"));
        Assert.Equal(1, PlayerPrefs.GetInt("trailer"));
        Assert.Equal(23, PlayerPrefs.GetInt("steer"));
        Assert.Equal(33, PlayerPrefs.GetInt("engine"));
        Assert.Equal(500, PlayerPrefs.GetInt("carscore"));
        // The default of -1 tells a saved 0 apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("fourwheeldrive", -1));
    }

    [Fact]
    public void UnlockingACarWithEnoughCashBuysItAndNoClosesTheDialog()
    {
        string output = run("cash=75000 coins=1500", Next, Next, Play, "");
        Assert.DoesNotContain("LoadLevel", output);
        // The stub appends disabled while GUI.enabled is false, so Play is drawn greyed out while
        // the unlock dialog is up.
        Assert.Contains("Button skin_button_play (620, 390, 150, 60) disabled", lastFrame());
        Assert.Contains("DrawTexture Dialog_UnlockCar", lastFrame());

        run("cash=75000 coins=1500", Next, Next, Play, Yes, "");
        Assert.Equal(1, PlayerPrefs.GetInt("car3"));
        // 75000 cash and 1500 coins less car3's price of 70000 and 1200 leave 5000 and 300, the
        // same price checkCarUnlock saves below.
        Assert.Equal(5000, PlayerPrefs.GetInt("cash"));
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));
        Assert.DoesNotContain("Dialog_UnlockCar", lastFrame());
        Assert.DoesNotContain("disabled", lastFrame());

        run("", Next, Play, No, "");
        Assert.DoesNotContain("Dialog_UnlockCar", lastFrame());
        Assert.DoesNotContain("disabled", lastFrame());
        Assert.Equal(0, PlayerPrefs.GetInt("car2"));
    }

    [Fact]
    public void UnlockingWithTooLittleCashShowsNotEnoughCashAndTotalsStayAtZeroOrMore()
    {
        run("cash=30000", Next, Play, Yes, "");
        Assert.Contains("DrawTexture Dialog_NotEnoughCash", lastFrame());
        Assert.Equal(0, PlayerPrefs.GetInt("car2"));

        Program.Frame(Ok);
        Program.Frame("");
        Assert.DoesNotContain("Dialog_NotEnoughCash", lastFrame());
        Assert.DoesNotContain("disabled", lastFrame());

        run("cash=70000 coins=100", Next, Next, Play, Yes);
        Assert.Equal(1, PlayerPrefs.GetInt("car3"));
        // 100 coins against a 1200-coin price would give -1100; the saved total stops at 0 and the
        // car is still bought.
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void BackAndEscapeLoadTheMainMenu()
    {
        Assert.Contains("LoadLevel 1", run("", Back));
        Assert.Contains("LoadLevel 1", run("", "key Escape"));
    }

    [Fact]
    public void TheUpgradeChoicePutsTheNewTextureOnTheSelectedCar()
    {
        string output = run("selected_car=bus1 level=4", "click 350 150");
        Assert.Contains("LoadLevel 4", output);
        // The new texture must sit on the MeshRenderer of the first child of the first car.
        Assert.Same(scene.newTexture, scene.cars[0].transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Equal("newTexture", PlayerPrefs.GetString("selectedTexture"));

        // A saved car that isn't the one shown: the choice is still saved and the level loaded.
        Assert.Contains("LoadLevel 4", run("selected_car=bus2 level=4", "click 350 150"));
        Assert.Equal("newTexture", PlayerPrefs.GetString("selectedTexture"));

        Assert.Contains("LoadLevel 4", run("level=4", "click 430 150"));
    }

    [Fact]
    public void CheckCarUnlockNamesTheDearestLockedCarThatTheMoneyBuys()
    {
        run("", "");
        Assert.Equal("bus3", CarSelectionSceneScript.checkCarUnlock(75000, 1500));
        Assert.Equal("bus3", PlayerPrefs.GetString("checkCarUnlock_Name"));
        Assert.Equal(70000, PlayerPrefs.GetInt("checkCarUnlock_Cash"));
        Assert.Equal(1200, PlayerPrefs.GetInt("checkCarUnlock_Coins"));
        Assert.Equal(1000, PlayerPrefs.GetInt("checkCarUnlock_carscore"));
    }

    [Fact]
    public void CheckCarUnlockSkipsOwnedCarsAndClearsThePrefsOnAMiss()
    {
        run("car3=1", "");
        Assert.Equal("bus2", CarSelectionSceneScript.checkCarUnlock(75000, 1500));

        Assert.Equal("", CarSelectionSceneScript.checkCarUnlock(1000, 0));
        Assert.Equal("", PlayerPrefs.GetString("checkCarUnlock_Name"));
        Assert.Equal(0, PlayerPrefs.GetInt("checkCarUnlock_Cash"));
        // The stub's GetString gives an empty string only for a missing key, since a stored 0
        // would read back as "0", so a miss removes this key rather than zeroing it.
        Assert.Equal("", PlayerPrefs.GetString("checkCarUnlock_Coins"));
    }

    [Theory]
    [InlineData("exit", "Exit")]
    [InlineData("restart", "Restart")]
    public void TheConfirmationDialogsRaiseYesAndNo(string which, string name)
    {
        start("");
        Program.BuildDialog(which);
        Program.Frame("");
        // A 400x240 dialog on the 800x480 screen is centered at x 400-200=200, y 240-120=120.
        Assert.Contains($"DrawTexture Dialog_{name} (200, 120, 400, 240)", lastFrame());
        // No Yes or No line is printed before a click.
        Assert.DoesNotContain(":", lastFrame());

        Program.Frame(Yes);
        Assert.Contains($"{name}: Yes", lastFrame());
        Assert.DoesNotContain($"{name}: No", lastFrame());
        Program.Frame(No);
        Assert.Contains($"{name}: No", lastFrame());
        Assert.DoesNotContain($"{name}: Yes", lastFrame());
    }
}
