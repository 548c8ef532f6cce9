// The stand-in for the engine's player on a phone: boots the game, runs the frame loop and turns
// typed lines into taps, keys, physics contacts, time passing and app pause/resume; `show` prints
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Zero until the first Boot, then the port NtpServer.Start returned; the check keeps a later
    /// Boot from starting another server or setting the import resolver twice, which NativeLibrary
    /// refuses for one assembly.
    /// </summary>
    static int ntpPort;

    /// <summary>Points the game at this machine's stand-ins and loads the first scene.</summary>
    public static void Boot(string prefsPath)
    {
        if (ntpPort == 0)
        {
            ntpPort = NtpServer.Start();
            // Only imports declared against "__Internal" go to the library in the base directory;
            // IntPtr.Zero leaves every other name to the runtime's usual lookup.
            NativeLibrary.SetDllImportResolver(typeof(Main).Assembly, (name, assembly, path) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libreview.so")) : IntPtr.Zero);
        }
        NetworkTime.server = "127.0.0.1";
        NetworkTime.port = ntpPort;
        PlayerPrefs.path = prefsPath;
        Resources.Register("Prefabs/SoundBase", Scenes.SoundBasePrefab());
        Engine.AddScene("Loading", Scenes.Loading);
        Engine.AddScene("Game", Scenes.Game);
        Engine.Load("Loading");
    }

    /// <summary>Runs one typed line; false once the app has quit.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces add no words; a blank line gives no words,
        // FirstOrDefault yields null and nothing runs.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "tap": Tap(words[1], words.Length > 2 ? words[2] : null); break;
                // The name must match a KeyCode member exactly, or Enum.Parse throws an
                // ArgumentException reported below.
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
                case "hit": Engine.Contact(Find(words[1]), Find(words[2])); break;
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "app": Engine.ApplicationPause(words[1] == "pause"); break;
                case "show": Console.Write(Show()); break;
                case "quit": Engine.quitRequested = true; break;
                default: Console.WriteLine("[host] unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException || e is InvalidOperationException)
        {
            // A missing word gives IndexOutOfRangeException, a bad number FormatException, an
            // unknown key or list index ArgumentException, a First with no match
            // InvalidOperationException; other exceptions propagate.
            Console.WriteLine("[host] cannot run \"" + line + "\": " + e.Message);
        }
        // Checked after every line, so a quit requested by game code during any command also ends
        // the loop.
        if (!Engine.quitRequested) return true;
        Engine.ApplicationQuit();
        return false;
    }

    /// <summary>
    /// Finds a public instance method and the first enabled component of that type on an active
    /// object, then refuses in order: no component, a hidden or disabled registered button, a
    /// screen change.
    /// </summary>
    static void Tap(string target, string arg)
    {
        var parts = target.Split('.');
        var type = typeof(Main).Assembly.GetType(parts[0]);
        var method = type?.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        var component = type == null ? null : Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => (MonoBehaviour)o.GetComponent(type)).FirstOrDefault(c => c != null && c.enabled);
        if (method == null || component == null)
            Console.WriteLine("[tap] refused: no active " + target);
        else if (Scenes.buttons.TryGetValue(target, out var button) && !Reachable(button))
            Console.WriteLine("[tap] refused: the button of " + target + " is hidden or disabled");
        else if (!SceneChanger.Instance.eventSystem.enabled)
            Console.WriteLine("[tap] refused: the screen is changing");
        else
        {
            // Only the first parameter is filled: an int takes the parsed argument, e.g. "tap T.M
            // 2" passes 2; any other type takes that component from the first active object named
            // by the argument.
            var parameter = method.GetParameters().FirstOrDefault();
            object value = parameter == null ? null : parameter.ParameterType == typeof(int) ? int.Parse(arg)
                : Engine.Objects.First(o => o.name == arg && o.activeInHierarchy).GetComponent(parameter.ParameterType);
            Engine.Send(component, parts[1], parameter == null ? new object[0] : new[] { value });
        }
    }

    /// <summary>
    /// Active in the hierarchy and, when a Button exists, that Button is enabled and interactable;
    /// an object without a Button needs only to be active.
    /// </summary>
    static bool Reachable(GameObject button)
    {
        var b = button.GetComponent<Button>();
        return button.activeInHierarchy && (b == null || b.enabled && b.interactable);
    }

    static GameObject Find(string name)
    {
        var game = GamePlay.Instance;
        // All digits are joined into the index, so "board12" gives 12 and a name without digits
        // gives 0.
        int index = int.TryParse(new string(name.Where(char.IsDigit).ToArray()), out int i) ? i : 0;
        switch (new string(name.TakeWhile(char.IsLetter).ToArray()))
        {
            case "main": return game.mainBalls[index].gameObject;
            case "board": return game.boardBalls[index].gameObject;
            case "free": return game.freeBalls[index].gameObject;
            case "obstacle": return game.obsticles[index].gameObject;
            case "activator": return game.specialActivators[index].gameObject;
            case "shield": return Engine.Objects.First(o => o.activeInHierarchy && o.GetComponent<Shield>() != null);
            // Any other prefix, including none, falls back to the first active object tagged as
            // the bottom border.
            default: return Engine.Objects.First(o => o.activeInHierarchy && o.CompareTag(Strings.bottomBorder));
        }
    }

    /// <summary>The tree of active objects; like-named siblings fold into one line with a count.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        // Only active roots with children are printed, so childless roots are left out.
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy && o.transform.childCount > 0))
            Print(text, new List<GameObject> { root }, 0);
        var music = SoundBase._Instance;
        text.AppendLine("music " + (music != null && music.musicSource.isPlaying ? "playing" : "stopped"));
        return text.ToString();
    }

    static void Print(StringBuilder text, List<GameObject> same, int depth)
    {
        var go = same[0];
        var label = go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<Text>()?.text;
        var button = go.GetComponent<Button>();
        text.Append(new string(' ', depth * 2) + go.name);
        if (!string.IsNullOrEmpty(label)) text.Append(" \"" + label + "\"");
        if (go.GetComponent<Rigidbody2D>() != null && same.Count == 1) text.Append(" @" + go.transform.position);
        // Printed objects are always active in the hierarchy, so [off] here means the Button is
        // disabled or not interactable.
        if (button != null && !Reachable(go)) text.Append(" [off]");
        if (same.Count > 1) text.Append(" x" + same.Count);
        text.AppendLine();
        // A folded group is not expanded, so children of like-named siblings stay hidden.
        if (same.Count > 1) return;
        var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Where(c => c.activeSelf);
        foreach (var group in children.GroupBy(c => c.name))
            Print(text, group.ToList(), depth + 1);
    }
}
