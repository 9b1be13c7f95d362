/*
 * Holds the per-seat effect objects, hides them all on Start, and plays an item effect from one
 * seat toward another with an optional score label.
 */
using UnityEngine;

public class uiEffObj : MonoBehaviour {

	private static uiEffObj self = null;
	public static uiEffObj Self{
		get{
			return self;
		}
	}

	[SerializeField]
	private uiUserEff[] userArr;

	void Start()
	{
		if (self == null) {
			self = this;
		}
		foreach (uiUserEff item in userArr) {
			item.Hide ();
		}
	}
	public void ShowEff(int use_idx, int rec_idx, int itemid, int val)
	{
		// Positive values get a plus sign. A value of zero passes no label to Play.
		UILabel forLb = userArr [rec_idx].piaofen;
		if (val > 0) {
			forLb.text = "+" + val.ToString ();
		}else if(val < 0) {
			forLb.text = val.ToString ();
		}else{
			forLb = null;
		}
		userArr [use_idx].Play (userArr [rec_idx].transRec,itemid,forLb);
	}
}
