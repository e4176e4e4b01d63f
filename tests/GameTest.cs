using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game's scene as the start does, on a fresh save folder, for a test to play through
/// typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "bowling-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        StandIn.DataPath = m_DataPath;
        StandIn.Platform = RuntimePlatform.Android;
        StandIn.RemoteSettingsFile = null;
        StandIn.FacebookAccount = StandIn.GooglePlayAccount = StandIn.GameCenterAccount = null;
        UnityEngine.Random.InitState(1);
    }

    protected void Start(string i_Scene = GameScene.k_Name)
    {
        Program.Boot(i_Scene);
    }

    protected string Run(params string[] i_Commands)
    {
        string output = string.Empty;
        foreach (string command in i_Commands)
        {
            output += Program.Execute(command);
        }
        return output;
    }

    /// <summary>Runs the action and returns what the game printed meanwhile (sounds, logs).</summary>
    protected static string Printed(Action i_Action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            i_Action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    protected string Printed(params string[] i_Commands)
    {
        return Printed(() => Run(i_Commands));
    }

    /// <summary>The remote settings the next start reads.</summary>
    protected void UseRemoteSettings(string i_Json)
    {
        StandIn.RemoteSettingsFile = Path.Combine(m_DataPath, "remote.json");
        Directory.CreateDirectory(m_DataPath);
        File.WriteAllText(StandIn.RemoteSettingsFile, i_Json);
    }

    protected static DataManager Data => Singleton<DataManager>.Instance;
    protected static GameManager Game => Singleton<GameManager>.Instance;

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(m_DataPath))
        {
            Directory.Delete(m_DataPath, true);
        }
    }
}
