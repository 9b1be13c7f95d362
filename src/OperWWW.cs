/*
 * Drives the client side of the friend, message, gift and hidden-shop features. Public methods
 * start Unity coroutines that post WWWForm requests signed with a hash of the operation code, the
 * local player's credentials, platform and server time, then parse the LitJson reply. Most of the
 * five events then receive the operation code, 1 for success or 2 for failure, and a message.
 * Replies also fill static stores such as MyFriendStore, GiftList and GameshowList, and chat and
 * sent-gift history is merged into per-user JSON files under GameConfig.GameDataPath. Helpers
 * convert Unix seconds to and from local DateTime, and the payment section builds signed recharge
 * URLs per platform, reading Android values through a Java class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so every coroutine below runs on this component and stops if its GameObject is
/// deactivated or destroyed.
/// </summary>
public class OperWWW : MonoBehaviour {
    public enum timeflag { day = 0, yearmonth = 1 }

    /// <summary>
    /// Replaced by iSendGiftLocal with the pruned and updated list whenever an existing gift file
    /// is rewritten; the branch that first creates the file leaves it unchanged.
    /// </summary>
    public List<SendListItem> SendList_OnTime = new List<SendListItem>();  // 本地的礼物list
    /// <summary>
    /// Scratch reference reused by the friend and message parsing loops for each record they build.
    /// </summary>
    private MyFriendStore myfriendstore;

    /// <summary>
    /// Holds the first instance that runs Awake; later instances do not replace it, so Self stays
    /// null until one has awoken.
    /// </summary>
    private static OperWWW self = null;  // 朋友圈自身的静态对象
    public static OperWWW Self
    {
        get { return self; }
    }
    /// <summary>
    /// Awake runs before any Start, so other components may read Self from their own Start onward.
    /// </summary>
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
    }

    /// <summary>
    /// Rebuilt by downGameXmlResult on each successful download and then sorted by friend count,
    /// despite starting unsorted.
    /// </summary>
    public static List<gameitem> GameshowList = new List<gameitem>(); //未排序的游戏集合
    public static string guanggaoIco = string.Empty;  //顶部图片
    public static string guanggaostr = string.Empty;  //文字

    public event MyFriendOper event_myfriendoper;
    public event MyGiftOper event_mygiftoper;
    public event MyChatOper event_mychatoper;
    public event MyGetGiftOper event_mygetgiftoper;
    public event MyGameOper event_mygameoper;

    /// <summary>
    /// Four slots, each "false" until downAD_XmlResult writes the trimmed '|'-separated names from
    /// the ad response into them by position.
    /// </summary>
    public static string[] Room_AdName = new string[] { "false", "false", "false", "false" };  //支持的广告个数.在房间和离线中显示广告
    /// <summary>
    /// Set by GetChongzhi_Url, either from the Android pay map or built with fixed values on other
    /// platforms.
    /// </summary>
    private static map m = null;  // 支付json获取map地址和参数
    /// <summary>
    /// Overwritten with the yys field of the Android pay map each time getmapJson parses it.
    /// </summary>
    public static string yys = "-1";  // 运营商为0  !=0为其他运营商

    /// <summary>
    /// Entry point for the friend service; oper selects the request and which extra fields are
    /// posted (see Requstjson).
    /// </summary>
    public void friendOper(int oper, string fuid, string sms = "", bool islogin = false)
    {
        StartCoroutine(Requstjson(oper, fuid, sms, islogin));
    }
    /// <summary>
    /// Entry point for the LBS gift service; arr7 and giftid are only sent when oper is 4.
    /// </summary>
    public void giftOper(int oper, string arr7, int giftid)
    {
        StartCoroutine(giftoper(oper, arr7, giftid));
    }
    /// <summary>
    /// Entry point for sending a bag item as a gift (oper 5) or reading a user's received gifts
    /// (oper 2).
    /// </summary>
    public void get_send_giftOper(int oper, ItemSrc t, string uid, string nick)
    {
        StartCoroutine(get_send_giftoper(oper, t, uid, nick));
    }
    /// <summary>
    /// Entry point for gifting a hidden-shop item; the result is only processed when oper is 5.
    /// </summary>
    public void Send_HiddenGift(int oper, ShopItem t, string fuid, string nick)
    {

        StartCoroutine(send_HiddenGift(oper, t, fuid, nick));
    }

    #region xml获取lbs的游戏列表
    /// <summary>
    /// Shows a waiting tip, then downloads the game list; downGameXmlResult hides the tip and
    /// reports through event_mygameoper.
    /// </summary>
    public void GameIconXML()
    {
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1, true);
        // The byte cast still concatenates as the number, so arr2 is sent as "11".
        string Url = GameConfig.URL_GameXml + "?arr0=" + GameConfig.GameId + "&arr1=" + GameConfig.GameCurrSP + "&arr2=" +(byte)11;
        // Runs on UIManage's coroutine host rather than this component, with downGameXmlResult as
        // the completion callback.
        UIManage.Self.StartCoroutine(GameWWW.VelnetraWWW(Url, null, 5, 5, 0, downGameXmlResult, null));
    }
    /// <summary>
    /// Callback for GameIconXML; only result 0 with a non-empty, error-free body is parsed, and
    /// every other path raises event_mygameoper(0, 2, ...).
    /// </summary>
    private void downGameXmlResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (result == 0)
        {
            // An empty body or a set error is reported the same as a failed download.
            if (www.text != string.Empty && www.error==null)
            {
                GamelistRoot Gamelist = null;
                try
                {
                    Gamelist = LitJson.JsonMapper.ToObject<GamelistRoot>(www.text);
                    guanggaoIco = Gamelist.logourl;
                    guanggaostr = Gamelist.logostr;
                    // The logo text must contain a '|': "A|B" becomes "A\nB". Without one,
                    // logostr[1] throws and the catch reports failure before GameshowList is
                    // touched.
                    string[] logostr = guanggaostr.Split('|');   //logo文本特殊处理
                    guanggaostr = logostr[0] + "\n" + logostr[1];                

                }
                catch (Exception ex)
                {
                    if (event_mygameoper != null)
                    {
                        event_mygameoper(0, 2, ConstString.Constring.strMissConnaction);
                    }
                    return;
                }

                // Cleared only after parsing succeeds, so a bad response keeps the previous list.
                GameshowList.Clear();
                for (int i = 0; i < Gamelist.Gamelist.Count; i++)
                {
                    gameitem tempgameItem = new gameitem();
                    // int.Parse throws on a non-numeric id here, outside the try block.
                    tempgameItem.id = int.Parse(Gamelist.Gamelist[i].id);
                    tempgameItem.num = 0;
                    tempgameItem.item = Gamelist.Gamelist[i];
                    GameshowList.Add(tempgameItem);
                }

                // Counts, for each game, how many friends (Type 1) are playing it. An empty game
                // string counts as id 0, and a game id missing from the list is ignored.
                foreach (MyLBSFrind item in MyLBSFrind.MyLBSFrindlist)
                {
                    if (item.Type == 1)  // 朋友
                    {
                        int gameid = 0;
                        if (item.game != string.Empty)
                        {
                            gameid = int.Parse(item.game);
                        }
                        foreach (gameitem item1 in GameshowList)
                        {
                            // Break stops at the first entry with the id, so a duplicate id only
                            // gets the count once.
                            if (item1.id.Equals(gameid))
                            {
                                item1.num++;
                                break;
                            }
                        }
                    }
                }
                // Orders by friend count, highest first. For example, friends in games 3, 3 and 7
                // give game 3 a count of 2 and game 7 a count of 1, so game 3 comes first.
                // List.Sort is not stable, so games with equal counts may change order.
                GameshowList.Sort
                    (
                    (a, b) =>
                    {
                        return (b.num - a.num);  // 降序排列
                    }
                    );
                //  游戏积极排序
                if (event_mygameoper != null)
                {
                    event_mygameoper(0, 1, string.Empty);
                }
            }
            else
            {
                if (event_mygameoper != null)
                {
                    event_mygameoper(0, 2, ConstString.Constring.strMissConnaction);
                }
            }
        }
        else
        {
            if (event_mygameoper != null)
            {
                event_mygameoper(0, 2, ConstString.Constring.strMissConnaction);
            }
        }
    }
    #endregion

    #region 查询朋友和消息
    // arr7 如果 oper是1表示邀请语
    private IEnumerator Requstjson(int oper, string fuid, string sms,bool isLogin)  // 查询是2 , 删除是3, 忽略是5
    {
        // Operation codes seen in this method: 1 and 4 are parsed by ResolveJson; 2, 3, 5 and 6 go
        // to event_mychatoper; 10 also clears local message state. The server time comes from
        // MessageLogic so the signature matches the server clock.
        int currtime = MessageLogic.Time_Server;
        // The signature input is the operation, uid, sp, password hash, platform number and time
        // concatenated in that order, and the same values are also posted as arr0 to arr5.
        // Changing the order of either breaks the key.
        string skey = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() +
            currtime.ToString();

        skey = MessageDate.JalrevexPwdMd5(skey);

        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);
        // arr7 carries the friend uid for these codes, and codes 5 and 10 also send sms as arr8.
        if (oper == 2 || oper == 3 || oper == 5 || oper==6 || oper ==10)
        {
            form.AddField("arr7", fuid);
            if (oper == 5 || oper==10)
            {
                form.AddField("arr8", sms);
            }
        }
        WWW www = new WWW(GameConfig.URL_Friend, form);
        yield return www;
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                if (oper == 1 || oper == 4)
                {
                    ResolveJson(www.text, oper);
                }
                else if (oper == 2 || oper == 3 || oper == 5 || oper == 6)
                {
                    // Invoked without a null check, so a handler must be subscribed before these
                    // codes are requested.
                    event_mychatoper(www.text, oper, fuid, sms);
                }
                else if (oper == 10)
                {
                    // For code 10, sms is either "0" or the stime of one message. The friend's
                    // preview text is cleared either way, but the message is removed from
                    // myMsgList and the event raised only when sms is not "0".
                    MyFriendStore temp = MyFriendStore.FindFriend(fuid);
                    if (MyFriendStore.FindFriend(fuid) != null)
                    {
                        temp.msg = string.Empty;
                    }
                    if (sms != "0")
                    {
                        foreach (MyFriendStore item in MyFriendStore.myMsgList)
                        {
                            // Removing inside the foreach is followed by break, so the enumerator
                            // is never advanced after the list changes.
                            if (item.uid == fuid && item.stime == sms)
                            {
                                MyFriendStore.myMsgList.Remove(item);
                                break;
                            }
                        }

                        event_mychatoper(www.text, oper, fuid, sms);
                    }
                }
            }
        }
        else
        {
            // On a login check, a network error ends silently so login can go on; otherwise a tip
            // is shown whose button closes the LBS window through girl_OnOperRet.
            if (isLogin)  // 检测登陆的时候，没有网络也继续登陆
            {
                yield break;
            }
            UIFrmGirlTips frm = UIManage.Self.GetFrm<UIFrmGirlTips>();
            frm.Show(2, ConstString.Constring.strMissConnaction, 1);
            frm.OnOperRet += new UIFrmOperRet(girl_OnOperRet);            
        }
    }
    /// <summary>
    /// Handler for the network-error tip: closes the LBS form.
    /// </summary>
    void girl_OnOperRet(int val)
    {
        UIManage.Self.GetFrm<UiFrmNewLBS>().Sm_click_Close();
    }
    /// <summary>
    /// Parses friend-list (oper 1) or message (oper 4) replies. A reply is only used when it echoes
    /// the same operation in arr0 and the local uid in arr1; otherwise nothing is changed and no
    /// event is raised.
    /// </summary>
    private void ResolveJson(string json, int oper)
    {
        if (oper == 1)  // 查询朋友
        {
            // Cleared before parsing, so a reply that fails to parse leaves the friend list empty
            // and reports strNoFriend.
            MyFriendStore.myfriendlist.Clear();
            jdUinfo jd;
            try
            {
                jd = LitJson.JsonMapper.ToObject<jdUinfo>(json);
            }
            catch (Exception ex)
            {
                if (event_myfriendoper != null)
                {
                    event_myfriendoper(1, 1, ConstString.Constring.strNoFriend, 0);
                }
                return;
            }
            if (jd.arr0 == oper.ToString() && jd.arr1 == Desk.Players[0].Uid.ToString())
            {
                if (jd.result == "0")
                {
                    if (jd.arr8 != null)
                    {
                        // count comes from the server as a string and is trusted as the number of
                        // jsonarr entries to read.
                        int count = int.Parse(jd.arr8.count);
                        for (int i = 0; i < count; i++)
                        {
                            // Entries without a nick or credit are skipped; credit, jfen, coin1,
                            // sex and headindx must be numeric or the parse throws.
                            if (jd.arr8.jsonarr[i].nick != null && jd.arr8.jsonarr[i].credit != null)
                            {
                                myfriendstore = new MyFriendStore(0);
                                myfriendstore.nick = jd.arr8.jsonarr[i].nick;
                                myfriendstore.uid = jd.arr8.jsonarr[i].uid;
                                myfriendstore.head = jd.arr8.jsonarr[i].head;
                                myfriendstore.game = jd.arr8.jsonarr[i].game;
                                myfriendstore.MemLv = long.Parse(jd.arr8.jsonarr[i].credit);
                                myfriendstore.time = jd.arr8.jsonarr[i].logind;
                                myfriendstore.uinfo = jd.arr8.jsonarr[i].uinfo;
                                myfriendstore.level = jd.arr8.jsonarr[i].viplv;
                                myfriendstore.charm = long.Parse(jd.arr8.jsonarr[i].jfen);
                                myfriendstore.coin = long.Parse(jd.arr8.jsonarr[i].coin1);
                                myfriendstore.sex = int.Parse(jd.arr8.jsonarr[i].sex);
                                myfriendstore.sign = jd.arr8.jsonarr[i].uinfo;
                                // A custom head is named uid plus index; uid "123" with headindx
                                // "2" gives "123_2". An index of 0 or less leaves newhead unset.
                                if (int.Parse(jd.arr8.jsonarr[i].headindx) > 0)
                                {
                                    myfriendstore.newhead = myfriendstore.uid + "_" + jd.arr8.jsonarr[i].headindx;
                                }
                                myfriendstore.isFriend = 1;
                            }
                        }
                    }
                    if (event_myfriendoper != null)
                    {
                        event_myfriendoper(1, 1, string.Empty, 0);
                    }

                    // LBS friendnum
                    int num = MyFriendStore.myfriendlist.Count;
                    string fnum = string.Empty;
                    // Buckets the friend count for analytics: 5 friends gives "4-7" and 10 gives
                    // "8-10", and counts of 31 and above go to the last bucket.
                    if (num < 4)
                    {
                        fnum = "0-3";
                    }
                    else if(num < 8)
                    {
                        fnum = "4-7";
                    }
                    else if(num < 11)
                    {
                        fnum = "8-10";
                    }
                    else if(num < 21)
                    {
                        fnum = "11-20";
                    }
                    else if(num < 31)
                    {
                        fnum = "21-30";
                    }
                    else if(num > 30)
                    {
                        fnum = "> 31";
                    }
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs friendnum_" + fnum);
                }                

                else
                {
                    if (event_myfriendoper != null)
                    {
                        event_myfriendoper(1, 2, jd.msg, 0);
                    }
                    return;
                }
            }
        }
        else if (oper == 4) // 获取消息
        {
            // Message replies use a separate shape with the same echo and result checks as the
            // friend branch.
            jdMsginfo jd;
            try
            {
                jd = LitJson.JsonMapper.ToObject<jdMsginfo>(json);
            }
            catch (Exception ex)
            {
                if (event_myfriendoper != null)
                {
                    event_myfriendoper(4, 2, ConstString.Constring.strMissConnaction, 0);
                }
                return;
            }
            if (jd.arr0 == oper.ToString() && jd.arr1 == Desk.Players[0].Uid.ToString())
            {
                if (jd.result == "0")
                {
                    // The message list is rebuilt on each successful reply.
                    MyFriendStore.myMsgList.Clear();
                    int msgCount = 0;  // 记录未读取的该UID的消息
                    if (jd.arr8 != null)
                    {
                        
                        // StartCoroutine runs localjsons up to its first yield right away; the
                        // files are then merged over the following frames while this loop
                        // continues.
                        StartCoroutine(localjsons(jd));
                        bool isAdd = false;  // 是否添加一条新结构
                        int count = int.Parse(jd.arr8.count);
                        for (int i = 0; i < count; i++)
                        {
                            string sTr = jd.arr8.jsonarr[i].sms;
                            // Each sms is a υσξ-separated record in the layout built by
                            // get_send_giftoper: 0 nick, 1 head, 2 level, 3 time, 4 text, 5 uid, 6
                            // and 7 coin values, 8 type, 9 new head. Empty fields are dropped by
                            // the split, so a record with one empty field has fewer than ten parts
                            // and is skipped.
                            string[] strList = sTr.Split(new string[] { "υσξ" }, StringSplitOptions.RemoveEmptyEntries);
                            if (strList.Length == 10)
                            {
                                // Looks for the sender among friends. A match with an unread
                                // message copies its time and text onto the friend. isAdd ends
                                // true only if no friend matched.
                                for (int j = 0; j < MyFriendStore.myfriendlist.Count; j++)
                                {
                                    if (MyFriendStore.myfriendlist[j].uid == jd.arr8.jsonarr[i].fuid)
                                    {
                                        if (jd.arr8.jsonarr[i].read == "0")
                                        {
                                            MyFriendStore.myfriendlist[j].time = showTimestr(jd.arr8.jsonarr[i].stime, 0);
                                            MyFriendStore.myfriendlist[j].stime = jd.arr8.jsonarr[i].stime;
                                            MyFriendStore.myfriendlist[j].msg = strList[4];
                                            MyFriendStore.myfriendlist[j].isFriend = 1;
                                        }

                                        isAdd = false;
                                        break;
                                    }
                                    isAdd = true;
                                }
                                // The Count check covers an empty friend list, where the loop
                                // above never runs and isAdd keeps its value from the previous
                                // message.
                                if (isAdd || MyFriendStore.myfriendlist.Count == 0)
                                {
                                    // A header entry is made only for unread senders whose type
                                    // field is not "3", the type written into gift notes by this
                                    // class.
                                    if (strList[8] != "3" && jd.arr8.jsonarr[i].read != "1") // 未阅读时才添加表头信息 必定是陌生人

                                    {
                                        myfriendstore = new MyFriendStore(1);
                                        myfriendstore.uid = jd.arr8.jsonarr[i].fuid;
                                        myfriendstore.nick = strList[0];
                                        myfriendstore.level = jd.arr8.jsonarr[i].viplv;
                                        myfriendstore.isFriend = 0;
                                        myfriendstore.game = string.Empty;
                                        myfriendstore.time = showTimestr(jd.arr8.jsonarr[i].stime, 0);
                                        myfriendstore.stime = jd.arr8.jsonarr[i].stime;
                                        myfriendstore.ismsgread = int.Parse(jd.arr8.jsonarr[i].read);
                                        myfriendstore.msg = strList[4];
                                        myfriendstore.head = strList[1];
                                        myfriendstore.level = strList[2];
                                        myfriendstore.coin = long.Parse(strList[6]);
                                        myfriendstore.charm = long.Parse(strList[7]);
                                        myfriendstore.MsgType = int.Parse(strList[8]);
                                        myfriendstore.newhead = strList[9];
                                    }
                                    // msgCount counts only unread messages from senders with no
                                    // friend entry, and is passed to the event as the extra value.
                                    if (jd.arr8.jsonarr[i].read == "0")
                                    {
                                        msgCount++;
                                    }
                                }
                            }


                            MyFriendStore.myMsgList.Sort(
                            (a, b) =>
                            {
                                // Newest first: the stime values are compared as integer seconds
                                // and must parse as int.
                                return int.Parse(b.stime) - int.Parse(a.stime);
                            }
                    );
                        }
                    }

                    if (event_myfriendoper != null)
                    {
                        event_myfriendoper(4, 1, jd.msg, msgCount);
                    }
                }
                else
                {
                    if (event_myfriendoper != null)
                    {
                        event_myfriendoper(4, 2, jd.msg, 0);
                    }
                }
            }
        }        
    }
    /// <summary>
    /// Merges each received message into a JSON file named after the sender's fuid, inside a folder
    /// named after the local uid.
    /// </summary>
    private IEnumerator localjsons(jdMsginfo jd)
    {
        string folderName = GameConfig.GameDataPath + Desk.Players[0].Uid; 
        if(jd.arr8.jsonarr == null)
        {
            yield break;
        }

        for (int i = 0; i < jd.arr8.jsonarr.Length; i++)
        {
            string txtName = jd.arr8.jsonarr[i].fuid;
            // Skips fuids that are not a single plain file name, so every file stays directly
            // inside the local user's folder.
            if (!IsPlainFileName(txtName))
            {
                continue;
            }

            
            if (!Directory.Exists(folderName))            
            {
                Directory.CreateDirectory(folderName);
            }
            string txtPath = folderName + "//" + txtName;
            FileInfo txtFileInfo = new FileInfo(txtPath);
            // Yielding a plain object only suspends the coroutine until the next frame, so each
            // sender's file is handled one frame apart.
            yield return txtFileInfo;
            StreamWriter txtStreamWriter;

            if (!txtFileInfo.Exists)
            {
                txtStreamWriter = txtFileInfo.CreateText();
                txtStreamWriter.WriteLine(MergerJson(jd.arr8.jsonarr[i], null));

                txtStreamWriter.Close();
                txtStreamWriter.Dispose();
            }
            else
            {
                // An existing file is read whole as UTF-8, parsed, deleted and rewritten with the
                // merged JSON from MergerJson.
                FileStream fs = File.OpenRead(txtPath);
                byte[] data = new byte[fs.Length];
                fs.Read(data, 0, (int)fs.Length);
                string strFile = Encoding.UTF8.GetString(data);
                fs.Close();
                fs.Dispose();
                Smsdetail info = LitJson.JsonMapper.ToObject<Smsdetail>(strFile);
                File.Delete(txtPath);


                txtStreamWriter = txtFileInfo.CreateText();
                txtStreamWriter.WriteLine(MergerJson(jd.arr8.jsonarr[i], info));

                txtStreamWriter.Close();
                txtStreamWriter.Dispose();
            }
        }
       
    }
    /// <summary>
    /// Accepts only non-empty names other than "." and "..", with no invalid file-name characters
    /// and neither separator. For example, "1001" passes, while "a/b" and ".." fail.
    /// </summary>
    private static bool IsPlainFileName(string name)
    {
        return !string.IsNullOrEmpty(name) && name != "." && name != ".."
            && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && name.IndexOf(Path.DirectorySeparatorChar) < 0
            && name.IndexOf(Path.AltDirectorySeparatorChar) < 0;
    }
    /// <summary>
    /// Builds the file JSON for one message. With no file contents, it starts a new record holding
    /// just this message. With contents for the same fuid, it appends the message unless one with
    /// the same stime is already stored, and otherwise returns the stored JSON unchanged. A
    /// different fuid returns null, and the caller still writes that result.
    /// </summary>
    public string MergerJson(Msginfo jsonarritem, Smsdetail txtread)
    {
        if (txtread == null)
        {
            Smsdetail temp = new Smsdetail();
            temp.fuid = jsonarritem.fuid;
            smstotime temp1 = new smstotime();
            temp1.msg = jsonarritem.sms;
            temp1.stime = jsonarritem.stime;
            temp.msgs.Add(temp1);
            return LitJson.JsonMapper.ToJson(temp);
        }
        else
        {
            if (jsonarritem.fuid == txtread.fuid)
            {
                for (int i = 0; i < txtread.msgs.Count; i++)
                {
                    if (jsonarritem.stime == txtread.msgs[i].stime)
                    {
                        return LitJson.JsonMapper.ToJson(txtread);
                    }
                }
                smstotime temp2 = new smstotime();
                temp2.msg = jsonarritem.sms;
                temp2.stime = jsonarritem.stime;
                txtread.msgs.Add(temp2);
                return LitJson.JsonMapper.ToJson(txtread);
            }            
        }
        return null;
    }
    #endregion

    #region 送礼和礼品读取
    /// <summary>
    /// Requests gift data from the LBS service: oper 3 reads the gift list, and oper 4 also posts
    /// arr7 and the gift id. The request is signed the same way as Requstjson.
    /// </summary>
    private IEnumerator giftoper(int oper, string arr7, int giftid)
    {
        int currtime = MessageLogic.Time_Server;
        string skey = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() +
            currtime.ToString();

        skey = MessageDate.JalrevexPwdMd5(skey);

        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);
        if (oper == 4)
        {
            form.AddField("arr7", arr7);
            form.AddField("arr8", giftid);
        }
        WWW www = new WWW(GameConfig.URL_Lbs, form);
        yield return www;
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {

                ResolveJsongift(www.text, oper, giftid);
            }
        }
        else
        {
            UIFrmGirlTips frm = UIManage.Self.GetFrm<UIFrmGirlTips>();
            frm.Show(2, ConstString.Constring.strMissConnaction, 1);
            frm.OnOperRet += new UIFrmOperRet(girl_OnOperRet);
        }
    }
    /// <summary>
    /// Parses gift replies. oper 3 requires the echoed operation and local uid before filling
    /// GiftList; oper 4 checks only result and passes the reply's arr8 as the message, with the
    /// gift id as the extra value.
    /// </summary>
    private void ResolveJsongift(string json, int oper, int giftid)
    {
        if (oper == 3)
        {
            // Cleared before parsing, so a parse failure leaves the gift list empty.
            GiftList.giftlist.Clear();
            gift jd;            
            try
            {
                jd = LitJson.JsonMapper.ToObject<gift>(json);
            }
            catch (Exception ex)
            {
                if (event_mygiftoper != null)
                {
                    event_mygiftoper(3, 2, ConstString.Constring.strMissConnaction, 0);
                }
                return;
            }
            if (jd.arr0 == oper.ToString() && jd.arr1 == Desk.Players[0].Uid.ToString())
            {
                if (jd.result == "0")
                {
                    if (jd.arr8 != null)
                    {
                        int count = jd.arr8.Length;
                        for (int i = 0; i < count; i++)
                        {
                            //拆分消息内容
                            string sTr = jd.arr8[i].str;
                            // Only records with all ten υσξ fields are used, in the same layout as
                            // the message records in ResolveJson.
                            string[] strList = sTr.Split(new string[] { "υσξ" }, StringSplitOptions.RemoveEmptyEntries);

                            if (strList.Length == 10)
                            {
                                
                                // One GiftList object is created for each unit in num, so num "3"
                                // gives three entries with the same sender and text.
                                for (int j = 0; j < int.Parse(jd.arr8[i].num); j++)
                                {
                                    GiftList temp11 = new GiftList(1); 
                                    temp11.autoid = jd.arr8[i].autoid;
                                    temp11.sendt = jd.arr8[i].sendt;
                                    temp11.toolid = jd.arr8[i].toolid;
                                    
                                    temp11.nick = strList[0];
                                    temp11.Toux = strList[1];
                                    temp11.menlv = strList[2];
                                    temp11.t = strList[3];
                                    temp11.msg = strList[4];
                                    temp11.uid = strList[5];
                                    temp11.coin = strList[6];
                                    temp11.charm = strList[7];
                                    temp11.isread = 0;
                                    temp11.newhead = strList[9];
                                }
                            }
                        }
                        if (event_mygiftoper != null)
                        {
                            // The extra value is the number of server records, not the number of
                            // objects created after expanding num.
                            event_mygiftoper(3, 1, jd.msg, jd.arr8.Length);
                        }
                    }
                    else
                    {
                        if (event_mygiftoper != null)
                        {
                            event_mygiftoper(3, 2, jd.msg, 0);
                        }
                    }
                }
                else
                {
                    if (event_mygiftoper != null)
                    {
                        event_mygiftoper(3, 2, jd.msg, 0);
                    }
                }
            }

        }
        else if (oper == 4)
        {
            RecGiftJsonObj jd = null;
            try
            {
                jd = LitJson.JsonMapper.ToObject<RecGiftJsonObj>(json);
            }
            catch (Exception ex)
            {
                if (event_mygiftoper != null)
                {
                    event_mygiftoper(4, 2, ConstString.Constring.strMissConnaction, giftid);
                }
                return;
            }
            if (jd.result.ToString() == "0")
            {
                if (event_mygiftoper != null)
                {
                    event_mygiftoper(4, 1, jd.arr8, giftid);
                }
            }
            else
            {
                if (event_mygiftoper != null)
                {
                    event_mygiftoper(4, 2, jd.msg, giftid);
                }
            }
        }
    }
    /// <summary>
    /// oper 2 posts the given uid as arr1 to read that user's gifts, while the key is still built
    /// from the local player's uid. oper 5 sends one bag item to uid with a generated note. The
    /// waiting tip shown here is hidden once the request returns, whatever the outcome.
    /// </summary>
    private IEnumerator get_send_giftoper(int oper, ItemSrc t, string uid, string nick)
    {
        int currtime = MessageLogic.Time_Server;
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1, true);
        string skey = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() +
            currtime.ToString();

        skey = MessageDate.JalrevexPwdMd5(skey);

        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        if (oper == 2)
        {
            form.AddField("arr1", uid);
        }
        else
        {
            form.AddField("arr1", Desk.Players[0].Uid);
        }

        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);
        if (oper == 5)  // arr7为要发送的对象uid, arr8为消息拼串, arr9为道具ID, arr10为道具数量, arr11为道具时间
        {
            Player Player = Desk.Players[0];

            int vip = 0;
            if (Player.VipInfo != null)
            {
                vip = Player.VipInfo.VipLevel;
            }

            // The note text comes from the strSendGiftMsg format with the sender nick, receiver
            // nick and item name.
            string msg = string.Format(ConstString.Constring.strSendGiftMsg, Player.Nick, nick, t.SrcName);

            // "null" is sent as field 9 when the player has no custom head, so the split on the
            // receiving side still finds ten parts.
            string headstr = "null";
            if(Player.Newhead != string.Empty)
            {
                headstr = Player.Newhead;
            }
            // Fields joined with υσξ in the order the parsers index them; field 3 is local Unix
            // seconds and field 8 is the fixed type 3 that marks a gift note.
            string giftsms = Player.Nick + "υσξ" + Player.TouX + "υσξ" + vip + "υσξ" + ConvertDateTimeInt(DateTime.Now) + "υσξ" + msg +
                "υσξ" + Player.Uid + "υσξ" + Player.m_Coin0 + "υσξ" + Player.m_Coin3 + "υσξ" + 3 + "υσξ" + headstr;
            form.AddField("arr7", uid);
            form.AddField("arr8", giftsms);
            form.AddField("arr9", t.Srcid);
            // Quantity and time are always sent as 1.
            form.AddField("arr10", 1);
            form.AddField("arr11", 1);
        }
        WWW www = new WWW(GameConfig.URL_Lbs, form);
        yield return www;
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                if (oper == 2 || oper == 5)
                {
                    ResolovegiftJson(www.text, oper, t, uid, nick);
                }
            }
        }
        else
        {
            UIFrmGirlTips frm = UIManage.Self.GetFrm<UIFrmGirlTips>();
            frm.Show(2, ConstString.Constring.strMissConnaction, 1);
            frm.OnOperRet += new UIFrmOperRet(girl_OnOperRet);
        }
    }
    /// <summary>
    /// Handles gift replies. oper 5 shows tips and updates the bag; oper 2 reports counts through
    /// event_mygetgiftoper.
    /// </summary>
    private void ResolovegiftJson(string json, int oper, ItemSrc t, string uid, string nick)
    {
        if (oper == 5)  // 发送礼物
        {
            SendGiftJsonObj jd = null;
            try
            {
                jd = LitJson.JsonMapper.ToObject<SendGiftJsonObj>(json);
            }
            catch (Exception ex)
            {
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strMissConnaction, 5);
                return;
            }
            if (jd.result == "0")
            {
                // Sending item 5 also reports task 10 with a step of 1 to the server.
                if (t.Srcid == 5)
                {
                    UIManage.Self.DoTask2Server(10, 1);
                }
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs SendGift_" + t.Srcid);
                string sms = jd.arr8.sms.ToString();  // 赠言
                string[] strList = sms.Split(new string[] { "υσξ" }, StringSplitOptions.RemoveEmptyEntries);
                // A sent gift is recorded locally only with a target uid and a non-empty echoed
                // note; its text is field 4 of that note and its time is the server's stime.
                if (uid != string.Empty && sms != string.Empty)
                {
                    SendListItem temp = new SendListItem();
                    temp.sendt = jd.arr8.stime;
                    temp.toolid = jd.arr8.tid;
                    temp.msg = strList[4];
                    temp.ToUid = uid;
                    temp.ToNick = nick;
                    SendGiftLocal(temp, 0);
                }

                // Takes one unit of the sent item out of the bag after the server accepts the
                // gift.
                Desk.Players[0].Bag.AddItem(t.Srcid, -1);
                UIManage.Self.ShowAllSuccesTips(jd.msg, 3);
            }
            else
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs SendGift_err_" + t.Srcid);
                UIManage.Self.ShowAllSuccesTips(jd.msg, 5);
            }
        }
        else if (oper == 2)
        {

            RecGiftListJsonObj jd = null;
            try
            {
                jd = LitJson.JsonMapper.ToObject<RecGiftListJsonObj>(json);
            }
            catch (Exception ex)
            {
                if (event_mygetgiftoper != null)
                {
                    event_mygetgiftoper(oper, 2, ConstString.Constring.strMissConnaction, null);
                }
                return;
            }
            List<giftrec> sendlist = new List<giftrec>();
            if (jd.result == "0")
            {
                for (int i = 0; i < jd.arr8.Length; i++)
                {
                    // Only records with type "2" are reported as received gifts.
                    if (jd.arr8[i].type == "2")
                    {
                        giftrec temp = new giftrec();
                        temp.id = jd.arr8[i].toolid;
                        temp.num = jd.arr8[i].num;

                        sendlist.Add(temp);
                    }
                }
                if (event_mygetgiftoper != null)
                {
                    event_mygetgiftoper(oper, 1, jd.msg, sendlist);
                }
            }
            else
            {
                // On a failed result, zero counts are reported for item ids 5 to 8 and 11 to 12,
                // six entries in all, so the receiver still gets a full list.
                for (int i = 5; i < 9; i++)
                {
                    giftrec temp = new giftrec();
                    temp.id = i.ToString();
                    temp.num = "0";
                    sendlist.Add(temp);
                }
                for (int i = 11; i < 13; i++)  // 道具11和12
                {
                    giftrec temp = new giftrec();
                    temp.id = i.ToString();
                    temp.num = "0";
                    sendlist.Add(temp);
                }
                if (event_mygetgiftoper != null)
                {
                    event_mygetgiftoper(oper, 2, jd.msg, sendlist);
                }
            }
        }
    }
    #endregion

    #region 赠送神秘商店
    /// <summary>
    /// Sends a hidden-shop item to fuid through URL_Hiddenshop. arr7 is fixed at 1, arr8 is the
    /// item id, arr9 the target and arr10 a note in the same ten-field layout as bag gifts.
    /// </summary>
    private IEnumerator send_HiddenGift(int oper, ShopItem t, string fuid, string nick)
    {
        int currtime = MessageLogic.Time_Server;
        string skey = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() +
            currtime.ToString();

        skey = MessageDate.JalrevexPwdMd5(skey);

        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);

        form.AddField("arr7", 1);
        form.AddField("arr8", t.Itemid);
        form.AddField("arr9", fuid);

        Player Player = Desk.Players[0];

        int vip = 0;
        if (Player.VipInfo != null)
        {
            vip = Player.VipInfo.VipLevel;
        }

        string msg = string.Format(ConstString.Constring.strSendGiftMsg, Player.Nick, nick, t.ItemName);
        string headstr = "null";//默认无头像

        if (Player.Newhead != string.Empty)
        {
            headstr = Player.Newhead;
        }

        string giftsms = Player.Nick + "υσξ" + Player.TouX + "υσξ" + vip + "υσξ" + ConvertDateTimeInt(DateTime.Now) + "υσξ" + msg +
            "υσξ" + Player.Uid + "υσξ" + Player.m_Coin0 + "υσξ" + Player.m_Coin3 + "υσξ" + 3 + "υσξ" + headstr;
        form.AddField("arr10", giftsms);
        WWW www = new WWW(GameConfig.URL_Hiddenshop, form);
        yield return www;
        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                if (oper == 5)
                {
                    send_HiddenGiftjSON(www.text, oper, t, fuid, nick);
                }
            }
        }
        else
        {
            UIFrmGirlTips frm = UIManage.Self.GetFrm<UIFrmGirlTips>();
            frm.Show(2, ConstString.Constring.strMissConnaction, 1);
            frm.OnOperRet += new UIFrmOperRet(girl_OnOperRet);
        }
    }
    /// <summary>
    /// On success, records the gift locally and shows success tips; on failure, logs an analytics
    /// error event and shows the server message.
    /// </summary>
    private void send_HiddenGiftjSON(string json, int oper, ShopItem t, string uid, string nick)
    {
        if (oper == 5)  // 发送礼物
        {
            HiddenGiftJsonObj jd;           
            try
            {
                jd = LitJson.JsonMapper.ToObject<HiddenGiftJsonObj>(json);
            }
            catch (Exception ex)
            {
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strMissConnaction, 5);
                return;
            }
            if (jd.result == "0")
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs SendGift_" + t.Itemid);
                UIManage.Self.ShowAllSuccesTips(jd.msg, 2);
                string sms = jd.arr10;  // 赠言
                string[] strList = sms.Split(new string[] { "υσξ" }, StringSplitOptions.RemoveEmptyEntries);
                if (uid != string.Empty && sms != string.Empty)
                {
                    SendListItem temp = new SendListItem();
                    // Hidden-shop replies carry no send time, so the record uses the local clock
                    // in Unix seconds.
                    temp.sendt = ConvertDateTimeInt(DateTime.Now).ToString();
                    temp.toolid = jd.arr8;
                    temp.msg = strList[4];
                    temp.ToUid = uid;
                    temp.ToNick = nick;
                    SendGiftLocal(temp, 0);
                }

                UIManage.Self.ShowAllSuccesTips(jd.msg, 3);
            }
            else
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs SendGift_err_" + t.Itemid);
                UIManage.Self.ShowAllSuccesTips(jd.msg.ToString(), 5);
            }
        }
    }
    #endregion

    #region 送礼本地序列化
    /// <summary>
    /// 本地物品添加，替换修改   isadd为0时，表示添加到本地序列, 1时，查找并换修改,2时清空列表
    /// </summary>
    /// <param name="val"></param>
    /// <param name="isadd"></param>
    public void SendGiftLocal(SendListItem val, int isadd)
    {
        // isadd 0 appends val, 1 removes it and 2 clears the list. The work runs as a coroutine,
        // so the file is updated after this call returns.
        StartCoroutine(iSendGiftLocal(val, isadd));
    }
    /// <summary>
    /// Keeps the sent-gift history in one JSON file per user, named gift_send plus the uid.
    /// </summary>
    private IEnumerator iSendGiftLocal(SendListItem val, int isadd)
    {
        string folderName = GameConfig.GameDataPath + Desk.Players[0].Uid;
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }

        string txtName = "gift_send" + Desk.Players[0].Uid;
        string txtPath = folderName + "//" + txtName;
        FileInfo txtFileInfo = new FileInfo(txtPath);
        yield return txtFileInfo;
        StreamWriter txtStreamWriter;

        // When no file exists yet, the file is created holding only val (or an empty list if val
        // is null), and isadd is ignored.
        if (!txtFileInfo.Exists)
        {
            txtStreamWriter = txtFileInfo.CreateText();
            SendList tempSendList = new SendList();
            tempSendList.sendlist = new List<SendListItem>();
            if (val != null)
            {
                tempSendList.sendlist.Add(val);
            }
            txtStreamWriter.WriteLine(LitJson.JsonMapper.ToJson(tempSendList));

            txtStreamWriter.Close();
            txtStreamWriter.Dispose();
        }
        else
        {
            FileStream fs = File.OpenRead(txtPath);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            string strFile = Encoding.UTF8.GetString(data);
            fs.Close();
            fs.Dispose();
            SendList info = LitJson.JsonMapper.ToObject<SendList>(strFile);
            File.Delete(txtPath);


            // Prunes before applying isadd. Most records expire after 7 days, but tools "11" and
            // "12" stay for 60 days. For example, a tool "5" record 8 days old is removed, while a
            // tool "11" record 10 days old is kept. i-- keeps the loop on the item that slid into
            // the removed slot.
            for (int i = 0; i < info.sendlist.Count; i++)
            {
                if (GetDel(info.sendlist[i].sendt, 7))
                {
                    if (info.sendlist[i].toolid != "11" && info.sendlist[i].toolid != "12")
                    {
                        info.sendlist.Remove(info.sendlist[i]);
                        i--;
                    }
                    else
                    {
                        if (GetDel(info.sendlist[i].sendt, 60))
                        {
                            info.sendlist.Remove(info.sendlist[i]);
                            i--;
                        }
                    }

                    
                }
            }

            switch (isadd)
            {
                case 0:
                    info.sendlist.Add(val);
                    break;
                case 1:
                    // List.Remove drops the first entry equal to val and does nothing if none
                    // matches.
                    info.sendlist.Remove(val);
                    break;
                case 2:
                    info.sendlist.Clear();
                    break;
                default:
                    break;
            }
            SendList_OnTime = info.sendlist;
            txtStreamWriter = txtFileInfo.CreateText();
            txtStreamWriter.WriteLine(LitJson.JsonMapper.ToJson(info));

            txtStreamWriter.Close();
            txtStreamWriter.Dispose();
        }

        if (event_mygiftoper != null)
        {
            // Raised after every call, with operation code 100 and success status, even when
            // nothing in the list changed.
            event_mygiftoper(100, 1, string.Empty, 0);  // 扩展 等待发送礼物变化, 未用扩展
        }
    }
    #endregion

    #region 商店公共部分源信息管理
    /// <summary>
    /// Runs only while giftstore.mygiftstore is empty. It then creates a giftstore for each
    /// configured item whose ShowType is 1, 2 or 3.
    /// </summary>
    public void PushGiftStore()  // 商店信息初始化化
    {
        giftstore tempGiftstore = null;
        if (giftstore.mygiftstore.Count == 0 || giftstore.mygiftstore == null)
        {
            SrcItemConfig t = GameConfig.SrcItemList;
            giftstore.mygiftstore.Clear();

            for (int i = 0; i < t.ItemList.Count; i++)
            {
                if (t.ItemList[i].ShowType == 2 || t.ItemList[i].ShowType == 3 || t.ItemList[i].ShowType == 1)  //除去隐藏的5 6 7 8 11 12
                {
                    tempGiftstore = new giftstore();
                    tempGiftstore.itemsrc = t.ItemList[i];
                }
            }
        }
    }
    #endregion

    #region 获取广告关键字
    /// <summary>
    /// 获取广告关键字语句
    /// </summary>
    public void GetAd_picName()
    {
        // Fills the ad URL format with the game id and the player's sp.
        string url = string.Format(GameConfig.Ad_pic_url, GameConfig.GameId, Desk.Players[0].sp);
        UIManage.Self.StartCoroutine(GameWWW.VelnetraWWW(url, null, 5, 5, 0, downAD_XmlResult, null));
    }
    /// <summary>
    /// Any failure leaves Room_AdName as it was. A response with more segments than slots throws at
    /// the fifth and is swallowed, so the first four stay set.
    /// </summary>
    private void downAD_XmlResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
    {
        if (result == 0)
        {
            if (www.error == null)
            {
                if (!www.text.Equals(string.Empty))
                {
                    try
                    {
                        string[] str = www.text.Split('|');  // 拆分
                        for (int i = 0; i < str.Length; i++)
                        {
                            Room_AdName[i] = str[i].Trim();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    #endregion
    #region 发送数据到本地聊天室
    /// <summary>
    /// Stores a message sent by the local player in the chat file named by uid, starting a
    /// coroutine for the file work.
    /// </summary>
    public void addlocalsms(string time, string sms, string uid)
    {
        StartCoroutine(iaddlocalsms(time, sms, uid));
    }

    /// <summary>
    /// Merges one sent message into the per-contact file, then drops entries older than 7 days and
    /// sorts newest first.
    /// </summary>
    private IEnumerator iaddlocalsms(string time, string sms, string uid)
    {

        //拆分消息内容
        string[] strlist = sms.Split(new string[] { "υσξ" }, StringSplitOptions.RemoveEmptyEntries);

        // Only a full ten-field note fills these records: the sender uid from field 5, the whole
        // note as the text, and "To" as the direction. Otherwise both stay empty.
        Smsdetail temp = new Smsdetail();
        smstotime temp1 = new smstotime();
        if (strlist.Length == 10)
        {
            temp.fuid = strlist[5];
            temp1.msg = sms;
            temp1.stime = time;
            temp1.ToOrRecive = "To";
            temp.msgs.Add(temp1);
        }

        string txtName = uid;
        // Returns before touching the disk if uid is not a single plain file name.
        if (!IsPlainFileName(txtName))
        {
            yield break;
        }
        string folderName = GameConfig.GameDataPath + Desk.Players[0].Uid;
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }

        string txtPath = folderName + "//" + txtName;
        FileInfo txtFileInfo = new FileInfo(txtPath);
        yield return txtFileInfo;
        StreamWriter txtStreamWriter;

        if (!txtFileInfo.Exists)
        {
            txtStreamWriter = txtFileInfo.CreateText();
            // temp is never null here, so a new file always gets a record, even an empty one.
            if (temp != null)
            {
                txtStreamWriter.WriteLine(LitJson.JsonMapper.ToJson(temp));
            }

            txtStreamWriter.Close();
            txtStreamWriter.Dispose();
        }
        else
        {
            FileStream fs = File.OpenRead(txtPath);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            string strFile = Encoding.UTF8.GetString(data);
            fs.Close();
            fs.Dispose();
            Smsdetail info = LitJson.JsonMapper.ToObject<Smsdetail>(strFile);
            File.Delete(txtPath);

            // stime is only set for a full ten-field note, so a malformed note is not appended.
            if (temp1.stime != null)
            {
                info.msgs.Add(temp1);
            }
            if (info.msgs != null)
            {
                //删除超过7天的记录
                for (int i = 0; i < info.msgs.Count; )
                {
                    // The index only advances when nothing is removed, so each remaining entry is
                    // checked once.
                    if (GetDel(info.msgs[i].stime, 7))
                    {
                        info.msgs.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }

                info.msgs.Sort(
                                   (a, b) =>
                                   {
                                       return int.Parse(b.stime) - int.Parse(a.stime);
                                   }
                                   );
                txtStreamWriter = txtFileInfo.CreateText();
                txtStreamWriter.WriteLine(LitJson.JsonMapper.ToJson(info));

                txtStreamWriter.Close();
                txtStreamWriter.Dispose();
            }
        }
    }
    #endregion

    #region 时间公共转化方法
    /// <summary>
    /// 得到当前unix时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public int ConvertDateTimeInt(System.DateTime time)
    {
        // The epoch is taken in local time, so the result counts seconds of local wall-clock time
        // since 1970. For example, one day after the local epoch gives 86400.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        int timeStamp = (int)(time - startTime).TotalSeconds; // 相差秒数
        return timeStamp;
    }
    /// <summary>
    /// 查看当前时间与保存时间是否超过指定天, 超过返回true
    /// </summary>
    /// <param name="now"></param>
    /// <param name="Day"></param>
    /// <returns></returns>
    private bool GetDel(string now, int Day)
    {
        // Compares the current local-epoch seconds with the saved string, which must parse as int.
        // For example, Day 7 means more than 604800 seconds have passed.
        int time = ConvertDateTimeInt(System.DateTime.Now);
        int saved = int.Parse(now);
        if (time - saved > 86400 * Day)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 显示时间参数中文
    /// </summary>
    /// <param name="timeunix"></param>
    /// <returns></returns>
    public string showTimestr(string timeunix, int day)
    {
        // Within 1 day this returns the short clock time; within 2 days strZuoTian; within 3 days
        // strQianTian; otherwise year-month-day without padding, such as "2020-3-5". Any day other
        // than 0 skips straight to the date form.
        if (GetDel(timeunix, 1) == false && day == 0)  // GetDel是超过1天返回true
        {
            return GetNoralTime(timeunix).ToShortTimeString();
        }
        if (GetDel(timeunix, 2) == false && day == 0)
        {
            return ConstString.Constring.strZuoTian;
        }
        if (GetDel(timeunix, 3) == false && day == 0)
        {
            return ConstString.Constring.strQianTian;
        }

        DateTime temp = GetNoralTime(timeunix);
        return temp.Year + "-" + temp.Month + "-" + temp.Day;
    }
    /// <summary>
    /// Appending seven zeros multiplies the seconds by 10,000,000, turning them into DateTime ticks
    /// of 100 ns; "1000" becomes 1000 seconds after the local epoch. The string must be numeric.
    /// </summary>
    private DateTime GetNoralTime(string now)  // 十位数unix时间戳转化为DateTime
    {
        string t = now;
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
        long lTime = long.Parse(t + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime loaclTime = startTime.Add(toNow);
        return loaclTime;
    }
    #endregion

    #region 支付获取参数规则
    /// <summary>
    /// Builds a signed query once and appends it to every base URL in GameConfig.URL_PayConfig, so
    /// two configured URLs give two results. Returns null only when the Android pay map cannot be
    /// read.
    /// </summary>
    public static string[] GetChongzhi_Url()
    {
        string content = string.Empty;
        string[] allUrl;
        Player currentPlayer = Desk.Players[0];
        // Editor, web player and Windows builds use the iOS-style key, with type 15001 and the
        // iPhone player value as mach instead of the actual platform.
        if (UnityEngine.Application.isEditor || UnityEngine.Application.isWebPlayer ||
            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)  // 在编辑器中测试
        {
            string vgameid = "0";
            int type = 15001;
            string skey = currentPlayer.Uid.ToString() + currentPlayer.Gameid.ToString() + vgameid + currentPlayer.sp.ToString()
                        + (int)UnityEngine.Application.platform + GameVerInterface.VerInfo.m_Qdid.ToString() + UnityEngine.SystemInfo.deviceUniqueIdentifier;                      

            skey = MessageDate.JalrevexPwdMd5(skey);
            content = "?uid="
                + currentPlayer.Uid + "&gameid=" + currentPlayer.Gameid + "&vgameid=" + vgameid + "&sp=" + currentPlayer.sp
                + "&mach=" + (int)RuntimePlatform.IPhonePlayer + "&type=" + type + "&imei=" + UnityEngine.SystemInfo.deviceUniqueIdentifier
                + "&ckey=" + skey + "&vcode=" + GameVerInterface.VerInfo.m_Vercode;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android values come from the Java pay map, which also updates the static yys.
            m = getmapJson();  // android支付
            if (m == null)
            {
                return null;
            }
            string skey = currentPlayer.Uid.ToString() + currentPlayer.Gameid.ToString() + m.vgameid.ToString() + m.sp.ToString()
                        + (int)UnityEngine.Application.platform + m.type + m.imei;
            skey = MessageDate.JalrevexPwdMd5(skey);
            content = "?uid="
                + currentPlayer.Uid + "&gameid=" + currentPlayer.Gameid + "&vgameid=" + m.vgameid + "&sp=" + m.sp
                + "&mach=" + (int)Application.platform + "&type=" + m.type + "&imei=" + m.imei
                + "&ckey=" + skey + "&vcode=" + m.vcode;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The type is derived from the channel id: 5000 + (m_Qdid - 90) * 1000, so m_Qdid "92"
            // gives 7000. A non-numeric m_Qdid throws.
            string vgameid = "0";
            string skey = currentPlayer.Uid.ToString() + currentPlayer.Gameid.ToString() + vgameid + currentPlayer.sp.ToString()
                        + (int)UnityEngine.Application.platform + GameVerInterface.VerInfo.m_Qdid.ToString() + UnityEngine.SystemInfo.deviceUniqueIdentifier;

            skey = MessageDate.JalrevexPwdMd5(skey);
            content = "?uid="
                + currentPlayer.Uid + "&gameid=" + currentPlayer.Gameid + "&vgameid=" + GameVerInterface.VerInfo.m_Qdid + "&sp=" + currentPlayer.sp
                + "&mach=" + (int)Application.platform + "&type=" + (5000 + (int.Parse(GameVerInterface.VerInfo.m_Qdid) - 90) * 1000) + "&imei=" + UnityEngine.SystemInfo.deviceUniqueIdentifier
                + "&ckey=" + skey + "&vcode=" + GameVerInterface.VerInfo.m_Vercode;
        }
        else
        {
            // Other platforms use fixed values: imei "0", type "1001", vcode "1" and the
            // configured game id as vgameid.
            m = new map();

            m.imei = "0";
            m.sp = Desk.Players[0].sp.ToString();
            m.type = "1001";
            m.vcode = "1";
            m.vgameid = GameConfig.GameId.ToString();

            string skey = currentPlayer.Uid.ToString() + currentPlayer.Gameid.ToString() + m.vgameid.ToString() + m.sp.ToString()
                        + (int)UnityEngine.Application.platform + m.type + m.imei;
            skey = MessageDate.JalrevexPwdMd5(skey);
            content = "?uid="
                + currentPlayer.Uid + "&gameid=" + currentPlayer.Gameid + "&vgameid=" + m.vgameid + "&sp=" + m.sp
                + "&mach=" + (int)Application.platform + "&type=" + m.type + "&imei=" + m.imei
                + "&ckey=" + skey + "&vcode=" + m.vcode;
        }
        allUrl = new string[GameConfig.URL_PayConfig.Length];
        for (int i = 0; i < GameConfig.URL_PayConfig.Length; i++)
        {
            allUrl[i] = GameConfig.URL_PayConfig[i] + content;
        }
        return allUrl;
    }
    /// <summary>
    /// 获取动态库支付 数据
    /// </summary>
    /// <returns></returns>
    private static map getmapJson()
    {
        // Calls the static get_PayMap on the Java class named by HallConfig.packageName and parses
        // its JSON into a map. Returns null if the class is not found, the call or parse throws,
        // or the platform is not Android.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
            {
                if (jc.GetRawClass() == IntPtr.Zero)
                {
                    return null;
                }
                string a;
                map t;
                try
                {
                    a = jc.CallStatic<string>("get_PayMap");  // 获取运营商列表
                    t = new map();
                    t = LitJson.JsonMapper.ToObject<map>(a);
                    yys = t.yys;
                    return t;
                }
                catch (System.Exception ex)
                {
                    return null;
                }
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 支付结果上传方法, 用于游戏客户端的调用
    /// </summary>
    /// <param name="xml"></param>
    public static void PushXML(string xml)
    {
        // Passes the payment result XML to the Java method setPayXml on Android. On other
        // platforms, or if the class is not found, nothing is sent, and exceptions from the call
        // are swallowed.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
            {
                if (jc.GetRawClass().ToInt32() == 0)
                {
                    return;
                }
                try
                {
                    jc.CallStatic("setPayXml", xml);  // 支付完成通知去向服务器验证接口
                }
                catch (System.Exception ex)
                {
                }
            }
        }
    }
    #endregion
}
