// The player: does Unity's part for the game's scripts. It starts at the preload scene, runs frames on
// `wait` and takes typed commands, one a line, as button presses (see README for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Counts exceptions from scripts (through Engine.onException) and from methods that Press
    /// calls; if there is even one, Main returns 1.
    /// </summary>
    static int exceptions;

    public static int Main()
    {
        // Invariant culture makes float.Parse in commands, and numbers in answers, use a dot on
        // any machine; under a comma locale "wait 0.5" would fail to parse.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Saves go to the folder named by PLAY_SAVE_DIR when that is set, and otherwise to
        // .play-saves in the user's home folder.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("PLAY_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".play-saves");
        Engine.onException = e =>
        {
            exceptions++;
            Console.WriteLine("exception: " + e);
        };
        // Scenes must be registered before the first load, because LoadScene throws
        // ArgumentException for a name it does not know.
        Scenes.Register();
        Engine.LoadScene("preload");
        string line;
        // Ends when a script or the quit command calls Application.Quit, or when input runs out.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            // When commands come from a file or a pipe, each one is echoed so that the transcript
            // shows which answer belongs to which command.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line.Trim());
            try
            {
                // Empty entries are dropped, so "wait   2" still gives the two words wait and 2.
                Console.WriteLine(Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException)
            {
                // Bad typed input, such as a missing word, an unparsable number, an unknown key or
                // a wrong argument type, is answered and the loop goes on; any other exception
                // leaves Main.
                Console.WriteLine("cannot do that: " + e.Message);
            }
        }
        // Input ran out without a quit, so the app is closed the same way: scripts still get
        // OnApplicationPause before Application.Quit.
        if (!Engine.quitRequested)
            Quit();
        return exceptions == 0 ? 0 : 1;
    }

    /// <summary>
    /// Dispatches on the first word and passes the rest as args; a missing word throws
    /// IndexOutOfRangeException, which Main answers, and any unlisted first word is taken as
    /// Script.Method.
    /// </summary>
    static string Run(string[] words)
    {
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "wait":
                // Engine.Run runs Math.Round(seconds / 0.02) frames, so "wait 1" gives 50 frames
                // and "wait 0.01" gives 0 or 1 frame, depending on how the float quotient rounds.
                Engine.Run(float.Parse(args[0]));
                return "waited " + args[0] + " s";
            case "screen":
                return Screen();
            case "slide":
                return WithObject(args[0], go => go.GetComponent<Slider>().value = float.Parse(args[1]));
            case "key":
                // The name must match a KeyCode member exactly, since Enum.Parse is case-sensitive
                // here; an unknown name throws ArgumentException.
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0]));
                return "pressed " + args[0];
            case "trigger":
                // "enter" sends OnTriggerEnter2D; any other second word sends OnTriggerExit2D.
                return WithObject(args[0], go => go.SendMessage(args[1] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", null));
            case "pause":
                // Pauses without quitting; no command sends OnApplicationPause(false).
                Engine.Broadcast("OnApplicationPause", true);
                return "paused";
            case "load":
                // Loads at once, not at the end of a frame; an unregistered name throws
                // ArgumentException, which Main answers.
                Engine.LoadScene(args[0]);
                return "loaded " + args[0];
            case "quit":
                Quit();
                return "saved and quit";
            default:
                return Press(words[0], args);
        }
    }

    /// <summary>Closing the app sends it to the background first, as a phone does, then quits.</summary>
    static void Quit()
    {
        Engine.Broadcast("OnApplicationPause", true);
        Application.Quit();
    }

    /// <summary>
    /// Calls a public instance method as "TypeName.Method arg ...": it takes the first live script
    /// whose class has exactly that name, then the first method of that name whose parameter count
    /// equals the number of words given.
    /// </summary>
    static string Press(string target, string[] args)
    {
        string[] parts = target.Split('.');
        if (parts.Length != 2)
            return "unknown command: " + target;
        // Methods ending in _Answer cannot be typed, so their effect can only come through the
        // store's answer to a purchase.
        if (parts[1].EndsWith("_Answer"))
            return "refused: only the store's answer to a purchase (PurchaseManager.ProcessPurchase) calls " + parts[1];
        // OrderByDescending puts objects that are active in the hierarchy first, and it is a
        // stable sort, so a script on an inactive object is used only when no active object has
        // one.
        MonoBehaviour script = Engine.AllObjects().OrderByDescending(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<MonoBehaviour>())
            .FirstOrDefault(s => s.GetType().Name == parts[0]);
        if (script == null)
            return "no live script " + parts[0];
        MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        if (method == null)
            return "no public method " + parts[1] + " with " + args.Length + " argument(s) on " + parts[0];
        var values = new List<object>();
        foreach (ParameterInfo p in method.GetParameters())
        {
            // values.Count is the index of the current parameter, so each parameter takes the word
            // at its own position.
            string arg = args[values.Count];
            // For these parameters the word names an object, found by FindObject; Image and
            // Transform parameters get that object's component of the type.
            if (p.ParameterType == typeof(GameObject) || p.ParameterType == typeof(Image) || p.ParameterType == typeof(Transform))
            {
                GameObject go = FindObject(arg);
                if (go == null)
                    return "no object " + arg;
                values.Add(p.ParameterType == typeof(GameObject) ? go : (object)go.GetComponent(p.ParameterType));
            }
            else
                values.Add(Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture));
        }
        // Only exceptions thrown inside the called method are counted here; a failed conversion
        // above throws FormatException or InvalidCastException to Main, which answers it without
        // counting it.
        try
        {
            object result = method.Invoke(script, values.ToArray());
            // A non-void result is printed through string concatenation, for example "ok: 42".
            return method.ReturnType == typeof(void) ? "ok" : "ok: " + result;
        }
        catch (TargetInvocationException e)
        {
            exceptions++;
            return "exception: " + e.InnerException;
        }
    }

    static string WithObject(string name, Action<GameObject> action)
    {
        GameObject go = FindObject(name);
        if (go == null)
            return "no object " + name;
        action(go);
        return "ok";
    }

    /// <summary>By name, or by the end of its path ("Accident01/Second"); active objects first.</summary>
    public static GameObject FindObject(string name)
    {
        // Because a "/" is put before both the path and the name, "Second" matches
        // "Accident01/Second" but not an object named "FirstSecond"; among several matches the
        // first active one in hierarchy order wins.
        return Engine.AllObjects().OrderByDescending(g => g.activeInHierarchy)
            .FirstOrDefault(g => ("/" + PathOf(g)).EndsWith("/" + name));
    }

    static string PathOf(GameObject go)
    {
        // Walks up through the parents to the root, giving for example
        // "Canvas/TravelPanel/Accident01/Second".
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// Goes through every active object in hierarchy order and adds one line for each thing it
    /// shows.
    /// </summary>
    static string Screen()
    {
        var lines = new List<string>();
        foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
        {
            // Only active objects are visited, so an object the scene builder switched off shows
            // as open once something has turned it on.
            if (Scenes.switchedOff.Contains(go))
                lines.Add(PathOf(go) + ": (open)");
            foreach (Button b in go.GetComponents<Button>().Where(b => !b.interactable))
                lines.Add(PathOf(go) + ": (button off)");
            foreach (Text t in go.GetComponents<Text>().Where(t => t.enabled && t.text.Length > 0))
                lines.Add(PathOf(go) + ": " + t.text + (t.color == Color.white ? "" : " " + t.color));
            // An image is listed only when it has a sprite or a colour other than white.
            foreach (Image i in go.GetComponents<Image>().Where(i => i.enabled && (i.sprite != null || i.color != Color.white)))
                lines.Add(PathOf(go) + ": [" + (i.sprite != null ? i.sprite.name : "") + "] " + i.color);
            foreach (AudioSource a in go.GetComponents<AudioSource>().Where(a => a.isPlaying))
                lines.Add(PathOf(go) + ": playing " + (a.clip != null ? a.clip.name : "nothing") + " at volume " + a.volume);
        }
        return string.Join(Environment.NewLine, lines);
    }
}
