using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start in-process, as a player would: a fresh engine each run, the same save folder across the runs of
/// one test (a new folder per test), commands on standard input, and what it printed handed back.
/// </summary>
public abstract class Harness : IDisposable
{
    protected readonly string Save = Path.Combine(Path.GetTempPath(), "golf-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>Starts the program anew and plays the commands (one a line); returns what it printed.</summary>
    protected string Play(string commands, params string[] options)
    {
        Engine.Reset();
        Screen.SetResolution(1920, 1080, true);
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        var output = new StringWriter();
        Console.SetIn(new StringReader(commands.Replace("; ", "\n")));
        Console.SetOut(output);
        try
        {
            string[] args = new string[options.Length + 2];
            options.CopyTo(args, 0);
            args[options.Length] = "--save";
            args[options.Length + 1] = Save;
            typeof(Data).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
        return output.ToString();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(Save))
            Directory.Delete(Save, true);
    }
}
