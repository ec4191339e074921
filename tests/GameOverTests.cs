using System.IO;
using Assets.Script;
using GameJolt.API;
using UnityEngine;
using Xunit;

// Game over and the score, the restart, the Game Jolt buttons.
public class GameOverTests
{
    [Fact]
    public void GameOverShowsTheFinalScoreAndPostsItAsGuestOrUser()
    {
        foreach (string user in new[] { null, "Vamp" })
        {
            Manager.Instance.CurrentUser = user == null ? null : new User(user);
            StringWriter console = Play.Console();
            Game game = Play.Start();
            Play.Frames(30, KeyCode.RightArrow);
            Play.UntilGameOver();
            Assert.Contains(game.Vamkirate.GetComponent<AudioSource>().played, c => c.name == "death");
            Assert.Equal("Die", game.Vamkirate.GetComponent<Vamkirate>().Model.GetComponent<Animator>().state);
            Assert.False(game.EndGameScreen.activeSelf);

            Play.Frames(55);
            Assert.True(game.EndGameScreen.activeSelf && game.textFinal.enabled && !game.text.enabled);
            Assert.Equal("4", game.textFinal.text);
            Assert.Contains("Score Add Successful.", console.ToString());
            GameJolt.UI.Manager.Instance.ShowLeaderboards();
            Assert.Contains($"{user ?? "Anom"}: 4 Points", console.ToString());
        }
        Manager.Instance.CurrentUser = null;
    }

    [Fact]
    public void SpaceOnTheEndScreenRestartsWithoutTheStartScreen()
    {
        Game old = Play.Start();
        Play.UntilGameOver();
        Play.Frames(55);
        Play.Frames(1, KeyCode.Space);
        Game game = Game.Instance;
        Assert.True(old == null && game != null);
        Assert.False(game.paused || game.StartScreen.activeSelf || game.EndGameScreen.activeSelf);
        Assert.True(game.text.enabled);
        Play.Frames(30, KeyCode.RightArrow);
        Assert.Equal("4", game.text.text);
    }

    [Fact]
    public void LoginOpensSignInAndLeaderboardListsScoresBestFirst()
    {
        StringWriter console = Play.Console();
        Play.Start(space: false);
        Engine.Click("LoginButton");
        Assert.Contains("Game Jolt: sign-in window open", console.ToString());

        Play.Frames(1, KeyCode.Space);
        Play.Frames(30, KeyCode.RightArrow);
        Play.UntilGameOver();
        Play.Frames(55);
        Play.Frames(1, KeyCode.Space);
        Play.UntilGameOver();
        Play.Frames(55);
        Engine.Click("LeaderboardButton");
        string board = console.ToString();
        board = board.Substring(board.IndexOf("Game Jolt leaderboard:"));
        Assert.InRange(board.IndexOf("Anom: 4 Points"), 0, board.IndexOf("Anom: 0 Points"));
    }
}
