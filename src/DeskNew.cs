/// <summary>
/// Keeps the static state of one three-seat table: desk settings and a Players array in which slot
/// 0 is the local player. InitDeskPlayer must run first, because it fills Players and wires
/// Player.event_PlayerChange into event_DeskPlayerChangeInfo. Update_deskPlayer compares a
/// seat-occupancy array with each player's Enable flag. It raises a join or leave event for each
/// player, then raises event_Desk when the table becomes full or someone leaves. The lookup helpers
/// convert between seat ids and array indices, and return byte.MaxValue when nothing matches.
/// </summary>
public delegate void Event_Player_Change(Player p, int type);
public delegate void Event_Desk(int type, string param);

public static class Desk
{
    /// <summary>
    /// Sets the size of Players and is the modulus in NextSite, so seat ids run 0 to 2.
    /// </summary>
    public const int DeskPlayerNum = 3;
    public const int DeskMinPlayerNum = 3;
    public const bool IsAutoReady = true;
    public static int Deskid;
    public static int DeskType = 0;
    public static int DeskPwd = 0;
    public static int BaseRate;
    public static int CoinRate;
    public static int Owner;
    public static UserDefDesk UserDesk = new UserDefDesk();
    /// <summary>
    /// Slots stay null until InitDeskPlayer runs. Slot 0 is read as the local player by
    /// GetMySiteID, IsInDesk and EditUinfo.
    /// </summary>
    public static Player[] Players = new Player[DeskPlayerNum];


    public static event Event_Player_Change event_DeskPlayerChangeInfo;
    public static event Event_Desk event_Desk;


    public static byte DiZhuSiteID = 0;

    public static Player GetPlayerByID(int uid)
    {
        // Reads every slot without a null check, so InitDeskPlayer must have run. Disabled seats
        // can also match, and the first match wins.
        foreach (Player p in Players)
        {
            if (p.m_Uid == uid)
            {
                return p;
            }
        }
        return null;
    }

    public static void InitDeskPlayer()
    {
        // Replaces any existing Player objects. Calling this twice adds a second subscription, so
        // each change would then be forwarded twice.
        for (int i = 0; i < Players.Length; i++)
        {
            Players[i] = new Player();
            Players[i].PlayerIndex = (byte)i;
        }
        Player.event_PlayerChange += new Event_PlayerChange(Player_event_PlayerChange);
    }

    static void Player_event_PlayerChange(Player p, int type, long ovalue, long nvalue, string nick)
    {
        // Forwards only the player and change type; ovalue, nvalue and nick are dropped.
        if (event_DeskPlayerChangeInfo != null)
        {
            event_DeskPlayerChangeInfo(p, type);
        }
    }
    //siteEnable 是从0号位开始的数组，最后更新到本地
    public static void Update_deskPlayer(bool[] siteEnable)
    {
        // siteEnable is indexed like Players and must not be longer than it. The count taken
        // before the loop is what detects the table becoming full.
        int nCurrNum = currDeskPlayerNum;

        bool bLeave = false;
        for (int i = 0; i < siteEnable.Length; i++)
        {

            if (siteEnable[i] && !Players[i].Enable)
            {
                // Enable is set before the join event fires, and on leave it is cleared only after
                // the event fires, so handlers see the player enabled in both cases.
                Players[i].Enable = true;
                if (event_DeskPlayerChangeInfo != null)
                {
                    event_DeskPlayerChangeInfo(Players[i], (int)Player.Change_Type.DeskPlayerEmpty2Has);
                }

            }

            if (!siteEnable[i] && Players[i].Enable)
            {
                bLeave = true;
                if (event_DeskPlayerChangeInfo != null)
                {
                    event_DeskPlayerChangeInfo(Players[i], (int)Player.Change_Type.DeskPlayerHas2Empty);
                }
                Players[i].Enable = false;
            }

        }



        int curPlayerCount = currDeskPlayerNum;
        {
            // CanPlay fires only on the change from fewer than three to three, for example [T,T,F]
            // to [T,T,T]. A full table means no seat left, so CanPlay and CanNotPlay never fire in
            // the same call.
            if (curPlayerCount == 3 && nCurrNum < 3)
            {
                //支持3个人玩	
                if (event_Desk != null)
                {
                    event_Desk((int)DeskMsg.DeskMsg_CanPlay, string.Empty);
                }

            }

        }

        // Any single leave raises CanNotPlay. For example [T,T,F] to [T,F,T] keeps two players,
        // raises no CanPlay, and raises only CanNotPlay.
        if (bLeave)
        {
            if (event_Desk != null)
            {
                event_Desk((int)DeskMsg.DeskMsg_CanNotPlay, string.Empty);

            }
        }
    }

    public static Player GetPlayerBySiteId(byte siteid)
    {

        // Slot 0 is matched even when not enabled; the other slots must be enabled.
        for (int i = 0; i < DeskPlayerNum; i++)
        {
            if (Players[i] != null)
            {
                if (Players[i].Enable || (i == 0))
                {
                    if (Players[i].Siteid == siteid)
                    {
                        return Players[i];
                    }
                }
            }
        }
        return null;
    }


    public static byte GetPlayerIndexBySiteId(byte siteid)
    {
        // Unlike GetPlayerBySiteId, this one also requires slot 0 to be enabled. It returns 255
        // when no enabled slot has the seat.
        if (Players != null)
        {
            for (int i = 0; i < Players.Length; i++)
            {
                if (Players[i] != null && Players[i].Enable)
                {
                    if (Players[i].Siteid == siteid)
                    {
                        return (byte)i;
                    }
                }
            }
        }
        return byte.MaxValue;
    }

    //获取站坐子在逻辑对象里面的序号 0号位一直是我
    public static byte GetSiteIndexBySiteId(byte siteid)
    {
        // Walks seats forward from the local seat using NextSite. If the local seat is 2, seat 2
        // maps to 0, seat 0 to 1 and seat 1 to 2. Any seat id of 3 or above returns 255.
        if (Players != null)
        {
            byte currsite = Players[0].Siteid;
            for (byte i = 0; i < Players.Length; i++)
            {
                if (siteid == currsite)
                {
                    return i;
                }
                currsite = NextSite(currsite);
            }
        }
        return byte.MaxValue;
    }

    public static byte GetMySiteID()
    {
        return Players[0].Siteid;
    }

    public static byte GetPukeHelperIndexBySite(byte siteid)
    {
        // An index of 255 passes through unchanged.
        byte index = GetPlayerIndexBySiteId(siteid);
        return DeskIndex2PukeHelperIndex(index);
    }
    public static bool IsInDesk()
    {
        // Only the pair desk 0 and seat 0 counts as outside a desk; seat 0 at a nonzero desk
        // counts as inside.
        if (Players[0].Deskid == 0 && Players[0].Siteid == 0)
        {
            return false;
        }
        return true;
    }

    public static byte NextSite(byte site)
    {
        // Wraps around, so seat 2 is followed by seat 0.
        return (byte)((site + 1) % DeskPlayerNum);
    }

    public static byte currDeskPlayerNum
    {
        get
        {
            byte nTotal = 0;
            if (Players != null)
            {
                // Counts enabled players among the first DeskPlayerNum slots; null slots are
                // skipped.
                for (int i = 0; i < DeskPlayerNum; i++)
                {
                    if (Players[i] != null && Players[i].Enable)
                    {
                        nTotal++;
                    }
                }
            }
            return nTotal;
        }
    }
    /// <summary>
    /// Desk.PlayerIndex[] 和Puke的游戏逻辑UserIndex相同啊
    /// </summary>
    public static byte DeskIndex2PukeHelperIndex(byte index)
    {
        return index;
    }
    public static void Clear()
    {
        // DeskType and DeskPwd are left as they are.
        Deskid = 0;
        BaseRate = 0;
        CoinRate = 0;
        Owner = 0;
        DiZhuSiteID = 0;
        UserDesk.Clear();
        for (int i = 0; i < Players.Length; i++)
            Players[i].Clear();
    }
}

/// <summary>
/// Sent to event_Desk as the integer type argument.
/// </summary>
public enum DeskMsg
{
    DeskMsg_CanPlay = 2,
    DeskMsg_CanNotPlay = 3,
    DeskMsg_BecomeOwer = 4,
}

public class PrizeItem
{
    public int PrizeType;
    public long PrizeVal;
}
public class achieve
{
    /// <summary>
    /// 成就id
    /// </summary>
    public int id;
    /// <summary>
    /// 当前值
    /// </summary>
    public long val;
}
public class UserDefPlayer
{
    public UserDefPlayer()
    {
    }
    public void Clear()
    {
    }

}
public class UserDefDesk
{
    public UserDefDesk()
    {
    }
    public void Clear()
    {
    }
}
