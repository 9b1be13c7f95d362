// The host's part of the scenes: the objects the missing scene files would hold, and the UIPrefabs rule.
using System;
using System.IO;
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
            if (script != null) go.AddComponent(script);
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
        // Placeholder arrays whose length a job needs to differ from the default: "Class.field n" lines.
        string lengths = Path.Combine(Host.ResourcesPath, "placeholders.txt");
        if (File.Exists(lengths))
            foreach (string line in File.ReadAllLines(lengths))
            {
                string[] kv = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length == 2) Host.ArrayLengths[kv[0]] = int.Parse(kv[1]);
            }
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
