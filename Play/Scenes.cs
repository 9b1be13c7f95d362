// The host's part of the scenes: the objects the missing scene files would hold, and the UIPrefabs rule.
using System;
using System.IO;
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
            foreach (string extra in Extras(name)) go.AddComponent(typeof(UIManage).Assembly.GetType(extra) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + extra));
            if (script != null) SetFields(go.AddComponent(script));
            if (name == "backCollider") // the click-away background that UIFrmBase puts behind a frame
            {
                GameObject back = new GameObject("back", typeof(UISprite), typeof(BoxCollider));
                back.transform.parent = go.transform;
            }
        });
        Host.AddPlaceholderRule((type, go) => { if (typeof(UIFrmBase).IsAssignableFrom(type)) go.AddComponent<UIPanel>(); });
        Host.RegisterScene("Game", BuildGame);
        foreach (string prefix in new[] { "headImg/", "ComIco/", "Libao/" }) Host.AssetTypes[prefix] = typeof(Texture2D);
        Host.AssetTypes["Sound/"] = typeof(AudioClip);
        Host.AssetTypes["Animations/"] = typeof(AnimationClip);
        Host.AssetTypes["mjMaterial/"] = typeof(Material);
        Host.AssetTypes["game/"] = Host.AssetTypes["gameset"] = typeof(TextAsset);
        // What the missing prefabs hold that the code relies on: "Class.field n" gives a placeholder array's length or
        // a value field's value, "Prefab +Component" a component the prefab carries besides UIPanel and its script,
        // "Class prefab" a nested prefab (its placeholders are filled as a prefab's; its children's fields of it reach it).
        string data = Path.Combine(Host.ResourcesPath, "placeholders.txt");
        if (File.Exists(data))
            foreach (string line in File.ReadAllLines(data))
            {
                string[] kv = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length != 2) continue;
                if (kv[1].StartsWith("+")) { extras.Add(kv[0] + " " + kv[1].Substring(1)); continue; }
                if (kv[1] == "prefab") { Host.NestedPrefabs.Add(kv[0]); continue; }
                string[] cf = kv[0].Split('.');
                FieldInfo f = null;
                for (Type t = typeof(UIManage).Assembly.GetType(cf[0]); f == null && t != null; t = t.BaseType)
                    f = t.GetField(cf[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f.FieldType.IsArray || f.FieldType.IsGenericType) Host.ArrayLengths[kv[0]] = int.Parse(kv[1]);
                else values.Add((cf[0], f, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture)));
            }
    }

    static readonly System.Collections.Generic.List<(string, FieldInfo, object)> values = new System.Collections.Generic.List<(string, FieldInfo, object)>();
    static void SetFields(Component c)
    {
        foreach (var (cls, f, v) in values) if (cls == c.GetType().Name) f.SetValue(c, v);
    }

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

    // Scene "Game": the table.
    static void BuildGame()
    {
        GameObject table = new GameObject("GameRun");
        table.SetActive(false);
        foreach (Type t in new[] { typeof(DeskPai), typeof(HandsPai), typeof(DachuPai), typeof(CpgPai), typeof(BuhuaPai), typeof(GameRun) })
            table.AddComponent(t);
        table.SetActive(true);
        GameObject ui = new GameObject("GameUI");
        ui.SetActive(false);
        foreach (Type t in new[] { typeof(EffectHelper), typeof(uiGameOper), typeof(uiMainOper), typeof(uiBtnFunction), typeof(uiUserinfo),
            typeof(uiSuanfen), typeof(uiDaojishi), typeof(uiGameBegin), typeof(uiGameLaba), typeof(uiLaizi), typeof(uiEffObj),
            typeof(uiJiabeiFrm), typeof(UIPiaoFen), typeof(UIFrmGameChat), typeof(UIFrmGameMatch) })
            new GameObject(t.Name) { transform = { parent = ui.transform } }.AddComponent(t);
        ui.SetActive(true);
    }
}
