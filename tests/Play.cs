using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host in examples/, with fresh prefs and the editor's mouse.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Screen.width = 800;
        Application.platform = RuntimePlatform.WindowsEditor;
        Input.mouseHeld = false;
        Input.keysHeld.Clear();
        typeof(EnemiesManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.output = output;
        Host.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    /// <summary>
    /// Loads the scene as the scripts do, at the end of a frame.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run("wait 0.03");
    }

    protected static T Get<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    protected string Scene => output.ToString().Split('\n').Last(l => l.StartsWith("scene ")).Substring(6).Trim();

    /// <summary>
    /// Casts an olive and hits the part with it; the olive vanishes before the next.
    /// </summary>
    protected static void Shoot(string part)
    {
        Run("click catapult OnSpoonMaxHeight", "hit " + part + " olive_bullet", "wait 3.1");
    }
}
