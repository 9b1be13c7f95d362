/*
 * Drives the in-game match panels: a short start notice, a pre-start panel for signing up and
 * buying boosts, a live ranking panel, an end-of-match result panel, and a small room/match tip in
 * the corner. Server events from MessageLogic move a joined match through states 3, 4 and 5 and
 * show the matching panel. A once-per-second heartbeat coroutine polls the server for the current
 * room's match. Boost uses are counted in BSKNum, SelectBskNum and UseBSKTime. These are sent to
 * the server when the match reaches state 3, and cleared at state 5 and at the end screen.
 * Coroutines run on UIManage.Self rather than on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFrmGameMatch : MonoBehaviour {

    /// <summary>
    /// Seconds the MatchStartRoot notice stays up before IE_HiddenGameObjectDely hides it.
    /// </summary>
    const float DalyHiddenTime = 3;

    /// <summary>
    /// Heartbeat period, in one-second ticks, for refreshing a match that is below state 3.
    /// </summary>
    const float MaxUpdateTIme = 20;

    /// <summary>
    /// Heartbeat period, in one-second ticks, for asking for rankings while a joined match is in
    /// state 3.
    /// </summary>
    const float MaxUpdatePaiMing = 5;

    const float MinApplyMatchTime = 1;

    const float MaxApplyMatchTime = 30;

    /// <summary>
    /// Boost items reserved on this screen but not yet sent; MessageLogic_event_MatchState sends
    /// them with SendMsg_2_74 at state 3 and then zeroes this.
    /// </summary>
    int BSKNum;

    /// <summary>
    /// Amount chosen by the most recent UseBSK call.
    /// </summary>
    int SelectBskNum;

    /// <summary>
    /// How many times a boost has been used this match; Set_lbMsBskTip and btn_BSK compare it
    /// against normalMaxNum and vipMaxNum.
    /// </summary>
    int UseBSKTime;

    [SerializeField]
    GameObject MatchStartRoot;

    [SerializeField]
    UILabel lbStart;

    [SerializeField]
    GameObject MatchSoonStartRoot;

    [SerializeField]
    UILabel lbMsMatchName;

    [SerializeField]
    UILabel[] lbMsStartRanking;

    [SerializeField]
    UILabel lbMsStartCutDown;

    [SerializeField]
    UILabel lbBSKInfo;

    [SerializeField]
    UILabel lbBskEff;

    [SerializeField]
    UILabel lbBtnBskEff;

    [SerializeField]
    UILabel lbBskNum;

    [SerializeField]
    GameObject Vip;


    [SerializeField]
    UISprite spbtnBSK;


    [SerializeField]
    GameObject btnBaoMing;

    [SerializeField]
    UISprite spbtnBaoMing;

    [SerializeField]
    GameObject btnBSK;

    [SerializeField]
    UILabel matchimgName;

    [SerializeField]
    GameObject MatchingRoot;

      [SerializeField]
    UILabel[] lbMiRanking;

    [SerializeField]
    UILabel[] lbMiName;

    [SerializeField]
    UILabel[] lbMijifen;

    [SerializeField]
    UILabel[] lbMijiacheng;

    [SerializeField]
    UILabel lbMiMyJiFen;

    [SerializeField]
    UILabel lbMiMyPaiMing;

    [SerializeField]
    UILabel lbMiJiFenCha;

      [SerializeField]
    GameObject TipMiRoot;

    [SerializeField]
    GameObject MatchEndRoot;

    [SerializeField]
    GameObject MatchNomal;

    [SerializeField]
    UILabel lbRank1Name;

    [SerializeField]
    UILabel lbRank1Prize;

    [SerializeField]
    UILabel lbMyRnk;

    [SerializeField]
    UILabel lbMyPrize;


    [SerializeField]
    GameObject MatchWiner;

    [SerializeField]
    UILabel[] lbMeRanking;

    [SerializeField]
    UILabel lbWinerTitle;

    [SerializeField]
    UILabel lbWinerPrize;

    [SerializeField]
    UILabel lbWinerTip;

    [SerializeField]
    GameObject GameLeftTip_Root;

    [SerializeField]
    UILabel lbGameTipName;

    [SerializeField]
    UILabel lbDijingAndPaiMing;

    public static UIFrmGameMatch Self;

    Coroutine matchHeartCo;

    [SerializeField]
    TweenAlpha lbTw;

    [SerializeField]
    UILabel uilb;

    /// <summary>
    /// Registers the singleton and the server handlers, then hides every panel. The heartbeat runs
    /// on UIManage.Self, so OnDestroy must stop it explicitly; otherwise it keeps running after
    /// this object is gone. The corner tip is filled at once when a room is already selected,
    /// meaning roomIndex is above -1.
    /// </summary>
    void Awake()
    {
        Self = this;

        MessageLogic.event_MatchState += MessageLogic_event_MatchState;
        MessageLogic.event_DecodeMsg_2_11 += MessageLogic_event_DecodeMsg_2_11;
        MessageLogic.event_DecodeMsg_2_20 += MessageLogic_event_DecodeMsg_2_20;
        MessageLogic.event_Desk += MessageLogic_event_Desk;
        MessageLogic.event_DecodeMsg_2_76 += MessageLogic_event_DecodeMsg_2_76;
        MessageLogic.event_DecodeMsg_2_23 += MessageLogic_event_DecodeMsg_2_23;
        UIEventListener.Get(lbGameTipName.gameObject).onPress = ShowGameRoomInfo_Event;
        UIEventListener.Get(lbGameTipName.gameObject).onHover = ShowGameRoomInfo_Event;

        UIEventListener.Get(lbDijingAndPaiMing.gameObject).onPress = ShowRooomInfoOrMatchInfo;

        MatchStartRoot.SetActive(false);
        MatchSoonStartRoot.SetActive(false);
        MatchingRoot.SetActive(false);
        MatchEndRoot.SetActive(false);
        GameLeftTip_Root.SetActive(false);

        matchHeartCo = UIManage.Self.StartCoroutine(MatchHeart());

        DayTaskWWW.Self.event_BeginDayTask += Self_event_BeginDayTask;

        if (Room.currRoomInfo.roomIndex > -1)
        {
            ShowGameBtnTip();
        }
    }

    /// <summary>
    /// Shows the server's text for 5 seconds, but only when it is non-empty.
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_23(GameMatchInfo match, byte opt, string desc)
    {
        if (desc.Length > 0)
        {
            UIManage.Self.ShowAllSuccesTips(desc, 5);
        }
    }

    /// <summary>
    /// Item id 2 is the same bag item that UseBSK and Set_lbMsBskTip count. A successful change to
    /// it refreshes the remaining-boost label, but only while the pre-start panel is visible.
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_76(int ret, int itemid, int num, int ucoin, int giveitem, long givenum, string desc)
    {
        if (ret == 1)
        {
            if (itemid == 2)
            {
                if (MatchSoonStartRoot.activeSelf)
                {
                    Set_lbMsBskTip();
                }
            }
        }
    }

    void MessageLogic_event_Desk(int type, string desc)
    {
        if (type == 1)
        {
            ShowGameBtnTip();
        }
    }

    void MessageLogic_event_DecodeMsg_2_20()
    {
    }

    /// <summary>
    /// A result with ret 1 and opt 1 fills the corner tip; any other opt with ret 1 hides it.
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_11(int ret, int opt, CurrRoomInfo roomInfo, string desc)
    {
        if (ret == 1)
        {
            if (opt == 1)
            {
                ShowGameBtnTip();
            }
            else
            {
                GameLeftTip_Root.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only acts when the match is known locally and PlayerState is 1. At state 3 it shows the
    /// start notice, refreshes the corner tip, sends any reserved boosts once, and asks for match
    /// info. At state 4 it listens for the next match info, which opens the end screen. At state 5
    /// it shows the other notice, which also clears the boost counters.
    /// </summary>
    void MessageLogic_event_MatchState(int bs_type, int bs_index, int bs_state)
    {
        GameMatchInfo match = GameMatchs.GetGameMatchByTypeAndID((byte)bs_type, bs_index);

        if (match != null && match.PlayerState == 1)
        {
            if (bs_state == 3)
            {
                ShowMatchTip(match, 1);
                ShowGameBtnTip();
                if (BSKNum > 0)
                {
                    MessageLogic.SendMsg_2_74(2, BSKNum, 0, 0, 0, string.Empty);
                    BSKNum = 0;
                }

                MessageLogic.SendMsg_2_22(match.match_type, match.bsIndex);
            }
            else if (bs_state == 4)
            {
                match.event_matchInfo += match_event_matchInfo;
                MessageLogic.SendMsg_2_22((byte)bs_type, bs_index);
            }
            else if (bs_state == 5)
            {
                ShowMatchTip(match, 2);
            }
        }
    }

    /// <summary>
    /// The handler unsubscribes itself as soon as the match info reports state 4. This means
    /// ShowMatchEnd runs once per subscription, and updates for other states leave the subscription
    /// in place.
    /// </summary>
    void match_event_matchInfo(GameMatchInfo matchinfo)
    {
        if (matchinfo.matchState == 4)
        {
            matchinfo.event_matchInfo -= match_event_matchInfo;
            ShowMatchEnd(matchinfo);
        }
        
    }
        
    /// <summary>
    /// 比赛倒计时秒后开始
    /// </summary>
    /// <param name="match"></param>
    public void ShowMatchTip(GameMatchInfo match, int State)
    {
        if (State == 1)
        {
            lbStart.text = string.Format("[ffff00]{0}[-]{1}", match.matchName, ConstString.Constring.strMatchTip16);
        }
        else if (State == 2)
        {
            lbStart.text = string.Format("[ffff00]{0}[-]{1}", match.matchName, ConstString.Constring.strMatchTip12);
            BSKNum = 0;
            SelectBskNum = 0;
            UseBSKTime = 0;
        }
        MatchStartRoot.SetActive(true);
        HiddenGameObjectDely(DalyHiddenTime, MatchStartRoot);
    }

    /// <summary>
    /// 比赛马上开始界面
    /// </summary>
    /// <param name="match"></param>
    public void ShowMatchSoonStart(GameMatchInfo match)
    {
        if (match.matchState == 3)
        {
            lbMsMatchName.text = match.matchName + ConstString.Constring.strMatchTip16;
        }
        else
        {
            lbMsMatchName.text = match.matchName;
        }
        lbMsStartRanking[0].text = match.GetAllPrizeDesc();
        if (match!=null)
        {
            if (match.PlayerState == 0)
            {
                lbBSKInfo.text = ConstString.Constring.strBaoMingInfo;
                lbBskEff.text = ConstString.Constring.strBaoMingInfo1;
                btnBaoMing.SetActive(true);
                btnBSK.SetActive(false);
                Vip.SetActive(false);
                if (match.applyNum >= match.match_maxnum)
                {
                    lbBskNum.text = ConstString.Constring.strCanSai;
                    spbtnBaoMing.spriteName = "gbtn1";
                }
                else
                {
                    spbtnBaoMing.spriteName = "gbtn2";
                    lbBskNum.text = ConstString.Constring.strCanSai1;
                }


            }
            else
            {
                btnBaoMing.SetActive(false);
                btnBSK.SetActive(true);
                Set_lbMsBskTip();
            }
        }

        MatchSoonStartRoot.SetActive(true);
        UIManage.Self.StartCoroutine(CutDownTime(match));
    }

    /// <summary>
    /// Re-reads the server clock every 5 seconds and shows the time left until btime. Once btime is
    /// reached it hides the label and ends the loop.
    /// </summary>
    IEnumerator CutDownTime(GameMatchInfo match)
    {
        while (true)
        {
            int t = match.btime - MessageLogic.Time_Server;
            if (t > 0)
            {
                lbMsStartCutDown.enabled = true;
                lbMsStartCutDown.text = GetBeginTimeDesc(t);
            }
            else
            {
                lbMsStartCutDown.enabled = false;
                break;
            }

            yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    ///  关闭MatchSoonStartRoot
    /// </summary>
    public void btn_Close_MatchSoonStart()
    {
        MatchSoonStartRoot.SetActive(false);
    }

    /// <summary>
    /// 报名按钮
    /// </summary>
    public void btn_baoming()
    {
        // Applies only if CheckApplyMatch returns 0; any other result leaves the panel unchanged.
        // On success the panel switches to the boost button and an analytics event is logged.
        GameMatchInfo match = GameMatchs.GetCurrRoomMatch();

        if (match != null)
        {
            if (match.PlayerState == 0)
            {
                if (GameMatchInfo.CheckApplyMatch(match, Desk.Players[0]) == 0)
                {
                    GameMatchInfo.ApplyMatchNoEnterRoom(match, Desk.Players[0]);
                    btnBaoMing.SetActive(false);
                    btnBSK.SetActive(true);
                    Set_lbMsBskTip();

                    velnetraTalkingData.Self.SetUserEvent(UserWant.Bisai, Desk.Players[0], Room.GetCurrRoomType(), "Bisai BaoMing");
                }
                else
                {
                    return;
                }
            }
        }
    }
   
  
    /// <summary>
    /// Fixed-amount boost buttons; each passes its own count to UseBSK.
    /// </summary>
    public void btn_bsk1()
    {
        UseBSK(1);
    }

    public void btn_bsk2()
    {
        UseBSK(2);
    }

    public void btn_bsk3()
    {
        UseBSK(3);
    }

    public void btn_bsk4()
    {
        UseBSK(4);
    }

    /// <summary>
    /// A player with no VipInfo may use boosts up to normalMaxNum times; others may use them up to
    /// vipMaxNum. Each use adds match.bskCount. At the limit, non-VIP players get a strCanSai2 tip,
    /// while VIP players only get the summary refreshed.
    /// </summary>
    public void btn_BSK()
    {
        GameMatchInfo match = GameMatchs.GetCurrRoomMatch();
        if (Desk.Players[0].VipInfo == null && match != null)
        {
            if (UseBSKTime < match.normalMaxNum)
            {
                UseBSK(match.bskCount);
            }
            else
            {
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strCanSai2, 3);
            }
        }
        else if (match != null)
        {
            if (UseBSKTime < match.vipMaxNum)
            {
                UseBSK(match.bskCount);
            }
            else
            {
                Set_lbMsBskTip();
            }
        }
    }

    /// <summary>
    /// For a positive amount, the bag must hold item 2 at least num + BSKNum times, because BSKNum
    /// is already reserved. If it does not, the shop for item 2 opens and this panel closes.
    /// Example: with 5 in the bag, BSKNum 3 and num 3, 5 is below 6, so the shop opens. A player
    /// who has not joined is signed up first; if sign-up is refused, nothing is counted. An amount
    /// of 0 or less skips these checks but still counts a use.
    /// </summary>
    void UseBSK(int num)
    {
        if (num > 0)
        {
            ItemSrc item = Desk.Players[0].Bag.FindItem(2);
            if (item == null || item.Count < num + BSKNum)
            {
                ShopItem s = ShopConfig.GetShopItemByID(2);
                UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(s);
                btn_Close_MatchSoonStart();
                return;
            }

            GameMatchInfo match = GameMatchs.GetCurrRoomMatch();
            if (match != null)
            {
                if (match.PlayerState == 0)
                {
                    if (GameMatchInfo.CheckApplyMatch(match, Desk.Players[0]) == 0)
                    {
                        GameMatchInfo.ApplyMatchNoEnterRoom(match, Desk.Players[0]);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        SelectBskNum = num;
        BSKNum += SelectBskNum;
        UseBSKTime++;
        Set_lbMsBskTip();
    }

    /// <summary>
    /// Shows the total bonus as UseBSKTime * bsk_Value, and the bonus for the next use as
    /// (UseBSKTime + 1) * bsk_Value. Example: with bsk_Value 10 after 2 uses, it shows 20 now and
    /// 30 next. Below normalMaxNum the Vip marker is hidden; from normalMaxNum up to vipMaxNum it
    /// is shown. Past vipMaxNum the button turns to gback1. The remaining count shown is the bag
    /// count minus the reserved BSKNum.
    /// </summary>
    void Set_lbMsBskTip()
    {
        GameMatchInfo match = GameMatchs.GetCurrRoomMatch();
        lbBSKInfo.text = ConstString.Constring.strBSKInfo;
        lbBskEff.text = string.Format(ConstString.Constring.strCanSai3, BSKNum, UseBSKTime * match.bsk_Value);

        if (UseBSKTime == 0)
        {
            Vip.SetActive(false);
            lbBtnBskEff.text = string.Format(ConstString.Constring.strCanSai4, match.bskCount, "\n", match.bsk_Value);
            spbtnBSK.spriteName = "gbtn2";
        }
        else if (UseBSKTime < match.normalMaxNum)
        {
            Vip.SetActive(false);
            lbBtnBskEff.text = string.Format(ConstString.Constring.strCanSai5, match.bskCount, "\n", (UseBSKTime + 1) * match.bsk_Value);
            spbtnBSK.spriteName = "gbtn2";
        }
        else if (UseBSKTime < match.vipMaxNum)
        {
            Vip.SetActive(true);
            lbBtnBskEff.text = string.Format(ConstString.Constring.strCanSai5, match.bskCount, "\n", (UseBSKTime + 1) * match.bsk_Value);
            spbtnBSK.spriteName = "gbtn2";
        }
        else
        {
            Vip.SetActive(false);
            lbBtnBskEff.text = string.Format(ConstString.Constring.strCanSai6, "\n");
            spbtnBSK.spriteName = "gback1";
        }

        ItemSrc item = Desk.Players[0].Bag.FindItem(2);
        if (item == null || item.Count <= 0)
        {
            lbBskNum.text = string.Format(ConstString.Constring.strCanSai7, "0");
        }
        else
        {
            lbBskNum.text = string.Format(ConstString.Constring.strCanSai7, item.Count - BSKNum);
        }
    }



    /// <summary>
    /// Fills the top three rows only if at least three rankings exist. A nick is cut at its first
    /// '\0' and padded to 15 characters, and the score is padded to 8 characters. The bonus column
    /// is filled only when BskValue is positive. The gap to first place is shown only for a ranking
    /// above 1. A ranking of 0 shows strBiSaiTips instead of "rank / total".
    /// </summary>
    public void ShowMatching(GameMatchInfo match)
    {
        string nick = string.Empty;
        if (match.matchRanking.Count >= 3)
        {
            for (int i = 0; i < 3; i++)
            {
                nick = match.matchRanking[i].Nick;
                int iii = nick.IndexOf('\0', 0);
                if (iii >= 0)
                {
                    nick = nick.Substring(0, iii);
                }
                if(match.matchRanking[i].BskValue>0)
                {
                    lbMiRanking[i].text = string.Format(ConstString.Constring.strBiSaiRank, i + 1);
                    lbMiName[i].text = nick.PadRight(15);
                    lbMijifen[i].text = match.matchRanking[i].JiFen.ToString().PadRight(8);
                    lbMijiacheng[i].text = string.Format(ConstString.Constring.strCanSai8, match.matchRanking[i].BskValue);
                }else
                {
                    lbMiRanking[i].text = string.Format(ConstString.Constring.strBiSaiRank, i + 1);
                    lbMiName[i].text = nick.PadRight(15);
                    lbMijifen[i].text = match.matchRanking[i].JiFen.ToString().PadRight(8);
                    lbMijiacheng[i].text = string.Empty;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                lbMiRanking[i].text = string.Empty;
            }
        }

        lbMiMyJiFen.text = match.myJiFen.ToString();

        if (match.myRanking > 1)
        {
            lbMiJiFenCha.text = string.Format(ConstString.Constring.strDescChaju,match.matchRanking[0].JiFen - match.myJiFen);
            lbMiJiFenCha.enabled = true;
        }
        else
        {
            lbMiJiFenCha.enabled = false;
        }
        if (match.myRanking > 0)
        {
            lbMiMyPaiMing.text = match.myRanking + " / " + match.MatchAllNum;
        }
        else
        {
            lbMiMyPaiMing.text = ConstString.Constring.strBiSaiTips;
        }

        string tip = string.Format(ConstString.Constring.strBiSaiOver, GetEndTimeDesc(match.etime - MessageLogic.Time_Server));
        ShowTip(TipMiRoot, tip);

        matchimgName.text = match.matchName;
        MatchingRoot.SetActive(true);
        UIManage.Self.StartCoroutine(UptateTime(match));
    }

    /// <summary>
    /// Refreshes the time-left tip every 5 seconds until etime passes, then hides the tip and
    /// stops.
    /// </summary>
    IEnumerator UptateTime(GameMatchInfo match)
    {
        while (true)
        {
            int t = match.etime - MessageLogic.Time_Server;
            if (t > 0)
            {
                string tip = string.Format(ConstString.Constring.strBiSaiOver, GetEndTimeDesc(match.etime - MessageLogic.Time_Server));
                ShowTip(TipMiRoot, tip);
            }
            else
            {
                TipMiRoot.SetActive(false);
                break;
            }

            yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    /// 关闭MatchingRoot
    /// </summary>
    public void MatchingRoot_Close()
    {
        MatchingRoot.SetActive(false);
    }

    /// <summary>
    /// 比赛结束 用第一名的名字显示
    /// </summary>
    public void ShowMatchEnd(GameMatchInfo match)
    {
        if (match.myRanking > 0 && match.myRanking < 4)
        {
            MatchNomal.SetActive(false);
            MatchWiner.SetActive(true);
            lbWinerTitle.text = ConstString.Constring.strWinerTitle[match.myRanking];
            lbWinerPrize.text = match.GetMatchPrizeByIndex(match.myRanking - 1);



            if (match.myRanking == 1)
            {
                System.DateTime d1 = GameSDK.GetNoralTime(match.btime.ToString());
                lbWinerTip.text = d1.Year + "-" + d1.Month + "-" + d1.Day + " " + d1.Hour + ":" + d1.Minute + "  " + match.matchName;
            }
            else
            {
                System.DateTime d2 = GameSDK.GetNoralTime(match.btime.ToString());
                lbWinerTip.text = d2.Year + "-" + d2.Month + "-" + d2.Day + " " + d2.Hour + ":" + d2.Minute + "  " + match.matchName;
            }

        }
        else
        {
            MatchNomal.SetActive(true);
            MatchWiner.SetActive(false);

            lbRank1Name.text = string.Empty;
            lbMyRnk.text = string.Empty;
            lbMyPrize.text = string.Empty;

            string nick = string.Empty;
            if (match.matchRanking.Count >= 3)
            {
                nick = match.matchRanking[0].Nick;
                int iii = nick.IndexOf('\0', 0);
                if (iii >= 0)
                {
                    nick = nick.Substring(0, iii);
                }

                lbRank1Name.text = nick;
                lbRank1Prize.text = match.GetMatchPrizeByIndex(0);
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    lbMeRanking[i].text = string.Empty;
                }
            }

            lbMyRnk.text = string.Empty;
            lbMyPrize.text = string.Empty;
            if (match.myRanking > 0)
            {
                lbMyRnk.text = match.myRanking + " / " + match.MatchAllNum;
            }
            else
            {
                lbMyRnk.text = ConstString.Constring.strBiSaiTips;
            }
            if (match.myRanking > 0 && match.myRanking < match.peopleWinNum)
            {
                lbMyPrize.text = match.GetMatchPrizeByIndex(match.myRanking - 1);
                lbMyPrize.enabled = true;
            }
            else if (match.myRanking > 0)
            {
                if (match.MyBskCount > 0)
                {
                    lbMyPrize.text = ConstString.Constring.strBiSaiTips3 + match.bsk_PrizeValue * match.MyBskCount + ConstString.CoinName[match.bsk_PrizeCoin];
                }
                else
                {
                    lbMyPrize.text = ConstString.Constring.strBiSaiTips4;
                }
                lbMyPrize.enabled = true;
            }
            else
            {
                lbMyPrize.enabled = false;
            }
        }

        // Boost counters are cleared here so the next match starts from zero uses.
        BSKNum = 0;
        SelectBskNum = 0;
        UseBSKTime = 0;
        MatchEndRoot.SetActive(true);

        DayTaskWWW.Self.updateTask(1, 3, 1);
        DayTaskWWW.Self.MatchOper(match);
        velnetraTalkingData.Self.SetUserEvent(UserWant.Bisai, Desk.Players[0], Room.GetCurrRoomType(), "Bisai over");
    }

    /// <summary>
    /// 关闭MatchEndRoot
    /// </summary>
    public void MatchEndRoot_Close()
    {
        MatchEndRoot.SetActive(false);
    }

    /// <summary>
    /// 显示当前比赛信息
    /// </summary>
    void ShowGameBtnTip()
    {
        // Private desks (DeskType 1) show the room number and base rate. Otherwise, a joined match
        // shows the ranking in state 3 and the sign-up count in other states, and an unjoined
        // match shows its name. With no match, the room's base rate is shown. If there is neither
        // a match nor a room, the tip's visibility is not changed.
        if (Desk.DeskType == 1)
        {
            lbGameTipName.text = ConstString.Constring.strBaoFangHao + ":" + Desk.DeskPwd;
            lbDijingAndPaiMing.text = ConstString.Constring.strDijin + ":[ffff00]" + Desk.BaseRate + "[-]";
            GameLeftTip_Root.SetActive(true);
        }
        else
        {
            GameMatchInfo match = GameMatchs.GetCurrRoomMatch();
            RoomType room = Room.GetCurrRoomType();
            
       
            if (room != null)
            {
                lbGameTipName.text = room.RoomName;
            }

            if (match != null)
            {
                if (match.PlayerState == 1)
                {
                    if (match.matchState == 3)
                    {
                        if (match.myRanking > 0)
                        {
                            lbDijingAndPaiMing.text = ConstString.Constring.strBiSaiTips5 + match.myRanking + "/" + match.MatchAllNum;
                        }
                        else
                        {
                            lbDijingAndPaiMing.text = ConstString.Constring.strBiSaiTips5 + ConstString.Constring.strBiSaiTips;
                        }
                    }
                    else
                    {
                        lbDijingAndPaiMing.text = ConstString.Constring.strBiSaiTips6 + match.applyNum;
                    }
                }
                else if (match.PlayerState == 0)
                {
                    lbDijingAndPaiMing.text = match.matchName;
                }
                GameLeftTip_Root.SetActive(true);
            }
            else if (room != null)
            {
                lbDijingAndPaiMing.text = ConstString.Constring.strDijin + ":[ffff00]" + room.DiJin  + "[-]";
                GameLeftTip_Root.SetActive(true);
            }
           
        }

    }

    /// <summary>
    /// Used for both press and hover; acts only on press-down or hover-enter, when state is true.
    /// </summary>
    void ShowGameRoomInfo_Event(GameObject obj, bool state)
    {
        if(state)
        {
            ShowGameRoomInfo();
        }
    }

    void ShowGameRoomInfo()
    {

    }

    /// <summary>
    /// 如果在比赛房间
    /// 打开比赛的页面
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="state"></param>
    void ShowRooomInfoOrMatchInfo(GameObject obj, bool state)
    {
        if (state)
        {
            if (Desk.DeskType == 1)
            {
                return;
            }
            GameMatchInfo match = GameMatchs.GetCurrRoomMatch();
            if (match != null)
            {
                if (match.PlayerState == 1)
                {
                    if (match.matchState == 3)
                    {
                        ShowMatching(match);
                    }
                    else
                    {
                        ShowMatchSoonStart(match);
                    }

                }
                else
                {
                    ShowMatchSoonStart(match);
                }
            }
            else
            {
                ShowGameRoomInfo();
            }
        }
    }

    /// <summary>
    /// 延时关闭
    /// </summary>
    /// <param name="time"> 延时时间</param>
    /// <param name="obj"></param>
    void HiddenGameObjectDely(float time, GameObject obj)
    {
        UIManage.Self.StartCoroutine(IE_HiddenGameObjectDely(time, obj));
    }

    /// <summary>
    /// Hides the object after the delay, but only if it is still active at that point.
    /// </summary>
    IEnumerator IE_HiddenGameObjectDely(float time, GameObject obj)
    {
        yield return new WaitForSeconds(time);
        if (obj.activeSelf)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Stops the heartbeat and removes every handler added in Awake. DayTaskWWW.Self may already be
    /// destroyed, so it is checked for null first.
    /// </summary>
    void OnDestroy()
    {
        if (matchHeartCo != null && UIManage.Self != null)
        {
            UIManage.Self.StopCoroutine(matchHeartCo);
        }
        matchHeartCo = null;

        MessageLogic.event_MatchState -= MessageLogic_event_MatchState;
        MessageLogic.event_DecodeMsg_2_11 -= MessageLogic_event_DecodeMsg_2_11;
        MessageLogic.event_DecodeMsg_2_20 -= MessageLogic_event_DecodeMsg_2_20;
        MessageLogic.event_Desk -= MessageLogic_event_Desk;
        MessageLogic.event_DecodeMsg_2_76 -= MessageLogic_event_DecodeMsg_2_76;
        MessageLogic.event_DecodeMsg_2_23 -= MessageLogic_event_DecodeMsg_2_23;
        if (DayTaskWWW.Self != null)
        {
            DayTaskWWW.Self.event_BeginDayTask -= Self_event_BeginDayTask;
        }
    }

    /// <summary>
    /// Returns strBiSaiTips7 for 60 seconds or less. Otherwise it builds hours and minutes and
    /// drops leftover seconds. Example: 3725 gives 1 hour and 2 minutes; 7200 gives only "2" +
    /// strXiaoShi.
    /// </summary>
    public static string GetEndTimeDesc(int tim)
    {
        string res = string.Empty;

        if (tim <= 60)
        {
            return ConstString.Constring.strBiSaiTips7;
        }

        int hous = tim / 3600;

        tim -= hous * 3600;

        int min = tim / 60;

        if (hous > 0)
        {
            res += hous + ConstString.Constring.strXiaoShi;
        }

        if (min > 0)
        {
            res += min + ConstString.Constring.strFen;
        }

        res = ConstString.Constring.strBiSaiTips8 + res;

        return res;

    }

    /// <summary>
    /// Same hour and minute split as GetEndTimeDesc, but uses strBiSaiTips9 for 60 seconds or less
    /// and wraps the result in strBiSaiTips10.
    /// </summary>
    public static string GetBeginTimeDesc(int tim)
    {
        string res = string.Empty;

        if (tim <= 60)
        {
            return ConstString.Constring.strBiSaiTips9;
        }

        int hous = tim / 3600;

        tim -= hous * 3600;

        int min = tim / 60;

        if (hous > 0)
        {
            res += hous + ConstString.Constring.strXiaoShi;
        }

        if (min > 0)
        {
            res += min + ConstString.Constring.strFen;
        }

        res = string.Format(ConstString.Constring.strBiSaiTips10, res);

        return res;
    }

    /// <summary>
    /// Writes the text to the first UILabel found under the object, if there is one, then shows the
    /// object.
    /// </summary>
    void ShowTip(GameObject obj, string tip)
    {
        UILabel lb = obj.GetComponentInChildren<UILabel>();
        if (lb != null)
        {
            lb.text = tip;
        }

        obj.SetActive(true);
    }

    /// <summary>
    /// 更新比赛信息
    /// </summary>
    /// <returns></returns>
    IEnumerator MatchHeart()
    {
        int Count = 0;
        while (true)
        {
            if (Desk.DeskType == 0)
            {
                GameMatchInfo curr = GameMatchs.GetCurrRoomMatch();
                if (curr != null)
                {
                    if (Count % MaxUpdateTIme == 0 && curr.matchState < 3)
                    {
                        SendUpdate(curr);
                        ShowGameBtnTip();
                    }
                    if (Count % MaxUpdatePaiMing == 0 && curr.matchState == 3 && curr.PlayerState == 1)
                    {
                        MessageLogic.SendMsg_2_22(curr.match_type, curr.bsIndex);
                        ShowGameBtnTip();
                    }
                }
            }
            yield return new WaitForSeconds(1);
            Count++;
        }
    }

    /// <summary>
    /// 倒计时自动报名
    /// </summary>
    /// <param name="match"></param>
    /// <returns></returns>
    IEnumerator ApplyMatch(GameMatchInfo match, float time)
    {
        yield return new WaitForSeconds(time);
        GameMatchInfo curr = GameMatchs.GetCurrRoomMatch();
        if (curr != null && curr.bsIndex == match.bsIndex && match.PlayerState == 0 && Desk.DeskType == 0)
        {
            if (GameMatchInfo.CheckApplyMatch(match, Desk.Players[0]) == 0)
            {
                GameMatchInfo.ApplyMatchNoEnterRoom(match, Desk.Players[0]);
                velnetraTalkingData.Self.SetUserEvent(UserWant.Bisai, Desk.Players[0], Room.GetCurrRoomType(), "Bisai BaoMing_Auto");
            }        
        }
    }

    /// <summary>
    /// 向服务器发送更新比赛信息
    /// </summary>
    /// <param name="matchinfo"></param>
    void SendUpdate(GameMatchInfo matchinfo)
    {
        if (matchinfo != null)
        { 
            MessageLogic.SendMsg_2_21((byte)matchinfo.match_type,matchinfo.bsIndex, matchinfo.matchId);
        }
    }
  
    public void sm_test()
    {
        UIManage.Self.GetFrm<UIFrmDayTask>().Show();
    }

    /// <summary>
    /// Starts the label's alpha tween when a daily task can be collected. Otherwise it stops the
    /// tween and resets the color to white, so the label is not left partly faded.
    /// </summary>
    void Self_event_BeginDayTask(int oper)
    {
        if(DayTaskWWW.canGet)
        {
            lbTw.enabled= true;
        }
        else
        {
            uilb.color = Color.white;
            lbTw.enabled = false;
        }
    }
}
