/*
 * Fetches version-update data and acts on it, all through the shared static VerInfo.
 * GetGameVerInfo asks the Android host class for an XML string, and CheckVer queries a randomly
 * picked check URL; both feed Decode_Update_msg, which fills VerInfo and returns an update state.
 * Only the web path acts on that state: 1 shows UIFrmTop mode 1 when an update URL came back, and
 * 2 shows mode 2 at once. A reply of 0 from that form calls OpenUpdate, which opens the update URL
 * if one is set and then exits the app. appupdate stores the channel fields that CheckVer sends,
 * then starts the check.
 */
using System;

using UnityEngine;

public class GameVerInterface : MonoBehaviour
{

    public static GameVerInfo VerInfo = new GameVerInfo();

    void Start()
    {
       

    }


    public void CheckAPPVer()
    {
    }



    //服务器返回版本更新的信息
    public static void GetGameVerInfo()
    {
        // In this packaging there is no host query, and VerInfo keeps its current values.
        if (HallConfig.IsUnity3dPack)
            return; 
        using (AndroidJavaClass jb = new AndroidJavaClass(HallConfig.packageName))
        {
            // A zero raw class handle leaves the host method uncalled.
            if (jb.GetRawClass() == IntPtr.Zero)
                return;
            try
            {
                string msg = jb.CallStatic<string>("GetGameVerInfo");
                // A null or empty reply leaves VerInfo unchanged.
                if (msg != null && msg.Length > 0)
                {
                    SetGameVerInfo(msg);
                }
            }
            catch (System.Exception ex)
            {

            }
        }
    }

    //更新游戏内的关于版本的参数
    public static void SetGameVerInfo(string xml)
    {
        string tip = string.Empty;
        // The returned update state and the title passed back through tip are dropped, so only
        // VerInfo's fields change.
        Decode_Update_msg(xml, ref tip);
    }




    ////xml解析为版本更新判断值
    static int Decode_Update_msg(string msg, ref string tip)
    {
        // Stays 0 if parsing fails before upstate is read; a failure after that point keeps the
        // parsed value and leaves the later fields unchanged.
        int v = 0;
        try
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(msg);
            System.Xml.XmlNode data;
            // Expected shape: a root element with a data child carrying upstate, url and title,
            // and a share child carrying msg and surl.
            System.Xml.XmlNode root = doc.SelectSingleNode("root");
            data = root.SelectSingleNode("data");
            v = Convert.ToInt32((data.Attributes["upstate"].Value));
            VerInfo.AppGameUpdateURL = data.Attributes["url"].Value;
            tip = data.Attributes["title"].Value;

            // Share fields are filled only when the update fields parsed, since any exception
            // skips everything after it.
            data = root.SelectSingleNode("share");
            VerInfo.ShareMsg = data.Attributes["msg"].Value;
            VerInfo.URLScanMa = data.Attributes["surl"].Value;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        return v;
    }

    //渠道相关
    void appupdate(string str)
    {
        //_appInterface_Android_1                   _appoperation,    _qudao无用，   _vcode,  _appname 
        string[] pars = str.Split('_');
        // Only a four-piece string is used, and piece 0 is skipped; for example "a_b_c_d" gives
        // m_pName b, m_Qdid c and m_Vercode d. Any other count does nothing.
        if (pars.Length == 4)
        {
            VerInfo.m_pName = pars[1];
            VerInfo.m_Qdid = pars[2];
            VerInfo.m_Vercode = pars[3];
            CheckVer();
        }
    }




    /// <summary>
    /// 更新游戏
    /// </summary>
    static void OpenUpdate()
    {
        if (VerInfo.AppGameUpdateURL.Length > 0)
        {
            GameSDK.OpenNewURL(VerInfo.AppGameUpdateURL);
        }
        // The exit runs even when no update URL is set.
        GameSDK.ExitApp();
    }


    void CheckVer()
    {
        // The integer overload excludes the upper bound, so sel is a valid index and any entry may
        // be picked.
        int sel = UnityEngine.Random.Range(0, GameConfig.URL_CheckVer.Length);
        // The platform is sent as its integer enum value under the math key.
        string Url = GameConfig.URL_CheckVer[sel]
            + "?gid=" + GameConfig.GameId + "&sp=" + GameConfig.GameCurrSP
            + "&math=" + (int)Application.platform
            + "&qdid=" + VerInfo.m_Qdid + "&ver=" + VerInfo.m_Ver
            + "&vercode=" + VerInfo.m_Vercode + "&pname=" + VerInfo.m_pName;
        // Runs on UIManage.Self as its coroutine host; VelnetraWWWCallBack receives the outcome.
        UIManage.Self.StartCoroutine(GameWWW.VelnetraWWW(Url, null, 3, 3f, 0.0f, VelnetraWWWCallBack, null));
    }

    void VelnetraWWWCallBack(int result, float btime, float etime, float delaytime, UnityEngine.WWW www, object arg)
    {
        string tip = string.Empty;
        // A result of 0 with no error and a non-empty body is the only case acted on; a failed
        // request shows nothing.
        if (result == 0 && www.error == null && www.text != null && www.text.Length > 0)
        {
            Debug.Log("GameVerInterface: VelnetraWWWCallBack:=" + www.text);
            int v = Decode_Update_msg(www.text, ref tip);
            // State 1 prompts only when an update URL came back, while state 2 prompts regardless;
            // other values do nothing.
            if (v == 1)
            {
                if (VerInfo.AppGameUpdateURL.Length > 0)
                {
                    UIFrmTop frm = UIManage.Self.GetFrm<UIFrmTop>();
                    frm.OnOperRet += this.frm_OnOperRet;
                    frm.Show(1, tip);
                }

            }
            else if (v == 2)
            {
                UIFrmTop frm = UIManage.Self.GetFrm<UIFrmTop>();
                frm.OnOperRet += this.frm_OnOperRet;
                frm.Show(2, tip);
            }
        }
    }

    void frm_OnOperRet(int val)
    {
        // Only reply 0 leads to OpenUpdate; other replies leave the app running.
        if (val == 0)
        {
            OpenUpdate();
        }
    }


}


/// <summary>
/// Shared version and channel data. Gid, Sp and m_Gamever read GameConfig on each access, while the
/// fields default to channel "0", version code "1" and empty strings.
/// </summary>
public class GameVerInfo
{
    public string Gid
    {
        get { return GameConfig.GameId.ToString(); }
    }
    public string Sp
    {
        get { return GameConfig.GameCurrSP.ToString(); }
    }
    public string m_Gamever
    {
        get { return GameConfig.VersionId.ToString(); }
    }

    public string m_Qdid = "0";
    public string m_Ver = string.Empty;
    public string m_Vercode = "1";
    public string m_pName = string.Empty;

    public string ShareMsg = string.Empty;                               //分享话语
    public string ShareURL = string.Empty;                               //分享的url
    public string URLScanMa = string.Empty;                     		//分享的扫码url
    /// <summary>
    /// Empty until Decode_Update_msg reads a url; OpenUpdate and VelnetraWWWCallBack test its
    /// length before using it.
    /// </summary>
    public string AppGameUpdateURL = string.Empty;

}
