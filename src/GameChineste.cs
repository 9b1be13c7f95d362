/*
 * Holds display text and achievement tables loaded from XML configs through
 * ConfigManage.GetConfigInfo and XMlDesSer. ConstString.Init fills static fields from the hall
 * string, match rule and phrase configs. The plain classes here are the shapes those XML documents
 * deserialize into. AchieveConfig turns '@'-joined achievement columns into ordered tiers and
 * picks the tier that matches a player's value. Static fields stay unset until their Init runs,
 * except that GetAchieveType loads its table on first use.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static store for shared display text; nothing in it is filled until Init runs.
/// </summary>
public class ConstString
{
    public static ConstChinese Constring;
    public static MatchRuleXml matchRule;
    public enum coinEnum { Wan = 4 }
    public enum Shenxian { Cost = 0, CostType = 1 }
    public enum shenxianui { ui0 = 0 }

    public static string[] CoinName;        //用于大厅显示
    public static string[] LevelName;       //每个列表的字符窜
    public static string[] coinScale;       //用于游戏界面显示

    public static string[] nameArr;         //玩家昵称

    public static string[] AwardTypeName;   //奖励类型文本
    public static string[] generalTips;     //通用提示
    public static phraseTips DuanYuList;      //通用短语
    public static string[] gameTips;        //游戏提示

    /// <summary>
    /// Seeding System.Random with ranNum makes the choice repeatable, so the same number always
    /// yields the same name. nameArr must be non-empty when this runs.
    /// </summary>
    public static string GetRobtName(int ranNum)
    {
        System.Random random = new System.Random(ranNum);
        var str = ConstString.nameArr[random.Next(0, ConstString.nameArr.Length)];
        return str;
    }
    /// <summary>
    /// Splits the hall string's comma lists into arrays, so 'a,b,c' gives three entries and 'a,,b'
    /// keeps an empty middle one. The match rule and phrase configs are deserialized without a null
    /// check on the text that was read.
    /// </summary>
    public static void Init()
    {
        string str = ConfigManage.GetConfigInfo("game/hallstring");
        if (str != null)
        {
            var con = XMlDesSer.XmlDeserialize<ConstChinese>(str);
            Constring = con;
            CoinName = con.coinNameList.Split(',');
            coinScale = con.coinScale.Split(',');
            LevelName = con.LevelNameList.Split(',');
            AwardTypeName = con.strAwardType.Split(',');
        }

        str = ConfigManage.GetConfigInfo("game/matchRule");
        matchRule = XMlDesSer.XmlDeserialize<MatchRuleXml>(str);  

        str = ConfigManage.GetConfigInfo("game/gameduanyu");
        DuanYuList = XMlDesSer.XmlDeserialize<phraseTips>(str);
    }
}

/// <summary>
/// Deserialization target for the hall string config. Each public field holds one text entry,
/// mostly plain strings, with RoomName and strWinerTitle as arrays.
/// </summary>
public class ConstChinese
{
    public String strLoginTip1;
    public String strLoginTip2;
    public String strLoginTip3;
    public String strLoginTip4;
    public String strLoginTip5;
    public String strLoginTip6;
    public String strLoginTip7;
    public String strLoginTip8;
    public String strLoginTip9;
    public String strLoginTip10;
    public String strLoginTip11;
    public String strLoginTip12;

    public String strLoginTip13;
    public String strLoginTip14;


    public String RegTip1;
    public String RegTip2;
    public String RegTip3;
    public String RegTip4;
    public String RegTip5;
    public String RegTip6;
    public String RegTip7;
    public String RegTip8;
    public String RegTip9;
    public String RegTip10;
    public String RegTip11;
    public String RegTip12;
    public String RegTip13;
    public String RegTip14;
    public String RegTip15;
    public String RegTip16;
    public String RegTip17;
    public String RegTip18;
    public String RegTip19;
    public String RegTip20;
    public String RegTip21;
    public String strDijin;
    public String strJin;
    public String strJinRu;
    public String strRoomEnter;
    public String strRoomNotEnter;
    public String strRoomBuFengDing;
    public String strRoomFengDing;
    public String strRoomCreateFalse;
    public String strRoomEnterFalse;
    public String strRoomInGameCreateFalse;
    public String strRoomInGameEnterFalse;
    public String strCongzhiOK;


    public String strHuiYuan;
    public String strYiShang;

    public String strJinTian;
    public String strMingTian;
    public String strYiBaoMing;
    public String strWeiBaoMing;
    public String strJiZhan;
    public String strBiSaiRenShu;

    public String strJinRuBiSai;
    public String strBaoMingBiSai;
    public String strJuLiKaiSai;
    public String strBaoMingChengGong;
    public String strMatchTip1;
    public String strMatchTip2;
    public String strMatchTip3;
    public String strMatchTip4;
    public String strMatchTip5;
    public String strMatchTip6;
    public String strMatchTip7;
    public String strMatchTip8;
    public String strMatchTip9;
    public String strMatchTip10;
    public String strMatchTip11;
    public String strMatchTip12;
    public String strMatchTip13;
    public String strMatchTip14;
    public String strMatchTip15;
    public String strMatchTip16;
    public String strMatchTip17;
    public String strQuXiaoBaoMingChengGong;

    public String strGuanJun;
    public String strYaJun;
    public String strJiJun;
    public String strMing;

    public String strChatTip1;
    public String strChatTip2;
    public String strChatTip3;
    public String strXiaoShi;
    public String strFen;
    public String strMiao;
    public String strTian;

    public String strDiBaoTip1;
    public String strDiBaoTip2;
    public String strDiBaoTip3;

    public String strQuanPing;
    public String strChuanKou;
    public String strRoonType1;
    public String strRoonType2;

    /// <summary>
    /// Comma-separated lists: Init splits the first, second and third into CoinName, LevelName and
    /// coinScale, while nameList is not split there.
    /// </summary>
    public String coinNameList;
    public String LevelNameList;
    public String coinScale;
    public String nameList;


    /// <summary>
    /// Comma-separated award type names, which Init splits into ConstString.AwardTypeName.
    /// </summary>
    public String strAwardType;
    public String strAwardTip1;
    public String strAwardTip2;
    public String strAwardTip3;
    public String strAwardTip4;
    public String strAwardTip5;
    public String strAwardTip6;
    public String strAwardTip7;
    public String strAwardTip8;
    public String strAwardTip9;
    public String strAwardTip10;

    public String strMianFei;

    public String strAwardTip11;

    public String strCheckErr;

    public String strMoneyErr;

    public String strMoneyTooBig;

    public String strNoId;

    public String strLingqu;

    public String strMeirijaingli;
    public String strCheckTimeTooShort;
    public String strIdErr;

    public String strSafeBoxTip1;
    public String strSafeBoxTip2;
    public String strSafeBoxTip3;
    public String strSafeBoxTip4;
    public String strSafeBoxTip5;
    public String strSafeBoxNoCunkuan;
    public String strSafeBoxTip6;
    public String strSafeBoxTip7;
    public String strSafeBoxTip8;
    public String strSafeBoxTip9;
    public String strSafeBoxTip10;
    public String strSafeBoxTip11;
    public String strSafeBoxTip12;
    public String strSafeBoxTip13;
    public String strSafeBoxTip14;
    public String strSafeBoxTip15;
    public String strSafeBoxTip16;
    public String strSafeBoxTip17;
    public String strSoundON;
    public String strSoundOFF;
    public String strMusicON;
    public String strMusicOFF;

    public String strRoomTip1;
    public String strRoomTip2;
    public String strRoomTip3;
    public String strRoomTip4;
    public String strRoomTip5;
    public String strRoomTip6;
    public String strRoomTip7;
    public String strRoomTip8;
    public String strRoomTip9;
    public String strRoomTip10;
    public String strTipExitApp;
    public String strYuan;
    public String strXing;
    public String strJiaSong;
    public String strXunZhang;
    public String strInputDesc1;
    public String strInputDesc2;
    public String strInputDesc3;
    public String strInputDesc4;
    public String strInputDesc5;
    public String strInputDesc6;
    public String strTrylater;
    public String strCheckVer;
    public String strLoadGame;
    public String strLogining;
    public String strFirstTips;
    public String strEditUser;
    public String strGetCoin;
    public String strKickLogin;

    public String strAskPrize;
    public String strBankTips;
    public String strBankOper0;
    public String strBankOper1;
    public String strBankOper2;
    public String strBankOper3;
    public String strBankOper4;
    public String strTigerTips;

    public String strBaoFangTip1;

    public String strBaoFangTip2;

    public String strBaoFangTip3;

    public String strMsgFormat0;

    public String strMsgFormat1;

    public String strMsgFormat2;

    public String strMsgFormat3;

    public String strCoinRank;

    public String strVipRank;

    public String strMenRank;

    public String strCharmRank;

    public String strLbsActivity;

    public String strLbsPushCost;

    public String strLbsQiPaiShi;

    public String strLbsNoPhone;

    public String strLbsPlayUser;

    public String strMi;

    public String strLbsSendMsg;

    public String strLbsDistance;
    public String strDianhua;

    public String strLbsFaBuShiJian;

    public String strLbsSearch;
    public String strLbsGpsTip;
    public String strLbsDownLoadMap;

    public String strLbsCaiShen;

    public String strLbsSearchRet;

    public String strSendGiftMsg;

    public String strPaiYouLieBiao;

    public String strLiWuLieBiao;
    public String strLiuYanLieBiao;
    public String strMissConnaction;
    public String strWait;
    public String strChongzhiChenggong;
    public String strChongzhiLibao;
    public String strDuiHuanchenggong;
    public String strNiYou;

    public String strGPSDingWei;

    public String strSearchCost;

    public String strcaoshenCost;

    public String strNoPaiYou;

    public String strNan;

    public String strNv;

    public String strOnGame;

    public String strOverMap;
    public String strYiWanCheng;
    public String strRankMingHou;

    public String strShuruHDName;
    public String strShuruPhone;
    public String strShuruAddr;
    public String strShuruQPSName;

    public String strBuZu;
    public String strYuYinBtn;
    public String strYuYinBtn2;
    public String strChuanSong;
    public String strNetBad;
    public String strImgUploading;
    public String strDelete;
    public String strADD;

    public String strHaoyou;
    public String strShouLiwu;
    public String strRen;
    public String strCi;
    public String strWeiDaDao;
    public String strLeiDaMax;
    public String strLeiDaUp;
    public String strLeiDaUp2;
    public String strNoJianJinBi;
    public String strLeiDaUp3;
    public String strLeiDaUp4;

    public String strBoFangYuYin;
    public String strBoFangYuYin1;
    public String strNoLeiDa;

    public String strLeiDa;

    public String strJi;

    public String strNoFriendLeida;
    public String strNoNear;
    public String strMissGps;
    public String strGiftFrom;
    public String strYuYin;
    public String strSendTo;
    public String strNoFriend;
    public String strZuoTian;
    public String strQianTian;
    public String strMaxLevel;
    public String strGetCoin1;
    public String strNoDiBao;
    public String strLaidoubugou;
    public String strLaidoutips_3;
    public String strPay1;
    public String strPay2;
    public String strJiangLi;
    public String strRenWuJinDu;
    public String strYouXiaoQi;
    public String strYouXiaoQi1;

    public  String strLoginPrz;
    public  String  strLoginPrz1;
    

    public String[] RoomName;

    public String strLoadingGame;
    public String strmenkan;
    public String strNiHaiYou;
    public String strGetDiBao;

    public String strGetDiBaoOver;
    public String strMissRestart;
    public String strRestart;
    public String strMissNet;
    public String strFenPeiDuiShou;

    public String strFenPeiDuiShou1;

    public String strJixutips;
    public String strHuanzuotips;
    public String strRebegintips;

    public String strTaskSay;
    public String strShuRuBaoFang;
    public String strNoLeave;
    public String strNoYuYinSheBei;
    public String strKaiShi;
    public String strwaitque;
    public String strBiSaiRank;
    public String strBiSaiOver;

    public String strDescChaju;

    public String[] strWinerTitle;
    public String strBSKInfo;
    public String strBaoMingInfo;
    public String strBaoMingInfo1;
    public String strCanSai;
    public String strCanSai1;
    public String strCanSai2;
    public String strCanSai3;
    public String strCanSai4;
    public String strCanSai5;
    public String strCanSai6;
    public String strCanSai7;
    public String strCanSai8;
    public String strBiSaiTips;
    public String strBiSaiTips1;
    public String strBiSaiTips2;
    public String strBiSaiTips3;
    public String strBiSaiTips4;
    public String strBiSaiTips5;
    public String strBiSaiTips6;
    public String strBiSaiTips7;
    public String strBiSaiTips8;
    public String strBiSaiTips9;
    public String strBiSaiTips10;
    public String strNoPos;
    public String strJinYan;
    public String strNoPlayer;
    public String strCTip0;
    public String strCTip1;
    public String strCTip2;

    public String strBaoFangHao;
    public String strjiabeiTip;
    public String strjiabeiTip1;
    public String strVipChat;
    public String strHaveTips;
    public String strshouchong;
    public String strVIPTips;
    public String strNewMsg;
    public String strcurrDiJin;
    public String strcurrDiJin1;
    public String gifttips;
    public String strLeiDa_Fail;
    public String strCarTime;
    public String strCarDes;
    public String strCreateDeskTip;
    public String strPayFail;

    public String strBagCarUse;
    public String strNoOpen;

    public String strstep2;
    public String strstep3;

    public String strCaifuIndex;
    public String strCaifuIndex1;

}

/// <summary>
/// One achievement category as stored in XML. Each string field holds tier values joined by '@',
/// and values at the same position across fields describe the same tier.
/// </summary>
public  class AchieveXMLType
{
    public int ID;
    public string strVal;
    public string strDesc;
    public string strDesc2;
    public string strName;
    public string PrizeType;
    public string PrizeVal;
}
/// <summary>
/// Eight fixed category slots; AchieveConfig.Init maps loop index n to slot n+1 and skips slots
/// left null.
/// </summary>
public class AchieveXML
{
    public AchieveXMLType AchieveList1;
    public AchieveXMLType AchieveList2;
    public AchieveXMLType AchieveList3;
    public AchieveXMLType AchieveList4;
    public AchieveXMLType AchieveList5;
    public AchieveXMLType AchieveList6;
    public AchieveXMLType AchieveList7;
    public AchieveXMLType AchieveList8;

}

/// <summary>
/// One parsed tier of a category; index is its position in the '@' lists, counting from 0.
/// </summary>
public class AchieveType
{

    public long Val;              //达成成就的值
    public string strDesc;
    public string strDesc2;
    public string strName;
    public byte PrizeType;        //奖励类型
    public long PrizeVal;         //奖励值
    public int index;             //成就序号
}
/// <summary>
/// A category ID together with its tiers, kept in the order they appear in the XML.
/// </summary>
public class Ach
{
    public int ID;                //成就类型
    public List<AchieveType> listAch = new List<AchieveType>();
}

/// <summary>
/// Achievement table built from the achievement XML; GetAchieveType loads it lazily while it is
/// still empty.
/// </summary>
public static class AchieveConfig
{
    public static List<Ach> achList = new List<Ach>();

    /// <summary>
    /// Appends one Ach per non-null slot to achList without clearing the list first. The tier count
    /// comes from strName, so every other column needs at least as many '@' parts and numeric parts
    /// that parse, or the call throws. For example, strName 'A@B' with strVal '10@50' gives two
    /// tiers, Val 10 and 50, with index 0 and 1.
    /// </summary>
    public static void Init()
    {
        string str = ConfigManage.GetConfigInfo("game/gameAchieveXML");
        var Achievexml = XMlDesSer.XmlDeserialize<AchieveXML>(str);
        // Eight matches the number of AchieveList fields in AchieveXML.
        for (int i = 0; i < 8; i++)
        {
            AchieveXMLType xml = null;
            switch (i)
            {
                case 0:
                    xml = Achievexml.AchieveList1;
                    break;
                case 1:
                    xml = Achievexml.AchieveList2;
                    break;
                case 2:
                    xml = Achievexml.AchieveList3;
                    break;
                case 3:
                    xml = Achievexml.AchieveList4;
                    break;
                case 4:
                    xml = Achievexml.AchieveList5;
                    break;
                case 5:
                    xml = Achievexml.AchieveList6;
                    break;
                case 6:
                    xml = Achievexml.AchieveList7;
                    break;
                case 7:
                    xml = Achievexml.AchieveList8;
                    break;
            }
            if (xml == null)
                continue;
            Ach achlist = new Ach();
            achlist.ID = xml.ID;
            AchieveType[] Achlist = null;

            // Split always returns at least one element, so any category that parses gets at least
            // one tier, which GetAchieveType relies on when it reads listAch[0].
            string[] strName = xml.strName.Split('@');
            string[] strVal = xml.strVal.Split('@');
            string[] strDesc = xml.strDesc.Split('@');
            string[] strDesc2 = xml.strDesc2.Split('@');
            string[] type = xml.PrizeType.Split('@');
            string[] val = xml.PrizeVal.Split('@');
            Achlist = new AchieveType[strName.Length];
    
            for (int k = 0; k < strName.Length; k++)
            {   
                Achlist[k] = new AchieveType();                          
                Achlist[k].strName = strName[k];
                Achlist[k].Val = long.Parse(strVal[k]);                   
                Achlist[k].strDesc2 = strDesc2[k];
                Achlist[k].strDesc = strDesc[k];
                Achlist[k].PrizeType = byte.Parse(type[k]);
                Achlist[k].PrizeVal = long.Parse(val[k]);
                Achlist[k].index = k;
                
            }
            
            for (int k = 0; k < Achlist.Length; k++)
            {
                achlist.listAch.Add(Achlist[k]);
            }
            achList.Add(achlist);
        }
    }
    /// <summary>
    /// 得到达成的成就
    /// </summary>
    /// <param name="ach">成就数据</param>
    /// <returns></returns>
    public static AchieveType GetAchieveType(achieve ach)
    {
        // Finds the category whose ID equals ach.id and returns the first tier whose Val is still
        // above ach.val, or the last tier once that is reached, assuming Vals ascend. With Vals
        // 10, 50 and 100: a value of 5 gives the 10 tier, 30 gives 50, 50 gives 100, and 150 gives
        // 100. Returns null when no ID matches.
        AchieveType Ta = null;
        if (achList.Count==0)
            Init();

        for (int i = 0; i < achList.Count; i++)
        {
            if (ach.id == achList[i].ID)               //根据不同id设置不同的奖励
            {
                if (ach.val < achList[i].listAch[0].Val)
                {
                    Ta = achList[i].listAch[0];
                }
                else if (ach.val >= achList[i].listAch[achList[i].listAch.Count - 1].Val)
                {
                    Ta = achList[i].listAch[achList[i].listAch.Count - 1];
                }
                else
                {
                    // Scans down for k where listAch[k-1].Val <= val < listAch[k].Val; with
                    // ascending Vals, the two earlier branches guarantee such a k exists.
                    for (int k = achList[i].listAch.Count - 1; k >= 1; k--)
                    {
                        if ((ach.val < achList[i].listAch[k].Val) && (ach.val >= achList[i].listAch[k - 1].Val))
                        {
                            Ta = achList[i].listAch[k];
                            break;
                        }
                    }
                }
                // Stops at the first matching ID, so a later category with the same ID is never
                // consulted.
                break;
            }
        }
        return Ta;
    }
   
}

public class phraseXml
{
    public string duanyu;
    public string duanyuSound;
}
/// <summary>
/// Target for the phrase config, stored in ConstString.DuanYuList.
/// </summary>
public class phraseTips
{
    public List<phraseXml> duanyu;
}

/// <summary>
/// Target for the match rule config, stored in ConstString.matchRule.
/// </summary>
public class MatchRuleXml
{
    public string matchType2;
    public string matchType3;
    public string matchType4;
}

/// <summary>
/// Target for the config read by ConfigManage.GetGameRuleConfig.
/// </summary>
public class GameRuleXml
{
    public string RuleText;
}

/// <summary>
/// Target for the config read by ConfigManage.GetGameFAQAndTitleConfig.
/// </summary>
public class FAQAndTitle
{
    public string FAQText;
    public string Title;
}

public class InputInfo
{
    public int money;
    public int level;
    public int givetype;
    public long givevalue;
    public Int64 coin;
    public Int32 descindex;
}
