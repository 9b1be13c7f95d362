// Part of the stand-in for Unity's engine: the Java bridge (no Java side here: classes are never found).
using System;
namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public IntPtr GetRawClass() => IntPtr.Zero;
		public IntPtr GetRawObject() => IntPtr.Zero;
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => default;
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
}
