// The host's part that Unity's player would be: the player's taps, drags, typing and waits as commands, for Program and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command returns a message: an empty string on success (from Frame) and a short reason
/// otherwise, so callers print only what is non-empty. Run turns a text line into one of these
/// calls.
/// </summary>
public static class Commands
{
    public static void Start()
    {
        // Builders are registered before the first load, so the name "Intro" resolves to a scene.
        Scenes.Register();
        Host.LoadScene("Intro");
    }

    /// <summary>
    /// Advances the game clock by the given seconds, without the extra frame the other commands
    /// add.
    /// </summary>
    public static void Wait(float seconds) { Host.Run(seconds); }

    /// <summary>Host.Find, plus "Name[i]" for the i-th (from 0) of the objects so named, e.g. "Content/PlaneItem(Clone)[2]".</summary>
    public static GameObject Find(string path)
    {
        // Paths without an index go to Host.Find unchanged. If any part has an index, every part
        // is matched from the scene roots down, one level per part, so the path must start at a
        // root.
        if (!path.Contains("[")) return Host.Find(path);
        IEnumerable<Transform> candidates = Host.Roots.Select(r => r.transform);
        Transform found = null;
        foreach (string part in path.Trim('/').Split('/'))
        {
            Match m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
            // A part without an index takes the first object of that exact name. For
            // "PlaneItem(Clone)[2]" the regex gives the name "PlaneItem(Clone)" and index 2, so
            // the third such child is taken; too few matches give null. Child enumeration includes
            // inactive objects, so they count toward the index.
            found = candidates.Where(t => t.name == (m.Success ? m.Groups[1].Value : part)).ElementAtOrDefault(m.Success ? int.Parse(m.Groups[2].Value) : 0);
            if (found == null) return null;
            // Only the children of the match are searched for the next part.
            candidates = found.Cast<Transform>();
        }
        return found.gameObject;
    }

    // One frame, so that deferred Destroy calls and scene loads apply.
    static string Frame()
    {
        // The empty result doubles as the success message of the commands that end with it.
        Host.Run(Host.FrameTime);
        return "";
    }

    /// <summary>Clicks an active, interactable Button, else sends OnMouseDown and OnMouseUp.</summary>
    public static string Tap(string path)
    {
        GameObject go = Find(path);
        if (go == null) return "no object at " + path;
        if (!go.activeInHierarchy) return path + " is inactive";
        Button button = go.GetComponent<Button>();
        // A Button is clicked only when it is active, enabled and interactable. Otherwise the
        // mouse messages are tried, and OnMouseUp is sent only when OnMouseDown was taken.
        if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        else if (Host.Mouse(go, "OnMouseDown")) Host.Mouse(go, "OnMouseUp");
        else return path + (button != null ? " is not interactable" : " takes no taps");
        return Frame();
    }

    /// <summary>Presses on path, moves the mouse to toPath's position and releases there.</summary>
    public static string Drag(string path, string toPath)
    {
        GameObject go = Find(path), target = Find(toPath);
        if (go == null) return "no object at " + path;
        if (target == null) return "no object at " + toPath;
        // The press must be taken before anything moves. The mouse position is set to the target's
        // world position before OnMouseDrag, so the drag sees where it ends.
        if (!Host.Mouse(go, "OnMouseDown")) return path + " takes no drags";
        Input.mousePosition = target.transform.position;
        Host.Mouse(go, "OnMouseDrag");
        Host.Mouse(go, "OnMouseUp");
        return Frame();
    }

    public static string Type(string path, string text)
    {
        GameObject go = Find(path);
        // A missing object and an object with no InputField give the same message.
        InputField field = go == null ? null : go.GetComponent<InputField>();
        if (field == null) return "no input field at " + path;
        field.text = text;
        return Frame();
    }

    public static string Trigger(string path, string tag)
    {
        GameObject go = Find(path);
        if (go == null) return "no object at " + path;
        Host.Trigger(go, tag);
        return Frame();
    }

    public static void Pause()
    {
        Host.Pause(true);
        // Like the other commands, the switch is followed by one frame.
        Frame();
    }

    public static void Resume()
    {
        Host.Pause(false);
        Frame();
    }

    public static void Quit() { Host.Quit(); }

    /// <summary>The active objects under path (or all roots), one a line, indented by depth.</summary>
    public static string Show(string path = null)
    {
        StringBuilder sb = new StringBuilder();
        if (string.IsNullOrEmpty(path))
        {
            foreach (GameObject root in Host.Roots) Describe(root.transform, 0, sb);
        }
        else
        {
            GameObject go = Find(path);
            if (go == null) return "no object at " + path;
            if (!go.activeInHierarchy) return path + " is inactive";
            Describe(go.transform, 0, sb);
        }
        // Drops the last newline; with nothing active the result is empty.
        return sb.ToString().TrimEnd('\n');
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        // An inactive object hides its whole subtree, children included.
        if (!go.activeInHierarchy) return;
        sb.Append(' ', depth * 2).Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        InputField input = go.GetComponent<InputField>();
        if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
        Image image = go.GetComponent<Image>();
        // Fill is shown only below 1, in invariant culture with up to two decimals: 0.333 gives
        // "fill=0.33" and 0.5 gives "fill=0.5".
        if (image != null && image.fillAmount < 1) sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        Button button = go.GetComponent<Button>();
        if (button != null) sb.Append(button.interactable ? " [on]" : " [off]");
        Plane plane = go.GetComponent<Plane>();
        // A plane line reads like "Plane level=3 flying".
        if (plane != null) sb.Append(" level=").Append(plane.level).Append(plane.flying ? " flying" : "");
        sb.Append('\n');
        foreach (Transform child in t) Describe(child, depth + 1, sb);
    }

    /// <summary>
    /// The keys are the accepted commands. The values are the usage lines shown on errors, and they
    /// are listed in this order for an unknown command.
    /// </summary>
    static readonly Dictionary<string, string> usage = new Dictionary<string, string>
    {
        ["wait"] = "wait SECONDS", ["tap"] = "tap PATH", ["drag"] = "drag PATH TO_PATH", ["type"] = "type PATH TEXT",
        ["trigger"] = "trigger PATH TAG", ["pause"] = "pause", ["resume"] = "resume", ["show"] = "show [PATH]", ["quit"] = "quit",
    };

    /// <summary>
    /// Runs one command line; output is what it prints. Returns false for quit. A word may be quoted
    /// ("Main Camera"); tap and show take the rest of the line as the path, type the rest as the text.
    /// </summary>
    public static bool Run(string line, out string output)
    {
        output = "";
        // Each word is either a quoted run, kept with its quotes, or a run of non-space
        // characters: tap "Main Camera" gives two words.
        List<Match> words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().ToList();
        if (words.Count == 0) return true;
        string Arg(int i) { return i < words.Count ? words[i].Value.Trim('"') : null; }
        // Rest reads the raw line from word i to its end, so "tap Canvas/Shop Btn" keeps the space
        // and gives "Canvas/Shop Btn"; only quotes at the two ends are removed.
        string Rest(int i) { return i < words.Count ? line.Substring(words[i].Index).Trim().Trim('"') : null; }
        string command = words[0].Value;
        if (!usage.ContainsKey(command))
        {
            output = "unknown command: " + command + " (commands: " + string.Join(", ", usage.Values) + ")";
            return true;
        }
        // Required argument counts are 2 for drag and trigger, 1 for wait, tap and type, and 0 for
        // the rest. A type command without text gets an empty string.
        int needed = command == "drag" || command == "trigger" ? 2 : command == "wait" || command == "tap" || command == "type" ? 1 : 0;
        if (words.Count - 1 < needed)
        {
            output = "usage: " + usage[command];
            return true;
        }
        // Any exception thrown by a command becomes an error line, and the session continues.
        try
        {
            switch (command)
            {
                case "wait":
                    // A number that fails to parse under invariant culture shows the usage line
                    // and waits for nothing.
                    if (!float.TryParse(Arg(1), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) output = "usage: " + usage[command];
                    else Wait(seconds);
                    break;
                case "tap": output = Tap(Rest(1)); break;
                case "drag": output = Drag(Arg(1), Arg(2)); break;
                case "type": output = Type(Arg(1), Rest(2) ?? ""); break;
                case "trigger": output = Trigger(Arg(1), Arg(2)); break;
                case "pause": Pause(); break;
                case "resume": Resume(); break;
                case "show": output = Show(Rest(1)); break;
                // quit is the only case that returns false, and its output stays empty.
                case "quit": return false;
            }
        }
        catch (Exception e)
        {
            output = "error: " + e.GetType().Name + ": " + e.Message;
        }
        return true;
    }
}
