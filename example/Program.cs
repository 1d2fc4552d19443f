// The host: what Unity and the phone would do. It registers the scenes, sets the platform to Android,
// runs the frames at a fixed step and reads commands from standard input:
//   wait SECONDS | click NAME | key A|D|W|S | net on|off | show | quit
// Options: --data DIR (persistentDataPath), --cheat (MainScript.Cheat).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the engine from command-line options and from one text command per standard-input line,
/// and prints what the shown windows hold.
/// </summary>
static class Program
{
    /// <summary>
    /// A window whose local y equals this value counts as not shown even while active; Shown
    /// compares with !=, so any other y, such as 3999.9, counts as shown.
    /// </summary>
    const float Hidden = 4000f;

    static int Main(string[] args)
    {
        // The default data folder is "racer-data" under the current directory and is used unless
        // --data names another.
        string data = Path.Combine(Environment.CurrentDirectory, "racer-data");
        // --data takes the next argument through ++i, so that value is never read as an option; a
        // trailing --data with no value is ignored, and any unknown argument is skipped without a
        // message.
        for (int i = 0; i < args.Length; i++)
        {
            // Scene.Cheat is set here, before any scene is built, because Scene.Racer copies it
            // into MainScript when the game scene is made.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--cheat") Scene.Cheat = true;
        }
        // GetFullPath resolves a relative folder against the current directory, so "--data out"
        // becomes an absolute path.
        Application.persistentDataPath = Path.GetFullPath(data);
        Application.platform = RuntimePlatform.Android;

        // Both scene builders are registered by name before the first load, so a later load of
        // "Racer" can find its builder.
        Engine.RegisterScene("StartScene", Scene.Start);
        Engine.RegisterScene("Racer", Scene.Racer);
        Engine.LoadScene("StartScene");
        // Half a second of frames runs before the first command is read.
        Engine.Run(0.5f);

        string line;
        // The loop ends on a quit request or at the end of input, when ReadLine returns null.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // With a count of 2 the first word is the command and the rest stays whole, so "click
            // Main Camera" gives the argument "Main Camera".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // A command given without an argument gets the empty string.
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait":
                    // Parsed with the invariant culture, so "0.5" means half a second under any
                    // locale; text that is not a number makes float.Parse throw.
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    GameObject target = Resolve(arg);
                    if (target == null || !Engine.Click(target)) Console.WriteLine("! nothing to click: " + arg);
                    break;
                case "key":
                    // The argument is upper-cased, so "key a" gives KeyCode A; a name that is not
                    // in KeyCode makes Enum.Parse throw. One Step follows so the press falls
                    // within a frame.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg.ToUpperInvariant()));
                    Engine.Step();
                    break;
                case "net":
                    // Only "off" cuts the network; any other argument, the empty one included,
                    // makes it reachable over the local network.
                    Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Engine.Quit();
                    break;
                default:
                    Console.WriteLine("! unknown command: " + words[0]);
                    break;
            }
        }
        // Quit is called once when input runs out without a quit command.
        if (!Engine.QuitRequested) Engine.Quit();
        return 0;
    }

    /// <summary>The windows: the children of the canvas.</summary>
    static IEnumerable<GameObject> Windows()
    {
        GameObject canvas = GameObject.Find("/GameSingleton/UIRoot/Canvas");
        // Before the game scene exists there is no canvas, so no windows are listed and no click
        // by name can resolve.
        if (canvas == null) yield break;
        foreach (Transform t in canvas.transform) yield return t.gameObject;
    }

    static bool Shown(GameObject wnd)
    {
        return wnd.activeInHierarchy && wnd.transform.localPosition.y != Hidden;
    }

    /// <summary>
    /// Builds the path from the window down, e.g. TxtCoin under CoinIcon under HomeWnd gives
    /// "HomeWnd/CoinIcon/TxtCoin". For the window itself the walk climbs to the root, so the path
    /// still ends in the window's name.
    /// </summary>
    static string PathIn(GameObject wnd, GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null && t.gameObject != wnd; t = t.parent) path = t.name + "/" + path;
        return wnd.name + "/" + path;
    }

    /// <summary>An object by /path, else by name or path end in the shown windows (a hidden window
    /// can't be clicked).</summary>
    static GameObject Resolve(string name)
    {
        // A leading slash skips the window search and asks GameObject.Find for that absolute path.
        if (name.StartsWith("/")) return GameObject.Find(name);
        // Matching is by whole trailing path segments, so "BtnClose" matches "StoreWnd/BtnClose"
        // but "Close" does not. Windows are searched in canvas order and the first match wins, so
        // "PrizeWnd/BtnClose" picks one of several close buttons.
        foreach (GameObject wnd in Windows().Where(Shown))
            foreach (Transform t in wnd.GetComponentsInChildren<Transform>())
                if (("/" + PathIn(wnd, t.gameObject)).EndsWith("/" + name)) return t.gameObject;
        return null;
    }

    /// <summary>Every shown window: its texts, its inactive named children, its grayed images, its progress
    /// bars; then the music, and in a race the track's blocks and the police car's distance behind the player.</summary>
    static void Show()
    {
        foreach (GameObject wnd in Windows().Where(Shown))
        {
            Console.WriteLine("[" + wnd.name + "]");
            RawImage own = wnd.GetComponent<RawImage>();
            if (own != null && own.texture != null) Console.WriteLine(wnd.name + " texture = " + own.texture.name);
            // Passing true includes inactive children, so they can be reported as inactive.
            foreach (Transform t in wnd.GetComponentsInChildren<Transform>(true))
            {
                GameObject go = t.gameObject;
                if (go == wnd) continue;
                // Only objects switched off themselves are reported; children under an inactive
                // parent are then skipped without a line.
                if (!go.activeSelf) Console.WriteLine(PathIn(wnd, go) + " (inactive)");
                if (!go.activeInHierarchy) continue;
                Text text = go.GetComponent<Text>();
                if (text != null) Console.WriteLine(PathIn(wnd, go) + " = " + text.text);
                RawImage img = go.GetComponent<RawImage>();
                // A RawImage with a material set is reported as gray.
                if (img != null && img.material != null) Console.WriteLine(PathIn(wnd, go) + " (gray)");
                ProgressBar bar = go.GetComponent<ProgressBar>();
                // The fill is the bar's x over the bar image's width, e.g. x 100 on the 400-wide
                // bar gives 25%.
                if (bar != null) Console.WriteLine(PathIn(wnd, go) + " = " + Mathf.RoundToInt(100 * bar.goProgreesBar.transform.localPosition.x
                    / bar.goProgreesBar.GetComponent<RawImage>().rectTransform.rect.width) + "%");
            }
        }
        GameObject musicGo = GameObject.Find("/GameSingleton/G_Mgr/Music");
        AudioSource music = musicGo != null ? musicGo.GetComponent<AudioSource>() : null;
        if (music != null)
            Console.WriteLine("music = " + (music.clip != null ? music.clip.name : "none") + (music.isPlaying ? " (playing)" : " (stopped)"));
        // Block numbers come from object names such as "Floor_12_3": Substring(6) drops "Floor_"
        // and the part before the next underscore gives 12.
        List<int> blocks = Engine.SceneObjects(false).Where(go => go.name.StartsWith("Floor_"))
            .Select(go => int.Parse(go.name.Substring(6).Split('_')[0])).OrderBy(i => i).ToList();
        if (blocks.Count > 0) Console.WriteLine("track = " + blocks.First() + ".." + blocks.Last() + " (" + blocks.Count + " blocks)");
        GameObject player = GameObject.Find("/PreCache/Player0");
        GameObject police = GameObject.Find("/PreCache/Police");
        // The police line needs a track as well as both cars, e.g. player z 50 and police z 42.5
        // print "police = 7.5 behind".
        if (blocks.Count > 0 && player != null && police != null)
            Console.WriteLine("police = " + (player.transform.position.z - police.transform.position.z).ToString("F1", CultureInfo.InvariantCulture) + " behind");
    }
}
