/*
 * Checks the locally stored config files against a server, downloads newer copies, and then serves
 * the parsed configs to the game. The version and check URL come from the local master file, and
 * the reply from that URL decides whether a new master list is downloaded. Each sub-file in that
 * list whose local version differs is fetched from a random mirror and saved under the persistent
 * data folder. A counter fires completion once every listed file is handled, and the new master
 * text is saved last, only if no download failed. Reads prefer the persistent copy over the
 * bundled asset and are cached per path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Xml;

/// <summary>
/// Receives one of the result codes listed below, together with the argument the caller passed in,
/// unchanged.
/// </summary>
public delegate void CheckConfigFinshCallBack(int ret, object arg);

//公告检查
//-1  公告检查出现错误  -2网络出错 
//1  强制更新   0  检查通过  

public class ConfigManage
{
    /// <summary>
    /// Raw config text keyed by path. A path whose read returned null is cached as null too, so the
    /// disk is not read again until ClearConfigInfo runs.
    /// </summary>
    static Dictionary<String, String> ConfigMap = new Dictionary<string, string>();
    
    /// <summary>
    /// The caller of ALlConfigCheck is kept statically because the check itself runs through a
    /// throwaway instance; it is cleared after its single call.
    /// </summary>
    static CheckConfigFinshCallBack CheckAllConfigCallback = null;

    private static String ConfigPath {
        get { return Application.persistentDataPath; }
    }

    private static string[] URL_Config_DownLoad;

    /// <summary>
    /// Builds the query string that identifies game, SP, platform and channel, and is appended to
    /// every server request; the platform enum is sent as its integer value.
    /// </summary>
    private static String GetWWWSubmitArg() {
        return "gameid="+GameConfig.GameId+"&sp="+GameConfig.GameCurrSP+"&plat="+(int)Application.platform+"&chanel="+GameConfig.GameChannel;

    }

    /// <summary>
    /// Starts the check chain. The local file's root element supplies the version sent and, through
    /// its check attribute, the URL asked. Replies and downloads arrive later through callbacks,
    /// and every path through them ends in OnCheckFinish.
    /// </summary>
    public void CheckAllConfigVer(String file, object arg, CheckConfigFinshCallBack callback)
    {
        String urlpath = String.Empty;
        this.CheckFinshCallback = callback;
        this.callbackArg = arg;
        int ver = GetConfigVer(file, ref urlpath);
        // GetConfigVer yields 0 for a missing or empty file, so this branch runs then too; only a
        // negative ver attribute leads to -1.
        if (ver >= 0)
        {
            string tmpurl = urlpath + "?" + GetWWWSubmitArg() + "&ver=" + ver + "&fid=0";
            // The file path goes along as the callback's object argument, so
            // CheckControlConfigCallBack knows which local path receives the master list.
            MessageLogic.instance.StartCoroutine_Auto( GameWWW.VelnetraWWW(tmpurl, null, 5, 5f, 0, CheckControlConfigCallBack, file));
        }
        else
        {
            OnCheckFinish(-1);
        }
	}

    private void OnCheckFinish(int ret)
    {
        if (CheckFinshCallback != null)
        {
            CheckFinshCallback(ret, callbackArg);
        }
    }

    /// <summary>
    /// Reads the root element's ver attribute. When checkpath is non-null it is overwritten with
    /// the check attribute, if that attribute exists. A missing file leaves version 0, while
    /// malformed XML or a missing ver attribute throws to the caller.
    /// </summary>
    Int32 GetConfigVer(string filepath, ref string checkpath)
    {
        Int32 ver = 0;
        string content = String.Empty;
        try
        {
            content = ReadConfig(filepath);
            if (content != null && !content.Equals(String.Empty))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(content);
                XmlNode recordList = xmlDoc.SelectSingleNode("//root");
                ver = Int32.Parse(recordList.Attributes["ver"].Value);
                if (checkpath != null && recordList.Attributes["check"] != null)
                {
                    checkpath = recordList.Attributes["check"].Value;
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
        return ver;
    }
    //只用version ,不用使用checkpath
    Int32 GetConfigVer(string filepath)
    {
        Int32 ver = 0;
        string content = String.Empty;
        try
        {
            content = ReadConfig(filepath);
            // Parsing starts at the last '<root', so any text before it is dropped; unless that
            // match lies past the first character, the version stays 0.
            int index = content == null ? -1 : content.LastIndexOf("<root");
            if (index > 0)
            {
                content = content.Substring(index);
                if (content != null && !content.Equals(String.Empty))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(content);
                    XmlNode recordList = xmlDoc.SelectSingleNode("//root");
                    ver = Int32.Parse(recordList.Attributes["ver"].Value);
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
        return ver;
    }

    /// <summary>
    /// Reads the master list. Children named 'u' under root/url give the mirror URLs, and children
    /// named 'f' under root/list give each sub-file's fn, ver and fid. All files are counted before
    /// any download starts, so DownLoadSubConfigCallBack compares against the full total.
    /// </summary>
    void CheckSubConfigVer(String text)
    {
        String filepath;
        String fid;
        int ver;
        int nowver;

        List<String> urllist = null;
        
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(text);

        XmlNode recordList = xmlDoc.SelectSingleNode("//root//url");
        XmlNodeList subList = recordList.ChildNodes;
        urllist = new List<string>();
        for (int i = 0; i < subList.Count; i++)
        {
            if (subList[i].Name.Equals("u"))
            {
                urllist.Add(subList[i].Attributes["url"].Value);
            }
        }
	
        recordList = xmlDoc.SelectSingleNode("//root//list");
        subList = recordList.ChildNodes;
        FileCount = 0;
        DownedCount = 0;
        for (int i = 0; i < subList.Count; i++)
        {
            if (subList[i].Name.Equals("f"))
            {
                FileCount++;
            }
        }
        for (int i = 0; i < subList.Count; i++)
        {
            if (subList[i].Name.Equals("f"))
            {
                filepath = subList[i].Attributes["fn"].Value;
                ver = Int32.Parse(subList[i].Attributes["ver"].Value);
                fid = subList[i].Attributes["fid"].Value;
                nowver = GetConfigVer(filepath);
                // A higher or a lower server version both trigger a download, and the local
                // version goes into that request.
                if (ver != nowver)
                {
                    DownLoadSubConfig(urllist, filepath,fid, nowver);
                }
                else
                {
                    DownedCount++;
                }
            }
        }

        // Reached only when no file needed downloading, including an empty list (0 == 0);
        // otherwise the last download callback reports completion.
        if (DownedCount == FileCount)
        {
            OnCheckFinish(0);
        }
	
    }

    /// <summary>
    /// Handles the check URL's reply, which is '|'-separated. If the first field is not exactly
    /// '0', the second field is the master list URL, downloaded into the local master file's path;
    /// '1|&lt;url&gt;' starts that download. A first field of '0' finishes with 1, and any request
    /// failure finishes with -2.
    /// </summary>
    void CheckControlConfigCallBack(int result, float btime, float etime, float delaytime, WWW www, object obj)
    {
        String file = (String) obj;
        if( result == 0 && www != null && www.error == null )
        {
            String text = www.text;
            String[] arr = text.Split( new Char[]{'|'});
            if (!arr[0].Equals("0"))
            {
                try
                {
                    GameWWW.DownLoad(arr[1] + "?" + GetWWWSubmitArg() + "&fid=0", null, file, ControlConfigCallBack, 5f);
                }
                catch (Exception)
                {
                    // Also reached when the reply has no second field, because arr[1] is then out
                    // of range.
                    Debug.LogError("url="+www.url+" txt="+text);
                    OnCheckFinish(-2);
                }
                return;
            }
            else
            {
                OnCheckFinish(1);
            }
        }
        else
        {
            if (www != null)
            {
                Debug.LogError(www.error);
            }
            OnCheckFinish(-2);
        }

    }

    void ControlConfigCallBack(WWW www, object obj)
    {
        String file = (String)obj;
        // A null WWW finishes with 0 and leaves every file untouched.
        if (www == null)
        {
            OnCheckFinish(0);
            return;
        }
        Debug.Log(www.url);
        if (www.error == null)
        {
            Debug.Log("www.text" + www.text);
            MainTextPath = file;
            MainText = www.text;
            CheckSubConfigVer(www.text);
        }
        else
        {
            Debug.LogError(www.error);
            OnCheckFinish(-2);
        }
    }

    /// <summary>
    /// The master list text and its local path stay in memory until OneConfigCheckFinish decides
    /// whether to write them, so the stored master version only advances after a clean run.
    /// </summary>
    private static String MainText = String.Empty;
    private static String MainTextPath = String.Empty;

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index falls in 0..Count-1; the
    /// list must hold at least one mirror.
    /// </summary>
    void DownLoadSubConfig(List<String> url, string filepath,String fid, Int32 ver)
    {
        int index = UnityEngine.Random.Range(0, url.Count);
        String urlpath = url[index];
        string tmpurl = urlpath + "?" + GetWWWSubmitArg() + "&fid=" + fid + "&ver=" + ver;
        Debug.Log("tmpurl=" + tmpurl);
        MessageLogic.instance.StartCoroutine_Auto( GameWWW.VelnetraWWW(tmpurl, null, 5, 5f, 0, DownLoadSubConfigCallBack, filepath));
    }

    /// <summary>
    /// Set by any failed or rejected sub-file download; OneConfigCheckFinish reads it to decide
    /// whether to save the master text.
    /// </summary>
    static bool hasDownError = false;

    /// <summary>
    /// Every reply, good or bad, advances DownedCount, so completion still fires with 0 after
    /// failures; a failure shows only through hasDownError.
    /// </summary>
    void DownLoadSubConfigCallBack(Int32 result, float btime, float etime, float delaytime, WWW www, object obj)
    {
        String filepath = (String)obj;
        if (result != 0 || www == null || www.error != null)
        {
            hasDownError = true;
        }
        // A server-given name that resolves outside the config folder, for example through '..',
        // is never written and counts as an error.
        if (!IsInConfigPath(ConfigPath + "/" + filepath))
        {
            hasDownError = true;
        }
        else if (result == 0 && www != null && www.error == null && www.text.Length>5)
        {
            // A body of five characters or fewer is discarded without flagging an error, which
            // leaves the old file in place.
            SaveFile (filepath, www.text);
        }
        DownedCount++;
        if (DownedCount >= FileCount)
        {
            OnCheckFinish(0);
        }
    }

    /// <summary>
    /// Resolves both paths and requires the target to start with the root plus a trailing
    /// separator, so a sibling folder whose name merely begins with the root's name fails. With
    /// root /data/app, the path /data/app/game/shop passes, while /data/app2/x and /data/app/../x
    /// fail.
    /// </summary>
    private static bool IsInConfigPath(string fullpath)
    {
        string root = System.IO.Path.GetFullPath(ConfigPath + "/");
        string target = System.IO.Path.GetFullPath(fullpath);
        return target.StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Silently ignores paths that escape the config folder, and creates parent folders before
    /// writing.
    /// </summary>
    private static void SaveFile(string path, string content )
    {
        string newpath = ConfigPath + "/" + path;
        if (!IsInConfigPath(newpath))
        {
            return;
        }
        try
        {
            if (System.IO.File.Exists(newpath))
            {
                System.IO.File.Delete(newpath);
            }
            FileSDK.MakeFileDir(newpath);
            FileSDK.WriteFilestr(newpath, content);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// A downloaded copy in the persistent folder wins over the bundled Resources asset at the same
    /// path, which Resources.Load takes without a file extension. Returns null when neither exists.
    /// </summary>
    private static string ReadConfig(string filepath)
    {
        String strContent = null;
        try
        {
            string newfilepath = ConfigPath + "/" + filepath;
            if (System.IO.File.Exists(newfilepath))
            {
                strContent = FileSDK.GetFileStr(newfilepath);
            }
            else
            {
			    TextAsset p = null  ;
			    UnityEngine.Object pp = Resources.Load (filepath);
			    if( pp != null )
			    {
				    // The cast throws if the asset found at this path is not a TextAsset.
				    p = (TextAsset)pp;
				    strContent = p.text;
			    }
            }
	    }
	    catch (Exception)
	    {
            strContent = null;
            throw;
        }
        return strContent;
	} 
	
	
	/// <summary>
	/// Because results are cached, ClearConfigInfo must run after new downloads before this returns
	/// their content.
	/// </summary>
	public static String GetConfigInfo(String filepath)
	{
		if(!ConfigMap.ContainsKey(filepath))
		{
			ConfigMap.Add(filepath, ReadConfig(filepath));	
		}
		return (ConfigMap[filepath]);
	}
    public static void ClearConfigInfo()
    {
        ConfigMap.Clear();
    }

    /// <summary>
    /// Per-check counters: FileCount is the number of 'f' entries in the master list, and
    /// DownedCount is how many are already current or have been answered.
    /// </summary>
    int FileCount = 0;
    int DownedCount = 0;
    CheckConfigFinshCallBack CheckFinshCallback = null;
    object callbackArg = null;

    /// <summary>
    /// Passes 2 as the argument that is handed back unchanged to the final callback.
    /// </summary>
    public static void ALlConfigCheck(CheckConfigFinshCallBack callback)
    {
        CheckAllConfigCallback = callback;
        ConfigManage cfm = new ConfigManage();
        cfm.CheckAllConfigVer("game/gameconfigver_w", 2, OneConfigCheckFinish);
    }

    /// <summary>
    /// Runs for every result code. It saves the master text only when no sub-file failed and a
    /// master list was received, then calls the stored callback once and clears it.
    /// </summary>
    static void OneConfigCheckFinish(int ret, object arg)
    {
        if (!hasDownError)
        {
            if (MainText.Length > 0)
            {
                SaveFile(MainTextPath, MainText);
            }
        }
        if (CheckAllConfigCallback != null)
        {
            CheckAllConfigCallback(ret, arg);
            CheckAllConfigCallback = null;
        }
    }

    /// <summary>
    /// Like the getters below, returns null when the config text is missing and otherwise
    /// deserializes the cached text.
    /// </summary>
    public static SrcItemConfig GetSrcItemConfig()
    {
        SrcItemConfig itemList = null;
        string str = GetConfigInfo("game/srcitem");
        if (str != null)
        {
            itemList = XMlDesSer.XmlDeserialize<SrcItemConfig>(str);
        }
        return itemList;
    }

    public static ShopConfig GetShopConfig()
    {
        ShopConfig itemList = null;
        string str = GetConfigInfo("game/shop");
        if (str != null)
        {
            itemList = XMlDesSer.XmlDeserialize<ShopConfig>(str);
        }
        return itemList;
    }

    public static TaskConfig GetTaskConfig()
    {
        TaskConfig itemList = null;
        string str = GetConfigInfo("game/task");
        if (str != null)
        {
            itemList = XMlDesSer.XmlDeserialize<TaskConfig>(str);
        }
        return itemList;
    }

    public static VipConfig GetVipConfig()
    {
        VipConfig itemList = null;
        string str = GetConfigInfo("game/vipinfo");
        if (str != null)
        {
            itemList = XMlDesSer.XmlDeserialize<VipConfig>(str);
        }
        return itemList;
    }

    /// <summary>
    /// Skips the cache and parses JSON, so a value written by SaveGameSet is seen on the next call.
    /// </summary>
    public static GameSet GetGameSetConfig()
    {
        GameSet set = null;
        string str = ReadConfig("gameset");
        if (str != null)
        {
            set = LitJson.JsonMapper.ToObject<GameSet>(str);
        }
        return set;
    }

    public static GameRuleXml GetGameRuleConfig()
    {
        GameRuleXml rule = null;
        string str = GetConfigInfo("game/gameRule");
        if (str != null)
        {
            rule = XMlDesSer.XmlDeserialize<GameRuleXml>(str);
        }
        return rule;
    }

    public static FAQAndTitle GetGameFAQAndTitleConfig()
    {
        FAQAndTitle rule = null;
        string str = GetConfigInfo("game/gamefaqandtitle");
        if (str != null)
        {
            rule = XMlDesSer.XmlDeserialize<FAQAndTitle>(str);
        }
        return rule;
    }

    /// <summary>
    /// Writes into the persistent folder, where ReadConfig finds the file before any bundled
    /// default.
    /// </summary>
    public static void SaveGameSet(GameSet config)
    {
        var str = LitJson.JsonMapper.ToJson(config);
        SaveFile("gameset",str);
    }
    public static LoginPrize GetLoginPrizeConfig()
    {
        LoginPrize prize = null;
        string str = GetConfigInfo("game/gameloginprize");
        if (str != null)
        {
            prize = XMlDesSer.XmlDeserialize<LoginPrize>(str);
        }
        return prize;
    }   
}
