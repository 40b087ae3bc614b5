// The console player: Unity's part, nothing more. It loads Assembly-CSharp, runs its
// [RuntimeInitializeOnLoadMethod] methods, loads build scene 0, then reads commands, one a line:
//   click <path> [<path>] a tap on that UI object, or a touch pressed on the first and lifted on
//                         the second
//   hold <path> <secs>    a touch kept pressed on that UI object that long, then lifted
//   drag <path> <dx> <dy> [secs]  a touch pressed on that UI object, moved that many pixels over
//                         the time (0.5 s by default), and lifted
//   wait <seconds>        advance simulated time
//   key <KeyCode> [secs]  hold a key that long (one frame by default)
//   screen                print the active UI: each visible object's path with its text or sprite,
//                         then what the main camera sees: the object in the middle of the view, where
//                         it is and where it heads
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
        Host.Run(0.2f);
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
                case "hold":
                    string[] held = arg.Split(' ');
                    GameObject pressed = Host.Find(held[0]);
                    if (pressed == null) { Console.WriteLine("no active object " + held[0]); break; }
                    Host.Hold(pressed, float.Parse(held[1], CultureInfo.InvariantCulture));
                    break;
                case "drag":
                    string[] d = arg.Split(' ');
                    GameObject dragged = Host.Find(d[0]);
                    if (dragged == null) { Console.WriteLine("no active object " + d[0]); break; }
                    Vector2 by = new Vector2(float.Parse(d[1], CultureInfo.InvariantCulture), float.Parse(d[2], CultureInfo.InvariantCulture));
                    Host.Drag(dragged, by, d.Length > 3 ? float.Parse(d[3], CultureInfo.InvariantCulture) : 0.5f);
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
                    foreach (string shown in Host.Screen()) Console.WriteLine(shown);
                    Camera view = Camera.main;
                    RaycastHit hit;
                    if (view != null && Physics.Raycast(view.transform.position, view.transform.forward, out hit, 200) && hit.collider != null)
                        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "view: {0} at ({1:F0}, {2:F0}) heading {3:F0} degrees",
                            hit.transform.name, hit.transform.position.x, hit.transform.position.z, hit.transform.eulerAngles.y));
                    else if (view != null)
                        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "view: camera at ({0:F0}, {1:F0}) looking {2:F0} degrees",
                            view.transform.position.x, view.transform.position.z, view.transform.eulerAngles.y));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("commands: click <path> [<path>], hold <path> <seconds>, drag <path> <dx> <dy> [seconds], wait <seconds>, key <KeyCode> [seconds], screen, quit");
                    break;
            }
        }
        if (!Host.quitRequested) Application.Quit();
        return 0;
    }
}
