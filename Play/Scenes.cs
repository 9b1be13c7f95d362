// The host's part of the scenes: the objects the missing scene files would hold, and the UIPrefabs rule.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Scenes
{
    public static void Register()
    {
        Host.AddPrefabRule((path, go) =>
        {
            if (!path.StartsWith("UIPrefabs/")) return;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type script = typeof(UIManage).Assembly.GetType(name) ?? typeof(UIManage).Assembly.GetType(name.TrimEnd("0123456789".ToCharArray()));
            go.AddComponent<UIPanel>();
            foreach (string extra in Extras(name)) go.AddComponent(TypeOf(extra));
            if (script != null) go.AddComponent(script);
            foreach (var (key, v) in paths)
                if (key.StartsWith(name + "/"))
                {
                    string at = key.Substring(name.Length + 1), field = v[0] == '+' || v[0] == '>' ? null : at.Substring(at.LastIndexOf('.') + 1);
                    foreach (Transform t in At(go.transform, field == null ? at : at.Substring(0, at.Length - field.Length - 1), field == null))
                        if (v[0] == '>') OnChange(t.GetComponent<UIToggle>(), go.GetComponent(script), v.Substring(1));
                        else if (field == null) t.gameObject.AddComponent(TypeOf(v.Substring(1)));
                        else foreach (Component c in t.GetComponents<Component>())
                            if (c.GetType().GetField(field) is FieldInfo f) f.SetValue(c, Convert.ChangeType(v, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                }
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) SetFields(go.transform, c);
            if (name == "backCollider") // the click-away background that UIFrmBase puts behind a frame
            {
                GameObject back = new GameObject("back", typeof(UISprite), typeof(BoxCollider));
                back.transform.parent = go.transform;
            }
        });
        Host.AddPrefabRule((path, go) =>
        {
            if (path != "mjPrefabs/mjMeshes") return; // a mesh per tile value, named after it
            go.SetActive(false);
            for (int v = 1; v <= 43; v++) Kid(go, v.ToString(), typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = new Mesh { name = v.ToString() };
        });
        Host.AddPrefabRule((path, go) =>
        {
            if (path != "UIPrefabs/UIFrmCharteredRoom") return; // its create buttons' backgrounds and colliders
            foreach (UIPlayAnimation b in (UIPlayAnimation[])Field(go.GetComponent<UIFrmCharteredRoom>(), "btnCreates"))
            {
                GameObject g = b.gameObject;
                foreach (string part in "animation/back/root".Split('/')) g = Kid(g, part);
                Kid(g, "Background", typeof(UISprite));
                b.gameObject.AddComponent<BoxCollider>();
            }
        });
        Host.AddPlaceholderRule((type, go) => { if (typeof(UIFrmBase).IsAssignableFrom(type)) go.AddComponent<UIPanel>(); });
        Host.RegisterScene("Game", BuildGame);
        foreach (string prefix in new[] { "headImg/", "ComIco/", "Libao/" }) Host.AssetTypes[prefix] = typeof(Texture2D);
        Host.AssetTypes["Sound/"] = typeof(AudioClip);
        Host.AssetTypes["Animations/"] = typeof(AnimationClip);
        Host.AssetTypes["mjMaterial/"] = typeof(Material);
        Host.AssetTypes["game/"] = Host.AssetTypes["gameset"] = typeof(TextAsset);
        Host.FilesOnly.Add("head/"); // downloaded heads: the code falls back to the download when none ships
        // What the missing prefabs hold that the code relies on: "Class.field n" gives a placeholder array's length or
        // a value field's value, "Prefab +Component" a component the prefab carries besides UIPanel and its script,
        // "Class.field n Component" n children named Component0.. carrying Component below the field's object.
        // "Class.field +Component" one that the field's object(s) carry, "Class.field >Method" the method of the script
        // that the onChange of the field's toggle(s) calls, "Class.field -" the field's object(s) start inactive (a list's template).
        // "Class prefab" a nested prefab (its placeholders are filled as a prefab's; its children's fields of it reach it).
        // "Class child:Component": a placeholder of Class holds a child of that name carrying Component (found by name, not by a field).
        // "Class.field @path" the object at that path below the prefab (a range a..b in the path makes an array),
        // "Prefab/path +Component" a component that the object at that path (made if missing) carries,
        // "Prefab/path >Method" the method of the prefab's script that the onChange of the toggle(s) there calls,
        // "Prefab/path.field value" a value of a component there.
        string data = Path.Combine(Host.ResourcesPath, "placeholders.txt");
        if (File.Exists(data))
            foreach (string line in File.ReadAllLines(data))
            {
                string[] kv = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length < 2) continue;
                if (kv[0].Contains('/') && (kv[1].StartsWith("+") || kv[1].StartsWith(">") || kv[0].Contains('.'))) { paths.Add((kv[0], kv[1])); continue; }
                if (kv[1].StartsWith("+") && !kv[0].Contains(".")) { extras.Add(kv[0] + " " + kv[1].Substring(1)); continue; }
                if (kv[1] == "prefab") { Host.NestedPrefabs.Add(kv[0]); continue; }
                string[] cc = kv[1].Split(':');
                if (cc.Length == 2)
                {
                    Type comp = typeof(UIManage).Assembly.GetType(cc[1]);
                    Host.AddPlaceholderRule((t, go) => { if (t.Name == kv[0]) new GameObject(cc[0], comp).transform.parent = go.transform; });
                    continue;
                }
                string[] cf = kv[0].Split('.');
                FieldInfo f = null;
                for (Type t = typeof(UIManage).Assembly.GetType(cf[0]); f == null && t != null; t = t.BaseType)
                    f = t.GetField(cf[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (kv.Length == 3) children.Add((cf[0], f, int.Parse(kv[1]), typeof(UIManage).Assembly.GetType(kv[2])));
                else if (kv[1][0] == '+' || kv[1][0] == '>' || kv[1] == "-") wires.Add((cf[0], f, kv[1]));
                else if (kv[1].StartsWith("@")) values.Add((cf[0], f, kv[1]));
                else if (f.FieldType.IsArray || f.FieldType.IsGenericType) Host.ArrayLengths[kv[0]] = int.Parse(kv[1]);
                else values.Add((cf[0], f, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture)));
            }
    }

    static readonly System.Collections.Generic.List<(string, FieldInfo, object)> values = new System.Collections.Generic.List<(string, FieldInfo, object)>();
    static readonly System.Collections.Generic.List<(string, FieldInfo, string)> wires = new System.Collections.Generic.List<(string, FieldInfo, string)>();
    static readonly System.Collections.Generic.List<(string, FieldInfo, int, Type)> children = new System.Collections.Generic.List<(string, FieldInfo, int, Type)>();
    static void SetFields(Transform root, Component c)
    {
        foreach (var (cls, f, v) in values)
        {
            if (c == null || cls != c.GetType().Name) continue;
            if (!(v is string path) || !path.StartsWith("@")) { f.SetValue(c, v); continue; }
            Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            var found = new System.Collections.Generic.List<object>();
            foreach (Transform t in At(root, path.Substring(1), true))
                found.Add(et == typeof(GameObject) ? t.gameObject : et == typeof(Transform) ? t : (object)(t.GetComponent(et) ?? t.gameObject.AddComponent(et)));
            foreach (object old in f.GetValue(c) as Array ?? new[] { f.GetValue(c) }) // the blank placeholder it replaces
                if (old is Component oc && oc.transform.parent == c.transform) UnityEngine.Object.DestroyImmediate(oc.gameObject);
                else if (old is GameObject og && og.transform.parent == c.transform) UnityEngine.Object.DestroyImmediate(og);
            if (!f.FieldType.IsArray) f.SetValue(c, found[0]);
            else { Array a = Array.CreateInstance(et, found.Count); for (int i = 0; i < a.Length; i++) a.SetValue(found[i], i); f.SetValue(c, a); }
        }
        foreach (var (cls, f, n, t) in children)
            for (int i = 0; c != null && cls == c.GetType().Name && i < n; i++) new GameObject(t.Name + i, t).transform.parent = ((Component)f.GetValue(c)).transform;
        foreach (var (cls, f, s) in wires)
            if (c != null && cls == c.GetType().Name)
                foreach (object o in f.GetValue(c) as Array ?? new[] { f.GetValue(c) })
                    if (s[0] == '+') ((o as GameObject) ?? ((Component)o).gameObject).AddComponent(TypeOf(s.Substring(1)));
                    else if (s == "-") ((Component)o).gameObject.SetActive(false);
                    else OnChange((UIToggle)o, c, s.Substring(1));
    }

    // A toggle's onChange calls that method of the script, as the prefab wired it.
    static void OnChange(UIToggle toggle, Component script, string method) =>
        EventDelegate.Add(toggle.onChange, (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), script, method));

    // The objects at a path below root; a segment "x3..5y" stands for x3y, x4y, x5y.
    static System.Collections.Generic.List<Transform> At(Transform root, string path, bool make)
    {
        var at = new System.Collections.Generic.List<Transform> { root };
        foreach (string seg in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            var next = new System.Collections.Generic.List<Transform>();
            var m = System.Text.RegularExpressions.Regex.Match(seg, @"(\d+)\.\.(\d+)");
            int from = m.Success ? int.Parse(m.Groups[1].Value) : 0, to = m.Success ? int.Parse(m.Groups[2].Value) : 0;
            foreach (Transform p in at)
                for (int i = from; i <= to; i++)
                {
                    string n = m.Success ? seg.Substring(0, m.Index) + i + seg.Substring(m.Index + m.Length) : seg;
                    Transform t = p.Find(n);
                    if (t == null && make) { t = new GameObject(n).transform; t.parent = p; }
                    if (t != null) next.Add(t);
                }
            at = next;
        }
        return at;
    }

    static Type TypeOf(string name) => typeof(UIManage).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);

    static readonly System.Collections.Generic.List<(string, string)> paths = new System.Collections.Generic.List<(string, string)>();
    static readonly System.Collections.Generic.List<string> extras = new System.Collections.Generic.List<string>();
    static System.Collections.Generic.IEnumerable<string> Extras(string prefab)
    {
        foreach (string e in extras) if (e.StartsWith(prefab + " ")) yield return e.Substring(prefab.Length + 1);
    }

    // First scene: UIHall with the hall's singletons; ResHelper before UIManage, UIManage.root = child UIRoot.
    public static void BuildHall()
    {
        GameObject hall = new GameObject("UIHall");
        hall.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(hall);
        Transform root = new GameObject("UIRoot").transform;
        root.parent = hall.transform;
        hall.AddComponent<ResHelper>();
        hall.AddComponent<MessageLogic>();
        UIManage manage = hall.AddComponent<UIManage>();
        typeof(UIManage).GetField("root", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manage, root);
        foreach (Type t in new[] { typeof(SoundHelper), typeof(GameMsg), typeof(OperWWW), typeof(LBSOper), typeof(DayTaskWWW),
            typeof(velnetraTalkingData), typeof(GameVerInterface), typeof(HallResHelper) })
            hall.AddComponent(t);
        hall.SetActive(true);
    }

    // Scene "Game": the table, built inactive so the prefab parts the scripts find by name are there before Awake.
    static void BuildGame()
    {
        GameObject table = new GameObject("GameRun"), ui = new GameObject("GameUI"), pai = new GameObject("pai");
        foreach (GameObject g in new[] { table, pai }) g.SetActive(false);
        ui.transform.parent = table.transform; // GameRun.Hide/Show hide and show the whole table
        pai.AddComponent<Majiang>();
        foreach (Type t in new[] { typeof(GameRun), typeof(DeskPai), typeof(HandsPai), typeof(DachuPai), typeof(CpgPai), typeof(BuhuaPai) })
        {
            Component c = table.AddComponent(t);
            if (!(c is PaiArr)) continue;
            Field(c, "prefPai", pai);
            Transform[] keys = (Transform[])Field(c, "keyPoint");
            for (int i = 0; i < keys.Length; i++) keys[i].name = t.Name + i;
        }
        foreach (Type t in new[] { typeof(EffectHelper), typeof(uiGameOper), typeof(uiMainOper), typeof(uiBtnFunction), typeof(uiUserinfo),
            typeof(uiSuanfen), typeof(uiDaojishi), typeof(uiGameBegin), typeof(uiGameLaba), typeof(uiLaizi), typeof(uiEffObj),
            typeof(UIPiaoFen), typeof(UIFrmGameChat), typeof(UIFrmGameMatch) })
            new GameObject(t.Name) { transform = { parent = ui.transform } }.AddComponent(t);
        // uiFenFrm's rows sit below the placeholder depth: rebuild them as own objects
        foreach (uiFenFrm f in ui.GetComponentsInChildren<uiFenFrm>(true))
        {
            uiSfItem[] rows = (uiSfItem[])Field(f, "itemArr");
            for (int i = 0; i < rows.Length; i++)
            {
                UnityEngine.Object.DestroyImmediate(rows[i].gameObject);
                rows[i] = new GameObject("itemArr[" + i + "]") { transform = { parent = f.transform } }.AddComponent<uiSfItem>();
                foreach (GameObject o in (GameObject[])Field(rows[i], "objItem")) { Kid(o, "txt00", typeof(UILabel)); Kid(o, "txt01", typeof(UILabel)); }
            }
        }
        foreach (uiGameOper o in ui.GetComponentsInChildren<uiGameOper>(true))
        {
            foreach (string b in new[] { "Liangdao", "Peng", "Gang", "Hu", "Guo", "CTing" })
                Kid((GameObject)Field(o, "objBtnArr"), "btn" + b, typeof(UILabel)).GetComponent<UILabel>().text = b;
            GameObject select = (GameObject)Field(o, "objSelectShow");
            Tiles(select, 9);
            Tiles((GameObject)Field(o, "objDqueShow"), 3);
            foreach (GameObject t in new[] { select }.Concat((GameObject[])Field(o, "objTingShow")))
            {
                Kid(t, "back1", typeof(UISprite)); Kid(t, "back2", typeof(UISprite));
                if (t == select) continue;
                Tiles(t, 9);
                for (int j = 0; j < 9; j++) Kid(t, "num" + j, typeof(UILabel));
            }
        }
        foreach (UIPiaoFen p in ui.GetComponentsInChildren<UIPiaoFen>(true)) // its three piao buttons, each with its caption
        {
            Array list = Array.CreateInstance(typeof(UIPiaoFen).Assembly.GetType("BtnList"), 3);
            for (int i = 0; i < 3; i++)
            {
                list.SetValue(Activator.CreateInstance(list.GetType().GetElementType()), i);
                Kid((GameObject)Field(list.GetValue(i), "GbtnList", Kid(p.gameObject, "btn" + i, typeof(BoxCollider))), "txt", typeof(UILabel));
            }
            Field(p, "Abtnlist", list);
        }
        foreach (uiMainOper o in ui.GetComponentsInChildren<uiMainOper>(true))
            foreach (GameObject b in (GameObject[])Field(o, "btnArr")) b.AddComponent<UILabel>();
        foreach (uiUserfrm f in ui.GetComponentsInChildren<uiUserfrm>(true))
            for (int i = 0; i < 6; i++) Kid(Kid(((Transform)Field(f, "transShoudao")).gameObject, "g" + i, typeof(UITexture)), "txt", typeof(UILabel));
        foreach (uiHuPai h in ui.GetComponentsInChildren<uiHuPai>(true))
            foreach (string name in new[] { "txtHuname", "txtHufan" })
            {
                UILabel[] labels = (UILabel[])Field(h, name);
                for (int i = 0; i < labels.Length; i++) labels[i] = Kid(h.gameObject, name + "[" + i + "]", typeof(UILabel)).GetComponent<UILabel>();
            }
        foreach (MonoBehaviour m in ui.GetComponentsInChildren<MonoBehaviour>(true))
            if (m is uiFenFrm || m is uiJiabeiFrm) m.gameObject.AddComponent<TweenTransform>();
            else if (m is uiGameLaba) ((UILabel)Field(m, "txtmsg")).gameObject.AddComponent<TweenPosition>();
        foreach (Majiang m in table.GetComponentsInChildren<Majiang>(true)) Tile(m);
        Tile(pai.GetComponent<Majiang>());
        foreach (Component c in table.GetComponentsInChildren<Component>(true)) SetFields(table.transform, c); // the placeholder lines of its scripts
        table.SetActive(true);
    }

    static object Field(object o, string name, object value = null)
    {
        FieldInfo f = null;
        for (Type t = o.GetType(); f == null; t = t.BaseType) f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (value != null) f.SetValue(o, value);
        return f.GetValue(o);
    }

    static GameObject Kid(GameObject parent, string name, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        g.transform.parent = parent.transform;
        return g;
    }

    static void Tiles(GameObject parent, int n)
    {
        for (int i = 0; i < n; i++) Kid(parent, "pai", typeof(Majiang));
    }

    // A tile as its prefab holds it: the object shows itself, takes clicks and carries the mesh of its value.
    static void Tile(Majiang m)
    {
        GameObject g = m.gameObject;
        Field(m, "objSelf", g);
        Field(m, "tranSelf", g.transform);
        Field(m, "collSelf", g.GetComponent<BoxCollider>() ?? g.AddComponent<BoxCollider>());
        Field(m, "meshSelf", g.GetComponent<MeshFilter>() ?? g.AddComponent<MeshFilter>());
        Field(m, "rendSelf", g.GetComponent<Renderer>() ?? g.AddComponent<Renderer>());
        Field(m, "aniSelf", g.GetComponent<Animation>() ?? g.AddComponent<Animation>());
    }
}
