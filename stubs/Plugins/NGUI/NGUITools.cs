// Stand-in for NGUI 3's EventDelegate, NGUITools and Localization.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	Callback call;
	public EventDelegate(Callback call) { this.call = call; target = call.Target as MonoBehaviour; methodName = call.Method.Name; }
	public void Execute()
	{
		if (call == null && target != null)
		{
			var m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) call = (Callback)Delegate.CreateDelegate(typeof(Callback), target, m);
		}
		call?.Invoke();
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { var d = new EventDelegate(callback); list.Add(d); return d; }
	public static void Execute(List<EventDelegate> list) { if (list != null) foreach (var d in list.ToArray()) d.Execute(); }
}

public static class NGUITools
{
	/// <summary>
	/// A plain field here; NGUI keeps soundVolume in PlayerPrefs, so it outlasts a restart.
	/// </summary>
	public static float soundVolume = 1;
	public static BoxCollider AddWidgetCollider(GameObject go) => go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
	public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}

public static class Localization
{
	/// <summary>
	/// Plain fields here; in NGUI, setting language loads that language's strings and tells the UI
	/// to relocalize.
	/// </summary>
	public static string[] knownLanguages;
	public static string language;
}
