/*
 * Fills a detail popup for an activity: name, nick, start and publish times, message, phone,
 * address and a VIP badge. A null activity hides the popup and calls showleidabtn(0). The built-in
 * head is shown at once and is replaced if the custom head download succeeds.
 */
using UnityEngine;

public class HDTip : MonoBehaviour 
{
	[SerializeField]UILabel lbname;
	[SerializeField]UILabel lbnick;
	[SerializeField]UILabel lbphone;
	[SerializeField]UILabel lbdizhi;
	[SerializeField]UILabel lbmsg;
	[SerializeField]UILabel lbtime0;
	[SerializeField]UILabel lbtime1;
	[SerializeField]UITexture headimg;
	[SerializeField]UISprite spvip;
	
	
	public void show(MyLBSFrind tempLBS)
	{
		if(tempLBS == null){
			gameObject.SetActive (false);
			UiFrmNewLBS.Self.showleidabtn(0);
			return;
		}
		
		gameObject.SetActive (true);
		// The badge is hidden first, so an entry with viplv "0" does not keep a badge from the
		// previous one.
		spvip.gameObject.SetActive(false);
		lbname.text = tempLBS.ActName;
		lbnick.text = tempLBS.nick;
		lbtime0.text = OperWWW.Self.showTimestr(tempLBS.stime,1);
		lbtime1.text = OperWWW.Self.showTimestr(tempLBS.Ptime,1);
		lbmsg.text = tempLBS.msg;
		headimg.mainTexture = ResHelper.Self.GetHeadImg(tempLBS.head);
		
		// The text "null" marks no custom head, the same value the submit form packs for an empty
		// head.
		if (tempLBS.newhead != string.Empty && tempLBS.newhead != "null") {
			GameWWW.GetHeadImg (tempLBS.newhead, int.Parse (tempLBS.uid), new GetImgCallBack (cb_loadHead));
		}
		
		
		lbphone.text = tempLBS.phone;
		lbdizhi.text = tempLBS.Addr;
		
		if (tempLBS.viplv != "0")
		{
			spvip.gameObject.SetActive(true);
			spvip.spriteName = "num"+tempLBS.viplv;
		}
	}

	void cb_loadHead(int ret,Texture2D Tex,object uid)
	{
		// Only result 0 replaces the texture; otherwise the built-in head stays.
		if(ret ==0)
		{
			headimg.mainTexture = Tex;
		}
	}
	
	public void sm_guanzhu()
	{
	}
	public void close()
	{
		gameObject.SetActive (false);
	}
}
