/*
 * Plays rounds started from the menu, with and without a generated tone, and checks ring wrapping,
 * crashes, song end, progress, cube growth, row counts, player movement and pausing. Settings are
 * set by writing PlayerPrefs before StartRound. A test that needs a second setup calls Host.Reset
 * and starts another round. Tones come from the base class helper, and their length sets the song
 * duration the round measures against.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void CubesWrapInARingAndTouchingOneEndsTheRound()
    {
        StartRound();
        Host.Frames(20);
        GameObject left = GameObject.FindGameObjectsWithTag("cube1").OrderBy(c => c.transform.position.x).First();
        // The cube after the leftmost one wraps from 20 back to 1, so "20/20/0" gives 20 % 20 + 1
        // = 1.
        GameObject right = GameObject.Find(int.Parse(left.name.Split('/')[0]) % 20 + 1 + "/20/0");
        left.transform.position = new Vector3(100, 0, 0);
        Host.Frames(1);
        // Pushed far right, the leftmost cube must end up at its successor's x minus its own
        // width, closing the ring.
        Assert.Equal(right.transform.position.x - left.transform.localScale.x, left.transform.position.x, 3);

        Transform cube = GameObject.Find("5/20/0").transform;
        // Putting the player at cube 5's x at height 0.1 counts as a contact and ends the round
        // with time stopped.
        GameObject.FindWithTag("Player").transform.position = new Vector3(cube.position.x, 0.1f, 0);
        Host.Frames(1);
        Assert.True(Find<Canvas>("EndMenu").enabled);
        Assert.Equal("You crashed", Find<Text>("EndText").text);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void APlayedOutSongEndsTheRoundAndTheMenuLeadsBack()
    {
        StartRound(Tone("tone.wav", 2, 8000, 100), "1000");
        // With a 2-second tone, the round must still be running after 45 frames and be over within
        // 50.
        Host.Frames(45);
        Assert.False(Find<Canvas>("EndMenu").enabled);
        Host.Frames(5);
        Assert.True(Find<Canvas>("EndMenu").enabled);
        Assert.Equal("The song has ended", Find<Text>("EndText").text);
        Assert.True(AudioListener.pause);

        Host.Press("PauseScript", "toMainMenu");
        Host.Frames(3);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Time.time, Save.getStartingtime(), 2);
    }

    [Fact]
    public void ProgressBarFollowsTheSong()
    {
        StartRound(Tone("tone.wav", 2, 8000, 100));
        float start = Save.getStartingtime();
        Host.Frames(50);
        Assert.InRange(start, 0.01f, Time.time - 0.9f);
        // Progress is elapsed time over the tone's 2 seconds, so after 1 s it should read 0.5.
        Assert.Equal((Time.time - start) / 2, Find<Image>("Progress").fillAmount, 4);
    }

    [Fact]
    public void RoundCubesGrowWithTheSongAndSizeFollowsBoostsAndContacts()
    {
        PlayerPrefs.SetFloat("2settings", 1);
        // The tone is 10 × 8000 / 2048 ≈ 39.06 Hz at amplitude 0.2, and the test expects bar 10 to
        // be the tallest.
        StartRound(Tone("tone.wav", 4, 8000, 10 * 8000 / 2048.0, 0.2));
        Host.Frames(30);
        float[] heights = BottomHeights();
        Assert.Equal(10, System.Array.IndexOf(heights, heights.Max()));

        AudioVisualizer visualizer = Find<AudioVisualizer>("Main Camera");
        float size = visualizer.size;
        Host.Frames(20);
        // Twenty frames later, size has grown by exactly one kokoKerroin step.
        Assert.Equal(size + visualizer.kokoKerroin, visualizer.size);

        visualizer.size = 3;
        Transform tall = GameObject.Find("5/20/0").transform;
        tall.localScale = new Vector3(tall.localScale.x, 12, 1);
        Host.Frames(1);
        // A cube stretched to height 12 drops size from 3 to 0 on the next frame.
        Assert.Equal(0, visualizer.size);

        visualizer.asdPossibility = 1;
        float velocity = tall.GetComponent<Rigidbody>().velocity.x;
        Host.Frames(1);
        Assert.Equal(-velocity, tall.GetComponent<Rigidbody>().velocity.x);

        // The "Slab" edges do not stretch: each cube rises by its own bin.
        Host.Reset();
        PlayerPrefs.SetInt("1choice", 1);
        StartRound(Tone("tone.wav", 4, 8000, 10 * 8000 / 2048.0, 0.2));
        Host.Frames(30);
        float[] lifts = Enumerable.Range(1, 20).Select(i => GameObject.Find(i + "/20/0").transform.position.y).ToArray();
        Assert.Equal(10, System.Array.IndexOf(lifts, lifts.Max()));
    }

    [Fact]
    public void AFractionalCountGivesWholeRowsInTheMenuAndTheRound()
    {
        Scenes.Start();
        Find<MenuVisualizer>("Main Camera").numberOfObjects = 20.5f;
        Host.Frames(3);
        Host.Press("MenuVisualizer", "NextLevel");
        Host.Frames(1);
        Find<AudioVisualizer>("Main Camera").numberOfObjects = 20.5f;
        Host.Frames(5);
        // A count of 20.5 in either scene must log no errors and still give 20 cubes per row.
        Assert.Empty(Host.errors);
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("cube1").Length);
    }

    [Fact]
    public void PlayerFollowsTouchDragAndStickAndStaysInView()
    {
        StartRound();
        Transform player = GameObject.FindWithTag("Player").transform;
        Host.Touch(TouchPhase.Began, 400, 300);
        Host.Frames(1);
        float x = player.position.x;
        Host.Touch(TouchPhase.Moved, 500, 300);
        Host.Frames(1);
        Vector3 from = Camera.main.ScreenPointToRay(new Vector3(400, 300)).direction, to = Camera.main.ScreenPointToRay(new Vector3(500, 300)).direction;
        // The player moves by the x difference of the two screen rays, scaled by 10 / from.z.
        Assert.Equal(x + (to.x - from.x) * 10 / from.z, player.position.x, 3);
        player.position = new Vector3(100, 100, 0);
        Host.Frames(1);
        float edge = 10 * Mathf.Tan(30 * Mathf.Deg2Rad);
        // A far-off position is clamped to 10 × tan 30° ≈ 5.77 on both axes.
        Assert.Equal((edge, edge), (player.position.x, player.position.y));

        Host.Reset();
        PlayerPrefs.SetFloat("0settings", 1);
        PlayerPrefs.SetFloat("3settings", 2);
        StartRound();
        Assert.NotNull(GameObject.Find("Joystick"));
        Host.Stick(1, 0.5f);
        Host.Frames(1);
        Assert.Equal((20f, 10f), (Find<Rigidbody>("Player").velocity.x, Find<Rigidbody>("Player").velocity.y));
    }

    [Fact]
    public void PauseStopsTheRoundUntilTheCountdownEndsAndRestartBringsANewRound()
    {
        StartRound();
        PauseScript pause = Find<PauseScript>("Pause");
        pause.pauseGame();
        Host.Frames(10);
        Assert.True(pause.pauseMenu.enabled);
        Assert.True(AudioListener.pause);
        float time = Time.time;
        pause.continueGame();
        Host.Frames(70);
        // Time stays frozen through 70 frames of countdown and resumes within 10 more.
        Assert.Equal(time, Time.time);
        Assert.True(pause.countdown.enabled);
        Host.Frames(10);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause || pause.countdown.enabled || pause.pauseMenu.enabled);

        GameObject player = GameObject.FindWithTag("Player");
        pause.restart();
        Host.Frames(2);
        // Compared with ==, which Unity overloads, so a destroyed player counts as null.
        Assert.True(player == null);
        Assert.NotNull(GameObject.FindWithTag("Player"));
        Assert.Equal(-2, Save.getSettings()[6]);
    }
}
