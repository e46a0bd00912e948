using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes from a clean engine, with what they print kept in Output.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Host.Reset();
        SIS.DBManager.owned.Clear();
        Console.SetOut(output);
        Program.Start();
    }

    protected string Output => output.ToString();

    protected void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Command(c);
    }

    protected static GameObject Obj(string name) => Program.Find(name);

    protected static bool Active(string name) => Host.objects.Any(g => g.name == name && g.activeSelf);
}
