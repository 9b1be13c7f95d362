/*
 * Drives the seat overlays of a three-seat table and a pop-up player profile panel. uiUserinfo is
 * a scene singleton that passes calls to per-seat widgets: multiplier and que animations, gang
 * score pop-ups, voice indicators, and opening uiUserfrm for a seat. uiUserfrm fills its panel
 * from Desk.Players, requests fresh data with SendMsg_3_7, and repaints when MessageLogic raises
 * event_DecodeMsg_3_7. ShowPlayer sets currPlayer and Hide clears it, so the asynchronous handlers
 * can tell when a reply arrives after the panel has closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class uiUserfrm : MonoBehaviour
{
    [SerializeField]
    UITexture headImg;
    [SerializeField]
    UISprite vipLevel;

    [SerializeField]
    UILabel txtID;
    [SerializeField]
    UILabel txtNick;
    [SerializeField]
    UILabel txtCoin;
    [SerializeField]
    UILabel txtCharm;
    [SerializeField]
    UISprite spCharm;
    [SerializeField]
    UISprite imglv;
    [SerializeField]
    UISprite[] starlv;
    [SerializeField]
    UILabel txtQianmin;
    [SerializeField]
    UILabel txtShenlv;
    [SerializeField]
    UILabel txtPanshu;

    [SerializeField]
    Transform carTrans;
    [SerializeField]
    Transform transShoudao;
    /// <summary>
    /// Six received-gift slots, bound in Awake to the children "g0" to "g5" under transShoudao.
    /// Each texture's enabled flag also marks whether that slot's icon has been loaded.
    /// </summary>
    UITexture[] imgRecGift = new UITexture[6];
    UILabel[] txtRecGift = new UILabel[6];
    /// <summary>
    /// Car models already created, keyed by MotoringID. A null result from ResHelper is cached as
    /// well, so a missing model is requested only once.
    /// </summary>
    Dictionary<int, GameObject> carArr = new Dictionary<int, GameObject>();
    Player currPlayer =  null;
    List<ShopItem> giftShopItem = new List<ShopItem>();
    byte currUseritem = 0;
	[SerializeField]
	GameObject noCar;
    GameObject objSelf;
	[SerializeField]
	UISprite btnguanzhu;
    [SerializeField]
    BoxCollider boxFriend;
    [SerializeField]
    GameObject[] btns;
    /// <summary>
    /// Binds the gift slots before any handler can run, subscribes to both events and starts
    /// hidden. OnDestroy removes the same subscriptions so the static events stop calling a
    /// destroyed panel.
    /// </summary>
    void Awake()
    {
        objSelf = this.gameObject;
        for (int i = 0; i < 6; i++)
        {
            var trans = transShoudao.FindChild("g"+i);
            imgRecGift[i] = trans.GetComponent<UITexture>();
            txtRecGift[i] = trans.GetComponentInChildren<UILabel>();
            imgRecGift[i].enabled = false;
        }
       
        OperWWW.Self.event_mychatoper += Self_event_mychatoper;
        MessageLogic.event_DecodeMsg_3_7 += MessageLogic_event_DecodeMsg_3_7;
        this.Hide();
    }

    void OnDestroy()
    {
        if (OperWWW.Self != null)
            OperWWW.Self.event_mychatoper -= Self_event_mychatoper;
        MessageLogic.event_DecodeMsg_3_7 -= MessageLogic_event_DecodeMsg_3_7;
    }

    /// <summary>
    /// Handles a decoded 3_7 reply. While the panel is open, charm and coin are repainted from
    /// currPlayer for any reply, but the gift table is rebuilt only when the reply is for the
    /// player being shown.
    /// </summary>
    void MessageLogic_event_DecodeMsg_3_7(int ret, Player player)
    {
        if (currPlayer == null)
        {
            return;
        }
        txtCharm.text = currPlayer.m_Coin3.ToString();
        spCharm.spriteName = "num" + currPlayer.MeiliLevel;
        txtCoin.text = currPlayer.m_Coin0.ToString();
        if (player.m_Uid != currPlayer.m_Uid)
        {
            return;
        }
        List<giftrec> giftrecList = new List<giftrec>();
        int num = 0;
        int count = 0;
        // Adds one entry per config item with SrcType 2, in config order. The count comes from the
        // received-item bag, or is 0 when the bag has no record of that item.
        for (int i = 0; i < GameConfig.SrcItemList.ItemList.Count; i++)
        {
            if (GameConfig.SrcItemList.ItemList[i].SrcType == 2)
            {
                giftrec g = new giftrec();
                num = 0;
                if (currPlayer.Bag.GetRevItemCountByID(GameConfig.SrcItemList.ItemList[i].Srcid) != null)
                {
                    num = currPlayer.Bag.GetRevItemCountByID(GameConfig.SrcItemList.ItemList[i].Srcid).Count;
                }
                count++;
                g.id = GameConfig.SrcItemList.ItemList[i].Srcid.ToString();
                g.num = num.ToString();
                giftrecList.Add(g);
            }
        }
        txtQianmin.text = string.Format("{0}", currPlayer.Autograph);
        Self_event_mygetgiftoper(2, 0, string.Empty, giftrecList);
    }
    /// <summary>
    /// Handles the result of a friend operation. Only oper 2, which sm_guanzhu_click sends, is
    /// handled, and only when the reply's arr0 matches it. Replies that fail JSON or int parsing
    /// fall into the catch and are dropped.
    /// </summary>
    void Self_event_mychatoper(string jsontext, int oper, string fuid, string sms)
    {
        if (oper == 2)
        {
            BaseJsonObj obj = null;
            try
            {
                obj = LitJson.JsonMapper.ToObject<BaseJsonObj>(jsontext);
                if (oper == int.Parse(obj.arr0))
                {
                    // Result "0" means success. The server message is shown and the panel closes,
                    // and the analytics event is logged only when the uid was not already in
                    // myfriendlist.
                    if (obj.result == "0")
                    {
                        UIManage.Self.ShowAllSuccesTips(obj.msg, 3);
                        foreach (var v in MyFriendStore.myfriendlist)
                        {
                            if (v.uid == currPlayer.m_Uid.ToString())
                            {
                                this.Hide();
                                return;
                            }
                        }

                        MyFriendStore store = new MyFriendStore(0);
                        store.nick = currPlayer.Nick;
                        store.uid = currPlayer.m_Uid.ToString();
                        store.isFriend = 1;

                        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game AddFriend ok");

                        this.Hide();
                    }
                    else
                    {
                        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game AddFriend fail = " + obj.msg);
                        UIManage.Self.ShowAllSuccesTips(obj.msg, 3);
                    }
                }
            }
            catch (System.Exception ex)
            {

            }
        }
    }

    /// <summary>
    /// Copies up to six entries into the slots by index and ignores anything past index 5. A slot's
    /// icon is looked up only the first time, while its count label is rewritten on every call, so
    /// each slot keeps the icon of the item that first filled it.
    /// </summary>
    void Self_event_mygetgiftoper(int eventid, int ret, string desc, List<giftrec> val)
    {
        SrcItemConfig itemConfig = GameConfig.SrcItemList;
        for (int i = 0; i < val.Count; i++)
        {
            if (i > 5)
            {
                break;
            }
            if (!imgRecGift[i].enabled)
            {
                imgRecGift[i].gameObject.SetActive(true);
                ItemSrc item = itemConfig.GetSrcItemById(int.Parse(val[i].id));
                imgRecGift[i].mainTexture = item.GetItemIco();
                imgRecGift[i].enabled = true;
            }
            txtRecGift[i].text = val[i].num;
        }
    }
    /// <summary>
    /// Clearing currPlayer makes the 3_7 handler and cb_loadHead skip updates that arrive after
    /// closing. The gift slots and car objects stay in place for the next open.
    /// </summary>
    public void Hide()
    {
        objSelf.SetActive(false);
        currPlayer = null;
        currUseritem = 0;
    }

    /// <summary>
    /// Opens the panel for seat playerindex. Seat 0 hides every action button and other seats show
    /// them; seat 0's bag is also the one SendGift checks.
    /// </summary>
    public void ShowPlayer(int playerindex)
    {
        foreach (GameObject go in btns)
        {
            go.SetActive(true);
        }
        if (playerindex == 0)
        {
            foreach (GameObject go in btns)
            {
                go.SetActive(false);
            }
        }
        currUseritem = (byte)playerindex;
        float shenglv = 0;

        currPlayer = Desk.Players[playerindex];
        objSelf.SetActive(true);
        txtID.text = string.Format("ID：{0}", currPlayer.Uid);
        txtNick.text = string.Format("{0}", currPlayer.Nick);
        txtCoin.text = currPlayer.m_Coin0.ToString();
        // A built-in head image is shown at once. When Newhead is set, a downloaded image replaces
        // it later through cb_loadHead.
        headImg.mainTexture = ResHelper.Self.GetHeadImg(currPlayer.HeadImgName);
        if (currPlayer.Newhead != string.Empty)
            GameWWW.GetHeadImg(currPlayer.Newhead, currPlayer.m_Uid, cb_loadHead);
        if (currPlayer.VipInfo != null && currPlayer.VipInfo.VipLevel > 0)
        {
            vipLevel.gameObject.SetActive(true);
            vipLevel.spriteName = "num" + currPlayer.VipInfo.VipLevel;

        }
        else
            vipLevel.gameObject.SetActive(false);
        // Win ratio over all games, left at 0 when no games were played so nothing is divided by
        // zero. For example, 3 wins and 1 loss give 0.75, which "P1" shows as a percentage with
        // one decimal.
        if (currPlayer.GameWinNum + currPlayer.GameLoseNum > 0)
        {
            shenglv = (float)currPlayer.GameWinNum / (float)(currPlayer.GameLoseNum + currPlayer.GameWinNum);
        }
        txtShenlv.text = shenglv.ToString("P1");
        txtPanshu.text = (currPlayer.GameLoseNum + currPlayer.GameWinNum).ToString();
        txtQianmin.text = string.Format("{0}", currPlayer.Autograph);

        // Both levels come from m_Coin6. The icon uses GetVipLevelByCoin6 plus one, so level 2
        // shows "lv3". The star count is GetVIPLevel modulo 5 plus one, so level 7 lights 3 stars;
        // the rest of the five stars are turned off.
        int lv = GameSDK.GetVipLevelByCoin6((long)currPlayer.m_Coin6);
        imglv.spriteName = "lv" + (lv + 1);
        lv = GameSDK.GetVIPLevel((long)currPlayer.m_Coin6) % 5 + 1;

        for (int i = 0; i < lv; i++)
        {
            starlv[i].enabled = true;
        }
        for (int i = lv; i < 5; i++)
        {
            starlv[i].enabled = false;
        }
        txtCharm.text = currPlayer.m_Coin3.ToString();
        spCharm.spriteName = "num" + currPlayer.MeiliLevel;
        // Each car is created once and parented under carTrans at zero offset and unit scale. All
        // cached cars are then deactivated and only this player's car, if present, is activated.
        // noCar shows only when MotoringID is 0 or less.
        if (currPlayer.MotoringID > 0)
        {

            if (!carArr.ContainsKey(currPlayer.MotoringID))
            {
                GameObject obj = ResHelper.Self.GetCarObj(currPlayer.MotoringID);

                carArr.Add(currPlayer.MotoringID, obj);
                if (obj != null)
                {
                    Transform trans = obj.transform;
                    trans.parent = carTrans;
                    trans.localPosition = Vector3.zero;
                    trans.localScale = new Vector3(1, 1, 1);

                }
            }
            foreach (var v in carArr.Values)
            {
                if (v != null)
                {
                    if (v.activeSelf)
                    {
                        v.SetActive(false);
                    }
                }
            }
           
            
            noCar.SetActive(false);
            if (carArr[currPlayer.MotoringID] != null)
            {
                carArr[currPlayer.MotoringID].SetActive(true);
            }
        }
        else
        {
            foreach (var v in carArr.Values)
            {
                if (v != null)
                {
                    if (v.activeSelf)
                    {
                        v.SetActive(false);
                    }
                }
            }
            noCar.SetActive(true);
        }
        // Paints from the cached player data first, then asks the server for fresh data, which
        // arrives through event_DecodeMsg_3_7.
        MessageLogic_event_DecodeMsg_3_7(1, currPlayer);
        MessageLogic.SendMsg_3_7(1, currPlayer.m_Uid, currPlayer.Siteid);

        // For an existing friend, the follow button shows "btn12" and its collider is disabled so
        // it cannot be pressed again.
        if (MyFriendStore.FindFriend(currPlayer.m_Uid.ToString()) != null)
        {
            btnguanzhu.spriteName = "btn12";
            boxFriend.enabled = false;
        }
        else
        {
            btnguanzhu.spriteName = "btn0";
            boxFriend.enabled = true;
        }

    }

    /// <summary>
    /// Applies a downloaded head only when ret is 0 and the panel still shows the player the
    /// download was started for.
    /// </summary>
    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == 0 && currPlayer != null && (int)uid == currPlayer.m_Uid)
        {
            headImg.mainTexture = Tex;
        }
    }
    #region 按钮事件
    /// <summary>
    /// 关注
    /// </summary>
    public void sm_guanzhu_click()
    {
         //1 好友列表
         //2 添加好友
         //3 删除好友
        //isSearch if true ，down data again 
        OperWWW.Self.friendOper(2, currPlayer.m_Uid.ToString(), string.Empty, false);
    }
    /// <summary>
    /// 禁言头像
    /// </summary>
    public void sm_nospeak_click()
    {
        // Each gift button sends a fixed item id (4, 5 or 6) and closes the panel, whether the
        // gift was sent or the shop was opened.
        SendGift(4);
        this.Hide();
    }
    /// <summary>
    /// 献花
    /// </summary>
    public void sm_flower_click()
    {
        SendGift(5);
        this.Hide();
    }
    /// <summary>
    /// 板砖
    /// </summary>
    public void sm_egg_click()
    {
        SendGift(6);
        this.Hide();
    }


    /// <summary>
    /// 关闭
    /// </summary>
    public void sm_close_click()
    {
        this.Hide();
    }
    #endregion

    /// <summary>
    /// Sends the item when seat 0's bag holds a positive count of it; otherwise opens the shop on
    /// the item's coin-type-1 entry. If the target is not Enable, the method only shows
    /// strNoPlayer.
    /// </summary>
    void SendGift(int itemid)
    {
        if (!currPlayer.Enable)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoPlayer, 3);
            return;
        }
        var it = Desk.Players[0].Bag.FindItem(itemid);
        if (it != null)
        {
            if (it.Count > 0)
            {
                MessageLogic.SendMsg_2_74(itemid, 1, 0, currPlayer.m_Uid, currPlayer.Siteid, string.Empty);
            }
            else
            {
                var si = ShopConfig.GetShopItemByCointype(GameConfig.ShopList, 1, itemid);
                UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(si);
            }
        }
        else
        {
            var si = ShopConfig.GetShopItemByCointype(GameConfig.ShopList, 1, itemid);
            UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(si);
        }

    }
}


/// <summary>
/// Arrays are indexed by seat, and the loops below assume three seats, so each array needs at least
/// three entries.
/// </summary>
public class uiUserinfo : MonoBehaviour
{
    [SerializeField]
    uiUserItem[] userArr;
    [SerializeField]
    uiFenItem[] userPiaofen;
    [SerializeField]
    UILabel[] jiabeiArr;
    [SerializeField]
    UILabel[] dingQueArr;
    [SerializeField]
    TweenTransform[] queTAni;
    [SerializeField]
    Majiang[] quePai;
    [SerializeField]
    UILabel[] jiabeiEff;
    [SerializeField]
    TweenTransform[] twJiabei;
    [SerializeField]
    uiUserfrm userFrm;

    /// <summary>
    /// The first instance to wake becomes Self. Later instances still initialise themselves but
    /// cannot be reached through Self.
    /// </summary>
    static uiUserinfo self = null;
    public static uiUserinfo Self
    {
        get
        {
            return self;
        }
    }

    public Transform[] transAniRoot;
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
        Init();
        this.Hide();
    }
    [SerializeField]
    GameObject[] labas;

    public void ShowUserInfo(byte playerIdx)
    {
        userArr[playerIdx].ShowUser(playerIdx);
        labas[playerIdx].SetActive(false);
    }
    public void Reconnect()
    {
        for (int i = 0; i < 3; i++)
        {
            userArr[i].ShowUser((byte)i);
        }
    }
    /// <summary>
    /// Hides every multiplier, que and tween label, every voice indicator, and every seat widget
    /// without animation.
    /// </summary>
    public void Init()
    {
        foreach (var v in jiabeiArr)
        {
            v.gameObject.SetActive(false);
        }
        foreach (var v in dingQueArr)
        {
            v.gameObject.SetActive(false);
        }
        foreach (var v in queTAni)
        {
            v.gameObject.SetActive(false);
        }
        foreach (var v in twJiabei)
        {
            v.gameObject.SetActive(false);
        }
        foreach (var v in userArr)
        {
            v.Hide(false);
        }

        foreach (var v in labas)
        {
            v.SetActive(false);
        }
    }
    public void ShowUserBei(int[] bei)
    {
        StartCoroutine(playJiabeiAni(bei));
    }
    /// <summary>
    /// Each seat's tween shows the multiplier with a start message and plays in, holds for 2 s,
    /// then plays back over 0.3 s. The static label then replaces it, and the que labels turn on at
    /// the end.
    /// </summary>
    IEnumerator playJiabeiAni(int[] bei)
    {
        for (int i = 0; i < 3; i++)
        {
            twJiabei[i].gameObject.SetActive(true);
            jiabeiEff[i].text = bei[i] + " " + ConstString.Constring.strLoginTip10 + ConstString.Constring.strKaiShi;
            twJiabei[i].PlayForward();
        }
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < 3; i++)
        {

            twJiabei[i].PlayReverse();
        }
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < 3; i++)
        {
            twJiabei[i].gameObject.SetActive(false);
            jiabeiArr[i].text = bei[i] + " " + ConstString.Constring.strLoginTip10;
            jiabeiArr[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < 3; i++)
        {
            dingQueArr[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reaches the same end state for the multiplier labels at once, without tweens, and leaves the
    /// que labels untouched.
    /// </summary>
    public void ReShowUserBei(int[] bei)
    {
        for (int i = 0; i < 3; i++)
        {
            twJiabei[i].gameObject.SetActive(false);
            jiabeiArr[i].text = bei[i] + " " + ConstString.Constring.strLoginTip10;
            jiabeiArr[i].gameObject.SetActive(true);
        }
    }
    public void ShowUserQue(byte[] arr)
    {
        StartCoroutine(showQueani(arr));
    }
    /// <summary>
    /// arr holds one code per seat: 2 and 3 each pick their own tile value and label, and any other
    /// value gets the third pair. The tile shows for 2 s, plays back over 0.3 s, then the text
    /// label replaces it.
    /// </summary>
    IEnumerator showQueani(byte[] arr)
    {
        string ret = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            queTAni[i].gameObject.SetActive(true);
            if (arr[i] == 2)
            {
                quePai[i].PaiVal = 10;
            }
            else if (arr[i] == 3)
            {
                quePai[i].PaiVal = 21;
            }
            else
            {
                quePai[i].PaiVal = 32;
            }
            queTAni[i].PlayForward();
        }
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < 3; i++)
        {

            queTAni[i].PlayReverse();
        }
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < 3; i++)
        {
            queTAni[i].gameObject.SetActive(false);
            if (arr[i] == 2)
            {
                ret = GameString.cnString.Que_tiao;
            }
            else if (arr[i] == 3)
            {
                ret = GameString.cnString.Que_wan;
            }
            else
            {
                ret = GameString.cnString.Que_tong;
            }
            dingQueArr[i].text = ret;
            dingQueArr[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gives the same labels as showQueani, set immediately without animation.
    /// </summary>
    public void ReShowDingque(byte[] arr)
    {
        string ret = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            queTAni[i].gameObject.SetActive(false);
            switch (arr[i])
            {
                case 2:
                    ret = GameString.cnString.Que_tiao;
                    break;
                case 3:
                    ret = GameString.cnString.Que_wan;
                    break;
                default:
                    ret = GameString.cnString.Que_tong;
                    break;
            }
            dingQueArr[i].text = ret; //缺
            dingQueArr[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Writes into seat idx's que label, replacing its text.
    /// </summary>
    public void ShowPiaoFen(string pf, int idx)
    {
        dingQueArr[idx].text = pf;
    }
    public void SetUserInfo(byte playerIdx)
    {
        userArr[playerIdx].SetUser(playerIdx);
    }


    public void ShowUserFrm(int pindex)
    {
        userFrm.ShowPlayer(pindex);
    }



    public void Hide()
    {
        foreach (var v in userArr)
        {
            v.Hide(false);
        }
    }
    public void HideUser(byte playerIdx)
    {
        userArr[playerIdx].Hide(true);
    }
    public void HideUser(byte playerIdx, bool isAni)
    {
        userArr[playerIdx].Hide(isAni);
    }

    /// <summary>
    /// 刮风下雨
    /// </summary>
    public void ShowGangfen(byte playerIndex, PaiOper oper, byte gangbei)
    {
        // Only the three gang operations show score pop-ups. The low four bits of gangbei give the
        // multiplier. For OPER_MGANG, the high four bits give the paying seat id; other gangs use
        // 5, which the branch below treats as every other seat paying. For example, OPER_MGANG
        // with DeskDijin 10 and gangbei 0x32 gives fen 20, paid by seat id 3.
        if (oper == PaiOper.OPER_AGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_MGANG)
        {
            byte bei = (byte)(gangbei & 0xf);
            DeskData deskData = GameRun.Self.currDeskData;
            if (bei > 0)
            {
                long fen = 0;
                long mine = 0;
                byte fromsite = 10;
                fen = deskData.DeskDijin * (long)bei;
                if (oper == PaiOper.OPER_MGANG)
                {
                    fromsite = (byte)(gangbei >> 4);
                }
                else
                {
                    fromsite = 5;
                }
                if (fromsite == 5)
                {
                    // Each other seat whose HaveHupai is false shows "- fen" and adds to the
                    // total. With fen 20 and both other seats still playing, the gang seat shows
                    // "+ 40".
                    for (int i = 0; i < 3; i++)
                    {
                        if (i != playerIndex)
                        {
                            if (!deskData.HaveHupai[i])
                            {
                                userPiaofen[i].Show("- " + fen);
                                mine += fen;
                            }
                        }
                    }
                    userPiaofen[playerIndex].Show("+ " + mine);
                }
                else
                {
                    // Converts the paying seat id to a player index before indexing userPiaofen.
                    byte fromindex = Desk.GetPlayerIndexBySiteId(fromsite);
                    userPiaofen[fromindex].Show("- " + fen);
                    userPiaofen[playerIndex].Show("+ " + fen);
                }
            }
        }
    }
    public void ShowYuYin(int site)
    {
        StartCoroutine(showyuyin(site));
    }
 

    /// <summary>
    /// Shows the seat's indicator for 3 s. Calls do not cancel each other, so an earlier coroutine
    /// can end and hide an indicator that a later call turned on.
    /// </summary>
    IEnumerator showyuyin(int site)
    {
        labas[site].SetActive(true);
        yield return new WaitForSeconds(3f);
        labas[site].SetActive(false);
    }
}
