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

    /// <summary>The value a get command printed, the last one if it asked more than once.</summary>
    public static string Get(this string output, string what) =>
        Regex.Matches(output, "^" + Regex.Escape(what) + " = (.*)$", RegexOptions.Multiline).Last().Groups[1].Value;

    public static float Number(this string output, string what) => float.Parse(output.Get(what), System.Globalization.CultureInfo.InvariantCulture);

    public static int Count(this string output, string line) => Regex.Matches(output, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
}
