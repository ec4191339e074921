// Stand-in for the Game Jolt client (not Game Jolt's): nobody is signed in unless a test sets a
// user; scores are kept in memory for this run; the sign-in window and the leaderboard are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameJolt.API.Core
{
    public class MonoSingleton<T> where T : new()
    {
        static T _instance;
        public static T Instance => _instance ??= new T();
    }
}

namespace GameJolt.API
{
    public class User
    {
        public string Name;
        public User(string name) { Name = name; }
    }

    public class Manager : Core.MonoSingleton<Manager>
    {
        public User CurrentUser { get; set; }
    }

    public static class Scores
    {
        internal static readonly List<(string Name, int Score, string Text)> Posted = new List<(string, int, string)>();

        public static void Add(int score, string text, int tableId, string extraData, Action<bool> callback) =>
            Add(score, text, Manager.Instance.CurrentUser.Name, tableId, extraData, callback);

        public static void Add(int score, string text, string guestName, int tableId, string extraData, Action<bool> callback)
        {
            Posted.Add((guestName, score, text));
            callback?.Invoke(true);
        }
    }
}

namespace GameJolt.UI
{
    public class Manager : API.Core.MonoSingleton<Manager>
    {
        public void ShowSignIn() => Console.WriteLine("Game Jolt: sign-in window open");

        public void ShowLeaderboards()
        {
            Console.WriteLine("Game Jolt leaderboard:");
            foreach (var s in API.Scores.Posted.OrderByDescending(s => s.Score))
                Console.WriteLine($"  {s.Name}: {s.Text}");
        }
    }
}
