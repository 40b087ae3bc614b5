// The console player: Unity's part, nothing more. It loads Assembly-CSharp, runs its
// [RuntimeInitializeOnLoadMethod] methods, loads build scene 0, then reads commands, one a line:
//   click <path> [<path>] a tap on that UI object, or a touch pressed on the first and lifted on
//                         the second
//   wait <seconds>        advance simulated time
//   key <KeyCode> [secs]  hold a key that long (one frame by default)
//   screen                print the active UI: each visible object's path with its text or sprite
//   quit                  Application.Quit
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Player
{
    static int Main()
    {
        Host.Boot(Assembly.Load("Assembly-CSharp"));
        Host.Frame();
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    string[] paths = arg.Split(' ');
                    GameObject[] targets = paths.Select(Host.Find).ToArray();
                    if (targets.Contains(null)) { Console.WriteLine("no active object " + arg); break; }
                    Host.Click(targets[0], targets.Length > 1 ? targets[1] : null);
                    break;
                case "wait":
                    Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "key":
                    string[] k = arg.Split(' ');
                    KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), k[0], true);
                    Input.SetKey(code, true);
                    if (k.Length > 1) Host.Run(float.Parse(k[1], CultureInfo.InvariantCulture)); else Host.Frame();
                    Input.SetKey(code, false);
                    Host.Frame();
                    break;
                case "screen":
                    foreach (GameObject root in Host.Roots()) Print(root);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("commands: click <path> [<path>], wait <seconds>, key <KeyCode> [seconds], screen, quit");
                    break;
            }
        }
        if (!Host.quitRequested) Application.Quit();
        return 0;
    }

    /// <summary>Objects with a shown text or sprite, and those a tap reaches (marked *).</summary>
    static void Print(GameObject go)
    {
        if (!go.activeInHierarchy) return;
        string shown = null;
        bool tappable = false;
        foreach (Component c in go.GetComponents<Component>())
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled) continue;
            Type t = c.GetType();
            string text = Member(c, "text"), sprite = Member(c, "spriteName");
            if (!string.IsNullOrEmpty(text)) shown = "\"" + text.Replace("\n", "\\n") + "\"";
            else if (!string.IsNullOrEmpty(sprite) && shown == null) shown = "[" + sprite + "]";
            if (t.Name == "UIButton" || t.Name == "UIEventTrigger") tappable = true;
        }
        if (shown != null || tappable)
            Console.WriteLine(Host.PathOf(go) + (tappable ? " *" : "") + (shown != null ? " " + shown : ""));
        foreach (Transform child in go.transform) Print(child.gameObject);
    }

    static string Member(Component c, string name)
    {
        FieldInfo f = c.GetType().GetField(name);
        if (f != null && f.FieldType == typeof(string)) return (string)f.GetValue(c);
        PropertyInfo p = c.GetType().GetProperty(name);
        return p != null && p.PropertyType == typeof(string) ? (string)p.GetValue(c) : null;
    }
}
