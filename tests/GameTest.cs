// Each test starts from an empty save in a folder of its own and a fresh engine, with scenes built by the
// player's own scene code, and fails on any exception a script throws.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    protected GameTest()
    {
        Engine.Reset();
        Engine.onException = e => ExceptionDispatchInfo.Capture(e).Throw();
        Application.persistentDataPath = saves;
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        HttpClient.DefaultProxy = new WebProxy("http://localhost:" + ClosedPort());
        Scenes.Register();
        Console.SetOut(printed);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        if (Directory.Exists(saves))
            Directory.Delete(saves, true);
    }

    /// <summary>What the stand-ins printed (notifications, opened addresses, ads, leaderboards).</summary>
    protected string Printed { get { return printed.ToString(); } }

    static int ClosedPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected static void Run(float seconds) { Engine.Run(seconds); }

    protected static T Script<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static GameObject Obj(string path) { return Program.FindObject(path); }

    protected static string Text(string path) { return Obj(path).GetComponent<Text>().text; }

    protected static bool Shown(string path) { return Obj(path).activeInHierarchy; }

    protected static string Notice() { return Text("Canvas/Console"); }

    /// <summary>The player starts at preload, which opens the menu by itself.</summary>
    protected static MainMenuManager StartGame()
    {
        Engine.LoadScene("preload");
        Run(1);
        return Script<MainMenuManager>();
    }

    protected static GameManager StartIsland(int island = 1)
    {
        StartGame().LoadIsland(island);
        Run(0.1f);
        return Script<GameManager>();
    }
}
