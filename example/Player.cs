// The host's part: takes a player's taps and the scene's UI events as typed lines, runs the frames,
// and shows what the scene holds. Every command is listed in the README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each typed line is split into words and dispatched by its first word; the only state is the
/// scene the engine holds.
/// </summary>
public class Player
{
    const float Step = 0.02f;

    public void Execute(string line)
    {
        var words = Split(line);
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        try
        {
            Run(words);
        }
        catch (Exception e)
        {
            // Any failure is printed and reading goes on; InnerException is preferred because
            // methods called through reflection wrap their own exceptions.
            Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
        }
    }

    void Run(List<string> w)
    {
        switch (w[0])
        {
            case "run":
                // run SECONDS [STEP] plays round(SECONDS / STEP) frames of STEP each: run 1 gives
                // 50 frames of 0.02, run 0.5 0.1 gives 5; it stops early once the app asks to
                // quit.
                float step = w.Count > 2 ? Number(w[2]) : Step;
                for (int i = (int)Math.Round(Number(w[1]) / step); i > 0 && !Application.quitRequested; i--) Engine.Frame(step);
                break;
            case "call":
                Call(Object(w[1]), w[2], w.Count > 3 ? w[3] : null);
                break;
            case "set":
                // Everything after the member name is joined back with single spaces, so a value
                // may span words even unquoted.
                Set(Object(w[1]), w[2], string.Join(" ", w.Skip(3)));
                break;
            case "press": Input.Press(Number(w[1]), Number(w[2])); break;
            case "move": Input.Move(Number(w[1]), Number(w[2])); break;
            case "release": Input.Release(); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
            case "trigger":
            case "exit":
            case "collide":
                // trigger, exit and collide A B send A the message with one of B's colliders: for
                // trigger and exit its first trigger, or its first collider if it has none, and
                // for collide its first collider wrapped in a Collision.
                var colliders = Object(w[2]).GetComponents<Collider>();
                var other = w[0] == "collide" ? colliders[0] : Array.Find(colliders, x => x.isTrigger) ?? colliders[0];
                string message = w[0] == "trigger" ? "OnTriggerEnter" : w[0] == "exit" ? "OnTriggerExit" : "OnCollisionEnter";
                Object(w[1]).SendMessage(message, w[0] == "collide" ? (object)new Collision(other) : other);
                break;
            case "network":
                // Any word but off makes the network reachable.
                Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                Console.Write(Show(Object(w[1]).transform, ""));
                break;
            case "scene":
                int s = SceneManager.activeScene;
                // Lists the names of the root objects, each name once.
                Console.WriteLine("scene " + s + " " + SceneManager.sceneNames[s] + ": " + string.Join(", ", Engine.Scene().Where(o => o.transform.parent == null).Select(o => o.name).Distinct()));
                break;
            default:
                Console.WriteLine("Unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>
    /// Splits on unquoted spaces; quotes group words and are dropped, runs of spaces make no empty
    /// words, and "" alone gives an empty word, so a b "c d" gives a, b and c d.
    /// </summary>
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var sb = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
            else { sb.Append(c); any = true; }
        }
        if (any) words.Add(sb.ToString());
        return words;
    }

    /// <summary>
    /// Invariant culture, so 0.5 reads the same on any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // NAME or NAME#K (the K-th active object of that name, from 0), then /N for the N-th child.
    public static GameObject Object(string path)
    {
        var parts = path.Split('/');
        var head = parts[0].Split('#');
        // Active objects sort first and OrderBy keeps scene order within each group, so NAME#1 is
        // the second active one, and inactive ones are counted only after all active ones.
        var named = Engine.Scene().Where(o => o.name == head[0]).OrderBy(o => o.activeInHierarchy ? 0 : 1).ToList();
        int k = head.Length > 1 ? int.Parse(head[1]) : 0;
        if (k >= named.Count) throw new ArgumentException("No object " + parts[0]);
        Transform t = named[k].transform;
        // Each /N takes child N of the object so far, so Slider/1/0 is the first child of the
        // Slider's second child.
        foreach (var child in parts.Skip(1)) t = t.GetChild(int.Parse(child));
        return t.gameObject;
    }

    static Component Part(GameObject o, string type)
    {
        // Matched by the simple type name; with several of one type, as a block's two
        // BoxColliders, the first wins.
        var c = o.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type);
        if (c == null) throw new ArgumentException(o.name + " has no " + type);
        return c;
    }

    // A UI event: a public method of a component, with no argument or one, as a button, toggle or slider sends it.
    static void Call(GameObject o, string target, string argument)
    {
        var names = target.Split('.');
        var c = Part(o, names[0]);
        // The first public method with that name and 0 or 1 parameters, by whether an argument was
        // given; the argument is converted by Value to the parameter's type.
        var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == names[1] && x.GetParameters().Length == (argument == null ? 0 : 1))
            ?? throw new ArgumentException(names[0] + " has no method " + names[1] + (argument == null ? "()" : "(ARG)"));
        object result = m.Invoke(c, argument == null ? null : new[] { Value(m.GetParameters()[0].ParameterType, argument) });
        if (m.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    // A control changed or typed into: Toggle.isOn, Slider.value, Text.text.
    static void Set(GameObject o, string target, string value)
    {
        var names = target.Split('.');
        var c = Part(o, names[0]);
        var p = c.GetType().GetProperty(names[1]);
        // A property of that name is tried before a field.
        if (p != null) p.SetValue(c, Value(p.PropertyType, value));
        else { var f = c.GetType().GetField(names[1]); f.SetValue(c, Value(f.FieldType, value)); }
    }

    static object Value(Type t, string s)
    {
        // GameObject arguments are object paths, resolved as in Object; other types go through
        // Convert.ChangeType, so "true" becomes a bool and "0.03" a float.
        if (t == typeof(GameObject)) return Object(s);
        if (t == typeof(string)) return s;
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static string Show(Transform t, string indent)
    {
        var sb = new StringBuilder();
        var o = t.gameObject;
        sb.Append(indent).Append(o.name).Append(o.activeSelf ? "" : " (inactive)")
          .Append(" pos ").Append(t.position).Append(" rot ").Append(t.eulerAngles).AppendLine();
        foreach (var c in o.GetComponents<Component>())
        {
            string state = Describe(c);
            if (state != null) sb.Append(indent).Append("  - ").AppendLine(state);
        }
        // Children are printed after the object's components, each level indented four more
        // spaces.
        for (int i = 0; i < t.childCount; i++) sb.Append(Show(t.GetChild(i), indent + "    "));
        return sb.ToString();
    }

    static string On(bool on) { return on ? "on" : "off"; }

    static string Describe(Component c)
    {
        // The specific cases must stay before the Behaviour case, which would otherwise match them
        // first; Transform returns null so Show skips it.
        switch (c)
        {
            case Text x: return "Text " + On(x.enabled) + " \"" + x.text + "\"";
            case Image x: return "Image " + On(x.enabled) + " " + x.color + (x.sprite ? " sprite " + x.sprite.name : "");
            case Canvas x: return "Canvas " + On(x.enabled);
            case Toggle x: return "Toggle " + On(x.enabled) + " isOn " + x.isOn + " interactable " + x.interactable;
            case Slider x: return "Slider value " + x.value.ToString(CultureInfo.InvariantCulture) + " (" + x.minValue.ToString(CultureInfo.InvariantCulture) + ".." + x.maxValue.ToString(CultureInfo.InvariantCulture) + ")";
            case Button x: return "Button " + On(x.enabled) + " interactable " + x.interactable;
            case MeshRenderer x: return "MeshRenderer " + On(x.enabled);
            case Rigidbody x: return "Rigidbody isKinematic " + x.isKinematic;
            case Collider x: return c.GetType().Name + (x.isTrigger ? " trigger" : "");
            case Behaviour x: return c.GetType().Name + " " + On(x.enabled);
            case Transform _: return null;
            default: return c.GetType().Name;
        }
    }
}
