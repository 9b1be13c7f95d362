/*
 * Static helpers for the client. Exits and URL opens go either to the hosting web page through
 * Application.ExternalCall or to the native Unity call. Login credentials are kept in PlayerPrefs,
 * keyed by game id. Input checks use anchored regular expressions, and Unix-second timestamps and
 * durations are turned into display text. The VIP and level-name helpers all start from
 * GetVIPLevel, which turns a point total into a level that is then grouped in fives to index
 * ConstString.LevelName. IsWebPlayer is the switch that ExitApp, OpenNewURL and RefreshWeb check
 * before any browser-side call.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Text;

public static class GameSDK
{
    private static void WebClose()
    {
        // Asks the page hosting the web player to run its JavaScript function of this name, since
        // a web player cannot quit itself.
        Application.ExternalCall("zx_closewindows");
    }

    public static void ExitApp()
    {
        // Web builds close through the page; every other platform quits the application directly.
        if (IsWebPlayer())
        {
            WebClose();
            return;
        }

        Application.Quit();
    }

    /// <summary>
    /// 获取取款的key
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetInputMoneyKey(string str)
    {
        string inputmoney_key = "YOUR_INPUT_MONEY_KEY";
        // The result is the MD5-style hash of the input with a fixed key string appended, so the
        // same input always yields the same key.
        return GameMath.getMd5Hash(str + inputmoney_key);
    }

    public static void OpenNewURL(string url)
    {
        // Web players hand the URL to the page's OpenNewURL script function; other platforms use
        // Unity's own Application.OpenURL.
        if (IsWebPlayer())
        {
            Application.ExternalCall("OpenNewURL", url);
        }
        else
        {
            Application.OpenURL(url);
        }
    }

    public static void OpenUpdate()
    {
        // The query sends the channel (sp), the platform enum as an integer (mid), the game id and
        // the version, all read from GameConfig.
        string str = GameConfig.URL_UpdateVer + "?sp=" + GameConfig.GameCurrSP + "&mid=" + (int)Application.platform + "&gameid=" + GameConfig.GameId + "&ver=" + GameConfig.VersionId;

        OpenNewURL(str);
    }

    public static void RefreshWeb()
    {
        if (IsWebPlayer())
        {
            Application.ExternalCall("RefreshWeb");
        }
    }

    public static Resolution GetMaxResolution(float WAndHRate)
    {
        // Takes the last entry of Screen.resolutions and crops one side to match the requested
        // width-to-height ratio.
        Resolution[] res = Screen.resolutions;
        Resolution res2 = new Resolution();
        res2.width = res[res.Length - 1].width;
        res2.height = res[res.Length - 1].height;

        float rate = (float)res2.width / res2.height;
        if (rate != WAndHRate)
        {
            // Example with ratio 16/9 (about 1.778): 1920x1200 has rate 1.6, which is narrower, so
            // the height becomes 1920/1.778, which is 1080. 2560x1080 has rate 2.37, which is
            // wider, so the width becomes 1080*1.778, which is 1920.
            if (rate < WAndHRate)
            {
                res2.height = (int)(res2.width / WAndHRate);
            }
            else
            {
                res2.width = (int)(res2.height * WAndHRate);
            }
        }

        return res2;
    }

    /// <summary>
    /// 获取启动参数
    /// </summary>
    /// <param name="userid"></param>
    /// <param name="pwd"></param>
    /// <param name="sp"></param>
    /// <returns></returns>
    public static bool GetLauchArg(ref string userid, ref string pwd, ref int sp)
    {
        string[] argv = System.Environment.GetCommandLineArgs();
        // argv[0] is the program path, so at least three real arguments (user id, password,
        // channel) are needed; int.Parse throws if the third is not an integer.
        if (argv.Length >= 4)
        {
            userid = argv[1];
            pwd = argv[2];
            sp = int.Parse(argv[3]);
            return true;
        }

        return false;
    }

    public static void SavePlayerInfo(int Gameid, string userid, string pwd, int sp)
    {
        // Each key has the game id appended, so several games keep separate credentials on one
        // device.
        PlayerPrefs.SetString("JALREVEX_UID_" + Gameid.ToString(), userid);
        // A 32-character password is stored unchanged; anything else is passed through
        // MessageDate.JalrevexPwdMd5 first.
        PlayerPrefs.SetString("JALREVEX_PWD" + Gameid.ToString(), pwd.Length == 32 ? pwd : MessageDate.JalrevexPwdMd5(pwd));
        PlayerPrefs.SetInt("JALREVEX_SP" + Gameid.ToString(), sp);
        PlayerPrefs.Save();
    }

    public static bool GetPlayerInfo(int Gameid, ref string userid, ref string pwd, ref int sp)
    {
        // The ref arguments keep the caller's values for any key that is absent, so callers should
        // pass starting values.
        if (PlayerPrefs.HasKey("JALREVEX_UID_" + Gameid.ToString()))
        {
            userid = PlayerPrefs.GetString("JALREVEX_UID_" + Gameid.ToString());
        }

        if (PlayerPrefs.HasKey("JALREVEX_PWD" + Gameid.ToString()))
        {
            pwd = PlayerPrefs.GetString("JALREVEX_PWD" + Gameid.ToString());
        }

        if (PlayerPrefs.HasKey("JALREVEX_SP" + Gameid.ToString()))
        {
            sp = PlayerPrefs.GetInt("JALREVEX_SP" + Gameid.ToString());
        }

        // Success needs both a user id and a password that differ from string.Empty; the channel
        // value does not affect the result.
        if (userid != string.Empty && pwd != string.Empty)
        {
            return true;
        }

        return false;
    }

    public static void GetNickAndChatByChatMsg(string msg, ref string nick, ref string chatmsg)
    {
        // The text before the first "[-]" marker is the nick, with the literal "[5aaec9]" removed,
        // and the text after the three-character marker is the chat body.
        int index = msg.IndexOf("[-]");

        chatmsg = msg.Substring(index + 3, msg.Length - (index + 3));
        string nn = msg.Substring(0, index);

        nick = nn.Replace("[5aaec9]", string.Empty);
    }

    public static bool CheckUserid(string userid)
    {
        string reg = @"^[_a-zA-Z0-9@.]{3,32}$";
        string name;

        // Surrounding whitespace is trimmed before checking; the allowed characters are letters,
        // digits, underscore, '@' and '.', with a length of 3 to 32.
        name = userid.Trim();
        if (name.Length < 3 || name.Length > 32)
        {
            return false;
        }

        Match m = Regex.Match(name, reg);
        return m.Success;
    }

    public static bool CheckPwd(string pwd)
    {
        // Only the length is checked (6 to 30 characters); any characters are accepted.
        if (pwd.Length < 6 || pwd.Length > 30)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// 取得合法的UTF8字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetUTF8String(string str)
    {
        string rstr = str;
        // Cuts the string at the first NUL character; a string without one is returned unchanged.
        int index = rstr.IndexOf('\0', 0);
        if (index >= 0)
        {
            rstr = rstr.Substring(0, index);
        }

        return rstr;
    }

    /// <summary>
    /// 获取Unix时间戳
    /// </summary>
    /// <returns></returns>
    public static long GetCurrTime()
    {
        // The epoch is shifted into local time, so the result is whole seconds since 1970 counted
        // against local time, rounded away from zero.
        System.DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        System.DateTime now = System.DateTime.Now;
        long miliseconds = (long)Math.Round((now - start).TotalSeconds, MidpointRounding.AwayFromZero);
        return miliseconds;
    }

    public static System.DateTime GetNoralTime(string now)
    {
        string str = now;
        System.DateTime dt_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros turns a count of seconds into ticks (10,000,000 ticks per second);
        // for example "5" becomes 50000000 ticks, five seconds after the local epoch.
        long lTime = long.Parse(str + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        System.DateTime dt = dt_1970.Add(toNow);
        return dt;
    }

    /// <summary>
    /// 获取一个时间字符串
    /// </summary>
    /// <param name="now">现在时间</param>
    /// <param name="t">要显示的时间</param>
    /// <returns></returns>
    public static string GetDateTimeString(string now, string t)
    {
        string retTime = string.Empty;

        DateTime nowTime = GetNoralTime(now);
        DateTime showTime = GetNoralTime(t);

        // Same calendar day as now gives the today label, the next calendar day gives the tomorrow
        // label, and any other day gives month without padding and a two-digit day; the " H:mm"
        // time is always appended.
        if (nowTime.Year == showTime.Year && nowTime.Month == showTime.Month && nowTime.Day == showTime.Day)
        {
            retTime = ConstString.Constring.strJinTian;
        }
        else
        {
            DateTime nextDay = nowTime.AddDays(1);
            if (nextDay.Year == showTime.Year && nextDay.Month == showTime.Month && nextDay.Day == showTime.Day)
            {
                retTime = ConstString.Constring.strMingTian;
            }
            else
            {
                retTime = showTime.ToString("M-dd");
            }
        }

        return retTime + showTime.ToString(" H:mm");
    }


    /// <summary>

    /// 验证QQ号

    /// </summary>

    /// <param name="str"></param>

    /// <returns></returns>

    public static bool txtCheckQQ(string str)
    {

        // Accepts 5 to 14 digits whose first digit is not zero.
        string temp = @"^[1-9]\d{4,13}$";

        System.Text.RegularExpressions.Regex reg1 = new Regex(temp);

        if (reg1.IsMatch(str))
        {

            return true;

        }
        else
        {

            return false;

        }

    }
    /// <summary>

    /// 邮编

    /// </summary>

    /// <param name="str"></param>

    /// <returns></returns>

    public static bool txtCheckBian(string str)
    {

        // Accepts exactly six digits whose first digit is not zero.
        string temp = @"^[1-9]\d{5}$";

        System.Text.RegularExpressions.Regex reg1 = new Regex(temp);

        if (reg1.IsMatch(str))
        {

            return true;

        }
        else
        {

            return false;

        }

    }
    /// <summary>
    /// 验证移动电话

    /// </summary>

    /// <param name="str"></param>

    /// <returns></returns>

    public static bool txtCheckTel(string str)
    {

        // Accepts 11 digits that start with 13, 15 or 18.
        string temp = @"^(13([0-9])|15([0-9])|18([0-9]))\d{8}$";

        System.Text.RegularExpressions.Regex reg1 = new Regex(temp);

        if (reg1.IsMatch(str))
        {

            return true;

        }
        else
        {

            return false;

        }

    }

    /// <summary>
    /// 根据点数获取VIP等级
    /// </summary>
    /// <returns></returns>
    public static int GetVIPLevel(long cpoint)
    {
        double startpoint = 400;        // 升到下一个等级的增加点数
        int vip = 0;
        // Each level needs 1.87 times the previous threshold, starting from 400. For 1000 points:
        // 1000 > 400 gives vip 1 and threshold 748, 1000 > 748 gives vip 2 and about 1398.8, then
        // the loop stops.
        while (cpoint > startpoint)
        {
            startpoint *= 1.87f;
            vip++;
        }

        // The count is reduced by one, so the 1000-point example gives level 1, and anything up to
        // 748 points gives level 0.
        int levelVip = vip > 0 ? vip - 1 : 0;

        return levelVip;
    }

    public static int GetVipLevelByCoin6(long Coin6)
    {
        int _Viplevel = GameSDK.GetVIPLevel(Coin6);
        // Levels 0-4 map to 0, 5-9 to 1, and so on; 25 and above map to 5, so the result always
        // lies between 0 and 5.
        return _Viplevel > 29 ? 5 : _Viplevel / 5;
    }

    public static string GetLevelNameByLevel(int level)
    {
        // Uses the same five-level grouping as GetVipLevelByCoin6 to pick one of six entries in
        // ConstString.LevelName.
        int curframe = level > 29 ? 5 : level / 5;

        return ConstString.LevelName[curframe];
    }

    public static string GetLevelNameByCoin6(long Coin6)
    {
        int _Viplevel = GameSDK.GetVIPLevel(Coin6);
        int curframe = _Viplevel > 29 ? 5 : _Viplevel / 5;

        return ConstString.LevelName[curframe];
    }

    public static string GetShortNick(string nick, int len)
    {
        string str = nick;
        // Shortens only when more than two characters would be cut: with len 5, "abcdefgh" (8
        // characters) becomes "abcde..", while a 7-character nick is kept whole.
        if (nick.Length > len + 2)
        {
            str = nick.Substring(0, len) + "..";
        }

        return str;
    }

    /// <summary>
    /// 取得时间字符串
    /// </summary>
    /// <param name="tim"></param>
    /// <returns></returns>
    public static string GetTime(int tim)
    {
        string times = string.Empty;

        // Splits seconds into hours, minutes and seconds; 3725 gives h=1, m=2, s=5.
        int h = tim / 3600;
        tim -= h * 3600;
        int m = tim / 60;
        int s = tim % 60;

        // Zero parts are left out, so 3600 shows hours only, and 0 returns an empty string.
        if (h > 0)
        {
            times = times + h + ConstString.Constring.strXiaoShi;
        }

        if (m > 0)
        {
            times = times + m + ConstString.Constring.strFen;
        }

        if (s > 0)
        {
            times = times + s + ConstString.Constring.strMiao;
        }

        return times;
    }

    public static string GetTime2(int tim)
    {
        string times = string.Empty;

        int h = tim / 3600;
        tim -= h * 3600;
        int m = tim / 60;
        int s = tim % 60;

        if (h > 0)
        {
            times = times + h + ":";
        }

        // Minutes and seconds are always two digits and hours appear only when non-zero: 3725
        // gives "1:02:05" and 65 gives "01:05".
        times = times + m.ToString("00") + ":";
        times += s.ToString("00");

        return times;
    }

    public static bool IsWebPlayer()
    {
        // True only for the OSX and Windows browser web players.
        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            return true;
        }

        return false;
    }

    public static bool IsPad()
    {
        // True on iPhone and Android, and also in the Windows and OSX editors, so editor runs take
        // the same path as mobile devices.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            return true;
        }

        return false;
    }
}
