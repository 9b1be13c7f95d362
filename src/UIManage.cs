/*
 * Acts as the single UI controller for the game hall: it creates forms on demand, caches them, and
 * reacts to server, desk and Android events by showing forms, updating player data and sending
 * requests. GetFrm loads each form by its type name, parents it under root and caches it, so
 * repeat calls reuse the same instance; every other method reaches forms through it. Awake must
 * run first, because it sets the static instance, adapts the screen size and subscribes all the
 * MessageLogic and Desk handlers. currScene (0 lobby, 1 game) decides how login, Escape and ads
 * behave, and LoadPayInfoState decides whether a purchase must first download the pay
 * configuration. Android-native calls go through AndroidJavaClass on HallConfig.packageName; HTTP
 * work runs through GameWWW, OperWWW and coroutines whose callbacks finish each flow.
 */
using UnityEngine;
using System.Collections;
using ui;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// UI显示管理器
/// </summary>
public class UIManage : MonoBehaviour
{
    #region UI归属丶Canvas
    /// <summary>
    /// Parent transform for every form GetFrm creates; Awake shrinks it to 0.8 scale on screens
    /// whose normalized width is close to 640.
    /// </summary>
    [SerializeField]
    Transform root;
    #endregion

    /// <summary>
    /// The first UIManage to run Awake becomes the shared instance; a later one does not replace
    /// it, but it still subscribes its own handlers.
    /// </summary>
    static UIManage self = null;
    public static UIManage Self { get { return self; } }
    /// <summary>
    /// Set to 1 when the game scene is entered or reloaded, and back to 0 by LeaveGame and Awake;
    /// Escape, login-game results and ad display branch on it.
    /// </summary>
    private int currScene = 0;//0 主页面1游戏界面2房主房间
    /// <summary>
    /// The only value ever checked is 10, which is set once the pay XML has downloaded and been
    /// pushed to OperWWW; any other value makes Pay_BuyItem download it first.
    /// </summary>
    public int LoadPayInfoState;
    /// <summary>
    /// Set by message 2_2 and read when a type-2 socket close arrives, which then resets it; it
    /// picks between the reconnect prompt and the switch-account-or-exit prompt.
    /// </summary>
    private bool IsRecv2_2;
    /// <summary>
    /// Holds the pack offers: arr11 and arr12 are single entries and arr13 is a collection; message
    /// 3_8 matches granted ids against them, and the exit flow clears arr12.
    /// </summary>
    public Json_GetPrize_LoginPrize LibaoVal;
    /// <summary>
    /// The pack offered in the Escape flow; it is bought if the user picks Cancel and then set to
    /// null so it cannot be bought twice.
    /// </summary>
    public Login_InputInfo Curr_libao;
    /// <summary>
    /// Last ad response parsed by askAdsInfo; it is static, so every instance sees the same value.
    /// </summary>
    public static JsonAdsInfo gameAdInfo = null;
    /// <summary>
    /// Form cache keyed by the full type name; an entry can later compare equal to null, and GetFrm
    /// then rebuilds it in place.
    /// </summary>
    Dictionary<string, UIFrmBase> dicFrmArr = new Dictionary<string, UIFrmBase>();
    //获取窗口 没有则创建
    public T GetFrm<T>() where T : UIFrmBase
    {
        // The same type name serves as the resource name passed to LoadUIFrm and as the cache key,
        // so each form must be loadable under its own type name.
        string typename = typeof(T).ToString();

        // 若此UI不曾创建
        if (!this.dicFrmArr.ContainsKey(typename))
        {
            
            // ......创建UI实例，并加入列表
            T o1 = ResHelper.Self.LoadUIFrm<T>(typename);

            // The new form is attached under root before it is cached, so every cached form shares
            // the scaled canvas parent.
            o1.SetParent(this.root);

            // Add is used only on this branch because the key is known to be absent; a second Add
            // with the same key would throw.
            dicFrmArr.Add(typename,o1);

            return o1;
        }

        // 若UI此前已创建，但已被销毁
        if (dicFrmArr[typename] == null) 
        {
            // ......创建UI实例并记录
            T o2 = ResHelper.Self.LoadUIFrm<T>(typename);

            // This rebuilds a form whose cached entry has become null; the slot is overwritten by
            // index, because Add would fail on the existing key.
            o2.SetParent(this.root);

            dicFrmArr[typename] = o2;

            return o2;
        }

        // 返回已创建的UI实例
        UIFrmBase oo = (UIFrmBase)this.dicFrmArr[typename];
        // The key is derived from T, so the stored instance is the type T was loaded as, and the
        // as cast returns it.
        return oo as T;
    }
    /// <summary>
    /// Returns -1 when the form was never created or its entry is null, 1 when it is visible and 0
    /// when it is hidden; callers use it to hide a form only if shown, without creating it as
    /// GetFrm would.
    /// </summary>
    public int GetFrmState<T>() where T : UIFrmBase
    {
        string typename = typeof(T).ToString();
        if (!this.dicFrmArr.ContainsKey(typename))
            return -1;

        if (this.dicFrmArr[typename] == null)
            return -1;

        return this.dicFrmArr[typename].Visible?1:0;
    }
    void Awake()
    {
        if (UIManage.self == null)
        {
            UIManage.self = this;
        }

        //屏幕宽高比适配
        UIFrmBase.normalScreenWidth = (int)((Screen.width * 480f) / Screen.height) + 1;
        // The normalized width is the width the screen would have at 480 pixels high, plus 1. For
        // example, 1024x768 gives 640+1 = 641, which is within 10 of 640, so the layout switches
        // to 800x600 and root is scaled to 0.8. 1920x1080 gives 853+1 = 854 and keeps the
        // defaults.
        if (Mathf.Abs(UIFrmBase.normalScreenWidth - 640) < 10)
        {
            UIFrmBase.normalScreenWidth = 800;
            UIFrmBase.normalScreenHeight = 600;
            root.localScale = new Vector3(0.8f,0.8f,0.8f);
        }
	
        // Game strings are initialized before any form is shown; the background form is the first
        // form created.
        GameString.Init();
        GetFrm<UIFrmBG>().Show(true);

        // Every network and desk notification this controller handles is wired here, so none of
        // the handlers below fire until Awake has run.
        MessageLogic.event_beginCheckconfig += MessageLogic_event_beginCheckconfig;
        MessageLogic.event_FinishCheckconfig += MessageLogic_event_FinishCheckconfig;
        MessageLogic.event_BeginLogin += MessageLogic_event_BeginLogin;
        MessageLogic.event_Login += MessageLogic_event_Login;
        MessageLogic.event_LoginGame += MessageLogic_event_LoginGame;
        MessageLogic.event_ConnectResult += MessageLogic_event_ConnectResult;
        MessageLogic.event_Socket_Close += MessageLogic_event_Socket_Close;
        MessageLogic.event_DecodeMsg_2_2 += MessageLogic_event_DecodeMsg_2_2;
        
        MessageLogic.event_DecodeMsg_2_31 += MessageLogic_event_DecodeMsg_2_31;
        MessageLogic.event_DecodeMsg_2_11 += MessageLogic_event_DecodeMsg_2_11;
        MessageLogic.event_InputMoney += MessageLogic_event_InputMoney;
        MessageLogic.event_KeyCode += MessageLogic_event_KeyCode;
        MessageLogic.event_DecodeMsg_2_99 += MessageLogic_event_DecodeMsg_2_99;
        MessageLogic.event_DecodeMsg_3_11 += MessageLogic_event_DecodeMsg_3_11;
        MessageLogic.event_DecodeMsg_2_74 += MessageLogic_event_DecodeMsg_2_74;
        MessageLogic.event_DecodeMsg_2_30 += MessageLogic_event_DecodeMsg_2_30;
        MessageLogic.event_DecodeMsg_2_50 += MessageLogic_event_DecodeMsg_2_50;
        MessageLogic.event_GameState += MessageLogic_event_GameState;
        MessageLogic.event_GetUserInfo_Finish += MessageLogic_event_GetUserInfo_Finish;
        Desk.event_DeskPlayerChangeInfo += Desk_event_DeskPlayerChangeInfo;
        MessageLogic.event_DecodeMsg_3_8 += MessageLogic_event_DecodeMsg_3_8;
        // The controller starts in the lobby state, which later lobby-only checks rely on.
        currScene = 0;
    }

    /// <summary>
    /// 发放礼包
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <param name="num"></param>
    void MessageLogic_event_DecodeMsg_3_8(int type, int id, int num)
    {
        // The granted id arrives as an int but pack ids are strings, so the comparison is done on
        // the string form.
        string tmpid = id.ToString();
        Login_InputInfo tmplibao = null;
        bool IsArr11 = false;
        // arr11 is tried first, then arr12, then the first arr13 entry with the same id; an id
        // found in none of them shows nothing.
        if (LibaoVal.arr11 != null && tmpid == LibaoVal.arr11.id)
        {
            IsArr11 = true;
            tmplibao = LibaoVal.arr11;
        }
        else if (LibaoVal.arr12 != null && tmpid == LibaoVal.arr12.id)
        {
            tmplibao = LibaoVal.arr12;
        }
        else if (LibaoVal.arr13 != null)
        {
            foreach (Login_InputInfo info in LibaoVal.arr13)
            {
                if (tmpid == info.id)
                {
                    tmplibao = info;
                    break;
                }
            }
        }

        // The matched pack is shown for 5 seconds. A match from arr11 clears arr11; any other
        // match clears arr12.
        if (tmplibao != null)
        {
            GetFrm<UIFrmLibaoRet>().Show(tmplibao, 5f);
            if (IsArr11)
                LibaoVal.arr11 = null;
            else
                LibaoVal.arr12 = null;
        }
    }
    /// <summary>
    /// Finishing the user-info fetch opens the login path only when the test login flag is set.
    /// </summary>
    void MessageLogic_event_GetUserInfo_Finish(int Result, string userid, string pwd, string nick, int sp)
    {
        if (GameConfig.Test_ShowLogin)
        {
            ShowLogin();
        }
    }

    void Desk_event_DeskPlayerChangeInfo(Player p, int type)
    {
        // Only changes to the local player (index 0) matter here.
        if (p.PlayerIndex == 0)
        {
            switch (type)
            {
                // A VIP change can report two tasks: 14 when VipInfo carries a level above 0, and
                // 9 when VipLevel is above 0. Both fire when both hold.
                case 23: //vip
                    if (p.VipInfo != null && p.VipInfo.VipLevel > 0)
                    {
                        DoTask2Server(14, 1);
                    }
                    if (p.VipLevel > 0)
                    {
                        DoTask2Server(9, 1);
                    }
                    break;
                // Cash, safe box and token changes (types 0, 1, 5) all resend the three balances
                // to the Android side.
                case 0: //现金
                case 1: //保险柜
                case 5: //代币
                    SendUserMoney();
                    break;
            }
        }
    }

    void MessageLogic_event_GameState(int state)
    {
        // Game state 4 flushes every achievement prize buffered during play into one UIPrizeItem
        // display, then empties the buffer. The buffer is cleared even when it was already empty.
        if(state == 4)
        {
            if (m_PrizeList.Count > 0)
            {
                UIPrizeItem.AddPrizeItem(m_PrizeList);
            }
            m_PrizeList.Clear();
        }
    }

    /// <summary>
    /// Buffer of achievement prizes: 2_50 fills it and GameState 4 drains it.
    /// </summary>
    List<PrizeItemStuct> m_PrizeList = new List<PrizeItemStuct>();
    /// <summary>
    /// 成就奖励
    /// </summary>
    /// <param name="type"></param>
    /// <param name="list"></param>
    void MessageLogic_event_DecodeMsg_2_50(int type, List<MatchCoin> list)
    {
        // Achievement types 2 and below are ignored, as is any message whose sixth coin entry is
        // not positive; the list must therefore hold at least six entries.
        if (type <= 2)
            return;
        if (list[5].coinNum <= 0)
            return;

        // The player's stored value for this achievement is copied into a new record, so
        // AchieveConfig can resolve its display name, prize amount and prize type.
        achieve cfg_achieve = Desk.Players[0].GetAchieveByID(type);
        achieve new_achieve = new achieve();
        new_achieve.id = type;
        new_achieve.val = cfg_achieve.val;
        AchieveType ac_type =  AchieveConfig.GetAchieveType(new_achieve);
         
        PrizeItemStuct tmpstr = new PrizeItemStuct();
        tmpstr.title = ac_type.strName;
        // The description joins the prize amount with the coin name indexed by prize type. For
        // example, PrizeVal 500 with prize type 1 becomes "500" followed by CoinName[1].
        tmpstr.desc = ac_type.PrizeVal + ConstString.CoinName[(int)ac_type.PrizeType];
        tmpstr.Txt = GameWWW.GetCoinTexture(ac_type.PrizeType);

        m_PrizeList.Add(tmpstr);
    }

    /// <summary>
    /// Only records that message 2_2 arrived; the next type-2 socket close consumes the flag.
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_2()
    {
        IsRecv2_2 = true;
    }

    void MessageLogic_event_DecodeMsg_2_30(byte oper, byte state, long val)
    {
        // Only oper 1 is handled: state 0 announces the granted amount formatted into strGetDiBao,
        // and state 2 says it is used up. Every other combination shows nothing.
        if (oper == 1 && state == 0)
        {
            GetFrm<UIFrmGirlTips>().Show(1, string.Format(ConstString.Constring.strGetDiBao, val.ToString()), 1);
        }
        else if (oper == 1 && state == 2)
        {
            GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strGetDiBaoOver, 1);
        }
    }

    /// <summary>
    /// 购买内容反馈
    /// </summary>
    /// <param name="ret"></param>
    /// <param name="itemid"></param>
    /// <param name="num"></param>
    /// <param name="usetype"></param>
    /// <param name="usetarget"></param>
    /// <param name="desc"></param>
    void MessageLogic_event_DecodeMsg_2_74(int ret, int itemid, int num, int usetype, int usetarget, string desc)
    {
        // A successful purchase (ret 1) of item 5 reports task 10, and of item 1 reports task 11.
        // ret 2 shows the server's description for 5 seconds.
        if (ret == 1)
        {
            if (itemid == 5)
            {
                DoTask2Server(10, 1);
            }
            else if (itemid == 1)
            {
                DoTask2Server(11, 1);
            }
        }
        if (ret == 2)
        {
            UIManage.Self.ShowAllSuccesTips(desc, 5);
        }
    }

    /// <summary>
    /// Socket关闭
    /// </summary>
    /// <param name="type"></param>
    void MessageLogic_event_Socket_Close(int type)
    {
        // Only close type 2 prompts. Without a prior 2_2 the OK prompt leads to frm_OnOperRet,
        // which logs in again; after a 2_2 the flag is cleared and a yes/no prompt leads to
        // Is2_2ExitAPP.
        if (type == 2)
        {
            if (!IsRecv2_2)
            {
                UIFrmGirlTips tmpfrm = GetFrm<UIFrmGirlTips>();
                tmpfrm.OnOperRet += frm_OnOperRet;
                tmpfrm.Show(2, ConstString.Constring.strMissRestart, UIFrmGirlTips.CmdType_OK);
            }
            else
            {
                IsRecv2_2 = false;
                UIFrmGirlTips tmpfrm = GetFrm<UIFrmGirlTips>();
                tmpfrm.OnOperRet += Is2_2ExitAPP;
                tmpfrm.Show(2, ConstString.Constring.strLoginTip12, UIFrmGirlTips.CmdType_YesNo);
            }
        }
    }
    /// <summary>
    /// OK returns to account entry: the login form for normal accounts, otherwise the Android
    /// switch-account event. Cancel exits the app.
    /// </summary>
    void Is2_2ExitAPP(int val)
    {
        if (val == UIFrmGirlTips.OperRet_OK)
        {
            if (GameConfig.ThirdAcccount == (int)LoginType.LoginType_Normal)
                GetFrm<UIFrmLogin>().Show();
            else
                sm_Android_Events(UMTypes.SwitchAccount);
        }
        else if (val == UIFrmGirlTips.OperRet_Cancle)
        {
            GameSDK.ExitApp();
        }
    }

    /// <summary>
    /// Re-login takes the local player's saved credentials by uid, clears the session state and
    /// marks the client offline before calling Login_server; the offline state is set first, then
    /// the login starts.
    /// </summary>
    void frm_OnOperRet(int val)
    {
        if (val == UIFrmGirlTips.OperRet_OK)
        {
            AccountInfo tmpInfo = MessageLogic.AccountList.GetAccountInfoByUid(Desk.Players[0].Uid);
            MessageLogic.instance.OnClearGameInfo();
            MessageLogic.m_LoginState = LOGINSTATE.LOGINSTATE_OFFLINE;
            MessageLogic.Login_server(tmpInfo.userid, tmpInfo.pwd);
        }
    }

    void ReStartApp()
    {
    }

    /// <summary>
    /// 语音聊天框
    /// </summary>
    /// <param name="type"></param>
    /// <param name="uid"></param>
    /// <param name="site"></param>
    /// <param name="autoplay"></param>
    /// <param name="nick"></param>
    /// <param name="filename"></param>
    void MessageLogic_event_DecodeMsg_3_11(int type, int uid, int site, byte autoplay, string nick, string filename)
    {
        // Only type 1 is handled, and the clip is downloaded only when autoplay is 1. The
        // coroutine is hosted on MessageLogic's instance, and the sender info rides along as the
        // callback argument.
        if (type == 1)
        {
            ChatSoundInfo info = new ChatSoundInfo();
            info.nick = nick;
            info.site = site;
            info.uid = uid;
            info.autoplay = autoplay;

            if (autoplay == 1)
            {
                MessageLogic.instance.StartCoroutine(GameWWW.VelnetraWWW(filename, null, 5, 10f, 0f,
                                   new GameWWW.VelnetraWWWCallBack(DownLoadSoundFinish), info));
            }

        }
    }

    void DownLoadSoundFinish(int result, float btime, float etime, float delaytime, WWW www, object callbackArg)
    {
        // Playback needs a zero result, no WWW error and a non-empty body. The sender's seat is
        // mapped to a player index to show the voice icon, and the bytes are unzipped before
        // SoundHelper plays them.
        if (result == 0 && www.error == null && www.bytes.Length > 0)
        {
            ChatSoundInfo info = (ChatSoundInfo)callbackArg;
            if (info != null)
            {
                uiUserinfo.Self.ShowYuYin(Desk.GetPlayerIndexBySiteId((byte)info.site));
            }
            
            Debug.Log("url=" + www.url + "www.bytes=" + www.bytes.Length);
            byte[] tmpbytes = Zip.UnZipDate(www.bytes);
            SoundHelper.Self.PlaySound(tmpbytes, false);
        }
    }

    /// <summary>
    /// 掉线重连
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_99()
    {
        // A reconnect passes a null room, so LoadGameReconnect loads or reinitializes the game
        // scene but skips the camera animation.
        LoadGameReconnect(null);
    }

    /// <summary>
    /// 账户充值通知
    /// </summary>
    /// <param name="cointype"></param>
    /// <param name="coinval"></param>
    void MessageLogic_event_InputMoney(int cointype, long coinval)
    {
        Debug.Log("cointype="+cointype.ToString()+" coinval="+coinval.ToString());
        // Only coin type 1 opens the pay-finished form, but every recharge notice reports a
        // successful charge to analytics.
        if (cointype == 1)
        {
            GetFrm<UIFrmpay_finish>().Show(cointype, coinval);
        }
        velnetraTalkingData.Self.ChargeSuccess();
    }

    /// <summary>
    /// KeyCode通知
    /// </summary>
    /// <param name="key"></param>
    void MessageLogic_event_KeyCode(KeyCode key)
    {
        if (key == KeyCode.Escape)
        {
            // If an arr12 pack is pending, Escape first offers it (window mode 2) and routes the
            // answer to tmpfrm_OnOperRet; otherwise it goes straight to the OK branch.
            if (LibaoVal != null && LibaoVal.arr12!=null)
            {
                Curr_libao = LibaoVal.arr12;
                UIFrmLibaoDl tmpfrm = Self.GetFrm<UIFrmLibaoDl>();
                tmpfrm.Show(Self.LibaoVal, 2);
                tmpfrm.OnOperRet += tmpfrm_OnOperRet;
            }
            else tmpfrm_OnOperRet(UIFrmGirlTips.OperRet_OK);
            
        }
    }

    void tmpfrm_OnOperRet(int val)
    {
        // Checked in order: if the system form's ValShowExit is above 0, its own exit runs and
        // nothing else happens. Otherwise the lobby shows the exit form and the game asks a yes/no
        // restart question. The pending arr12 offer is cleared on each OK path.
        if (val == UIFrmGirlTips.OperRet_OK)
        {
            UIFrmSystem tmp = GetFrm<UIFrmSystem>();
            if (tmp.ValShowExit > 0)
            {
                tmp.sm_exit_click();
                if (LibaoVal != null)
                    LibaoVal.arr12 = null;
                return;
            }
            if (currScene == 0)
            {
                GetFrm<UIFrmExit>().Show();
            }
            else
            {
                UIFrmGirlTips tmpfrm = GetFrm<UIFrmGirlTips>();
                tmpfrm.OnOperRet += envet_ExitAPP;
                tmpfrm.Show(UIFrmGirlTips.GIRL_Face3, ConstString.Constring.strRestart, UIFrmGirlTips.CmdType_YesNo);
            }

            if (LibaoVal != null)
                LibaoVal.arr12 = null;
        }
        else if (val == UIFrmGirlTips.OperRet_Cancle)
        {
            // Cancel means the user chose the offered pack, so it is bought and then cleared.
            if (Curr_libao != null)
            {
                Pay_BuyItem(Curr_libao);
                Curr_libao = null;
            }
        }
    }

    void envet_ExitAPP(int val)
    {
        // Only OK exits, and the close event is logged to analytics before ExitApp.
        if (val == UIFrmGirlTips.OperRet_OK)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "CloseApp_ok");
            GameSDK.ExitApp();
        }
    }

    void MessageLogic_event_DecodeMsg_2_11(int ret, int opt, CurrRoomInfo roomInfo, string desc)
    {
    }

    void MessageLogic_event_ConnectResult(bool connected, int type)
    {
        // A failed connection shows the no-network tip and hooks Application.Quit to its hide
        // event, so closing the tip quits.
        if (!connected)
        {
            GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face3, ConstString.Constring.strMissNet, 1);
            GetFrm<UIFrmGirlTips>().eventFrmHide += Application.Quit;
        }
    }
    /// <summary>
    /// 银行操作结果
    /// </summary>
    /// <param name="opt"></param>
    /// <param name="ret"></param>
    /// <param name="coin1"></param>
    /// <param name="coin2"></param>
     void  MessageLogic_event_DecodeMsg_2_31(int opt, int ret, long coin1,long coin2)
    {
        // ret 0 means success. opt 1 advances the bank form to its next step, while other opts
        // hide the number and password inputs if they are visible. opt 3 and 4 log deposit and
        // withdraw analytics, and opt 2 marks the bank password as set.
        if (ret == 0)
        {
            switch (opt)
            {
                case 1:
                     GetFrm<UIFrmBank>().ShowNextStep();
                     break;
                default:
                     if (GetFrmState<UIFrmInputNum>() == 1) GetFrm<UIFrmInputNum>().Hide();
                     if (GetFrmState<UIFrmInputPwd>() == 1) GetFrm<UIFrmInputPwd>().Hide();
                     break;
            }

            if (opt == 3)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Yinhang, Desk.Players[0], null, "Yinhang _Cunqian ok");
            }
            else if (opt == 4)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Yinhang, Desk.Players[0], null, "Yinhang _Quqian ok");
            }

            if (opt == 2)
            {
                Desk.Players[0].IsBankPwd = true;
            }
            // The server's balances overwrite the local ones, and the bank form is shown again to
            // display them. For example, opt 3 with coin1 900 and coin2 100 sets m_Coin0 = 900 and
            // m_Coin2 = 100.
            Desk.Players[0].m_Coin0 = coin1;
            Desk.Players[0].m_Coin2 = coin2;

            GetFrm<UIFrmBank>().Show();
        }
        else
        {
            // On failure, ret 1 still marks the password as set, and the password field is always
            // cleared before the matching tip is shown.
            if (ret == 1)
            {
                Desk.Players[0].IsBankPwd = true;
            }
            GetFrm<UIFrmBank>().SetPwdClear();

            switch (ret)
            {
                case 1:
                    GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strSafeBoxTip17,
                                                 UIFrmGirlTips.CmdType_OK);
                    break;
                case 2:
                    GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strSafeBoxTip5,
                                                 UIFrmGirlTips.CmdType_OK);
                    break;
                case 3:
                    GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strSafeBoxTip7,
                                                 UIFrmGirlTips.CmdType_OK);
                    break;
                case 4:
                    GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strSafeBoxTip6,
                                                 UIFrmGirlTips.CmdType_OK);
                    break;
                case 5:
                    GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strSafeBoxTip15,
                                                 UIFrmGirlTips.CmdType_OK);
                    break;
                // Unknown failure codes reuse the ret-1 tip and also log a password-failure event.
                default:
                    GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strSafeBoxTip17,
                                                 UIFrmGirlTips.CmdType_OK);
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Yinhang, Desk.Players[0], null, "Yinhang _PwdFail");
                    break;
            }

            if (opt == 3)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Yinhang, Desk.Players[0], null, "Yinhang _Cunqian fail");
            }
            else if (opt == 4)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Yinhang, Desk.Players[0], null, "Yinhang _Quqian fail");
            }
        }
    }
  

    void MessageLogic_event_Login(int ret, Player p, string desc)
    {
        // Results 1 and 2 need no UI here. 3 either shows the kicked tip or asks whether to log in
        // again. 5 and 6 show a tip and open login when it hides. 7 and 100 show the server text
        // and quit when it hides. Any other code is ignored.
        switch (ret)
        {
            case 1://登录成功
            case 2://登录成功，使用的是手机号
                break;
            case 3:
                // IsKick is set by login_SameGame, so a second result 3 after the user agreed to
                // re-login shows the persistent kicked tip instead of asking again.
                if (MessageLogic.IsKick)
                {
                    GetFrm<UIFrmTips>().Show(ConstString.Constring.strKickLogin, -1, true);
                }
                else
                {
                    GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strLoginTip13, UIFrmGirlTips.CmdType_YesNo);
                    GetFrm<UIFrmGirlTips>().OnOperRet += login_SameGame;
                }
                break;
            case 5:
            case 6:
                GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face2, ConstString.Constring.strLoginTip8, UIFrmGirlTips.CmdType_OK);
                GetFrm<UIFrmGirlTips>().eventFrmHide += e_showLogin;
                break;
            case 7:
            case 100:
                GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face3, desc, UIFrmGirlTips.CmdType_OK);
                GetFrm<UIFrmGirlTips>().eventFrmHide += Application.Quit;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 同一游戏登录
    /// </summary>
    /// <param name="oper"></param>
    void login_SameGame(int oper)
    {
        // OK sets IsKick and resends the login after 0.1 seconds. Otherwise IsKick is cleared and
        // the app quits, unless the test flag shows the login path instead.
        if (oper == UIFrmGirlTips.OperRet_OK)
        {
            MessageLogic.IsKick = true;
            MessageLogic.Start_SendReLogin(0.1f);
        }
        else
        {
            MessageLogic.IsKick = false;
            if (!GameConfig.Test_ShowLogin)
                Application.Quit();
            else
                ShowLogin();
        }
    }

    /// <summary>
    /// The same account-type choice as ShowLogin, used as a hide-event handler because it takes no
    /// arguments.
    /// </summary>
    void e_showLogin()
    {
        if (GameConfig.ThirdAcccount == (int)LoginType.LoginType_Normal)
        {
            GetFrm<UIFrmLogin>().Show();
        }
        else
        {
            sm_Android_Events(UMTypes.SwitchAccount);
        }
    }

    void MessageLogic_event_LoginGame(int ret, Player p)
    {
        // The progress tip is hidden for every result, but only ret 1 acts.
        GetFrm<UIFrmTips>().Hide();
        if (ret == 1)
        {
            // In the lobby a successful game login starts music, requests the pay configuration,
            // updates the background, fetches version info and then loads lobby data. Inside the
            // game it leaves back to the lobby, unless the player is reconnecting.
            if (currScene == 0)
            {
                SoundHelper.Self.Init(GameConfig.GameSetConfig);
                SoundHelper.Self.PlayBackSound();
                SoundHelper.Self.SetBackSound(0.8f, 1f);

                LoadPayInfo();

                GetFrm<UIFrmBG>().Show(false);

                GameVerInterface.GetGameVerInfo();

                OnLoginPrizeHide();
            }
            else
            {
                if (!Desk.Players[0].IsReConnect)
                    LeaveGame();
            }
        }
    }

    void OnLoginPrizeHide()
    {
        // The background form is only updated when no game scene is loaded.
        if (GameRun.Self == null)
        {
            GetFrm<UIFrmBG>().Show(false);
        }
        // Starts the lobby's server requests in order (friends, LBS, daily tasks, ad names, prize
        // type 3), then shows the room lists.
        OperWWW.Self.friendOper(1, string.Empty, string.Empty, true);
        LBSOper.Self.lbsLeidaOper(6,0,string.Empty);
        DayTaskWWW.Self.Init();
        OperWWW.Self.GetAd_picName();
        AskPrize(3, 0);
        ShowRoom();
    }

    void MessageLogic_event_BeginLogin()
    {
        GetFrm<UIFrmTips>().Show(ConstString.Constring.strLogining, -1, true);
    }

    void MessageLogic_event_FinishCheckconfig(int type, object arg)
    {
        if (GameConfig.Test_ShowLogin)
        {
            GetFrm<UIFrmTips>().Hide();
        }
    }

    void MessageLogic_event_beginCheckconfig(int type, object arg)
    {
        GetFrm<UIFrmTips>().Show(ConstString.Constring.strCheckVer, -1, true);
    }

    #region 显示哪个界面
    /// <summary>
    /// 退出游戏并返回大厅
    /// </summary>
    public void LeaveGame()
    {
        // Game forms are hidden and GameRun.Self is hidden directly, so this needs the game scene
        // to be loaded; the lobby is then restored and currScene returns to 0.
        GetFrm<UIFrmBG>().Show();
        GetFrm<UIFrmTips>().Hide();
        GetFrm<uiGameMain>().Hide();
        GetFrm<UIFrmDayTask>().Hide();
        GameRun.Self.Hide();

        sm_Android_Events(UMTypes.LeaveGame);
        ShowRoom();
        currScene = 0;

        SoundHelper.Self.SetBackSound(0.8f, 1f);
        // With login state 3, scores are settled first; a player whose State is non-zero and who
        // is in a room sends 3_1, and any valid room index (above -1) also sends the 2_11 leave
        // request.
        if (MessageLogic.m_LoginState == 3)
        {
            MessageLogic.OnSuanFenOver();
            if (Desk.Players[0].State != 0 && Room.currRoomInfo.roomIndex > -1)
            {
                MessageLogic.SendMsg_3_1(2, 0, 0);
            }
            if (Room.currRoomInfo.roomIndex > -1)
            {
                MessageLogic.SendMsg_2_11(2, Room.currRoomInfo.roomIndex, 0, 0, 0, 0);
            }
        }

    }

    /// <summary>
    /// 向安卓传递事件
    /// </summary>
    /// <param name="ev"></param>
    public void sm_Android_Events(int ev)
    {
        // Editors are skipped. If the Java class cannot be resolved, the call returns, and any
        // exception from the native call is swallowed.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
            {
                if (jc.GetRawClass() == IntPtr.Zero) return;
                try
                {
                    jc.CallStatic("Events_Game", ev);
                }
                catch (System.Exception)
                {

                }

            }
        }
    }

    public void ShowTiger()
    {
        GetFrm<UIFrmTiger>().Show();
    }
    public void ShowShop()
    {
        GetFrm<UIFrmShop>().Show();
    }
    public void ShowRoomInfo(int idx)
    {
        GetFrm<UIFrmRoomInfo>().Show(idx);
    }
    public void ShowPlayerInfo(Player info)
    {
        // The speaker and system forms are hidden before the player-info form opens.
        GetFrm<UIFrmLaba>().Hide();
        GetFrm<UIFrmSystem>().Hide();
        GetFrm<UIFrmPlayerinfo>().Show(info);
    }
    public void ShowLbsMap()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "LBS show");
        // The map needs the player's LBS data; without it a connection tip is shown for 3 seconds
        // and nothing opens.
        if (LeiDaStore.MyLeidaInfo == null)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strMissConnaction, 3);
            return;
        }
        GetFrm<UIFrmLaba>().Hide();
        GetFrm<UIFrmSystem>().Hide();
        GetFrm<UIFrmRoom>().Hide();
        GetFrm<UiFrmNewLBS>().Show();
    }
    public void ShowChongzhi()
    {
        GetFrm<UiFrmPay>().Show();
    }
    public void ShowAllSuccesTips(string val, int stoptime)
    {
        GetFrm<AllSuccesTips>().Show(val, stoptime);
    }
 
    public void ShowLogin()
    {

        if (GameConfig.ThirdAcccount == (int)LoginType.LoginType_Normal)
        {
            GetFrm<UIFrmLogin>().Show();
        }
        else//游戏内手机号
        {
            sm_Android_Events(UMTypes.SwitchAccount);
        }
    }
    public void ShowUploadImg()
    {
        GetFrm<UIFrmUploadImg>().Show();
    }
    public void ShowRoom()
    {
        // Shows the lobby forms and hides the LBS map only if it is visible, so it is never
        // created just to be hidden.
        GetFrm<UIFrmSystem>().Show();
        GetFrm<UIFrmLaba>().Show();
        GetFrm<UIFrmRoom>().Show();
        if (GetFrmState<UiFrmNewLBS>() == 1)
        {
            GetFrm<UiFrmNewLBS>().Hide();
        }
    }
    public void ShowLoginAds()
    {
        // Ads are fetched asynchronously; askAdsInfo shows them only if the download succeeds.
        StartCoroutine(askAdsInfo());
    }
    public void ShowEditHead()
    {
        GetFrm<UIFrmEditHead>().Show();
    }
    public void ShowEditNick()
    {
        GetFrm<UIFrmEditNick>().Show();
    }
    /// <summary>
    /// 修改密码令框
    /// </summary>
    public void ShowEditPWD()
    {
        // Password editing, like account editing below, is only offered for normal login accounts.
        if (GameConfig.ThirdAcccount == (int)LoginType.LoginType_Normal)
        {
            GetFrm<UIFrmEditPWD>().Show();
        }
    }
    public void ShowEditSignTxt()
    {
        GetFrm<UIFrmEditSignTxt>().Show();
    }
    //更改账户
    public void ShowEditUser()
    {
        if (GameConfig.ThirdAcccount == (int)LoginType.LoginType_Normal)
        {
            GetFrm<UIFrmEditUser>().Show();
        }
    }
    public void ShowBank()
    {
        GetFrm<UIFrmBank>().Show();
    }
    public void ShowVIP()
    {
        GetFrm<UIFrmVipPrize>().Show();
    }
    public void ShowGameSet()
    {
        GetFrm<UIFrmSeting>().Show();
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Set show");
    }
    public void ShowTask()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Chengjiu show");
        GetFrm<UIFrmTask>().Show();
    }
    public void ShowSendLaba()
    {
        GetFrm<UIfrmSendLaba>().Show();
    }
    public void ShowPaiHang()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "PHB show");
        GetFrm<UIFrmPaiHang>().Show();
    }
    public void ShowSysMsg()
    {
        GetFrm<UIFrmSysMsg>().Show();
    }
    public void ShowYaoQing()
    {
        GetFrm<UIFrmYaoQing>().Show();
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Yaoqing show");
    }
    //进入游戏
    public void LoadGame(RoomType room, byte dijingBeiLv, int pwd)
    {
        StartCoroutine(loadGame(room, dijingBeiLv, pwd));
    }
    public void EnterRoom(RoomType room, byte dijingBeiLv, int pwd)
    {
        // Without a loaded game scene, the load runs as a coroutine, which also joins the room.
        // With one loaded and a non-null room, the lobby forms are swapped out at once, currScene
        // becomes 1 and message 2_11 is sent with opt 1; with a null room nothing happens.
        if (GameRun.Self == null)
        {
            LoadGame(room, dijingBeiLv, pwd);
            SoundHelper.Self.SetBackSound(0.3f, 1f);
        }
        else
        {
            if (room != null)
            {
                GetFrm<UIFrmSystem>().Hide();
                GetFrm<UIFrmRoom>().Hide();
                GetFrm<UIFrmBG>().Hide();
                GetFrm<UIFrmLaba>().Hide();
                GetFrm<uiGameMain>().Show();
                GameRun.Self.Show();
                // The already loaded game is reinitialized before the join request is sent.
                GameRun.Self.G_Init(true);
                sm_Android_Events(UMTypes.EnterRoom);
                SoundHelper.Self.SetBackSound(0.3f, 1f);

                currScene = 1;

                MessageLogic.SendMsg_2_11(1, room.RoomIndex, room.RoomId, 0, 0, 0, dijingBeiLv, pwd);

                #region 金花减让局数
                if (dijingBeiLv <= 0 && pwd <= 0)
                {
                    uiGameBegin.Self.ShowReady();
                }
                else
                {
                    uiGameBegin.Self.ShowReady();
                } 
                #endregion

                GameRun.Self.G_CameraAni();
            }
        }
    }
    IEnumerator loadGame(RoomType room, byte dijingBeiLv, int pwd)
    {
        //避免重复进入游戏
        if (GameRun.Self == null)
        {
            // The GameRun.Self check stops a second load if the scene already exists; the tip
            // stays up during the asynchronous load of the "Game" scene.
            GetFrm<UIFrmTips>().Show(ConstString.Constring.strLoadGame, -1, true);
            AsyncOperation async = Application.LoadLevelAsync("Game");
            yield return async;
            // After the load completes, the code waits another 0.5 seconds before swapping the
            // lobby forms for the game form.
            yield return new WaitForSeconds(0.5f);
            GetFrm<UIFrmSystem>().Hide();
            GetFrm<UIFrmRoom>().Hide();
            GetFrm<UIFrmBG>().Hide();
            GetFrm<UIFrmLaba>().Hide();
            GetFrm<uiGameMain>().Show();
            //进入房间以后
            sm_Android_Events(UMTypes.EnterRoom);
            currScene = 1;
        }
        if (room != null)
        {
            // The join request and ready prompt run whether the scene was just loaded or already
            // existed; the camera animation needs GameRun.Self to exist at this point.
            MessageLogic.SendMsg_2_11(1, room.RoomIndex, room.RoomId, 0, 0, 0, dijingBeiLv, pwd);
            #region 金花减让局数
            if (dijingBeiLv <= 0 && pwd <= 0)
            {
                uiGameBegin.Self.ShowReady();
            }
            else
            {
                uiGameBegin.Self.ShowReady();
            } 
            #endregion

            GameRun.Self.G_CameraAni();
        }      

    }
    void LoadGameReconnect(RoomType room)
    {
        // The reconnect path loads "Game" additively and swaps the forms right away, without
        // waiting as loadGame does; an existing game is only reinitialized.
        if (GameRun.Self == null)
        {
            GetFrm<UIFrmTips>().Show(ConstString.Constring.strLoadGame, -1, true);
            Application.LoadLevelAdditive("Game");
            GetFrm<UIFrmSystem>().Hide();
            GetFrm<UIFrmRoom>().Hide();
            GetFrm<UIFrmBG>().Hide();
            GetFrm<UIFrmLaba>().Hide();
            GetFrm<uiGameMain>().Show();
            //进入房间以后
            sm_Android_Events(UMTypes.EnterRoom);
            currScene = 1;
        }
        else
        {

            GameRun.Self.G_Init(true);
        }
        if (room != null)
        {
            GameRun.Self.G_CameraAni();
        }

    }
    #endregion

    #region 任务相关
    /// <summary>
    /// 根据任务ID 做任务
    /// </summary>
    /// <param name="taskid"></param>
    public void DoTask(int taskid)
    {
        // Maps a task id to the UI that completes it. Some cases also report the task's state to
        // the server immediately; 5 and unknown ids do nothing.
        switch (taskid)
        {
            case 1://修改昵称
                ShowEditNick();
                break;
            case 2://修改头像
                ShowEditHead();
                break;
            case 3://修改账户
                ShowEditUser();
                break;
            case 4://玩百人聚宝盆
                GetFrm<UIFrmTask>().Hide();
                GetFrm<UiFrmNewLBS>().Show();
                DoTask2Server(taskid, TaskStateType.HavePrize);
                break;
            case 5://断线
                break;
            case 6://充值
                UIManage.Self.ShowChongzhi();
                // Task 6 reports state 1, while tasks 4, 7, 8, 12 and 13 report HavePrize.
                DoTask2Server(taskid, 1);
                break;
            case 7://赛车
                ShowShop();
                DoTask2Server(taskid, TaskStateType.HavePrize);
                break;
            case 8://代开房间
                DoTask2Server(taskid, TaskStateType.HavePrize);
                UIManage.Self.GetFrm<UIFrmPlayRoom>().Show();
                break;
            case 9://代理开通
                UIManage.Self.ShowChongzhi();
                break;
            case 10:
                UIManage.Self.GetFrm<UIFrmGirlTips>().Show(UIFrmGirlTips.GIRL_Face1, ConstString.Constring.strTaskSay, UIFrmGirlTips.CmdType_OK);
                break;
            case 11:
                GetFrm<UIfrmSendLaba>().Show();
                break;
            case 12:
                DoTask2Server(taskid, TaskStateType.HavePrize);
                UIManage.Self.ShowRoomInfo(1);
                break;
            case 13:
                DoTask2Server(taskid, TaskStateType.HavePrize);
                UIManage.Self.ShowUIFrmCharteredRoom();
                break;
            case 14:
                ShowVIP();
                break;
            default:
                break;
        }
    }

    void UIManage_eventFrmHide()
    {
        // Reopens the task list, which lets it serve as a hide-event handler.
        ShowTask();
    }

    void UIManage_eventshopShow()
    {
        // Reports the shop task (7) as HavePrize.
        DoTask2Server(7, TaskStateType.HavePrize);
    }

    public void DoTask2Server(int taskid, int taskstate)
    {
        Player tmpplayer = Desk.Players[0];
        int oldstate = Desk.Players[0].Task.GetTaskState(taskid);
        // States only move forward: a request is sent only when the new state is greater than the
        // stored one. For example, with a stored state of 1, a request for 1 sends nothing while a
        // request for 2 is sent.
        if (taskstate > oldstate)
        {
            GameWWW.SetTaskInfo(tmpplayer.Uid, tmpplayer.pwdMd5, tmpplayer.sp, taskid, taskstate,
                                    null, DoTaskCallback);
        }
    }

    void DoTaskCallback(int result, string resultdesc, int taskid, int taskstate)
    {
        // Failures show the server's text. State 2 shows the task's coin reward and refreshes the
        // task row if the list is visible; HavePrize only refreshes the row.
        if (result != NetResultType.NetResult_Success)
        {
            GetFrm<UIFrmGirlTips>().Show(0, resultdesc, UIFrmGirlTips.CmdType_OK);
        }
        else
        {
            if (taskstate == 2)
            {
                Task task = GameConfig.TaskConfig.GetTaskByID(taskid);
                if (task != null)
                {
                    GetFrm<UIFrmGetCoin>().Show(task.CoinVal);
                    UIFrmTask tmpfrm = GetFrm<UIFrmTask>();
                    if (tmpfrm.Visible)
                        tmpfrm.SetTaskItemState(task);
                }
                velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Chengjiu GetPrz");
            }

            else if (taskstate == TaskStateType.HavePrize)
            {
                Task task = GameConfig.TaskConfig.GetTaskByID(taskid);
                if (task != null)
                {
                    UIFrmTask tmpfrm = GetFrm<UIFrmTask>();
                    if (tmpfrm.Visible)
                        tmpfrm.SetTaskItemState(task);
                }
            }
        }
    }
    #endregion

    #region 输入框
    public void ShowInputNum(string title, string val, string des, CheckVal checkIn, CheckRet checkret, InputNumClose callback)
    {
        // Thin wrappers: the caller's validator and callbacks are passed unchanged to the input
        // forms.
        GetFrm<UIFrmInputNum>().Show(title, val, des, checkIn, checkret, callback);
    }
    public void ShowInputPwd(string title, string val, string des, CheckVal checkIn, CheckRet checkret, InputNumClose callback)
    {
        GetFrm<UIFrmInputPwd>().Show(title, val, des, checkIn, checkret, callback);
    }
    #endregion


    #region RegistCS
    //修改账户
    public void ChangeUserInfo(int edittype, string editval)
    {
        // A progress tip stays up while the edit runs as a coroutine; cu_callBack finishes the
        // flow.
        GetFrm<UIFrmTips>().Show(ConstString.Constring.strEditUser);
        Player tmpp = Desk.Players[0];
        StartCoroutine(Regest.EditUinfo(edittype, tmpp.Uid, tmpp.sp, tmpp.pwdMd5, editval, cu_callBack));
    }

    void cu_callBack(int result, int uid, int edittype, string editval, string resultdesc)
    {
        if (result != NetResultType.NetResult_Success)
        {
            GetFrm<UIFrmGirlTips>().Show(0, resultdesc, UIFrmGirlTips.CmdType_OK);
        }
        else
        {
            // A successful account edit (type 1) reports task 3, and a nickname edit (type 2)
            // reports task 1. Visible player-info and task forms are then reshown to pick up the
            // new values.
            switch (edittype)
            {
                case 1://更改账户
                    DoTask2Server(3, 1);
                    break;
                case 2://昵称修改
                    Self.DoTask2Server(1, 1);
                    break;
            }
            GetFrm<UIFrmTips>().Hide();
            if (GetFrmState<UIFrmPlayerinfo>() == 1)
                GetFrm<UIFrmPlayerinfo>().Show(Desk.Players[0]);
            if(GetFrmState<UIFrmTask>() == 1)
                GetFrm<UIFrmTask>().Show();
        }
    }
    #endregion

    #region 领取奖励
    public void AskPrize(int type, object tag)
    {
        Player tmpPlayer = Desk.Players[0];
        // Each prize type sends its own qualifying value: the VIP level from config for the
        // player's level, the KingHuKG value, or the login-day count. The login-day request shows
        // no progress tip, and other types send nothing.
        switch (type)
        {
            case PrizeType.VipPrizeType:
                GetFrm<UIFrmTips>().Show(ConstString.Constring.strAskPrize, -1, true);
                Vip vip = GameConfig.VipConfig.GetVip(tmpPlayer.VipLevel);
                GameWWW.GetPrize(tmpPlayer.Uid, tmpPlayer.pwdMd5, tmpPlayer.sp, type, vip.VipLevel, tag, ap_callBack);
                break;
            case PrizeType.TigerPrizeType:
                GetFrm<UIFrmTips>().Show(ConstString.Constring.strAskPrize, -1, true);
                GameWWW.GetPrize(tmpPlayer.Uid, tmpPlayer.pwdMd5, tmpPlayer.sp, type, tmpPlayer.KingHuKG, tag, ap_callBack);
                break;
            case PrizeType.LoginDayType:
                GameWWW.GetPrize(tmpPlayer.Uid, tmpPlayer.pwdMd5, tmpPlayer.sp, type, tmpPlayer.LoginDay, tag, ap_callBack);
                break;
            default:
                break;
        }
    }

    void ap_callBack(int result, string resultdesc, int prizetype, int daynum)
    {
        GetFrm<UIFrmTips>().Hide();
        if (result != NetResultType.NetResult_Success)
        {
            // Failures of the login-day prize are not shown; other prize failures show the
            // server's text.
            if (prizetype != PrizeType.LoginDayType)
                GetFrm<UIFrmGirlTips>().Show(0, resultdesc, UIFrmGirlTips.CmdType_OK);
        }
        else
        {
            Player tmpPlayer = Desk.Players[0];
            switch (prizetype)
            {
                // VIP success reopens the VIP form with its result. Tiger success reopens the
                // tiger form and shows the coin amount configured for the player's KingHuKG.
                case PrizeType.VipPrizeType:
                    GetFrm<UIFrmVipPrize>().Show();
                    GetFrm<UIFrmVipPrize>().ShowResult();
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Vip, Desk.Players[0], null, "Vip VipPrz");
                    break;
                case PrizeType.TigerPrizeType:
                    GetFrm<UIFrmTiger>().Show();
                    GetFrm<UIFrmGetCoin>().Show(GameConfig.VipConfig.GetHingHuCoin(tmpPlayer.KingHuKG));
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Vip, Desk.Players[0], null, "Vip TigerPrz");
                    break;
                case PrizeType.LoginDayType://登录奖励
                    break;
                default:
                    break;
            }
        }
    }


    public void ShowLoginPrize(int Prizeidx, string prizename, List<LoginPrizeItem> val)
    {
        // The form is shown before SetPrize fills in the index, name and items.
        GetFrm<UIFrmLoginPrize>().Show();
        GetFrm<UIFrmLoginPrize>().SetPrize(Prizeidx, prizename, val);
    }
    #endregion
    public void ShowUIFrmCharteredRoom()
    {
        // The speaker form's inner window is hidden before the chartered-room form opens.
        this.GetFrm<UIFrmLaba>().mylabawindow.Hide();
        this.GetFrm<UIFrmCharteredRoom>().Show();
    }

    public void ShowFrmFindDesk()
    {
        // Asks for a room password with no input validator; UIFrmFindDesk supplies the result
        // check and the finish handler.
        UIManage.Self.ShowInputNum(ConstString.Constring.strShuRuBaoFang,string.Empty,string.Empty,null,UIFrmFindDesk.CheckDeskPwdRet,UIFrmFindDesk.InputNumFinish);
    }
    #region 背包
    /// <summary>
    /// 背包显示
    /// </summary>
    public void ShowMyBag()
    {
        GetFrm<UIFrmBagItem>().Show();
    }
    #endregion


    #region ANDROID回调
    public void androidCallBack(string path)
    {
        try
        {
            // Receives a file path; the image bytes are read and decoded into a texture, where
            // LoadImage replaces the 200x200 placeholder size with the image's own size, and then
            // uploaded with a progress tip.
            byte[] headimg = FileSDK.GetFileData(path);
            if (headimg != null)
            {
                Texture2D tex = new Texture2D(200, 200);
                tex.LoadImage(headimg);
                tex.Apply();

                Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strImgUploading);
                GameWWW.UpLoadHead(Desk.Players[0].Uid, Desk.Players[0].pwdMd5, tex, UploadHeadCallback);
            }
            // The change-head event is logged even when no file data was read; any exception hides
            // the tip and logs an error.
            velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeHead_fold");
        }
        catch (System.Exception e)
        {
            Self.GetFrm<UIFrmTips>().Hide();
            Debug.LogError("androidCallBack: " + e.ToString());
        }
    }
    void UploadHeadCallback(int result, string resultdesc, string filename)
    {
        Self.GetFrm<UIFrmTips>().Hide();
        // A successful upload reports task 2 and refreshes the player-info form if it is visible;
        // a failure shows the server's text for 3 seconds.
        if (result == NetResultType.NetResult_Success)
        {
            Self.DoTask2Server(2, 1);
            UIFrmPlayerinfo tmpfrm = Self.GetFrm<UIFrmPlayerinfo>();
            if (tmpfrm.Visible)
                tmpfrm.Show(Desk.Players[0]);
        }
        else Self.ShowAllSuccesTips(resultdesc, 3);
    }
    /// <summary>
    /// 更改账户
    /// </summary>
    /// <param name="accountInfo"></param>
    public void ChangeAccountByAndorid(string accountInfo)
    {
        // The JSON string supplies name, password, nick and a numeric sp string; int.Parse throws
        // if sp is not a number.
        JsonAccount_Android tmpinfo = JsonMapper.ToObject<JsonAccount_Android>(accountInfo);

        // The order matches the re-login path: clear the session, mark the client offline, then
        // log in with the sp value.
        MessageLogic.instance.OnClearGameInfo();
        MessageLogic.m_LoginState = LOGINSTATE.LOGINSTATE_OFFLINE;
        MessageLogic.Login_server_sp(tmpinfo.name, tmpinfo.pwd, tmpinfo.nick, int.Parse(tmpinfo.sp));
    }
    /// <summary>
    /// 打开网页
    /// </summary>
    /// <param name="url"></param>
    public void OpenUrl(string url)
    {
        // On Android the current balances are sent to the native side before it opens the page;
        // other platforms use Application.OpenURL.
        if (Application.platform == RuntimePlatform.Android)
        {
            SendUserMoney();
            using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
            {
                if (jc.GetRawClass() == IntPtr.Zero) return;
                try
                {
                    jc.CallStatic("ShowGameAct", url);
                }
                catch (System.Exception)
                {

                }

            }
        }
        else Application.OpenURL(url);
    }
    #endregion

    #region 数据
    /// <summary>
    /// 3.获取广告信息
    /// </summary>
    IEnumerator askAdsInfo()
    {
        // Builds the ad query URL. The separator is & when the configured URL already contains ?
        // after its first character, otherwise ?. arr4 is an MD5-based signature over uid, game
        // id, sp and server time joined as strings, and arr6 is the platform enum as a byte.
        int timespan = MessageLogic.Time_Server;
        string andCode = "?";
        if (GameConfig.Active_adsUrl.IndexOf("?") > 0) andCode = "&";
        string _andStr = MessageDate.JalrevexPwdMd5(Desk.Players[0].Uid.ToString() +GameConfig.GameId.ToString()+
                                             GameConfig.GameCurrSP.ToString()+timespan.ToString());
        string webUrl = GameConfig.Active_adsUrl + andCode + "arr0=" + Desk.Players[0].Uid + "&arr1=" + GameConfig.GameId +
            "&arr2=" + GameConfig.GameCurrSP + "&arr3=" + timespan + "&arr4=" + _andStr +"&arr5=0"+
            "&arr6=" +(byte)(int)Application.platform;
        WWW www = new WWW(webUrl);
        yield return www;
        // Only a successful, non-empty response is parsed. Any parse or field error is swallowed,
        // so no ad is shown.
        if (www.error == null && !www.text.Equals(string.Empty))
        {
            try
            {
                JsonAdsInfo js = JsonMapper.ToObject<JsonAdsInfo>(www.text);
                if (js != null)
                    gameAdInfo = js;
                // Status "0" downloads the image. The local file name is the text after the last
                // slash, so "ads/pic/b.png" becomes "b.png"; the click URL travels as the callback
                // argument.
                if (js.status.Equals("0"))
                {
                    int index = js.data.img.LastIndexOf('/') + 1;
                    string filename = js.data.img.Substring(index, js.data.img.Length - index);
                    GameWWW.GetTexture(GameConfig.ImgDataPath + filename, js.data.img, js.data.url, ads_downloadOK);
                }
            }
            catch (System.Exception)
            {

            }
        }
    }

    void ads_downloadOK(int ret, Texture2D Tex, object arg)
    {
        // On success the texture and click URL are always set, but the ad is only shown while in
        // the lobby.
        if (ret == 0)
        {
            GetFrm<UIFrmAds>().SetAds(Tex, arg.ToString());
            if (currScene == 0)
            {
                GetFrm<UIFrmAds>().Show();
            }
        }
    }
    /// <summary>
    /// 广告信息
    /// </summary>
    public class JsonAdsInfo
    {
        /// <summary>
        /// LitJson fills these fields by name from the ad response.
        /// </summary>
        public string info;
        public string status;
        public adsinfo data;
        public class adsinfo
        {
            public string img;
            public string url;
            /// <summary>
            /// These flags stay "0" when the response omits them.
            /// </summary>
            public string action_flag = "0";
            public string duijiang_flag = "0";
        }
    }

    /// <summary>
    /// 账户信息
    /// </summary>
    public class JsonAccount_Android
    {
        /// <summary>
        /// Account data sent from Android to ChangeAccountByAndorid; sp arrives as a string and is
        /// parsed there.
        /// </summary>
        public string name;
        public string pwd;
        public string nick;
        public string sp;
    }

    /// <summary>
    /// 6.向安卓发送进入活动最新成绩
    /// </summary>
    public void SendUserMoney()
    {
        // Sends cash (m_Coin0), safe (m_Coin1) and token (m_Coin5) balances as strings to the
        // native changUserMoney; it is skipped in editors.
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
        {
            long coin0 = Desk.Players[0].m_Coin0;
            long coin1 = Desk.Players[0].m_Coin1;
            long coin5 = Desk.Players[0].m_Coin5;
            using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
            {
                if (jc.GetRawClass() == IntPtr.Zero) return;
                try
                {
                    Debug.LogError(string.Format("SendUserMoney {0}_{1}_{2}",coin0,coin1,coin5));
                    jc.CallStatic("changUserMoney", coin0.ToString(), coin1.ToString(), coin5.ToString());
                }
                catch (System.Exception)
                {

                }

            }
        }
    }
    #endregion

    #region 充值

    /// <summary>
    /// Order parameters held while the pay configuration downloads; they reach the download
    /// callback as its argument.
    /// </summary>
    public class PayInfo
    {
        public int uid;
        public int sp;
        public int gameid;
        public int money;
        public int payflag;
        public int cointype;
    }

    /// <summary>
    /// 请求支付状态
    /// </summary>
    public void LoadPayInfo()
    {
        // Requests the pay configuration from the recharge URL list; success sets LoadPayInfoState
        // to 10, so later purchases skip the download.
        string[] weblists = OperWWW.GetChongzhi_Url();
        Self.StartCoroutine(GameWWW.VelnetraWWW(weblists, null, 5, 10f, 0f,
            NoPaydownPayXmlResult, null));
    }
    void NoPaydownPayXmlResult(int result, float btime, float etime, float delaytime, WWW www,object arg)
    {
        Self.GetFrm<UIFrmTips>().Hide();
        PayInfo tmpInfo = (PayInfo)arg;
        if (result == 0 && www.error == null && www.text != string.Empty)
        {
            // The configuration is marked loaded before the XML is pushed to OperWWW.
            LoadPayInfoState = 10;
            OperWWW.PushXML(www.text);
        }
    }

    /// <summary>
    /// 安卓购买礼包
    /// </summary>
    /// <param name="libao"></param>
    public void Pay_BuyItem( Login_InputInfo libao)
    {
        Player tmpPlayer = Desk.Players[0];
        PayInfo tmpInfo = new PayInfo();
        tmpInfo.uid = tmpPlayer.Uid;
        tmpInfo.sp = GameConfig.GameCurrSP;
        tmpInfo.gameid = GameConfig.GameId;
        // Money, pay flag and coin type come from the pack's m, t and id strings; each must parse
        // as an int.
        tmpInfo.money = int.Parse(libao.m);
        tmpInfo.payflag = int.Parse(libao.t);
        tmpInfo.cointype = int.Parse(libao.id);

        
		Debug.LogError(string.Format("uid_{0},sp_{1},gid_{2},m_{3},flg_{4},t_{5}", tmpInfo.uid, tmpInfo.sp, tmpInfo.gameid,
                                                tmpInfo.money, tmpInfo.payflag, tmpInfo.cointype));
        // Without loaded configuration, a wait tip is shown and the order is completed in
        // PaydownPayXmlResult; otherwise payment starts at once.
        if (LoadPayInfoState != 10)
        {
            string[] weblists = OperWWW.GetChongzhi_Url();
            Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait);
            Self.StartCoroutine(GameWWW.VelnetraWWW(weblists, null, 5, 10f, 0f,
            PaydownPayXmlResult, tmpInfo));
        }
        else Android_PayItem(tmpInfo.uid, tmpInfo.sp, tmpInfo.gameid, tmpInfo.money, tmpInfo.payflag, tmpInfo.cointype);
    }
    void PaydownPayXmlResult(int result, float btime, float etime, float delaytime, WWW www,object arg)
    {
        Self.GetFrm<UIFrmTips>().Hide();
        PayInfo info = (PayInfo)arg;
        // On success the configuration is stored and the order goes out with its own pay flag. On
        // failure the order is still sent, with the pay flag replaced by 4.
        if (result == 0 && www.error == null && www.text != string.Empty)
        {
            LoadPayInfoState = 10;
            OperWWW.PushXML(www.text);
            Android_PayItem(info.uid,info.sp,info.gameid,info.money,info.payflag,info.cointype);
        }
        else
        {
            Android_PayItem(info.uid, info.sp, info.gameid, info.money, 4, info.cointype);
        }
    }
    void Android_PayItem(int uid, int sp, int gameid, int money, int payflag, int cointype)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
        {
            // A zero raw class pointer means the Java class was not found, so the call returns;
            // exceptions from the native call are swallowed.
            if (jc.GetRawClass().ToInt32() == 0) return;
            try
            {
                // Besides the order values, the game object's name and the method name payResult
                // are passed to the native Pay_Input.
                jc.CallStatic("Pay_Input", self.gameObject.name, "payResult", uid, sp, gameid, money, payflag, cointype);
            }
            catch (System.Exception)
            {
                
            }
        }
    }
    public void payResult()
    {
        // Handles the payResult name passed to Pay_Input by showing a wait tip for 3 seconds.
        GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, 3f);
    }
    #endregion
}
