/*
 * Clamps the object's local position every frame so that its box-collider size fits inside a
 * RangeMod area centred on zero; the scrollbar resizes the object between 80 and 480.
 */
using UnityEngine;

public class DragRange : MonoBehaviour {

	[SerializeField]
	private UIScrollBar scb;
	[SerializeField]
	private Vector2 RangeMod = new Vector2(640, 480);

	Transform tranself;
	UISprite uisp;
	BoxCollider box;
	Vector2 Range = Vector2.zero;
	Vector2 size = Vector2.zero;
	Vector3 pos = Vector3.zero;

	void Start () 
	{
		tranself = transform;
		box =collider as BoxCollider; 
		size = new Vector2(box.size.x, box.size.y);
		uisp = GetComponent<UISprite>();
		// E.g. 640x480 with a 100x100 box allows 270 by 190 either side of zero.
		Range = (RangeMod - size) / 2;
	}
	
	void Update () 
	{
		pos = tranself.localPosition;
		if (pos.x < -Range.x)
			pos.x = -Range.x;
		else if (pos.x > Range.x)
			pos.x = Range.x;

		if (pos.y < -Range.y)
			pos.y = -Range.y;
		else if (pos.y > Range.y)
			pos.y = Range.y;

		tranself.localPosition = pos;
	}

	public void sm_ScaleVal()
	{
		// At 480 the vertical range becomes 0, which pins y to zero.
		int a = (int)Mathf.Lerp(80, 480, scb.value);
		size = new Vector2(a, a);
		box.size = new Vector3(a, a, 0);
		uisp.width = a;
		uisp.height = a;
		Range = (RangeMod - size) / 2;
	}
}
