using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

/// Starts the app as a user does (its own process, so static state starts fresh), types a command script
/// and returns what it printed.
static class AppRun
{
    public static string NewDataFolder() => Directory.CreateTempSubdirectory("ww-app-").FullName;

    public static string Run(string script, string dataFolder = null, IDictionary<string, string> environment = null)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        start.ArgumentList.Add(dataFolder ?? NewDataFolder());
        if (environment != null)
            foreach (KeyValuePair<string, string> pair in environment) start.Environment[pair.Key] = pair.Value;
        using Process app = Process.Start(start);
        var error = app.StandardError.ReadToEndAsync();
        app.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
        app.StandardInput.Close();
        string output = app.StandardOutput.ReadToEnd();
        Assert.True(app.WaitForExit(120000), "the app did not quit");
        Assert.Equal("", error.Result);
        Assert.DoesNotContain("Exception: ", output);
        Assert.DoesNotContain("no active ", output);
        return output;
    }

    /// The text of the last `show` in the output.
    public static string LastShow(string output) => output.Substring(output.LastIndexOf("== scene ", StringComparison.Ordinal));

    /// The show block that the given index of `show` printed (0 = first).
    public static string Show(string output, int index)
    {
        string[] blocks = output.Split("== scene ");
        return blocks[index + 1];
    }
}
