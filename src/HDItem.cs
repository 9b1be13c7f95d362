/*
 * Shows one nearby activity with its name, distance and time, and plots it on the map each time it
 * is bound. A static CurrSelect keeps a single highlighted entry; a click highlights this one and
 * opens the activity buttons.
 */
using UnityEngine;

public class HDItem : MonoBehaviour 
{
	[SerializeField]UILabel lbnick;
	[SerializeField]UILabel lbdis;
	[SerializeField]UILabel lbtime;
	[SerializeField]UISprite bgimg;
	
	MyLBSFrind thisval;
	
	static HDItem CurrSelect =null;
	public void Show(MyLBSFrind val)
	{
		if(val == null){
			gameObject.SetActive (false);
			return;
		}
		
		gameObject.SetActive (true);
		// Rebinding resets the background to the unselected sprite.
		bgimg.spriteName = "gback2";
		thisval = val;
		string disStr = "0";
		// Distances under 9999 show whole meters. Larger ones are divided by 10000 and truncated,
		// so 25000 shows 2, then coinScale[4], then the meter unit.
		if(thisval.distance<9999)
		{
			disStr = ((int)thisval.distance)+ConstString.Constring.strMi;
		}else
		if(thisval.distance>=9999)
		{
			disStr = ((int)(thisval.distance*0.0001))+ConstString.coinScale[4]+ConstString.Constring.strMi;
		}
		lbdis.text = disStr;
		lbnick.text = thisval.ActName;
		lbtime.text = OperWWW.Self.showTimestr(val.Ptime,1);
		
		MapItems.Self.ShowPoint(val);
	}
	
	
	public void sm_click()
	{
		if (thisval != null) {
			MyFriendPanel.Self.ShowHDBtns(thisval);
			Show_Select();
		}
	}
	
	 void OnDrag()
	{
		MyFriendPanel.Self.DragHD ();
	}
	
	void Show_Select()
	{
		bgimg.spriteName = "gback1";
		if(CurrSelect != null && CurrSelect!=this )
		{
			CurrSelect.Hide_Select();		
		}
		CurrSelect = this;
	}
	
	void Hide_Select()
	{
		bgimg.spriteName = "gback2";
	}
}
