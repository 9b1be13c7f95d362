/*
 * Holds the location feature's map bounds and prices, JSON-shaped reply holders, and MyLBSFrind
 * map entries, which join static lists by type code when constructed and turn their posx/posy into
 * screen coordinates for a marker. LbsbtnActivity is the event-publishing panel: it switches
 * pages, keeps a day count, checks the form and the coin balance, then packs the input into an
 * FBHDItem for LBSOper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//type
//0覆盖物  1附近玩家  2启牌店 3附近活动 4财神
public class LbsStore
{
    /// <summary>
    /// Half-spans used by jwToxs: TopMark times zoom is the vertical reach from the player to the
    /// top or bottom edge, and LeftMark (negative) times zoom is the horizontal reach at a screen
    /// width of 854.
    /// </summary>
    public const float Map_TopMark = 0.00595675f;
    public const float Map_DownMark = -Map_TopMark;
    public const float Map_LeftMark = -0.01226005f ;
    public const float Map_RightMark = -Map_LeftMark;
 
   public const float Map_Distance = 2.6066666f;

   public static string SearchTyp = ConstString.Constring.strLbsQiPaiShi;
   public static int SearchCost = 50;
    public static int CaishenCost = 50;
   /// <summary>
   /// Price per day of publishing an event; btnsendSms needs m_Coin0 of at least the day count
   /// times this.
   /// </summary>
   public static long FabuCost = 10000;
   public static int SearchNum = 5;
    public static int CurAreaNum=0;
    public static int MaxLBSFriend = 300;

    public static string NO1 = string.Empty;
    public static string NONick1 = string.Empty;


    public static int MaxPoint = 50;
}
public class NearPlayer
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public Nearplayerinfo[] userarr;
    public string sum;
    public string no1;
    public string arr7;
}
public class Nearplayerinfo
{
    public string id;
    public string sex;
    public string j;
    public string w;
    public string t;
}
 
public class NearPromotional
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public NearPromotionalinfo[] userarr;
    public string sum;
    public string arr7;
}
public class NearPromotionalinfo
{
    public string id;
    public string j;
    public string w;
    public string s;
    public string ot;
    public string t;
}
 
public class NearHouse
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public NearHouseinfo[] placearr;
    public NearHDItem[] acts;
}
public class NearHouseinfo
{
    public string name;
    public string address;
    public string telephone;
    public string location;
}
 
#region 已存储使用过的变量
public class MyLBSFrind
{
    //list
    public static List<MyLBSFrind> MyLBSFrindlist = new List<MyLBSFrind>();
    public static List<MyLBSFrind> MyQPSlist = new List<MyLBSFrind>();
    public static List<MyLBSFrind> MyHDlist = new List<MyLBSFrind>();
    public static List<MyLBSFrind> MyCaiShenList = new List<MyLBSFrind>();
    public string nick = string.Empty;
    public string uid = string.Empty;
    public string head = string.Empty;
    public int sex = 2;
    public string game = "0";
    public string viplv = "0";
    public string msg = string.Empty;
    public string sign = string.Empty;
   public string stime = "0";
   public string charm = string.Empty;
    public string uinfo = string.Empty;
    public int MemLv = 1;
    public string coin = "0";
    public string phone = string.Empty;
    public int Type;
    public float distance;
    public int QPSVIP;
    //扩展属性
   public string ActName = string.Empty;
    public string Addr = string.Empty;
    public string newhead = string.Empty;
    public string Ptime = string.Empty;
    public float posx;
    public float posy;
    public bool isadd;
    //不用存储
    public Vector3 posV2 = Vector3.zero;
    private Vector3 temppos = Vector3.zero;
    /// <summary>
    /// Reads MapPoint's world position the first time it is read with a MapPoint attached and
    /// afterwards returns that cached value even if the marker moves; while MapPoint is null it
    /// returns Vector3.zero and tries again on the next read.
    /// </summary>
    public Vector3 posWorldV3
    {
        get 
        {
            if (!haveInit && MapPoint != null)
            {
                haveInit = true;
                temppos = MapPoint.transform.position;
            }
            return temppos;
        }
    }
    public LbsPlayerItem MapPoint;
    /// <summary>
    /// 0 and 1 add the entry to MyLBSFrindlist, 2 to MyQPSlist, 3 to MyHDlist and 4 to
    /// MyCaiShenList; any other value adds it to none, and nothing in this class removes entries.
    /// </summary>
    public MyLBSFrind(int addtype)
    {
        if (addtype == 1 || addtype == 0)
        {
            MyLBSFrindlist.Add(this);
        }
        else if (addtype == 2)
        {
            MyQPSlist.Add(this);
        }
        else if (addtype == 3)
        {
            MyHDlist.Add(this);
        }
        else if(addtype==4)
        {
            MyCaiShenList.Add(this);
        }
    }
    private bool haveInit;
    /// <summary>
    /// Projects posx/posy onto screen coordinates centred on the player at myposx/myposy: x spans
    /// -NScreenWidth/2 to +NScreenWidth/2 and y spans 240 to -240. InverseLerp clamps, so points
    /// outside the window sit on its edge.
    /// </summary>
    public Vector3 jwToxs(float myposx, float myposy, float zoombeishu, int NScreenWidth)
    {
        Vector3 myposition = Vector3.zero;
        // Mathf.Lerp clamps t, so widths of 854 and more use the full LeftMark*zoom span and
        // narrower screens shrink it: width 427 with zoom 1 gives tempX = -0.00613.
        float tempX = Mathf.Lerp(0, LbsStore.Map_LeftMark * zoombeishu, (float)NScreenWidth / 854f);
        // With a positive zoom tempX is negative, so myposx+tempX is the left bound; posx equal to
        // myposx gives pos 0.5 and x 0.
        float pos = Mathf.InverseLerp(myposx + tempX, myposx - tempX, posx);
        myposition.x = Mathf.Lerp(-NScreenWidth * 0.5f, NScreenWidth * 0.5f, pos);

        float tempY = LbsStore.Map_TopMark * zoombeishu;
        // The bounds run top to bottom, so a larger posy gives a larger y: posy = myposy + tempY
        // gives pos1 0 and y 240.
        float pos1 = Mathf.InverseLerp(myposy + tempY, myposy + -tempY, posy);
        myposition.y = Mathf.Lerp(240f, -240f, pos1);

        return myposition;
    }
    public void showpoint()
    {
        // Only markers nearer than the zoom-dependent limit are placed. MyPosx and MyPosy must
        // hold numeric text because float.Parse is used on them.
        if (MapPoint != null && distance < UiFrmNewLBS.GetDistanceByzoom())
        {
            posV2 = jwToxs(float.Parse(UiFrmNewLBS.MyPosx), float.Parse(UiFrmNewLBS.MyPosy), UiFrmNewLBS.lbsMapBeishu(), UIFrmBase.normalScreenWidth);
            MapPoint.InitItem(Type, this);
        }
    }
    /// <summary>
    /// Searches only MyLBSFrindlist (types 0 and 1) and returns the first uid match or null.
    /// </summary>
    public static MyLBSFrind FindItemByUid(string UID)
    {
        foreach (MyLBSFrind item in MyLBSFrindlist)
        {
            if (item.uid == UID)
            {
                return item;
            }
        }
        return null;
    }
}
#endregion
 
#region 雷达
public class LeiDaStore
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public static LeiDaStore MyLeidaInfo = new LeiDaStore();
    public level0 level = new level0();
    public uplevel1 uplevel = new uplevel1();
}
public class level0
{
    public int level;
    public int friends_limit;
    public int get_num;
    public int get_coin;
    public int radii;
    public int vip;
    public int jb;
    public int ld;
    public int god;
}
public class uplevel1 
{
    public int level;
    public int friends_limit;
    public int get_num;
    public int get_coin;
    public int radii;
    public int vip;
    public int jb;
    public int ld;
    public int god;
}
#endregion
 
#region 活动
public class FBHDItem
{
    public int HDType;
    public string Name;
    public string Phone;
    public string Address;
    public string Detail;
    public int DayNum;
    public string Myjd;
    public string Mywd;
    public int memlv;
}
public class NearHD
{
    public string arr0;
    public string arr1;
    public string result;
    public string msg;
    public NearHDItem[] acts;
}
public class NearHDItem
{
    public string uid;
    public string type;
    public string actname;
    public string tel;
    public string addr;
    public string detail;
    public string stime;
    public string otime;
    public string jingd;
    public string weid;
}
public class LbsbtnActivity : MonoBehaviour
{
    [SerializeField]
    UILabel lbTime;
    /// <summary>
    /// idx 3 hides the whole panel. Other values show only Ps[idx], so Ps needs more than idx
    /// elements. Page 1 is the form and is reset on each visit: the day count goes back to 1, the
    /// fields are emptied and the hint texts are restored.
    /// </summary>
    public void show(int idx)
    {
        if (idx == 3)
        {
            close();
            return;
        }
        gameObject.SetActive(true);
        foreach (GameObject item in Ps)
        {
            item.SetActive(false);
        }
        Ps[idx].SetActive(true);
        if (idx == 1)
        {
            ret = 1;
            inputName.label.text = ConstString.Constring.strShuruHDName;
            inputphone.label.text = ConstString.Constring.strShuruPhone;
            inputdizhi.label.text = ConstString.Constring.strShuruAddr;
            inputSend.label.text = ConstString.Constring.strLbsActivity;
            inputName.value = string.Empty;
            inputphone.value = string.Empty;
            inputdizhi.value = string.Empty;
            inputSend.value = string.Empty;
            showtime();
        }
    }
    [SerializeField]
    private UIInput inputName;
    [SerializeField]
    private UIInput inputphone;
    [SerializeField]
    private UIInput inputdizhi;
    [SerializeField]
    private UIInput inputSend;
    [SerializeField]
    private GameObject[] Ps;
    /// <summary>
    /// Number of days the event runs. btnadd and btnreduce keep it between 1 and 30, and it is
    /// multiplied by FabuCost for the price.
    /// </summary>
    int ret = 1;
    public void close()
    {
        gameObject.SetActive(false);
    }
     
    public void sm_p0Confirm()
    {
        show(1);
    }
    /// <summary>
    /// Checks name, phone, address and content in that order and stops at the first failure with a
    /// tip and the hint restored. Only then are coins checked: 3 days needs m_Coin0 of at least
    /// 30000.
    /// </summary>
    public void btnsendSms()
    {
        if (inputName.value == string.Empty)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruHDName, 3);
            inputName.label.text = ConstString.Constring.strShuruHDName;
            return;
        }
        else if (inputphone.value == string.Empty || inputphone.value.Length < 11)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruPhone, 3);
            inputphone.label.text = ConstString.Constring.strShuruPhone;
            return;
 
        }
        else
        {
            try
            {
                // The phone is already known to be at least 11 characters long; any text
                // long.Parse rejects goes to the catch and gets the same tip.
                long.Parse(inputphone.value);
            }
            catch (Exception)
            {
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruPhone, 3);
                inputphone.label.text = ConstString.Constring.strShuruPhone;
                return;
            }
 
        }
        if (inputdizhi.value == string.Empty)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strShuruAddr, 3);
            inputdizhi.label.text = ConstString.Constring.strShuruAddr;
            return;
 
        }
        if (inputSend.value == string.Empty)
        {
            inputSend.label.text = ConstString.Constring.strLbsActivity;
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strLbsActivity, 3);
            return;
        }
        if (Desk.Players[0].m_Coin0 < ret * LbsStore.FabuCost)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.CoinName[0] + ConstString.Constring.strBuZu, 5);
            return;
        }
        FBHDItem tempitem = new FBHDItem();
        tempitem.HDType = 0;
        tempitem.Name = inputName.value.Trim();
        tempitem.Phone = inputphone.value.Trim();
        tempitem.Address = inputdizhi.value.Trim();
        Player player = Desk.Players[0];
        int viplv = 0;
        if (player.VipInfo != null)
        {
            viplv = player.VipInfo.VipLevel;
        }
        string newhead = player.Newhead;
        if (newhead == string.Empty)
        {
            newhead = "null";
        }
        // Joins uid, nick, HeadImgName, newhead ("null" when empty), VIP level and the message
        // with dataStore.splitfu between them. Index 0 is the separator, so the fields start at
        // {1}. The separator is stripped from the message so the message cannot add extra fields.
        string tempstr = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}", dataStore.splitfu, player.Uid, player.Nick, player.HeadImgName, newhead, viplv,inputSend.value.Replace(dataStore.splitfu, string.Empty));
 
        tempitem.Detail = (tempstr).Trim();
        tempitem.DayNum = ret;
        tempitem.Myjd = UiFrmNewLBS.MyPosx;
        tempitem.Mywd = UiFrmNewLBS.MyPosy;
        tempitem.memlv = GameSDK.GetVipLevelByCoin6(Desk.Players[0].m_Coin6);
        LBSOper.Self.FBHDOper(1, tempitem);
    }
    public void btnadd()
    {
        ret++;
        if (ret > 30)
        {
            ret = 30;
        }
        showtime();
    }
    public void btnreduce()
    {
        ret--;
        if (ret < 1)
        {
            ret = 1;
        }
        showtime();
    }
    public void sm_chongzhi()
    {
        UIManage.Self.ShowChongzhi();
    }
    public void sm_gamezhuanjin()
    {
        UiFrmNewLBS.Self.Sm_click_Close();
    }
    void showtime()
    {
        lbTime.text = ret.ToString();
    }
}
#endregion
