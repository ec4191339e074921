// Plays the game through the scenes that example/ builds, with keys held as the example types them.
using System;
using System.IO;
using System.Reflection;
using Assets.Script;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // mainGame as the intro opens it the first time; Space starts play unless told not to.
    public static Game Start(int seed = 1, bool space = true)
    {
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        Game.FirstTime = true;
        Engine.Load("mainGame");
        Frames(1);
        if (space) Frames(1, KeyCode.Space);
        return Game.Instance;
    }

    public static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++) Engine.Frame(keys);
    }

    public static Transform Player => Game.Instance.Vamkirate.transform;
    public static float Life => Game.Instance.LifeBar.transform.localScale.x;

    public static void RunTo(float x)
    {
        for (int i = 0; i < 3000 && Player.position.x < x; i++) Engine.Frame(KeyCode.RightArrow);
    }

    // Frames until the game is over, as the sun or the enemies end it.
    public static void UntilGameOver()
    {
        for (int i = 0; i < 1000 && !Game.Instance.paused; i++) Engine.Frame();
    }

    public static int LifeOf(string enemy) =>
        (int)typeof(Enemy).GetField("_currentLife", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameObject.Find(enemy).GetComponent<Enemy>());

    public static StringWriter Console()
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        return output;
    }
}
