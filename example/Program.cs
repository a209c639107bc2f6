// The start: does Unity's part for the game in src/. It registers one scene builder per scene in
// build order, loads Main_level, runs frames at 60 a second and takes typed commands.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // The builders must be registered before the first scene is loaded by name.
        Scenes.RegisterAll();
        SceneManager.LoadNow("Main_level");
        var lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so it runs on its own background thread; being a background
        // thread, it does not keep the process alive once Main returns.
        var reader = new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            // At end of input the queue is marked complete, which lets the loop end once it has
            // been drained.
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();
        var clock = System.Diagnostics.Stopwatch.StartNew();
        long frames = 0;
        while (!EngineHost.QuitRequested)
        {
            EngineHost.Frame();
            // At most one command runs per frame. TryTake never waits, and IsCompleted is true
            // only when input has ended and the queue is empty.
            if (lines.TryTake(out string line)) { if (!Command(line)) break; }
            else if (lines.IsCompleted) break;
            frames++;
            // The target time is frames × 1000 / 60 ms. After 60 frames the target is 1000 ms, so
            // with 980 ms elapsed the loop sleeps 20 ms.
            long ahead = frames * 1000 / 60 - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
            else if (ahead < -500) { clock.Restart(); frames = 0; }
        }
    }

    /// <summary>Runs one typed command; false ends the program.</summary>
    public static bool Command(string line)
    {
        // Splits into at most two parts. For example, "axis Horizontal 1" gives "axis" and
        // "Horizontal 1".
        string[] p = line.Trim().Split(new[] { ' ' }, 2);
        string arg = p.Length > 1 ? p[1].Trim() : "";
        switch (p[0])
        {
            case "": return true;
            case "quit": return false;
            case "click": Click(arg); break;
            case "axis":
                string[] a = arg.Split(' ');
                // Needs two tokens; a missing value throws. Invariant culture makes "0.5" parse
                // the same under any locale.
                Input.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
                break;
            case "wait": EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": Console.Write(Show()); break;
            case "inspect": Console.Write(Inspect(arg)); break;
            default: Console.WriteLine("Unknown command: " + p[0]); break;
        }
        return true;
    }

    /// <summary>PointerDown, the Button's click, then PointerUp on the active object of that name.</summary>
    public static bool Click(string name)
    {
        // GameObject.Find returns only active objects.
        GameObject go = GameObject.Find(name);
        if (go == null) { Console.WriteLine("No active object " + name); return false; }
        EventTrigger.Send(go, EventTriggerType.PointerDown);
        Button b = go.GetComponent<Button>();
        // The pointer events are sent whether or not a Button is present.
        if (b != null) b.Press();
        EventTrigger.Send(go, EventTriggerType.PointerUp);
        return true;
    }

    public static string Show()
    {
        var sb = new System.Text.StringBuilder(SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject go in EngineHost.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy))
            ShowTree(go, 1, sb);
        return sb.ToString();
    }

    static void ShowTree(GameObject go, int depth, System.Text.StringBuilder sb)
    {
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        var tmp = go.GetComponent<TMPro.TMP_Text>();
        if (tmp != null) sb.Append(" \"").Append(tmp.text).Append('"');
        var txt = go.GetComponent<Text>();
        if (txt != null) sb.Append(" \"").Append(txt.text).Append('"');
        var gr = go.GetComponent<Graphic>();
        // White is left out, so only tinted graphics show a colour.
        if (gr != null && gr.color != Color.white) sb.Append(" (").Append(ColorName(gr.color)).Append(')');
        var b = go.GetComponent<Button>();
        if (b != null && !b.interactable) sb.Append(" [not interactable]");
        // World positions are printed only for non-UI objects.
        if (!(go.transform is RectTransform))
            sb.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", go.transform.position.x, go.transform.position.y));
        sb.Append('\n');
        // Because the parent is active in the hierarchy, a child that is activeSelf is also active
        // in the hierarchy.
        foreach (Transform c in go.transform) if (c.gameObject.activeSelf) ShowTree(c.gameObject, depth + 1, sb);
    }

    static string ColorName(Color c)
    {
        if (c == Color.red) return "red";
        if (c == Color.green) return "green";
        if (c == Color.yellow) return "yellow";
        return c.ToString();
    }

    public static string Inspect(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return "No active object " + name + "\n";
        var sb = new System.Text.StringBuilder(name + "\n");
        foreach (Component c in go.GetComponents<Component>())
        {
            sb.Append("  ").Append(c.GetType().Name).Append('\n');
            // Only public instance fields are listed; properties are not.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                sb.Append("    ").Append(f.Name).Append(" = ").Append(Format(f.GetValue(c))).Append('\n');
        }
        return sb.ToString();
    }

    static string Format(object v)
    {
        // Unity's overloaded == also treats destroyed objects as null, and this check comes before
        // reading a name.
        if (v == null || (v is UnityEngine.Object o && o == null)) return "null";
        if (v is UnityEngine.Object uo) return uo.name;
        // Arrays are formatted element by element through Format.
        if (v is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]";
        if (v is IFormattable fm) return fm.ToString(null, CultureInfo.InvariantCulture);
        return v.ToString();
    }
}
