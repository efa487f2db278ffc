/*
 * Drives the menu scene through simulated frames, presses, taps, touches and keys, then checks
 * what the scene reports. Each test gets its own preference file from the base class, so settings
 * saved in a test are read back only after Host.Reset and a second StartGame. Screen rows are read
 * as text lines filtered by their first word, and Top reads a row's vertical position. Songs are
 * WAV tones written to the test folder and found through PHONE_MUSIC or a saved tone entry.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuStartsWithTheStoredSettingsApplied()
    {
        StartGame();
        Assert.Equal(Color.red, Find<Text>("OnText").color);
        Assert.True(Find<BloomAndFlares>("Main Camera").enabled);
        Assert.All(Find<MenuVisualizer>("Main Camera").buttons, b => Assert.False(b.activeSelf));
        Assert.False(Find<Text>("Loading").enabled);
    }

    [Fact]
    public void LengthToRGBGivesTheSpectrumBands()
    {
        // Both visualizers must map the same heights to the same colours: 0 gives magenta, and 0.8
        // and 1.5 both give red, so heights past 0.8 stay red.
        float[] heights = { 0, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.8f, 1.5f };
        string[] colours = { "RGB(1.00, 0.00, 1.00)", "RGB(0.00, 0.40, 1.00)", "RGB(0.00, 1.00, 0.50)", "RGB(0.43, 1.00, 0.00)",
            "RGB(1.00, 1.00, 0.00)", "RGB(1.00, 0.38, 0.00)", "RGB(1.00, 0.00, 0.00)", "RGB(1.00, 0.00, 0.00)" };
        foreach (System.Type type in new[] { typeof(MenuVisualizer), typeof(AudioVisualizer) })
        {
            MethodInfo lengthToRGB = type.GetMethod("LengthToRGB", BindingFlags.NonPublic | BindingFlags.Instance);
            // LengthToRGB is private, so it is reached by reflection on a bare instance that is
            // not placed in any scene.
            object visualizer = System.Activator.CreateInstance(type);
            Assert.Equal(colours, heights.Select(h => lengthToRGB.Invoke(visualizer, new object[] { h, 1f }).ToString()));
        }
    }

    [Fact]
    public void MenuScreensSwitch()
    {
        StartGame();
        Host.Press("MenuVisualizer", "SettingsMenu");
        Host.Frames(1);
        Assert.Equal(new[] { "Canvas Settings" }, Screen("Canvas"));
        Assert.Empty(Screen("Button"));
        Host.Press("MenuVisualizer", "BackToMenu");
        Host.Frames(1);
        Assert.Equal(new[] { "Canvas Menu" }, Screen("Canvas"));
        Assert.NotEmpty(Screen("Button"));
        Host.Press("MenuVisualizer", "progressMenu");
        Host.Frames(1);
        Assert.Equal(new[] { "Canvas Progress" }, Screen("Canvas"));
        Assert.Equal(new[] { "Ball", "Diamond" }, Screen("Button").Select(l => l.Split('"')[1]));
        Host.Press("MenuVisualizer", "BackToMenu");
        Host.Press("MenuVisualizer", "CreditsMenu");
        Host.Frames(1);
        Assert.Equal(new[] { "Canvas Credits" }, Screen("Canvas"));
    }

    [Fact]
    public void CreditsLinksOpenTheirAddresses()
    {
        StartGame();
        Host.Press("MenuVisualizer", "openpsilURL");
        Host.Press("MenuVisualizer", "MusicURL");
        Host.Press("MenuVisualizer", "CreatorURL");
        Assert.Equal(new[] { "https://partner.example/en/", "http://www.youtube.com/watch?v=UQ4-X-YOi9s/", "http://composer.example/" }, Host.urls);
    }

    [Fact]
    public void ChosenSongsToneLiftsItsBar()
    {
        StartGame();
        // The tone is 10 × 8000 / 2048 ≈ 39.06 Hz, and the asserts expect it to make the bar at
        // index 10 the tallest.
        string song = Tone("a tone.wav", 2, 8000, 10 * 8000 / 2048.0);
        Save.UpdateValues("tone", "file://" + song.Replace(" ", "%20"), "2000", "1");
        Find<playSongWhenChosen>("Main Camera").changeSong();
        Host.Frames(40);
        float[] heights = BottomHeights();
        Assert.Equal(10, System.Array.IndexOf(heights, heights.Max()));
        Assert.True(heights[10] > 10 * heights[5]);
    }

    [Fact]
    public void BrowserListsPhoneSongsFiltersThemAndPlaysTheTappedOne()
    {
        // The tones last 42, 50, 10 and 660 seconds, and only the first two are expected in the
        // list, shown without the .wav ending.
        Tone("music/a song.wav", 42, 1000, 100);
        Tone("music/b.wav", 50, 1000, 100);
        Tone("music/short.wav", 10, 1000, 100);
        Tone("music/long.wav", 660, 1000, 100);
        System.Environment.SetEnvironmentVariable("PHONE_MUSIC", folder + "/music");
        StartGame();
        Assert.Equal(new[] { "Your songs:", "   a song", "   b", "Default songs:", "   Breathing Oxygen and Gasoline" },
            Screen("Label").Concat(Screen("Button")).OrderBy(Top).Select(l => l.Split('"')[1]));
        // Before any tap, the built-in song's button is last in the list and carries the red
        // highlight.
        Assert.EndsWith("RGB(1.00, 0.00, 0.00)", Screen("Button").Last());

        Host.Type("SONG");
        Host.Frames(1);
        Assert.Equal(new[] { "   a song" }, Screen("Button").Select(l => l.Split('"')[1]));

        // The tap lands on the only remaining button. That song becomes choice 0, its clip is
        // named after the file, and the highlight moves to it.
        Host.Tap(330, 240);
        Host.Frames(3);
        Assert.Equal(0, Save.getSongChoice());
        Assert.Equal("a song", Find<AudioSource>("Main Camera").clip.name);
        Assert.EndsWith("RGB(1.00, 0.00, 0.00)", Screen("Button").First());

        Host.Touch(TouchPhase.Began, 400, 300);
        Host.Frames(1);
        Host.Touch(TouchPhase.Moved, 400, 310);
        Host.Frames(1);
        // The 10-pixel drag is expected to leave the first button's top at 185, written as 215 -
        // 30.
        Assert.Equal(215 - 30, Top(Screen("Button").First()));
    }

    [Fact]
    public void TouchScrollingReachesTheBuiltInSongBelowALongList()
    {
        // Sixty 42-second tones make a long list, and at 100 samples a second each file holds
        // 4,200 samples.
        for (int i = 0; i < 60; i++) Tone("music/" + i + ".wav", 42, 100, 10);
        System.Environment.SetEnvironmentVariable("PHONE_MUSIC", folder + "/music");
        StartGame();
        Host.Touch(TouchPhase.Began, 400, 300);
        Host.Frames(1);
        Host.Touch(TouchPhase.Moved, 400, 2000);
        Host.Frames(1);
        // Dragging 1700 pixels down must bring the last button, the built-in song, to a top
        // between 150 and 400.
        Assert.InRange(Top(Screen("Button").Last()), 150, 400);
    }

    /// <summary>
    /// Reads the second number after the first '(' of a described row, so "(330, 215, ...)" gives
    /// 215.
    /// </summary>
    static float Top(string line) => float.Parse(line.Split('(')[1].Split(", ")[1]);

    [Fact]
    public void SettingsSavedByPrefsSaveComeBackInANewGame()
    {
        StartGame();
        MenuVisualizer menu = Find<MenuVisualizer>("Main Camera");
        menu.LowSettings();
        menu.changeControls();
        menu.onSliderChange(0.5f);
        menu.DifficultyChange(1);
        menu.changeJoystickPosition(2);
        menu.prefsSave();
        Host.Reset();
        StartGame();
        // The seven values read back from the fresh preferences must match what prefsSave stored.
        Assert.Equal(new[] { 1, 2, 1, 0.5f, 5, 0, 0 }, Save.getSettings());
        Assert.Equal(0.5f, Find<Slider>("Slider").value);
        Assert.Equal(Color.red, Find<Text>("OffText").color);
    }

    [Fact]
    public void QuitDialogOpensOnEscapeAndQuitGameSavesTheSettings()
    {
        StartGame();
        Host.KeyDown(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Find<Canvas>("Quit").enabled);
        Host.Press("MenuVisualizer", "dontQuit");
        Assert.False(Find<Canvas>("Quit").enabled);
        Host.Press("MenuVisualizer", "LowSettings");
        Host.Press("MenuVisualizer", "QuitGame");
        Assert.True(Host.quit);
        Host.Reset();
        StartGame();
        // QuitGame alone must store the settings. Index 5 is left at 0 after LowSettings, as in
        // the prefsSave test, and must survive the reset.
        Assert.Equal(0, Save.getSettings()[5]);
    }

    [Fact]
    public void NextLevelStartsARoundFromTheMenu()
    {
        StartGame();
        Assert.Equal(40, GameObject.FindGameObjectsWithTag("cube").Length);
        Assert.Contains(Screen("Label"), l => l.Contains("Your songs:"));
        Time.timeScale = 0;
        Host.Press("MenuVisualizer", "NextLevel");
        Host.Frames(3);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(-1, Save.getSettings()[6]);
        // The menu's 40 cubes give way to a round with 20 cubes of each row tag, a player and no
        // Menu object.
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("cube1").Length);
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("cube2").Length);
        Assert.NotNull(GameObject.FindWithTag("Player"));
        Assert.Null(GameObject.Find("Menu"));
    }

    [Fact]
    public void ProgressChoiceIsPreviewedSavedAndUsedByTheRound()
    {
        StartGame();
        Host.Press("MenuVisualizer", "progressMenu");
        Host.Press("ProgressVisualiser", "changeCategory", "edges");
        Host.Frames(1);
        // The tap picks the Slab edge, which is highlighted red and spawned as a preview clone.
        // The round then reads its 0.5 height offset.
        Host.Tap(420, 270);
        Host.Frames(2);
        Assert.EndsWith("RGB(1.00, 0.00, 0.00)", Screen("Button \"Slab\"")[0]);
        Assert.NotNull(GameObject.Find("Slab(Clone)"));
        Host.Press("MenuVisualizer", "BackToMenu");
        Host.Press("MenuVisualizer", "NextLevel");
        Host.Frames(2);
        Assert.Equal(0.5f, Find<EdgeMovingScript>("1/20/0").heightOffset);
    }
}
