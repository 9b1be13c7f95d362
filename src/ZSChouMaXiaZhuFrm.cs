/*
 * Holds the per-box bet labels found under LbParent, indexed by each child's numeric name, and
 * passes box clicks on to the game only while betting is allowed; ChangeLB formats one box's total
 * and ClearAll blanks every label.
 */
using UnityEngine;

public class ZSChouMaXiaZhuFrm : MonoBehaviour
{
	[SerializeField]
	private
	UIGameSZ myGameZS;

	[SerializeField]
	private
	Transform LbParent; 
	private UILabel[] lbChouMa = new UILabel[29]; 

	bool IsCanXiaZhu = false;

	public bool isCanXiaZhu {
		set{ IsCanXiaZhu = value;}
	}

	void Awake ()
	{
		foreach (Transform t in LbParent) {
			// Each child name must parse as an integer from 0 to 28, or Parse or the array index
			// throws.
			lbChouMa [int.Parse (t.name)] = t.gameObject.GetComponent<UILabel> ();
		}
	}

	/// <summary>
	/// 获取选中筹码
	/// </summary>
	/// <param name="boxid">Boxid.</param>
	public void GetcurXiaZhu (GameObject boxid)
	{
		if (IsCanXiaZhu) {
			myGameZS.XiaZhuChouMa (boxid);
		} else {
			Debug.Log ("Can't Oper" + boxid.name);
		}
	}


	public void ChangeLB (int id, int val)
	{
		if (val >= 10000) {
			// Values of 10000 or more are shown as value times 0.0001 followed by 万.
			lbChouMa [id].text = (val * 0.0001) + "万";
		} else {
			lbChouMa [id].text = val.ToString ();
		}
	}

	public void ClearAll ()
	{
		foreach (var lb in lbChouMa) {
			lb.text = string.Empty;
		}
	}

}
