// Part of the stand-in for Unity's engine: objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name + " (" + GetType().Name + ")";
		internal Object Copy() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }
		public static Object Instantiate(Object original) => Host.Clone(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = Host.Clone(original);
			var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static void Destroy(Object obj) => Host.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
			if (t != null) t.root.go.keep = true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, asset, keep;
		internal int phDepth;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null, false) { }
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, Transform parent, bool asset)
		{
			this.name = name; this.asset = asset;
			transform = new Transform { go = this };
			comps.Add(transform);
			if (parent != null) { transform.parentT = parent; parent.children.Add(transform); layer = parent.go.layer; phDepth = parent.go.phDepth; }
			else if (!asset) Host.roots.Add(this);
		}
		public GameObject gameObject => this;
		public bool activeSelf => selfActive;
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (var t = transform; t != null; t = t.parentT) if (!t.go.selfActive || t.go.asset) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool was = activeInHierarchy; selfActive = value; Host.ActiveChanged(this, was);
		}
		public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>(); Collect(this, includeInactive, list); return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool all, List<T> list)
		{
			if (!all && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			foreach (var c in g.transform.children.ToArray()) Collect(c.go, all, list);
		}
		public T AddComponent<T>() where T : Component => (T)Host.Add(this, typeof(T));
		public Component AddComponent(Type componentType) => Host.Add(this, componentType);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Host.Send(this, methodName, value, options, false);
		public void SendMessage(string methodName, SendMessageOptions options) => Host.Send(this, methodName, null, options, false);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Host.Send(this, methodName, value, options, true);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		/// <summary>
		/// Points are mapped through lossyScale here, so the skew that non-uniform scale under a
		/// rotated parent gives is lost, unlike Unity, which uses the full local-to-world matrix.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;
		public Vector3 InverseTransformPoint(Vector3 p) => Host.Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) => Host.Reparent(this, p, worldPositionStays);
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		public bool enabled { get => en; set { if (en != value) { en = value; Host.EnabledChanged(this); } } }
		public bool isActiveAndEnabled => en && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCo(this, routine, null);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Host.StartCo(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.Method(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Host.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCo(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName) => Host.StopCos(c => c.owner == this && c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => Host.StopCos(c => c.owner == this && c.e == routine);
		public void StopCoroutine(Coroutine routine) => Host.StopCos(c => c == routine);
		public void StopAllCoroutines() => Host.StopCos(c => c.owner == this);
		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Host.invokes.RemoveAll(i => i.mb == this);
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.mb == this && i.name == methodName);
		public bool IsInvoking() => Host.invokes.Exists(i => i.mb == this);
		public bool IsInvoking(string methodName) => Host.invokes.Exists(i => i.mb == this && i.name == methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal string method;
		internal bool done;
		internal int stepFrame;
		internal Func<bool> wait;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone and progress are fixed at done here, while Unity reports real progress and, with
		/// allowSceneActivation off, holds at 0.9 with isDone false.
		/// </summary>
		public bool isDone => true;
		public float progress => 1;
		public bool allowSceneActivation = true;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		/// <summary>
		/// Only one or two required types can be given here, while Unity also takes a third.
		/// </summary>
		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) => m_Type1 = requiredComponent2;
	}
}
