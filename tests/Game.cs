using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>One run of the example as a process: a command script in, its output out, split at each show.</summary>
public class Game
{
    public string Output;
    public List<string> Shows = new List<string>();

    /// <summary>A folder for one game's save data.</summary>
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "racer-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static Game Run(string data, string script, bool cheat = false)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RacerExample.dll"));
        psi.ArgumentList.Add("--data");
        psi.ArgumentList.Add(data);
        if (cheat) psi.ArgumentList.Add("--cheat");
        using Process p = Process.Start(psi);
        p.StandardInput.Write(script.Replace(";", "\n") + "\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Game g = new Game { Output = output };
        foreach (string part in output.Split("> show\n").Skip(1))
        {
            int end = part.IndexOf("\n> ");
            g.Shows.Add(end < 0 ? part : part.Substring(0, end + 1));
        }
        return g;
    }

    /// <summary>The value a show prints for a path ("Wnd/Child = value").</summary>
    public static string Text(string show, string path)
    {
        Match m = Regex.Match(show, "^" + Regex.Escape(path) + " = (.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value : null;
    }

    public static int Number(string show, string path)
    {
        return int.Parse(Text(show, path));
    }

    public static bool Has(string show, string line)
    {
        return show.Split('\n').Contains(line);
    }

    /// <summary>The first start's guide, clicked through to the race.</summary>
    public const string Guide = "click GuideWnd;click GuideWnd;click GuideWnd;click GuideWnd";

    /// <summary>A story race from the home screen of a first start.</summary>
    public const string StoryRace = "click BtnStart;" + Guide;
}
