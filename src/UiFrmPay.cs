using System;
using System.Collections.Generic;
using UnityEngine;

using System.Xml;

public class UiFrmPay : UIFrmBase
{
    [SerializeField]
    private UILabel lbNextVipDesc;

    [SerializeField]
    private Transform Scor;

    [SerializeField]
    private UISlider sliVipProgress;

    [SerializeField]
    private UILabel lbLaiDou;

    [SerializeField]
    private UILabel lbMoney;

    [SerializeField]
    private UILabel lbvip;

    [SerializeField]
    private UIScrollView ScrollView;

    [SerializeField]
    private UILabel lbdesc;

    private money PayRmb;
    private static string nextVipDesc;
    List<PayItem> payitems = new List<PayItem>();
    private int lastUid = 0;
    private static UiFrmPay self = null;
    public static UiFrmPay Self
    {
        get { return UiFrmPay.self; }
       
    }
    public money payrmb
    {
        get { return PayRmb; }
    }
    protected override void Init()
    {
        base.Init();
        if (nextVipDesc == null)
        {
            nextVipDesc = lbNextVipDesc.text;
        }
    }

    public override void Show()
    {
        self = this;
        base.Show();
        int uid = Desk.Players[0].Uid;
        if (nextVipDesc == null)
        {
            nextVipDesc = lbNextVipDesc.text;
        }
        ShowVipInfo(Desk.Players[0].VipInfo);
        lbLaiDou.text = ConstString.CoinName[1] + ":" +Desk.Players[0].m_Coin1;
        long inlbM = Desk.Players[0].m_Coin0;
        if (inlbM >= 100000000L)
            lbMoney.text = ConstString.CoinName[0] + ":" + Math.Round((double)(inlbM / 100000000f), 1).ToString() + ConstString.coinScale[8];
        else if (inlbM >= 10000L)
            lbMoney.text = ConstString.CoinName[0] + ":" + Math.Round((double)(inlbM / (float)10000), 1).ToString() + ConstString.coinScale[4];
        else
            lbMoney.text = ConstString.CoinName[0] + ":" + inlbM;
        if (lastUid != uid || money.myPaylist.Count == 0)
        {
            lastUid = uid;
            LoadXML();
            foreach (PayItem item in payitems)
            {
                item.ShowItem(null);
            }
			money.myPaylist.Clear();
        }
    }


    private void ShowVipInfo(Vip vip)
    {
        Player mMe = Desk.Players[0];
        VipConfig vipCfg = GameConfig.VipConfig;
        Vip curVip = vipCfg.GetVip(mMe.VipLevel);
        Vip nextVip = null;
        if (curVip == null)
        {
            curVip = vipCfg.VipInfo[0];
            nextVip = curVip;
            lbvip.text = "0";
        }
        else
        {
            lbvip.text = curVip.VipLevel.ToString();
            nextVip = vipCfg.VipGetNextVip(curVip);
        }

        if (curVip == nextVip)
        {
            sliVipProgress.value = (float)mMe.VipLevel / (float)curVip.MinVal;
        }
        else
        {
            sliVipProgress.value = (float)mMe.VipLevel / (float)curVip.MaxVal;
        }

        if (nextVip != null)
        {
            if (curVip == nextVip)
            {
                lbNextVipDesc.text = string.Format(nextVipDesc, (curVip.MinVal - mMe.VipLevel) / 100, curVip.VipName);
            }
            else
            {
                lbNextVipDesc.text = string.Format(nextVipDesc, (curVip.MaxVal - mMe.VipLevel) / 100, nextVip.VipName);
            }
            lbNextVipDesc.enabled = true;
            sliVipProgress.gameObject.SetActive(true);
        }
        else
        {
            //没有下一级时候的处理
            lbNextVipDesc.text = ConstString.Constring.strMaxLevel;
            lbNextVipDesc.enabled = true;
        }
    }
    
    
    public void close()
    {
        Hide();
    }

    public void btnVIPtq()
    {
        UIManage.Self.ShowVIP();
    }


    public void buyld(money val)
    {
        PayRmb = val;
        Pay();
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    public static void luachAndroid_Pay()
    {
        #region 新接口
        #if UNITY_ANDROID
        using (AndroidJavaClass cls = new AndroidJavaClass(HallConfig.packageName))
        {
            if (cls.GetRawClass().ToInt32() == 0)
            {
            }
            else
            {
                try
                {
                    cls.CallStatic("Luach_Input", self.gameObject.name,"payResult", 
                    MessageLogic.MyGameInfo.uid, MessageLogic.MyGameInfo.sp, GameConfig.GameId, self.PayRmb.rmb, dataStore.manPay);
                }
                catch (Exception e)
                { 
                }
            }
        }
        #endif



        #endregion
    }

    public static void Pay()
    {
        #region 新接口
        luachAndroid_Pay();
        #endregion
    }

    public void payResult()
    {
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait);
        if (ChongZhiTemp.chongzhitemp != null)
        {
            ChongZhiTemp.chongzhitemp.Gift = PayRmb.giftbag;
        }
    }

    private void LoadXML()
    {
        string[] url = OperWWW.GetChongzhi_Url();
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait);
        UIManage.Self.StartCoroutine(GameWWW.VelnetraWWW(url, null, 10, 10f, 0f, downPayXmlResult, null));
    }


    private void downPayXmlResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (result == 0 && www.error == null && www.text != string.Empty)
        {
            OperWWW.PushXML(www.text);
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(www.text);
            XmlNode node = xmldoc.SelectSingleNode("//root//list");
            XmlNodeList nodelist = node.ChildNodes;//得到该节点的所有子节点
            for (int i = 0; i < nodelist.Count; i++)
            {
                if (nodelist[i].Name == "money")
                {
                    money xe = new money();
                    xe.rmb = int.Parse(nodelist[i].Attributes["rmb"].Value);
                    xe.lddes = nodelist[i].Attributes["ld"].Value + ConstString.CoinName[1];
                    xe.pic = int.Parse(nodelist[i].Attributes["pic"].Value) - 1;
                    xe.vip = nodelist[i].Attributes["vip"].Value;
                    xe.giftbag = nodelist[i].Attributes["giftbag"].Value;
                    xe.desc = nodelist[i].Attributes["st"].Value;
                    try
                    {
                        xe.souccs = int.Parse(nodelist[i].Attributes["sb"].Value);
                    }
                    catch (System.Exception exp)
                    {

                    }
                }
                else if (nodelist[i].Name == "label")
                {
                    ChongZhiTemp.chongzhitemp = new ChongZhiTemp();
                    ChongZhiTemp.chongzhitemp.Gift = string.Empty;
                    ChongZhiTemp.chongzhitemp.Tip = nodelist[i].Attributes["val"].Value;
                    ChongZhiTemp.chongzhitemp.Tip2 = nodelist[i].Attributes["val2"].Value;
                    ChongZhiTemp.chongzhitemp.Toval = long.Parse(nodelist[i].Attributes["bl"].Value);

                }

            }

            showpayitems();

        }
        else
        {

        }
    }

    private void showpayitems()
    {
		lbdesc.text = ChongZhiTemp.chongzhitemp.Tip;
		foreach (PayItem item in payitems) {
			item.ShowItem(null);
		}
		bool isLine =false;
		int setC = money.myPaylist.Count; 
		bool newFlg = false;
		for (int i = 0; i < setC; i++)
		{
			PayItem temp= null;
			newFlg = false;
			foreach (PayItem item in payitems) 
			{
				if (item.gameObject.name == "PayItem" + money.myPaylist [i].pic+"(Clone)"&&item.gameObject.activeSelf==false)
				{
					temp = item;
					newFlg = true;
					break;
				}
			} 
			if (newFlg == false) 
			{
				GameObject newFYItemObj = Instantiate (Resources.Load ("UIPrefabs/PayItems/PayItem" + money.myPaylist [i].pic)) as GameObject;
				newFYItemObj.transform.parent = Scor;
				newFYItemObj.transform.localScale = new Vector3(1,1,1);
				temp = newFYItemObj.GetComponent<PayItem>();
				payitems.Add (temp.GetComponent<PayItem>());
			}
			if (isLine == false) {
				temp.transform.localPosition = new Vector3 (-175f,95 - (i / 2) * 155f,0);
				isLine = true;
			} else {
				temp.transform.localPosition = new Vector3 (160f,95 - ((i-1) / 2) * 155f,0);
				isLine = false;
			}

			temp.ShowItem(money.myPaylist[i]);
		}
    }

    public void OnScrollLeft()
    {
        ScrollView.Scroll(1.0f);
    }

    public void OnScrollRight()
    {
        ScrollView.Scroll(-1.0f);
    }

}
