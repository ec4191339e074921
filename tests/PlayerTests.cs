using System.Linq;
using Assets.Script;
using UnityEngine;
using Xunit;

// The intro, the start screen and what the player does.
public class PlayerTests
{
    [Fact]
    public void IntroCameraPassesItsPointsThenOpensTheGame()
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
    public void StartScreenWaitsPausedUntilSpace()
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

    [Fact]
    public void RunFacesTheWayAndScoresTheFarthestDistance()
    {
        Game game = Play.Start();
        Transform camera = GameObject.Find("Camera").transform;
        Play.Frames(30, KeyCode.RightArrow);
        Assert.Equal(-3.2f, Play.Player.position.x, 1);
        Assert.Equal(1, Play.Player.localScale.x);
        Assert.Equal("4", game.text.text);
        Assert.True(camera.position.x > -3);

        Play.Frames(30, KeyCode.LeftArrow);
        Assert.Equal(-8, Play.Player.position.x, 1);
        Assert.Equal(-1, Play.Player.localScale.x);
        Assert.Equal("4", game.text.text);
    }

    [Fact]
    public void JumpHigherWhenHeldAndOnlyFromTheGround()
    {
        Play.Start();
        Play.Frames(5);
        float ground = Play.Player.position.y;
        float Jump(int held, bool pressAgainInAir = false)
        {
            float top = ground;
            Play.Frames(held, KeyCode.UpArrow);
            for (int i = 0; i < 150; i++)
            {
                Play.Frames(1, pressAgainInAir && i > 3 && i < 10 ? new[] { KeyCode.UpArrow } : new KeyCode[0]);
                top = System.Math.Max(top, Play.Player.position.y);
            }
            Assert.Equal(ground, Play.Player.position.y, 2);
            return top - ground;
        }
        float tap = Jump(1);
        float held = Jump(10);
        Assert.InRange(tap, 0.5f, 3);
        Assert.True(held > tap + 5);
        Assert.Equal(tap, Jump(1, pressAgainInAir: true), 1);
    }

    [Fact]
    public void SwordKnocksBackHurtsAndKillsForScoreAndLife()
    {
        Game game = Play.Start();
        Transform melee = GameObject.Find("Melee").transform;
        Play.RunTo(0.2f);
        float before = melee.position.x, life = Play.Life;
        Play.Frames(30, KeyCode.D);
        Assert.Equal(3, Play.LifeOf("Melee"));
        Assert.True(melee.position.x > before);
        Assert.Single(game.Vamkirate.GetComponent<AudioSource>().played, c => c.name == "bladeAttack");

        Play.Frames(5);
        Play.RunTo(melee.position.x - 2);
        int score = int.Parse(game.text.text);
        Play.Frames(1, KeyCode.D);
        Play.Frames(30);
        Assert.Equal(score + 50, int.Parse(game.text.text));
        Assert.Equal(System.Math.Min(1, life + 0.1f), Play.Life, 2);
        Assert.True(melee.position.y > 0);
        Play.Frames(250);
        Assert.Null(GameObject.Find("Melee"));
    }

    [Fact]
    public void ShootFacingWayAfterCoolDownAndKill()
    {
        Game game = Play.Start();
        Play.Frames(1, KeyCode.S);
        Play.Frames(2);
        Play.Frames(1, KeyCode.S);
        Bullet bullet = Assert.Single(Object.FindObjectsOfType<VamkirateBullet>());
        Assert.Equal(20, bullet.GetComponent<Rigidbody>().velocity.x);

        Play.Frames(30);
        Assert.Equal(3, Play.LifeOf("Melee"));
        Play.Frames(1, KeyCode.S);
        Play.Frames(30);
        Assert.Equal("50", game.text.text);
        Assert.Equal(1, Play.Life);

        // The first bullet goes on to kill the Ranged; the second meets it dead and scores nothing.
        Play.Frames(300);
        Assert.Empty(Object.FindObjectsOfType<VamkirateBullet>());
        Assert.Equal("100", game.text.text);
        Play.Frames(1, KeyCode.LeftArrow, KeyCode.S);
        Assert.Equal(-20, Object.FindObjectOfType<VamkirateBullet>().GetComponent<Rigidbody>().velocity.x);
    }

    // Seeded so that the sword's kill of the Melee carries the dash bonus.
    static Game DashEarned()
    {
        Game game = Play.Start(seed: 2);
        Play.RunTo(0.2f);
        Play.Frames(30, KeyCode.D);
        Play.Frames(5);
        Play.RunTo(GameObject.Find("Melee").transform.position.x - 2);
        Play.Frames(2, KeyCode.D);
        return game;
    }

    [Fact]
    public void DashAfterABonusKillHurtsEnemiesThenEnds()
    {
        Game game = DashEarned();
        Assert.Equal("DashAble", game.DashIcon.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains(game.Vamkirate.GetComponent<AudioSource>().played, c => c.name == "pegoItem");

        Play.RunTo(12);
        float start = Play.Player.position.x;
        Play.Frames(5, KeyCode.W);
        Assert.Equal("DashActive", game.DashIcon.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(start + 1.6f, Play.Player.position.x, 1);
        Play.Frames(25);
        Assert.Equal("DashOff", game.DashIcon.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-1, Play.LifeOf("Ranged"));
    }

    [Fact]
    public void DashOverAnEnemyShotDeadScoresItOnce()
    {
        Game game = DashEarned();
        Play.RunTo(12);
        Play.Frames(1, KeyCode.S);
        Play.Frames(45);
        Assert.Equal(-1, Play.LifeOf("Ranged"));
        int score = int.Parse(game.text.text);
        Play.Frames(30, KeyCode.W);
        Assert.Equal(-6, Play.LifeOf("Ranged"));
        Assert.InRange(int.Parse(game.text.text), score, score + 49);
    }

    [Fact]
    public void CanonAfterASwordKillOfACanonBuffEnemy()
    {
        Game game = Play.Start();
        Play.RunTo(20.5f);
        Play.Frames(2, KeyCode.D);
        Play.Frames(20);
        Assert.Equal("CanonAble", game.CanonIcon.GetComponent<SpriteRenderer>().sprite.name);

        Play.Frames(1, KeyCode.E);
        Assert.Equal("CanonActive", game.CanonIcon.GetComponent<SpriteRenderer>().sprite.name);
        Play.Frames(25);
        Assert.DoesNotContain(Object.FindObjectsOfType<Bullet>(), b => b.IsCannon);
        Play.Frames(10);
        Bullet canon = Assert.Single(Object.FindObjectsOfType<Bullet>(), b => b.IsCannon);
        Assert.Equal(15, canon.GetComponent<Rigidbody>().velocity.x);
        Play.Frames(260);
        Assert.DoesNotContain(Object.FindObjectsOfType<Bullet>(), b => b.IsCannon);
        Assert.Equal("CanonOff", game.CanonIcon.GetComponent<SpriteRenderer>().sprite.name);
    }
}
