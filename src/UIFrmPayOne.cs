using UnityEngine;
using System.Xml;
using System;


public class UIFrmPayOne : UIFrmBase
{
    private static UIFrmPayOne self;

    [SerializeField]
    private UILabel lbtips;

    [SerializeField]
    private UILabel lbcoin;

    [SerializeField]
    private UILabel lbcost;

    [SerializeField]
    private UILabel lbdes0;

    [SerializeField]
    private UILabel lbdes1;

    [SerializeField]
    private UILabel lbdes2;

    private RoomType curroom;

    [SerializeField]
    private UILabel lbdes3;

    [SerializeField]
    private UILabel lbdes4;

    [SerializeField]
    private GameObject flgDouble;
    private int lastUid = 0;
    private Player myplayer;
    private smoney tempsmoney = null;
    private int showidx = 0;
    public static UIFrmPayOne Self
    {
        get
        {
            return self;
        }
    }

    void Awake()
    {
        if (self==null)
        {
            self = this;
        }
    }


    public void Show(Player p, int idx,RoomType room)
    {
        int uid = Desk.Players[0].Uid;
        myplayer = p;
        showidx = idx;
        curroom = room;
        if (lastUid != uid || smoney.mysmoneylist.Count == 0)
        {
            lastUid = uid;
            UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait);
            LoadXML();
            smoney.mysmoneylist.Clear();
        }
        else
        {
            Showpay();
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
                if (nodelist[i].Name == "opmoney")
                {
                    smoney xe = new smoney();
                    xe.rmb = int.Parse(nodelist[i].Attributes["rmb"].Value);
                    xe.st = nodelist[i].Attributes["st"].Value;
                    xe.kefu = nodelist[i].Attributes["kefu"].Value;
                    
                    xe.coin = long.Parse(nodelist[i].Attributes["coin"].Value);
                    xe.coindes = nodelist[i].Attributes["coindes"].Value;
                    xe.cointype = int.Parse(nodelist[i].Attributes["cointype"].Value);
                    xe.idx = int.Parse(nodelist[i].Attributes["idx"].Value);
                    xe.val = nodelist[i].Attributes["val"].Value;
                    xe.val2 = nodelist[i].Attributes["val2"].Value;
                    try
                    {
                        xe.sb = int.Parse(nodelist[i].Attributes["sb"].Value);
                    }
                    catch (Exception exp)
                    {

                    }
                }
            }

            Showpay();

        }
        else
        {
            
        }

    }

    private void Showpay()
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (myplayer.VipLevel > 0)
        {
            foreach (smoney xtemp in smoney.mysmoneylist)
            {
                if (xtemp.idx == 1 && xtemp.val2 == OperWWW.yys)
                {
                    tempsmoney = xtemp;
                    break;
                }
            }

        }
        else
        {
            foreach (smoney xtemp in smoney.mysmoneylist)
            {
                if (xtemp.idx == 0 && xtemp.val2 == OperWWW.yys)
                {
                    tempsmoney = xtemp;
                    break;
                }
            }

        }
        if (tempsmoney != null)
        {
            if (showidx == 0)
            {
                long inT = myplayer.m_Coin0;
                string outT = inT.ToString();
                if (inT >= 100000000L)
                    outT = Math.Round((double)(inT / 100000000f), 1).ToString() + ConstString.coinScale[8];
                else if (inT >= 10000L)
                    outT = Math.Round((double)(inT / (float)10000), 1).ToString() + ConstString.coinScale[4];

                long inV = curroom.LimitCoin[0].limitMin;
                string outV = inV.ToString();
                if (inV >= 100000000L)
                    outV = Math.Round((double)(inV / 100000000f), 1).ToString() + ConstString.coinScale[8];
                else if (inV >= 10000L)
                    outV = Math.Round((double)(inV / (float)10000), 1).ToString() + ConstString.coinScale[4];
                lbtips.text = string.Format(ConstString.Constring.strGetCoin1, outT, outV, "\n");
            }
            else if (showidx == 1)
            {
                lbtips.text = ConstString.Constring.strNoDiBao;
            }
            else if (showidx == 2)
            {
                lbtips.text = ConstString.Constring.strLaidoubugou;
            }
            else if (showidx == 3)
            {
                lbtips.text = ConstString.Constring.strLaidoutips_3;
            }
            if (showidx < 2)
            {
                lbcoin.text = tempsmoney.coindes;

                lbcost.text = tempsmoney.st;
                lbdes0.text = string.Format(ConstString.Constring.strPay1, tempsmoney.val);
                lbdes1.text = string.Format(ConstString.Constring.strPay2, tempsmoney.rmb);
                lbdes2.text = tempsmoney.kefu;
            }
            else if (showidx == 2)
            {
                lbcoin.text = tempsmoney.val;

                lbcost.text = tempsmoney.st;
                lbdes0.text = string.Empty;
                lbdes1.text = string.Format(ConstString.Constring.strPay2, tempsmoney.rmb);
                lbdes2.text = tempsmoney.kefu;
            }
            else if (showidx == 3)
            {
                lbcoin.text = tempsmoney.coindes;

                lbcost.text = tempsmoney.st;
                lbdes0.text = string.Format(ConstString.Constring.strPay1, tempsmoney.val);
                lbdes1.text = string.Format(ConstString.Constring.strPay2, tempsmoney.rmb);
                lbdes2.text = tempsmoney.kefu;
            }
        }
        else
        {
            sm_close();
            return;
        }

        lbdes3.text = string.Format(ConstString.Constring.strHaveTips,myplayer.m_Coin1)+",";
        if (tempsmoney.sb == 1 && myplayer.VipLevel == 0)
        {
            flgDouble.SetActive(true);
            if (showidx == 2)
            {
                lbdes4.text = string.Empty;
            }
            else
            {
                lbdes4.text = string.Format(ConstString.Constring.strshouchong, tempsmoney.coindes);
            }
        }
        else
        {
            flgDouble.SetActive(false);
            lbdes4.text = string.Empty;
        }

        this.Show();
    }

    public void buyld()
    {
        Pay();

        velnetraTalkingData.Self.SetUserEvent(UserWant.Recharge, Desk.Players[0], null, "Recharge click_Yes");
        velnetraTalkingData.Self.ChargeRequest(self.tempsmoney.rmb.ToString(), self.tempsmoney.coindes, "FastPay", self.tempsmoney.st);
    }


    public static void Pay()
    {
        #region 新快充接口
        luachAndroid_Pay();
        #endregion
    }

    public static void luachAndroid_Pay()
    {
        #region 新快充接口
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
                    cls.CallStatic("Luach_Input", self.gameObject.name, "payResult" ,
                    MessageLogic.MyGameInfo.uid, MessageLogic.MyGameInfo.sp, GameConfig.GameId, self.tempsmoney.rmb, dataStore.kuaiPay);
                }
                catch (Exception e)
                { }
            }
        }
        #endif

        #if UNITY_IPHONE
        MessageLogic.iChannelCode=dataStore.kuaiPay;
        iosMsgBridge.helper.callStatic("Luach_Input", MessageLogic.iChannelCode, UnityEngine.Application.version,self.gameObject);
        #endif
        #endregion
    }


    public void payResult()
    {
        sm_close();
    }

    public void sm_close()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Recharge, Desk.Players[0], null, "Recharge click_Close");
        Hide();

        try
        {
            if (showidx < 2)
            {
                MessageLogic.SendMsg_2_30();
                UIManage.Self.LeaveGame();
            }
        }
        catch (Exception e)
        {

        }
    }

    public void sm_more_click()
    {
        UIManage.Self.GetFrm<UiFrmPay>().Show();
    }
}
