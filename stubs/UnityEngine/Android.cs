// Part of the stand-in for Unity's engine: the Java bridge. A Java class is found only when the host registered a
// stand-in for it (Host.RegisterJavaClass): its public static methods answer CallStatic by name. UnityPlayer
// .UnitySendMessage is how the Java side calls back a named object, on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public static partial class Host
	{
		static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>();
		public static void RegisterJavaClass(string name, Type standIn) => javaClasses[name] = standIn;
		internal static Type JavaClass(string name) => javaClasses.TryGetValue(name, out var t) ? t : null;
	}
	public class AndroidJavaObject : IDisposable
	{
		readonly Type java;
		/// <summary>
		/// Arguments are ignored and no Java object is made, whereas Unity constructs the Java
		/// instance through JNI.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { java = Host.JavaClass(className); }
		public IntPtr GetRawClass() => java == null ? IntPtr.Zero : new IntPtr(1);
		public IntPtr GetRawObject() => IntPtr.Zero;
		/// <summary>
		/// Instance calls do nothing and the generic form returns default here, whereas Unity
		/// invokes the Java method on the object.
		/// </summary>
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
		public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)Invoke(methodName, args);
		object Invoke(string name, object[] args)
		{
			var m = java?.GetMethod(name, BindingFlags.Public | BindingFlags.Static);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + name);
			try { return m.Invoke(null, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
		/// <summary>
		/// Field reads return default here instead of the Java field's value.
		/// </summary>
		public FieldType Get<FieldType>(string fieldName) => default;
		public FieldType GetStatic<FieldType>(string fieldName) => default;
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() => 0;
		public static int DetachCurrentThread() => 0;
	}
	public static class UnityPlayer
	{
		static readonly Queue<(string obj, string method, string arg)> sent = new Queue<(string, string, string)>();
		static GameObject player;
		public static void UnitySendMessage(string obj, string method, string arg)
		{
			if (player == null) Object.DontDestroyOnLoad(player = new GameObject("UnityPlayer", typeof(Deliver)));
			sent.Enqueue((obj, method, arg));
		}
		class Deliver : MonoBehaviour
		{
			void Update()
			{
				while (sent.Count > 0)
				{
					var (obj, method, arg) = sent.Dequeue();
					var g = Host.roots.SelectMany(Walk).FirstOrDefault(o => o.name == obj && o.activeInHierarchy);
					if (g == null) Host.Log("UnitySendMessage: object " + obj + " not found!"); else g.SendMessage(method, arg);
				}
			}
			static IEnumerable<GameObject> Walk(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(t => Walk(t.go)));
		}
	}
}
