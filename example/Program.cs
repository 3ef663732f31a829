// The host: does what the Unity player does for this game. It loads StartScene, then runs the commands it reads,
// one a line, from standard input (see README). The save folder is the option --save DIR.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        // The option's value is the next argument, and persistentDataPath is set before StartScene
        // loads, so everything the game saves or reads there uses DIR.
        int save = Array.IndexOf(args, "--save");
        if (save >= 0)
        {
            Application.persistentDataPath = args[save + 1];
        }
        SceneManager.LoadScene("StartScene");
        // One frame runs right after the load, so the start scene has had a frame before the first
        // command is read.
        EngineLoop.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word begins with "#" are skipped without being
            // echoed.
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                continue;
            }
            // Each command is echoed with "> " in front, so the output that follows can be matched
            // to the command that produced it.
            Console.WriteLine("> " + line.Trim());
            // A failing command only prints "host: " and its message, and reading goes on. For
            // example, "click Nope" prints "host: no active object at Nope".
            try
            {
                if (!Run(w, line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("host: " + e.Message);
            }
        }
        // Reached either at the end of input or after "quit".
        Application.Quit();
    }

    static bool Run(string[] w, string line)
    {
        // rest is the line after the command word with its inner spaces kept, so object paths may
        // contain spaces. For example, "click Canvas/Start Btn" gives "Canvas/Start Btn".
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "wait":
                EngineLoop.Run(Number(w[1]));
                break;
            case "click":
                // Click, press and release each pass a new PointerEventData to every component on
                // the object that implements the interface, then run one frame.
                Send<IPointerClickHandler>(rest, h => h.OnPointerClick(new PointerEventData(null)));
                EngineLoop.Frame();
                break;
            case "press":
                Send<IPointerDownHandler>(rest, h => h.OnPointerDown(new PointerEventData(null)));
                EngineLoop.Frame();
                break;
            case "release":
                Send<IPointerUpHandler>(rest, h => h.OnPointerUp(new PointerEventData(null)));
                EngineLoop.Frame();
                break;
            case "slide":
                // The last word is the value and everything before the last space is the path. For
                // example, "slide Canvas/Music 0.5" sets the slider on Canvas/Music to 0.5.
                Find(rest.Substring(0, rest.LastIndexOf(' '))).GetComponent<Slider>().value = Number(w[w.Length - 1]);
                EngineLoop.Frame();
                break;
            case "key":
                // The key name is matched ignoring case. For example, "key space down" holds
                // KeyCode.Space, and any third word other than "down" releases the key.
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w[2] == "down");
                EngineLoop.Frame();
                break;
            case "axis":
                // Unlike the other input commands, axis runs no frame; the values take effect at
                // the next wait or frame.
                ETCInput.SetAxis("Horizontal", Number(w[1]));
                ETCInput.SetAxis("Vertical", Number(w[2]));
                break;
            case "pause":
            case "resume":
                EngineLoop.Pause(w[0] == "pause");
                break;
            case "show":
                // With a path, only that object's tree is printed; without one, every root
                // transform that FindObjectsOfType returns is printed.
                foreach (Transform t in rest.Length > 0 ? new[] { Find(rest).transform }
                    : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray())
                {
                    Show(t, 0);
                }
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("host: unknown command " + w[0]);
                break;
        }
        return true;
    }

    static float Number(string s)
    {
        // The invariant culture makes "0.5" parse the same on any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string path)
    {
        // GameObject.Find sees only active objects, so an inactive target also gives this error.
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new Exception("no active object at " + path);
        }
        return go;
    }

    static void Send<T>(string path, Action<T> send)
    {
        // Throws when no component on the object implements T, so a command sent to the wrong
        // object is reported.
        T[] handlers = Find(path).GetComponents<T>();
        if (handlers.Length == 0)
        {
            throw new Exception("nothing at " + path + " takes that");
        }
        foreach (T h in handlers)
        {
            send(h);
        }
    }

    // The active tree under t, with each object's position and the values of its UI parts.
    static void Show(Transform t, int depth)
    {
        // Each level of depth adds two spaces of indent before the name and world position.
        string s = new string(' ', depth * 2) + t.name + " " + t.position;
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text)
            {
                s += " Text=\"" + text.text + "\"";
            }
            else if (c is Slider slider)
            {
                s += " Slider=" + slider.value + "/" + slider.maxValue;
            }
            else if (c is Toggle toggle)
            {
                s += " Toggle=" + toggle.isOn;
            }
            else if (c is Image image)
            {
                // The fill amount is printed only when it is below 1.
                s += " Image=" + (image.sprite == null ? "none" : image.sprite.name) + (image.fillAmount < 1 ? " fill=" + image.fillAmount : "");
            }
        }
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++)
        {
            // Inactive children and everything under them are left out.
            if (t.GetChild(i).gameObject.activeSelf)
            {
                Show(t.GetChild(i), depth + 1);
            }
        }
    }
}
