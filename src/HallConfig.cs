/*
 * Holds lobby-wide constants and switches: desk size limits, login version numbers, package and
 * bridge class names, and flags that turn optional frames on or off. OptSafebox reports whether a
 * game is in progress through MessageLogic.IsInGameing.
 */
using UnityEngine;
using Proto;
public class HallConfig
{
    /// <summary>
    /// Minimum and maximum are equal, so a desk holds exactly 3.
    /// </summary>
    public const int DESK_MINNUM = 3;
    public const int DESK_MAXNUM = 3;
    public const int Hall_Login_Ver = 2;
    public const int Game_Login_Ver = 2;
    public static string packageName = "com.jalrevex.tc.xiaogkwx.xiaogkwxProxyActivity";

    public const string Android_Msg_Obj = "com.galsania.utils.Utils";
    public const string URL_Iphone_payBack_ = "http://www.jalrevex.com/Mobile/charge/iphoneBack.html";
    public const string tmpKey = "YOUR_TMP_KEY";
    public static bool IsUnity3dPack=false;

    public static bool UIFrmTimePrize_Enable;
    public static bool UIFrmChat_Enable = true;
    public static bool UIFrmChatBtns_Enable = true;

    public static bool OptSafebox()
    {
        return MessageLogic.IsInGameing;
    }
}
