// The start: `dotnet run --project host`. Reads one command a line from standard input and prints,
// after each, what the game did. Saved values persist in a file outside the checkout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    static readonly string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shooter-host", "prefs.txt");

    public static void Main()
    {
        var saved = File.Exists(store)
            ? File.ReadAllLines(store).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();
        var game = new Game(saved);
        Console.WriteLine("commands: wait S, tap MESSAGE [OBJECT], touch N X Y, drag N X Y, release N, key NAME, hit A B, enter A B, exit A B, add PREFAB X Y Z, show [OBJECT], prefs, quit");
        Print(game.Start());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Print(game.Run(line));
            Save();
        }
        Save();
    }

    static void Print(string text) { if (text.Length > 0) Console.WriteLine(text); }

    static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(store));
        File.WriteAllLines(store, PlayerPrefs.values.Select(p => p.Key + "\t" + p.Value));
    }
}
