// The start: does the engine's part for the game's scripts. It builds each scene by name (Scenes.cs),
// runs the frame loop on game time, and reads the player's commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.BuildScene = Scenes.Build;
        Engine.LoadNow(args.Length > 0 ? args[0] : "0.CheckVersion");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("command failed: " + e.Message); }
        }
        PlayerPrefs.Save();
    }

    static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameStep);
                for (int i = 0; i < frames; i++) Engine.Step();
                break;
            case "key":
                Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Step();
                break;
            case "touch":
                Input.Tap();
                Engine.Step();
                break;
            case "type":
                InputField field = Named(words[1]).GetComponent<InputField>();
                field.text = rest.Substring(words[1].Length).Trim();
                foreach (Action<string> end in field.onEndEdit.ToList()) end(field.text);
                break;
            case "click":
                Button button = Named(words[1]).GetComponent<Button>();
                if (button.enabled && button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke();
                else Console.WriteLine(words[1] + " does not respond");
                break;
            case "call":
                Call(words);
                break;
            case "show":
                Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                if (words.Length > 1) Show(Named(words[1]), 0);
                else foreach (GameObject g in Engine.AllObjects(true).Where(g => g.transform.parent == null).ToList()) Show(g, 0);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>The object of that name, NAME#N the Nth in the scene's order.</summary>
    static GameObject Named(string name)
    {
        int n = Numbered(ref name);
        GameObject found = Engine.AllObjects(true).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    /// <summary>The N of NAME#N (1 when there is none), leaving NAME.</summary>
    static int Numbered(ref string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash <= 0) return 1;
        int n = int.Parse(name.Substring(hash + 1));
        name = name.Substring(0, hash);
        return n;
    }

    static void Call(string[] words)
    {
        string target = words[1].Substring(0, words[1].LastIndexOf('.'));
        string method = words[1].Substring(target.Length + 1);
        int n = Numbered(ref target);
        Type type = typeof(Program).Assembly.GetTypes().FirstOrDefault(t => t.Name == target && typeof(MonoBehaviour).IsAssignableFrom(t));
        if (type == null) throw new ArgumentException("no script type " + target);
        MonoBehaviour script = Engine.AllObjects(true).SelectMany(g => g.GetComponents(type)).Skip(n - 1).FirstOrDefault() as MonoBehaviour;
        if (script == null) throw new ArgumentException("no " + target + " #" + n + " in the scene");
        string[] args = words.Skip(2).ToArray();
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == method && (x.GetParameters().Length == args.Length || (x.GetParameters().Length == 1 && args.Length > 1)));
        if (m == null) throw new ArgumentException("no public method " + method + " taking " + args.Length + " arguments");
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length == 1 && args.Length > 1) args = new[] { string.Join(" ", args) };
        object[] values = ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        try { m.Invoke(script, values); }
        catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(string)) return arg;
        if (type == typeof(int)) return int.Parse(arg);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type == typeof(GameObject)) return Named(arg);
        if (typeof(Component).IsAssignableFrom(type)) return Named(arg).GetComponents(type).FirstOrDefault();
        throw new ArgumentException("cannot pass " + arg + " as " + type.Name);
    }

    static void Show(GameObject g, int depth)
    {
        var line = new StringBuilder(new string(' ', depth * 2) + g.name);
        if (!g.activeSelf) line.Append(" (inactive)");
        Vector3 s = g.transform.localScale;
        if (s.x != 1 || s.y != 1 || s.z != 1) line.Append(" (scale " + F(s.x) + "," + F(s.y) + "," + F(s.z) + ")");
        Vector3 p = g.transform.localPosition;
        if (p.x != 0 || p.y != 0) line.Append(" (at " + F(p.x) + "," + F(p.y) + ")");
        string[] scripts = g.GetComponents(typeof(MonoBehaviour)).Select(c => c.GetType().Name).ToArray();
        if (scripts.Length > 0) line.Append(" [" + string.Join(", ", scripts) + "]");
        foreach (Component c in g.GetComponents(typeof(Component)))
        {
            string off = c is Behaviour b && !b.enabled ? ", off" : "";
            if (c is Text t) line.Append(" Text \"" + Esc(t.text) + "\"" + Colour(t.color) + off);
            else if (c is InputField f) line.Append(" InputField \"" + Esc(f.text) + "\"");
            else if (c is Image i) line.Append(" Image(" + Picture(i.sprite) + (i.fillAmount != 1 ? ", fill " + F(i.fillAmount) : "") + Colour(i.color) + off + ")");
            else if (c is RawImage r) line.Append(" RawImage(" + Picture(r.texture) + Colour(r.color) + off + ")");
            else if (c is Button bt) line.Append(" Button" + (!bt.interactable ? "(locked" + off + ")" : off != "" ? "(off)" : ""));
            else if (c is AudioSource a) line.Append(" AudioSource(" + (a.isPlaying ? "playing" : "paused") + ")");
            else if (c is CanvasGroup cg && cg.alpha != 1) line.Append(" CanvasGroup(alpha " + F(cg.alpha) + ")");
        }
        Console.WriteLine(line);
        foreach (Transform child in g.transform) Show(child.gameObject, depth + 1);
    }

    static string F(float v) { return Math.Round(v, 2).ToString(CultureInfo.InvariantCulture); }
    static string Esc(string s) { return (s ?? "").Replace("\n", "\\n"); }
    static string Colour(Color c) { return c == Color.white ? "" : ", " + c; }
    static string Picture(UnityEngine.Object o)
    {
        if (o == null) return "none";
        if (o.name != "") return o.name;
        Texture t = o is Sprite sp ? sp.texture : o as Texture;
        if (t != null && t.name != "") return t.name;
        return t == null ? "image" : "image " + t.width + "x" + t.height;
    }
}
