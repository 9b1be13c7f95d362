/*
 * Acts as the single frame that holds the lobby's social subpanels. It stores the selected friend
 * in tempval or tempLBSval, and the gift recipient in Gift_List_uid and Gift_List_nick, so that
 * later button handlers act on them. Init subscribes to the OperWWW chat and gift events and sends
 * each reply to the subpanel that asked for it. Most Show methods call CloseAll first, so only one
 * subpanel is open at a time.
 */
using UnityEngine;
using LitJson;
using System;
public class CtrlTips : UIFrmBase
{
    #region 单例模式
    private static CtrlTips self;

    public static CtrlTips Self
    {
        get
        {
            return self;
        }
    }
    #endregion

    #region 控件变量
    [SerializeField]
    private InfoTip myInfoTip;
    [SerializeField]
    private ChatTip myChatTip;
    [SerializeField]
    private Confirm myConfirm;
    [SerializeField]
    private AddUid myadduid;
    [SerializeField]
    private LeiDaUp myLeiDaUp;
    [SerializeField]
    private Gift myGift;
    [SerializeField]
    private Caishen myCaishen;
    [SerializeField]
    private Email myEmail;//邮件
    [SerializeField]
    private MsgTip myMsgTip;//邮件详细
    [SerializeField]
    private GiftTip myGiftTip;//礼品详情
    [SerializeField]
    private QPSTip myQPSTip;
    [SerializeField]
    private HDTip myHDTip;

    private MyFriendStore tempval;
    private MyLBSFrind tempLBSval;

    private gameid tempGameval;
    [SerializeField]
    private LbsbtnActivity myFBHD;
    [SerializeField]
    private FBQPSVIP myFBQPS;
    #endregion

    /// <summary>
    /// The gift list from the last gift event, shown by ShowInfo together with the stored friend.
    /// </summary>
    private System.Collections.Generic.List<giftrec> giftval;

    //0 =花名册 1=lbs 2=qps 3=活动
    private int listIdx = 0;

    /// <summary>
    /// Sets Self, subscribes to both OperWWW events, and starts with every subpanel closed. On
    /// screens whose height-to-width ratio is within AniTime of 0.75, the frame is scaled to 0.8.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        if (self == null)
        {
            self = this;
        }
        OperWWW.Self.event_mygetgiftoper += new MyGetGiftOper(Self_event_mygetgiftoper);
        OperWWW.Self.event_mychatoper += new MyChatOper(Self_event_mychatoper);
        objSelf.SetActive(true);
        Self.CloseAll();
        CloseTip();
        float scal = (float)UIFrmBase.normalScreenHeight / (float)UIFrmBase.normalScreenWidth;
        if (Math.Abs(scal - 0.75f) < AniTime)
        {
            objSelf.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        base.Show();
    }

    public void CloseSelf()
    {
        CloseAll();
        base.Hide();
    }

    /// <summary>
    /// Routes replies by operation. 5 goes to the chat panel. 2 and 3 (add and delete) show the
    /// message and refresh the friend list on result "0". 6 fills the add-by-uid panel. 10 opens
    /// mail on success.
    /// </summary>
    private void Self_event_mychatoper(string jsontext,int oper,string fuid,string sms)
    {
        if (oper == 5)
        {
            myChatTip.ResoloveJson(jsontext, oper, fuid, sms);
        }
        else if (oper == 2)
        {
            BaseJsonObj js = null;
            try
            {
                js = LitJson.JsonMapper.ToObject<BaseJsonObj>(jsontext);
            }
            catch (Exception ex)
            {
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, ConstString.Constring.strMissConnaction, 1);
                return;
            }
            if (js.result =="0")
            {
                UIManage.Self.ShowAllSuccesTips(js.msg, 5);
                MyFriendPanel.Self.Show(0);
            }
            else
            {
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, js.msg, 1);
            }
        }
        else if (oper == 3)
        {
            BaseJsonObj js = null;
            try
            {
                js = LitJson.JsonMapper.ToObject<BaseJsonObj>(jsontext);
            }
            catch (Exception ex)
            {
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, ConstString.Constring.strMissConnaction, 1);
                return;
            }
            if (js.result == "0")
            {
                UIManage.Self.ShowAllSuccesTips(js.msg, 5);
                MyFriendPanel.Self.Show(0);
            }
            else
            {
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, js.msg, 1);
            }
        }
        else if(oper ==6)
        {
            jdUidinfor jsud = null;
            try
            {
                jsud = LitJson.JsonMapper.ToObject<jdUidinfor>(jsontext);
            }
            catch (Exception ex)
            {
                // On a parse failure the exception text is passed in the nick position of setinfo.
                myadduid.setinfo(string.Empty, string.Empty, ex.ToString(), string.Empty);
                return;
            }
            if (jsud.result == "0")
            {
                if (jsud.arr8 != null)
                {

                    string faceiUid = string.Empty;
                    // The face id becomes "uid_headindx", for example "123_2", only when headindx
                    // is above 0. A null headindx leaves the face id empty.
                    if (jsud.arr8[0].headindx != null)
                    {
                        if (int.Parse(jsud.arr8[0].headindx) > 0)
                        {
                            faceiUid = jsud.arr8[0].uid + "_" + jsud.arr8[0].headindx;
                        }
                    }
                    myadduid.setinfo(jsud.arr8[0].head, faceiUid, jsud.arr8[0].nick, jsud.arr8[0].uid);

                }
                else
                {
                    myadduid.setinfo(string.Empty, string.Empty, jsud.msg, string.Empty);
                }
            }
            else
            {
                myadduid.setinfo(string.Empty, string.Empty, jsud.msg, string.Empty);
            }
        }
        else if (oper == 10)
        {
            BaseJsonObj js = null;
            try
            {
                js = LitJson.JsonMapper.ToObject<BaseJsonObj>(jsontext);
            }
            catch (Exception ex)
            {
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, ConstString.Constring.strMissConnaction, 1);
                return;
            }
            if (js.result == "0")
            {
                UIManage.Self.ShowAllSuccesTips(js.msg, 5);
                self.ShowEmail(0);
            }
            else
            {
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, js.msg, 1);
            }
        }
    }

    /// <summary>
    /// Only event 2 is used. It clears the LBS lock and shows the info panel with the received list
    /// whether ret is 1 or not.
    /// </summary>
    private void Self_event_mygetgiftoper(int eventid, int ret, string desc, System.Collections.Generic.List<giftrec> val)
    {
        if (eventid == 2)
        {
            UiFrmNewLBS.isLock = false;
            if (ret == 1)
            {
                giftval = val;
                ShowInfo();
            }
            else
            {
                giftval = val;
                ShowInfo();
            }
        }
    }

    public void ShowInfo(MyFriendStore val)
    {
        tempval = val;
        listIdx = 0;
    }

    public void ShowLBSInfo(MyLBSFrind val)
    {
        tempLBSval = val;
        listIdx = 1;
    }

    public void ShowQPSInfo(MyLBSFrind val)
    {
        listIdx = 2;
        // Converts the own position strings, the map scale and the screen width into a map point
        // for this entry before centering the map on it. float.Parse throws if a position string
        // is not numeric.
        val.posV2 = val.jwToxs(float.Parse(UiFrmNewLBS.MyPosx), float.Parse(UiFrmNewLBS.MyPosy), UiFrmNewLBS.lbsMapBeishu(), UIFrmBase.normalScreenWidth);
        MapItems.Self.ShowPos(val.posV2, val.distance);
        myQPSTip.show(val);
    }

    public void ShowHDInfo(MyLBSFrind val)
    {
        listIdx = 3;
        val.posV2 = val.jwToxs(float.Parse(UiFrmNewLBS.MyPosx), float.Parse(UiFrmNewLBS.MyPosy), UiFrmNewLBS.lbsMapBeishu(), UIFrmBase.normalScreenWidth);
        MapItems.Self.ShowPos(val.posV2, val.distance);
        myHDTip.show(val);
    }

    public void ShowGameInfo(gameitem val)
    {
        tempGameval = val.item;
        listIdx = 4;

        Player p0 = Desk.Players[0];
        // Only on Android. A class that does not resolve returns early. get_Game is called only
        // when the chosen game id differs from the player's current one. Exceptions from the parse
        // or the call are caught and go no further.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass aj_cls = new AndroidJavaClass(HallConfig.packageName))
            {
                if (aj_cls.GetRawClass() == IntPtr.Zero)
                {
                    return;
                }

                try
                {
                    if(Desk.Players[0].Gameid != int.Parse(tempGameval.id))
                    aj_cls.CallStatic("get_Game", p0.Uid.ToString(), p0.sp.ToString(), tempGameval.id, p0.Userid, p0.pwdMd5);
                }
                catch (Exception ex)
                {

                }
            }
        }
    }

    /// <summary>
    /// Uses listIdx 0 with the roster friend or 1 with the LBS friend. Other values show nothing.
    /// </summary>
    private void ShowInfo()
    {
        if (listIdx == 0 && tempval != null)
        {
            myInfoTip.Showinfo(tempval, giftval);
        }
        else if (listIdx == 1 && tempLBSval != null)
        {
            myInfoTip.ShowLBSinfo(tempLBSval, giftval);
        }
        
    }

    public void ShowMsg()
    {
        myChatTip.Show(tempval);
    }

    /// <summary>
    /// idx 0 confirms removal of the roster friend in tempval. Any other idx confirms adding the
    /// LBS friend in tempLBSval, so that value must already be set.
    /// </summary>
    public void ShowConfirm(int idx)
    {
        //0是删除 1是添加
        if (idx == 0)
        {
            myConfirm.Show(tempval.uid, 0, tempval.nick);
        }
        else
        {
            myConfirm.Show(tempLBSval.uid, 1, tempLBSval.nick);
        }
    }

    public void ShowConfirm(string uid,string nick)
    {
        myConfirm.Show(uid, 1, nick);
    }

    public void ShowAddUid()
    {
        CloseAll();
        myadduid.Show();
    }

    public void ShowFbHd(int idx)
    {
        CloseAll();
        myFBHD.show(idx);
    }

    public void ShowQPSfb(int idx)
    {
        CloseAll();
        myFBQPS.show(idx);
    }

    /// <summary>
    /// Prefixes the player's nick and the separator to the text and submits it as LBS operation 1
    /// with its expiry. Empty text is ignored.
    /// </summary>
    public void btnPromotional(string msg, string failuretime)
    {
        if (msg != string.Empty)
        {
            msg = Desk.Players[0].Nick + "υσξ" + msg;
            LBSOper.Self.lbsDateOper(1, msg, failuretime);
        }
    }

    public void ShowLeidaUp(int idx)
    {
        CloseAll();
        myLeiDaUp.Show(idx);
    }
    public void ShowLeidaUpTo1()
    {
        CloseAll();
        myLeiDaUp.Show(1);
    }

    private string Gift_List_uid = string.Empty;
    private string Gift_List_nick = string.Empty;
    /// <summary>
    /// Makes the current roster friend the gift recipient used later by SendGift.
    /// </summary>
    public void ShowGift()
    {
        CloseAll();
        myGift.Show(false, tempval.nick);
        Gift_List_uid = tempval.uid;
        Gift_List_nick = tempval.nick;
    }

    public void ShowGift_List(string uid,string nick)
    {
        CloseAll();
        myGift.Show(true, nick);
        Gift_List_uid = uid;
        Gift_List_nick = nick;
    }

    public void SendGift_List(ItemSrc val)
    {
        SendGift(val);
    }

    /// <summary>
    /// A gift comes from the bag when at least one is held. Otherwise the shop entry decides. Non-4
    /// shop types open the buy dialog, preferring the coin-type-0 listing. Type 4 is sent directly
    /// when the coin-0 or coin-1 balance covers CoinVal, and opens recharge when it does not. Other
    /// coin types do nothing.
    /// </summary>
    public void SendGift(ItemSrc val)
    {
        if (UiFrmNewLBS.isLock) return;
        ItemSrc bagItem = Desk.Players[0].Bag.FindItem(val.Srcid);
        if (bagItem != null && bagItem.Count > 0)
        {
            OperWWW.Self.get_send_giftOper(5, bagItem, Gift_List_uid, Gift_List_nick);
        }
        else
        {
            ShopItem template = ShopConfig.GetShopItemByID(val.Srcid);
            if (template != null)
            {
                if (template.ShopType != 4)
                {
                    ShopItem shopItem = ShopConfig.GetShopItemByCointype(GameConfig.ShopList, 0, val.Srcid);
                    if (shopItem == null)
                        UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(template);
                    else
                        UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(shopItem);
                }
                else if (template.CoinType == 0)
                {
                    if (Desk.Players[0].m_Coin0 < template.CoinVal)
                    {
                        UIManage.Self.ShowChongzhi();
                    }
                    else
                    {
                        OperWWW.Self.Send_HiddenGift(5, template, Gift_List_uid, Gift_List_nick);
                    }
                }
                else if (template.CoinType == 1)
                {
                    if (Desk.Players[0].m_Coin1 < template.CoinVal)
                    {
                        UIManage.Self.ShowChongzhi();
                    }
                    else
                    {
                        OperWWW.Self.Send_HiddenGift(5, template, Gift_List_uid, Gift_List_nick);
                    }
                }
            }
        }
    }

    public void ShowEmail(int idx)
    {
        CloseAll();
        UiFrmNewLBS.Self.HaveMsg();
        myEmail.Show(idx);
    }

    public void ShowMsgTip(MyFriendStore val)
    {
        myMsgTip.Show(val);
    }

    public void ShowGiftTip(GiftList val)
    {
        myGiftTip.Show(val);
    }

    public void ShowCaishen(int idx, string ret)
    {
        myCaishen.ShowIdx(idx, ret);
    }

    /// <summary>
    /// A winning ret is split on '_'. For "500_1", the panel shows "500" followed by CoinName[1].
    /// rets[1] must be a valid index into CoinName. A loss shows ret unchanged with index 2.
    /// </summary>
    public void BaicaishenRet(bool isBingo, string ret)
    {
        CloseAll();
        if (isBingo)
        {
            string[] rets = ret.Split('_');
            int tt = int.Parse(rets[1]);
            myCaishen.ShowIdx(1, rets[0] + ConstString.CoinName[tt]);
        }
        else
            myCaishen.ShowIdx(2, ret);
    }
    public void CloseTip()
    {
        myQPSTip.show(null);
        myHDTip.show(null);
    }

    /// <summary>
    /// Hides every subpanel and the friend panel, and clears the QPS and activity tips with
    /// show(null).
    /// </summary>
    public void CloseAll()
    {
        myInfoTip.close();
        myChatTip.close();
        myadduid.close();
        myFBHD.close();
        myLeiDaUp.close();
        myGift.close();
        myEmail.close();
        myMsgTip.close();
        myGiftTip.close();
        myCaishen.close();
        myQPSTip.show(null);
        myHDTip.show(null);
        myFBHD.close();
        myFBQPS.close();
        MyFriendPanel.Self.close();
    }

    public void closecaishen()
    {
        myCaishen.close();
    }
}
