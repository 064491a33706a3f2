using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>Runs the start, example/, in a fresh process with typed commands, so that the game's static fields start clean.</summary>
static class Play
{
    public static string Run(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    /// <summary>The values that get commands printed for that member, in order.</summary>
    public static string[] All(this string output, string what) =>
        Regex.Matches(output, "^" + Regex.Escape(what) + " = (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

    /// <summary>The value a get command printed, the last one if it asked more than once.</summary>
    public static string Get(this string output, string what) => output.All(what).Last();

    public static float Number(this string output, string what) => float.Parse(output.Get(what), System.Globalization.CultureInfo.InvariantCulture);

    public static float[][] Vectors(this string output, string what) => output.All(what)
        .Select(v => v.Trim('(', ')').Split(", ").Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToArray();

    public static float[] Vector(this string output, string what) => output.Vectors(what).Last();

    /// <summary>Commands that stand the player before the interactable at x in Scene1's row and use it.</summary>
    public static string[] Use(int x) => new[] { $"set Player Transform.position {x},1,0", "1", "1 f", "1" };

    /// <summary>Five presses of enter: 100 health lost.</summary>
    public static readonly string[] Die = Enumerable.Repeat(new[] { "1 enter", "1" }, 5).SelectMany(l => l).ToArray();

    public static int Count(this string output, string line) => Regex.Matches(output, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
}
