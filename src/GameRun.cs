/*
 * Drives the client side of a three-seat mahjong table from one GameObject. Start caches the
 * sibling tile components (desk wall, hand, discards, melds, flower tiles) and subscribes to
 * hand-tile events and to MessageLogic events. The public G_ methods take server notices, update
 * the round state in currDeskData and the rules helper mjHelper, then run coroutines that animate
 * tiles and show the local player's options and countdowns. Seat index 0 stands for the local
 * player, and seats 0–2 index the per-seat arrays Liangdao, playerSeePai, Allseenum and popList.
 * Local clicks go through playerHandsPai_eventsHandsPai, which sends discard and Liangdao messages
 * through GameMsg and reuses the discard animation that remote discards also use. G_Init clears
 * per-round state before a new round, while G_ReConnect rebuilds the table from the server's
 * operation log.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other code and this class itself read the shared state through the static Self, so whichever
/// instance runs Start first is the one every Self access sees.
/// </summary>
public class GameRun : MonoBehaviour
{

    /// <summary>
    /// Sibling components fetched with GetComponent in Start; every handler below assumes they
    /// exist on this same GameObject.
    /// </summary>
    DeskPai playerDeskPai;
    HandsPai playerHandsPai;
    /// <summary>
    /// Read only in the room reply handler: value 2 shows a tips dialog and leaves once it closes,
    /// any other value leaves immediately.
    /// </summary>
    public int EnterRoomRet; //进入房间返回值，用于区分房间不存在与房间重连后信息没被删除导致不能重新申请房间的情况；
    //0.无状态；1.房间不存在；2.房间存在；
    DachuPai playerDachupai;
    CpgPai playerCpgPai;
    BuhuaPai playerBuhuaPai;
    [SerializeField]
    CtrSaizi ctrSaizi;
    [SerializeField]
    CtrDeskSeat deskSeat;
    [SerializeField]
    CameraAni ctrCamera;
    /// <summary>
    /// Round state shared with the UI. In this class CurrGameState is set to 2 when a round starts,
    /// 3 during scoring and 0 after scoring; a start skips G_Init only when it is 1.
    /// </summary>
    public DeskData currDeskData = new DeskData();
    [HideInInspector]
    public MJHelper mjHelper = new MJHelper();
    /// <summary>
    /// Read after each mjHelper.CanAnpu call as the set of tile values that stay clickable while
    /// the local player picks Anpu tiles.
    /// </summary>
    public List<byte> canAnpu = new List<byte>();//可暗扑的牌
    public List<byte> LiangcanGang = new List<byte>(); //可暗扑的杠
    public bool isliangpaiing = false;  //是否在梁牌状态下
    /// <summary>
    /// Excluded when Anpu is rebuilt after a reconnect, so the tile just drawn is not counted among
    /// the hidden ones.
    /// </summary>
    public byte ReconcetMopai; //重连时的摸的那张牌
    public bool isAnpuing = false;  //是否在暗扑状态下
    /// <summary>
    /// Gets one entry per selected click, and deselecting removes only the first matching value;
    /// only its count is sent with the declaration. G_Init and DaojishiOver clear it.
    /// </summary>
    public List<byte> Anpu = new List<byte>(); //玩家选择暗扑的牌
    public bool canliangdao = false;  //是不是可以梁牌
    /// <summary>
    /// Indexed by seat. Liangdao[0] turns every local click into a plain discard and enables the
    /// CheckLiangGang calls on draws and discards. Start and G_ReConnect replace the array, G_Init
    /// clears it in place.
    /// </summary>
    public bool[] Liangdao = new bool[3];  //能不能梁牌
    /// <summary>
    /// When there is no Anpu choice, LiangDaoCaozuo greys out every visible hand tile whose value
    /// is missing from this list.
    /// </summary>
    public List<int> Ancandachu = new List<int>(); //暗扑后可以打出去的牌
    private bool LiangDapai;//是否打牌
    /// <summary>
    /// A seat's list is created only in playLiangdaoAni, so the entry stays null until that seat
    /// declares.
    /// </summary>
    public List<byte>[] Allseenum = new List<byte>[3];  //所有可以看到的牌
    /// <summary>
    /// Per-seat tile counts indexed by tile value, 46 slots, built in playLiangdaoAni from the
    /// revealed tiles and null until then; G_Oper lowers them on later gangs before recomputing
    /// winning tiles.
    /// </summary>
    public sbyte[][] playerSeePai = new sbyte[3][];
    public bool isReconcet = false;
    /// <summary>
    /// Assigned by Start only while still null, so a later instance never replaces the first.
    /// </summary>
    private static GameRun self = null;
    public static GameRun Self
    {
        get { return self; }
    }
    /// <summary>
    /// Same flag the click handler checks before it allows any discard.
    /// </summary>
    public bool CanChupai { get { return playerHandsPai.CanChupai; } }
    /// <summary>
    /// Must run before any server message arrives, because the handlers it subscribes use the
    /// components cached here. The ad billboard is then shown immediately when GetTexture returns a
    /// texture, or later through GetimgCallback.
    /// </summary>
    void Start()
    {
        if (self == null) self = this;
        Liangdao = new bool[3];
        playerDeskPai = GetComponent<DeskPai>();
        playerHandsPai = GetComponent<HandsPai>();
        playerDachupai = GetComponent<DachuPai>();
        playerCpgPai = GetComponent<CpgPai>();
        playerBuhuaPai = GetComponent<BuhuaPai>();
        playerHandsPai.eventsHandsPai += playerHandsPai_eventsHandsPai;//事件监听
        MessageLogic.event_DecodeMsg_2_11 += MessageLogic_event_DecodeMsg_2_11;
        MessageLogic.event_Desk += MessageLogic_event_Desk;
        MessageLogic.event_DeskPlayerChangeInfo += MessageLogic_event_DeskPlayerChangeInfo;
        MessageLogic.event_DecodeMsg_2_75 += MessageLogic_event_DecodeMsg_2_75;

        // Ad slot 3 is used, matching the tag 3 passed to GetTexture and checked in
        // GetimgCallback; the literal name "false" skips the ad entirely.
        string pc = OperWWW.Room_AdName[3];//图片的名称
        string url = string.Format(GameConfig.URL_GameAdPic, GameConfig.GameId, pc);
        if (pc != "false")
        {
            Texture2D temp = null;
            // Any exception from the loader is treated like no texture yet, leaving the billboard
            // hidden unless the callback later succeeds.
            try
            {
                temp = GameWWW.GetTexture(GameConfig.ImgDataPath + pc, url, 3, new GetImgCallBack(GetimgCallback));
            }
            catch (Exception)
            {
                temp = null;
            }
            if (temp != null)
            {
                ad_Material.material.mainTexture = temp;
                ad_Material.gameObject.SetActive(true);
            }
        }
    }
    [SerializeField]//游戏中广告牌
    Renderer ad_Material;
    /// <summary>
    /// Shows the texture only for a successful load (ret 0) of the request tagged 3; arg is unboxed
    /// to int, so it must hold an int.
    /// </summary>
    void GetimgCallback(int ret, Texture2D Tex, object arg)
    {
        if (ret == 0 && (int)arg == 3)
        {
            ad_Material.material.mainTexture = Tex;
            ad_Material.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the scoring phase and refreshes all three seats. When rec4_100Cmd is 1 it asks the
    /// server to continue; otherwise it stores the room's minimum coin as menkan, opens the game
    /// menu and sets CanContinue false so showPay can act.
    /// </summary>
    public void G_SuanFenOver()
    {
        currDeskData.CurrGameState = 0;
        MessageLogic.OnSuanFenOver();
        for (byte i = 0; i < 3; i++)
        {
            uiUserinfo.Self.SetUserInfo(i);
        }
        if (currDeskData.rec4_100Cmd == 1)
        {
            GameMsg.Self.SendMsg_4_100();
            CanContinue = true;
        }
        else
        {
            // Minimum is taken from LimitCoin at the current coin type; coinType 0 reads
            // LimitCoin[0].limitMin.
            menkan = Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex).LimitCoin[(int)Room.currRoomInfo.coinType].limitMin;
            uiMainOper.Self.ShowGameOper((byte)1);
            CanContinue = false;
        }
    }
    /// <summary>
    /// Set false only by the menu branch of G_SuanFenOver; showPay returns at once while it is
    /// true.
    /// </summary>
    bool CanContinue = true;//银子不够  是否可以继续；
    long menkan;
    /// <summary>
    /// Opens the pay dialog only after G_SuanFenOver chose the menu branch, in a coin-type-0 room,
    /// when the local m_Coin0 is below menkan; with menkan 1000 and 800 coins it opens, with 1000
    /// coins it does not.
    /// </summary>
    public void showPay()
    {
        if (CanContinue)
            return;
        if (Desk.Players[0].m_Coin0 < menkan && Room.currRoomInfo.coinType == 0)
        {
            bool showWin = true;
            List<RoomType> RLis = Room.RoomList;
            Player p = Desk.Players[0];
            // Stops at the first room with RoomState >= 0 that checkCanEnterRoom accepts for the
            // local player.
            for (int i = 0; i < RLis.Count; i++)
            {
                if (RLis[i].RoomState >= 0 && Room.checkCanEnterRoom(p, RLis[i], true))//未维护，符合进入要求
                {
                    showWin = false;
                    break;
                }
            }
            UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 0, Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex));
        }
    }
    public void G_CameraAni()
    {
        ctrCamera.Begin();
    }
    /// <summary>
    /// Handles item-use broadcasts. Both uids are mapped to seat indices, -1 when the player is not
    /// at this desk. Item 3 stores the user's JiaBei count; items 4 to 6 play an effect from user
    /// to target; items 1 and 2 change nothing here.
    /// </summary>
    private void MessageLogic_event_DecodeMsg_2_75(int itemid, int num, int effictid, int use_uid, int usetarget_uid, int cointype, int coinval, int len, string desc)
    {
        Player p = Desk.GetPlayerByID(use_uid);
        Player tp = Desk.GetPlayerByID(usetarget_uid);
        int uidx = -1;
        int targetidx = -1;
        if (p != null)
            uidx = p.PlayerIndex;
        if (tp != null)
            targetidx = tp.PlayerIndex;
        switch (itemid)
        {
            case 1:
                //精力值
                break;
            case 2:
                //开加倍
                break;
            case 3:
                //加倍数量
                if (uidx > -1)
                {
                    // Guarded because an unknown user would index JiaBeiVal with -1.
                    currDeskData.JiaBeiVal[uidx] = num;
                }
                break;
            case 4:
                //表情
                if (usetarget_uid == Desk.Players[0].Uid)//不显示自己发表情
                {
                    UIFrmGameChat.Self.NoChat(1, p);
                }
                uiEffObj.Self.ShowEff(uidx, targetidx, itemid, 0);
                break;
            case 5://鲜花
                // Flowers and thrown items pass coinval through as the effect variant, whereas
                // expressions pass 0.
                uiEffObj.Self.ShowEff(uidx, targetidx, itemid, coinval);
                break;
            case 6://1 鸡蛋  2 拖鞋  3 烂青菜  4 板砖  5 炸药
                uiEffObj.Self.ShowEff(uidx, targetidx, itemid, coinval);
                break;
        }
    }
    /// <summary>
    /// Shows desc as a success tip, passing 3 to ShowAllSuccesTips.
    /// </summary>
    private void Rec_Gift(string desc)
    {
        UIManage.Self.ShowAllSuccesTips(desc, 3);
    }
    /// <summary>
    /// Hand-tile input: way 0 is a click, 1 hover-in, 2 hover-out. A click does nothing unless
    /// HandsPai allows a discard. During a pending declaration (isliangpaiing without Liangdao[0])
    /// clicks toggle Anpu choices while isAnpuing; once that is off, the next click both discards
    /// and sends the declaration. DaojishiOver calls this with way 0 to auto-discard.
    /// </summary>
    void playerHandsPai_eventsHandsPai(Majiang val, int way)
    {
        switch (way)
        {
            case 0://click
                SoundHelper.Self.PlaySound("mouseClick");
                if (playerHandsPai.CanChupai)//可以出牌
                {
                    // After the local player has declared, each click is an immediate discard with
                    // the same steps as a normal turn.
                    if (Liangdao[0])
                    {
                        chaTingClick = false;
                        GameMsg.Self.SendMsg_4_21(PaiOper.OPER_CHUPAI, val.PaiVal, 0);
                        uiGameOper.Self.Hide();
                        PaiArr.ReColor();
                        PaiArr.UnLockColor();
                        // The discard is animated locally right after sending instead of waiting
                        // for the echo; G_Oper therefore animates CHUPAI only for other seats.
                        StartCoroutine(playDapaiAni(0, val.PaiVal));
                    }
                    else if (!Liangdao[0] && isliangpaiing) // 暗扑开始 玩家选择暗扑的牌
                    {
                        if (isAnpuing && !Liangdao[0])
                        {
                            // Hover handlers leave ISelected untouched while isAnpuing, so here
                            // the flag tells whether this tile is already an Anpu choice:
                            // unselected tiles are added, selected ones removed.
                            if (!val.ISelected)
                            {
                                playerHandsPai.AnpupaiClick(val.PaiVal, true);
                                Anpu.Add(val.PaiVal); 
                                // After each change the allowed set is recomputed; every visible
                                // tile is locked and greyed, then only values still in canAnpu are
                                // re-enabled, so an earlier choice stays clickable only if canAnpu
                                // still holds it.
                                mjHelper.CanAnpu();
                                foreach (Majiang p in playerHandsPai.MyPaiArr)
                                {
                                    if (p.Visible)
                                    {
                                        p.EventsEnable = false;
                                        p.SetColor(MjColor.unclick);
                                        if (Self.canAnpu.Contains(p.PaiVal))
                                        {
                                            p.EventsEnable = true;
                                            p.ReColor();
                                        } }
                                }
                            }
                            else
                            {
                                // Removes the first matching entry and breaks at once, since
                                // changing a List while enumerating it with foreach throws.
                                foreach (var item in Self.Anpu)
                                {
                                    if (item == val.PaiVal)
                                    {
                                        Anpu.Remove(item);
                                        break;
                                    }
                                }
                                playerHandsPai.AnpupaiClick(val.PaiVal, false);
                                mjHelper.CanAnpu();
                                foreach (Majiang p in playerHandsPai.MyPaiArr)
                                {
                                    if (p.Visible)
                                    {
                                        p.EventsEnable = false;
                                        p.SetColor(MjColor.unclick);
                                        if (Self.canAnpu.Contains(p.PaiVal))
                                        {
                                            p.EventsEnable = true;
                                            p.ReColor();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The discard is sent before the 4_13 declaration. The declared list
                            // is what Liangpai returns with one copy of the discarded value
                            // removed, and Anpu.Count cast to byte goes with it as the hidden-tile
                            // count.
                            Anpu.Sort(); GameMsg.Self.SendMsg_4_21(PaiOper.OPER_CHUPAI, val.PaiVal, 0);
                            List<byte> pp = playerHandsPai.Liangpai();
                            pp.Remove(val.PaiVal);
                            canliangdao = false;
                            isliangpaiing = false;
                            LiangDapai = true;
                            GameMsg.Self.SendMsg_4_13(pp, (byte)Anpu.Count);
                            uiGameOper.Self.Hide();
                            StartCoroutine(playDapaiAni(0, val.PaiVal));
                        }
                    }
                    else
                    {
                        chaTingClick = false;
                        GameMsg.Self.SendMsg_4_21(PaiOper.OPER_CHUPAI, val.PaiVal, 0);
                        uiGameOper.Self.Hide();
                        PaiArr.ReColor();
                        PaiArr.UnLockColor();
                        StartCoroutine(playDapaiAni(0, val.PaiVal));
                    }
                }
                break;
            case 1://mouse in
                // Hover is ignored while choosing Anpu tiles so the greyed-out state is not
                // overwritten; otherwise matching tiles in discards and melds are highlighted.
                if (!isAnpuing)
                {
                    val.ISelected = true;
                    SoundHelper.Self.PlaySound("mouseIn");
                    playerDachupai.FindPaiChangecol(val.PaiVal);
                    playerCpgPai.FindPaiChangecol(val.PaiVal);
                }
                break;
            case 2://mouse out
                if (!isAnpuing)
                {
                    val.ISelected = false;
                    // Mouse-out drops the selection flag and recolours all tiles through PaiArr.
                    PaiArr.ReColor();
                }
                break;
        }
    }
    /// <summary>
    /// Set by G_LiangDao and cleared in G_Init; waitoCnt yields frame by frame while it is true.
    /// </summary>
    public bool inPlayLiangDao = false;//true 不允许 重连胡牌倒牌
    /// <summary>
    /// Filled in G_Oper after a local PENG when mjHelper.CheckPaicount(pai, 3) holds; cleared in
    /// G_Init.
    /// </summary>
    public List<byte> notBugang = new List<byte>();
    //选漂回调  0.开始  1.不飘  2.piao有飘  3.不飘但可以加倍
    public void G_PlayerSelectPiao(byte playerIndex, byte piaoMax, byte opt)
    {
        // opt 0 starts the round with the same steps as G_Begin without dealing: the start panel
        // is shown only when not reconnecting, G_Init runs unless the state is 1, state becomes 2,
        // and piaoMax is kept for waitForPiaoFen.
        if (opt == 0)
        {
            if (!Desk.Players[0].IsReConnect)
            {
                uiGameBegin.Self.Show();
            }
            if (currDeskData.CurrGameState != 1)
            {
                G_Init(false);
            }
            uiUserinfo.Self.Init();
            UIFrmGameChat.Self.NoChat(0, null);
            MessageLogic.OnGameStart();
            UIManage.Self.GetFrm<UIFrmTips>().Hide();
            currDeskData.CurrGameState = (byte)2;
            uiMainOper.Self.GameBegin();
            _piaoMax = piaoMax;
            return;
        }
        //选飘显示操作结果
        string showStr = string.Empty;
        // The number shown is piaoMax - 1 for opt 2 and piaoMax for opt 3; with piaoMax 3 they
        // show 2 and 3. Any other opt leaves the text empty.
        switch (opt)
        {
            case 1:
                showStr = GameString.cnString.Sf_BuPiao;
                break;
            case 2:
                showStr = GameString.cnString.Sf_Piao + " " + (piaoMax - 1).ToString();
                break;
            case 3:
                showStr = GameString.cnString.Sf_Piao + " " + piaoMax.ToString();
                break;
        }
        uiUserinfo.Self.ShowPiaoFen(showStr, playerIndex);
        // The result is stored per seat as an operation that playFapaiAni plays as an effect. opt
        // 2 stores PaiOper value piaoMax + 19 and opt 3 piaoMax + 20, so piaoMax 2 gives 21 and
        // 22. With piaoMax 0 nothing is stored.
        if (piaoMax > 0)
        {
            if (opt == 1)
                popList[playerIndex] = PaiOper.OPER_BUPIAO;
            else if (opt == 2)
                popList[playerIndex] = (PaiOper)(piaoMax + 19);
            else if (opt == 3)
                popList[playerIndex] = (PaiOper)(piaoMax + 20);
        }
    }
    /// <summary>
    /// Per-seat Piao results; entries never set keep PaiOper value 0. playFapaiAni shows them once
    /// and then replaces the array.
    /// </summary>
    PaiOper[] popList = new PaiOper[3];
    byte _piaoMax;
    public void waitForPiao()
    {
        StartCoroutine(waitForPiaoFen());
    }
    //过年飘红飘绿
    IEnumerator waitForPiaoFen()
    {
        // After half a second, opens the Piao picker with a 5 second countdown, or when _piaoMax
        // is 0 sends the no-Piao choice at once, so a choice is still sent when there is nothing
        // to pick.
        yield return new WaitForSeconds(0.5f);
        if (_piaoMax > 0)
        {
            UIPiaoFen.Self.ShowPiao(true, _piaoMax);
            uiDaojishi.Self.ShowOper(4, 5f);// 传进行选飘地倒计时 1.飘牌，2.摸打，3.扑牌，4.选漂  5打牌
        }
        else
        {
            GameMsg.Self.SendMsg_4_9(3, 1);//发送一次选择地操作不飘
        }
    }
    /// <summary>
    /// Room reply: ret 1 with opt 2 hides the main menu, countdown and tips. Separately, a negative
    /// roomIndex means no room is held, and the client leaves the game.
    /// </summary>
    private void MessageLogic_event_DecodeMsg_2_11(int ret, int opt, CurrRoomInfo roomInfo, string desc)
    {
        if (ret == 1 && opt == 2)
        {
            uiMainOper.Self.Hide();
            uiDaojishi.Self.Hide();
            UIManage.Self.GetFrm<UIFrmTips>().Hide();

        }
        if (roomInfo.roomIndex < 0)
        {
            if (EnterRoomRet == 2)//离开 GIRLTIPS 显示出来
            {
                UIFrmGirlTips tips = UIManage.Self.GetFrm<UIFrmGirlTips>();
                tips.Show(1, ConstString.Constring.strmenkan, 1);
                // LeaveGame runs from eventFrmHide, so leaving waits until the player dismisses
                // the tips dialog.
                tips.eventFrmHide += delegate ()
                {
                    UIManage.Self.LeaveGame();
                };
            }
            else
            {
                UIManage.Self.LeaveGame();
            }
        }
         
    }


    /// <summary>
    /// Type 21 hides a departing opponent only in friend rooms (DeskType 1) and never the local
    /// seat; 20 re-shows a seat in friend rooms; 0 refreshes a seat's info except while
    /// MessageLogic reports scoring in progress.
    /// </summary>
    private void MessageLogic_event_DeskPlayerChangeInfo(Player p, int type)
    {
        switch (type)
        {
            case 21://离开
                if (Desk.DeskType == 1 && p.PlayerIndex != 0)//好友房有人离开
                {
                    uiUserinfo.Self.HideUser(p.PlayerIndex, false);
                }
                break;
            case 20://上线
                if (Desk.DeskType == 1)
                {
                    uiUserinfo.Self.ShowUserInfo(p.PlayerIndex);
                }
                break;
            case 0:
                if (!MessageLogic.IsInSuanFen)
                {
                    uiUserinfo.Self.SetUserInfo(p.PlayerIndex);
                }
                break;
        }
    }
    /// <summary>
    /// Type 1 sends the 4_1 request only when G_SuanFenOverState is 8, then hides the menu for
    /// DeskType 0 or shows the desk password tip otherwise. Type 4 reopens the menu, or during
    /// scoring (state 3) sets rec4_100Cmd to 2 so G_SuanFenOver later takes its menu branch instead
    /// of continuing.
    /// </summary>
    private void MessageLogic_event_Desk(int type, string desc)
    {
        switch (type)
        {
            case 1://你创建的房间已经创建成功
                if (MessageLogic.G_SuanFenOverState == 8)
                {
                    GameMsg.Self.SendMsg_4_1(true);
                }
                if (Desk.DeskType == 0)
                {
                    uiMainOper.Self.Hide();
                }
                else
                {
                    UIManage.Self.GetFrm<UIFrmTips>().Show(string.Format(ConstString.Constring.strCreateDeskTip, Desk.DeskPwd));
                    uiMainOper.Self.ShowGameOper((byte)1);
                }
                break;
            case 2://你加入的房间已经创建成功
                GameMsg.Self.SendMsg_4_1(true);
                UIManage.Self.GetFrm<UIFrmTips>().Hide();
                break;
            case 4://离开，重新编排
                if (currDeskData.CurrGameState != 3)//好友房未结算完离开
                {
                    uiMainOper.Self.ShowGameOper((byte)1);
                }
                else
                {
                    currDeskData.rec4_100Cmd = 2;
                }
                break;
            case 5://馆主设置提前离开
                if (uiMainOper.Self != null)
                {
                    uiMainOper.Self.Hide();
                }
                break;
        }
    }

    /// <summary>
    /// 添加可以操作的那张牌
    /// </summary>
    /// <param name="oper"></param>
    public void ActiveOperPai(PlayerOper oper)
    {
        // A TING option is not tied to one tile: the hand is locked through LockOperPai and
        // chaTingClick is set; the next discard click clears it.
        if (oper.Oper != PaiOper.OPER_TING)
            playerHandsPai.ActiveOperPai(oper.Pai, oper.Oper);
        else//听操作发生在出牌阶段
        {
            playerHandsPai.LockOperPai(oper);
            chaTingClick = true;
        }
    }
    bool chaTingClick = false;
    public void G_Open3DAni(bool val)//打开3d动画功能
    {
        ctrCamera.Open_Acc_Camera(val);
    }
    /// <summary>
    /// 得到玩家能看胡
    /// </summary>
    /// <param name="playerindex">播放者是否为玩家</param>
    /// <returns></returns>
	public Majiang GetHupaiLookAt(byte playerindex)
	{
		return playerHandsPai.GetHupaiLookAt(playerindex);
	}
    /// <summary>
    /// Countdown expiry. A pending declaration is abandoned: both modes end, Anpu and canAnpu are
    /// cleared and visible tiles are re-enabled and deselected. A random hand tile is then pushed
    /// through the click path, which still does nothing if CanChupai is false.
    /// </summary>
    public void DaojishiOver()
    {
        if (isliangpaiing && !Liangdao[0])
        {
            isliangpaiing = false;
            isAnpuing = false;
            Anpu.Clear();
            canAnpu.Clear();
            foreach (Majiang p in playerHandsPai.MyPaiArr)
            {
                if (p.Visible)
                {
                    if (p.ISelected) { p.ISelected = false; }
                    p.EventsEnable = true;
                    p.ReColor();
                }
            }
        }
        // Clearing isliangpaiing above makes this click take the plain discard branch, not the
        // Anpu branch.
        playerHandsPai_eventsHandsPai(playerHandsPai.GetMyHandRandomPai(), 0);
        PaiArr.ReColor();
    }
    /// <summary>
    /// 游戏开始初始化参数
    /// 创建桌子完成
    /// </summary>
    /// <param name="caifu">标识是不是重连</param>
    public void G_Init(bool caifu)
    {
        // Resets every tile component, mjHelper and the per-round flags. currDeskData is reset
        // only when caifu is true; both calls in this class pass false, so values such as
        // JiaBeiVal survive into the new round.
        playerDeskPai.Init();
        playerHandsPai.Init();
        playerDachupai.Init();
        playerCpgPai.Init();
        playerBuhuaPai.Init();
        mjHelper.Init();
        notBugang.Clear();
        if (caifu)
            currDeskData.Init();
        deskSeat.Init();
        chaTingClick = false;
        uiGameOper.Self.Hide();
        uiLaizi.Self.Init();
        canAnpu.Clear();
        Anpu.Clear();
        for (int i = 0; i < 3; i++)
            Liangdao[i] = false;
        canliangdao = false;
        isliangpaiing = false;
        isAnpuing = false;
        isReconcet = false;
        inPlayLiangDao = false;
        // On DeskType 0 the user panel is reset again only when the local player has no desk id
        // yet (Deskid <= 0).
        if (Desk.DeskType == 0)
        {
            if (Desk.Players[0].Deskid <= 0)
                uiUserinfo.Self.Init();
        }
    }
    /// <summary>
    /// 玩家准备
    /// </summary>
    /// <param name="playerindex">准备玩家的ID</param>
    /// <param name="state">准备玩家的状态</param>
    public void G_PlayerReady(byte playerindex, byte state)
    {
        Desk.Players[playerindex].State = state;
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void G_Begin(byte zhuangIdx, byte[] saizi, List<byte> paiArr)
    {
        // Starts a round and deals. The hand is given to mjHelper and HandsPai before playFapaiAni
        // runs, so the rules already know the tiles during the animation; the camera step is
        // skipped on reconnect.
        if (currDeskData.CurrGameState != 1)
        {
            G_Init(false);
        }
        uiUserinfo.Self.Init();
        UIFrmGameChat.Self.NoChat(0, null);
        MessageLogic.OnGameStart();
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (!Desk.Players[0].IsReConnect)
        {
            ctrCamera.LaiziEnd(0.5f);
        }
        currDeskData.CurrGameState = (byte)2;
        mjHelper.AddPai(paiArr);
        playerDeskPai.SetSaiziArr(zhuangIdx, saizi);
        playerHandsPai.SetPlayerHandsPai(0, paiArr);
        StartCoroutine(playFapaiAni(zhuangIdx, saizi));
        DayTaskWWW.Self.NewGame();
    }
    /// <summary>
    /// 翻赖子
    /// </summary>
    /// <param name="pizi">翻赖子的牌值</param>
    /// <param name="laiziArr">赖子（如，1万）</param>
    /// <param name="gangArr">杠牌（如，1->2）</param>
    public void G_Fanlaizi(byte pizi, List<byte> laiziArr, List<byte> gangArr)
    {
        // The laizi and gang lists go to mjHelper, PaiArr and currDeskData; currDeskData keeps the
        // same list references, and the reveal animation reads them back to fill the laizi panel.
        mjHelper.SetLaizi(laiziArr, gangArr);
        PaiArr.SetLaizi(laiziArr, gangArr);
        currDeskData.LaiziArr = laiziArr;
        currDeskData.GangArr = gangArr;
        StartCoroutine(playFanlaiziAni(pizi));
    }
    /// <summary>
    /// 设置财富
    /// </summary>
    /// <param name="caifu">本局财富</param>
    /// <param name="zhuozidijin">桌面底金</param>
    public void G_SetCaifu(int caifu, int zhuozidijin)
    {
        currDeskData.CaifuPower = caifu;
        // The desk base is scaled by caifu: base 10 with caifu 3 gives 30. G_ReConnect uses the
        // same formula.
        currDeskData.DeskDijin = zhuozidijin * caifu;
    }
    
    public bool isAnimating = false;
    /// <summary>
    /// 控制玩家切的牌
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="oper"></param>
    /// <param name="pai"></param>
    /// <param name="leftnum">显示当前的牌</param>
    public void G_Qipai(byte playerIndex, PaiOper oper, byte pai, int leftnum)
    {
        // leftnum is the count before this draw, so one is subtracted: 40 shows 39. pai 0 skips
        // the draw animation and only reopens input, with options and an 8 second countdown for
        // the local seat; any other value animates the draw.
        currDeskData.DeskLeftPai = leftnum - 1;
        currDeskData.CurrPaiVal = 0;
        currDeskData.CurrPlayerIndex = playerIndex;
        deskSeat.ShowLeft(currDeskData.DeskLeftPai);
        deskSeat.ShowOper(playerIndex);
        // Only the local player's real drawn tile is added to mjHelper; other seats' draws are not
        // tracked here.
        if (playerIndex == 0 && pai != 0)
        {
            currDeskData.FlgNeedGuoZhuang = false;
            mjHelper.AddPai(oper, pai);
        }
        if (pai == 0)
        {
            playerHandsPai.OpenEvents(true);
            if (playerIndex == 0)
            {
                mjHelper.CheckOperZimo(0, currDeskData.DeskLeftPai);
                mjHelper.Checkliangdao();
                uiGameOper.Self.CheckOper(false, pai);
                uiDaojishi.Self.ShowOper(2, 8f);
            }
        }
        else
        {
            StartCoroutine(playQipaiAni(playerIndex, oper, pai));
        }

    }
    
    /// <summary>
    /// 操作
    /// </summary>
    /// <param name="oper"></param>
    /// <param name="pai"></param>
    public void G_Oper(byte playerIndex, PaiOper oper, byte pai, byte hold)
    {
        // Applies a confirmed operation for any seat in this order: rules state, effect, sound
        // (skipped for HU), seat highlight, camera shake for the local seat, then the
        // per-operation branch.
        uiDaojishi.Self.Hide();// 俱乐部倒计时打开结束
        mjHelper.Oper(playerIndex, oper, pai, hold);
        EffectHelper.Self.ShowOperEffect(playerIndex, oper);
        if (oper != PaiOper.OPER_HU)
            SoundHelper.Self.PlayOper(playerIndex, oper, pai);
        deskSeat.ShowOper(playerIndex);
        if (playerIndex == 0)//震动
        {
            ctrCamera.Shake(oper);
        }
        //碰了之后 就不能杠牌
        if (playerIndex == 0 && oper == PaiOper.OPER_PENG)
        {
            // After a local PENG, the tile is recorded when mjHelper reports a count of three for
            // it.
            if (mjHelper.CheckPaicount(pai, 3))
            {
                notBugang.Add(pai);
            }
        }
        switch (oper)
        {
            case PaiOper.OPER_CHUPAI:
                if (playerIndex != 0)
                {
                    StartCoroutine(playDapaiAni(playerIndex, pai));
                }
                break;
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
            case PaiOper.OPER_PENG:
            case PaiOper.OPER_MGANG:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_AGANG:
                if (oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG)
                {
                    uiUserinfo.Self.ShowGangfen(playerIndex, oper, hold);
                }
                if (oper == PaiOper.OPER_MGANG)
                {
                    // For a seat that has declared, the revealed count of the tile is lowered (3
                    // for MGANG, 4 for BGANG) and its winning tiles recomputed; a null result from
                    // Getcanhu keeps the previous list and display.
                    if (Liangdao[playerIndex])//玩家明杠
                    {
                        playerSeePai[playerIndex][pai] -= 3;
                        if (Liangdao[playerIndex])
                        {
                            List<byte> lis = mjHelper.Getcanhu(playerSeePai[playerIndex]);
                            if (lis != null)
                            {
                                uiGameOper.Self.showTingArr(lis, playerIndex);
                                mjHelper.CurrCanhuPai[playerIndex] = lis;
                            }
                        }
                    }
                }
                else if (oper == PaiOper.OPER_BGANG)
                {
                    if (Liangdao[playerIndex])//玩家巴杠
                    {
                        playerSeePai[playerIndex][pai] -= 4;
                        if (Liangdao[playerIndex])
                        {
                            List<byte> lis = mjHelper.Getcanhu(playerSeePai[playerIndex]);
                            if (lis != null)
                            {
                                uiGameOper.Self.showTingArr(lis, playerIndex);
                                mjHelper.CurrCanhuPai[playerIndex] = lis;
                            }
                        }
                    }
                }
                if (oper == PaiOper.OPER_AGANG)
                {
                    if (playerIndex == 0) DayTaskWWW.Self.T25();
                }

                // Every chi, peng and gang ends in playOperAni, which moves the tiles into the
                // meld area and re-checks local options.
                StartCoroutine(playOperAni(playerIndex, oper, pai));
                break;
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
            case PaiOper.OPER_BUHUA:
                break;
            case PaiOper.OPER_TING://oper用出牌结果传递： 
                break;
            case PaiOper.OPER_JIABEI:
                break;
            case PaiOper.OPER_HU:
                // The seat is marked as having won; the latest discard and the Ting button are
                // hidden.
                currDeskData.HaveHupai[playerIndex] = true;
                playerHandsPai.PlayerHuAni(playerIndex, pai);
                playerDachupai.Hide(true);//有玩家胡牌 会隐藏最近打出的牌
                uiGameOper.Self.ShowTingBtn(false);//有玩家胡牌 会隐藏最近打出的牌
                break;
            case PaiOper.OPER_ZHAHU:
                PaiArr.ReColor();
                break;
        }
    }
    /// <summary>
    /// Cancels a pending declaration: leaves both selection modes, re-enables visible tiles,
    /// deselects all tiles and re-shows the remaining options from mjHelper.CurrOper. Unlike
    /// DaojishiOver it keeps Anpu and canAnpu.
    /// </summary>
    public void LiangDaoGuo()
    {
        Self.isliangpaiing = false;
        Self.isAnpuing = false;
        foreach (Majiang p in Self.playerHandsPai.MyPaiArr)
        {
            if (p.Visible)
            {
                p.EventsEnable = true;
                p.ReColor();
            }
            if (p.ISelected)
            {
                p.ISelected = false;
            }
        }
        Self.canliangdao = false;
        uiGameOper.Self.checkOper(mjHelper.CurrOper);
    }
    //其他玩家梁到
    public void G_LiangDao(byte playerIndex, List<byte> seepai, byte annum)
    {
        // A seat is animated only once. The flag is set synchronously because StartCoroutine runs
        // the coroutine up to its first yield, so a repeated notice right after is already
        // rejected.
        if (Liangdao[playerIndex]) return;
        inPlayLiangDao = true;
        StartCoroutine(playLiangdaoAni(playerIndex, seepai, annum));
    }
    //梁到动画同步
    IEnumerator playLiangdaoAni(byte playerIndex, List<byte> seepai, byte annum)
    {
        // Marks the seat as declared, stores the revealed tiles in Allseenum and as counts in
        // playerSeePai, plays the reveal, and after 2 seconds shows the seat's winning tiles from
        // mjHelper.
        EffectHelper.Self.ShowOperEffect(playerIndex, PaiOper.OPER_LIANGDAO);
        if (Liangdao.Length == 3)
        {
            Liangdao[playerIndex] = true;
        }
        if (playerIndex == 0)
        {
            DayTaskWWW.Self.T22();
        }
        for (int i = 0; i < 3; i++)//初始化凉到后看到的池子
        {
            Allseenum[playerIndex] = new List<byte>();
        }
        foreach (var item in seepai)
        {
            Allseenum[playerIndex].Add(item);
        }
        // On a local reconnect Anpu is rebuilt from the hand: each visible value that is not
        // revealed, not the reconnect draw and not yet listed is added once, so duplicate values
        // collapse to one entry.
        if (isReconcet && playerIndex == 0)//梁到重连
        {
            foreach (Majiang mj in playerHandsPai.MyPaiArr)
            {
                if (!seepai.Contains(mj.PaiVal) && mj.Visible && !Anpu.Contains(mj.PaiVal) && mj.PaiVal != ReconcetMopai)
                {
                    Anpu.Add(mj.PaiVal);
                }
            }
        }
        playerHandsPai.changeHuase(playerIndex, annum);
        playerHandsPai.PlayPupaiAnim(playerIndex, seepai, annum);//掀牌动画
        // Counts are indexed directly by tile value, so every revealed value must be below 46;
        // seepai {3, 3, 5} gives count 2 at index 3 and 1 at index 5.
        sbyte[] cntString = new sbyte[46];
        foreach (var item in seepai)
        {
            cntString[item]++;
        }
        Self.playerSeePai[playerIndex] = cntString;
        yield return new WaitForSeconds(2f);
        UnityEngine.Debug.Log(Self.playerSeePai[playerIndex].Length);
        List<byte> lis = mjHelper.Getcanhu(cntString);
        if (lis != null)
        {
            uiGameOper.Self.showTingArr(lis, playerIndex);
            mjHelper.CurrCanhuPai[playerIndex] = lis;
        }
        
    }
    /// <summary>
    /// Prepares the hand once the local player chooses to declare. With Anpu candidates it enters
    /// isAnpuing, locks every visible tile outside canAnpu and shows spr with the choose prompt;
    /// without any it locks tiles outside Ancandachu, hides spr and shows the discard prompt.
    /// </summary>
    public void LiangDaoCaozuo(UILabel laber, Transform spr)
    {
        if (Self.canAnpu.Count > 0)//有暗扑
        {
            Self.isAnpuing = true;
            foreach (Majiang p in Self.playerHandsPai.MyPaiArr)
            {
                if (p.Visible)
                {
                    p.EventsEnable = false;
                    p.SetColor(MjColor.unclick);
                    if (Self.canAnpu.Contains(p.PaiVal)) { p.EventsEnable = true; p.ReColor(); }
                }
            }
            spr.gameObject.SetActive(true);
            laber.text = GameString.cnString.Liang_xuanze;
            laber.gameObject.SetActive(true);    //选择暗扑牌
        }
        else
        {
            foreach (Majiang p in Self.playerHandsPai.MyPaiArr)
            {
                if (p.Visible)
                {
                    if (!Self.Ancandachu.Contains(p.PaiVal))
                    {
                        p.EventsEnable = false;
                        p.SetColor(MjColor.unclick);
                    }
                }
            }
            spr.gameObject.SetActive(false);
            laber.text = GameString.cnString.Liang_dachu;
            laber.gameObject.SetActive(true);   //无暗扑需要 打牌提示
        }
    }
    //设置能看到的手牌高亮
    public void LiangDaoHandPai()
    {
        playerHandsPai.Anpuenable();
    }

    /// <summary>
    /// 胡牌倍数飘分显示
    /// </summary>
    /// <param name="ret"></param>
    public void G_Hupai(GameHuRet ret)
    {
        StartCoroutine(laterShowHu(ret));
    }
    IEnumerator laterShowHu(GameHuRet ret)//胡牌时延迟2秒显示倍数
    {
        yield return new WaitForSeconds(2f);
        uiSuanfen.Self.ShowHupai(ret);
    }
    /// <summary>
    /// Enters scoring, state 3. When sf.ishuangzhuang is set, huanzhaung runs alongside
    /// playSuanfenAni; both hide the operation UI.
    /// </summary>
    public void G_Suanfen(SuanfenRet sf)
    {
        if (sf.ishuangzhuang)
        {
            uiMainOper.Self.Hide();
            StartCoroutine(huanzhaung());
        }
        uiGameOper.Self.Hide();
        uiGameOper.Self.HideAllTing();
        MessageLogic.OnGameSuanFen();
        currDeskData.CurrGameState = (byte)3;
        uiMainOper.Self.Hide();
        StartCoroutine(playSuanfenAni(sf));
        DayTaskWWW.Self.updateTask(1, 1, 1);
        uiBtnFunction.Self.Init();
    }

    /// <summary>
    /// Rebuilds the round after reconnecting. dachuArr is replayed row by row into per-seat
    /// discard, meld and flower lists; rows belonging to a multi-tile operation are consumed by
    /// setting their operation byte to 0 so the loop skips them. The lists then go to each tile
    /// component and mjHelper, and waitoCnt resumes the pending action.
    /// </summary>
    public void G_ReConnect(byte[] hands, List<byte> mypai, byte leftNum, byte zhuangidx,
        byte[] saizi, int caifu, int dijin, List<byte[]> dachuArr, byte waitfor, byte lastpai)
    {
        Liangdao = new bool[3];
        isReconcet = true;
        int dcnum = dachuArr.Count;
        int gangCnt = 0;
        MessageLogic.OnGameStart();
        uiMainOper.Self.Hide();
        uiUserinfo.Self.Reconnect();
        currDeskData.CaifuPower = caifu;
        currDeskData.DeskDijin = dijin * caifu;
        // arr maps server site ids 0–2 to local seat indices, so log rows and the waiting seat use
        // local indices.
        byte[] arr = new byte[3];
        for (byte i = 0; i < 3; i++)//明细显示顺序和feng应该显示的不一样
        {
			arr [i] = Desk.GetPlayerIndexBySiteId(i);
		}
        if (Desk.Players[0].JinYan == 1)
        {
            UIFrmGameChat.Self.NoChat(1, null);
        }
        // Que suit and JiaBei values are read from currDeskData, which must already hold them when
        // this runs.
        mjHelper.QueHuase = currDeskData.DingQueArr[0];
        uiUserinfo.Self.ReShowUserBei(currDeskData.JiaBeiVal);
        uiBtnFunction.Self.ReShow();
        G_CameraAni();// 游戏界面退回桌子摄像角度
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        deskSeat.ShowZhuang(zhuangidx);
        List<byte>[] playerDachu = new List<byte>[4];
        List<byte>[] playerCpg = new List<byte>[4];
        List<byte>[] playerHuanSanZhang = new List<byte>[4];
        List<PaiOper>[] playerCpgoper = new List<PaiOper>[4];
        for (int i = 0; i < 4; i++)
        {
            playerDachu[i] = new List<byte>();
            playerCpg[i] = new List<byte>();
            playerHuanSanZhang[i] = new List<byte>();
            playerCpgoper[i] = new List<PaiOper>();
        }
        for (int i = 0; i < dcnum; i++)//0 位置  操作码 1 玩家id 2 牌
        {
            if (dachuArr[i][0] > 0)
            {
                PaiOper oper = (PaiOper)dachuArr[i][0];
                byte playidx = arr[dachuArr[i][1]];
                byte targetIdx;
                byte bval = dachuArr[i][2];
                switch (oper)
                {
                    case PaiOper.OPER_CHUPAI://10 玩家自己出牌
                        playerDachu[playidx].Add(bval);
                        mjHelper.Re_Oper(playidx, oper, bval, 0);
                        break;
                    case PaiOper.OPER_CHI_L:
                    case PaiOper.OPER_CHI_M:
                    case PaiOper.OPER_CHI_R:
                    case PaiOper.OPER_PENG:
                        // For chi and peng the claiming seat comes from the next row, and the meld
                        // is stored under its lowest tile: rows with tiles 5, 4, 6 store 4. The
                        // two following rows must exist, or indexing throws.
                        targetIdx = arr[dachuArr[i + 1][1]];
                        byte mval = bval;
                        if (dachuArr[i + 1][2] < mval) mval = dachuArr[i + 1][2];
                        if (dachuArr[i + 2][2] < mval) mval = dachuArr[i + 2][2];
                        playerCpg[targetIdx].Add(mval);
                        playerCpgoper[targetIdx].Add(oper);
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        mjHelper.Re_Oper(targetIdx, oper, mval, 0);
                        break;
                    case PaiOper.OPER_MGANG:
                        // MGANG takes the claimer from the next row and consumes three rows; AGANG
                        // consumes three rows but keeps the acting seat; BGANG consumes none.
                        targetIdx = arr[dachuArr[i + 1][1]];
                        playerCpg[targetIdx].Add(bval);
                        playerCpgoper[targetIdx].Add(oper);
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        dachuArr[i + 3][0] = 0;
                        gangCnt++;
                        mjHelper.Re_Oper(targetIdx, oper, bval, 0);
                        break;
                    case PaiOper.OPER_BGANG:
                        playerCpg[playidx].Add(bval);
                        playerCpgoper[playidx].Add(oper);
                        gangCnt++;
                        mjHelper.Re_Oper(playidx, oper, bval, 0);
                        break;
                    case PaiOper.OPER_AGANG:
                        playerCpg[playidx].Add(bval);
                        playerCpgoper[playidx].Add(oper);
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        dachuArr[i + 3][0] = 0;
                        gangCnt++;
                        mjHelper.Re_Oper(playidx, oper, bval, 0);
                        break;
                    case PaiOper.OPER_PIZI:
                    case PaiOper.OPER_LAIZIG:
                    case PaiOper.OPER_BUHUA:
                        // PIZI, LAIZIG and BUHUA tiles go to the flower area and also raise
                        // gangCnt, which is passed to the desk wall's ReConncet.
                        playerHuanSanZhang[playidx].Add(bval);
                        gangCnt++;
                        mjHelper.Re_Oper(playidx, oper, bval, 0);
                        break;
                }
            }
        }
        // tmp stays 100 unless waitfor > 1, when it becomes the local seat of the last log row; it
        // is passed to the discard area.
        byte tmp = 100;
        if (waitfor > 1)
        {
            tmp = arr[dachuArr[dachuArr.Count - 1][1]];
        }
        // When the local player must act on a fresh draw, one copy of that tile is removed from
        // the hand so waitoCnt can animate drawing it again.
        if (waitfor == 1)//弹出最后一张牌
        {
            for (int i = 0; i < mypai.Count; i++)
            {
                if (mypai[i] == lastpai)
                {
                    mypai.RemoveAt(i);
                    break;
                }
            }
        }
        playerHandsPai.ReConncet(hands, mypai);
        playerCpgPai.ReConnect(playerCpg, playerCpgoper);
        playerBuhuaPai.ReConncet(playerHuanSanZhang);
        // gangCnt counts every replayed gang and flower row.
        playerDeskPai.ReConncet(zhuangidx, saizi, leftNum, gangCnt, 0);
        playerDachupai.ReConncet(playerDachu, tmp);
        // mjHelper receives only the local hand and the local seat's melds.
        mjHelper.ReConncet(null, null, mypai, playerCpg[0], playerCpgoper[0]);
        StartCoroutine(waitoCnt(waitfor, lastpai, leftNum));
    }
    /// <summary>
    /// 重连等待梁到动画结束
    /// </summary>
    /// <param name="waitfor"></param>
    /// <param name="lastpai"></param>
    /// <param name="leftNum"></param>
    /// <returns></returns>
    IEnumerator waitoCnt(byte waitfor, byte lastpai, byte leftNum)
    {
        // Yields one frame at a time while a Liangdao animation is flagged, then after half a
        // second either redraws lastpai with options and an 8 second countdown (waitfor 1) or
        // sends a pass (waitfor 2); other values do nothing.
        while (inPlayLiangDao)
        {
            yield return 1;
        }
        yield return new WaitForSeconds(0.5f);
        if (waitfor == 1)
        {
            playerHandsPai.Qipai(0, PaiOper.OPER_FAPAI, lastpai);
            currDeskData.DeskLeftPai = leftNum;
            mjHelper.CheckOperZimo(lastpai, currDeskData.DeskLeftPai);
            uiGameOper.Self.CheckOper(false, lastpai);
            uiDaojishi.Self.ShowOper(2, 8f);
        }
        else if (waitfor == 2)
        {
            GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
        }
    }
    IEnumerator playSuanfenAni(SuanfenRet sf)
    {
        // Timeline: 1 s wait, reveal step 1 with a camera pan to the look-at tile if any, 2 s
        // hold, camera back and reveal step 2, then 0.5 s before the score panel.
        yield return new WaitForSeconds(1f);
        playerHandsPai.PlayDaoPaiAnim(1);

        if (playerHandsPai.GetLookAtPai() != null)
        {
            ctrCamera.LaiziBegin(playerHandsPai.GetLookAtPai().transform, 0.5f);
        }
        yield return new WaitForSeconds(2f);
        ctrCamera.LaiziEnd2(0.5f);
        playerHandsPai.PlayDaoPaiAnim(2);
        yield return new WaitForSeconds(0.5f);
        uiSuanfen.Self.ShowSuanfen(sf, true);
    }

    /// <summary>
    /// 重置玩家初始信息
    /// </summary>
    /// <param name="PlayerHandpai">玩家手牌</param>
    /// <param name="DeskPai">桌牌</param>
    public void G_SetLeftPai(List<byte>[] PlayerHandpai, List<byte>[] PlayeragangPai, List<byte> DeskPai, List<byte>[] PlayeranpuPai, byte[] lastpai)
    {
        // Forwards the end-of-round tile lists to the desk, hand and meld components; nothing here
        // keeps them.
        playerDeskPai.SetLeftPai(DeskPai);
        playerHandsPai.SetLeftPai(PlayerHandpai, PlayeranpuPai, lastpai);
        playerCpgPai.SetLeftPai(PlayeragangPai);
    }
    IEnumerator huanzhaung()
    {
        playerHandsPai.To3D();
        EffectHelper.Self.ShowEffect(EffectNameIndex.Huang, this.gameObject.transform, 5f);
        // A failure in HideCurrDachu is swallowed so the sequence still reaches the UI hiding one
        // second later.
        try
        {
            EffectHelper.Self.HideCurrDachu();
        }
        catch (Exception) { }
        yield return new WaitForSeconds(1f);
        uiGameOper.Self.Hide();
        uiGameOper.Self.HideAllTing();
    }

    IEnumerator playFanlaiziAni(byte pizi)
    {
        // Takes one tile from the wall head as the indicator, flips it, zooms the camera on it for
        // 2 s, then flags and re-sorts the local hand and shows the laizi panel; 4_11 is sent only
        // half a second after the panel appears.
        float aniDeltaTime = 0.7f;
        Transform headpos = playerDeskPai.Head.transform;
        playerDeskPai.Fapai(1, true);
        playerDeskPai.LaiziPi.PaiVal = pizi;
        playerDeskPai.LaiziPi.transform.position = headpos.position;
        playerDeskPai.LaiziPi.transform.rotation = headpos.rotation;
        playerDeskPai.LaiziPi.Visible = true;
        playerDeskPai.LaiziPi.PlayAni(MjAni.mjTurnOverAni, true);
        yield return new WaitForSeconds(aniDeltaTime);
        playerDeskPai.UpdateLaiziPos(true);
        yield return new WaitForSeconds(0.1f);
        ctrCamera.LaiziBegin(playerDeskPai.LaiziPi.transform, 0.5f);
        yield return new WaitForSeconds(2f);
        ctrCamera.LaiziEnd(0.5f);
        yield return new WaitForSeconds(0.5f);
        playerHandsPai.SetLaiziFlg(0);//本地排序牌配置
        playerHandsPai.SortHandsPai(0, true);//本地排序牌动画
        uiLaizi.Self.Show(currDeskData.LaiziArr, currDeskData.GangArr);
        yield return new WaitForSeconds(0.5f);
        GameMsg.Self.SendMsg_4_11();
    }
    IEnumerator playFapaiAni(byte zhuangIdx, byte[] saizi)
    {
        float aniDeltaTime = 0.1f;
        uiGameBegin.Self.Hide();
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 3; i++)
        {
            // Plays each seat's stored Piao result once before the deal.
            EffectHelper.Self.ShowOperEffect((byte)i, popList[i]);
        }
        popList = new PaiOper[3];
        yield return new WaitForSeconds(3f);
        uiUserinfo.Self.ShowUserBei(currDeskData.JiaBeiVal);
        yield return new WaitForSeconds(1f);
        deskSeat.ShowZhuang(zhuangIdx);

        SoundHelper.Self.PlaySound("begin");
        yield return new WaitForSeconds(0.5f);
        playerDeskPai.Show();
        // Only the first two dice values are shown; the 1.5 s animation matches the following
        // wait.
        ctrSaizi.Play(saizi[0], saizi[1], 1.5f, true);
        SoundHelper.Self.PlaySound("saizi");
        yield return new WaitForSeconds(1.5f);
        // Deals in seat order from the dealer: three passes of four tiles fill hand slots 1–12 of
        // each seat.
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                playerDeskPai.Fapai(4, true);
                playerHandsPai.Fapai(zhuangIdx, 1 + j * 4, 4);
                // zhuangIdx is reused as the current seat; after the nine steps above it is back
                // at the dealer.
                zhuangIdx = (byte)((zhuangIdx + 1) % 3);
                yield return new WaitForSeconds(aniDeltaTime);
            }
        }

        playerDeskPai.Fapai(0);
        playerDeskPai.Fapai(3);
        // The dealer then gets slots 13 and 0 and the other two seats slot 13, leaving the dealer
        // with 14 tiles and the others with 13.
        playerHandsPai.Fapai(zhuangIdx, 13, 1);
        playerHandsPai.Fapai(zhuangIdx, 0, 1);
        zhuangIdx = (byte)((zhuangIdx + 1) % 3);

        yield return new WaitForSeconds(aniDeltaTime);

        for (int i = 0; i < 2; i++)
        {
            playerDeskPai.Fapai(1, true);
            playerHandsPai.Fapai(zhuangIdx, 13, 1);
            zhuangIdx = (byte)((zhuangIdx + 1) % 3);
            yield return new WaitForSeconds(aniDeltaTime);
        }
        // 4_10 is sent after the deal, and the local hand is sorted one second later.
        GameMsg.Self.SendMsg_4_10();
        yield return new WaitForSeconds(1f);
        playerDeskPai.Hide();
        //本地摆牌
        playerHandsPai.SortHandsPai(0, false);
    }

    /// <summary>
    /// Animates a draw. Normal draws (oper 0) and HAIDILAO call Fapai with true; gang and flower
    /// replacements call it with false and refresh the laizi indicator. For the local seat it then
    /// checks options and starts the countdown.
    /// </summary>
    IEnumerator playQipaiAni(byte palyeridx, PaiOper oper, byte pai)
    {
        playerDachupai.ClearDachu();
        yield return 1;
        if (oper == 0)
        {
            playerDeskPai.Fapai(1, true);
            playerHandsPai.Qipai(palyeridx, oper, pai);
        }
        else if (oper == PaiOper.OPER_HAIDILAO)
        {
            playerDeskPai.Fapai(1, true);
            playerHandsPai.Qipai(palyeridx, oper, pai);//发牌完成后oper是摸打操作
            if (palyeridx == 0)
            {
                playerHandsPai.OpenEvents(false);
            }
        }
        else if (oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG
            || oper == PaiOper.OPER_PIZI || oper == PaiOper.OPER_LAIZIG || oper == PaiOper.OPER_BUHUA)
        {

            playerDeskPai.Fapai(1, false);
            playerDeskPai.UpdateLaiziPos(true);
            playerHandsPai.Qipai(palyeridx, oper, pai);
            if (palyeridx == 0)
            {
                //为了界面流畅临时屏蔽操作
                playerHandsPai.OpenEvents(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (palyeridx == 0)
        {
            // HAIDILAO uses its own check and offers claim-style options (CheckOper true); no
            // countdown is started here.
            if (oper == PaiOper.OPER_HAIDILAO)
            {
                mjHelper.CheckHaidinao(pai);
                uiGameOper.Self.CheckOper(true, pai);
            }
            else
            {
                if (Liangdao[0])
                {
                    mjHelper.CheckLiangGang(true, pai);
                }
                mjHelper.CheckOperZimo(pai, currDeskData.DeskLeftPai);
                if (!Liangdao[0]) mjHelper.Checkliangdao();
                uiGameOper.Self.CheckOper(false, pai);

                // Countdown length: 20 s when a declaration is possible, 12 s before declaring,
                // and after declaring 0.5 s with no options or 8 s otherwise.
                if (!canliangdao)
                {
                    if (!Liangdao[0])
                    {
                        uiDaojishi.Self.ShowOper(2, 12f); //正常摸牌时间
                    }
                    else if (mjHelper.CurrOper.Count == 0)
                    {
                        uiDaojishi.Self.ShowOper(2, 0.5f);//梁到通知摸牌时间
                    }
                    else
                    {
                        uiDaojishi.Self.ShowOper(2, 8f);//正常摸牌时间
                    }
                }
                else
                {
                    uiDaojishi.Self.ShowOper(2, 20f);//可以梁到摸牌时间
                }
                yield return new WaitForSeconds(0.2f);
                // Reopens input 0.2 s after the options appear, undoing the lock set in the gang
                // branch.
                playerHandsPai.OpenEvents(true);
            }
        }
    }
    IEnumerator playOperAni(byte playIndex, PaiOper oper, byte pai)
    {
        // Moves the operated tiles from hand to meld area and re-sorts. After one frame, if the
        // local player must discard, options are rechecked without HU and an 8 s countdown starts;
        // a PENG before declaring also rechecks Liangdao.
        playerHandsPai.HideOperPai(playIndex, oper, pai);
        playerCpgPai.ShowOper(playIndex, oper, pai, true);
        playerHandsPai.SortHandsPai(playIndex, false);//本地排序牌动画
        if (oper != PaiOper.OPER_BGANG)
            playerDachupai.Hide();    //被操作的牌需要删掉 如果是巴扛不能删
        yield return 1;
        if (playIndex == 0 && playerHandsPai.CanChupai)
        {
            mjHelper.CheckOperNoHu(currDeskData.DeskLeftPai);
            if (!Liangdao[0] && oper == PaiOper.OPER_PENG)
            {
                mjHelper.Checkliangdao();
            }
            uiGameOper.Self.CheckOper(false, pai);
            uiDaojishi.Self.ShowOper(2, 8f);
        }
        else if (playIndex != 0 && oper == PaiOper.OPER_BGANG)
        {
            // After another seat's BGANG, the local player is offered claims on that tile through
            // CheckOperQG.
            mjHelper.CheckOperQG(PaiArr.CurrDachuPai);
            uiGameOper.Self.CheckOper(true, pai);
        }
    }
    IEnumerator playDapaiAni(byte playIndex, byte val)
    {
        // Shared by local and remote discards: records the tile, moves it from hand to discard
        // area and re-sorts after 0.1 s. For another seat's discard the local player is offered
        // claims, plus the Liangdao gang check once declared.
        currDeskData.CurrPaiVal = val;
        playerHandsPai.Chupai(playIndex, val);
        playerDachupai.Chupai(playIndex, val);
        yield return new WaitForSeconds(0.1f);
        playerHandsPai.SortHandsPai(playIndex, !(playIndex == 0));//本地排序牌动画
        if (playIndex != 0)
        {
            if (Liangdao[0])
            {
                mjHelper.CheckLiangGang(false, val);
            }
            mjHelper.CheckOper(PaiArr.CurrDachuPai, currDeskData.DeskLeftPai);
            uiGameOper.Self.CheckOper(true, val);
        }
    }

    IEnumerator playLzgangAni(byte playIndex, PaiOper oper, byte pai)
    {
        // Same hand steps as playOperAni but the tile goes to the flower area, and no options are
        // checked.
        playerHandsPai.HideOperPai(playIndex, oper, pai);
        playerBuhuaPai.ShowOper(playIndex, oper, pai);
        playerHandsPai.SortHandsPai(playIndex, false);//本地排序牌动画
        yield return 1;
    }

    public int GetDeskNoShow(byte val)
    {
        return mjHelper.GetDeskNoShow(val);
    }

    /// <summary>
    /// Deactivating the GameObject also stops every coroutine running on this component, such as
    /// pending animations or waitoCnt.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

}
