/*
 * Client-side data model for game rooms, matches, tasks and VIP levels, plus a test component that
 * fetches a location and a static map image. Room keeps the shared room list and the player's
 * current room; its checks compare the player's level and coin balances against each room's
 * limits, and its text helpers turn those limits into display strings. GameMatchs keeps matches in
 * three lists keyed by match type 2, 3 and 4, and looks them up by index or room. GameMatchInfo
 * works out a match's state from the server time, checks entry rules through Room, and sends enter
 * or sign-up messages through MessageLogic. Both static holders are reset through their Clear
 * methods.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;
using com.g2.ef;

/// <summary>
/// Static holder for the room list received for the lobby and the room the player is in now; every
/// method reads these two fields, so their state is shared across the client.
/// </summary>
public static class Room
{
    /// <summary>
    /// Rooms are looked up by a linear scan on RoomIndex, so the lookups below return the first
    /// entry when two share an index.
    /// </summary>
    public static List<RoomType> RoomList = new List<RoomType>();
    /// <summary>
    /// Replaced rather than cleared by Clear, so any reference kept to the old object keeps its
    /// stale values.
    /// </summary>
    public static CurrRoomInfo currRoomInfo = new CurrRoomInfo();
    /// <summary>
    /// 进房间条件判断（不计保险箱）
    /// </summary>   
    public static bool checkCanEnterRoom(Player p, RoomType room)
    {
        // Same as the three-argument overload with IsSafeBox false, so coin type 2 is not added to
        // the type 0 balance.
        return 
            checkCanEnterRoom(p, room,false);
    }
    /// <summary>
    /// 等级判断
    /// </summary>
    /// <param name="p"></param>
    /// <param name="room"></param>
    /// <returns></returns>
    public static int checkCanEnterRoom2(Player p, RoomType room)
    {
        //等级判断
        if (p.chatLevel < room.Limit_Level)
        {
            // Level failure wins over any coin failure: a player both under-levelled and short of
            // coins gets 3, not 1.
            return 3;
        }
        long n;
        int type;
        //判断道具卡最小jin
        for (int i = 0; i < room.LimitCoin.Count; i++)
        {

            // An entry with both bounds 0 sets no limit and is skipped; a bound of 0 on one side
            // alone means no limit on that side.
            if (room.LimitCoin[i].limitMin == 0 && room.LimitCoin[i].limitMax == 0) continue;
            type = room.LimitCoin[i].type;
            // Checks go entry by entry, so the first failing entry decides the code; for example
            // min 1000 and a balance of 500 returns 1 before a later entry is looked at.
            n = p.GetCoin(type);

            if (room.LimitCoin[i].limitMin > 0 &&
                n < room.LimitCoin[i].limitMin)
            {
                return 1;
            }

            if (room.LimitCoin[i].limitMax > 0 &&
                  n > room.LimitCoin[i].limitMax)
            {
                return 2;
            }
        }
        // 0 means every limit passed, including the case of an empty LimitCoin list.
        return 0;
    }
    /// <summary>
    /// 进房间条件判断
    /// </summary>
    public static bool checkCanEnterRoom(Player p, RoomType room,bool IsSafeBox)
    {
        //等级判断
        if (p.chatLevel < room.Limit_Level)
        {
            // Returns a plain pass or fail; checkCanEnterRoom2 applies the same level and
            // per-entry bound checks but tells the failure kind apart.
            return false;
        }

        //判断道具卡最小jin
        long n = 0;
        int type;//（type 0：金币， 1：银币， 2：体验币）
        for (int i = 0; i < room.LimitCoin.Count; i++)
        {

            if (room.LimitCoin[i].limitMin == 0 && room.LimitCoin[i].limitMax == 0) continue;
            type = room.LimitCoin[i].type;   
            n = p.GetCoin(type);
            // With IsSafeBox set, limits on coin type 0 are checked against the sum of type 0 and
            // type 2 balances; for example 800 plus 300 meets a minimum of 1000.
            if (IsSafeBox && type == 0)
            {
                n += p.GetCoin(2); 
            }
            

            // One test covers both bounds; && binds tighter than ||, so each side is its own
            // "bound set and crossed" check.
            if (room.LimitCoin[i].limitMin > 0 && n < room.LimitCoin[i].limitMin ||
                room.LimitCoin[i].limitMax > 0 && n > room.LimitCoin[i].limitMax)
            {
               
                return false;
            }
                
        }
        // True also when the room has no coin limits at all.
        return true;
    }
    /// <summary>
    /// 进入游戏房间条件判断
    /// </summary>
    /// <param name="p"></param>
    /// <param name="room"></param>
    /// <returns></returns>
    public static bool checkCanPlayGame(Player p, RoomType room)
    {
        //等级判断
        if (p.chatLevel < room.Limit_Level)
        {
            // Unlike checkCanEnterRoom, only minimum bounds are enforced here, so a balance above
            // a room's maximum still passes.
            return false;
        }

        //判断道具卡最小jin
        long n = 0;
        int type;//（type 0：金币， 1：银币， 2：体验币）
        for (int i = 0; i < room.LimitCoin.Count; i++)
        {

            if (room.LimitCoin[i].limitMin == 0 && room.LimitCoin[i].limitMax == 0) continue;
            type = room.LimitCoin[i].type;
            n = p.GetCoin(type);

            if (room.LimitCoin[i].limitMin > 0 && n < room.LimitCoin[i].limitMin)
            {
                return false;
            }

        }
        return true;
    }
    /// <summary>
    /// 获取进入房间条件描述
    /// </summary>
    public static string GetLimitDesc(RoomType room)
    {
        // Builds one string with no separators between parts: a level part, then one part per
        // limited coin entry, in LimitCoin order.
        string desc = string.Empty;
        if (room.Limit_Level > 0)
        {
            // Added only when the room has a positive level limit.
            desc += room.Limit_Level.ToString() + ConstString.Constring.strHuiYuan + ConstString.Constring.strYiShang;
        }
        for (int i = 0; i < room.LimitCoin.Count; i++)
        {

            if (room.LimitCoin[i].limitMin == 0 && room.LimitCoin[i].limitMax == 0) continue;
            string sJin, str1;
            // With a maximum the part reads "min-max" plus the coin name; for example min 5000,
            // max 200000 gives GetCoinNumStr(5000) + "-" + GetCoinNumStr(200000) + name. A min of
            // 0 prints as "0" here.
            if (room.LimitCoin[i].limitMax > 0)
            {
                // The coin type is used as an index into ConstString.CoinName, so each type in
                // LimitCoin needs an entry there.
                sJin = ConstString.CoinName[ room.LimitCoin[i].type];
                desc += GetCoinNumStr(room.LimitCoin[i].limitMin) + "-" +
                        GetCoinNumStr(room.LimitCoin[i].limitMax) + sJin;
            }
            else
            {
                // Without a maximum only the minimum and the coin name are shown.
                str1 = ConstString.CoinName[room.LimitCoin[i].type];
                desc += GetCoinNumStr(room.LimitCoin[i].limitMin) + str1;
            }
        }
        return desc;
    }

    public static string GetRoomDiJingDes(RoomType room)
    {
        string desc = string.Empty;
        string sJin = string.Empty;
        // Coin type 0 takes its name from ConstString.Constring.strJin; every other type indexes
        // ConstString.CoinName.
        if (room.CoinType==0)
        {
            sJin = ConstString.Constring.strJin;
        }
        else 
        {
            sJin = ConstString.CoinName[room.CoinType];
        }
        // The amount and the coin name are joined with a single space.
        desc = GetCoinNumStr(room.DiJin) +" "+ sJin;
       
        
        return desc;
    }
    /// <summary>
    /// Splits an amount into scale parts from ConstString.coinScale and keeps every remainder;
    /// 123456789 gives "1"+coinScale[8], then 2345+coinScale[4], then 6+coinScale[3], then "789".
    /// The shared GameMatchInfo.GetCoinNumStr instead stops at the largest unit.
    /// </summary>
    static string GetCoinNumStr(long num)
    {
        string str = string.Empty;
        long n = num;
        long n1;

        if (n >= 100000000)
        {
            n1 = n / 100000000;
            str += n1 + ConstString.coinScale[8];
            n -= (n1 * 100000000);
        }

        if (n >= 10000)
        {
            n1 = n / 10000;
            str += n1 + ConstString.coinScale[4];
            n -= (n1 * 10000);
        }

        if (n >= 1000)
        {
            n1 = n / 1000;
            str += n1 + ConstString.coinScale[3];
            n -= (n1 * 1000);
        }

        // A remainder of 0 after the scale steps adds nothing, so 20000 gives just
        // "2"+coinScale[4].
        if (n > 0)
        {
            str += n.ToString();
        }
        // Zero would otherwise give an empty string; a negative amount still gives an empty
        // string, since it passes no branch.
        if (num == 0)
        {
            str = "0";
        }
        return str;
    }
    public static void Clear()
    {
        RoomList.Clear();
        // A new CurrRoomInfo starts with roomIndex -1, which the match code reads as "not in any
        // room".
        currRoomInfo = new CurrRoomInfo();
    }
    /// <summary>
    /// Picks roomDesc1 when the player passes the entry check without safe-box coins, else
    /// roomDesc2.
    /// </summary>
    public static string GetRoomTip(Player p, RoomType room)
    {
        string desc = string.Empty;
        if (checkCanEnterRoom(p, room))
        {
            desc = room.roomDesc1;
        }
        else
        {
            desc = room.roomDesc2;
        }
        return desc;
    }
    public static RoomType GetCurrRoomType()
    {
        // Returns null when the player is in no room (roomIndex -1) or the current index is not in
        // RoomList.
        int roomindex = currRoomInfo.roomIndex;
        for (int i = 0; i < RoomList.Count; i++)
        {
            if (RoomList[i].RoomIndex == roomindex)
            {
                return RoomList[i];
            }
        }
        return null;
    }
    public static RoomType GetRoomTypeByRoomIndex(int roomindex)
    {
        for (int i = 0; i < RoomList.Count; i++)
        {
            if (RoomList[i].RoomIndex == roomindex)
            {
                return RoomList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the position in RoomList, not the RoomIndex; -1 when absent.
    /// </summary>
    public static int GetIndesByRoomIndex(int roomindex)
    {
        for (int i = 0; i < RoomList.Count; i++)
        {
            if (RoomList[i].RoomIndex == roomindex)
            {
                return i;
            }
        }
        return -1;
    }
}
/// <summary>
/// One room entry; RoomIndex is the key used by Room lookups and by GameMatchInfo.roomIndex.
/// </summary>
public class RoomType
{
    /// <summary>
    /// 房间列表唯一索引
    /// </summary>
    public int RoomIndex;
    public int RoomId;
    /// <summary>
    /// 房间类型 0：普通房间， 1：比赛
    /// </summary>
    public byte roomtype;
    /// <summary>
    /// 房间币种类型  0：金， 1:银
    /// </summary>
    public int CoinType;
    public string RoomName;
    public long DiJin;
    public int CurrNum;
    /// <summary>
    /// 房间牌力
    /// </summary>
    public int RoomPower;
    /// <summary>
    /// 是否是新建房间
    /// </summary>
    public bool IsCreate;
    public byte IsFengDing;
    // 1 sw房间等候人数，0不是sw房间
    public byte RoomState=0;

    public int max_Dijing = 1;
    /// <summary>
    /// 房间人数 0
    /// </summary>
    public int Peoplenum;
    public string roomDesc1 = string.Empty;
    public string roomDesc2 = string.Empty;
    public string roomDesc3 = string.Empty;
    public int Limit_Level;
    /// <summary>
    /// Entry limits per coin type, read by the checks and by GetLimitDesc in list order.
    /// </summary>
    public List<Limit_RoomCoin> LimitCoin = new List<Limit_RoomCoin>();
}
/// <summary>
/// A coin limit for one coin type; a bound of 0 means no limit on that side.
/// </summary>
public class Limit_RoomCoin
{
    /// <summary>
    /// (type 0：金币， 1：银币， 2：体验币）
    /// </summary>
    public byte type;
    public int limitMin;
    public int limitMax;
}
/// <summary>
/// 存储当前牌桌信息
/// </summary>
public class CurrRoomInfo
{
    public byte matchType;
    public int bsIndex;
    /// <summary>
    /// 房间id
    /// </summary>
    public int matchId;
    /// <summary>
    /// 币种类型 0：金， 1：银
    /// </summary>
    public byte coinType;
    public int diJin;
    public byte IsInMatch;//是否在比赛中
    /// <summary>
    /// 当前房间id，初始化为-1
    /// </summary>
    public int roomIndex = -1;
}
/// <summary>
/// Static store of match lists, one per match type 2, 3 and 4; the switch in each method maps a
/// type to its list, and any other type maps to no list.
/// </summary>
public static class GameMatchs
{
    public static List<GameMatchInfo> matchList2 = new List<GameMatchInfo>();
    public static List<GameMatchInfo> matchList3 = new List<GameMatchInfo>();
    public static List<GameMatchInfo> matchList4 = new List<GameMatchInfo>();

    /// <summary>
    /// Read and set outside this file; Clear puts it back to false.
    /// </summary>
    public static bool IsInitMatchInfo = false;    //是否获取过比赛信息
    /// <summary>
    /// One-shot guard for CheckReconnectMachInfo; reset only by Clear.
    /// </summary>
    private static bool CheckReConnectMatch=false;//是否已经检查过重联
    /// <summary>
    /// Returns the first match with this bsIndex in the list for the type; an unknown type returns
    /// null without logging.
    /// </summary>
    public static GameMatchInfo GetGameMatchByTypeAndID(byte type, int bsIndex)
    {
        List<GameMatchInfo> cur = null;
        switch (type)
        {
            case 2: cur = matchList2;
                break;
            case 3: cur = matchList3;
                break;
            case 4: cur = matchList4;
                break;
            default://1： 普通房间
                break;
        }
        if (cur != null)
        {
            for (int i = 0; i < cur.Count; i++)
            {
                if (cur[i].bsIndex == bsIndex)
                {
                    return cur[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Removes only the first match with the given bsIndex; an unknown type is logged and nothing
    /// is removed.
    /// </summary>
    public static void RemoveMatch(byte type, int bsIndex)
    {
        List<GameMatchInfo> cur = null;
        switch (type)
        {
            case 2: cur = matchList2;
                break;
            case 3: cur = matchList3;
                break;
            case 4: cur = matchList4;
                break;
            default:
                Debug.LogError(" not define match_type =" + type);
                break;
        }
        if (cur != null)
        {
            for (int i = 0; i < cur.Count; i++)
            {
                if (cur[i].bsIndex == bsIndex)
                {
                    cur.RemoveAt(i);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 获取当前房间的比赛信息
    /// </summary>
    public static GameMatchInfo GetCurrRoomMatch()
    {
        // Returns null unless the player is in a room.
        if (Room.currRoomInfo.roomIndex > -1)
        {
            // A bsIndex of 2 or more leads to a direct lookup of that match first; it is returned
            // only if IsShowMatch says it is visible now.
            if (Room.currRoomInfo.bsIndex >= 2)  //bsid：2、3、4特殊类型的比赛房间标识
            {
                int nowTime = MessageLogic.Time_Server;
                GameMatchInfo gInfo = GameMatchs.GetGameMatchByTypeAndID(Room.currRoomInfo.matchType, Room.currRoomInfo.bsIndex);
                if (gInfo != null && gInfo.IsShowMatch(nowTime))
                {
                    return gInfo;
                }
            }
            // Fallback: the first visible match tied to the current room, searching type 2, then
            // 3, then 4 in list order.
            List<GameMatchInfo> CurrRoomMatchList = GetMatchListByRoomIndex(Room.currRoomInfo.roomIndex);
            for (int i = 0; i < CurrRoomMatchList.Count; i++)
            {
                if (CurrRoomMatchList[i].IsShowMatch(MessageLogic.Time_Server))
                {
                    return CurrRoomMatchList[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a new list on each call, so callers can change it without touching the stored lists.
    /// </summary>
    public static List<GameMatchInfo> GetMatchListByRoomIndex(int roomindex)
    {
        List<GameMatchInfo> cur = new List<GameMatchInfo>();
        for (int i = 0; i < matchList2.Count; i++)
        {
            if (matchList2[i].roomIndex == roomindex)
            {
                cur.Add(matchList2[i]);
            }
        }
        for (int i = 0; i < matchList3.Count; i++)
        {
            if (matchList3[i].roomIndex == roomindex)
            {
                cur.Add(matchList3[i]);
            }
        }
        for (int i = 0; i < matchList4.Count; i++)
        {
            if (matchList4[i].roomIndex == roomindex)
            {
                cur.Add(matchList4[i]);
            }
        }
        return cur;
    }
    public static GameMatchInfo GetGameMatchByRoomIndex(byte type, int roomIndex)
    {
        List<GameMatchInfo> cur = null;
        switch (type)
        {
            case 2: cur = matchList2;
                break;
            case 3: cur = matchList3;
                break;
            case 4: cur = matchList4;
                break;
            default:
                Debug.LogError(" not define match_type =" + type);
                break;
        }
        if (cur != null)
        {
            for (int i = 0; i < cur.Count; i++)
            {
                if (cur[i].roomIndex == roomIndex)
                {
                    return cur[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 检查重联的比赛信息
    /// </summary>
    public static void CheckReconnectMachInfo()
    {
        // Runs its body at most once until Clear, and only when a match for the current match type
        // and bsIndex is found; otherwise it tries again on the next call.
        if (!CheckReConnectMatch)        //是否检查过，
        {
            if (Desk.Players[0].IsReConnect&& Room.currRoomInfo.matchType >=2)//是否重新连接，且有比赛类型
            { 
                GameMatchInfo gInfo = GetGameMatchByTypeAndID(Room.currRoomInfo.matchType, Room.currRoomInfo.bsIndex);
                if (gInfo != null)
                {
                    // PlayerState 1 keeps the match visible in IsShowMatch up to its end time,
                    // past the sign-up window.
                    gInfo.PlayerState = 1;
                    CheckReConnectMatch = true;
                }
            }
        }
    }
    /// <summary>
    /// Marks matches whose end time has passed and then asks the server for a fresh list of that
    /// type through SendMsg_2_20.
    /// </summary>
    private static void CheckUpdateMatchListByType(byte type)
    {
        List<GameMatchInfo> cur = null;
        switch (type)
        {
            case 2: cur = matchList2;
                break;
            case 3: cur = matchList3;
                break;
            case 4: cur = matchList4;
                break;
            default:
                break;
        }
        bool IsCheckUpdate = false;
        //比赛时间到改变状态
        if (cur != null)
        {
            for (int i = 0; i < cur.Count; i++)
            {
                // A match is marked only once; IsUpdate stays set, so later calls do not count it
                // as newly expired.
                if ( !cur[i].IsUpdate && cur[i].etime < MessageLogic.Time_Server)
                {
                    cur[i].IsUpdate = true;
                    IsCheckUpdate = true;
                }
            }
        }

        // If nothing new expired, a request is still sent when every match is already marked; an
        // empty list counts as all marked, so an empty list sends a request on each call.
        if (!IsCheckUpdate)
        {
            int updateCount = 0;
            for (int i = 0; i < cur.Count; i++)
            {
                if (cur[i].IsUpdate) updateCount++;
            }
            if (updateCount == cur.Count) IsCheckUpdate = true;
        }

        if (IsCheckUpdate)
        {
            MessageLogic.SendMsg_2_20(type); 
        }
    }
    public static void CheckUpdate()
    {
        // Covers types 2, 3 and 4 in that order, one possible request per type.
        for (byte i = 2; i < 5; i++)
        {
            CheckUpdateMatchListByType(i);
        }
    } 
    public static void Clear()
    {
        matchList2.Clear();
        matchList3.Clear();
        matchList4.Clear();
        // Both flags go back to false so the next session fetches match data and checks reconnect
        // again.
        IsInitMatchInfo = false;
        CheckReConnectMatch = false;

    }
}
/// <summary>
/// One match as received from the server, with its time window, costs, prize table and the player's
/// ranking data.
/// </summary>
public class GameMatchInfo     //比赛信息列表
{
    /// <summary>
    /// //比赛类型
    /// </summary>
    public byte match_type;      //比赛类型
    /// <summary>
    /// 索引id
    /// </summary>
    public int bsIndex;
    /// <summary>
    /// 比赛名称
    /// </summary>
    public string matchName;
    /// <summary>
    /// 比赛id
    /// </summary>
    public int matchId;
    /// <summary>
    /// 报名
    /// </summary>
    public int applyTime;
    /// <summary>
    /// 开始时间
    /// </summary>
    public int btime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public int etime;
    /// <summary>
    /// 比赛开始最小人数
    /// </summary>
    public int match_minnum;     //比赛开始最小人数
    /// <summary>
    /// 比赛开始最大人数
    /// </summary>
    public int match_maxnum;     //比赛开始最大人数
    /// <summary>
    /// 报名人数
    /// </summary>
    public int applyNum;         //报名人数
    /// <summary>
    /// 排序
    /// </summary>
    public int match_order;
    /// <summary>
    /// 房间id
    /// </summary>
    public int roomIndex;        //房间id
    /// <summary>
    /// 报名状态   0,1：等待开始,2;报名结束  3比赛中 4比赛结束
    /// </summary>
    public int matchState
    {
        // An explicit state set through the setter wins; while it is 0 the state comes from
        // MessageLogic.Time_Server against applyTime, btime and etime. The time path returns 0, 1,
        // 3 or 4, never 2; for example applyTime 100, btime 200, now 150 gives 1.
        get
        {
            if (m_matchState > 0)
            {
                return m_matchState;
            }
            else if (MessageLogic.Time_Server < applyTime)
            {
                return 0;
            }
            else if (MessageLogic.Time_Server >= applyTime && MessageLogic.Time_Server < btime)
            {
                return 1;
            }
            else if (MessageLogic.Time_Server >= btime && MessageLogic.Time_Server < etime)
            {
                return 3;
            }
            else return 4;
        }
        // Setting 0 or less returns the property to the time-based values.
        set { m_matchState = value; }
    }
    /// <summary>
    /// 比赛场ID，当比赛时间重联大厅是否弹出比赛房提示。1在比赛中，0不在比赛中
    /// </summary>
    public int PlayerState;
    /// <summary>
    /// 是否将此比赛从List中移除
    /// </summary>
    public bool IsUpdate;
    /// <summary>
    /// 免费赛活力值
    /// </summary>
    public int bsk_Value;
    /// <summary>
    /// 免费赛金币奖励
    /// </summary>
    public int bsk_PrizeCoin;
    /// <summary>
    /// 免费赛赛场活力值奖励
    /// </summary>
    public int bsk_PrizeValue;
    /// <summary>
    /// 比赛状态
    /// </summary>
    private int m_matchState;
    /// <summary>
    /// 可以参赛的活力券数量
    /// </summary>
    public int bskCount = 1;
    /// <summary>
    /// 普通玩家参加次数
    /// </summary>
    public int normalMaxNum = 1;
    /// <summary>
    /// VIP会员参加次数
    /// </summary>
    public int vipMaxNum = 1;
    /// <summary>
    /// 比赛奖励
    /// </summary>
    public List<MatchCoin> Award = new List<MatchCoin>();

    /// <summary>
    /// 报名所需费用
    /// </summary>
    public List<MatchCoin> applyMoney = new List<MatchCoin>();
     
    /// <summary>
    /// 附加冠军奖励
    /// </summary>
    public List<MatchCoin> extraFirstAward = new List<MatchCoin>();

    /// <summary>
    /// 前几名的颁奖信息
    /// </summary>
    public List<int> awardGiving = new List<int>();

    /// <summary>
    /// 前几名颁奖信息
    /// </summary>
    public int peopleWinNum;

    /// <summary>
    /// 比赛描述
    /// </summary>
    public string MatchDesc;

    /// <summary>
    /// 第一名头像
    /// </summary>
    public string FirstNick;
    /// <summary>
    /// 比赛总人数
    /// </summary>
    public int MatchAllNum;
    /// <summary>
    /// 玩家比赛排名
    /// </summary>
    public int myRanking;

    /// <summary>
    /// 玩家比赛积分
    /// </summary>
    public int myJiFen;
    /// <summary>
    /// 玩家附加积分
    /// </summary>
    public int myJiFenJiaChen;

    /// <summary>
    /// 比赛名次信息
    /// </summary>
    public List<MatchRanking> matchRanking = new List<MatchRanking>();
    /// <summary>
    /// 当前玩家已领取活力券的列表
    /// </summary>
    public int MyBskCount;
    /// <summary>
    /// 比赛图标
    /// </summary>
    public string spriteICO;

    /// <summary>
    /// Raised by OnUpdateChange with this match as the argument.
    /// </summary>
    public event Event_MatchInfo event_matchInfo;
    /// <summary>
    /// 检测能否参加比赛，是否满足条件
    /// </summary>
    public static int CheckApplyMatch(GameMatchInfo matchinfo, Player p)
    {
        if (matchinfo.match_type == 2)
        {
            RoomType r1 = Room.GetRoomTypeByRoomIndex(matchinfo.roomIndex);
            if (r1 != null && !Room.checkCanEnterRoom(p, r1))
            {
                return 1;    //等级不够，无法参加比赛
            }
        }
        for (int i = 0; i < matchinfo.applyMoney.Count; i++)
            {
                // Costs are checked in list order and the first one the player cannot pay returns
                // 2.
                if (matchinfo.applyMoney[i].coinNum > p.GetCoin(matchinfo.applyMoney[i].coinType))
                {
                    return 2;          //报名条件不足,无法参加比赛	 
                }
            }
        return 0;
    }
    /// <summary>
    /// Returns a CheckApplyMatch code, 10 when already in the match's room with PlayerState not 0,
    /// 11 when moving rooms is blocked, else 0. Types other than 2, 3 and 4 send nothing and return
    /// 0.
    /// </summary>
    public static int ApplyMatch(GameMatchInfo matchinfo, Player p)
    {
        int ret = CheckApplyMatch(matchinfo, p);
        if (ret != 0)
        {
            return ret;
        }
        if (matchinfo.match_type == 2)
        {
            if (Room.currRoomInfo.roomIndex > -1)//已经进房间，退出当前房间，进入比赛房间
            {
                if (matchinfo.roomIndex == Room.currRoomInfo.roomIndex)//如果报名比赛的房间和当前操作房间一致也要发2.23
                {
                    // In the match's own room a sign-up message (2_23) is sent instead of an
                    // enter, and only while PlayerState is 0.
                    if (matchinfo.PlayerState == 0)
                    {
                        MessageLogic.SendMsg_2_23(1, matchinfo.match_type, matchinfo.bsIndex, matchinfo.matchId);
                    }
                    else
                    {
                        return 10;
                    }
                }
                else
                    if ((!Desk.IsInDesk() && !MessageLogic.IsInSuanFen))//在牌局中不能置换房间   后，要退回房间列表，重新进入
                    {
                        // The leave for the current room is sent before the enter for the match
                        // room, in that order.
                        MessageLogic.SendMsg_2_11((byte)2, Room.currRoomInfo.roomIndex, 0, 0, 0, 0);//退出
                        MessageLogic.SendMsg_2_11((byte)1, matchinfo.roomIndex, 0, 1, matchinfo.match_type, matchinfo.bsIndex);//进入
                    }
                    else
                        return 11;
            }
            else
            {
                MessageLogic.SendMsg_2_11((byte)1, matchinfo.roomIndex, 0, 1, matchinfo.match_type, matchinfo.bsIndex);//进入
            }
        }
        else if (matchinfo.match_type == 3)
        {
            // Type 3 signs up with the match's own bsIndex.
            MessageLogic.SendMsg_2_23(1, matchinfo.match_type, matchinfo.bsIndex, matchinfo.matchId);
        }
        else if (matchinfo.match_type == 4)
        {
            // Type 4 sends a fixed index value in place of bsIndex.
            MessageLogic.SendMsg_2_23(1, matchinfo.match_type, 200000000, matchinfo.matchId);
        }
        return 0;
    }
    /// <summary>
    /// Same as ApplyMatch except that a player in a different room gets no leave or enter messages;
    /// that case returns 0 with nothing sent.
    /// </summary>
    public static int ApplyMatchNoEnterRoom(GameMatchInfo matchinfo, Player p)
    {
        int ret = CheckApplyMatch(matchinfo, p);
        if (ret != 0)
        {
            return ret;
        }
        if (matchinfo.match_type == 2)
        {
            if (Room.currRoomInfo.roomIndex > -1)//已经进房间
            {
                if (matchinfo.roomIndex == Room.currRoomInfo.roomIndex)//如果报名比赛的房间和当前操作房间一致也要发2.23
                {
                    if (matchinfo.PlayerState == 0)
                    {
                        MessageLogic.SendMsg_2_23(1, matchinfo.match_type, matchinfo.bsIndex, matchinfo.matchId);
                    }
                    else
                    {
                        return 10;
                    }
                }
            }
            else
            {
                MessageLogic.SendMsg_2_11((byte)1, matchinfo.roomIndex, 0, 1, matchinfo.match_type, matchinfo.bsIndex);//进入
            }
        }
        else if (matchinfo.match_type == 3)
        {
            MessageLogic.SendMsg_2_23(1, matchinfo.match_type, matchinfo.bsIndex, matchinfo.matchId);
        }
        else if (matchinfo.match_type == 4)
        {
            MessageLogic.SendMsg_2_23(1, matchinfo.match_type, 200000000, matchinfo.matchId);
        }
        return 0;
    }

  
    /// <summary>
    /// 报名所要消费的钱
    /// </summary>
    /// <returns></returns>
    public string GetApplyMoneyDesc()
    {
        string desc = string.Empty;
        for (int i = 0; i < applyMoney.Count; i++)
        {
            if (applyMoney[i].coinNum > 0)
            {
                // Each nonzero cost is a number and coin name on its own line, so the string ends
                // with a newline when any cost is shown.
                desc += applyMoney[i].coinNum.ToString() + ConstString.CoinName[applyMoney[i].coinType] + '\n';
            }
        }

        return desc;
    }

    /// <summary>
    /// 获取指定类型的冠军额外奖励
    /// </summary>
    public long GetExtraFirstAward(byte coinType)
    {
        // Returns the first entry of the coin type, or 0 when there is none.
        for (int i = 0; i < extraFirstAward.Count; i++)
        {
            if (extraFirstAward[i].coinType == coinType)
            {
                return extraFirstAward[i].coinNum;
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取按照名次Index（0，1，2，3-4，4-5）排名的奖励
    /// </summary>
    public string GetMatchPrizeByIndex(int idx)
    {
        // Returns the prize text for one rank slot; slots 3 and above share the fourth awardGiving
        // value split across ranks 4 to peopleWinNum.
        string MatchPrizeDesc = string.Empty;
        float per = 0.0f;
        long prize;

        // Above peopleWinNum there is no prize and the string stays empty.
        if (idx > peopleWinNum) return MatchPrizeDesc;

        // Every index from 3 up uses the shared fourth slot.
        if (idx > 3)
            idx = 3;

        // A share is coinNum * per / 10; for example awardGiving 5 and an Award of 1000 coins
        // gives 500.
        if (awardGiving[idx] > 0)
        {
            per = awardGiving[idx];
            if (idx >= 3)
            {
                // The shared slot is split evenly: with awardGiving[3] = 6 and peopleWinNum 6, per
                // is 6 / 3 = 2, so 1000 coins gives 200 per rank.
                per /= (peopleWinNum - 3);
            }

            if (per > 0)
            {
                for (int j = 0; j < Award.Count; j++)
                {
                    if (Award[j].coinNum > 0)
                    {
                        if (idx == 0) //冠军贿赂
                        {
                            // Only the first slot adds the extra champion prize of the same coin
                            // type on top of its share.
                            prize = (long)((Award[j].coinNum * per) / 10f) + GetExtraFirstAward(Award[j].coinType);
                        }
                        else
                        {
                            prize = (long)((Award[j].coinNum * per) / 10f);
                        }

                        // Prizes that round down to 0 are left out, and the remaining parts are
                        // joined with " + ".
                        if (prize > 0)
                        {
                            if (MatchPrizeDesc != string.Empty)
                            {                    
                                MatchPrizeDesc += " + ";
                            }
                            MatchPrizeDesc += prize.ToString() + ConstString.CoinName[Award[j].coinType];
                        }
                    }
                }
            }
        }

        return MatchPrizeDesc;
    }

    /// <summary>
    /// Shows only the largest unit and drops the remainder; 123456789 gives "1"+coinScale[8], 15500
    /// gives "1"+coinScale[4]. Zero and negatives give an empty string.
    /// </summary>
    public static string GetCoinNumStr(long num)
    {
        string str = string.Empty;
        long n = num;
        long n1;

        if (n >= 100000000)
        {
            n1 = n / 100000000;
            str += n1 + ConstString.coinScale[8];
            return str;
        }

        if (n >= 10000)
        {
            n1 = n / 10000;
            str += n1 + ConstString.coinScale[4];
            return str;
        }

        if (n >= 1000)
        {
            n1 = n / 1000;
            str += n1 + ConstString.coinScale[3];
            return str;
        }

        if (n > 0)
        {
            str += n.ToString();
            return str;
        }

        return str;
    }

    /// <summary>
    /// Lists each nonzero Award entry as an abbreviated amount and coin name, joined by "+".
    /// </summary>
    public string GetAllPrizeDesc()
    {
        string MatchPrizeDesc = string.Empty;
        int Nindex = 0;
        for (int j = 0; j < Award.Count; j++)
        {
            if (Award[j].coinNum > 0)
            {
                if (Nindex > 0)
                {
                    MatchPrizeDesc += "+" + GetCoinNumStr((long)(Award[j].coinNum)) + ConstString.CoinName[Award[j].coinType];
                }
                else
                {
                    MatchPrizeDesc += GetCoinNumStr((long)(Award[j].coinNum)) + ConstString.CoinName[Award[j].coinType];
                }
                Nindex++;
            }
        }

        return MatchPrizeDesc;
    }
    /// <summary>
    /// 获取比赛奖励描述
    /// </summary>
    public string GetMatchPrizeDesc()
    {
        // Builds up to four lines, one per awardGiving slot from index 0 to 3, each labelled and
        // listing that slot's prizes joined by "+".
        string MatchPrizeDesc = string.Empty;
        int Nindex = 0;
        string[] strMaoHao = new string[2] { string.Empty, "+" };
        string[] str = new string[4];
        long prize;

        str[0] = ConstString.Constring.strGuanJun + ":";
        str[1] = ConstString.Constring.strYaJun + ":";
        str[2] = ConstString.Constring.strJiJun + ":";
        // The fourth label covers ranks 4 to peopleWinNum.
        str[3] = "4-" + peopleWinNum + ConstString.Constring.strMing + ":";

        for (int i = 0; i < awardGiving.Count; i++)
        {
            if (i >= 4)
                break;

            if (awardGiving[i] > 0)
            {
                Nindex = 0;
                float per = 0.0f;
                per = awardGiving[i];

                if (i < 3)
                {
                    per = awardGiving[i];
                }
                else
                {
                    // Same even split of the shared slot as in GetMatchPrizeByIndex.
                    per /= (peopleWinNum - 3);
                }

                if (per > 0)
                {
                    string mstr = str[i];
                    for (int j = 0; j < Award.Count; j++)
                    {
                        if (Award[j].coinNum > 0)
                        {
                            if (i == 0)         //冠军贿赂
                            {
                                prize = (long)((Award[j].coinNum * per) / 10f) + GetExtraFirstAward(Award[j].coinType);
                            }
                            else
                            {
                                prize = (long)((Award[j].coinNum * per) / 10f);
                            }

                            if (prize > 0)
                            {
                                if (Nindex == 0)
                                {
                                    // The label is written only when the slot has at least one
                                    // nonzero prize, so empty slots leave no line.
                                    MatchPrizeDesc += mstr;
                                }

                                if (Nindex > 0)
                                {
                                    MatchPrizeDesc += strMaoHao[1];
                                }

                                MatchPrizeDesc += prize + ConstString.CoinName[Award[j].coinType];
                                Nindex++;
                            }
                        }
                    }

                    if (Nindex > 0)
                    {
                        // A line ends only after at least one prize has been written for it.
                        MatchPrizeDesc += "\n";
                    }
                }
            }
        }

        return MatchPrizeDesc;
    }

    /// <summary>
    /// 获取比赛规则描述
    /// </summary>
    public string GetMatchRuleDesc()
    {
        string str = MatchDesc;
         
        return str;
    }

    /// <summary>
    /// Visible during sign-up (applyTime up to but not including btime), or up to and including
    /// etime when PlayerState is 1, and in both cases only while matchState is not 5; 5 can only
    /// come from the setter.
    /// </summary>
    public bool IsShowMatch(int nowTime)
    {
        if ((nowTime >= applyTime && nowTime < btime || (PlayerState == 1 && nowTime <= etime)) && matchState != 5)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Calls every handler attached to event_matchInfo, if any.
    /// </summary>
    public void OnUpdateChange()
    {
        if (event_matchInfo != null)
        {
            event_matchInfo(this);
        }
    }

} 
/// <summary>
/// One coin amount; the type is used as an index into ConstString.CoinName.
/// </summary>
public class MatchCoin
{
    /// <summary>
    /// 奖励类型0：金币  1：银币
    /// </summary>
    public byte coinType;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int coinNum;
}
   
public class MatchRanking      //比赛名次
{
    /// <summary>
    /// /昵称
    /// </summary>
    public string Nick;
    /// <summary>
    /// /名次
    /// </summary>
    public int index;
    /// <summary>
    /// /玩家id
    /// </summary>
    public int uid;
    /// <summary>
    /// /积分
    /// </summary>
    public int JiFen;
    /// <summary>
    /// 玩家比赛活力值
    /// </summary>
    public int BskValue;
}


#region 任务相关
/// <summary>
/// One task definition from the task config.
/// </summary>
public class Task
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int TaskID;
    /// <summary>
    /// 任务名称
    /// </summary>
    public string TaskName;
    /// <summary>
    /// 任务描述
    /// </summary>
    public string TaskDesc;
    /// <summary>
    /// 任务奖励类型
    /// </summary>
    public int CoinType;
    /// <summary>
    /// 任务奖励数量
    /// </summary>
    public int CoinVal;
    /// <summary>
    /// 任务状态：0、完成未领取。1、未完成。2、已领取。3，玩家任务需要，没有该状态
    /// </summary>
    public int TaskState;
}

/// <summary>
/// The player's state for one task, keyed by TaskID.
/// </summary>
public class PTask
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int TaskID;
    /// <summary>
    /// 任务状态：0、完成未领取。1、未完成。2、已领取。
    /// </summary>
    public int TaskState;
}

/// <summary>
/// 玩家任务状态信息
/// </summary>
public class PlayerTask
{
    /// <summary>
    /// 玩家任务状态列表
    /// </summary>
    public List<PTask> TaskList = new List<PTask>();

    public PlayerTask()
    {

    }
    /// <summary>
    /// 设置玩家某任务状态
    /// </summary>
    /// <param name="taskid">任务id</param>
    /// <param name="taskstate">任务状态</param>
    public void SetTaskState(int taskid, int taskstate)
    {
        // Updates every entry with this id; an unknown id changes nothing and adds no entry.
        for (int i = 0; i < TaskList.Count; i++)
        {
            if (TaskList[i].TaskID == taskid)
            {
                TaskList[i].TaskState = taskstate;
            }
        }
    }
    /// <summary>
    /// /得到玩家某个任务的状态
    /// </summary>
    public int GetTaskState(int taskid)
    {
        // Returns 0 for an unknown id, the same value as a listed task in state 0.
        for (int i = 0; i < TaskList.Count; i++)
        {
            if (TaskList[i].TaskID == taskid)
            {
                return TaskList[i].TaskState;
            }
        }
        return 0;
    }
    /// <summary>
    /// 完成玩家某个任务，给予奖励
    /// </summary>
    /// <param name="taskid">任务id</param>
    public void GiveTaskPrize(Player p, int taskid)
    {

    }
}

/// <summary>
/// 任务配置
/// </summary>
public class TaskConfig
{
    public List<Task> TaskList1 = new List<Task>();
    public List<Task> TaskList2 = new List<Task>();
    public TaskConfig()
    {

    }

    /// <summary>
    /// 根据ID获得任务
    /// </summary>
    public Task GetTaskByID(int taskid)
    {
        // TaskList1 is searched before TaskList2, so an id in both returns the TaskList1 entry.
        for (int j = 0; j < TaskList1.Count; j++)
        {
            if (TaskList1[j].TaskID == taskid)
            {
                return TaskList1[j];
            }
        }
        for (int j = 0; j < TaskList2.Count; j++)
        {
            if (TaskList2[j].TaskID == taskid)
            {
                return TaskList2[j];
            }
        }
        return null;
    }
}
#endregion 

public class UploadPic
{
    public string deviceName;
    private WebCamTexture tex;
}

/// <summary>
/// Unity component with an immediate-mode GUI that reads the device location, downloads a static
/// map image for the coordinates typed in, and requests nearby results from the map service.
/// </summary>
public class ViewBaiduMap : MonoBehaviour
{
    /// <summary>
    /// query为查询字符串，例如”银行”。location为检索中心点。
    /// radius为检索半径（单位：米，1s = 0.0002778度）。
    /// tags为标签，注意，query和tags至少要有一个，且不能同时为空。
    /// sortby为排序规则，格式为：field:order，其中field为需要排序的字段，目前支持distance，weight，
    /// modified_time，order为取值范围为：asc（升序）和desc（降序），如果所填参数不符合格式，引擎将忽略排序规则，但可能会影响检索结果（不会删除重复数据）。
    /// </summary>
    private const string NearPos = "http://api.map.baidu.com/geosearch/v2/nearby?geotable_id=YOUR_GEOTABLE_ID&ak=YOUR_BAIDU_MAP_AK";
    /// <summary>
    /// 得到IP坐标
    /// </summary>
    private const string IPPos_URL = "http://api.map.baidu.com/location/ip?ak=YOUR_BAIDU_IP_AK&ip=203.0.113.3&coor=bd09ll";

    /// <summary>
    /// 地图大小
    /// </summary>
    static int MapWidth = 800;
    /// <summary>
    /// Static, so a new size set by the ShowMap button applies to every instance.
    /// </summary>
    static int MapHeight = 480;
    /// <summary>
    /// 地图级数，在3-18
    /// </summary>
    static int MapZoom = 13;
    /// <summary>
    /// 地图URL
    /// </summary>
    private string URL = "http://api.map.baidu.com/staticimage?width=" + MapWidth + "&height=" + MapHeight + "&zoom=" + MapZoom;

    private Texture2D TextureMap;
    /// <summary>
    /// 地图是否正在下载
    /// </summary>
    private bool IsDownLoading;

    private bool isMyLocation;
    /// <summary>
    /// Default coordinates shown in the text fields and used as the map center.
    /// </summary>
    private string MyPosx = "114.31749";
    private string MyPosy = "30.571145";

    /// <summary>
    /// Starts the location service and polls once a second, up to 20 times, while it is still
    /// initializing.
    /// </summary>
    IEnumerator Test()
    {

        // 开始定位服务，判断是否可用
        Input.location.Start();
        // 等待初始化
        int maxWait = 20;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        // 请求20s定位服务，如未能初始化，则返回
        if (maxWait < 1)
        {
            print("Timed out");
            yield break;
        }

        // 如果初始化失败，则返回
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            print("User denied access to device location");
            yield break;
        }
        // 定位   
        print("Location: " + Input.location.lastData.latitude + " " + Input.location.lastData.longitude + " " + Input.location.lastData.altitude + " " + Input.location.lastData.horizontalAccuracy + " " + Input.location.lastData.timestamp);
        // Lets OnGUI print the latest location on each frame from now on.
        isMyLocation = true;

    }

    void OnGUI()
    {
        if (TextureMap != null)
        {
            // The map is stretched over the whole screen, so its aspect ratio follows the screen,
            // not the image.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), TextureMap, ScaleMode.StretchToFill);
        }

        if (GUI.Button(new Rect(0, 0, 100, 50), "getpos"))
        {
            // Each button clears the shown map before starting its new request.
            TextureMap = null;
            StartCoroutine(Test());
        }

        if (GUI.Button(new Rect(0, 110, 100, 50), "ShowMap"))
        {
            TextureMap = null;
            MapWidth = Screen.width;
            // Width is capped at 1024; height is taken from the screen with no cap.
            if (MapWidth > 1024) MapWidth = 1024;

            MapHeight = Screen.height ;

            GetBaiduMap();
        }

        if (isMyLocation)
        {
            GUI.Label(new Rect(200, 200, 200, 200), "pos=Location: " + Input.location.lastData.latitude + " " + Input.location.lastData.longitude + " " + Input.location.lastData.altitude + " " + Input.location.lastData.horizontalAccuracy + " " + Input.location.lastData.timestamp);
        }

        GUI.Label(new Rect(0, 50, 60, 50), "mypos");
        // The text fields write back into MyPosx and MyPosy on each GUI pass, so GetBaiduMap uses
        // whatever the user last typed.
        MyPosx = GUI.TextField(new Rect(60, 50, 100, 50), MyPosx);
        MyPosy = GUI.TextField(new Rect(170, 50, 100, 50), MyPosy);

        if (IsDownLoading)
        {
            GUI.Label(new Rect(100, 100, 200, 50), "map downloading...");
        }
    }
    private void GetBaiduMap()
    {
        URL = "http://api.map.baidu.com/staticimage?width=" + MapWidth + "&height=" + MapHeight + "&zoom=" + MapZoom;
        // The center is appended as "x,y" from the two text fields.
        string url = URL + "&center=" + MyPosx + "," + MyPosy;
        Debug.Log(url);
        StartCoroutine(DowmLoadMap(url));
    }
    /// <summary>
    /// 下载当前地图
    /// </summary>
    private IEnumerator DowmLoadMap(string url)
    {

        // The flag shows the downloading label in OnGUI until the request ends.
        IsDownLoading = true;
        WWW www = new WWW(url);
        yield return www;

        // On error the texture is left null, so nothing is drawn.
        if (www.error == null)
        {
            TextureMap = www.texture;
        }

        www.Dispose();
        IsDownLoading = false;


    }


    /// <summary>
    /// Searches around the typed coordinates with radius "100000" and no query, tags or sort order.
    /// </summary>
    public void GetNearPos()
    {
        string url = setNearbyURL(string.Empty, MyPosx + "," + MyPosy, "100000", string.Empty, string.Empty);
        StartCoroutine(IE_GetNearPos(url));
    }

    /// <summary>
    /// 下载当前附近坐标
    /// </summary>
    private IEnumerator IE_GetNearPos(string url)
    {
        WWW www = new WWW(url);
        Debug.Log(url);
        string result = string.Empty;
        yield return www;

        // The response text is only logged; nothing else reads it.
        if (www.error == null)
        {
            result = www.text;
            Debug.Log(result);
        }
    }

    /// <summary>
    /// 返回用于请求的URL
    /// </summary>
    public static string setNearbyURL(string q, string location, string radius, string tags, string sortby)
    {
        // Appends each argument after its parameter name as given, so empty arguments give empty
        // parameters.
        return NearPos + "&q=" + q + "&location=" + location + "&radius=" + radius + "&tags=" + tags + "&sortby=" + sortby;
    }
}

#region Vip会员
/// <summary>
/// 存储VIP会员等级配置信息
/// </summary>
public class VipConfig
{
    /// <summary>
    /// 保存会员配置信息
    /// </summary>
    public Vip[] VipInfo;

    /// <summary>
    /// 皇冠描述
    /// </summary>
    public string KingHuDesc;
    /// <summary>
    /// 皇冠完整描述
    /// </summary>
    public string KingHuFullDesc;
    /// <summary>
    /// 初始需要的皇冠
    /// </summary>
    public long KingHuBeginCoin = 20000;
    /// <summary>
    /// mediaPower每多1杠需要的皇冠
    /// </summary>
    public long KingHuKg = 1000;
    /// <summary>
    /// 大于此杠数才允许投皇冠
    /// </summary>
    public long KingHuBeginKg = 20;

    /// <summary>
    /// Returns 0 below KingHuBeginKg; from there the base plus KingHuKg per extra unit. With the
    /// default values, kg 25 gives 20000 + 5 * 1000 = 25000.
    /// </summary>
    public long GetHingHuCoin(int kg)
    {
        if (kg >= KingHuBeginKg)
        {
            return KingHuBeginCoin + (kg - KingHuBeginKg) * KingHuKg;
        }
        return 0;
    }
    /// <summary>
    /// 根据VIP值获取VIP等级信息
    /// </summary>
    public Vip GetVip(long val)
    {
        // Returns null when no VIP table is loaded.
        if (this.VipInfo != null && VipInfo.Length > 0)
        {
            for (int i = 0; i < VipInfo.Length; i++)
            {
                // Ranges are MinVal inclusive, MaxVal exclusive, checked in array order, so the
                // first matching range wins.
                if (val >= VipInfo[i].MinVal && val < VipInfo[i].MaxVal)
                {
                    return VipInfo[i];
                }
            }
            int lastIndex = VipInfo.Length - 1;
            // A value at or above the last entry's MaxVal still maps to the last entry; a value
            // below every range returns null.
            if (val >= VipInfo[lastIndex].MaxVal)//最大vip且  val>=MaxVal
            {
                return VipInfo[lastIndex];
            }
            return null;
        }
        return null;
    }
    /// <summary>
    /// 获取当前vip等级下头像框等级
    /// </summary>
    public int GetVipIndex(Vip vip)
    {
        if (this.VipInfo != null && VipInfo.Length > 0)
        {
            for (int i = 0; i < VipInfo.Length; i++)
            {
                if (vip.VipLevel == VipInfo[i].VipLevel)
                {
                    return i;
                }
            }
        }
        // 0 is returned both for the first entry and when no level matches or no table is loaded.
        return 0;
    }

    /// <summary>
    /// 获取VIP下一等级配置信息
    /// </summary>
    public Vip VipGetNextVip(Vip vip)
    {
        if (this.VipInfo != null && VipInfo.Length > 0)
        {
            if (vip == null)
            {
                // With no current VIP the first entry counts as the next level.
                return VipInfo[0];
            }
            for (int i = 0; i < VipInfo.Length; i++)
            {
                // Looks for the entry whose level is exactly one higher; the top level, or a gap
                // in levels, returns null.
                if (vip.VipLevel == VipInfo[i].VipLevel - 1)
                {
                    return VipInfo[i];
                }
            }
        }
        return null;
    }
}
public class Vip
{
    public string VipName = string.Empty;
    public string Desc = string.Empty;
    public long MinVal;
    public long MaxVal;
    public int VipLevel;

    public List<PrizeItem> Prize = new List<PrizeItem>();
}
#endregion



/// <summary>
/// Fields read from a JSON response as strings; the int properties parse them on each access.
/// </summary>
public class Json_AutoRet_Type
{
    public string uid;
    public string nick;
    public string sex;
    public string head;
    public string pwd;
    public string sp;

    public int Sexint
    {
        get
        {
            // int.Parse throws on null or non-numeric text, so the property fails when the field
            // is missing or not a number.
            return int.Parse(sex);
        }
    }

    public int Headint
    {
        get
        {
            return int.Parse(head);
        }
    }

    public int Spint
    {
        get
        {
            return int.Parse(sp);
        }
    }
}
