// Stand-in for NGUI 3's widgets, panels, atlases and scroll views: components that only hold their state.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour { public abstract float alpha { get; set; } }
public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public override float alpha { get => color.a; set => color.a = value; }
}
public class UILabel : UIWidget { public string text = ""; public Color effectColor = Color.black, gradientTop = Color.white, gradientBottom = Color.gray; }
public class UISprite : UIWidget { public string spriteName; }
public class UITexture : UIWidget { public Texture mainTexture; public Rect uvRect = new Rect(0, 0, 1, 1); }
public class UIPanel : UIRect
{
	float a = 1;
	public int depth;
	public Vector2 clipOffset;
	public Vector4 clipRange;
	public override float alpha { get => a; set => a = value; }
}
public class UISpriteData { public string name; }
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public UISpriteData GetSprite(string name) => spriteList.Find(s => s.name == name);
}
public class UITextList : MonoBehaviour { }
public class UIScrollView : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	/// <summary>
	/// Always false here, and Scroll does nothing; NGUI's scroll view pulls content back inside the
	/// panel's clip and returns whether it moved, and its Scroll moves the content.
	/// </summary>
	public bool RestrictWithinBounds(bool instant) => false;
	public void Scroll(float delta) { }
}
