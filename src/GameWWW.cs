/*
 * Static helpers that run Unity WWW requests as coroutines on MessageLogic.instance or
 * UIManage.Self and report back through callbacks. Image requests first look for a cached file
 * under GameConfig.GameDataPath or a Resources asset. If neither is found, they download the
 * image, save it as PNG and hand the texture to the caller, and MapHeadUrl counts head-image URLs
 * while their download is pending. Signed game requests for the bag, tasks and prizes build an
 * arrN form and post it through DownLoad, then parse the JSON reply with LitJson, update
 * Desk.Players[0] or open UI frames, and call the caller's delegate. VelnetraWWW runs a request
 * with staggered retries or across several URLs and keeps the first one that succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;


public static class GameWWW
{
    /// <summary>
    /// Signature of the completion handler used by both VelnetraWWW coroutines. result is 0 on
    /// success and 1 on failure, btime and etime are Time.time readings at start and finish, and
    /// delaytime is echoed from the call. www is the successful request or null, and arg is passed
    /// through untouched.
    /// </summary>
    public delegate void VelnetraWWWCallBack(int result, float btime, float etime, float delaytime, WWW www, object arg);

    /// <summary>
    /// Counts requests per head-image URL while its download is pending. GetHeadImg adds an entry
    /// before downloading, and GetHeadTexture or GetHeadTextureCallbakc remove it once the image is
    /// found locally or the download ends, so the same URL can be fetched again afterwards.
    /// </summary>
    public static Dictionary<string, int> MapHeadUrl = new Dictionary<string, int>();


    /// <summary>
    /// Starts IE_DownLoad with no time limit on MessageLogic.instance, so that object must exist
    /// and stay active for the coroutine to finish.
    /// </summary>
    public static void DownLoad(string url, WWWForm form, System.Object callbackArg, DownLoadCallback callback)
    {
        MessageLogic.instance.StartCoroutine_Auto(IE_DownLoad(url, form, callbackArg, callback, 0.0f));
    }

    /// <summary>
    /// Same as the overload above, but gives up after delyTime seconds; a value of 0 waits without
    /// limit.
    /// </summary>
    public static void DownLoad(string url, WWWForm form, System.Object callbackArg, DownLoadCallback callback, float delyTime)
    {
        MessageLogic.instance.StartCoroutine_Auto(IE_DownLoad(url, form, callbackArg, callback, delyTime));
    }


    /// <summary>
    /// Issues a GET when form is null and a POST otherwise, then calls callback with the request
    /// and callbackArg. If the limit runs out, the callback receives null instead of a request, so
    /// callbacks used with a limit must handle null.
    /// </summary>
    static IEnumerator IE_DownLoad(string url, WWWForm form, System.Object callbackArg, DownLoadCallback callback, float delyTime)
    {
        WWW www;
        if (form == null)
        {
            www = new WWW(url);
        }
        else
        {
            www = new WWW(url, form);
        }

        if (delyTime == 0)
        {
            // Yielding a WWW suspends the coroutine until the request completes, so with no limit
            // the callback always gets a finished request.
            yield return www;
        }
        else
        {
            float btime = Time.time;
            while (!www.isDone)
            {
                // Polls once per frame. With delyTime 3 and waiting begun at Time.time 10, the
                // request is dropped on the first frame after 13.
                yield return 1;
                if (Time.time - btime > delyTime)
                {
                    www = null;
                    break;
                }
            }
        }

        // Without a callback the result is only logged, and nothing is logged when the request
        // timed out.
        if (callback != null)
            callback(www, callbackArg);
        else if (www != null)
            Debug.Log(www.error);
    }

    /// <summary>
    /// Returns a texture for path from a file under GameConfig.GameDataPath if one exists and
    /// decodes, otherwise from Resources. Returns null when neither yields a texture.
    /// </summary>
    public static Texture2D GetTextureFromLocal(string path)
    {
        string localpath = GameConfig.GameDataPath + path;
        if (System.IO.File.Exists(localpath))
        {
            // The 1x1 size is a placeholder that LoadImage replaces with the decoded image's size.
            // LoadImage returns false if the bytes are not a PNG or JPG, and then the Resources
            // lookup runs next.
            Texture2D tex = new Texture2D(1, 1);

            if (tex.LoadImage(FileSDK.GetFileData(localpath)))
                return tex;
        }

        int len = path.Length;
        string flag = path;
        // Resources paths carry no extension, so a trailing ".png" or ".jpg" is cut:
        // "icons/gold.png" becomes "icons/gold". A path of four characters or fewer is compared as
        // a whole.
        if (len > 4)
        {
            flag = path.Substring(len - 4, 4);
        }
        if (flag.Equals(".png") || flag.Equals(".jpg"))
        {
            path = path.Substring(0, len - 4);
        }

        try
        {
            // Any exception from the load or the cast is swallowed, and the method falls through
            // to return null.
            Texture2D tex = (Texture2D)Resources.Load(path, typeof(Texture2D));
            return tex;
        }
        catch (Exception ex)
        {
        }

        return null;
    }


    /// <summary>
    /// When the texture is available locally, calls callback synchronously with result 0 and
    /// returns the texture. Otherwise it returns null at once, and the callback fires later from
    /// GetTextureCallbakc. callback is invoked without a null test on both paths.
    /// </summary>
    public static Texture2D GetTexture(string imgname, string url, object arg, GetImgCallBack callback)
    {
        Texture2D tex = GetTextureFromLocal(imgname);
        if (tex != null)
        {
            callback(0, tex, arg);
            return tex;
        }

        // The downloaded image is cached at the same GameDataPath-relative location that
        // GetTextureFromLocal reads, so the next request for imgname is served from disk.
        string localpath = GameConfig.GameDataPath + imgname;

        DownHeadImgArg saveArg = new DownHeadImgArg();
        saveArg.obj = arg;
        saveArg.localPath = localpath;
        saveArg.callback = callback;
        DownLoad(url, null, saveArg, GetTextureCallbakc);
        return null;
    }

    /// <summary>
    /// Download completion for GetTexture. On success it re-encodes the texture as PNG, writes it
    /// to the cache path and reports 0 with the texture. On an error, a missing texture or a null
    /// request it reports 1 with null.
    /// </summary>
    public static void GetTextureCallbakc(WWW www, System.Object callbackArg)
    {
        DownHeadImgArg down_arg = (DownHeadImgArg)callbackArg;

        if (www != null && www.error == null && www.texture != null)
        {
            byte[] data = www.texture.EncodeToPNG();
            FileSDK.WriteFileData(down_arg.localPath, data);
            down_arg.callback(0, www.texture, down_arg.obj);
        }
        else
        {
            down_arg.callback(1, null, down_arg.obj);
        }
    }


    /// <summary>
    /// Variant of GetTexture for head images that also clears the URL's MapHeadUrl entry on a local
    /// hit and accepts a null callback.
    /// </summary>
    public static Texture2D GetHeadTexture(string imgname, string url, object arg, GetImgCallBack callback)
    {

        Texture2D tex = GetTextureFromLocal(imgname);
        if (tex != null)
        {
            MapHeadUrl.Remove(url);
            if (callback != null)
            {
                callback(0, tex, arg);
            }
            return tex;
        }
        string localpath = GameConfig.GameDataPath + imgname;

        DownHeadImgArg saveArg = new DownHeadImgArg();
        saveArg.obj = arg;
        saveArg.localPath = localpath;
        saveArg.callback = callback;

        DownLoad(url, null, saveArg, GetHeadTextureCallbakc);
        return null;
    }

    /// <summary>
    /// Download completion for GetHeadTexture. With no request to read a URL from, the whole
    /// MapHeadUrl map is emptied; otherwise only that URL's entry is removed.
    /// </summary>
    public static void GetHeadTextureCallbakc(WWW www, System.Object callbackArg)
    {
        DownHeadImgArg down_arg = (DownHeadImgArg)callbackArg;
        if (www == null)
        {
            MapHeadUrl.Clear();
        }
        else
        {
            MapHeadUrl.Remove(www.url);
        }

        if (www != null && www.error == null && www.texture != null)
        {
            // Images under 10 pixels in both width and height count as failures. An 8x8 reply is
            // neither cached nor returned and reports 1, while an 8x12 reply is saved and reported
            // as 0.
            if (www.texture.width >= 10 || www.texture.height >= 10)
            {
                byte[] data = www.texture.EncodeToPNG();
                FileSDK.WriteFileData(down_arg.localPath, data);
            }
            if (www.texture.width >= 10 || www.texture.height >= 10)
            {
                if (down_arg.callback != null)
                {
                    down_arg.callback(0, www.texture, down_arg.obj);
                }
            }
            else
            {
                if (down_arg.callback != null)
                {
                    down_arg.callback(1, null, down_arg.obj);
                }
            }
        }
        else
        {
            if (down_arg.callback != null)
            {
                down_arg.callback(1, null, down_arg.obj);
            }
        }
    }

    /// <summary>
    /// Builds the head URL on a randomly chosen host from GameConfig.URL_USERHEAD, such as
    /// host?uid=42&amp;head=a.png, and fetches it through GetHeadTexture with uid as the callback
    /// argument. Because the host is random, two calls for the same image can yield different URLs
    /// and both download.
    /// </summary>
    public static Texture2D GetHeadImg(string imgname, int uid, GetImgCallBack callback)
    {
        string url = GameConfig.URL_USERHEAD[UnityEngine.Random.Range(0, GameConfig.URL_USERHEAD.Length)] + "?uid=" + uid + "&head=" + imgname;
        string localpath = GameConfig.HeadDataPath + imgname;
        // A URL already pending only has its count raised. This call returns null and its callback
        // is never registered, so only the first caller is notified.
        if (MapHeadUrl.ContainsKey(url))
        {
            MapHeadUrl[url] = MapHeadUrl[url] + 1;
            return null;
        }

        MapHeadUrl.Add(url, 1);

        // localpath already includes HeadDataPath and GetHeadTexture prefixes GameDataPath, so the
        // cache file sits at GameDataPath + HeadDataPath + imgname.
        return GetHeadTexture(localpath, url, uid, callback);
    }

    static void DownHeadImgFinish(WWW www, System.Object callbackArg)
    {
        DownHeadImgArg down_arg = (DownHeadImgArg)callbackArg;
        if (www.error == null && www.texture != null)
        {
            byte[] data = www.texture.EncodeToPNG();
            FileSDK.WriteFileData(down_arg.localPath, data);
            down_arg.callback(0, www.texture, down_arg.obj);
        }
        else
        {
            down_arg.callback(1, null, down_arg.obj);
        }
    }

    /// <summary>
    /// Posts the player's uid and pwdmd5 with the texture to GameConfig.URL_UplpadHead; IEUploadPic
    /// adds the image bytes before sending.
    /// </summary>
    public static void UpLoadHead(int uid, string pwdmd5, UnityEngine.Texture2D Texure, UploadHeadCallback callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("pwdmd5", pwdmd5);
        MessageLogic.instance.StartCoroutine_Auto(IEUploadPic(GameConfig.URL_UplpadHead, form, Texure, callback));
    }

    /// <summary>
    /// Posts data as the "sound" file field through VelnetraWWW with one attempt, a 6-second limit
    /// and no start delay. callback travels as the arg and is recovered by UpLoadFileCallBack.
    /// </summary>
    public static void UpLoadFile(string url, int uid, string pwdmd5, byte[] data, ResultCallback callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("utime", 1);
        form.AddField("pwdmd5", pwdmd5);
        form.AddBinaryData("sound", data, "soundfile");

        MessageLogic.instance.StartCoroutine_Auto(GameWWW.VelnetraWWW(url, form, 1, 6.0f, 0.0f, UpLoadFileCallBack, callback));
    }

    /// <summary>
    /// Parses the trimmed reply as Json_UploadFile_Type and passes regInt and name to the
    /// ResultCallback held in arg. A failed or timed-out request reports 1 with an empty name.
    /// </summary>
    static void UpLoadFileCallBack(int result, float btime, float etime, float delaytime, UnityEngine.WWW www, object arg)
    {
        if (result == 0 && www.error == null)
        {
            Json_UploadFile_Type ret = JsonMapper.ToObject<Json_UploadFile_Type>(www.text.Trim());
            Debug.Log(ret.name);
            if (arg != null)
            {
                ResultCallback callback = (ResultCallback)arg;
                if (callback != null)
                    callback(ret.regInt, ret.name);
            }
        }
        else
        {
            if (arg != null)
            {
                ResultCallback callback = (ResultCallback)arg;
                if (callback != null)
                    callback(1, string.Empty);
            }
        }
    }

    /// <summary>
    /// Posts form to url, waits for the reply and passes the parsed regInt and name to callback. On
    /// a network error it passes 1000 with an empty string instead.
    /// </summary>
    static IEnumerator IEUpLoadFile(string url, WWWForm form, ResultCallback callback)
    {
        WWW www = new WWW(url, form);
        yield return www;
        UnityEngine.Debug.Log(www.text);
        if (www.error == null)
        {
            Json_UploadFile_Type ret = JsonMapper.ToObject<Json_UploadFile_Type>(www.text.Trim());
            Debug.Log(ret.name);
            if (callback != null)
            {
                callback(ret.regInt, ret.name);
            }

        }
        else
        {
            UnityEngine.Debug.Log(www.error);
            callback(1000, string.Empty);
        }
    }

    /// <summary>
    /// Resolves both paths to absolute form and accepts path only if it lies strictly below folder.
    /// With folder "/data/head" and path "/data/head/../x.png", the full path is "/data/x.png",
    /// which does not start with "/data/head/", so the result is false. An empty or null folder
    /// means the current directory, and any exception from path resolution yields false.
    /// </summary>
    private static bool IsPathInsideFolder(string folder, string path)
    {
        try
        {
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string sep = System.IO.Path.DirectorySeparatorChar.ToString();
            string alt = System.IO.Path.AltDirectorySeparatorChar.ToString();
            // The trailing separator stops a sibling such as "/data/headx/a.png" from matching the
            // prefix "/data/head".
            if (!root.EndsWith(sep) && !root.EndsWith(alt))
                root += sep;
            string full = System.IO.Path.GetFullPath(path);
            // The length test rejects the folder itself.
            return full.StartsWith(root, StringComparison.Ordinal) && full.Length > root.Length;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Adds the PNG bytes as field "pic" with file name "mypic", posts the form and parses the
    /// reply as Json_UploadHead_Type.
    /// </summary>
    private static IEnumerator IEUploadPic(string url, WWWForm form, Texture2D Texure, UploadHeadCallback callback)
    {
        byte[] data = Texure.EncodeToPNG();
        form.AddBinaryData("pic", data, "mypic", "image/png");
        WWW www = new WWW(url, form);
        yield return www;
        UnityEngine.Debug.Log(www.text);
        if (www.error == null)
        {
            Json_UploadHead_Type ret = JsonMapper.ToObject<Json_UploadHead_Type>(www.text.Trim());
            // On regInt 0 the server's picName becomes the local player's new head. The same PNG
            // is cached under GameDataPath + HeadDataPath so it can be loaded without downloading,
            // but a picName that would resolve outside that folder is not written.
            if (ret.regInt == 0)
            {
                Desk.Players[0].Newhead = ret.picName;
                string folder = GameConfig.GameDataPath + GameConfig.HeadDataPath;
                string path = folder + ret.picName;
                if (IsPathInsideFolder(folder, path))
                {
                    FileSDK.WriteFileData(path, Texure.EncodeToPNG());
                }
            }
            if (callback != null)
            {
                // The callback receives the server's code on both success and server-side failure;
                // 1000 is reported only when the request itself failed.
                callback(ret.regInt, ret.msg, ret.picName);
            }

        }
        else
        {
            if (callback != null)
                callback(1000, string.Empty, string.Empty);
        }
    }



    //获取背包中的商品列表
    public static void GetBagItem(int uid, string pwdmd5, int sp, System.Object arg, ResultCallback callback)
    {
        // Request layout shared by GetBagItem, SetTaskInfo and GetPrize: arr0 is the action code,
        // and arr1 to arr5 are uid, sp, pwdmd5, platform and server time. arr6 signs exactly those
        // values, concatenated in that order without separators, so the fields and the signed
        // string must change together.
        string action = "2";
        string Url = GameConfig.URL_BuyItem;
        WWWForm form = new WWWForm();
        // Time_Server is read once so that the signed string and the arr5 field carry the same
        // value.
        int time = MessageLogic.Time_Server;
        string pwd = MessageDate.JalrevexPwdMd5(action + uid + sp + pwdmd5 +
            (int)UnityEngine.Application.platform +
            time);
        form.AddField("arr0", action);
        form.AddField("arr1", uid);
        form.AddField("arr2", sp);
        form.AddField("arr3", pwdmd5);
        form.AddField("arr4", (int)UnityEngine.Application.platform);
        form.AddField("arr5", time);
        form.AddField("arr6", pwd);
        form.AddField("arr7", uid);

        WWWArg savearg = new WWWArg();
        savearg.arg = arg;
        savearg.callback = callback;
        DownLoad(Url, form, savearg, GetBagItemCallback);
    }

    /// <summary>
    /// Starts from an empty reply object so the caller is always answered. A network error, an
    /// empty body or a parse exception sets result "1000" with an empty message. On RetInt 0 the
    /// parsed items are loaded into the local player's bag before the callback runs.
    /// </summary>
    static void GetBagItemCallback(WWW www, System.Object arg)
    {
        Json_GetBag_Type retw = new Json_GetBag_Type();
        try
        {
            if (www.error == null && www.text != string.Empty)
            {
                UnityEngine.Debug.Log(www.text);
                retw = JsonMapper.ToObject<Json_GetBag_Type>(www.text);
                UnityEngine.Debug.Log(retw.ToString());
                if (retw.RetInt == 0)
                {
                    Desk.Players[0].Bag.DecodeItem(retw);
                }
            }
            else
            {
                retw.result = "1000";
                retw.msg = string.Empty;
            }
        }
        catch (System.Exception ex)
        {
            retw.result = "1000";
            retw.msg = string.Empty;
        }


        // arg is always the WWWArg built by GetBagItem, whose callback field is stored untyped and
        // cast back to ResultCallback here.
        WWWArg savearg = (WWWArg)arg;
        if (savearg.callback != null)
        {
            ResultCallback callback = (ResultCallback)savearg.callback;
            if (callback != null)
            {
                callback(retw.RetInt, retw.msg);
            }
        }
    }



    //设置任务情况
    public static void SetTaskInfo(int uid, string pwdmd5, int sp, int taskid, int taskstate, System.Object arg, TaskCallback callback)
    {
        // Same signed layout as GetBagItem, with the task id in arr7 and the new state in arr8.
        string action = "2";
        string Url = GameConfig.URL_TaskInfo;
        WWWForm form = new WWWForm();
        int time = MessageLogic.Time_Server;
        string pwd = MessageDate.JalrevexPwdMd5(action + uid + sp + pwdmd5 +
            (int)UnityEngine.Application.platform +
            time);
        form.AddField("arr0", action);
        form.AddField("arr1", uid);
        form.AddField("arr2", sp);
        form.AddField("arr3", pwdmd5);
        form.AddField("arr4", (int)UnityEngine.Application.platform);
        form.AddField("arr5", time);
        form.AddField("arr6", pwd);
        form.AddField("arr7", taskid);
        form.AddField("arr8", taskstate);

        WWWArg savearg = new WWWArg();
        savearg.arg = arg;
        savearg.callback = callback;
        DownLoad(Url, form, savearg, SetTaskInfoCallback);
    }

    /// <summary>
    /// On retint 0 the reply's arr7 and arr8 are read back as task id and state and applied to the
    /// local player's task list. A parse exception is logged and reported as result "1000".
    /// </summary>
    static void SetTaskInfoCallback(WWW www, System.Object arg)
    {
        Json_SetTaskInfo_Type retw = new Json_SetTaskInfo_Type();
        try
        {
            if (www.error == null && www.text != string.Empty)
            {
                string info = www.text.Trim();
                retw = JsonMapper.ToObject<Json_SetTaskInfo_Type>(info);
                if (retw.retint == 0)
                {
                    int taskid = int.Parse(retw.arr7);
                    int taskstate = int.Parse(retw.arr8);
                    Desk.Players[0].Task.SetTaskState(taskid, taskstate);
                    // State 2 also grants the task's prize to the local player, passing the state
                    // value as the second argument.
                    if (int.Parse(retw.arr8) == 2)
                    {
                        Desk.Players[0].Task.GiveTaskPrize(Desk.Players[0], taskstate);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError(www.error);
                retw.result = "1000";
                retw.msg = string.Empty;
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError(ex.Message);
            retw.result = "1000";
            retw.msg = string.Empty;
        }


        WWWArg savearg = (WWWArg)arg;
        if (savearg.callback != null)
        {
            TaskCallback callback = (TaskCallback)savearg.callback;
            if (callback != null)
            {
                int retTaskId = 0;
                int retTaskState = 0;
                // TryParse leaves 0 for a missing or non-numeric field, so a failed request
                // reaches the callback with task id 0 and state 0.
                int.TryParse(retw.arr7, out retTaskId);
                int.TryParse(retw.arr8, out retTaskState);
                callback(retw.retint, retw.msg, retTaskId, retTaskState);
            }
        }
    }

    //提取每日奖励
    public static void GetPrize(int uid, string pwdmd5, int sp, int prizetype, int daynum, System.Object arg, GetPrizeCallback callback)
    {
        // Action 3 with the signed fields, then arr7 as prize type and arr8 as day number. These
        // are followed by the local player's VIP level and three coin balances, plus the game id
        // and channel.
        string action = "3";
        string Url = GameConfig.URL_PrizeInfo;
        WWWForm form = new WWWForm();
        int time = MessageLogic.Time_Server;
        string pwd = MessageDate.JalrevexPwdMd5(action + uid + sp + pwdmd5 +
            (int)UnityEngine.Application.platform +
            time);
        form.AddField("arr0", action);
        form.AddField("arr1", uid);
        form.AddField("arr2", sp);
        form.AddField("arr3", pwdmd5);
        form.AddField("arr4", (int)UnityEngine.Application.platform);
        form.AddField("arr5", time);
        form.AddField("arr6", pwd);
        form.AddField("arr7", prizetype);   //领取类型：1表示vip赠送
        form.AddField("arr8", daynum);
        form.AddField("arr9", 1);   //gameid
        form.AddField("arr10", Desk.Players[0].VipLevel.ToString());   //viplevel
        form.AddField("arr11", Desk.Players[0].m_Coin0.ToString());   //coin0
        form.AddField("arr12", Desk.Players[0].m_Coin1.ToString());   //coin1
        form.AddField("arr13", Desk.Players[0].m_Coin3.ToString());   //coin3
        form.AddField("arr14", GameConfig.GameId);   //游戏
        form.AddField("arr15", GameConfig.GameChannel);   //与token提交的渠道一致

        WWWArg savearg = new WWWArg();
        savearg.arg = arg;
        savearg.callback = callback;
        DownLoad(Url, form, savearg, VipCallback);
    }

    /// <summary>
    /// Applies a successful prize claim according to the type echoed in arr7. Type 1 uses up one
    /// VIP prize. Type 2 records the day in KingHuKG and uses one Kinghucount, and neither count
    /// drops below 0. Type 3 handles the login gift.
    /// </summary>
    static void VipCallback(WWW www, System.Object arg)
    {
        Json_GetPrize_Type retw = new Json_GetPrize_Type();
        try
        {
            if (www.error == null && www.text != string.Empty)
            {
                string info = www.text.Trim();
                UnityEngine.Debug.LogError(info);
                retw = JsonMapper.ToObject<Json_GetPrize_Type>(info);
                if (retw.retint == 0)
                {
                    int curtype = int.Parse(retw.arr7);
                    int curDay = int.Parse(retw.arr8);
                    if (curtype == 1)
                    {
                        if (Desk.Players[0].VipPrizeCount > 0)
                        {
                            Desk.Players[0].VipPrizeCount--;
                        }
                    }
                    else
                        if (curtype == 2)
                        {
                            Desk.Players[0].KingHuKG = curDay;
                            if (Desk.Players[0].Kinghucount > 0)
                            {
                                Desk.Players[0].Kinghucount--;
                            }
                        }
                        else if (curtype == 3)
                        {
                            // Type 3 reparses the same reply as Json_GetPrize_LoginPrize. If arr10
                            // is present, the gift frame opens in mode 0 with no pending purchase.
                            // Otherwise, if arr11 is present, it opens in mode 1 with arr11 held
                            // as the item to buy. With neither, or with a nonzero result, the
                            // login ads show instead, and frm_OnOperRet handles the player's
                            // choice.
                            Json_GetPrize_LoginPrize libaoandads = null;
                            try
                            {
                                libaoandads = JsonMapper.ToObject<Json_GetPrize_LoginPrize>(info);
                            }
                            catch (Exception ex)
                            { }
                            if (libaoandads.result == "0")
                            {
                                UIManage.Self.LibaoVal = libaoandads;
                                if (libaoandads.arr10 != null)
                                {
                                    UIManage.Self.Curr_libao = null;
                                    UIFrmLibaoDl frm = UIManage.Self.GetFrm<UIFrmLibaoDl>();
                                    frm.Show(libaoandads, 0);
                                    frm.OnOperRet += frm_OnOperRet;
                                }
                                else if (libaoandads.arr11 != null)
                                {
                                    UIManage.Self.Curr_libao = libaoandads.arr11;
                                    UIFrmLibaoDl frm = UIManage.Self.GetFrm<UIFrmLibaoDl>();
                                    frm.Show(libaoandads, 1);
                                    frm.OnOperRet += frm_OnOperRet;
                                }
                                else
                                {
                                    UIManage.Self.ShowLoginAds();
                                }
                            }
                            else
                            {
                                UIManage.Self.ShowLoginAds();
                            }
                        }
                }
            }
            else
            {
                UnityEngine.Debug.LogError(www.error);
                retw.result = "1000";
                retw.msg = string.Empty;
            }
        }
        catch (System.Exception ex)
        {
            retw.result = "1000";
            retw.msg = string.Empty;
        }


        WWWArg savearg = (WWWArg)arg;
        if (savearg.callback != null)
        {
            GetPrizeCallback callback = (GetPrizeCallback)savearg.callback;
            // The callback is skipped when arr8 is empty; otherwise arr7 and arr8 are parsed for
            // it.
            if (callback != null && retw.arr8 != string.Empty)
            {
                callback(retw.retint, retw.msg, int.Parse(retw.arr7), int.Parse(retw.arr8));
            }
        }
    }

    /// <summary>
    /// Reopens the gift frame in mode 1 with the arr11 offer. Setting Curr_libao first makes the
    /// next frm_OnOperRet take the buy-or-skip path instead of coming back here.
    /// </summary>
    static IEnumerator laterShowLibao()
    {
        yield return new WaitForSeconds(0.5f);//so that frm finish close..
        UIManage.Self.Curr_libao = UIManage.Self.LibaoVal.arr11;
        UIFrmLibaoDl frm = UIManage.Self.GetFrm<UIFrmLibaoDl>();
        frm.Show(UIManage.Self.LibaoVal, 1);
        frm.OnOperRet += frm_OnOperRet;
    }

    /// <summary>
    /// Handles the gift frame's result. When the mode-0 offer was shown (Curr_libao null) and an
    /// arr11 offer exists, that offer is shown next whatever val is. Otherwise, 0 goes straight to
    /// the login ads, and 1 buys the held item, clears it and then shows the ads.
    /// </summary>
    static void frm_OnOperRet(int val)
    {
        if (UIManage.Self.Curr_libao == null
            && UIManage.Self.LibaoVal.arr11 != null)//贵族放弃专属就转向购买道具
        {
            UIManage.Self.StartCoroutine(laterShowLibao());
            return;
        }
        if (val == 0)
        {
            UIManage.Self.ShowLoginAds();
        }
        else if (val == 1)
        {
            if (UIManage.Self.Curr_libao != null)
            {
                UIManage.Self.Pay_BuyItem(UIManage.Self.Curr_libao);
                UIManage.Self.Curr_libao = null;
            }
            UIManage.Self.ShowLoginAds();
        }
    }


    //Form内传网址参数，Url为基准链接
    //Url	网址
    //Form	参数
    //TryCount	重试次数限制
    //TimeOut	最大等待毫秒，超时则选择最大等待那个或首个完成（此参数以内优先）
    //delayTime	最少等待毫秒
    //Callback(int result, float btime, float etime, float delaytime, float timeout, WWW www, object arg)	result 0=成功 1=失败 btime所有网址开始时间 etime=成功或失败时间 delaytime=最少等待毫秒 timeout=最大等待毫秒 www=成功对象
    public static IEnumerator VelnetraWWW(string Url, WWWForm Form, int TryCount, float TimeOut, float delayTime, VelnetraWWWCallBack Callback, object arg)
    {
        // The delay runs before the first request and is not counted in TimeOut or in the reported
        // btime.
        if (delayTime > 0.0f)
            yield return new WaitForSeconds(delayTime);

        if (TryCount <= 0)                                  //（忽略delayTime)
            TryCount = 1;

        // Attempts fill www in order, index is the number started so far and btime holds each
        // start time. state stays negative until one attempt succeeds, and 1000000 marks failure.
        int index = 0;
        WWW[] www = new WWW[TryCount];
        float alltime = TimeOut;                            //最大追踪时间
        float currtime = Time.time;                         //开始时间
        float[] btime = new float[TryCount];                //最先尝试时间，准备最大等待
        int state = -1;                                     //成功投递对象
        int create = 0;                                     //产生新投递对象
        int errorCount = 0;                                 //投递对象已无效数量 (null)

        // With TimeOut 0 and TryCount 3, alltime is 15 and ptimeout is 5, so a new attempt starts
        // whenever the latest one has waited 5 seconds without an answer. With TryCount 1 and
        // TimeOut 6, as in UpLoadFile, the single attempt gets the whole 6 seconds.
        if (alltime <= 0.0f)                                //没设置则配最大等待时间
            alltime = TryCount * 5;

        float ptimeout = alltime / TryCount;                //最大等待时间除以次数
        if (ptimeout <= 0.0f)                               //最大等待时间太低则设置为一个较正常的最低，这样可以获取第一个复数返回值
            ptimeout = 5.0f;

        if (Form != null)
            www[index] = new WWW(Url, Form);
        else
            www[index] = new WWW(Url);
        btime[index] = Time.time;
        index++;


        while (state < 0)
        {
            yield return 1;

            create = 0;
            errorCount = 0;
            for (int i = 0; i < index; i++)
            {
                if (www[i] != null && www[i].isDone)
                {
                    // The first finished attempt without error, in index order, wins even if an
                    // earlier-started attempt is still pending.
                    if (www[i].error == null)
                    {
                        state = i;
                        break;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("VelnetraWWW err: time=" + Time.time + "url=" + www[i].url + " www[" + i + "].error=" + www[i].error);
                        www[i] = null;
                        create = 1;                         //需要补充
                    }
                }

                // errorCount counts slots emptied by errors among the attempts started. It reaches
                // TryCount only when every allowed attempt has been started and has failed.
                if (www[i] == null)
                {
                    errorCount++;
                }
            }
            if (state < 0)                                  //用没有查找到
            {
                if (www[index - 1] != null && (Time.time - btime[index - 1] > ptimeout))
                {//没有失败的投递对象，但已超时还没回应则创建新的
                    create = 1;                             //需要补充
                }

                // At most one new attempt starts per frame, until TryCount attempts exist. Each is
                // triggered by a failure or by the latest attempt passing ptimeout.
                if (index <= TryCount - 1 && create > 0)    //没超过限制次数，而且有位空有效 则启动新一轮试验投递
                {
                    if (Form != null)
                        www[index] = new WWW(Url, Form);
                    else
                        www[index] = new WWW(Url);
                    btime[index] = Time.time; index++;
                }

                if (errorCount >= TryCount)                 //全无效则暂停这次查询
                {
                    state = 1000000;
                }

                if (Time.time - currtime > alltime)         //超出了最大等待时间也直接返回失败
                {
                    state = 1000000;
                }
            }
        }

        // The sentinel 1000000 is never below TryCount, so this branch runs only for a real
        // success. The losing attempts are disposed, and the winner is left undisposed and passed
        // to Callback.
        if (state < TryCount)                               //有值时则返回成功
        {
            for (int i = 0; i < TryCount; i++)
            {
                if (i != state && www[i] != null)
                {
                    www[i].Dispose();
                    www[i] = null;
                }
            }
            if (Callback != null)
            {
                Callback(0, currtime, Time.time, delayTime, www[state], arg);
            }
        }
        else                                                //无值时则返回失败
        {
            for (int i = 0; i < TryCount; i++)
            {
                if (www[i] != null)
                    www[i].Dispose();
                www[i] = null;
            }
            if (Callback != null)
            {
                Callback(1, currtime, Time.time, delayTime, null, arg);
            }
        }
    }

    //Callback(int result, float btime, float etime, float timeout, WWW www, object arg)	result 0=成功 1=失败 btime最初开始时间 etime=成功或失败时间 www=成功对象
    //相似于将每个网址都完全进行一次网址重试
    public static IEnumerator VelnetraWWW(string[] Url, WWWForm Form, int TryCount, float TimeOut, float delayTime, VelnetraWWWCallBack Callback, object arg)
    {
        // Starts one request per URL at once and keeps the first that completes without error.
        // succ stays -100 while undecided, becomes -1 when every request has failed and -2 when
        // TimeOut seconds pass.
        int count = 0;
        int succ = -100;
        float btime = Time.time;
        UnityEngine.WWW[] www = new WWW[Url.Length];
        for (int i = 0; i < Url.Length; i++)
        {
            if (Form == null)
                www[i] = new WWW(Url[i]);
            else
                www[i] = new WWW(Url[i], Form);
        }
        while (true)
        {
            for (int i = 0; i < www.Length; i++)
            {
                if (www[i] != null && www[i].isDone)
                {
                    if (www[i].error == null)
                    {
                        succ = i;
                        break;
                    }
                    else
                    {
                        // Failed requests are nulled so each failure is counted only once.
                        UnityEngine.Debug.LogError("err i=" + i + " url=" + www[i].url + " :" + www[i].error);
                        www[i] = null;
                        count++;
                    }
                }
            }

            if (succ == -100)
            {
                if (count >= www.Length)
                    succ = -1;
                // After all requests fail, -1 can still be replaced by -2 if the time limit has
                // also passed; both report result 1.
                if (succ < 0 && (Time.time - btime > TimeOut))
                {
                    succ = -2;
                    UnityEngine.Debug.Log("VelnetraWWW: timeout in ");
                }
            }
            if (succ != -100)
            {
                break;
            }
            // The first check happens in the same frame the requests start, before any yield.
            yield return 1;
        }
        if (succ >= 0)
        {
            Callback(0, btime, Time.time, delayTime, www[succ], arg);
        }
        else
        {
            Callback(1, btime, Time.time, delayTime, null, arg);
        }
    }

    /// <summary>
    /// Loads the Resources path "ComIco/coin_" plus the type, so 3 gives "ComIco/coin_3". The
    /// as-cast returns null when the asset is missing or not a texture.
    /// </summary>
    public static Texture2D GetCoinTexture(int cointype)
    {
        Texture2D tex = Resources.Load("ComIco/coin_" + cointype) as Texture2D;
        return tex;
    }
}
/// <summary>
/// Carries the caller's callback, the cache file path and the caller's argument from GetTexture,
/// GetHeadTexture and GetHeadImg through DownLoad to the completion handler.
/// </summary>
internal class DownHeadImgArg
{
    public GetImgCallBack callback;
    public string localPath = string.Empty;
    public object obj;
}
