// Each test starts from an empty save in a folder of its own and a fresh engine, with scenes built by the
// player's own scene code, and fails on any exception a script throws.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    protected GameTest()
    {
        Engine.Reset();
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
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

    protected static int Gold() { return int.Parse(Text("Canvas/GoldText")); }

    /// <summary>The first mercenary offered for hire, or null when none is.</summary>
    protected static GameObject ForHire()
    {
        return Enumerable.Range(1, 4).Select(i => Obj("HireNew/Mercenary" + i)).FirstOrDefault(g => g.activeSelf);
    }

    /// <summary>Travels between Town1 and Town2 until a mercenary is offered for hire.</summary>
    protected static void TravelUntilOneIsForHire()
    {
        while (ForHire() == null)
            Travel(Here("Town2") ? "Town1" : "Town2");
    }

    protected static Vector3 Caravan() { return Obj("Canvas/CaravanTravelImage").transform.position; }

    /// <summary>An island past the beginner's safe roads, whose save gives the party one mercenary with these stats.</summary>
    protected static GameManager WithMercenary(float attack, float defense)
    {
        StartIsland();
        return Reload(() =>
        {
            PlayerPrefs.SetInt("OverallProfit", 5000);
            PlayerPrefs.SetInt("CrewLimit1", 1);
            PlayerPrefs.SetString("Merc01Name1", "Drogo");
            PlayerPrefs.SetFloat("Merc01Attack1", attack);
            PlayerPrefs.SetFloat("Merc01Defense1", defense);
        });
    }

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

    /// <summary>Saves the island, lets the test edit the save, and loads the island again from it.</summary>
    protected static GameManager Reload(Action edit = null)
    {
        Script<GameManager>().SavePrefs();
        if (edit != null)
            edit();
        Engine.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Run(0.1f);
        return Script<GameManager>();
    }

    /// <summary>A new run of the player: quits (saving PlayerPrefs), then starts again from the saved file.</summary>
    protected static void Restart()
    {
        Application.Quit();
        Engine.Reset();
        Application.persistentDataPath = Application.persistentDataPath;
    }

    protected static Image Town(string name) { return Obj("Map/" + name).GetComponent<Image>(); }

    protected static bool Here(string town) { return Town(town).sprite != null && Town(town).sprite.name == "activeTown"; }

    /// <summary>The map's town of that name, found as a player would: by clicking the towns.</summary>
    protected static string TownNamed(string name)
    {
        GameManager gm = Script<GameManager>();
        for (int i = 1; i <= 11; i++)
        {
            string town = "Town" + i;
            if (Here(town))
                continue;
            gm.TownClick(Town(town));
            bool found = Text(town + "Info/Text") == name;
            gm.CloseTownInfo(Town(town));
            Run(0.7f);
            if (found)
                return town;
        }
        return null;
    }

    /// <summary>
    /// Clicks the town and travels there, running frames to the end of the trip. Each road accident is
    /// handed to onAccident (its number) first; one still open then gets its plainest answer and is closed.
    /// </summary>
    protected static void Travel(string town, Action<int> onAccident = null)
    {
        GameManager gm = Script<GameManager>();
        GameObject panel = Obj("Canvas/TravelPanel");
        GameObject[] accidents = new GameObject[6];
        for (int n = 1; n <= 5; n++)
            accidents[n] = Obj("TravelPanel/Accident0" + n);
        gm.TownClick(Town(town));
        gm.TravelTo(town);
        gm.CloseTownInfo(Town(town));
        for (int frame = 0; frame < 5000 && panel.activeSelf; frame++)
        {
            Run(0.02f);
            for (int n = 1; n <= 5; n++)
                if (accidents[n].activeSelf)
                {
                    if (onAccident != null)
                        onAccident(n);
                    if (accidents[n].activeSelf)
                        Answer(gm, n);
                }
        }
        Assert.False(panel.activeSelf);
    }

    /// <summary>Travels between Town1 and Town2, handing each meeting of that accident to act, until act says it is done.</summary>
    protected static void Meet(int accident, Func<bool> act)
    {
        bool done = false;
        for (int trip = 0; trip < 60 && !done; trip++)
            Travel(Here("Town2") ? "Town1" : "Town2", n =>
            {
                if (n == accident && !done)
                    done = act();
            });
        Assert.True(done);
    }

    static void Answer(GameManager gm, int accident)
    {
        switch (accident)
        {
            case 1: gm.NoA1(); gm.CloseA1(); break;
            case 2: gm.LeaveA2(); gm.CloseA2(); break;
            case 3: gm.SurrenderA3(); gm.CloseA3(); break;
            case 4: gm.CloseA4(); break;
            case 5: gm.LetA5(); gm.CloseA5(); break;
        }
    }
}
