// Stand-in for NGUI 3's tweens: UITweener runs from 0 to 1 over duration (after delay) in Update, applies the eased value, then fires onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public Method method;
	public Style style;
	public float duration = 1, delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool started;
	float startTime, factor, dir = 1;

	void Update()
	{
		// Delay and progress follow scaled Time here, while NGUI tweens default to ignoreTimeScale
		// and use real time, so a timeScale of 0 freezes these but not NGUI's.
		if (!started) { started = true; startTime = Time.time + delay; }
		if (Time.time < startTime) return;
		factor += (duration > 0 ? 1 / duration : 1000) * dir * Time.deltaTime;
		if (style == Style.Loop && factor > 1) factor -= Mathf.Floor(factor);
		else if (style == Style.PingPong && (factor > 1 || factor < 0)) { factor = Mathf.Clamp01(factor > 1 ? 2 - factor : -factor); dir = -dir; }
		if (style == Style.Once && (duration == 0 || factor > 1 || factor < 0))
		{
			factor = Mathf.Clamp01(factor); Sample(factor); enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(factor);
	}
	/// <summary>
	/// The eased value goes straight to OnUpdate; NGUI also passes it through the tween's
	/// animationCurve, which this stub lacks. For example, EaseOut at 0.5 gives sin(π/4) ≈ 0.707.
	/// </summary>
	void Sample(float f)
	{
		const float h = Mathf.PI / 2;
		switch (method)
		{
			case Method.EaseIn: f = 1 - Mathf.Cos(f * h); break;
			case Method.EaseOut: f = Mathf.Sin(f * h); break;
			case Method.EaseInOut: f -= Mathf.Sin(f * 4 * h) / (4 * h); break;
			case Method.BounceIn: f = 1 - Bounce(1 - f); break;
			case Method.BounceOut: f = Bounce(f); break;
		}
		OnUpdate(f);
	}
	static float Bounce(float x) =>
		x < 1 / 2.75f ? 7.5625f * x * x :
		x < 2 / 2.75f ? 7.5625f * (x -= 1.5f / 2.75f) * x + 0.75f :
		x < 2.5f / 2.75f ? 7.5625f * (x -= 2.25f / 2.75f) * x + 0.9375f :
		7.5625f * (x -= 2.625f / 2.75f) * x + 0.984375f;
	protected abstract void OnUpdate(float f);
	void Play(float d) { dir = d; enabled = true; Update(); }
	public void PlayForward() => Play(1);
	public void PlayReverse() => Play(-1);
	public void ResetToBeginning() { started = false; factor = dir < 0 ? 1 : 0; Sample(factor); }
	public void AddOnFinished(EventDelegate d) { if (!onFinished.Contains(d)) onFinished.Add(d); }
	public void RemoveOnFinished(EventDelegate d) => onFinished.Remove(d);
	protected static T Begin<T>(GameObject go, float duration, Action<T> setFromTo) where T : UITweener
	{
		var c = go.GetComponent<T>() ?? go.AddComponent<T>();
		c.started = false; c.duration = duration; c.factor = 0; c.dir = 1; c.style = Style.Once;
		setFromTo(c);
		c.enabled = duration > 0;
		if (duration <= 0) c.Sample(1);
		return c;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) => transform.localPosition = from * (1 - f) + to * f;
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) =>
		Begin<TweenPosition>(go, duration, c => { c.from = c.transform.localPosition; c.to = pos; });
}
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) => transform.localScale = from * (1 - f) + to * f;
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) =>
		Begin<TweenScale>(go, duration, c => { c.from = c.transform.localScale; c.to = scale; });
}
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) => transform.localRotation = Quaternion.Euler(from * (1 - f) + to * f);
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) =>
		Begin<TweenRotation>(go, duration, c => { c.from = c.transform.localEulerAngles; c.to = rot.eulerAngles; });
}
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	UIRect rect;
	UIRect Rect => rect ??= GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
	protected override void OnUpdate(float f) { if (Rect != null) Rect.alpha = from + (to - from) * f; }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) =>
		Begin<TweenAlpha>(go, duration, c => { c.from = c.Rect != null ? c.Rect.alpha : 1; c.to = alpha; });
}
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void OnUpdate(float f) { var w = GetComponent<UIWidget>(); if (w != null) w.color = from * (1 - f) + to * f; }
	public static TweenColor Begin(GameObject go, float duration, Color color) =>
		Begin<TweenColor>(go, duration, c => { var w = c.GetComponent<UIWidget>(); c.from = w != null ? w.color : Color.white; c.to = color; });
}
public class TweenTransform : UITweener
{
	[NonSerialized] public Transform from, to;
	bool got;
	Vector3 pos, scale;
	Quaternion rot;
	protected override void OnUpdate(float f)
	{
		if (to == null) return;
		if (from != null) { pos = from.position; rot = from.rotation; scale = from.localScale; }
		else if (!got) { got = true; pos = transform.position; rot = transform.rotation; scale = transform.localScale; }
		transform.position = pos * (1 - f) + to.position * f;
		transform.rotation = Quaternion.Slerp(rot, to.rotation, f);
		transform.localScale = scale * (1 - f) + to.localScale * f;
	}
	public static TweenTransform Begin(GameObject go, float duration, Transform to) => Begin(go, duration, null, to);
	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to) =>
		Begin<TweenTransform>(go, duration, c => { c.from = from; c.to = to; });
}
public class TweenVolume : UITweener
{
	/// <summary>
	/// Private here, so only Begin sets them; in NGUI's TweenVolume they are public fields.
	/// </summary>
	float from = 1, to = 1;
	protected override void OnUpdate(float f) { var a = GetComponent<AudioSource>(); if (a != null) a.volume = from + (to - from) * f; }
	public static TweenVolume Begin(GameObject go, float duration, float targetVolume) =>
		Begin<TweenVolume>(go, duration, c => { var a = c.GetComponent<AudioSource>(); c.from = a != null ? a.volume : 1; c.to = targetVolume; });
}
