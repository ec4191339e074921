using System.Collections.Generic;
using System.Linq;
using Assets.Script;
using UnityEngine;
using Xunit;

// The enemies, the endless level and the sun.
public class WorldTests
{
    [Fact]
    public void MeleeEnemyChasesAndHurtsOnceASwing()
    {
        Game game = Play.Start();
        Transform melee = GameObject.Find("Melee").transform;
        Play.RunTo(-5);
        Play.Frames(10);
        Assert.True(melee.position.x < 4);

        float x = Play.Player.position.x;
        // Life starts at 1. Bounding the wait lets a missed hit fail the assertion below instead
        // of hanging.
        for (int i = 0; i < 100 && Play.Life == 1; i++) Play.Frames(1);
        Play.Frames(20);
        Assert.Equal(0.9f, Play.Life, 3);
        Assert.True(Play.Player.position.x < x);
        Assert.Contains(game.Vamkirate.GetComponent<AudioSource>().played, c => c.name == "tomandoDano");

        // A second swing must land before another 0.1 is lost, proving one hit per swing.
        for (int i = 0; i < 60 && Play.Life > 0.85f; i++) Play.Frames(1);
        Play.Frames(5);
        Assert.Equal(0.8f, Play.Life, 3);
        x = Play.Player.position.x;
        Play.Frames(10, KeyCode.LeftArrow);
        // Ten frames of input still move the player one unit after being hurt.
        Assert.Equal(x - 1, Play.Player.position.x, 1);
    }

    [Fact]
    public void RangedEnemiesShootThenChaseThenAreGone()
    {
        Play.Start();
        Play.RunTo(13);
        float life = Play.Life;
        EnemyBulletController shot = Object.FindObjectOfType<EnemyBulletController>();
        Assert.True(shot.GetComponent<Rigidbody>().velocity.x < 0);
        // A destroyed Unity object compares false, so this loop ends once the bullet is gone, or
        // after 100 frames.
        for (int i = 0; i < 100 && shot; i++) Play.Frames(1);
        // One bullet costs 2/30 of the life bar.
        Assert.Equal(life - 2 / 30f, Play.Life, 3);

        Transform ranged = GameObject.Find("Ranged").transform;
        Play.RunTo(40);
        Play.Frames(10, KeyCode.RightArrow);
        Assert.True(ranged.position.x > 22);
        Play.RunTo(200);
        Assert.Null(GameObject.Find("Ranged"));
        Assert.Null(GameObject.Find("Baby"));
    }

    [Fact]
    public void PassedTilesLayTheNextAndLoopThroughTheStages()
    {
        Game game = Play.Start();
        Play.RunTo(11);
        Assert.Equal(50, game.Mid.transform.position.x, 2);
        var stages = new List<ScenarioType> { game.Mid.Type };
        for (int i = 0; i < 1000 && stages.Count < 3; i++)
        {
            Play.Frames(1, KeyCode.RightArrow);
            if (game.Mid.Type != stages.Last()) stages.Add(game.Mid.Type);
        }
        Assert.Equal(new[] { ScenarioType.Harbor, ScenarioType.Village, ScenarioType.Forest }, stages);

        Play.RunTo(game.Mid.transform.position.x + 1);
        float tile = game.Mid.transform.position.x;
        // Enemies on a freshly laid tile stand at its start and two units further on.
        Assert.Equal(new[] { tile, tile + 2 }, Object.FindObjectsOfType<Enemy>().Select(e => e.transform.position.x).Where(x => x >= tile).OrderBy(x => x));
    }

    [Fact]
    public void SunFollowsCyclesItsTextureAndEndsTheGameOnTouch()
    {
        Game game = Play.Start();
        Transform sun = Object.FindObjectOfType<SunController>().transform;
        Material material = sun.GetComponent<MeshRenderer>().material;
        Play.Frames(44);
        Texture texture = material.GetTexture("_MainTex");
        Play.Frames(6);
        Assert.NotEqual(texture, material.GetTexture("_MainTex"));
        Assert.Equal(-36, sun.position.x, 0);

        Play.UntilGameOver();
        float touched = sun.position.x;
        Assert.True(game.paused);
        Assert.Equal(Play.Player.position.x - 2.5f, touched, 0);
        Play.Frames(20);
        // Once the game is paused the sun stops following.
        Assert.Equal(touched, sun.position.x);
    }
}
