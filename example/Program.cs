// Starts the game as Unity would, in the intro scene. Each line typed names the keys held and an
// optional count of frames (default 1), or is "click NAME"; a status line follows each.
using System;
using System.Linq;
using UnityEngine;

Scenes.Register();
Engine.Load("intro");
Console.WriteLine(Scenes.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "click")
        Engine.Click(words[1]);
    else
    {
        int frames = words.Length > 0 && int.TryParse(words[^1], out int count) ? count : 1;
        string[] keys = words.Where(w => !int.TryParse(w, out _)).ToArray();
        if (keys.Any(k => !Enum.TryParse<KeyCode>(k, out _)))
        {
            Console.WriteLine("keys: " + string.Join(" ", Enum.GetNames<KeyCode>()));
            continue;
        }
        for (int i = 0; i < frames; i++)
            Engine.Frame(keys.Select(Enum.Parse<KeyCode>).ToArray());
    }
    Console.WriteLine(Scenes.Status());
}
