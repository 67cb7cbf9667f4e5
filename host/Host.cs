// The Unity player's part: makes the persistent managers at boot, loads the scenes that Scenes.cs builds, runs frames,
// and turns commands from standard input into taps, button clicks and waits; `show` prints the screen as text.
// PlayerPrefs last between runs in playerprefs.txt in the working directory.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Commands run strictly in input order, and each one finishes all of its frames before the next
/// line is read, so a script of commands replays the same way every time.
/// </summary>
public static class Host
{
    /// <summary>
    /// This is a relative path, so it resolves against the working directory; each line holds one
    /// key=integer pair, the format that Main both reads and writes.
    /// </summary>
    const string prefsFile = "playerprefs.txt";

    public static void Main(string[] args)
    {
        // Numbers are read and printed the same whatever the locale; LANG still sets the system language.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Exactly two arguments starting with "android" only write settings: no scene boots, and
        // the prefs file is neither read nor written. Any second word other than "cn" selects the
        // overseas values.
        if (args.Length == 2 && args[0] == "android")
        {
            Android(args[1] == "cn");
            return;
        }
        if (File.Exists(prefsFile))
        {
            // Each line must be key=integer with a single '='; otherwise pair[1] is missing or
            // int.Parse throws, and the player never boots.
            foreach (string[] pair in File.ReadAllLines(prefsFile).Select(l => l.Split('=')))
            {
                PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
            }
        }
        // The first argument names the scene to load, StartScene when there is none; further
        // arguments are ignored.
        Boot(args.Length > 0 ? args[0] : "StartScene");
        // ReadLine gives null only at end of input, so the loop ends there and nowhere else.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
        }
        // Saving happens only after input ends; an exception thrown by a command skips it and
        // loses the whole run's prefs.
        File.WriteAllLines(prefsFile, PlayerPrefs.values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>What the editor's menu does: writes the overseas or the Chinese values into the manifest and the project settings.</summary>
    public static void Android(bool chinese)
    {
        AndroidManifestScript script = AndroidManifestScript.getInstance();
        // Both branches pass the same companyName; only the package, key and product name differ.
        if (chinese)
        {
            script.init_pkg_value(script.chinese_packageName, script.chinese_umengKey);
            script.init_pkg_value1(script.chinese_productName, script.companyName, script.chinese_packageName);
        }
        else
        {
            script.init_pkg_value(script.packageName, script.umengKey);
            script.init_pkg_value1(script.productName, script.companyName, script.packageName);
        }
    }

    /// <summary>A new player: the persistent managers and the first scene, then its first 0.1 s.</summary>
    public static void Boot(string scene)
    {
        PlayerLoop.Reset();
        // Registration must come before LoadScene, because LoadSceneAsync logs an error and does
        // nothing for a name missing from SceneManager.scenes.
        Scenes.Register();
        PlayerLoop.Build(() =>
        {
            ADManager ad = new GameObject("ADManager").AddComponent<ADManager>();
            // Only the exact value "CN" selects CN; an unset or any other value selects EN.
            ad.Locale_area = Environment.GetEnvironmentVariable("LOCALE_AREA") == "CN" ? ADManager.gnhw.CN : ADManager.gnhw.EN;
            Transform test = Scenes.Make("ADTest", Scenes.Make("Canvas", ad.transform).transform).transform;
            foreach (string name in new[] { "InsertTest", "bannerTest", "videoTest", "gameCenterDialog" })
            {
                Scenes.Make(name, test, typeof(RectTransform));
            }
            ((RectTransform)test.Find("bannerTest")).rect = new Rect(-540, -75, 1080, 150);
            new GameObject("PayManager").AddComponent<PayManager>();
            LanguageManager language = new GameObject("LanguageManager").AddComponent<LanguageManager>();
            // Only "1" turns on the text dump that LanguageManager.Start performs.
            language.printTextArrr = Environment.GetEnvironmentVariable("PRINT_TEXTS") == "1";
            language.font = new Font("Arial");
        });
        // LoadScene only records the name for the end of a frame; SwapScene follows at once, so
        // the scene exists before the first Step.
        SceneManager.LoadScene(scene);
        PlayerLoop.SwapScene();
        // 0.1 s × 60 gives 6 frames.
        Run("wait 0.1");
    }

    public static void Run(string command)
    {
        // Empty entries are dropped, so a blank or all-space line gives no words and hits case
        // null.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "tap":
                // "tap 2 3" aims at the world point (2, 1.5, 3), just above the cells' raised
                // colliders, seen through the camera tagged MainCamera. A missing coordinate
                // throws.
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(float.Parse(words[1]), 1.5f, float.Parse(words[2])));
                Input.down = true;
                PlayerLoop.Step();
                break;
            case "click":
                // "click Select 3" sends the int 3, "click Select red" sends the string, and
                // "click Select" sends null; any words after the third are ignored.
                object arg = words.Length < 3 ? null : int.TryParse(words[2], out int n) ? n : words[2];
                // When no object is named UI the message is skipped, but the frame still runs.
                GameObject.Find("UI")?.SendMessage(words[1], arg);
                PlayerLoop.Step();
                break;
            case "wait":
                // Rounding seconds×60 gives the frame count: "wait 1.5" runs 90 frames, while
                // "wait 0.001" rounds to 0 and runs none.
                for (int i = 0; i < Math.Round(float.Parse(words[1]) * 60); i++)
                {
                    PlayerLoop.Step();
                }
                break;
            case "show":
                Show();
                break;
            default:
                // Unknown commands print this usage line and advance no frame.
                Console.WriteLine("unknown command: " + command + " (tap X Z, click METHOD [ARG], wait SECONDS, show)");
                break;
        }
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        // The board prints only while a GameManager exists, as in the level scenes; any other
        // scene lists its root cubes instead.
        if (GameManager.instance)
        {
            // Unset cells stay '\0' and print as '.'. Each cube is marked with the first letter of
            // its side's name, so "Players" gives P and "Enemy" gives E, and a later side
            // overwrites an earlier one in the same cell. A cube rounding outside 0–6 throws.
            var board = new char[7, 7];
            foreach (GameObject side in GameManager.instance.mainObjects)
            {
                foreach (Transform cube in side.transform)
                {
                    board[Mathf.RoundToInt(cube.position.x), Mathf.RoundToInt(cube.position.z)] = side.name[0];
                }
            }
            // Rows run from z 6 down to 0, so higher z prints higher up.
            for (int z = 6; z >= 0; z--)
            {
                Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, 7).Select(x => board[x, z] == 0 ? '.' : board[x, z])));
            }
            // Every main object needs a MainParent here, or s.fillBubble throws a
            // NullReferenceException.
            foreach (MainParent side in GameManager.instance.mainObjects.Select(o => o.GetComponent<MainParent>()).Where(s => s.fillBubble))
            {
                FillBubbleTop bubble = side.fillBubble.GetComponent<FillBubbleTop>();
                Console.WriteLine("bubble " + side.name + ": " + bubble.percentageTxt.text + (bubble.crown.enabled ? " crown" : ""));
            }
        }
        else
        {
            foreach (GameObject cube in roots.Where(g => g.GetComponent<MeshRenderer>()))
            {
                Console.WriteLine("cube " + cube.name + " " + cube.transform.position + " " + cube.GetComponent<MeshRenderer>().sharedMaterial.color);
            }
        }
        GameObject ui = GameObject.Find("UI");
        if (ui)
        {
            // Skip(1) drops UI's own Transform, which comes first. In Unity,
            // GetComponentsInChildren without includeInactive leaves out inactive objects, so this
            // lists only what is showing.
            Console.WriteLine("visible: " + string.Join(", ", ui.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name)));
        }
        // The roots come from GetRootGameObjects, which excludes objects kept by
        // DontDestroyOnLoad, so the managers' texts are left out.
        Console.WriteLine("texts: " + string.Join(" | ", roots.SelectMany(g => g.GetComponentsInChildren<Text>()).Select(t => t.text)));
    }
}
