/*
 * Shows the result of a top-up: the amount paid, the coins it converts to at the ratio in
 * ChongZhiTemp.chongzhitemp.Toval, a gift or tip text, and a yes/no step flow. When the ratio is
 * 0, it first downloads an XML config, stores a label node's attributes in a new ChongZhiTemp, and
 * then shows. ChangeCoin sends message 2_77. A successful reply swaps finish0 for finish1 and
 * adjusts the player's coins; any other reply closes the form with a tip.
 */
using UnityEngine;
using System.Xml;
using System;


public class UIFrmpay_finish : UIFrmBase
{
	[SerializeField] GameObject finish0;
	[SerializeField] UILabel lbtip;
	[SerializeField] UILabel lbgift;


	[SerializeField] GameObject finish1;
	[SerializeField] UILabel lbtip1;
	[SerializeField] UILabel lbgift1;
	[SerializeField] GameObject[] btns;
	[SerializeField] GameObject step1;
	[SerializeField] GameObject step2_yes;
	[SerializeField] GameObject step3_no;
	[SerializeField] UILabel step2_lb;
	[SerializeField] UILabel step3_lb;

	long coinVal;
	int coinType;
	string contxt = string.Empty;

	protected override void Init ()
	{
		base.Init ();
		// Subscribed in Init so that replies to ChangeCoin reach this form.
		MessageLogic.event_DecodeMsg_2_77 +=new Event_DecodeMsg_2_77(MessageLogic_event_DecodeMsg_2_77);
	}
	
	void MessageLogic_event_DecodeMsg_2_77 (int ret, int cointype, int coinval, int revcointype, long revcoinVal, int len, string desc)
	{
		// On success, the spent coins are subtracted from the local player and the received coins
		// are added.
		if (ret == 1)
		{
			finish1.SetActive (true);
			finish0.SetActive (false);
			lbtip1.text = desc;
			lbgift1.text = ChongZhiTemp.chongzhitemp.Tip;
			Desk.Players[0].UpdatePlayerCoin(cointype,-coinval,1);
			Desk.Players[0].UpdatePlayerCoin(revcointype,revcoinVal,1);
		}else
		{
			sm_close();
			UIManage.Self.ShowAllSuccesTips ( desc, 5 );
		}
	}

	public void Show(int cointype,long coinval)
	{

		lbgift1.text = string.Empty;
		// Stored for use by showpay, btn_yes, btn_no and ChangeCoin.
		coinType = cointype;
		coinVal = (int)coinval;
		// A ratio of 0 means the config is not loaded yet. The wait tip stays up until
		// downPayXmlResult hides it and shows the form.
		if (ChongZhiTemp.chongzhitemp.Toval == 0) {
			string[] url = OperWWW.GetChongzhi_Url ();
			UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait);
			UIManage.Self.StartCoroutine	(
																						GameWWW.VelnetraWWW (
																				url, 
																				null, 
																				5,
																				5f,
																				0f,
																				new GameWWW.VelnetraWWWCallBack (downPayXmlResult),
																				null)
																						);
		}else{
			showpay();
			base.Show ();
			// The extra buttons are shown only when the player is not in a game.
			bool isweb = true;
			if(MessageLogic.IsInGameing)
			{
				isweb = false;
			}
			foreach(GameObject item in btns)
			{
				item.SetActive(isweb);
			}
		}

	}
	void downPayXmlResult(int result,float btime,float etime,float delaytime,WWW www,object arg)
	{
		UIManage.Self.GetFrm<UIFrmTips>().Hide ();
		
		if(result == 0 )
		{
			// A failed or empty download skips parsing, but the form is still shown with the
			// existing ratio.
			if(www.error == null && www.text != string.Empty){
				OperWWW.PushXML(www.text);

				XmlDocument xml = new XmlDocument();
				xml.XmlResolver = null;
				
				xml.LoadXml(www.text);
				
				XmlNode xmlnode = xml.SelectSingleNode("//root//list");
				
				XmlNodeList xmlnodelist = xmlnode.ChildNodes;
				// Each label node replaces chongzhitemp, so the last one wins; bl must parse as a
				// long.
				for(int i=0;i<xmlnodelist.Count;i++){
					if(xmlnodelist[i].Name == "label"){
						ChongZhiTemp.chongzhitemp = new ChongZhiTemp ();
						ChongZhiTemp.chongzhitemp.Gift = string.Empty;
						ChongZhiTemp.chongzhitemp.Tip = xmlnodelist[i].Attributes["val"].Value;
						ChongZhiTemp.chongzhitemp.Tip2 =xmlnodelist[i].Attributes["val2"].Value;
						ChongZhiTemp.chongzhitemp.Toval = long.Parse(xmlnodelist[i].Attributes["bl"].Value);
					}
				}
			}
		}
		showpay();
		base.Show ();
	}

	void showpay()
	{
		// If the Android package class resolves to 0, showpay returns before filling any text.
		using (AndroidJavaClass jc = new AndroidJavaClass (HallConfig.packageName)) {
			if (jc.GetRawClass ().ToInt32 () == 0) {
				return;
			}

			try{
				jc.CallStatic ("cancelCard_View");
			}catch(Exception)
			{}
		}

		contxt = string.Empty;
		finish0.SetActive (true);
		finish1.SetActive (false);
		// Coins are the paid amount times the ratio. For example, 10 at ratio 10000 gives 100000,
		// which is shown as 10 followed by coinScale[4].
		long xval = coinVal * ChongZhiTemp.chongzhitemp.Toval;
		if (xval >= 100000000) 
		{
			contxt = System.Math.Round (xval / 100000000f, 1) + ConstString.coinScale [8];
		} else if ( xval >= 10000 )
		{
			contxt = System.Math.Round (xval / 10000f, 1) + ConstString.coinScale [4];
		}else
		{
			contxt = xval.ToString();
		}
		lbtip.text = string.Format( ConstString.Constring.strChongzhiChenggong ,coinVal.ToString(), contxt);
		// An empty Gift shows the plain tip; otherwise the gift package text is shown.
		if(ChongZhiTemp.chongzhitemp.Gift == string.Empty)
		{
			lbgift.text = ChongZhiTemp.chongzhitemp.Tip;
		}
		else
		{
			lbgift.text = string.Format( ConstString.Constring.strChongzhiLibao ,ChongZhiTemp.chongzhitemp.Gift);
		}

		// The step flow restarts at step 1 each time the form is shown.
		step3_lb.text = string.Empty;
		step2_lb.text = string.Empty;
		step1.SetActive (true);
		step2_yes.SetActive (false);
		step3_no.SetActive (false);
	}

	public void btn_yes()
	{
		step2_lb.text = string.Format (ConstString.Constring.strstep2, coinVal.ToString (), contxt);

		step1.SetActive (false);
		step2_yes.SetActive (true);
		step3_no.SetActive (false);
	}
	public void btn_goback()
	{
		step1.SetActive (true);
		step2_yes.SetActive (false);
		step3_no.SetActive (false);
	}
	public void btn_no()
	{
		step3_lb.text = string.Format (ConstString.Constring.strstep3, coinVal.ToString ());
		step1.SetActive (false);
		step2_yes.SetActive (false);
		step3_no.SetActive (true);
	}

	public void ChangeCoin()
	{
		MessageLogic.SendMsg_2_77 (coinType, (int)coinVal);
	}

	public void sm_close()
	{
		Hide();
	}
}
