// Plays the Unity player's part for FBItem: the screen from the arguments W H, then frames,
// taps and Android's messages (UnitySendMessage) from standard input, a line each.
using System;
using System.Reflection;
using UnityEngine;

// Each frame advances 1/64 of a second, so "wait 1" runs 64 frames.
const float step = 1f / 64;
if (args.Length == 2)
{
    Screen.width = int.Parse(args[0]);
    Screen.height = int.Parse(args[1]);
}
FBItem item = new FBItem();
// The first frame runs Start before any input line is read.
item.frame(step);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "tap")
    {
        item.frame(step, (float.Parse(words[1]), float.Parse(words[2])));
    }
    else if (words[0] == "wait")
    {
        // Rounds to whole frames: "wait 0.5" gives 32 frames.
        for (int i = (int)Math.Round(float.Parse(words[1]) / step); i > 0; i--) item.frame(step);
    }
    else
    {
        MethodInfo method = typeof(FBItem).GetMethod(words[0]);
        // A one-parameter method gets the second word, or null if the line has none.
        object[] arguments = method.GetParameters().Length == 1 ? new object[] { words.Length > 1 ? words[1] : null } : null;
        object result = method.Invoke(item, arguments);
        if (result != null) Console.WriteLine(words[0] + ": " + result);
    }
}
Console.WriteLine("TotalCoins: " + PlayerPrefs.GetInt("TotalCoins"));
Console.WriteLine("Time.timeScale: " + Time.timeScale);
