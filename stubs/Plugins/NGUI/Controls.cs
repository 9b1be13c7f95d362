// Stand-in for NGUI 3's input controls and event receivers; each reacts to the OnClick/OnPress/OnHover messages NGUI's camera would send.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting value here neither updates label nor fires onChange, and no keyboard input reaches it;
/// NGUI's UIInput does all three.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class UIInput : MonoBehaviour { public string value = ""; public UILabel label; }
/// <summary>
/// A plain field here that is not clamped to 0–1 and fires no onChange, unlike NGUI's slider, which
/// clamps, redraws and notifies.
/// </summary>
public class UISlider : MonoBehaviour { public float value; }
public class UIScrollBar : UISlider { }
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	static readonly List<UIToggle> active = new List<UIToggle>();
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;
	public bool value
	{
		get => state;
		set
		{
			if (state == value) return;
			if (value && group != 0) foreach (var t in active.ToArray()) if (t != this && t.group == group) t.value = false;
			state = value;
			var prev = current; current = this; EventDelegate.Execute(onChange); current = prev;
		}
	}
	void OnEnable() => active.Add(this);
	void OnDisable() => active.Remove(this);
	void OnClick() { if (enabled && (group == 0 || !state)) value = !state; }
}
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string sel;
	public string value
	{
		get => sel;
		set { if (sel == value) return; sel = value; var prev = current; current = this; EventDelegate.Execute(onChange); current = prev; }
	}
}
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}
/// <summary>
/// isEnabled only toggles the collider here; NGUI's UIImageButton also switches to its disabled
/// sprite.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class UIImageButton : MonoBehaviour { public bool isEnabled { get => collider.enabled; set => collider.enabled = value; } }
[RequireComponent(typeof(BoxCollider))]
public class UIPlayAnimation : MonoBehaviour
{
	void OnClick() { var a = GetComponentInChildren<Animation>(); if (enabled && a != null) a.Play(); }
}
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick;
	public BoolDelegate onPress, onHover;
	void OnClick() => onClick?.Invoke(gameObject);
	void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);
	void OnHover(bool isOver) => onHover?.Invoke(gameObject, isOver);
	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}
