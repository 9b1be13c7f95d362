/*
 * Sends game analytics to the TalkingData SDK and stores saved login accounts as a JSON file. One
 * scene component opens and closes the analytics session, tags it with a channel ID, and reports
 * charge requests, charge successes and user events that carry bucketed player balances. A charge
 * is reported in two calls that share the private Payinfo string: the public ChargeRequest builds
 * and sends it, and ChargeSuccess reads it back. Account reads login data from the Android host
 * class or from a local file, and keeps the saved list most-recent-first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// Every analytics method returns at once unless GameConfig.TalkingDate is 0, so that one setting
/// switches all reporting off.
/// </summary>
public class velnetraTalkingData : MonoBehaviour
{
    /// <summary>
    /// Set in Start by the first instance to run, and never cleared or replaced afterwards, so Self
    /// is null until that Start has run.
    /// </summary>
    private static velnetraTalkingData self = null;
    public static velnetraTalkingData Self
    {
        get
        {
            return self;
        }
    }

    /// <summary>
    /// Holds the account made by SetUserAccount, and stays null if SetUserAccount returns early.
    /// </summary>
    TDGAAccount myAccount;
    /// <summary>
    /// Passed to TalkingDataGA.OnStart together with the channel ID.
    /// </summary>
    string talkApp_ID = "YOUR_TALKINGDATA_APP_ID";

    //=================Charge=============================
    private string Payinfo = string.Empty;

    /// <summary>
    /// 设置用户游戏行为数据，用于数据分析
    /// </summary>
    /// <param name="CurrMoney">真实交易的钱：RMB</param>
    public void ChargeRequest(string CurrMoney, string VMoney, string CurrPayType, string desc)
    {
        // The order name joins the first player's m_Uid, the server time and a random number from
        // 0 to 49999 with no separator; uid 42, time 900 and random 7 give "429007". The five
        // fields are then joined with '|' in the order name, desc, CurrMoney, VMoney, CurrPayType,
        // and the private overload reports them.
        string name = string.Format("{0}{1}{2}", Desk.Players[0].m_Uid, MessageLogic.Time_Server.ToString(), UnityEngine.Random.Range(0, 50000).ToString());
        Payinfo = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}", new object[] { "|", name, desc, CurrMoney, VMoney, CurrPayType });
        ChargeRequest();
    }
    /// <summary>
    /// The singleton is claimed before the TalkingDate check, so Self is set even when analytics
    /// are off.
    /// </summary>
    private void Start()
    {

        if (self == null)
        {
            self = this;
        }
        if (GameConfig.TalkingDate != 0)
            return;

        TalkingDataGA.OnStart(talkApp_ID, getChannelID());
    }
    /// <summary>
    /// 获取渠道ID可以放到程序里面动态获取，这样始终用一份程序
    /// </summary>
    private string getChannelID()
    {
        // On platforms other than Android, or when the Java call throws, the default "huangguan"
        // is returned.
        if (GameConfig.TalkingDate != 0)
            return string.Empty;

        string resoult = "huangguan";
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("in getChannelID HallConfig.packageName = " + HallConfig.packageName);
                // Calls the static Java method getChannelId on the class named by
                // HallConfig.packageName, and any exception from it is caught, leaving the
                // default.
                using (var pluginClass = new AndroidJavaClass(HallConfig.packageName))
                {
                    resoult = pluginClass.CallStatic<string>("getChannelId");
                }
            }
            catch (Exception ex)
            {

            }
        }

        Debug.Log("in getChannelID ret = " + resoult);
        return resoult;
    }



    /// <summary>
    /// Ends the analytics session opened in Start, under the same TalkingDate check.
    /// </summary>
    private void OnDestroy()
    {
        if (GameConfig.TalkingDate != 0)
            return;
        TalkingDataGA.OnEnd();
    }
    /// <summary>
    /// Sends field 0 (the order name), field 1 (desc), field 2 parsed as the amount, "CNY", 0 and
    /// field 4 (the pay type), then logs a Recharge event. double.Parse throws if CurrMoney is not
    /// a number.
    /// </summary>
    private void ChargeRequest()
    {
        if (GameConfig.TalkingDate != 0)
            return;
        string[] strArray = Payinfo.Split('|');
        // The split yields exactly five parts only when none of the joined fields contains '|';
        // otherwise nothing is reported.
        if (strArray.Length == 5)
        {
            TDGAVirtualCurrency.OnChargeRequest(strArray[0], strArray[1], double.Parse(strArray[2]), "CNY", 0, strArray[4]);
            SetUserEvent(UserWant.Recharge, Desk.Players[0], null, "Recharge ChargeRequest Val = " + strArray[2]);
        }
    }

    
    //充值成功
    public void ChargeSuccess()
    {
        // Reuses the Payinfo set by the most recent public ChargeRequest. Before any request
        // Payinfo is empty, splitting gives one element, and nothing is sent.
        if (GameConfig.TalkingDate != 0)
            return;
        string[] strArray = Payinfo.Split('|');
        if (strArray.Length == 5)
        {
            TDGAVirtualCurrency.OnChargeSuccess(strArray[0]);
            SetUserEvent(UserWant.Recharge, Desk.Players[0], null, "Recharge ChargeSuccess " + strArray[1]);
        }
    }
    /// <summary>
    /// Registers the analytics account as userid + "_" + sp, so userid "abc" with sp "3" gives
    /// "abc_3". The account is anonymous, at level 1, on game server "server", and the call is
    /// skipped in the Windows editor.
    /// </summary>
    public void SetUserAccount(string userid,string sp)
    {
        if (GameConfig.TalkingDate != 0)
            return;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return ;
        }
        myAccount = TDGAAccount.SetAccount(userid+"_"+sp);
        myAccount.SetAccountType(AccountType.ANONYMOUS);
        myAccount.SetLevel(1);
        myAccount.SetGameServer("server");
    }
    //用户想做的事情 登陆，进房间，退出房间， 充值
    public void SetUserEvent(UserWant want, Player info, RoomType rinfo, string des)
    {

        if (GameConfig.TalkingDate != 0)
            return;
            
        // Each key is added at most once per call, so Dictionary.Add cannot throw on a duplicate
        // here.
        Dictionary<string,object> dic = new Dictionary<string,object>();
        dic.Add("des", des);
        if (info != null)
        {
            // Each chain files a balance under a range label, and each "<" limit is one above the
            // top of its label, so 500 gives "0-500" and 1500 gives "500-2000". Negative values
            // fall in the lowest range.
            if (info.m_Coin0 < 501)
            {
                dic.Add("coin", "0-500");
            }
            else if (info.m_Coin0 < 2001)
            {
                dic.Add("coin", "500-2000");
            }
            else if (info.m_Coin0 < 5001)
            {
                dic.Add("coin", "2000-5000");
            }
            else if (info.m_Coin0 < 10001)
            {
                dic.Add("coin", "5000-10000");
            }
            else if (info.m_Coin0 < 20001)
            {
                dic.Add("coin", "10000-20000");
            }
            else if (info.m_Coin0 < 40001)
            {
                dic.Add("coin", "20000-40000");
            }
            else if (info.m_Coin0 < 100001)
            {
                dic.Add("coin", "40000-100000");
            }
            else if (info.m_Coin0 < 300001)
            {
                dic.Add("coin", "100000-300000");
            }
            else if (info.m_Coin0 < 500001)
            {
                dic.Add("coin", "300000-500000");
            }
            else if (info.m_Coin0 < 1000001)
            {
                dic.Add("coin", "500000-1000000");
            }
            else if (info.m_Coin0 < 3000001)
            {
                dic.Add("coin", "1000000-3000000");
            }
            else if (info.m_Coin0 < 5000001)
            {
                dic.Add("coin", "3000000-5000000");
            }
            else if (info.m_Coin0 < 10000001)
            {
                dic.Add("coin", "5000000-10000000");
            }
            else if (info.m_Coin0 < 30000001)
            {
                dic.Add("coin", "10000000-30000000");
            }
            else if (info.m_Coin0 < 50000001)
            {
                dic.Add("coin", "30000000-50000000");
            }
            else if (info.m_Coin0 < 100000001)
            {
                dic.Add("coin", "50000000-100000000");
            }
            else if (info.m_Coin0 > 100000000)
            {
                dic.Add("coin", ">100000000");
            }

            if (info.m_Coin1 < 51)
            {
                dic.Add("laidou", "0-50");
            }
            else if (info.m_Coin1 < 101)
            {
                dic.Add("laidou", "50-100");
            }
            else if (info.m_Coin1 < 201)
            {
                dic.Add("laidou", "100-200");
            }
            else if (info.m_Coin1 < 501)
            {
                dic.Add("laidou", "200-500");
            }
            else if (info.m_Coin1 < 1001)
            {
                dic.Add("laidou", "500-1000");
            }
            else if (info.m_Coin1 < 2001)
            {
                dic.Add("laidou", "1000-2000");
            }
            else if (info.m_Coin1 < 5001)
            {
                dic.Add("laidou", "2000-5000");
            }
            else if (info.m_Coin1 > 5000)
            {
                dic.Add("laidou", ">5000");
            }



            // This chain uses < 500000, so exactly 500000 goes to "500000-3000000", unlike the
            // inclusive limits of the other chains.
            if (info.m_Coin2 < 500000)
            {
                dic.Add("bank", "0-500000");
            }
            else if (info.m_Coin2 < 3000001)
            {
                dic.Add("bank", "500000-3000000");
            }
            else if (info.m_Coin2 < 5000001)
            {
                dic.Add("bank", "3000000-5000000");
            }
            else if (info.m_Coin2 < 10000001)
            {
                dic.Add("bank", "5000000-10000000");
            }
            else if (info.m_Coin2 < 30000001)
            {
                dic.Add("bank", "10000000-30000000");
            }
            else if (info.m_Coin2 < 50000001)
            {
                dic.Add("bank", "30000000-50000000");
            }
            else if (info.m_Coin2 < 100000001)
            {
                dic.Add("bank", "50000000-100000000");
            }
            else if (info.m_Coin2 > 100000000)
            {
                dic.Add("bank", ">100000000");
            }



            if (info.m_Coin3 < 51)
            {
                dic.Add("charm", "0-50");
            }
            else if (info.m_Coin3 < 101)
            {
                dic.Add("charm", "50-100");
            }
            else if (info.m_Coin3 < 201)
            {
                dic.Add("charm", "100-200");
            }
            else if (info.m_Coin3 < 501)
            {
                dic.Add("charm", "200-500");
            }
            else if (info.m_Coin3 < 1001)
            {
                dic.Add("charm", "500-1000");
            }
            else if (info.m_Coin3 < 2001)
            {
                dic.Add("charm", "1000-2000");
            }
            else if (info.m_Coin3 < 5001)
            {
                dic.Add("charm", "2000-5000");
            }
            else if (info.m_Coin3 > 5000)
            {
                dic.Add("charm", ">5000");
            }
            // The limits here are exclusive, so 2000000 gives "2000000-10000000", and the final >=
            // makes the chain total.
            if (info.m_Coin4 < 500000)
            {
                dic.Add("key", "0-500000");
            }
            else if (info.m_Coin4 < 2000000)
            {
                dic.Add("key", "500000-2000000");
            }
            else if (info.m_Coin4 < 10000000)
            {
                dic.Add("key", "2000000-10000000");
            }
            else if (info.m_Coin4 >= 10000000)
            {
                dic.Add("key", ">10000000");
            }




            if (info.m_Coin5 < 21)
            {
                dic.Add("jiangquan", "0-20");
            }
            else if (info.m_Coin5 < 51)
            {
                dic.Add("jiangquan", "20-50");
            }
            else if (info.m_Coin5 < 101)
            {
                dic.Add("jiangquan", "50-100");
            }
            else if (info.m_Coin5 < 501)
            {
                dic.Add("jiangquan", "100-500");
            }
            else if (info.m_Coin5 < 1001)
            {
                dic.Add("jiangquan", "500-1000");
            }
            else if (info.m_Coin5 < 3001)
            {
                dic.Add("jiangquan", "1000-3000");
            }
            else if (info.m_Coin5 < 7001)
            {
                dic.Add("jiangquan", "3000-7000");
            }
            else if (info.m_Coin5 < 20001)
            {
                dic.Add("jiangquan", "7000-20000");
            }
            else if (info.m_Coin5 < 50001)
            {
                dic.Add("jiangquan", "20000-50000");
            }
            else if (info.m_Coin5 < 100001)
            {
                dic.Add("jiangquan", "50000-100000");
            }
            else if (info.m_Coin5 < 300001)
            {
                dic.Add("jiangquan", "100000-300000");
            }
            else if (info.m_Coin5 < 500001)
            {
                dic.Add("jiangquan", "300000-500000");
            }
            else if (info.m_Coin5 > 500000)
            {
                dic.Add("jiangquan", ">500000");
            }


            // The membership level is derived from m_Coin6 by GameSDK, while VipLv comes from
            // VipInfo and defaults to "0" when VipInfo is null.
            int lv = GameSDK.GetVipLevelByCoin6(info.m_Coin6);
            dic.Add("MemLv", lv.ToString());

            if(info.VipInfo != null){
                dic.Add("VipLv", info.VipInfo.VipLevel.ToString());
            }else{ 
                dic.Add("VipLv", "0");
            }

            dic.Add("MotoringID", info.MotoringID.ToString());



        }
        // Room keys are added only when a room is given, and player keys only when a player is
        // given, so a call with both null sends only "des".
        if (rinfo != null)
        {
            dic.Add("roomIndex", rinfo.RoomIndex.ToString());
            dic.Add("roomDijin", rinfo.DiJin.ToString());
        }

        // The event name is the UserWant member's name, for example "Recharge".
        TalkingDataGA.OnEvent(want.ToString(), dic);
    }
}


/// <summary>
/// Every member is static, so callers use the class name and never need an instance.
/// </summary>
public class Account
{

    public Account()
    {

    }

    /// <summary>
    /// Reads only from the Android host, so gameid is never written here.
    /// </summary>
    public static bool GetUserInfo_FromExternal(ref string userid, ref string pwd, ref string nick, ref int sp, ref int gameid)
    {
        bool bRet = false;
        bRet = GetUserInfoFrom_AndroidActivity(ref userid, ref pwd, ref nick, ref sp);
        return bRet;
    }
    //从本地文件获取玩家资料
    public static bool GetUserInfoFrom_Local(ref string userid, ref string pwd, ref string nick, ref int sp)
    {
        // Reads through GameSDK with the current GameConfig.GameId, leaving nick as the caller
        // passed it.
        return GameSDK.GetPlayerInfo(GameConfig.GameId,ref userid, ref pwd, ref sp);
    }

    /// <summary>
    /// The ref values are written before the check, so they can be overwritten even when false is
    /// returned. True requires a non-empty userid, and any exception ends in false.
    /// </summary>
    static bool GetUserInfoFrom_AndroidActivity(ref string userid, ref string pwd, ref string nick, ref int sp) //从android 启动activity传值
    {

        try
        {
            using (AndroidJavaClass pluginClass = new AndroidJavaClass(HallConfig.packageName))
            {
                IntPtr t = pluginClass.GetRawClass();

                // A zero raw class pointer means the host class was not found, so no Java methods
                // are called.
                if (t == IntPtr.Zero)
                {

                    return false;
                }
                userid = pluginClass.CallStatic<string>("GetUserid");
                pwd = pluginClass.CallStatic<string>("GetPwd");
                nick = pluginClass.CallStatic<string>("GetNick");
                sp = pluginClass.CallStatic<int>("GetGameSp_Ex");
                if (userid != null && userid.Length > 0)
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {


        }

        return false;
    }

    /// <summary>
    /// Uses the first entry, which SaveAccountList keeps as the most recently saved. Returns false
    /// with every ref unchanged when the file is missing or unparsable, the list is empty, or the
    /// first entry has both userid and pwd empty.
    /// </summary>
    public static bool GetUserInfoFromPubpath_Local(string PubAccount, ref AccountListInfo accountList, ref string userid, ref string pwd, ref string nick, ref int sp,ref int gameid)
    {
        AccountListInfo accounts = ReadeAccountList(PubAccount);
        if (accounts == null)
            return false;
        if (accounts.AccountList.Count < 1)
            return false;
        if (accounts.AccountList[0].userid == string.Empty && accounts.AccountList[0].pwd == string.Empty)
            return false;
        accountList = accounts;
        userid = accounts.AccountList[0].userid;
        pwd = accounts.AccountList[0].pwd;
        nick = accounts.AccountList[0].nick;
        sp = accounts.AccountList[0].sp;
        gameid = accounts.AccountList[0].gameid;
        return true;
    }
    /// <summary>
    /// With myinfo null, the list is written back unchanged. Returns true whatever the write does.
    /// </summary>
    public static bool SaveAccountList(string filepath, AccountListInfo list, MyInifo myinfo = null)
    {
        if (myinfo != null)
        {
            // Removes only the first entry whose uid matches, so the re-added account is not
            // listed twice.
            for (int i = 0; i < list.AccountList.Count; i++)
            {
                if (list.AccountList[i].uid == myinfo.uid)
                {
                    list.AccountList.RemoveAt(i);
                    break;
                }
            }
            AccountInfo info = new AccountInfo();
            info.lasttime = (int)GameSDK.GetCurrTime();
            info.gameid = GameConfig.GameId;
            info.nick = myinfo.nick;
            // A 32-character pwd is stored as it is, and any other length is passed through
            // MessageDate.JalrevexPwdMd5 first.
            info.pwd = myinfo.pwd.Length == 32 ? myinfo.pwd : MessageDate.JalrevexPwdMd5(myinfo.pwd);
            info.head = myinfo.head;
            info.uid = myinfo.uid;
            info.sp = myinfo.sp;
            info.userid = myinfo.userid;
            // Inserting at index 0 keeps the list ordered most-recent-first, which
            // GetUserInfoFromPubpath_Local depends on.
            list.AccountList.Insert(0, info);

        }

        // LitJson writes the public fields under their own names, so renaming a field stops older
        // saved files from filling it.
        string str = LitJson.JsonMapper.ToJson(list);
        FileSDK.WriteFilestr(filepath, str);
        return true;
    }
    /// <summary>
    /// Returns null when FileSDK gives no string or when the JSON fails to parse; parse errors are
    /// only logged.
    /// </summary>
    public static AccountListInfo ReadeAccountList(string filepath)
    {
        string str = FileSDK.GetFileStr(filepath);
        if (str == null)
            return null;

        try
        {
            return LitJson.JsonMapper.ToObject<AccountListInfo>(str);
        }
        catch(Exception ex)
        {
            Debug.Log("err="+ex.Message);
        }
        return null;
    }
}
/// <summary>
/// One saved login, with fields named to match the JSON written by SaveAccountList.
/// </summary>
public class AccountInfo
{
    public string userid = string.Empty;
    public string pwd = string.Empty;
    public string nick = string.Empty;
    public string head = string.Empty;
    public int coin = 0;
    public int sp = 0;
    public int uid = 0;
    public int gameid = 0;
    public int lasttime = 0;
}

/// <summary>
/// Saved account file contents, with AccountList in most-recent-first order.
/// </summary>
public class AccountListInfo
{
    public int AccountVer=0;
    public List<AccountInfo> AccountList = new List<AccountInfo>();
    /// <summary>
    /// Scans the list in order and returns the first entry with a matching uid, or null if none
    /// matches.
    /// </summary>
    public AccountInfo GetAccountInfoByUid(int uid)
    {
        for (int i = 0; i < AccountList.Count; i++)
        {
            if (AccountList[i].uid == uid)
            {
                return AccountList[i];
            }
        }
        return null;
    }
}
