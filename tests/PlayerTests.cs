using Assets.Script;
using UnityEngine;
using Xunit;

// J1 to J8: the intro, the start screen and what the player does.
public class PlayerTests
{
    [Fact]
    public void J1_IntroCameraPassesItsPointsThenOpensTheGame()
    {
        Scenes.Register();
        Engine.Load("intro");
        Transform camera = GameObject.Find("Camera").transform;
        Play.Frames(50);
        Assert.InRange(camera.position.x, 5, 10);
        Play.Frames(50);
        Assert.True(camera.position.x > 10);
        Play.Frames(10);
        Assert.Equal("mainGame", Engine.scene);
    }

    [Fact]
    public void J2_StartScreenWaitsPausedUntilSpace()
    {
        Game game = Play.Start(space: false);
        Play.Frames(10, KeyCode.RightArrow);
        Assert.True(game.paused && game.StartScreen.activeSelf && !game.text.enabled);
        Assert.True(GameObject.Find("Background").transform.eulerAngles.z > 0);
        Assert.Equal(-8, Play.Player.position.x, 2);

        Play.Frames(1, KeyCode.Space);
        Assert.False(game.paused || game.StartScreen.activeSelf);
        Assert.True(game.text.enabled);
    }
}
