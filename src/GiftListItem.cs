/*
 * Shows one received gift: the icon and name of the item looked up by toolid, the sender's nick
 * and the send time. A click opens a tip for that gift, and a drag is forwarded to the owning
 * Email list.
 */
using UnityEngine;

public class GiftListItem : MonoBehaviour {
	[SerializeField] Email myemail;
	[SerializeField] UITexture Icoimg;
	[SerializeField] UILabel lbname;
	[SerializeField] UILabel lbmsg;
	[SerializeField] UILabel lbtime;
	
	GiftList tempval;
	public void Show(GiftList val)
	{
		if (val != null)
		{
			gameObject.SetActive(true);
			SrcItemConfig srclist = GameConfig.SrcItemList;
			// toolid must parse as an int.
			ItemSrc item =srclist.GetSrcItemById(int.Parse(val.toolid));
			Icoimg.mainTexture = item.GetItemIco();
			lbname.text = item.SrcName;
			lbmsg.text = ConstString.Constring.strGiftFrom+val.nick;
			lbtime.text = OperWWW.Self.showTimestr(val.sendt,0);
			tempval = val;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	void OnClick()
	{
		CtrlTips.Self.ShowGiftTip (tempval);
	}

	 void OnDrag()
	{
		myemail.DragGift ();
	}
}
