// Part of the stand-in for Unity's engine: the host side (settings, frame loop, lifecycle, placeholders, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public static class Host
	{
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		public static string DataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set => dataPath = value; }
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static float Latitude, Longitude;
		public static int DefaultArrayLength = 4;
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
		public static readonly Dictionary<string, Type> AssetTypes = new Dictionary<string, Type>();
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }
		public static IReadOnlyList<GameObject> Roots => roots;
		public static int FrameCount { get; private set; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<Action<string, GameObject>> prefabRules = new List<Action<string, GameObject>>();
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static float time, deltaTime = 1f / 30;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> cos = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour mb, string name, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object o, float at)> doomed = new List<(Object, float)>();
		const int MaxPlaceholderDepth = 2;
		// classes whose placeholder objects are filled as prefabs of their own (nested prefabs): depth starts again
		public static readonly HashSet<string> NestedPrefabs = new HashSet<string>();

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void AddPrefabRule(Action<string, GameObject> rule) => prefabRules.Add(rule);
		// called with (component type, object) before a field placeholder gets its component
		public static void AddPlaceholderRule(Action<Type, GameObject> rule) => placeholderRules.Add(rule);
		static readonly List<Action<Type, GameObject>> placeholderRules = new List<Action<Type, GameObject>>();
		public static void PressKey(KeyCode key) => keysNext.Add(key);
		public static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var frames = (e.StackTrace ?? "").Split('\n').Select(f => f.Trim()).Where(f => f.Length > 0).ToList();
			var top = frames.FirstOrDefault();
			var script = frames.FirstOrDefault(f => !f.StartsWith("at System.") && !f.StartsWith("at UnityEngine."));
			Log("Exception: " + e.GetType().Name + ": " + e.Message + (top != null ? " " + top : "") + (script != null && script != top ? " ... " + script : "")
				+ (Environment.GetEnvironmentVariable("HOST_TRACE") != null ? "\n" + e.StackTrace : ""));
		}

		public static void RunFrame()
		{
			float now = (float)clock.Elapsed.TotalSeconds;
			deltaTime = FrameCount == 0 ? 1f / 30 : now - time; time = now;
			keys = keysNext; keysNext = new HashSet<KeyCode>();
			FrameCount++;
			var snap = behaviours.ToArray();
			foreach (var b in snap) if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			foreach (var name in new[] { "FixedUpdate", "Update" })
				foreach (var b in snap) if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, name);
			foreach (var i in invokes.ToArray())
			{
				if (i.at > time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.mb.destroyed) continue;
				if (i.rate >= 0) invokes.Add((i.mb, i.name, i.at + Math.Max(i.rate, 0.001f), i.rate));
				Call(i.mb, i.name);
			}
			foreach (var c in cos.ToArray())
			{
				if (c.done || c.stepFrame == FrameCount) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if (c.wait == null || c.wait()) Step(c);
			}
			cos.RemoveAll(c => c.done);
			foreach (var b in snap) if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
			foreach (var d in doomed.Where(d => d.at <= time).ToArray()) { doomed.Remove(d); DestroyNow(d.o); }
		}

		public static void Shutdown()
		{
			foreach (var g in roots.ToArray()) Send(g, "OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver, true);
			foreach (var g in roots.ToArray()) DestroyNow(g);
		}

		public static void LoadScene(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out var build)) { Log("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive) foreach (var g in roots.Where(g => !g.keep).ToArray()) DestroyNow(g);
			Application.loadedLevelName = name;
			try { build(); } catch (Exception e) { LogException(e); }
		}

		// reflection and script calls
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var ms))
			{
				var l = new List<MethodInfo>();
				for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
					l.AddRange(k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				methods[(t, name)] = ms = l.ToArray();
			}
			return ms;
		}
		internal static MethodInfo Method(Type t, string name, int argc)
		{
			var ms = Methods(t, name);
			return ms.FirstOrDefault(m => m.GetParameters().Length == argc) ?? ms.FirstOrDefault();
		}
		static bool Ticks(Type t) => new[] { "Start", "FixedUpdate", "Update", "LateUpdate" }.Any(n => Methods(t, n).Length > 0);
		static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			var m = Method(b.GetType(), name, withArg ? 1 : 0);
			if (m == null || (!withArg && m.GetParameters().Length > 0)) return false;
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartCo(b, e, null);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}
		internal static void Send(GameObject g, string name, object arg, SendMessageOptions opt, bool deep)
		{
			bool got = false;
			if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) got |= Call(b, name, arg, true);
			if (deep) foreach (var t in g.transform.children.ToArray()) if (t.go.activeInHierarchy) Send(t.go, name, arg, SendMessageOptions.DontRequireReceiver, true);
			if (!got && !deep && opt == SendMessageOptions.RequireReceiver) Log("SendMessage " + name + " has no receiver!");
		}

		// coroutines and timers
		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e, string method)
		{
			var c = new Coroutine { e = e, owner = b, method = method };
			if (e == null || b.destroyed || !b.go.activeInHierarchy)
			{
				if (e != null) Log("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				c.done = true; return c;
			}
			cos.Add(c); Step(c); return c;
		}
		static void Step(Coroutine c)
		{
			c.stepFrame = FrameCount; c.wait = null;
			try { if (!c.e.MoveNext()) { c.done = true; return; } }
			catch (Exception ex) { LogException(ex); c.done = true; return; }
			switch (c.e.Current)
			{
				case WaitForSeconds w: float until = time + w.seconds; c.wait = () => time >= until; break;
				case WWW w: c.wait = () => w.isDone; break;
				case Coroutine k: c.wait = () => k.done; break;
				case IEnumerator n: var kid = StartCo(c.owner, n, null); c.wait = () => kid.done; break;
			}
		}
		internal static void StopCos(Predicate<Coroutine> which) { foreach (var c in cos) if (which(c)) c.done = true; }
		internal static void AddInvoke(MonoBehaviour b, string name, float t, float rate) => invokes.Add((b, name, time + t, rate));

		// lifecycle
		internal static Component Add(GameObject g, Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) if (rt != null && g.GetComponent(rt) == null) Add(g, rt);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = g; g.comps.Add(c);
			if (c is MonoBehaviour b)
			{
				if (NestedPrefabs.Contains(t.Name)) g.phDepth = 0;
				if (g.phDepth < MaxPlaceholderDepth) Fill(b);
				if (Ticks(t)) behaviours.Add(b);
				if (g.activeInHierarchy) Activate(b);
			}
			return c;
		}
		static void Activate(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.en && !b.live && !b.destroyed && b.go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
		}
		static void Deactivate(MonoBehaviour b)
		{
			if (b.live) { b.live = false; Call(b, "OnDisable"); }
		}
		internal static void EnabledChanged(Behaviour be)
		{
			if (be is MonoBehaviour b && b.awoken && b.go.activeInHierarchy) { if (b.en) Activate(b); else Deactivate(b); }
		}
		internal static void ActiveChanged(GameObject g, bool was) { if (g.activeInHierarchy != was) Propagate(g, !was); }
		static void Propagate(GameObject g, bool on)
		{
			if (on)
			{
				foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed && g.activeInHierarchy) Activate(b);
				foreach (var t in g.transform.children.ToArray()) if (t.go.selfActive && g.activeInHierarchy) Propagate(t.go, true);
			}
			else
			{
				foreach (var t in g.transform.children.ToArray()) if (t.go.selfActive) Propagate(t.go, false);
				foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) { Deactivate(b); StopCos(k => k.owner == b); }
			}
		}
		internal static void Reparent(Transform t, Transform p, bool stay)
		{
			if (ReferenceEquals(p, t.parentT)) return;
			bool was = t.go.activeInHierarchy;
			Vector3 wp = t.position, ws = t.lossyScale; Quaternion wr = t.rotation;
			if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(t.go);
			t.parentT = p;
			if (p != null) p.children.Add(t); else if (!t.go.asset) roots.Add(t.go);
			if (stay) { t.position = wp; t.rotation = wr; t.localScale = Div(ws, p == null ? Vector3.one : p.lossyScale); }
			ActiveChanged(t.go, was);
		}
		internal static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

		internal static void Destroy(Object o, float t) { if (!(o is null)) doomed.Add((o, time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				Kill(g, g.activeInHierarchy);
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform); else roots.Remove(g);
			}
			else if (o is Transform) Log("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c) { Kill(c, c.go.activeInHierarchy); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}
		static void Kill(GameObject g, bool active)
		{
			foreach (var t in g.transform.children.ToArray()) Kill(t.go, active && t.go.selfActive);
			foreach (var c in g.comps.ToArray()) Kill(c, active);
			g.destroyed = true;
		}
		static void Kill(Component c, bool active)
		{
			if (c is MonoBehaviour b)
			{
				if (active) Deactivate(b);
				if (b.awoken) Call(b, "OnDestroy");
				StopCos(k => k.owner == b); invokes.RemoveAll(i => i.mb == b); behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// serialized-field placeholders
		static void Fill(MonoBehaviour b)
		{
			for (var k = b.GetType(); k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(b) != null) continue;
					Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
					if (et != null && Placeable(et))
					{
						int n = ArrayLengths.TryGetValue(k.Name + "." + f.Name, out var len) ? len : DefaultArrayLength;
						var items = Enumerable.Range(0, n).Select(i => Placeholder(b.go, f.Name + "[" + i + "]", et)).ToArray();
						var arr = Array.CreateInstance(et, n); Array.Copy(items, arr, n);
						f.SetValue(b, ft.IsArray ? arr : Activator.CreateInstance(ft, arr));
					}
					else if (Placeable(ft)) f.SetValue(b, Placeholder(b.go, f.Name, ft));
				}
		}
		static bool Placeable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Behaviour);
		static object Placeholder(GameObject owner, string name, Type t)
		{
			if (NestedPrefabs.Contains(t.Name)) for (var p = owner.transform; p != null; p = p.parent) if (p.GetComponent(t) != null) return p.GetComponent(t);
			var g = new GameObject(name, owner.transform, false) { phDepth = owner.phDepth + 1 };
			if (t == typeof(GameObject)) return g;
			if (t == typeof(Transform) || t == typeof(Component)) return g.transform;
			foreach (var rule in placeholderRules) rule(t, g);
			return Add(g, t);
		}

		// Instantiate
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.Copy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position; root.transform.localRotation = src.transform.rotation;
			foreach (var (o, c) in map.Select(p => (p.Key, p.Value)).ToArray())
				if (o is Component && !(o is Transform)) CopyFields(o, c, o.GetType(), map);
			roots.Add(root);
			behaviours.AddRange(map.Values.OfType<MonoBehaviour>().Where(c => Ticks(c.GetType())));
			if (root.activeInHierarchy) Propagate(root, true);
			return (Object)map[original];
		}
		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name, parent, true) { asset = false, selfActive = s.selfActive, layer = s.layer, tag = s.tag, phDepth = s.phDepth };
			map[s] = g; map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition; g.transform.localRotation = s.transform.localRotation; g.transform.localScale = s.transform.localScale;
			foreach (var c in s.comps) if (!(c is Transform) && !c.destroyed)
				{
					var k = (Component)Activator.CreateInstance(c.GetType(), true);
					k.go = g; g.comps.Add(k); map[c] = k;
					if (c is Behaviour b) ((Behaviour)k).en = b.en;
				}
			foreach (var t in s.transform.children) if (!t.destroyed) CopyTree(t.go, g.transform, map);
			return g;
		}
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (var k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var v = f.GetValue(from);
					if (v == null || v is string || f.FieldType.IsValueType) { f.SetValue(to, v); continue; }
					if (v is Object o) { f.SetValue(to, map.TryGetValue(o, out var m) ? m : o); continue; }
					if (v is Array a)
					{
						var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
						f.SetValue(to, na);
					}
					else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var nl = (IList)Activator.CreateInstance(v.GetType());
						foreach (var x in l) nl.Add(Remap(x, map));
						f.SetValue(to, nl);
					}
					else if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && v.GetType().Assembly != typeof(object).Assembly)
					{
						var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
						CopyFields(v, n, v.GetType(), map); f.SetValue(to, n);
					}
				}
		}
		static object Remap(object v, Dictionary<object, object> map) => v is Object o && map.TryGetValue(o, out var m) ? m : v;

		// Resources
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		internal static Object Load(string path, Type type)
		{
			var asked = type ??= typeof(Object);
			if (loaded.TryGetValue((path, asked), out var hit)) return hit;
			var dir = Path.Combine(ResourcesPath, Path.GetDirectoryName(path) ?? "");
			var last = Path.GetFileName(path);
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == last && !f.EndsWith(".meta")) : null;
			if (type == typeof(Object))
			{
				var ext = Path.GetExtension(file ?? "").ToLowerInvariant();
				type = ext == ".png" || ext == ".jpg" || ext == ".jpeg" ? typeof(Texture2D) : ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip)
					: file != null ? typeof(TextAsset) : AssetTypes.Where(p => path.StartsWith(p.Key)).Select(p => p.Value).FirstOrDefault() ?? typeof(GameObject);
			}
			Object r;
			if (type == typeof(TextAsset)) r = file == null ? null : new TextAsset(File.ReadAllBytes(file));
			else if (type == typeof(Texture2D) || type == typeof(Texture)) { var t = new Texture2D(2, 2); if (file != null) t.LoadImage(File.ReadAllBytes(file)); r = t; }
			else if (type == typeof(GameObject))
			{
				var g = new GameObject(last, null, true);
				foreach (var rule in prefabRules) try { rule(path, g); } catch (Exception e) { LogException(e); }
				r = g;
			}
			else if (typeof(Component).IsAssignableFrom(type)) { var g = (GameObject)Load(path, typeof(GameObject)); r = g.GetComponent(type) ?? g.AddComponent(type); }
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract) r = (Object)Activator.CreateInstance(type, true);
			else r = null;
			if (r != null && !(r is Component)) r.name = last;
			return loaded[(path, asked)] = r;
		}
	}
}
