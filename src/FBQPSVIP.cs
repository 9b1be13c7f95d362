/*
 * Drives a panel whose child pages in Ps are shown one at a time. Page 1 is a form for name,
 * phone, address and message, which btnsendSms validates and packs into an FBHDItem for LBSOper.
 * Validation stops at the first failing field, shows a tip and restores that field's prompt text.
 * A submit also needs the local player to hold at least 1000000 of m_Coin0, and it reads the
 * player's identity, VIP level and the map position from UiFrmNewLBS.
 */
using System;
using UnityEngine;

public class FBQPSVIP : MonoBehaviour 
{
	[SerializeField] UIInput inputName;
	[SerializeField] UIInput inputphone;
	[SerializeField] UIInput inputdizhi;
	[SerializeField] UIInput inputSend;
	[SerializeField] GameObject[] Ps;
	
	/// <summary>
	/// Index 3 closes the panel instead of picking a page; any other index must lie within Ps or
	/// the indexer throws.
	/// </summary>
	public void show(int idx)
	{
		if(idx==3)
		{
			close();
			return;
		}
		gameObject.SetActive(true);
		// Every page is hidden before the chosen one is shown, so only one stays visible.
		foreach(GameObject go in Ps)
		{
			go.SetActive(false);
		}
		Ps[idx].SetActive(true);
		
		// Opening the form page clears earlier input and resets each label to its prompt.
		if(idx==1)
		{
			inputName.label.text=ConstString.Constring.strShuruQPSName;
			inputphone.label.text=ConstString.Constring.strShuruPhone;
			inputdizhi.label.text=ConstString.Constring.strShuruAddr;
			inputSend.label.text=ConstString.Constring.strLbsActivity;
			inputName.value=string.Empty;
			inputphone.value=string.Empty;
			inputdizhi.value=string.Empty;
			inputSend.value=string.Empty;
		}
	}
	public void close()
	{
		gameObject.SetActive(false);
	}
	
	public void sm_p0Confirm()
	{
		show(1);
	}
	public void btnsendSms()
	{
		if(inputName.value==string.Empty)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruQPSName,3);
			inputName.label.text=ConstString.Constring.strShuruQPSName;
			return;
		}
		// A phone must be at least 11 characters and parse as a long. For example, "1380000000"
		// (10 digits) fails here, and "138-0000-0000" fails the parse below.
		if(inputphone.value==string.Empty || inputphone.value.Length <11)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruPhone,3);
			inputphone.label.text=ConstString.Constring.strShuruPhone;
			return;
		}
		try{
			long.Parse(inputphone.value);
		}catch(Exception)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruPhone,3);
			inputphone.label.text=ConstString.Constring.strShuruPhone;
			return;
		}
		if(inputdizhi.value==string.Empty)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruAddr,3);
			inputdizhi.label.text=ConstString.Constring.strShuruAddr;
			return;
		}
		if(inputSend.value==string.Empty)
		{
			inputSend.label.text=ConstString.Constring.strLbsActivity;
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strLbsActivity,3);
			return;
		}
		if(Desk.Players[0].m_Coin0<1000000){
			UIManage.Self.ShowAllSuccesTips(ConstString.CoinName[0]+ConstString.Constring.strBuZu,5);
			return;
		}
		
		FBHDItem temp =new FBHDItem();
		temp.HDType=1;
		temp.Name=inputName.value.Trim();
		temp.Phone = inputphone.value.Trim();
		temp.Address = inputdizhi.value.Trim();
		
		Player player = Desk.Players[0];
		int viplv =  0;
		if(player.VipInfo != null){
			viplv = player.VipInfo.VipLevel;
		}
		string newhead = player.Newhead;
		// An empty custom head is sent as the text "null", so that field is never blank in the
		// packed detail.
		if(newhead == string.Empty)
		{
			newhead = "null";
		}
		// Joins uid, nick, head image name, custom head, VIP level and message with the separator
		// literal; the separator is first removed from the message so it cannot add extra field
		// breaks.
		string itemDetail = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}",
			"υσξ",
			player.Uid,
			player.Nick,
			player.HeadImgName,
			newhead,
			viplv,
			inputSend.value.Replace("υσξ",string.Empty)
			);
		temp.Detail=itemDetail.Trim();
		temp.DayNum=30;
		
		temp.Myjd=UiFrmNewLBS.MyPosx;
		temp.Mywd=UiFrmNewLBS.MyPosy;
		// memlv is derived from m_Coin6, not from the VipInfo level packed into the detail above.
		temp.memlv=GameSDK.GetVipLevelByCoin6(Desk.Players[0].m_Coin6);
		
		LBSOper.Self.FBHDOper(1,temp);
	}
	public void sm_chongzhi()
	{
		UIManage.Self.ShowChongzhi();
	}

	public void sm_gamezhuanjin()
	{
		UiFrmNewLBS.Self.Sm_click_Close();
	}
}
