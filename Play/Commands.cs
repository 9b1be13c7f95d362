// The console of the start: show, click, set, key, wait, quit (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

static class Commands
{
    /// <summary>
    /// Covers public and private instance members, but not static ones, in the field and method
    /// lookups below.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    // Runs one line; returns the seconds to let frames run before the next line.
    public static double Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # do nothing and add no wait.
        if (line.Length == 0 || line.StartsWith("#")) return 0;
        // At most three parts, so the last part keeps its inner spaces: "click Foo/btn Pick 3"
        // gives "click", "Foo/btn" and "Pick 3".
        string[] p = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (p[0])
            {
                case "show": Console.Write(Show()); break;
                // The returned seconds make the main loop keep running frames without taking new
                // lines until that time has passed; the invariant culture reads "0.5" with a dot.
                case "wait": return double.Parse(p[1], CultureInfo.InvariantCulture);
                case "quit": Application.Quit(); break;
                // The key must be a KeyCode member name, matched case-sensitively.
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1])); break;
                case "click": Click(p); break;
                case "set": Set(p[1], p.Length > 2 ? p[2] : ""); break;
                default: Console.WriteLine("? unknown command " + p[0]); break;
            }
        }
        catch (Exception e) { Console.WriteLine("? " + e.Message); }
        return 0;
    }

    /// <summary>
    /// Depth-first: the object comes first, then each child's whole subtree in child order.
    /// </summary>
    static IEnumerable<GameObject> Walk(GameObject go)
    {
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject c in Walk(go.transform.GetChild(i).gameObject)) yield return c;
    }

    /// <summary>
    /// Walks a copy of the roots taken when the walk starts; children of inactive objects are
    /// inactive in the hierarchy too, so they are left out as well.
    /// </summary>
    static IEnumerable<GameObject> Live()
    {
        foreach (GameObject root in new List<GameObject>(Host.Roots))
            foreach (GameObject go in Walk(root))
                if (go.activeInHierarchy) yield return go;
    }

    /// <summary>
    /// Type names whose components never count as game scripts, so they never become owners or
    /// titles.
    /// </summary>
    static readonly HashSet<string> Ngui = new HashSet<string>(("UILabel UISprite UITexture UIPanel UIInput UIToggle UISlider UIScrollBar "
        + "UIPopupList UIButton UIImageButton UIPlayAnimation UIEventListener UIScrollView UITextList UIAtlas UIWidget UIRect UITweener "
        + "TweenPosition TweenScale TweenRotation TweenAlpha TweenColor TweenTransform TweenVolume UIButtonActivate LanguageSelection").Split(' '));

    static bool IsGameScript(Component c)
    {
        // Only MonoBehaviours from the same assembly as UIManage whose type name is not in Ngui
        // count.
        return c is MonoBehaviour && c.GetType().Assembly == typeof(UIManage).Assembly && !Ngui.Contains(c.GetType().Name);
    }

    // The screen: each active frame, then the other scripts' objects, with their labels, inputs, toggles and sliders.
    static string Show()
    {
        // groups holds each owner's value lines; order keeps owners in the order they are first
        // met.
        var groups = new Dictionary<GameObject, List<string>>();
        var order = new List<GameObject>();
        foreach (GameObject go in Live())
        {
            string text = null;
            UIInput input = go.GetComponent<UIInput>();
            UIToggle toggle = go.GetComponent<UIToggle>();
            UILabel label = go.GetComponent<UILabel>();
            UISlider slider = go.GetComponent<UISlider>();
            MeshFilter mesh = go.GetComponent<MeshFilter>();
            // Only one value per object is shown, taken in this order: a tile mesh name, input,
            // toggle, slider, then label.
            if (mesh != null && mesh.sharedMesh != null) text = "tile " + mesh.sharedMesh.name;
            else if (input != null) text = input.value;
            else if (toggle != null) text = toggle.value.ToString();
            else if (slider != null) text = slider.value.ToString(CultureInfo.InvariantCulture);
            else if (label != null) text = label.text;
            if (text == null) continue;
            GameObject owner = null;
            // The owner is the nearest ancestor, not the object itself, that carries a game
            // script; with none, the object owns its own line and its path prints as ".".
            for (Transform t = go.transform.parent; t != null && owner == null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (c != null && IsGameScript(c)) { owner = t.gameObject; break; }
            if (owner == null) owner = go;
            if (!groups.ContainsKey(owner)) { groups[owner] = new List<string>(); order.Add(owner); }
            // Newlines are escaped so each value stays on one output line.
            groups[owner].Add(PathBelow(owner, go) + " = " + text.Replace("\n", "\\n"));
        }
        var sb = new StringBuilder("== screen ==\n");
        foreach (GameObject go in Live())
            if (go.GetComponent<UIFrmBase>() != null && !groups.ContainsKey(go)) { groups[go] = new List<string>(); order.Insert(0, go); }
        // Frames sort before other owners; List.Sort is not stable, so the first-seen order inside
        // each group can change.
        order.Sort((a, b) => (b.GetComponent<UIFrmBase>() != null).CompareTo(a.GetComponent<UIFrmBase>() != null));
        foreach (GameObject go in order)
        {
            sb.Append('[').Append(Title(go)).Append("]\n");
            foreach (string l in groups[go]) sb.Append("  ").Append(l).Append('\n');
        }
        sb.Append("--\n");
        return sb.ToString();
    }

    static string Title(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
            if (IsGameScript(c)) return c.GetType().Name;
        return go.name;
    }

    /// <summary>
    /// Builds the path from just below owner down to go: for owner O and go O/a/b it gives "a/b".
    /// </summary>
    static string PathBelow(GameObject owner, GameObject go)
    {
        string path = Name(go.transform);
        for (Transform t = go.transform.parent; t != null && t.gameObject != owner; t = t.parent) path = Name(t) + "/" + path;
        return go == owner ? "." : path;
    }

    // A child's name, with "#n" (its number among same-named siblings) where siblings share it, as tiles do.
    static string Name(Transform t)
    {
        if (t.parent == null) return t.name;
        int n = 0, same = 0;
        for (int i = 0; i < t.parent.childCount; i++)
            if (t.parent.GetChild(i).name == t.name) { if (t.parent.GetChild(i) == t) n = same; same++; }
        return same > 1 ? t.name + "#" + n : t.name;
    }

    /// <summary>
    /// Undoes Name: each segment "name#n" picks the n-th child with that name, or the first if
    /// there is no "#". Once a step finds nothing, t stays null to the end.
    /// </summary>
    static Transform Below(Transform t, string path)
    {
        foreach (string part in path.Split('/'))
        {
            string[] nn = part.Split('#');
            Transform next = null;
            for (int i = 0, n = nn.Length > 1 ? int.Parse(nn[1]) : 0; t != null && next == null && i < t.childCount; i++)
                if (t.GetChild(i).name == nn[0] && n-- == 0) next = t.GetChild(i);
            t = next;
        }
        return t;
    }

    // OBJ = a script class with an active instance, or a path below it (field name or child path).
    static GameObject Find(string spec)
    {
        string[] parts = spec.Split('/', 2);
        foreach (GameObject go in Live())
            foreach (Component c in go.GetComponents<Component>())
            {
                // Matches the exact type name only; a base class name does not match, and the
                // first active object found wins.
                if (c == null || c.GetType().Name != parts[0]) continue;
                if (parts.Length == 1) return go;
                string[] rest = parts[1].Split('/', 2);
                FieldInfo f = c.GetType().GetField(rest[0], All);
                // Walks the base types because a private field declared on a base class is not
                // returned when looking it up on the derived type.
                for (Type t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(rest[0], All);
                Transform start = null;
                object v = f != null ? f.GetValue(c) : null;
                if (v is Component) start = ((Component)v).transform;
                else if (v is GameObject) start = ((GameObject)v).transform;
                // If the field holds a component or object, the rest of the path is read below
                // that object; otherwise the whole rest is taken as a child path below the
                // script's own object.
                if (start != null) return rest.Length == 1 ? start.gameObject : Below(start, rest[1]).gameObject;
                Transform child = Below(go.transform, parts[1]);
                if (child != null) return child.gameObject;
            }
        // Run prints this as "? no active " plus the spec.
        throw new Exception("no active " + spec);
    }

    static void Click(string[] p)
    {
        GameObject go = Find(p[1]);
        Collider box = go.GetComponent<Collider>();
        // A plain click on an object whose collider is disabled is refused with a message and
        // sends nothing.
        if (p.Length == 2 && box != null && !box.enabled) { Console.WriteLine("? " + p[1] + " is disabled"); return; }
        if (p.Length == 2) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); return; }
        string[] m = p[2].Split(' ', 2);
        // With a method name and no argument, the message is sent with the default options, which
        // require a receiver.
        if (m.Length == 1) { go.SendMessage(m[0]); return; }
        object arg = m[1];
        foreach (Component c in go.GetComponents<Component>())
        {
            // The first component with a one-parameter method of that name fixes the argument's
            // type; if none has one, the argument is sent as a string.
            MethodInfo mi = c == null ? null : c.GetType().GetMethod(m[0], All | BindingFlags.FlattenHierarchy);
            if (mi != null && mi.GetParameters().Length == 1)
            {
                Type pt = mi.GetParameters()[0].ParameterType;
                // A GameObject parameter reads the argument as an object spec for Find, an enum as
                // a member name, and anything else goes through Convert: "click Foo/bar SetCount
                // 3" sends the number 3 to an int parameter.
                arg = pt == typeof(GameObject) ? Find(m[1]) : pt.IsEnum ? Enum.Parse(pt, m[1]) : Convert.ChangeType(m[1], pt, CultureInfo.InvariantCulture);
                break;
            }
        }
        go.SendMessage(m[0], arg);
    }

    static void Set(string spec, string text)
    {
        GameObject go = Find(spec);
        UIInput input = go.GetComponent<UIInput>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        UISlider slider = go.GetComponent<UISlider>();
        UIPopupList popup = go.GetComponent<UIPopupList>();
        // The first of input, toggle, slider or popup found takes the text; a toggle needs "true"
        // or "false" in any case, and "set X" with no text empties an input.
        if (input != null) input.value = text;
        else if (toggle != null) toggle.value = bool.Parse(text);
        else if (slider != null) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        else if (popup != null) popup.value = text;
        else throw new Exception(spec + " holds no input");
    }
}
