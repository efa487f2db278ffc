using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void TouchingACubeEndsTheRound()
    {
        StartRound();
        Transform cube = GameObject.Find("5/20/0").transform;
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
        Assert.Equal((Time.time - start) / 2, Find<Image>("Progress").fillAmount, 4);
    }
}
