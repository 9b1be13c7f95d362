/*
 * Sends signed form posts to the location, friend and money server addresses in GameConfig, parses
 * the replies with LitJson (or XmlDocument for the player-count list), and stores what it reads in
 * static lists and stores. Each public method starts a coroutine. That coroutine posts a WWWForm,
 * waits for it, then passes the reply text and the operation code to a parser that picks a branch
 * by that code. Outcomes reach the UI through the static events event_LBSoper and event_LeiDa.
 * Every request begins with the same seven fields arr0 to arr6. lbsMapOper sets Zoom and the own
 * position that the parsers later use to place each item on screen; until it runs they stay at 1
 * and 0.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Security.Cryptography;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 操作人附近
/// </summary>
public class LBSOper : MonoBehaviour
{
    /// <summary>
    /// Scratch reference reused by every parse loop: each new item is built here and filled field
    /// by field, so after a loop it points at the last item built.
    /// </summary>
    private MyLBSFrind myLBSFrind;

    /// <summary>
    /// Handlers receive an operation code, a status and a text; each parser below documents the
    /// code and status pairs it raises.
    /// </summary>
    public static event EventLBSoper event_LBSoper;

    /// <summary>
    /// Raised with 0 after radar info loads from the server and with 1 when SetLetDa falls back to
    /// defaults.
    /// </summary>
    public static event EventLeiDa event_LeiDa;

    /// <summary>
    /// Singleton slot filled in Awake; read through Self by other code.
    /// </summary>
    private static LBSOper self = null;

    public static LBSOper Self
    {
        get
        {
            return self;
        }
    }

    /// <summary>
    /// Only the first instance to wake becomes Self; later instances leave the slot unchanged.
    /// </summary>
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
    }

    /// <summary>
    /// 是否在超市下面载入成功
    /// </summary>
    public static bool LeiDa_Fail = false;
    /// <summary>
    /// 游戏列表人数
    /// </summary>
    public static Dictionary<int, string> gamePNum = new Dictionary<int, string>();

    /// <summary>
    /// Screen width passed to every jwToxs call in this class; this class only reads it.
    /// </summary>
    public static int NScreenWidth=0;
    /// <summary>
    /// Scale factor derived from the map zoom level in lbsMapOper and passed to jwToxs for every
    /// item placed on the map.
    /// </summary>
    private float Zoom=1f;

    /// <summary>
    /// LBS初始化地图，状态，范围人数查询
    /// </summary>
    /// <param name="oper">1初始化地图，2查找位置，3普通人数玩家列表，4宠物，5美女，6企拍馆</param>
    public void lbsMapOper(int oper,int mapzoom,int NormalScreenWidth)
    {
        // A lower zoom level gives a larger factor: 16 gives 1, 15 gives 2.5, 14 gives 5, 13 gives
        // 10 and 12 gives 25. Any other level leaves Zoom at its previous value.
        switch (mapzoom)
        {
            case 16:
                 Zoom = 1f;
                 break;
            case 15:
                 Zoom = 2.5f;
                 break;
            case 14:
                 Zoom = 5f;
                 break;
            case 13:
                 Zoom = 10f;
                 break;
            case 12:
                 Zoom = 25f;
                 break;
        }
        // float.Parse uses the current culture and throws if the stored text is not a number. The
        // parsed values become the origin for the distance and screen position of every item
        // parsed afterwards.
        myposx = float.Parse(UiFrmNewLBS.MyPosx);
        myposy = float.Parse(UiFrmNewLBS.MyPosy);
        // The search text and expiry are empty here, so for oper 1 arr9 and arr10 go out empty,
        // and for oper 3 only the radius is sent.
        StartCoroutine(GetLBSJson(oper, string.Empty, string.Empty));
    }

    /// <summary>
    /// LBS查找玩家请求
    /// </summary>
    /// <param name="oper"></param>
    /// <param name="Searchtyp">查找玩家昵称</param>
    /// <param name="failuretime">坐标过时时间，非负整数，单位小时</param>
    public void lbsDateOper(int oper,string Searchtyp,string failuretime = "")
    {
        // Unlike lbsMapOper, this leaves Zoom and the own position unchanged and forwards the
        // caller's strings, which oper 1 posts as arr9 and arr10 and oper 3 uses to choose
        // promotions over players.
        StartCoroutine(GetLBSJson(oper, Searchtyp, failuretime));
    }

    /// <summary>
    /// 静态方法接收当前自己的经度、纬度
    /// </summary>
    public static float myposx = 0;

    /// <summary>
    /// Paired with myposx; the parsers pass it to getdistance ahead of myposx, matching the
    /// posy-then-posx order used for each item.
    /// </summary>
    public static float myposy = 0;

    //__________________________________________________________________________________

    /// <summary>
    /// 雷达操作
    /// </summary>
    /// <param name="oper">arr0: 参数编号，整型:6获取雷达信息，7提高雷达等级，8领取铜币值</param>
    /// <param name="coinType">领取铜币类型,0玩家自己领取，1VIP领取，2年VIP领取，3钻石领取,4分享领取,5时时彩分享领取,6问卷分享领取</param>
    /// <param name="Fuid">分享目标uid</param>
    public void lbsLeidaOper(int oper,int coinType,string Fuid)
    {
        // Oper 6 goes through GameWWW.VelnetraWWW with downLeiDaXmlResult as the callback, so it
        // sets LeiDa_Fail and raises event_LeiDa. Every other oper goes to GetLeiDaJson, which
        // reports through event_LBSoper instead.
        if (oper == 6)
        {
            int time_server = MessageLogic.Time_Server;//时间
            // The digest input concatenates, with no separators, the same values that fill arr0 to
            // arr5 below and in the same order. It is then passed through
            // MessageDate.JalrevexPwdMd5 and posted as arr6.
            string md5 = oper.ToString() + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + time_server.ToString();
            md5 = MessageDate.JalrevexPwdMd5(md5);

            WWWForm form = new WWWForm();
            form.AddField("arr0", oper);
            form.AddField("arr1", Desk.Players[0].Uid);
            form.AddField("arr2", Desk.Players[0].sp);
            form.AddField("arr3", Desk.Players[0].pwdMd5);
            form.AddField("arr4", (int)Application.platform);
            form.AddField("arr5", time_server);
            form.AddField("arr6", md5);
            StartCoroutine(GameWWW.VelnetraWWW(GameConfig.URL_LBS_PHP, form, 5, 5f, 0, downLeiDaXmlResult, null));
        }
        else {
            StartCoroutine(GetLeiDaJson(oper, coinType, Fuid));
        }
    }

    /// <summary>
    /// Every path through this callback assigns LeiDaStore.MyLeidaInfo. A success stores the parsed
    /// reply and raises 0. A transport failure, a parse exception or a nonzero result goes to
    /// SetLetDa.
    /// </summary>
    void downLeiDaXmlResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
    {
        if (result == 0 && www.error == null)
        {
            LeiDaStore info = null;
            try
            {
                info = JsonMapper.ToObject<LeiDaStore>(www.text);
            }
            catch (Exception)
            {
                SetLetDa();
                return;
            }
            // The result arrives as text and only the exact string "0" counts as success.
            if (info.result == "0")
            {
                LeiDa_Fail = false;
                LeiDaStore.MyLeidaInfo = info;
                if (event_LeiDa != null)
                {
                    event_LeiDa(0);
                }
                // Records an analytics event carrying the radar level just loaded.
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs lbslevel "+info.level.level);
            }
            else
            {
                SetLetDa();
            }
        }
        else
        {
            SetLetDa();
        }
    }

    /// <summary>
    /// 没有加载成功针对当前注释的数据的预防
    /// </summary>
    void SetLetDa()
    {
        // Handlers of event_LeiDa(1) run before LeiDa_Fail and the fallback store are set below,
        // so during the call they still see the previous values.
        if (event_LeiDa != null)
        {
            event_LeiDa(1);
        }
        LeiDa_Fail = true;
        LeiDaStore a = new LeiDaStore();
        a.arr0 = string.Empty;
        a.arr1 = string.Empty;
        a.msg = string.Empty;
        a.result = string.Empty;

        // Fallback values: current level 1 with radius 0, next level 2 with radius 1. The radius
        // is what iFBHDOper oper 2 and GetLBSJson oper 3 post as arr9.
        a.level.friends_limit = 5;
        a.level.level = 1;
        a.level.get_num = 5;
        a.level.radii = 0;
        a.level.god = 10;

        a.uplevel.friends_limit = 10;
        a.uplevel.level = 2;
        a.uplevel.get_num =10;
        a.uplevel.radii = 1;
        a.uplevel.god = 20;

        LeiDaStore.MyLeidaInfo = a;
    }

    //_________________________________________________________________________________

    /// <summary>
    /// 发布或读取活动
    /// </summary>
    /// <param name="oper"> arr0: 参数编号，整型:1发布 2获取附近活动列表</param>
    public void FBHDOper(int oper, FBHDItem val)
    {
        // The outcome arrives later through event_LBSoper, raised from getFBHDJson.
        StartCoroutine(iFBHDOper(oper, val));
    }

    IEnumerator iFBHDOper(int oper, FBHDItem val)
    {
        int time_server = MessageLogic.Time_Server; //时间
        string md5 = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + time_server.ToString();
        md5 = MessageDate.JalrevexPwdMd5(md5);
        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", time_server);
        form.AddField("arr6", md5);
        // Oper 1 posts the activity's own fields as arr7 to arr15. Oper 2 posts the own position
        // text and the current radar radius. Any other oper posts only the common fields.
        if (oper == 1)
        {
            form.AddField("arr7", val.HDType);

            form.AddField("arr8", val.Name);
            form.AddField("arr9", val.Phone);
            form.AddField("arr10", val.Address);
            form.AddField("arr11", val.Detail);
            form.AddField("arr12", val.DayNum);

            form.AddField("arr13", val.Myjd);
            form.AddField("arr14", val.Mywd);
            form.AddField("arr15", val.memlv);
        }
        else if (oper == 2)
        {
            form.AddField("arr7", UiFrmNewLBS.MyPosx);
            form.AddField("arr8", UiFrmNewLBS.MyPosy);
            // The radius is whatever the last radar load, or SetLetDa's fallback, left in
            // LeiDaStore.MyLeidaInfo.
            form.AddField("arr9", LeiDaStore.MyLeidaInfo.level.radii);
        }
        WWW www = new WWW(GameConfig.URL_FBHD, form);
        yield return www;
        // A transport error or an empty reply ends the coroutine without raising any event.
        if (www.error == null&&www.text!=string.Empty)
        {
            getFBHDJson(www.text, oper, val);
        }
    }

    /// <summary>
    /// Oper 1 reports code 300 for HDType 0 and 301 for HDType 1, with status 1 and the server
    /// message on result "0". Otherwise it reports status 2 with the server message, or the
    /// missing-connection text if parsing throws. Any other HDType raises nothing.
    /// </summary>
    void getFBHDJson(string json, int oper, FBHDItem val)
    {
        if (oper == 1)
        {
           if (val.HDType == 0)//非一元排赛
            {
                 BaseJsonObj info = null;
                try
                {
                    info = JsonMapper.ToObject<BaseJsonObj>(json);
                }
                catch (Exception)
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(300, 2, ConstString.Constring.strMissConnaction);
                    }
                    return;
                }
                if (info.result == "0")
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(300, 1, info.msg);
                    }
                }
                else
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(300, 2, info.msg);
                    }
                }
            }
            else if (val.HDType == 1)//一元排赛
            {
                BaseJsonObj info = null;
                try
                {
                    info = JsonMapper.ToObject<BaseJsonObj>(json);
                }
                catch (Exception)
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(301, 2, ConstString.Constring.strMissConnaction);
                    }
                    return;
                }
                if (info.result == "0")
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(301, 1, info.msg);
                    }
                }
                else
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(301, 2, info.msg);
                    }
                }
            }
        }
        else if (oper == 2)
        {
            // Called before the reply is parsed, so it runs even when parsing fails.
            MapItems.Self.MapItemsAdd(3);
            NearHD info = null;
            try
            {
                info = JsonMapper.ToObject<NearHD>(json);
            }
            catch (Exception)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(31, 1, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            if (info.result == "0")
            {
                if (info.acts != null)
                {
                    try
                    {
                        for (int i = 0; i < info.acts.Length; i++)
                        {
                            // Acts with an empty detail string build no item.
                            if (info.acts[i].detail != string.Empty)
                            {
                                myLBSFrind = new MyLBSFrind(3);
                                myLBSFrind.posx = float.Parse(info.acts[i].jingd);
                                myLBSFrind.posy = float.Parse(info.acts[i].weid);

                                // The screen position is computed from the own position, Zoom and
                                // NScreenWidth. The distance is taken with the item's posy and
                                // posx followed by the own posy and posx.
                                myLBSFrind.posV2 = myLBSFrind.jwToxs(myposx, myposy, Zoom, NScreenWidth);
                                myLBSFrind.distance = GetDistance.getdistance(myLBSFrind.posy, myLBSFrind.posx, myposy, myposx);

                                myLBSFrind.uid = info.acts[i].uid;
                                myLBSFrind.ActName = info.acts[i].actname;
                                myLBSFrind.phone = info.acts[i].tel;
                                myLBSFrind.Addr = info.acts[i].addr;

                                // The detail is split on any character of the separator string,
                                // with empty pieces dropped. Pieces 1 to 5 are read, so fewer than
                                // six pieces throws IndexOutOfRangeException, which the catch
                                // below turns into event code 31.
                                string[] iny = info.acts[i].detail.Split("υσξ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                myLBSFrind.head = iny[2];//异性排赛比赛头像id
                                myLBSFrind.viplv = iny[4];//异性排赛比赛VIP等级
                                myLBSFrind.nick = iny[1];//异性排赛比赛昵称
                                myLBSFrind.msg = iny[5];//异性排赛比赛内容
                                myLBSFrind.stime = info.acts[i].stime.ToString();//发布时间
                                myLBSFrind.Ptime = info.acts[i].otime.ToString();//发布到过期时间
                                myLBSFrind.Type = 3;
                                // The literal text "null" in piece 3 means no custom head, so
                                // newhead is left unset.
                                if (iny[3] != "null")
                                {
                                    myLBSFrind.newhead = iny[3];
                                }
                            }
                            // Sorts by Ptime parsed as an integer, descending: Ptime "200" sorts
                            // ahead of "100". A non-numeric Ptime throws and lands in the catch
                            // below.
                            MyLBSFrind.MyHDlist.Sort(delegate(MyLBSFrind a, MyLBSFrind b)
                            {
                                return int.Parse(b.Ptime) - int.Parse(a.Ptime);
                            });
                        }
                    }
                    catch (Exception)
                    {
                        // An exception anywhere in the loop stops processing of the remaining
                        // acts. Items already built before it are kept.
                        if (event_LBSoper != null)
                        {
                            event_LBSoper(31, 1, string.Empty);
                        }
                    }
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(31, 1, string.Empty);
                    }
                }
                if (event_LBSoper != null)
                {
                    event_LBSoper(31, 1, string.Empty);
                }
            }
            else
            {
                // A nonzero result reports code 31 with status 2 and the server's message.
                if (event_LBSoper != null)
                {
                    event_LBSoper(31, 2, info.msg);
                }
            }
        }
    }

    #region LBS_请求JSON数据
    //福利
    IEnumerator GetLeiDaJson(int oper, int coinType, string Fuid)
    {
        // Same signing scheme as lbsLeidaOper, with this call's oper as arr0 and as the first part
        // of the digest.
        int time_server = MessageLogic.Time_Server; //时间
        string md5 = oper + Desk.Players[0].Uid.ToString()  + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + time_server.ToString();
        md5 = MessageDate.JalrevexPwdMd5(md5);
        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", time_server);
        form.AddField("arr6", md5);
        // Oper 7 adds coinType as arr7 and oper 8 adds Fuid as arr7; oper 6 sends only the common
        // fields.
        if (oper == 7)
        {
            form.AddField("arr7", coinType);
        }
        if (oper == 8)
        {
            form.AddField("arr7", Fuid);
        }
        WWW www = new WWW(GameConfig.URL_LBS_PHP, form);
        yield return www;
        // A transport error or an empty reply raises nothing and leaves MyLeidaInfo unchanged.
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                LeiDaJson(www.text, oper, coinType);
            }
        }
    }

    void LeiDaJson(string json, int oper, int coinType)
    {
        // Oper 6 here only replaces MyLeidaInfo on result "0" and raises no event, unlike the
        // callback path in downLeiDaXmlResult.
        if (oper == 6)
        {
            LeiDaStore info = null;
            try
            {
                info = JsonMapper.ToObject<LeiDaStore>(json);
            }
            catch (Exception)
            {
                return;
            }
            if (info.result == "0")
            {
                LeiDaStore.MyLeidaInfo = info;
            }
        }
        else if (oper == 7)
        {
            LeiDaStore info = null;
            try
            {
                info = JsonMapper.ToObject<LeiDaStore>(json);
            }
            catch (Exception)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(7, 2, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            if (info.result == "0")
            {
                // A successful upgrade reply replaces the whole radar store, so later radius reads
                // use the new level.
                LeiDaStore.MyLeidaInfo = info;
                if (event_LBSoper != null)
                {
                    event_LBSoper(7, 1, info.msg);
             }
            }
            else
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(7, 2, info.msg);
                }
            }
        }
        else if (oper == 8)
        {
            
            JianJinbiObj info = null;
            try
            {
                info = JsonMapper.ToObject<JianJinbiObj>(json);
            }
            catch (Exception)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(8, 2, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            // Oper 8 has three outcomes. Result "0" sends status 1 with get_coin as text, "121"
            // sends status 121 with empty text, and any other result sends status 2 with the
            // message.
            if (info.result == "0")
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(8, 1, info.get_coin.ToString());
                }
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs GetCoin" );
            }
            else if (info.result == "121")
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(8, 121, string.Empty);
                }
            }
            else {
                if (event_LBSoper != null)
                {
                    event_LBSoper(8, 2, info.msg);
                }
            }
                
        }
    }

    #region 请求返回数据

    /// <summary>
    /// Every oper posts the own position text as arr7 and arr8 after the common fields. The extra
    /// fields depend on oper.
    /// </summary>
    IEnumerator GetLBSJson(int oper, string Searchtyp, string failuretime)
    {
        int time_server = MessageLogic.Time_Server; //时间
        string md5 = oper + Desk.Players[0].Uid.ToString()  + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + time_server.ToString();
        md5 = MessageDate.JalrevexPwdMd5(md5);
        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", time_server);
        form.AddField("arr6", md5);

            form.AddField("arr7", UiFrmNewLBS.MyPosx);
            form.AddField("arr8", UiFrmNewLBS.MyPosy);
            // Oper 1 adds the search text, the expiry, the player's sex as an integer and the coin
            // amount as text.
            if (oper == 1)
            {
                form.AddField("arr9", Searchtyp);
                form.AddField("arr10", failuretime);
                form.AddField("arr11", (int)Desk.Players[0].Usex);
                form.AddField("arr12", Desk.Players[0].m_Coin0.ToString());
            }
            else if (oper == 3)
            {
                // Oper 3 always adds the radar radius as arr9. With a non-empty search it then
                // appends a second arr9 of 0 and an arr10 of 1, since WWWForm.AddField appends
                // rather than replaces.
                form.AddField("arr9", LeiDaStore.MyLeidaInfo.level.radii);
                if (Searchtyp != string.Empty)
                {
                    form.AddField("arr9", 0);
                    form.AddField("arr10", 1);
                }
            }
            else if (oper == 4)
            {
                form.AddField("arr9", Searchtyp);
                form.AddField("arr10", 0);
            }

        WWW www = new WWW(GameConfig.URL_LBS_PHP, form);
        yield return www;
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                // Oper 3 passes the search text through, so JsonToObjectADD chooses promotions
                // when it is non-empty and players when empty. Oper 4 always passes empty text.
                // Oper 1 goes to JsonToObject. Any other oper parses nothing.
                if (oper == 3 || oper == 4)
                {
                    if (oper == 3)
                    {
                        JsonToObjectADD(www.text, oper, Searchtyp);
                    }
                    else if (oper == 4)
                    {
                        JsonToObjectADD(www.text, oper, string.Empty);
                    }
                }
                else if (oper == 1)
                {
                    JsonToObject(www.text, oper, Searchtyp, failuretime);
                }
            }
        }
        else
        {
            // On a transport error a tip with the missing-connection text is shown, and
            // girl_OnOperRet is subscribed so that dismissing it closes the LBS frame.
            UIFrmGirlTips girl = UIManage.Self.GetFrm<UIFrmGirlTips>();
            girl.Show(2, ConstString.Constring.strMissConnaction,1);
            girl.OnOperRet+=new UIFrmOperRet(girl_OnOperRet);
        }
    }

    /// <summary>
    /// Result "0" reports code 11 when a search text was sent and code 1 with the server message
    /// otherwise. Failures report code 1 with status 2.
    /// </summary>
    void JsonToObject(string json, int oper, string searchtype, string failuretime)//初始化LBS
    {
        if (oper == 1)
        {
            BaseJsonObj info = null;
            try
            {
                info = JsonMapper.ToObject<BaseJsonObj>(json);
            }
            catch (Exception)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(1, 2, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            if (info.result == "0")
            {
                if (searchtype != string.Empty)
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(11, 1, string.Empty);
                    }
                }
                else
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(1, 1, info.msg);
                    }
                }
            }
            else
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(1, 2, info.msg);
                }
            }
        }
    }

    void JsonToObjectADD(string json, int oper, string searchtype)
    {
        if (oper == 3)//玩家
        {
            if (searchtype == string.Empty)
            {
                // Player branch. Map items of kind 1 are added before parsing, and the outcome is
                // reported as code 30.
                MapItems.Self.MapItemsAdd(1);
                NearPlayer info = null;
                try
                {
                    info = JsonMapper.ToObject<NearPlayer>(json);
                }
                catch (Exception)
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(30, 1, ConstString.Constring.strMissConnaction);
                    }
                    return;
                }
                // Result "0" with a null userarr falls to the else branch and reports status 2
                // with the message.
                if (info.result == "0" && info.userarr != null)
                {
                        for (int i = 0; i < info.userarr.Length; i++)
                        {
                            // Skips uids already present, found through FindItemByUid, and the
                            // local player's own uid, compared as text.
                            if (MyLBSFrind.FindItemByUid(info.userarr[i].id) == null)
                            {
                                if (info.userarr[i].id != Desk.Players[0].Uid.ToString())
                                {
                                    myLBSFrind = new MyLBSFrind(1);
                                    myLBSFrind.uid = info.userarr[i].id;
                                    // A missing sex field defaults to 2.
                                    if (info.userarr[i].sex == null)
                                    {
                                        myLBSFrind.sex = 2;
                                    }
                                    else
                                    {
                                        myLBSFrind.sex = int.Parse(info.userarr[i].sex);
                                    }
                                    myLBSFrind.posx = float.Parse(info.userarr[i].j);
                                    myLBSFrind.posy = float.Parse(info.userarr[i].w);

                                    myLBSFrind.posV2 = myLBSFrind.jwToxs(myposx, myposy, Zoom, NScreenWidth);
                                    myLBSFrind.distance = GetDistance.getdistance(myLBSFrind.posy, myLBSFrind.posx, myposy, myposx);
                                    myLBSFrind.Type = 1;
                                }
                            }
                        }
                        // Drops entries whose uid belongs to a confirmed friend (isFriend == 1).
                        // The i-- after RemoveAt re-checks the element that slid into slot i: with
                        // [A,B,C] and B a friend, removing at 1 gives [A,C], and C is then checked
                        // at index 1.
                        if (MyLBSFrind.MyLBSFrindlist.Count != 0)
                        {
                            for (int i = 0; i < MyLBSFrind.MyLBSFrindlist.Count; i++)
                            {
                                foreach (MyFriendStore item in MyFriendStore.myfriendlist)
                                {
                                    if (MyLBSFrind.MyLBSFrindlist[i].uid == item.uid&&item.isFriend==1)
                                    {
                                        MyLBSFrind.MyLBSFrindlist.RemoveAt(i);
                                        i--;
                                        break;
                                    }
                                }
                            }
                        }
                        // Ascending by distance truncated to int, so 3.1 and 3.9 compare equal and
                        // their relative order is not fixed by List.Sort.
                        MyLBSFrind.MyLBSFrindlist.Sort(delegate(MyLBSFrind a, MyLBSFrind b)
                        {
                            return (int)((MyLBSFrind)a).distance - ((int)((MyLBSFrind)b).distance);
                        });
                            if (event_LBSoper != null)
                            {
                                event_LBSoper(30, 1, string.Empty);
                            }
                }
                else
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(30, 2, info.msg);
                    }
                }
            }
            else
            {
                // Promotion branch, taken when oper 3 carried a search text. It adds map items of
                // kind 3 and reports code 31.
                MapItems.Self.MapItemsAdd(3);
                NearPromotional info = null;
                try
                {
                    info = JsonMapper.ToObject<NearPromotional>(json);
                }
                catch (Exception)
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(31, 1, ConstString.Constring.strMissConnaction);
                    }
                    return;
                }
                if (info.result == "0")
                {
                    if (info.userarr != null)
                    {
                        for (int i = 0; i < info.userarr.Length; i++)
                        {
                            bool lo=false;
                            // A promotion is treated as already known when its t equals the stime
                            // of any entry in MyHDlist.
                            foreach (var item in MyLBSFrind.MyHDlist)
                            {
                                if (info.userarr[i].t == item.stime)
                                {
                                    lo = true;
                                    break;
                                }
                            }
                            if (!lo)
                            {
                                myLBSFrind = new MyLBSFrind(3);

                                myLBSFrind.posx = float.Parse(info.userarr[i].j);
                                myLBSFrind.posy = float.Parse(info.userarr[i].w);

                                myLBSFrind.posV2 = myLBSFrind.jwToxs(myposx, myposy, Zoom, NScreenWidth);
                                myLBSFrind.distance = GetDistance.getdistance(myLBSFrind.posy, myLBSFrind.posx, myposy, myposx);

                                // Same separator split as the activity detail, but only pieces 0
                                // and 1 are read, so at least two non-empty pieces are needed.
                                string[] iny = info.userarr[i].s.Split("υσξ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                myLBSFrind.nick = iny[0];//异性排赛比赛昵称
                                myLBSFrind.msg = iny[1];//异性排赛比赛内容
                                myLBSFrind.stime = info.userarr[i].t;//发布时间
                                myLBSFrind.Ptime = info.userarr[i].ot;//发布到过期时间
                                myLBSFrind.Type = 3;
                            }
                        }

                        if (event_LBSoper != null)
                        {
                            event_LBSoper(31, 1, string.Empty);
                        }
                    }
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(31, 1, string.Empty);
                    }
                }
                else
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(31, 2, info.msg);
                    }
                }
            }
        }
        else if (oper == 4)//超市
        {
            // Map items of kind 2 are added before parsing; the outcome is reported as code 4.
            MapItems.Self.MapItemsAdd(2);
            NearHouse info = null;
            try
            {
                info = JsonMapper.ToObject<NearHouse>(json);
            }
            catch (Exception)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(4, 1, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            if (info.result == "0")
            {
                #region 企拍馆数据
                // Places are matched against MyQPSlist by name, and a new item is built only for
                // names not yet listed. These items get QPSVIP 0.
                for (int i = 0; i < info.placearr.Length; i++)
                {
                    bool bl = false;
                    foreach (var item in MyLBSFrind.MyQPSlist)
                    {
                        if (item.nick==info.placearr[i].name)
                        {
                            bl = true;
                            break;
                        }
                    }
                    if (!bl)
                    {
                        myLBSFrind = new MyLBSFrind(2);
                        myLBSFrind.Type = 2;
                        myLBSFrind.nick = info.placearr[i].name;
                        myLBSFrind.msg = info.placearr[i].address;
                        myLBSFrind.phone = info.placearr[i].telephone;

                        // The location text is split on commas, the first part giving posx and the
                        // second posy: "120.5,30.25" gives posx 120.5 and posy 30.25.
                        string[] str = info.placearr[i].location.Split(new char[] { ',' });
                        myLBSFrind.posx = float.Parse(str[0]);
                        myLBSFrind.posy = float.Parse(str[1]);

                        myLBSFrind.posV2 = myLBSFrind.jwToxs(myposx, myposy, Zoom, NScreenWidth);
                        myLBSFrind.distance = GetDistance.getdistance(myLBSFrind.posy, myLBSFrind.posx, myposy, myposx);
                        myLBSFrind.QPSVIP = 0;
                    }
                }
                #endregion
                #region 企拍馆企坞派发数据
                for (int i = 0; i < info.acts.Length; i++)
                {
                    // Acts with a non-empty detail become kind 2 items with QPSVIP 1. Their detail
                    // is read like the activity detail in getFBHDJson.
                    if (info.acts[i].detail != string.Empty)
                    {
                        myLBSFrind = new MyLBSFrind(2);

                        myLBSFrind.posx = float.Parse(info.acts[i].jingd);
                        myLBSFrind.posy = float.Parse(info.acts[i].weid);

                        myLBSFrind.posV2 = myLBSFrind.jwToxs(myposx, myposy, Zoom, NScreenWidth);
                        myLBSFrind.distance = GetDistance.getdistance(myLBSFrind.posy, myLBSFrind.posx, myposy, myposx);

                        myLBSFrind.uid = info.acts[i].uid;
                        myLBSFrind.ActName = info.acts[i].actname;
                        myLBSFrind.phone = info.acts[i].tel;
                        myLBSFrind.Addr = info.acts[i].addr;

                        string[] iny = info.acts[i].detail.Split("υσξ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        myLBSFrind.head = iny[2];//异性排赛比赛头像id
                        myLBSFrind.viplv = iny[4];//异性排赛比赛VIP等级
                        myLBSFrind.nick = iny[1];//异性排赛比赛昵称
                        myLBSFrind.msg = iny[5];//异性排赛比赛内容
                        myLBSFrind.stime = info.acts[i].stime.ToString();//发布时间
                        myLBSFrind.Ptime = info.acts[i].otime.ToString();//发布到过期时间
                        myLBSFrind.Type = 2;
                        myLBSFrind.QPSVIP = 1;
                        if (iny[3] != "null")
                        {
                            // Unlike the activity branch, the head id is prefixed with the uid:
                            // uid "55" and piece "7" give "55_7".
                            myLBSFrind.newhead =info.acts[i].uid+"_"+ iny[3];
                        }
                    }
                }
                #endregion

                // Descending QPSVIP puts all items with 1 ahead of those with 0.
                MyLBSFrind.MyQPSlist.Sort(delegate(MyLBSFrind a, MyLBSFrind b)
                {
                    return b.QPSVIP - a.QPSVIP;
                });

                // bw becomes the index of the first QPSVIP 0 item. For [1,1,0,0,0], bw is 2, so
                // indices 2 to 4 and then 0 to 1 are each sorted by distance. If no item has 0, bw
                // stays 0, the first Sort covers the whole list and the second covers nothing.
                int bw=0 ;

                for (int i = 0; i < MyLBSFrind.MyQPSlist.Count; i++)
                {
                    if (MyLBSFrind.MyQPSlist[i].QPSVIP == 0)
                    {
                        bw = i;
                        break;
                    }
                }
                MyLBSFrind.MyQPSlist.Sort(bw, MyLBSFrind.MyQPSlist.Count - bw, new disCompare());
                MyLBSFrind.MyQPSlist.Sort(0, bw, new disCompare());

                    if (event_LBSoper != null)
                    {
                        event_LBSoper(4, 1, string.Empty);
                    }
                    
            }
            else
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(4, 2, info.msg);
                }

            }
        }
    }
    /// <summary>
    /// Orders by float distance, nearest first, using CompareTo rather than truncation.
    /// </summary>
    private class disCompare: IComparer<MyLBSFrind>
    {
        public int Compare(MyLBSFrind a, MyLBSFrind b)
        {
            return a.distance.CompareTo(b.distance);
        }
    }

    

    #endregion
    #endregion


    #region 请求返回数据
    /// <summary>
    /// 玩家互动关系处理
    /// </summary>
    /// <param name="oper"> arr0: 参数编号，整型:2查看玩家并获取铜币、发消息、赠送铜币 3提交背单词 5获取关注列表 6获取粉丝列表 8获取金币 9查看玩家详细</param>
    ///arr7: 目标玩家ID，oper=2、3查看玩家并获取铜币、提交背单词、oper=9查看玩家详细
    ///=5获取某时间后的关注列表 0.XX从某时间开始
    ///=6获取某时间后的粉丝列表0.XX从某时间开始
    ///=8领取金币时传入0，全部领取（发消息、赠送铜币）使用道具
    ///arr8: 私信内容，oper=5时
    ///arr9: 赠送道具ID，oper=5时使用道具
    ///arr10: 课程类型 ，oper=3时使用，
    ///Math.floor(类型数)，如1.2表示时间类型 .2表示时长类型
    ///arr11: 是否赠送使用道具 0不赠送，1赠送
    public void FriendOper(int oper, string fuid, string sms, ShopItem val)
    {
        // Only replies to opers 5 and 6 are parsed after the post; other opers have no reply
        // handling.
        StartCoroutine(Requstjson(oper, fuid, sms, val));
    }

    IEnumerator Requstjson(int oper, string arr7, string sms, ShopItem val)
    {
        int time_server = MessageLogic.Time_Server; //时间
        string md5 = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + time_server.ToString();
        md5 = MessageDate.JalrevexPwdMd5(md5);
        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", time_server);
        form.AddField("arr6", md5);
        // Only opers 2, 3, 5, 6, 8 and 9 carry arr7. Oper 5 also reads val.Itemid, so it needs a
        // non-null val, and oper 9 adds arr8 of 1.
        if (oper == 2 || oper == 3 || oper == 5 || oper == 6 || oper == 8 || oper == 9)
        {
            form.AddField("arr7", arr7);
            if (oper == 5)
            {
                form.AddField("arr8", sms);
                form.AddField("arr9", val.Itemid);
                form.AddField("arr10", "1");
                form.AddField("arr11", 1);
            }
            else if (oper == 9)
            {
                form.AddField("arr8", 1);
            }
        }
        WWW www = new WWW(GameConfig.URL_Friend, form);
        yield return www;
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                if (oper == 5 || oper == 6)
                {
                    ResolveJson(www.text, oper, val);
                }
            }
        }
        else
        {
            UIFrmGirlTips girl = UIManage.Self.GetFrm<UIFrmGirlTips>();
            girl.Show(2, ConstString.Constring.strMissConnaction, 1);
            girl.OnOperRet+=new UIFrmOperRet(girl_OnOperRet);
        }
    }

    /// <summary>
    /// The tip's returned value is ignored; any return closes the LBS frame.
    /// </summary>
    void girl_OnOperRet(int val)
    {
        UiFrmNewLBS lbs = UIManage.Self.GetFrm<UiFrmNewLBS>();
        lbs.Sm_click_Close();
    }

    void ResolveJson(string json, int oper, ShopItem val)
    {
        // Oper 5 replies are received but nothing is done with them.
        if (oper == 5)
        {
        }
        else if (oper == 6)
        {
            jdUidinfor info = null;
            try
            {
                info = JsonMapper.ToObject<jdUidinfor>(json);
            }
            catch (Exception)
            {
                    // On a parse failure the kind 1 map items are still added, and the failure is
                    // reported with status 1.
                    MapItems.Self.MapItemsAdd(1);
                if (event_LBSoper != null)
                {
                    event_LBSoper(6, 1, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            // The reply's arr0 must echo "6", otherwise nothing is raised.
            if (oper.ToString() == info.arr0)
            {
                if (info.result == "0")
                {
                        // Profile fields are copied onto the first list entry with a matching uid;
                        // uids not in MyLBSFrindlist are ignored. An empty arr8 on result "0"
                        // raises no event.
                        if (info.arr8.Length > 0)
                        {
                            foreach (var item in info.arr8 )
                            {
                                foreach (var item2 in MyLBSFrind.MyLBSFrindlist)
                                {
                                    if (item.uid==item2.uid )
                                    {
                                        item2.head = item.head;
                                        item2.nick = item.nick;
                                        item2.sex = int.Parse(item.sex);
                                        item2.viplv = item.viplv;
                                        item2.game = item.game;
                                        item2.uinfo = item.uinfo;
                                        item2.charm = item.jfen;
                                        item2.coin = item.coin1;
                                        item2.sign = item.uinfo;
                                        item2.sex = int.Parse(item.sex);
                                        // A headindx above 0 sets newhead to the uid, an
                                        // underscore and the index, for example "12_3". int.Parse
                                        // throws if the field is not numeric.
                                        if (int.Parse(item.headindx) > 0)
                                        {
                                            item2.newhead = item.uid + "_" + item.headindx;
                                        }
                                        break;
                                    }
                                }            
                            }
                                if (event_LBSoper != null)
                                {
                                    event_LBSoper(6, 1, string.Empty);
                                }
                        }
                }
                else
                {
                    if (event_LBSoper != null)
                    {
                        event_LBSoper(6, 2, info.msg);
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 操作金币、铜币接口
    /// </summary>
    /// <param name="oper">1消费铜币，2充值铜币，3提高铜币，4消费金币，5充值金币，6查询余额</param>
    public void MoneyOper(int oper, long val)
    {
        // The reply is handled by MoneyFWQResolveJson only when oper is 3.
        StartCoroutine(MoneyFWQ(oper, val));
    }

    #region 接口
    #region 请求
    IEnumerator MoneyFWQ(int oper, long val)
    {
        int time_server = MessageLogic.Time_Server; //时间
        // The form always carries 6 as arr0 and in the digest. oper only chooses how
        // MoneyFWQResolveJson reads the reply.
        string skey = MessageDate.JalrevexPwdMd5(6 + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + time_server.ToString());
        WWWForm form = new WWWForm();
        form.AddField("arr0", 6);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", time_server);
        form.AddField("arr6", skey);
        WWW www = new WWW(GameConfig.URL_MoneyCost, form);
        // Waits in one-second steps while www is null, for at most 10 steps. If the steps run out
        // or an error is already set, code 90 status 3 is raised and the coroutine ends.
        int maxWait = 10;
        while (maxWait > 0 && www == null)
        {
            yield return new WaitForSeconds(1.0f);
            maxWait--;
        }
        if (maxWait < 1 || www.error != null)
        {

            if (event_LBSoper != null)
            {
                event_LBSoper(90, 3, ConstString.Constring.strMissConnaction);
            }
            yield break;
        }

        yield return www;
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                MoneyFWQResolveJson(www.text, oper);
            }
        }
        else
        {
            // A transport error here records an analytics event and shows a tip, but raises no
            // event_LBSoper.
            velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs baicaishen err");
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strMissConnaction,1);
        }
    }

    #region 返回数据
    /// <summary>
    /// 财神企坞派发操作
    /// </summary>
    /// <param name="oper">参数编号，整型:3摇奖，5查询企坞次数</param>
    void MoneyFWQResolveJson(string json, int oper)
    {
        // Maps ret to statuses for code 90. ret 0 gives 1 with "value_type", for example value 50
        // and type 2 give "50_2". ret 1 gives 2 and ret 2 gives 3, both with the message. Any
        // other ret or a parse failure gives 4 with the missing-connection text.
        if (oper == 3)
        {
            CaishenJsonObj info = null;
            try
            {
                info = JsonMapper.ToObject<CaishenJsonObj>(json);
            }
            catch (Exception)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(90, 4, ConstString.Constring.strMissConnaction);
                }
                return;
            }
            if (info.ret == 0)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs baicaishen_win");
                string sinfo = info.value + "_" + info.type;
                if (event_LBSoper != null)
                {
                    event_LBSoper(90, 1, sinfo);
                }//仓数量_摇奖结果
            }
            else if (info.ret == 1)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs baicaishen_lose");
                if (event_LBSoper != null)
                {
                    event_LBSoper(90, 2, info.msg);
                }
            }
            else if (info.ret == 2)
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(90, 3, info.msg);
                }
            }
            else
            {
                if (event_LBSoper != null)
                {
                    event_LBSoper(90, 4, ConstString.Constring.strMissConnaction);
                }
            }
        }
    }
    #endregion

    #endregion
    #endregion



    #region 游戏中获取同时在玩人数
    public void getGameNum()
    {
        // Requests only while the dictionary is empty, so once filled it is not refreshed by this
        // method. The coroutine runs on UIManage.Self rather than on this component.
        if (gamePNum.Count == 0)
            UIManage.Self.StartCoroutine(GameWWW.VelnetraWWW(GameConfig.URL_GetgameNum, null, 5, 5.0f, 0, GetGamenum, null));
    }

    void GetGamenum(int result, float btime, float etime, float delaytime, WWW www, object arg)
    {
        if (result == 0 && www.error == null && www.text != null && www.text.Length > 0)
        {
            // Cleared and rebuilt from each reply. XmlResolver is null, so no external resources
            // are resolved while loading.
            gamePNum.Clear();
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(www.text);
            XmlNodeList listchild = xml.SelectSingleNode("//root").ChildNodes;
            for (int i = 0; i < listchild.Count; i++)
            {
                // Only children named g are read. For a child with gid "3" and gn "120",
                // gamePNum[3] = "120". A repeated gid keeps its first value.
                if (listchild[i].Name == "g")
                {
                    int gid = int.Parse(listchild[i].Attributes["gid"].Value);
                    string num = listchild[i].Attributes["gn"].Value;
                    if (!gamePNum.ContainsKey(gid))
                    {
                        gamePNum.Add(gid, num);
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 时间日期转化转换为时间戳
    /// 1、负数的部分会有错误，应大于1970.1.1!!!
    /// </summary>
    /// <param name="time">日期</param>
    /// <returns>时间戳</returns>
    public static int ConvertDateTimeInt(DateTime time)
    {
        // new DateTime(1970,1,1) has Kind Unspecified, which TimeZone.ToLocalTime converts as UTC.
        // The start is therefore the epoch in local time: in UTC+8 it is 1970-01-01 08:00, and a
        // local time of 1970-01-02 08:00 returns 86400.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // The cast to int drops any fractional seconds.
        return (int)(time - startTime).TotalSeconds;//(后面一个已经很大了)
    }
}
