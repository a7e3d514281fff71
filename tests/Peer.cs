using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One copy of the example, started as a child process with its own preferences file, driven one
/// command at a time as a player would type them; each call returns what the example printed.
/// </summary>
sealed class Peer : IDisposable
{
    private readonly Process process;
    public readonly string Prefs;
    public string Last { get; private set; }

    public Peer(string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        start.ArgumentList.Add(Prefs);
        process = Process.Start(start);
        Last = Read();
    }

    /// <summary>A new start of the example on the same preferences file.</summary>
    public Peer Restart()
    {
        Do("quit");
        process.WaitForExit();
        return new Peer(Prefs);
    }

    private string Read()
    {
        var output = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != ">")
        {
            output.AppendLine(line);
        }
        return output.ToString();
    }

    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            process.StandardInput.WriteLine(command);
            Last = Read();
            Assert.DoesNotContain("no enabled button", Last);
        }
        return Last;
    }

    /// <summary>
    /// Runs frames until the screen shows the text (or no longer shows it), as a player waits for
    /// the other peer, which runs frames meanwhile too.
    /// </summary>
    public string Until(string text, Peer other = null, bool shown = true)
    {
        for (int i = 0; i < 100 && Last.Contains(text) != shown; i++)
        {
            other?.Do("wait 5");
            Do("wait 5");
        }
        Assert.Equal(shown, Last.Contains(text));
        return Last;
    }

    /// <summary>
    /// Clicks the level button of Solo (from the main menu) or of the host's lobby until it shows
    /// the level, as the first level is drawn at random.
    /// </summary>
    public string Choose(string level)
    {
        if (Last.Contains("[- Solo]"))
        {
            Do("click Solo");
        }
        while (!Last.Contains("[" + level + "]"))
        {
            Do("click " + Regex.Match(Last, @"Level :  \[(.+?)\]").Groups[1].Value);
        }
        return Last;
    }

    public string Saved => File.Exists(Prefs) ? File.ReadAllText(Prefs) : string.Empty;

    public bool Ended => process.WaitForExit(10000);

    public void Dispose()
    {
        if (!process.HasExited)
        {
            process.Kill();
        }
        File.Delete(Prefs);
    }
}
