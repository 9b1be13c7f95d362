/*
 * Talks to the registration web service through WWWForm POSTs run as Unity coroutines. Each
 * request signs its fields with an skey hashed by MessageDate.JalrevexPwdMd5 and reports back
 * through a delegate. Phone registration first fetches a verification reply and compares it with
 * the code the user typed, and only then posts the account. Auto-registration fetches generated
 * credentials and sends them through the same IERegistUser path. EditUinfo posts one profile
 * change and, when retint is zero, copies the new value into MessageLogic.MyGameInfo,
 * Desk.Players[0] and the saved account list. The check_ methods validate text locally and send no
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;


using UnityEngine;
using LitJson;

public delegate void RegistResult(Reg_Type reg_type, int Result, string userid, string pwd, int sp, string infostr);
public delegate void RegistPhoneCodeResult(Reg_Type reg_type, int Result, string tel, string yzm);
public delegate void RegistEditUinfoCallback(int retint, int uid, int edittype, string value, string msg);



public class Regest
{
    static Dictionary<string, int> gs;
    public static IEnumerator IERegistUser(Reg_Type reg_type,string userid, string pwd, string nick, int sp, int sex, int headid, string Yzm, RegistResult callBack)
    {


        // Result stays -1 when a phone reply matches none of the known shapes, and the final
        // branch then reports -1 with an empty message. Non-phone types skip verification by
        // setting IsOk directly.
        bool IsOk = false;
        int Result = -1;
        if (reg_type == Reg_Type.REG_PHONE)
        {
            WWWForm form = new WWWForm();
            // The skey source is the tel, then sp, then the literal "0" sent as opt; for sp 5 the
            // tel is followed by "50".
            string md5src = (userid + sp.ToString() + "0");
            string skey = MessageDate.JalrevexPwdMd5(md5src);
            form.AddField("tel", userid);
            form.AddField("sp", sp);
            form.AddField("opt", 0);
            form.AddField("skey", skey);
            WWW www = new WWW(GameConfig.REG_GET_PHONE_URL, form);
            yield return www;

            string ret = www.text.Trim();
            // The single-character replies "0", "1" and "2" become results 100, 101 and 102 and
            // stop the registration.
            if (ret == "0")
            {
                Result = 100;                
            }
            else if (ret == "1")
            {
                Result = 101;                
            }
            else if (ret == "2")
            {
                Result = 102;
            }
            else if (ret.Length == 18)
            {
                string yzm = ret.Substring(0, 6);
                string tmpSHouji = ret.Substring(7, ret.Length - 7);
                if (yzm == Yzm && userid == tmpSHouji)
                {
                    IsOk = true;                    
                }
                else
                {
                    Result = 103;                    
                }
                
                
            }
        }
        else
        {
            IsOk = true;
        }
        if (IsOk)
        {
            WWWForm form = new WWWForm();
            // The password is sent only as its hash. The skey covers userid, sp, the hashed
            // password, sex and headid in that order; nick is not part of it.
            string md5pwd = MessageDate.JalrevexPwdMd5(pwd);
            nick = str2utf8(nick);            
            string md5src = (userid + sp.ToString() + md5pwd + sex.ToString() + headid.ToString());
            string skey = MessageDate.JalrevexPwdMd5(md5src);

            form.AddField("uname", userid);
            form.AddField("nick", nick);
            form.AddField("sp", sp);
            form.AddField("pwd", md5pwd);
            form.AddField("sex", sex);
            form.AddField("head", headid);
            form.AddField("gameid", GameConfig.GameId);
            form.AddField("type", (int)Application.platform);
            form.AddField("channel", GameConfig.GameChannel);
            form.AddField("imei", SystemInfo.deviceUniqueIdentifier);
            form.AddField("ver", GameConfig.VersionId);
            form.AddField("skey", skey);

            WWW www = new WWW(GameConfig.REG_URL, form);
            yield return www;

            Json_RegiestReg_Type retinfo = null;
            Debug.Log("www =" + www.text + Time.time);
            // A transport error, a null parse or an exception all set Result to 1000 and the
            // message to ConstString.Constring.RegTip19, so retinfo is never null when the
            // callback reads retinfo.str.
            if (www.error == null)
            {
                try
                {
                    string ret = www.text.Trim();
                    retinfo = JsonMapper.ToObject<Json_RegiestReg_Type>(ret);
                    if (retinfo != null)
                    {
                        // The server's uname and sp replace the caller's values. The plain pwd
                        // argument is passed to the callback unchanged.
                        ret = retinfo.ret.ToString();
                        userid = retinfo.uname;
                        sp = retinfo.Spint;
                        Result = retinfo.Retint;
                    }
                    else
                    {
                        retinfo = new Json_RegiestReg_Type();
                        Result = 1000;
                        retinfo.ret = Result.ToString();
                        retinfo.str = ConstString.Constring.RegTip19;
                    }
                }
                catch (Exception ex)
                {
                    retinfo = new Json_RegiestReg_Type();
                    Result = 1000;
                    retinfo.ret = Result.ToString();
                    retinfo.str = ConstString.Constring.RegTip19;
                    Debug.LogError(ex.Message);
                }
            }
            else
            {
                Result = 1000;
                retinfo = new Json_RegiestReg_Type();
                Result = 1000;
                retinfo.ret = Result.ToString();
                retinfo.str = ConstString.Constring.RegTip19;
                Debug.LogError(www.error);
            }

            if (callBack != null)
            {                
                callBack(reg_type, Result, userid, pwd, sp, retinfo.str);
            }

        }
        else if (callBack != null)
        {
            // Reached after a failed phone check; the message is empty.
            callBack(reg_type, Result, userid, pwd, sp, string.Empty);
        }
    }



    public static IEnumerator IEcheck_user_is_Exist(Reg_Type reg_type,string userid, int sp, RegistResult callBack)
    {
        // Both existence checks send the value with a type tag (1 for user id here, 2 for nick).
        // The skey is the hash of just that tag.
        WWWForm form = new WWWForm();
        string md5src = "1";
        string skey = MessageDate.JalrevexPwdMd5(md5src);
        form.AddField("strval", userid);
        form.AddField("type",1);
        form.AddField("sp", sp);
        form.AddField("skey", skey);

        WWW www = new WWW(GameConfig.REG_CHECK_USERID_URL, form);
        yield return www;

        string ret = www.text.Trim();

        Json_CheckReg_Type checkinfo = new Json_CheckReg_Type();
        // On a failed request or a parse exception, checkinfo gets ret "1000", the RegTip19
        // message and strval set to the queried value; the callback's result comes from
        // checkinfo.Regint.
        if (www.error == null && ret != string.Empty && ret != null)
        {
            try
            {
                checkinfo = JsonMapper.ToObject<Json_CheckReg_Type>(ret);

            }
            catch (Exception ex)
            {
                checkinfo.type = "1";
                checkinfo.strval = userid;
                checkinfo.ret = "1000";
                checkinfo.str = ConstString.Constring.RegTip19;
                Debug.LogError(ex.Message);
            }
        }
        else
        {
            checkinfo.type = "1";
            checkinfo.strval = userid;
            checkinfo.ret = "1000";
            checkinfo.str = ConstString.Constring.RegTip19;
            Debug.LogError(www.error);
        }
        if (callBack != null)
        {
            callBack(reg_type, checkinfo.Regint, checkinfo.strval, string.Empty, sp, checkinfo.str);
        }
    }

    public static void GetPhoneYZM(MonoBehaviour monBhv, string userid, int type, RegistPhoneCodeResult callBack)
    {
        // Runs the request on the caller's MonoBehaviour; type is sent as opt.
        monBhv.StartCoroutine(IeSetPhoneYZM(userid, type, callBack));
    }


    public static IEnumerator IeSetPhoneYZM(string userid, int type, RegistPhoneCodeResult callBack)
    {
        // sp comes from GameConfig.GameCurrSP, and the skey source is tel, then sp, then type.
        string sp = GameConfig.GameCurrSP.ToString();
        WWWForm form = new WWWForm();
        string md5src = userid + sp + type.ToString();
        string skey = MessageDate.JalrevexPwdMd5(md5src);
        form.AddField("tel", userid);
        form.AddField("sp", sp);
        form.AddField("opt", type);
        form.AddField("skey", skey);
        WWW www = new WWW(GameConfig.REG_GET_PHONE_URL, form);
        yield return www;

        string ret = www.text.Trim();
        // Uses the same 18-character split as IERegistUser but compares only the number. On a
        // match the code is passed on with result 0 so a later registration can check it; any
        // other reply gives -1 and empty strings.
        if (ret.Length == 18)
        {
            string yzm = ret.Substring(0, 6);
            string tmpSHouji = ret.Substring(7, ret.Length - 7);
            if (userid == tmpSHouji)
            {
                if (callBack != null)
                {
                    callBack(Reg_Type.REG_PHONE, 0, tmpSHouji, yzm);
                }
            }
            else
            {
                if (callBack != null)
                {
                    callBack(Reg_Type.REG_PHONE, -1, string.Empty, string.Empty);
                }
            }


        }
        else if (callBack != null)
        {
            callBack(Reg_Type.REG_PHONE, -1, string.Empty, string.Empty);
        }
    }


    public static IEnumerator IEcheck_nick_is_Exist(Reg_Type regType, string nick, int sp, RegistResult callBack)
    {
        WWWForm form = new WWWForm();
        // The converted nick is both sent and used as strval in the failure object.
        nick = str2utf8(nick);

        string md5src = "2";
        string skey = MessageDate.JalrevexPwdMd5(md5src);

        form.AddField("strval", nick);
        form.AddField("type", 2);
        form.AddField("sp", sp);
        form.AddField("skey", skey);
        WWW www = new WWW(GameConfig.REG_CHECK_NICK_URL, form);
        yield return www;

        string ret = www.text.Trim();
        Json_CheckReg_Type checkinfo = new Json_CheckReg_Type();
        if (www.error == null && ret != string.Empty && ret != null)
        {
            try
            {
                checkinfo = JsonMapper.ToObject<Json_CheckReg_Type>(ret);

            }
            catch (Exception ex)
            {
                checkinfo.type = "2";
                checkinfo.strval = nick;
                checkinfo.ret = "1000";
                checkinfo.str = ConstString.Constring.RegTip19;
                Debug.LogError(ex.Message);
            }
        }
        else
        {
            checkinfo.type = "2";
            checkinfo.strval = nick;
            checkinfo.ret = "1000";
            checkinfo.str = ConstString.Constring.RegTip19;
            Debug.LogError(www.error);
        }
        if (callBack != null)
        {
            callBack(regType, checkinfo.Regint, checkinfo.strval, string.Empty, sp, checkinfo.str);
        }
    }

    public static IEnumerator IESetSexAndHead(string userid, int sp, int sex, int head, string nick, string pwd, RegistResult callBack)
    {
        int result = 0;
        WWWForm form = new WWWForm();        
        // The skey source joins userid, sp, sex and head as text. The callback is tagged REG_EMAIL
        // and returns the caller's pwd and sp.
        string md5src = userid + sp + sex + head;
        string skey = MessageDate.JalrevexPwdMd5(md5src);
        
        form.AddField("uname", userid);
        form.AddField("sp", sp);
        form.AddField("sex", sex);
        form.AddField("head", head);
        form.AddField("skey", skey);
        WWW www = new WWW(GameConfig.REG_UPDATE_URL, form);
        yield return www;
        try
        {
        }
        catch (Exception)
        {
            result = -1;
        }
        callBack(Reg_Type.REG_EMAIL, result, userid, pwd, sp, string.Empty);
    }

    public static IEnumerator IESetPlayerInfo(string uid, string Newuserid, int sp, int sex, int head, string nick, string pwd, RegistResult callBack)
    {
        int result = 0;
        WWWForm form = new WWWForm();
        // Keyed by uid and sending newuname; sp, nick and pwd are not sent. The callback reports
        // Newuserid as the user id.
        string md5src = uid + Newuserid + sex + head;
        string skey = MessageDate.JalrevexPwdMd5(md5src);

        form.AddField("uid", uid);
        form.AddField("newuname", Newuserid);
        form.AddField("sex", sex);
        form.AddField("head", head);
        form.AddField("skey", skey);

        WWW www = new WWW(GameConfig.REG_UPDATE_URL, form);
        yield return www;
        try
        {
        }
        catch (Exception)
        {
            result = -1;
        }
        callBack(Reg_Type.REG_EMAIL, result, Newuserid, pwd, sp, string.Empty);
    }



    public static void Auto_Regest(MonoBehaviour mono, RegistResult RegCallBack)
    {
        mono.StartCoroutine(IEAuto_Regest(mono, RegCallBack));
    }
    static IEnumerator IEAuto_Regest(MonoBehaviour mono, RegistResult RegCallBack)
    {

        string ret = string.Empty;
        Json_AutoRet_Type autoinfo = null;
        WWWForm form = new WWWForm();
        form.AddField("type", (int)Application.platform);
        form.AddField("sp", GameConfig.GameCurrSP);
        form.AddField("gameid", GameConfig.GameId);
        form.AddField("channel", GameConfig.GameChannel);
        form.AddField("ver", GameConfig.VersionId);
        
        WWW www = new WWW(GameConfig.URL_AUTOREGEST_INFO, form);
        yield return www;
        if (www.error == null)
        {
            ret = www.text;
            try
            {
                autoinfo = JsonMapper.ToObject<Json_AutoRet_Type>(ret);
            }
            catch (Exception ex)
            {
                autoinfo = null;
                Debug.LogError(ex.Message);
            }
            // A parsed reply goes straight into IERegistUser as REG_EMAIL with code "0", so no
            // phone check runs and RegCallBack gets that coroutine's result.
            if (autoinfo != null)
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.GetRegistAccont, null, null, "GetRegistAccont ok");
                mono.StartCoroutine(IERegistUser(Reg_Type.REG_EMAIL, autoinfo.uid, autoinfo.pwd, autoinfo.nick, autoinfo.Spint,
                    autoinfo.Sexint, autoinfo.Headint,
                    "0", RegCallBack));
            }
            else
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.GetRegistAccont, null, null, "GetRegistAccont null");
                
            }
        }
        // Runs after the block above, so a reply that parses to null logs both the null and the
        // err events before RegCallBack gets 1000 and empty fields.
        if (www.error != null || autoinfo == null)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.GetRegistAccont, null, null, "GetRegistAccont err");
            Debug.LogError(www.error);
            RegCallBack(Reg_Type.REG_EMAIL, 1000, string.Empty, string.Empty, 0, string.Empty);
        }
    }

    public static IEnumerator EditUinfo(int edittype, int uid, int sp, string pwd, string editval, RegistEditUinfoCallback callBack)
    {
        string pwdmd5 = string.Empty;
        // A 32-character pwd is treated as already hashed and sent as is; any other length is
        // hashed first. The same rule applies to editval for edittype 7, while editvalsrc keeps
        // the typed value.
        if (pwd.Length != 32)
        {
            pwdmd5 = MessageDate.JalrevexPwdMd5(pwd);
        }
        else
        {
            pwdmd5 = pwd;
        }
        string editvalsrc = editval;
        if (edittype == 7&&editval.Length != 32)
        {
            editval = MessageDate.JalrevexPwdMd5(editval);
        }
        Debug.Log("edittype=" + edittype + " uid=" + uid);
        Json_EditUserinfo_Type ret = new Json_EditUserinfo_Type();
        WWWForm form = new WWWForm();

        // The same server time goes into the skey source and into arr5.
        int currtime = MessageLogic.Time_Server;
        string skey = "1" + uid + sp + pwdmd5 + (int)Application.platform + currtime;
        skey = MessageDate.JalrevexPwdMd5(skey);

        form.AddField("arr0", 1);
        form.AddField("arr1", uid);
        form.AddField("arr2", sp);
        form.AddField("arr3", pwdmd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);//skey生成规则md5( '1'+uid+sp+pwd+plat+time)
        form.AddField("arr7", edittype);
        form.AddField("arr8", editval);

        
        WWW www = new WWW(GameConfig.REG_UPDATE_URL, form);
        yield return www;
        // The reply text is logged for every edit type except 7.
        if (edittype != 7)
        {
            Debug.Log(www.text );
        }
        try
        {
            // On a failed request or an exception, ret gets result "1000", the RegTip19 message
            // and the sent uid, edittype and value, so arr1 holds a number for the int.Parse at
            // the end.
            if (www.error == null)
            {
                ret = JsonMapper.ToObject<Json_EditUserinfo_Type>(www.text.Trim());
            }
            else
            {
                ret.arr0 = "1";
                ret.arr1 = uid.ToString();
                ret.arr7 = edittype.ToString();
                ret.arr8 = editval;
                ret.result = "1000";
                ret.msg = ConstString.Constring.RegTip19;
                Debug.LogError(www.error);
            }
        }
        catch (Exception ex)
        {
            ret.arr0 = "1";
                ret.arr1 = uid.ToString();
                ret.arr7 = edittype.ToString();
                ret.arr8 = editval;
                ret.result = "1000";
                ret.msg = ConstString.Constring.RegTip19;
            Debug.LogError(ex.Message);
        }

        // Only a zero retint updates local copies. Types 1, 2 and 3 write arr8 into MyGameInfo,
        // Players[0] and the saved account. Types 3 and 8 need arr8 to be numeric for Parse, 4 and
        // 5 change nothing locally, and 6 touches only Players[0].
        if (ret.retint == 0)
        {
            AccountInfo acc;
            switch (edittype)
            {
                case 1:
                    MessageLogic.MyGameInfo.userid= ret.arr8;
                    Desk.Players[0].Userid = ret.arr8;
                    acc=MessageLogic.AccountList.GetAccountInfoByUid(uid);
                    if (acc != null)
                    {
                        acc.userid = ret.arr8;
                        Account.SaveAccountList(GameConfig.AccountDataPath,MessageLogic.AccountList);
                    }
                    break;
                case 2:
                    MessageLogic.MyGameInfo.nick= ret.arr8;
                    Desk.Players[0].Nick = ret.arr8;
                    acc = MessageLogic.AccountList.GetAccountInfoByUid(uid);
                    if (acc != null)
                    {
                        acc.nick = ret.arr8;
                        Account.SaveAccountList(GameConfig.AccountDataPath, MessageLogic.AccountList);
                    }
                    break;
                case 3:
                    MessageLogic.MyGameInfo.head= ret.arr8;
                    Desk.Players[0].TouX = int.Parse(ret.arr8);
                    acc = MessageLogic.AccountList.GetAccountInfoByUid(uid);
                    if (acc != null)
                    {                        
                        acc.head = ret.arr8;
                        Account.SaveAccountList(GameConfig.AccountDataPath, MessageLogic.AccountList);
                    }
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    Desk.Players[0].Autograph = ret.arr8;
                    break;
                case 7:
                    // MyGameInfo keeps the plain text from editvalsrc, the saved account keeps the
                    // hashed editval, and Players[0].pwdMd5 takes whatever the server echoed in
                    // arr8.
                    MessageLogic.MyGameInfo.pwd= editvalsrc;
                    Desk.Players[0].pwdMd5 = ret.arr8;
                    acc = MessageLogic.AccountList.GetAccountInfoByUid(uid);
                    if (acc != null)
                    {
                        acc.pwd = editval;
                        Account.SaveAccountList(GameConfig.AccountDataPath, MessageLogic.AccountList);
                    }
                    
                    break;
                case 8:
                    // Sex is stored only on Players[0]; the account is looked up but not saved.
                    Desk.Players[0].Usex = byte.Parse(ret.arr8);
                    acc = MessageLogic.AccountList.GetAccountInfoByUid(uid);
                    break;

                default:
                    break;
            }
            // Recorded for every successful edit, with retint and edittype in the text.
            velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _Change_result " + ret.retint + "_" + edittype);
        }

        if (callBack != null)//0成功  login_uname_exist  login_email_exist
        {
            callBack(ret.retint, int.Parse(ret.arr1), edittype, ret.arr8, ret.msg);
        }
    }
    /// <summary>
    /// 验证手机号格式
    /// </summary>
    /// <param name="userid"></param>
    /// <returns>0 符合规范, 1 长度不符, 2 输入内容不符规范</returns>
    public static int check_userid_str_isphone(string userid)
    {
        // An 11-digit string starting with 13, 14, 15 or 18 returns 0. A 10-digit string passes
        // the length gate but fails the pattern and returns 2.
        if (userid.Length < 5 || userid.Length > 30)
        {
            return 1;
        }

        if (userid.IndexOf(" ") >= 0)
        {
            return 2;
        }
        string rname = "^(13([0-9])|14([0-9])|15([0-9])|18([0-9]))\\d{8}$";
        Regex regex = new Regex(rname);
        if (regex.IsMatch(userid))//符合规则的格式
        {
            return 0;
        }
        else
        {
            return 2;
        }
    }

    public static int check_userid_str_isemail(string userid)
    {
        if (userid.Length < 5 || userid.Length > 30)
        {
            return 1;
        }
        if (userid.IndexOf(" ") >= 0)
        {
            return 2;
        }
        string rname = @"^\w+([.+-]\w+)*@\w+([.-]\w+)*\.\w+\z";
        Regex regex = new Regex(rname);
        if (regex.IsMatch(userid))//符合规则的格式
        {
            return 0;
        }
        else
        {
            return 2;
        }
    }

    public static int check_is_pwd(string pwd)
    {

        // Allows only \w characters, which in .NET covers Unicode letters, digits and underscore.
        // "abc-123" returns 2, while a 5-character password returns 1 before the pattern runs.
        if (pwd.Length < 6 || pwd.Length > 20)
        {
            return 1;
        }
        if (pwd.IndexOf(" ") >= 0)
        {
            return 2;
        }
        string rname = @"^\w{6,20}\z";
        Regex regex = new Regex(rname);
        if (regex.IsMatch(pwd))//符合规则的格式
        {
            return 0;
        }
        else
        {
            return 2;
        }
    }


    public static int check_nick_str(string nick)
    {        
        // Length is measured in UTF-8 bytes, from 5 to 15: "abcd" returns 1 and "abcde" passes. An
        // empty nick returns 1 before nick[0] is read, and a leading ASCII digit returns 2.
        int tmpint=System.Text.Encoding.GetEncoding("utf-8").GetBytes(nick).Length;//返回UTF-8编码中对应的字节数,就是一个汉字代表3个长度的字母
        if (tmpint > 15 || tmpint < 5)
        {
            return 1;
        }
        if (nick.IndexOf(" ") >= 0)
        {
            return 2;
        }
        if(nick[0]>='0' && nick[0]<='9')
        {
            return 2;
        }
        return 0;
    }


    private static string str2utf8(string str1)
    {        
       // Round-trips the text through UTF-8 bytes; well-formed input comes back equal to itself.
       byte[] S = System.Text.Encoding.GetEncoding("utf-8").GetBytes(str1);//将指定字符串中的一组字符编码为一个字节序列。
       string getString = System.Text.Encoding.UTF8.GetString(S);//解码包含一个字节序列的指定字节数组
       
        return getString;
    }
}
