/*
 * Drives the engine's frame loop by hand to check the lifecycle order and coroutine timing a
 * MonoBehaviour sees, and that Instantiate points a copied frame's fields at the copy's own
 * children. Frames calls Host.RunFrame until its condition holds or three seconds pass, so a
 * failing test stops instead of looping forever.
 */
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine's behaviour that the scripts rely on.
[Collection("GameRun")]
public class EngineTests
{
	class Probe : MonoBehaviour
	{
		public List<string> Seen = new List<string>();
		public float Waited = -1;
		void Awake() { Seen.Add("Awake"); }
		void OnEnable() { Seen.Add("OnEnable"); }
		void Start() { Seen.Add("Start"); StartCoroutine(Outer()); }
		void Update() { if (!Seen.Contains("Update")) Seen.Add("Update"); }
		void OnDisable() { Seen.Add("OnDisable"); }
		/// <summary>
		/// Outer waits on Inner as a nested coroutine, so Waited is set only after Inner's 0.2
		/// second wait; until then it stays -1, which is what the test polls for.
		/// </summary>
		IEnumerator Outer() { float t = Time.time; yield return StartCoroutine(Inner()); Waited = Time.time - t; }
		IEnumerator Inner() { yield return new WaitForSeconds(0.2f); Seen.Add("Inner"); }
	}

	static void Frames(Func<bool> until)
	{
		var clock = Stopwatch.StartNew();
		// The 10 ms sleep lets real time pass between frames, since the measured wait comes from
		// Time.time.
		while (!until() && clock.ElapsedMilliseconds < 3000) { Host.RunFrame(); Thread.Sleep(10); }
	}

	[Fact]
	public void AwakeWaitsForActivationAndNestedCoroutinesWaitRealTime()
	{
		var go = new GameObject("probe");
		go.SetActive(false);
		Probe p = go.AddComponent<Probe>();
		// Nothing has run while the object is inactive; Awake waits for SetActive(true).
		Assert.Empty(p.Seen);
		go.SetActive(true);
		Frames(() => p.Waited >= 0);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Inner" }, p.Seen);
		Assert.InRange(p.Waited, 0.19f, 1f);
		go.SetActive(false);
		Assert.Equal("OnDisable", p.Seen[^1]);
	}

	[Fact]
	public void InstantiatedFrameReferencesItsOwnCopies()
	{
		var prefab = new GameObject("UIFrmGirlTips");
		prefab.SetActive(false);
		prefab.AddComponent<UIPanel>();
		prefab.AddComponent<UIFrmGirlTips>();
		var copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
		FieldInfo msg = typeof(UIFrmGirlTips).GetField("lbMsg", BindingFlags.NonPublic | BindingFlags.Instance);
		var label = (UILabel)msg.GetValue(copy.GetComponent<UIFrmGirlTips>());
		Assert.Same(copy.transform, label.transform.parent);
		Assert.NotSame(msg.GetValue(prefab.GetComponent<UIFrmGirlTips>()), label);
	}
}
