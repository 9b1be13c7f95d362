/*
 * Fills a popup for a nearby entry in one of two layouts, chosen by QPSVIP. A value of 0 shows
 * nick, phone and message with no head image or VIP mark. Any other value shows activity name,
 * address, message and head, and loads a custom head when one is set.
 */
using UnityEngine;

public class QPSTip : MonoBehaviour 
{
	[SerializeField]UILabel lbnick;
	[SerializeField]UILabel lbphone;
	[SerializeField]UILabel lbdizhi;
	[SerializeField]UILabel lbinfo;
	[SerializeField]GameObject vip;
	[SerializeField]UITexture headimg;
	
	public void show(MyLBSFrind tempLBS)
	{
		if(tempLBS == null)
		{
			gameObject.SetActive(false);
			UiFrmNewLBS.Self.showleidabtn(0);	
			return;
		}
		gameObject.SetActive (true);
		
		if(tempLBS.QPSVIP==0){
			vip.SetActive(false);
			lbnick.text=tempLBS.nick;
			lbphone.text=tempLBS.phone;
			// A phone of "0" is shown as the no-phone text.
			if(tempLBS.phone=="0")
				lbphone.text=ConstString.Constring.strLbsNoPhone;
			lbdizhi.text=tempLBS.msg;
			lbinfo.text=string.Empty;
			headimg.mainTexture = null;
		}
		else{
			vip.SetActive(true);
			lbnick.text=tempLBS.ActName;
			lbphone.text=tempLBS.phone;
			lbdizhi.text=tempLBS.Addr;
			lbinfo.text=tempLBS.msg;
			headimg.mainTexture = ResHelper.Self.GetHeadImg(tempLBS.head);
			if (tempLBS.newhead != string.Empty) {
				// uid must parse as an int.
				GameWWW.GetHeadImg (tempLBS.newhead, int.Parse (tempLBS.uid), new GetImgCallBack (cb_loadHead));
			}
		}
	}

	void cb_loadHead(int ret,Texture2D Tex,object uid)
	{
		if(ret ==0)
		{
			headimg.mainTexture = Tex;
		}
	}
}
