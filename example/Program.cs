using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player's part. Registers the scenes in build order, loads init, then runs frames and
/// reads one command a line from standard input until its end or until the game quits. With --editor it builds the
/// level editor instead of the scenes.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.PersistentDataPath = System.IO.Path.GetFullPath("save");
        bool editor = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
                Engine.PersistentDataPath = System.IO.Path.GetFullPath(args[++i]);
            else if (args[i] == "--portrait")
                Screen.SetResolution(1080, 1920, true);
            else if (args[i] == "--editor")
                editor = true;
            else
                Console.WriteLine("unknown option: " + args[i]);
        }

        Data.Create();
        Engine.RegisterScene("init", Scenes.Init);
        Engine.RegisterScene("menu", Scenes.Menu);
        Engine.RegisterScene("game", Scenes.Game);
        Engine.RegisterScene("credits", Scenes.Credits);
        if (editor)
            Editor.Create();
        else
            SceneManager.LoadScene("init");
        Engine.Frame();

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
                continue;
            try
            {
                if (!Run(w))
                    Console.WriteLine("error: " + line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
        }
    }

    /// <summary>Does one command; false for a mistyped one or an unknown name. An input command is followed by
    /// one frame, in which the game sees it.</summary>
    static bool Run(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : null;
        string rest = w.Length > 1 ? string.Join(" ", w.Skip(1)) : null;
        switch (w[0])
        {
            case "wait" when w.Length == 2: Engine.Run(float.Parse(arg)); return true;
            case "dump": return Dump(rest);
            case "quit": Engine.QuitRequested = true; return true;
            case "press" when w.Length == 2: Engine.PressButton(arg); break;
            case "key" when w.Length == 2 && Enum.TryParse(arg, out KeyCode key): Engine.PressKey(key); break;
            case "scroll" when w.Length == 2: Engine.Scroll(float.Parse(arg)); break;
            case "axis" when w.Length % 2 == 1 && w.Length > 1:
                for (int i = 1; i < w.Length; i += 2)
                    Engine.SetAxis(w[i], float.Parse(w[i + 1]));
                break;
            case "drag" when w.Length == 3: Engine.Drag(float.Parse(arg), float.Parse(w[2])); break;
            case "submit" when w.Length == 1: Engine.Submit(); break;
            case "click" when rest != null:
                GameObject button = Find(rest, go => go.GetComponent<Button>() != null);
                if (button == null)
                    return false;
                Engine.Click(button);
                break;
            case "select" when rest != null:
                GameObject selected = Find(rest, go => true);
                if (selected == null)
                    return false;
                Engine.Select(selected);
                break;
            default:
                return Editor.Run(w);
        }
        Engine.Frame();
        return true;
    }

    /// <summary>The first active object of that name that matches.</summary>
    static GameObject Find(string name, Func<GameObject, bool> match)
    {
        return Engine.Roots.SelectMany(Tree).FirstOrDefault(go => go.name == name && match(go));
    }

    static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go)
    {
        if (!go.activeInHierarchy)
            yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject child in Tree(go.transform.GetChild(i).gameObject))
                yield return child;
    }

    /// <summary>Prints the active objects under the named one (or all), indented by depth, with their text, button
    /// state and world position.</summary>
    static bool Dump(string name)
    {
        GameObject[] roots = name == null ? Engine.Roots.ToArray() : new[] { Find(name, go => true) };
        if (roots[0] == null)
            return false;
        foreach (GameObject root in roots)
            Print(root, 0);
        return true;
    }

    static void Print(GameObject go, int depth)
    {
        if (!go.activeInHierarchy)
            return;
        string line = new string(' ', depth * 2) + go.name;
        TMP_Text text = go.GetComponent<TMP_Text>();
        if (text != null && text.text.Length > 0)
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Button button = go.GetComponent<Button>();
        if (button != null)
            line += button.IsInteractable() ? " [button]" : " [button off]";
        Vector3 p = go.transform.position;
        Console.WriteLine(line + string.Format(" ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
        for (int i = 0; i < go.transform.childCount; i++)
            Print(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
