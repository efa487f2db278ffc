using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void ChosenSongsToneLiftsItsBar()
    {
        StartGame();
        string song = Tone("a tone.wav", 2, 8000, 10 * 8000 / 2048.0);
        Save.UpdateValues("tone", "file://" + song.Replace(" ", "%20"), "2000", "1");
        Find<playSongWhenChosen>("Main Camera").changeSong();
        Host.Frames(40);
        float[] heights = Enumerable.Range(1, 20).Select(i => GameObject.Find(i + "/20/0").transform.localScale.y).ToArray();
        Assert.Equal(10, System.Array.IndexOf(heights, heights.Max()));
        Assert.True(heights[10] > 10 * heights[5]);
    }

    [Fact]
    public void BrowserListsPhoneSongsFiltersThemAndPlaysTheTappedOne()
    {
        Tone("music/a song.wav", 42, 1000, 100);
        Tone("music/b.wav", 50, 1000, 100);
        Tone("music/short.wav", 10, 1000, 100);
        Tone("music/long.wav", 660, 1000, 100);
        System.Environment.SetEnvironmentVariable("PHONE_MUSIC", folder + "/music");
        StartGame();
        Assert.Equal(new[] { "Your songs:", "   a song", "   b", "Default songs:", "   Breathing Oxygen and Gasoline" },
            Screen("Label").Concat(Screen("Button")).OrderBy(Top).Select(l => l.Split('"')[1]));
        Assert.EndsWith("RGB(1.00, 0.00, 0.00)", Screen("Button").Last());

        Host.Type("SONG");
        Host.Frames(1);
        Assert.Equal(new[] { "   a song" }, Screen("Button").Select(l => l.Split('"')[1]));

        Host.Tap(330, 240);
        Host.Frames(3);
        Assert.Equal(0, Save.getSongChoice());
        Assert.Equal("a song", Find<AudioSource>("Main Camera").clip.name);
        Assert.EndsWith("RGB(1.00, 0.00, 0.00)", Screen("Button").First());

        Host.Touch(TouchPhase.Began, 400, 300);
        Host.Frames(1);
        Host.Touch(TouchPhase.Moved, 400, 310);
        Host.Frames(1);
        Assert.Equal(215 - 30, Top(Screen("Button").First()));
    }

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
        Assert.Equal(new[] { 1, 2, 1, 0.5f, 5, 0, 0 }, Save.getSettings());
        Assert.Equal(0.5f, Find<Slider>("Slider").value);
        Assert.Equal(Color.red, Find<Text>("OffText").color);
    }

    [Fact]
    public void QuitGameSavesTheSettingsAndQuits()
    {
        StartGame();
        Host.Press("MenuVisualizer", "LowSettings");
        Host.Press("MenuVisualizer", "QuitGame");
        Assert.True(Host.quit);
        Host.Reset();
        StartGame();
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
