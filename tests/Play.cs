using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One start of the game through the host, with its output.</summary>
public sealed class Play
{
    readonly StringWriter output = new StringWriter();

    public Play(params string[] args) { Host.Start(args, output); }

    /// <summary>A new file with these PlayerPrefs lines (key=value).</summary>
    static string PrefsFile(string[] prefs)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, prefs);
        return file;
    }

    /// <summary>A start with these PlayerPrefs lines in a new file.</summary>
    public static Play WithPrefs(params string[] prefs) { return new Play("--prefs", PrefsFile(prefs)); }

    /// <summary>A new start on a prefs file (with these lines) in which the add-on was bought in the
    /// options, through a purchase that the test owns.</summary>
    public static Play Bought(params string[] prefs)
    {
        string file = PrefsFile(prefs);
        Play play = new Play("--prefs", file);
        Prime31.GoogleIAB.ownedForTest.Add("disable_ad");
        play.Run("wait 3", "tap GUI_btnOption", "wait 1", "click AddonBuyButton");
        Host.Stop();
        return new Play("--prefs", file);
    }

    /// <summary>A start that has waited for the title screen.</summary>
    public static Play AtTitle(params string[] prefs)
    {
        Play play = WithPrefs(prefs);
        play.Run("wait 3");
        return play;
    }

    /// <summary>A start that has gone through the title into a stage and waited out the camera's intro.</summary>
    public static Play InStage(string stage, params string[] prefs)
    {
        Play play = AtTitle(prefs);
        play.Run("scene " + stage, "wait 3.5");
        return play;
    }

    /// <summary>An upward flick from the middle of the screen, and the time the throw screen needs
    /// to come back.</summary>
    public const string Throw = "drag 288 200 288 500";

    public static GameObject NewestBall()
    {
        return Engine.objects.LastOrDefault(g => g.name == "ball(Clone)");
    }

    /// <summary>Runs the command lines and gives what they printed.</summary>
    public string Run(params string[] lines)
    {
        int from = output.ToString().Length;
        foreach (string line in lines) Host.Run(line);
        return output.ToString().Substring(from);
    }

    public string All { get { return output.ToString(); } }

    public static string Scene { get { return Application.loadedLevelName; } }

    public static int Pref(string key) { return PlayerPrefs.GetInt(key); }

    /// <summary>Whether an active object of that name is in the scene.</summary>
    public static bool Active(string name) { return GameObject.Find(name) != null; }

    public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    public static GUITexture Gui(string name) { return Find<GUITexture>(name); }
}
