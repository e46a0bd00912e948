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

    protected static string Text(string name) => Obj(name).GetComponent<TMPro.TextMeshProUGUI>().text;

    protected static float Fill(string name) => Obj(name).GetComponent<UnityEngine.UI.Image>().fillAmount;

    protected int Count(string printed) => Output.Split('\n').Count(l => l.Trim() == printed);

    /// <summary>
    /// Level 1 with its instruction read and OK clicked: the countdown runs.
    /// </summary>
    protected void Playing() => Run("level 1", "wait 1.5", "click 19");

    /// <summary>
    /// The player's laser, whose single burst kills the droid and then the alien behind it.
    /// </summary>
    protected void KillAll() => Run("send Player SpecialAttack1Effect", "wait 0.5");
}
