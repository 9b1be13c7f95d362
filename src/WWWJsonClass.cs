/*
 * Defines holders for server JSON and XML replies, static registries that entries join in their
 * constructors, and the list-row and leaderboard UI. gameid loads its icon through GameWWW and
 * reports arrivals on a static event. UIFrmPaiHang downloads one ranking XML per tab, turns up to
 * 20 entries into RankStore objects and shows them through 14 PaiHangItem rows, paging by 7
 * entries when the scroll view is dragged past its limits. The row classes forward drags to their
 * window's BtnDrag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class dataStore
{
    public static int kuaiPay = 1;
    public static int manPay = 2;
    /// <summary>
    /// Field separator placed between the values of the event detail string that
    /// LbsbtnActivity.btnsendSms builds.
    /// </summary>
    public const string splitfu="υσξ";
    public static Color32 Color_Nan = new Color32(0, 207, 254, 255);
    public static Color32 Color_Nv = new Color32(254, 150, 203, 255);
}
public class rankUrl
{
    /// <summary>
    /// Tab titles indexed by rank type 0–3 and read by UIFrmPaiHang.btnColor.
    /// </summary>
    public static string[] lbVal = new string[] { ConstString.Constring.strCoinRank, ConstString.Constring.strVipRank, ConstString.Constring.strMenRank, ConstString.Constring.strCharmRank };
}
public class MyFriendStore
{
    public static List<MyFriendStore> myfriendlist = new List<MyFriendStore>();
    public static List<MyFriendStore> myMsgList = new List<MyFriendStore>();
    public long charm;
    public string head = string.Empty;
    public int isFriend;
    public long coin;
    public int giftidx;
    public int ismsgread;
    public long MemLv = 1;
    public string nick = string.Empty;
    public string newhead = string.Empty;
    public string sign = string.Empty;
    public int sex = 2;
    public string game = "0";
    public string level = "0";
    public string msg = string.Empty;
    public string stime = "0";
    public string time = "0";
    public string uid = string.Empty;
    public string uinfo = string.Empty;
    public string giftautoid = string.Empty;
    public int MsgType = 1;
    /// <summary>
    /// idx 0 adds the new entry to myfriendlist and 1 adds it to myMsgList; any other value adds it
    /// to neither.
    /// </summary>
    public MyFriendStore(int idx)
    {
        if (idx == 0)
        {
            myfriendlist.Add(this);
        }
        else if (idx == 1)
        {
            myMsgList.Add(this);
        }
    }
    /// <summary>
    /// Linear search of myfriendlist only; returns the first uid match or null.
    /// </summary>
    public static MyFriendStore FindFriend(string uid)
    {
        foreach (MyFriendStore item in myfriendlist)
        {
            if (item.uid == uid)
            {
                return item;
            }
        }
        return null;
    }
}
#region 礼物
public class GiftList
{
    public static List<GiftList> giftlist = new List<GiftList>();
    public static List<GiftList> sendlist = new List<GiftList>();
    public string autoid;
    public string sendt;
    public string toolid;
    public string nick;
    public string Toux;
    public string newhead;
    public string menlv;
    public string t;
    public string msg;
    public string uid;
    public string coin;
    public string charm;
    public int isread;
    public string ToUid;
    public string ToNick;
    /// <summary>
    /// issend 1 adds the entry to giftlist; every other value adds it to sendlist.
    /// </summary>
    public GiftList(int issend)
    {
        if (issend == 1)
        {
            giftlist.Add(this);
        }
        else
        {
            sendlist.Add(this);
        }
    }
}
public class SendList
{
    public List<SendListItem> sendlist;
}
public class SendListItem
{
    public string sendt;
    public string toolid;
    public string msg;
    public string ToUid;
    public string ToNick;
}
public class giftstore
{
    public static List<giftstore> mygiftstore = new List<giftstore>();
    public ItemSrc itemsrc;
    public giftstore()
    {
        mygiftstore.Add(this);
    }
}
public class giftinfo
{
    public string autoid;
    public string senduserid;
    public string toolid;
    public string num;
    public string sendt;
    public string str;
}
public class gift
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    public giftinfo[] arr8;
}
#endregion
#region 用户信息
public class Uinfo
{
    public string uid ;
    public string uname ;
    public string nick;
    public string sp ;
    public string game;
    public string logind ;
    public string sex;
    public string head ;
    public string credit;
    public string coin1;
    public string coin2;
    public string money ;
    public string dsk ;
    public string jfen ;
    public string dhk;
    public string telphone ;
    public string referrer;
    public string impstate;
    public string caoshen;
    public string gm;
    public string fhao ;
    public string headindx;
    public string uinfo;
    public string utiger;
    public string viplv;
}
public class jsonarrUinfoType
{
    public string count; 
    public Uinfo[] jsonarr ; 
}
public class jdUinfo
{
    public string arr0; 
    public string arr1; 
    public string result; 
    public string msg ; 
    public string arr7 ; 
    public jsonarrUinfoType arr8; 
}
#endregion
#region 发消息
public class Msginfo
{
    public string tid;
    public string tcount;
    public string viplv;
    public string fuid;
    public string sms;
    public string stime;
    public string stype;
    public string otime;
    public string gm;
    public string fhao;
    public string read;
}
public class jsonarrMsginfoType
{
    public string count;
    public Msginfo[] jsonarr;
}
public class jdMsginfo
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    public jsonarrMsginfoType arr8;
}
#endregion
#region 消息详情
public class Smsdetail
{
    public string fuid;
    public List<smstotime> msgs = new List<smstotime>();
}
public class smstotime
{
    public string msg;
    public string ToOrRecive;
    public string stime;
}
#endregion
#region 查询
public class jdUidinfor
{
    public string arr0; 
    public string arr1; 
    public string result; 
    public string msg ; 
    public string arr7 ; 
    public Uinfo[] arr8;
}
#endregion
#region 用户查询
public class jdUserUnit
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public string arr7;
    public Uinfo arr8;
}
#endregion
#region 游戏列表
public class GamelistRoot
{
    public string logourl;
    public string logostr;
    public List<gameid> Gamelist = new List<gameid>();
    /// <summary>
    /// Compares the stored string id with id.ToString(), so 7 matches "7" but not "07"; returns the
    /// first match or null.
    /// </summary>
    public gameid FindGameByID(int id)
    {
        for (int i = 0; i < Gamelist.Count; i++)
        {
            if (Gamelist[i].id == id.ToString())
            {
                return Gamelist[i];
            }
        }
        return null;
    }
}
public class gameid
{
    public string id;
    public string name;
    public string ico;
    public int num;
    public string state;
    /// <summary>
    /// Kept out of XML serialization; the texture is filled at runtime by GetGameIco or SetGameIco.
    /// </summary>
    [System.Xml.Serialization.XmlIgnoreAttribute]
    Texture2D Texture;
    public static event DownGameIcoCallBack GameIcoDown;
    /// <summary>
    /// Returns the cached icon, or asks GameWWW.GetTexture with the local save path and the
    /// download URL. A texture returned at once is cached; otherwise null comes back and
    /// GetimgCallback fills Texture later. Until a texture is held, each call requests it again.
    /// </summary>
    public Texture2D GetGameIco()
    {
        if (Texture == null)
        {
            string URLPath = GameConfig.URL_GameIco + ico;
            string savepath = GameConfig.ImgDataPath+ico;
            Texture2D tex = GameWWW.GetTexture(savepath, URLPath, null, GetimgCallback);
            if (tex != null)
            {
                Texture = tex;
            }
        }
        return Texture;
    }
     public void SetGameIco(Texture2D Tex)
    {
        Texture = Tex;
    }
    /// <summary>
    /// ret 0 means success: Tex is cached and GameIcoDown subscribers receive this gameid. Other
    /// codes leave Texture unchanged.
    /// </summary>
    void GetimgCallback(int ret, Texture2D Tex, object arg)
    {
        if (ret == 0)
        {
            Texture = Tex;
            if(GameIcoDown != null)
            {
                GameIcoDown(this);
            }
        }
    }
}
#endregion



public class gameitem
{
    public int id;
    public int num;
    public gameid item;
}
public class money
{
    public static List<money> myPaylist = new List<money>();
    public int m;
    public int rmb;
    public string lddes;
    public int pic;
    public long ldval;
    public int ldtype;
    public string vip;
    public string giftbag;
    public string cid;
    public string pid;
    public string shopid;
    public string desc;
    public int souccs;
    /// <summary>
    /// Each constructed entry is appended to myPaylist; smoney fills mysmoneylist the same way.
    /// </summary>
    public money()
    {
        myPaylist.Add(this);
    }
}

public class smoney
{
    public static List<smoney> mysmoneylist = new List<smoney>();
 
    public int rmb;
    public string st;
    public string kefu;
    public long coin;
    public string coindes;
    public int cointype;
    public int idx;
    public string val;
    public string val2;
    public int sb;
    public smoney()
    {
        mysmoneylist.Add(this);
    }
}

public class giftrec
{
    public string id;
    public string num;
}
public class ChongZhiTemp
{
    public static ChongZhiTemp chongzhitemp = new ChongZhiTemp();
    public string Gift;
    public string Tip;
    public string Tip2;
    public long Toval;
}
public class map
{
    public string sp;
    public string imei;
    public string vgameid;
    public string type;
    public string vcode;
    public string yys;
}
public class LabaItem : MonoBehaviour
{
    [SerializeField]
    UiFrmLabawindow mylabawindow;
    [SerializeField]
    UITexture txhead;
    [SerializeField]
    UILabel  lbsms;
     UILabel  nick;
    UILabel  time;
    string fuid=string.Empty;
    public void btnHead()
    {

    }
    /// <summary>
    /// Itemlist holds the uid at 0, the head image key at 1, the nick at 2 and the message at 3;
    /// null hides the row. The nick and time labels are found by child name on the first Show and
    /// then reused.
    /// </summary>
    public void Show(NoticeItem val)
    {
      
        if (val != null)
        {
            gameObject.SetActive(true);
            txhead.mainTexture=ResHelper.Self.GetHeadImg(val.Itemlist[1]);
            lbsms.text = val.Itemlist[3];

            fuid=val.Itemlist[0];

            if (nick == null)
            {
                nick = transform.FindChild("nick").GetComponent<UILabel>();

            }
            if (time == null)
            {
                time = transform.FindChild("time").GetComponent<UILabel>();
            }
            nick.text = val.Itemlist[2];
                time.text = val.strTime;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Forwards drags on the row to the window's BtnDrag.
    /// </summary>
    void OnDrag()
    {
        mylabawindow.BtnDrag();
    }
}
public class PaiHangItem : MonoBehaviour
{
    [SerializeField]
    UIFrmPaiHang mypaihang;

    [SerializeField]
    UILabel lbrank;
    [SerializeField]
    UILabel lbnick;
    [SerializeField]
    UILabel lbval;
    [SerializeField]
    UISprite spjb;
    /// <summary>
    /// Ranks 1–3 show the badge sprite with their own colours and any other rank hides it; null
    /// hides the row.
    /// </summary>
    public void Show(RankStore val)
    {
        if (val != null)
        {
            spjb.enabled = false;
            gameObject.SetActive(true);
            lbrank.text = val.Rank.ToString();
            lbnick.text = val.Nick;
            lbval.text = val.val.ToString();
            if (val.Rank == 1)
            {
                spjb.enabled = true;
                spjb.color = Color.yellow;
                lbnick.color = new Color32(255, 121, 0, 255);
            }
            else if (val.Rank == 2)
            {
                spjb.enabled = true;
                spjb.color = new Color32(210, 255, 246, 255);
                lbnick.color = new Color32(114, 0, 255, 255);
            }
            else if (val.Rank == 3)
            {
                spjb.enabled = true;
                spjb.color = new Color32(255, 143, 41, 255);
                lbnick.color = new Color32(0, 160, 255, 255);
            }
            else
            {
                spjb.enabled = false;
                lbnick.color = new Color32(255, 254, 154, 255);
            }
            // Rank type 2 shows a tier name instead of the number. Values above 29 use tier 5 and
            // others use val/5, so 12 becomes tier 2, and LevelName needs at least six entries.
            if (val.RankType == 2)
            {
                int idx = (int)val.val;
                idx = idx > 29 ? 5 : idx / 5;
                lbval.text = ConstString.LevelName[idx] + ConstString.Constring.strHuiYuan;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void OnDrag()
    {
        mypaihang.BtnDrag();
    }
}
public class SYSNoticeItem : MonoBehaviour
{
    [SerializeField]
    UILabel lbmsg;
    /// <summary>
    /// val[0] is the format string: {0} takes val[1], {1} a line break and {2} val[2], so val needs
    /// three items.
    /// </summary>
    public void showItem(string[] val)
    {
        if (val != null)
        {
            gameObject.SetActive(true);
            lbmsg.text = string.Format(val[0], val[1], "\n", val[2]);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void OnDrag()
    {
        UIFrmSysMsg.Self.BtnDrag();
    }
}
/// <summary>
/// Leaderboard with four tabs (btncount 0–3). Fourteen row widgets show a 14-entry window
/// [curStartid, curEndid] of the current tab's RankStore list, and that window moves by 7 entries
/// when the scroll view is dragged past its limits.
/// </summary>
public class UIFrmPaiHang : UIFrmBase
{
    [SerializeField]
    UILabel myrank;
   [SerializeField]
    UILabel lbval;
    [SerializeField]
    Transform ScorTrans;
    [SerializeField]
    UIPanel ScorPanel;
    [SerializeField]
    PaiHangItem[] myPaiHangItem;
    int curStartid;
    /// <summary>
    /// Each tab handler does nothing when its tab is already selected. Otherwise it resets the
    /// window to entries 0–13 and reloads through btnColor. Only the coin tab also sets its toggle.
    /// </summary>
    public void btnCoinRank()
    {
        if (btncount != 0)
        {
            btncount = 0;
            btnColor(btncount);
            curStartid = 0;
            curEndid = 13;
            coinrankToggle.value = true;
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "PHB click_jinbi");
        }
    }
    public void btnLadouRank()
    {
        if (btncount != 1)
        {
            btncount = 1;
            btnColor(btncount);
            curStartid = 0;
            curEndid = 13;
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "PHB click_laidou");
        }
    }
    public void btnLevelRank()
    {
        if (btncount != 2)
        {
            btncount = 2;
            btnColor(btncount);
            curStartid = 0;
            curEndid = 13;
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "PHB click_vip");
        }
    }
    public void btnCharmRank()
    {
        if (btncount != 3)
        {
            btncount = 3;
            btnColor(btncount);
            curStartid = 0;
            curEndid = 13;
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "PHB click_meili");
        }
    }
    [SerializeField]
    UIToggle coinrankToggle;
    /// <summary>
    /// -1 means no tab is selected, which lets Show's call to btnCoinRank pass its guard.
    /// </summary>
    int btncount = -1;
    Color32 BtnColor = new Color32(255, 130, 34, 255);
    /// <summary>
    /// The player's own rank per tab; 0 means the player was not among the downloaded entries.
    /// </summary>
    int[] myRank = new int[4];
    public override void Show()
    {
        btncount = -1;
        for (int i = 0; i < myRank.Length; i++)
        {
            myRank[i] = 0;
        }
        myrank.text =string.Empty;
        base.Show();
        btnCoinRank();
    }
 
    /// <summary>
    /// Hides all 14 rows, resets the scroll position and clip offset to their starting values, sets
    /// the tab title and starts the download for the selected tab.
    /// </summary>
    void btnColor(int val)
    {
        for (int i = 0; i < 14; i++)
        {
            myPaiHangItem[i].Show(null);
        }
        lbval.text = "Wait...";
        ScorTrans.localPosition = new Vector3(0, 70, 0);
        // The pairs used here and in changeShow (70/-115 and 325/-370) each sum to -45, so the
        // position and the clip offset always move together.
        ScorPanel.clipOffset = new Vector2(0, -115);
        lbval.text = rankUrl.lbVal[val];
        StartCoroutine(LoadXml(btncount));
    }
  
     /// <summary>
     /// Fills up to 14 rows from the tab's list; rows past the list's end keep the hidden state
     /// btnColor set. Without an own rank the label shows strRankMingHou formatted with 100.
     /// </summary>
     void FristShow(int val)
    {
         int count = 14;

         if (RankStore.FindList(val).Count < 14)
         {
             count = RankStore.FindList(val).Count;
         }
         for (int i = 0; i < count; i++)
         {
             myPaiHangItem[i].Show(RankStore.FindList(val)[i]);
         }
        
        if (myRank[val] != 0)
        {
            myrank.text = myRank[val].ToString();
        }
        else
        {
            myrank.text = string.Format(ConstString.Constring.strRankMingHou, 100);
        }
    }
    /// <summary>
    /// Downloads the tab's XML. On an error or an empty body nothing is cleared or shown. Otherwise
    /// the tab's store is cleared, at most 20 entries become RankStore objects, and the player's
    /// own rank is recorded if their uid appears.
    /// </summary>
    IEnumerator LoadXml(int ranktype)
    {
        WWW www = new WWW(GameConfig.URL_Rank[ranktype]);
        yield return www;
        if (www.error == null && www.text != string.Empty)
        {
            RankStore.ClearList(ranktype);
            allUserInfo temproot = XMlDesSer.XmlDeserialize<allUserInfo>(www.text);
            int len = 20;
            if (len > temproot.info.Count)
            {
                len = temproot.info.Count;
            }
            for (int i = 0 ; i < len; i++)
            {
                RankStore temp = new RankStore(ranktype);
                temp.uid = temproot.info[i].userId;
                // int.Parse and long.Parse expect numeric userRank and userData.
                temp.Rank = int.Parse(temproot.info[i].userRank);
                temp.Nick = (temproot.info[i].userNick);
                temp.val = long.Parse(temproot.info[i].userData);
                temp.RankType = ranktype;
 
                if (temp.uid == Desk.Players[0].Uid.ToString())
                {
                    myRank[ranktype] = temp.Rank;
                }
            }
            // The user may switch tabs during the download. A late result still updates the store
            // and myRank but redraws only if its tab is still current.
            if (ranktype == btncount)
            {
                FristShow(ranktype);
            }
        }
        www.Dispose();
    }

    int curEndid = 13;
    /// <summary>
    /// A scroll position below 68 pages back and one above 327 pages forward.
    /// </summary>
    public void BtnDrag()
    {
        if (ScorTrans.localPosition.y < 68f)
        {
            changeShow(true);
        }
        else if(ScorTrans.localPosition.y >327f)
        {
            changeShow(false);
        }
    }
    /// <summary>
    /// With 20 entries, forward moves 0–13 to 7–20 and hides the row for index 20. A second forward
    /// stops because curEndid 20 is not below 19. Back returns to 0–13, and curEndid is raised to
    /// at least 13. Forward resets the scroll to 70 and back sets it to 325.
    /// </summary>
    void changeShow(bool down)
    {
        int itemidx = 0;
        if (down)
        {
            if (curStartid != 0)
            {
                curEndid = curEndid-7;
                curStartid = curStartid - 7;
                ScorTrans.localPosition = new Vector3(0, 325f, 0);
                ScorPanel.clipOffset = new Vector2(0, -370);
                if (curEndid<13)
                {
                    curEndid = 13;
                }
                for (int i = curStartid; i <= curEndid; i++)
                {
                    myPaiHangItem[itemidx].Show(RankStore.FindList(btncount)[i]);
                    ++itemidx;
                }
            }
        }
        else
        {
            if (curEndid < RankStore.FindList(btncount).Count - 1)
            {
                curStartid = curStartid + 7;
                curEndid = curEndid + 7;
                ScorTrans.localPosition = new Vector3(0, 70, 0);
                ScorPanel.clipOffset = new Vector2(0, -115);
                for (int i = curStartid; i <= curEndid; i++)
                {
                    if (i > RankStore.FindList(btncount).Count - 1)
                    {
                        myPaiHangItem[itemidx].Show(null);
                    }
                    else
                    {
                        myPaiHangItem[itemidx].Show(RankStore.FindList(btncount)[i]);
                    }
                    ++itemidx;

                }
            }
        }
    }
}
public class allUserInfo
{
    public List<userInfo> info = new List<userInfo>();
}
public class userInfo
{
    public string userId;
    public string userNick;
    public string userData;
    public string userRank;
}
