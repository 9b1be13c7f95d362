/*
 * Loads the game and general tip lists from their configs and hands out single tips by index or at
 * random.
 */
using System;
using LitJson;
using UnityEngine;

public static class GameTip
{
    private static Tip[] generalTips = null;
    private static Tip[] gameTips = null;

    /// <summary>
    /// Each list stays null when its config is missing, and the getters then return an empty
    /// string.
    /// </summary>
    public static void Init()
    {
        string str = ConfigManage.GetConfigInfo("game/gametip");
        if (str != null)
        {
            var gtip = XMlDesSer.XmlDeserialize<GameTipXml>(str);
            gameTips = gtip.gameTips;
        }
        str = ConfigManage.GetConfigInfo("game/generaltip");
        if (str != null)
        {
            generalTips = XMlDesSer.XmlDeserialize<GeneralTipXml>(str).generalTips;
        }
    }

    /// <summary>
    /// Returns an empty string for an out-of-range index instead of throwing.
    /// </summary>
    public static string GetGeneralTips(int index)
    {
        if (generalTips != null)
        {
            if (index >= 0 && index < generalTips.Length)
            {
                return generalTips[index].tip;
            }
        }
        return string.Empty;
    }

    public static string GetGameTips(int index)
    {
        if (gameTips != null)
        {
            if (index >= 0 && index < gameTips.Length)
            {
                return gameTips[index].tip;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index falls in 0..Length-1.
    /// </summary>
    public static string GetGeneralTipsRand()
    {
        if (generalTips!=null)
        {
            int index = UnityEngine.Random.Range(0, generalTips.Length);
            return generalTips[index].tip;
        }
        return string.Empty;
    }

    public static string GetGameTipsRand()
    {
        if (gameTips != null)
        {
            int index = UnityEngine.Random.Range(0, gameTips.Length);
            return gameTips[index].tip;
        }
        return string.Empty;
    }
}

public class GameTipXml
{
    public Tip[] gameTips;
}

public class GeneralTipXml
{
    public Tip[] generalTips;
}

public class Tip
{
    public string tip;
}
