/*
 * Client-side model of one player: identity, seat, state, win and loss counts, and eight currency
 * balances held in m_Coin and exposed as m_Coin0 to m_Coin7. Each property setter writes its
 * backing value and raises the static event_PlayerChange with an EPLAYERATTRIB code, usually only
 * when the value changes, so one handler gets updates for every Player instance and tells them
 * apart by the player argument. UpdatePlayerCoin and GivePrize both change balances through these
 * setters, so server updates and prizes reach listeners the same way. MyInifo is a plain holder
 * for login-time data with its own Clear.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void Event_PlayerChange(Player player, int pvt, long oldv, long newv, string nk);

// 玩家对象类
public class Player
{
    public enum Change_Type { DeskPlayerEmpty2Has = 20, DeskPlayerHas2Empty = 21 }
    /// <summary>
    /// Sizes m_Coin and sets the upper bound GetCoin checks; it matches the eight m_CoinN
    /// properties and the eight cases of UpdatePlayerCoin.
    /// </summary>
    private const int CoinTypeNum = 8;

    // 账号
    public string Userid = string.Empty;

    public int Gameid = 0;
    public int Deskid = 0;
    public int Token = 0;
    public int sp = 0;
    public int LoginState = 0;                      // 登录状态
    public int m_State = 0;                             // 状态
    public int Ip = 0;
    public int GameIP = 0;
    public int GamePort = 0;

    public int m_Uid = 0;
    public int chatLevel = 0;
    public int playerType = 0;

    public long WinNun = 0;
    public long LoseNum = 0;
    public long DiBao = 0;

    public int LastLoginIP = 0;
    public int LastLoginTime = 0;
    public int PlatformType = 0;

    public bool Enable = false;
    public bool IsReConnect = false;
    public bool IsFull = false;                     // 代表是否是满桌的状态

    public int RoomIndex = -1;

   
    private long VipValue = 0;                      //vip点

    public bool IsBankPwd = false;                  // 是否设置过银行密码

    public Vip VipInfo;

    public int VipPrizeCount;
    public int Dialcount = 0;
    public int Radarcount = 0;
    public int Kinghucount = 0;
    public int KingHuKG = 0;

    public string pwdMd5;
    public int LoginDay;
    public int MotoringID = 0;                      //游戏中的玩家摄像头状态
    //斗牛
    public byte JinYan = 0x00;                      //0 代表可以说话  1代表禁言
    public byte PlayerIndex = 255;                  //椅子号 
    public byte JiabeiNum = 1;                      //玩家加倍数
    public int MotoringTime = 0;                    //抖动的时长
    public string shortNick;                        // 短昵称
    public string Newhead = string.Empty;           // 自定义头像
    public string Autograph = string.Empty;         // 签名

    public List<achieve> achieve = new List<achieve>();
    /// <summary>
    /// Static, so it is shared by all players; handlers get the changed player, the attribute code,
    /// old and new numbers, and a string used only for nick changes.
    /// </summary>
    public static event Event_PlayerChange event_PlayerChange = null;

    public PlayerBag Bag = new PlayerBag();
    public PlayerTask Task = new PlayerTask();
    public UserDefPlayer UserPlayer = new UserDefPlayer();

    // 财富值
    public long VipLevel
    {
        get { return VipValue; }
        set 
        { 
            // The stored value is VIP points; VipInfo is recomputed only here, and this setter is
            // the one place where the event's old and new numbers differ.
            if (VipValue != value)
            {
                long oldVip = VipValue;
                VipValue = value;
                VipInfo = GameConfig.VipConfig.GetVip(VipValue);

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_VIPLEVEL, oldVip, VipValue, string.Empty);
                }
            }
        }
    }

    public achieve GetAchieveByID(int id)
    {
        // Linear search returning the first match by id, or null when none is found.
        for (int i = 0; i < achieve.Count; i++)
        {
            if (achieve[i].id == id)
            {
                return achieve[i];
            }
        }

        return null;
    }

    public long GetCoin(int coinType)
    {
        // Types at or above CoinTypeNum return 0 instead of indexing past the array.
        if (coinType >= CoinTypeNum)
        {
            return 0;
        }

        return m_Coin[coinType];
    }
    public int IsReady
    {
        get
        {
            return this.State;
        }
    }

    public int SoundID
    {
        get 
        {
            // m_sex below 2 picks row 0 and otherwise row 1. The column comes from m_Uid for seat
            // index 0 and from Siteid otherwise, modulo 3; for example m_sex 2, PlayerIndex 1,
            // Siteid 4 reads [1, 1].
            if (m_sex < 2)
            {
                if (PlayerIndex == 0)
                {
                    return GameConfig.PlayerSoundIndex[0, m_Uid % 3];
                }
                else
                {
                    return GameConfig.PlayerSoundIndex[0, Siteid % 3];
                }
            }
            else
            {
                if (PlayerIndex == 0)
                {
                    return GameConfig.PlayerSoundIndex[1, m_Uid % 3];
                }
                else
                {
                    return GameConfig.PlayerSoundIndex[1, Siteid % 3];
                }
            }
        }
    }

    // 头像类型
    private int m_TouX;
    public int TouX
    {
        get { return m_TouX; }
        set { m_TouX = value; }
    }

    public string HeadImgName
    {
        get
        {
            return m_TouX.ToString();
        }
    }

    // 玩家性别(0代表全部，1代表8个女人, 2代表8个男人)
    private byte m_sex;

    // uid
    public int Uid
    {
        get 
        {
            // Uids above 2,000,000,000 are remapped: 2000000005 with Desk.Deskid 3 becomes 5 +
            // 11110000 + 3 = 11110008; smaller uids are returned as stored.
            if (m_Uid > 2000000000)
            {
                return m_Uid - 2000000000 + 11110000 + Desk.Deskid;
            }

            return m_Uid;
        }
    }
    // 所有与玩家财富相关的数据
    // 下面是X币的几种类型
    private long[] m_Coin = new long[CoinTypeNum];
    // 现金
    public long m_Coin0
    {
        get { return m_Coin[0]; }
        set
        {
            // Zero is always written and announced, even when cash is already zero, so a reset to
            // zero always reaches listeners; other values are written only when they differ.
            if (value == 0 || m_Coin[0] != value)
            {
                m_Coin[(int)ECOINTYPE.CT_CASH] = value;

                if (event_PlayerChange != null)
                {
                    // The array is written before the call, so both number arguments carry the new
                    // value; this holds for every coin setter below.
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_CASH, m_Coin[0], m_Coin[0], string.Empty);
                }
            }
        }
    }
    // 银行现金
    public long m_Coin1
    {
        get { return m_Coin[1]; }
        set
        {
            if (m_Coin[1] != value)
            {
                m_Coin[1] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_BANK, m_Coin[1], m_Coin[1], string.Empty);
                }
            }
        }
    }

    // 财富点
    public long m_Coin2
    {
        get { return m_Coin[2]; }
        set
        {
            if (m_Coin[2] != value)
            {
                m_Coin[2] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_FORTUNE, m_Coin[2], m_Coin[2], string.Empty);
                }
            }
        }
    }

    // 魅力点
    public long m_Coin3
    {
        get { return m_Coin[3]; }
        set
        {
            if (m_Coin[3] != value)
            {
                m_Coin[3] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_CHARM, m_Coin[3], m_Coin[3], string.Empty);
                }
            }
        }
    }

    public int MeiliLevel
    {
        get
        {
            // The top tier uses >= and the rest use >, so 100000 gives 6, 30001 gives 5, 2000
            // gives 2 and 500 gives 1.
            if (m_Coin[3] >= 100000) return 6;
            if (m_Coin[3] > 30000) return 5;
            if (m_Coin[3] > 10000) return 4;
            if (m_Coin[3] > 2000) return 3;
            if (m_Coin[3] > 500) return 2;
            return 1;
        }
    }

    // 奇石
    public long m_Coin4
    {
        get { return m_Coin[4]; }
        set
        {
            if (m_Coin[4] != value)
            {
                m_Coin[4] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_RARITY, m_Coin[4], m_Coin[4], string.Empty);
                }
            }
        }
    }

    // 充值券
    public long m_Coin5
    {
        get { return m_Coin[5]; }
        set
        {
            if (m_Coin[5] != value)
            {
                m_Coin[5] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_RECHARGE, m_Coin[5], m_Coin[5], string.Empty);
                }
            }
        }
    }

    // 房卡
    public long m_Coin6
    {
        get { return m_Coin[6]; }
        set
        {
            if (m_Coin[6] != value)
            {
                m_Coin[6] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_ROOMCARD, m_Coin[6], m_Coin[6], string.Empty);
                }
            }
        }
    }

    // 奖券
    public long m_Coin7
    {
        get { return m_Coin[7]; }
        set
        {
            if (m_Coin[7] != value)
            {
                m_Coin[7] = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_COUPON, m_Coin[7], m_Coin[7], string.Empty);
                }
            }
        }
    }

    // 状态
    public int State
    {
        get { return m_State; }
        set 
        { 
            if (m_State != value)
            {
                m_State = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_STATE, m_State, value, string.Empty);
                }
            }
        }
    }
    
    /// <summary>
    /// 获取或设置玩家座位
    /// </summary>
    // 桌上的位置，开始是255
    private byte m_Siteid;
    public byte Siteid
    {
        get { return m_Siteid; }
        set 
        {
            if (m_Siteid != value)
            {
                m_Siteid = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_SITEID, m_Siteid, value, string.Empty);
                }
            }
        }
    }

    // 昵称
    private string m_Nick;
    public string Nick
    {
        get { return m_Nick; }
        set 
        {
            if (m_Nick != value)
            {
                // Anything from the first NUL onward is dropped before storing.
                int index = value.IndexOf('\0', 0);
                if (index >= 0)
                {
                    m_Nick = value.Substring(0, index);
                }                
                else
                {
                    m_Nick = value;
                }
				
                // With length 5, nicks longer than seven characters are cut to five plus "..".
                shortNick = GameSDK.GetShortNick(m_Nick, 5);

                if (event_PlayerChange != null)
                {
                    // Nick changes carry the new name in the string argument, with zeros as the
                    // numbers.
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_GCHARNAME, 0, 0, m_Nick);
                }
            }
        }
    }

    // 游戏胜利的盘数
    private long m_GameWinNum;
    public long GameWinNum
    {
        get { return m_GameWinNum; }
        set 
        {
            if (m_GameWinNum != value)
            {
                m_GameWinNum = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_WIN, m_GameWinNum, value, string.Empty);
                }
            }
        }
    }

    // 游戏失败的盘数
    private long m_GameLoseNum;
    public long GameLoseNum
    {
        get { return m_GameLoseNum; }
        set 
        {
            if (m_GameLoseNum != value)
            {
                m_GameLoseNum = value;

                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_LOSE, m_GameLoseNum, value, string.Empty);
                }
            }
        }
    }

    public byte Usex
    {
        get { return m_sex; }
        set
        {
            // Unlike the other setters there is no change check, so every assignment raises
            // PA_SEX.
            m_sex = value;

            if (event_PlayerChange != null)
            {
                event_PlayerChange(this, (int)EPLAYERATTRIB.PA_SEX, m_sex, value, string.Empty);
            }
        }
    }

    /// <summary>
    /// 军衔
    /// </summary>
    private int m_Title;

    public int Title
    {
        get { return m_Title; }
        set
        {
            if (m_Title != value)
            {
                m_Title = value;
                if (event_PlayerChange != null)
                {
                    event_PlayerChange(this, (int)EPLAYERATTRIB.PA_TITLE, m_Title, value, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// 更新玩家的coin值
    /// </summary>
    public void UpdatePlayerCoin(int cointype, long coinval, int updatatype)
    {
        switch (cointype)
        {
            case 0: // 现金
                // Type 1 adds through the property and type 2 sets it; any other update type, or a
                // coin type outside 0-7, leaves the balance untouched.
                if (updatatype == 1) // 增加
                {
                    m_Coin0 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin0 = coinval;
                }
                break;
            case 1: // 银行现金
                if (updatatype == 1) // 增加
                {
                    m_Coin1 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin1 = coinval;
                }
                break;
            case 2: // 财富值
                if (updatatype == 1) // 增加
                {
                    m_Coin2 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin2 = coinval;
                }
                break;
            case 3: // 魅力值
                if (updatatype == 1) // 增加
                {
                    m_Coin3 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin3 = coinval;
                }
                break;
            case 4:// 奇石
                if (updatatype == 1) // 增加
                {
                    m_Coin4 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin4 = coinval;
                }
                break;
            case 5: // 充值券
                if (updatatype == 1) // 增加
                {
                    m_Coin5 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin5 = coinval;
                }
                break;
            case 6: // 房卡
                if (updatatype == 1) // 增加
                {
                    m_Coin6 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin6 = coinval;
                }
                break;
            case 7: // 奖券
                if (updatatype == 1) // 增加
                {
                    m_Coin7 += coinval;
                }
                else if (updatatype == 2)//设置
                {
                    m_Coin7 = coinval;
                }
                break;
            default:
                break;
        }
    }

    public void GiveVipPrize()
    {
        // VipInfo is filled only by the VipLevel setter, so nothing is given before points are
        // first set to a new value.
        if (VipInfo != null)
        {
            GivePrize(VipInfo.Prize);
        }
    }

    public void GiveKingHuPrive(int kg)
    {
        // do nothing
    }

    public void GivePrize(List<PrizeItem> prize)
    {
        for (int i = 0; i < prize.Count; i++)
        {
            // Prize types of 10000 and above address currency balances: 10003 adds to m_Coin3.
            // Lower types are item ids added to the bag, with the value cast to int.
            if (prize[i].PrizeType >= 10000)
            {
                UpdatePlayerCoin(prize[i].PrizeType - 10000, prize[i].PrizeVal, (int)eUpdateClientCoin.ECOIN_ADD);
            }
            else
            {
                Bag.AddItem(prize[i].PrizeType, (int)prize[i].PrizeVal);
            }
        }
    }

    // 玩家清零，不要清空头像和昵称
    public void Clear()
    {
        // Userid, VIP points, TouX, the bag, tasks and achievements are not reset here.
        Gameid = 0;
        Deskid = 0;
        Token = 0;
        sp = 0;
        LoginState = (int)ELOGINSTATE.LS_DEFAULT; // 未登录
        m_State = (int)EUP2EVENT.PS_DEFAULT;    // 默认状态
        Ip = 0;
        GameIP = 0;
        GamePort = 0;

        m_Uid = 0;
        chatLevel = 0;
        playerType = 0;

        WinNun = 0;
        LoseNum = 0;
        DiBao = 0;

        Enable = false;
        IsReConnect = false;


        RoomIndex = -1;

        UserPlayer.Clear();
        // Resetting through the properties means listeners hear about cash every time and about
        // every other balance that was non-zero.
        m_Coin0 = 0;
        m_Coin1 = 0;
        m_Coin2 = 0;
        m_Coin3 = 0;
        m_Coin4 = 0;
        m_Coin5 = 0;
        m_Coin6 = 0;
        m_Coin7 = 0;

        // m_State was already written directly above, so this assignment finds no change and
        // raises no PA_STATE event.
        this.State = (int)EUP2EVENT.PS_DEFAULT;

        this.Siteid = 0;
        this.Nick = string.Empty;
        this.GameWinNum = 0;
        this.GameLoseNum = 0;
        this.Usex = 0;
        this.Title = 0;
    }
}

/// <summary>
/// 玩家在游戏开始前保存的数据
/// </summary>
public class MyInifo
{
    public int gameid;

    /// <summary>
    /// 用户名
    /// </summary>
    public string userid;

    /// <summary>
    /// 密码
    /// </summary>
    public string pwd;

    /// <summary>
    /// 昵称
    /// </summary>
    public string nick;

    /// <summary>
    /// 临时密码，用来连接游戏服的密钥
    /// </summary>
    public int token;

    /// <summary>
    /// 玩家编号
    /// </summary>
    public int uid = 0;

    public int sp;

    /// <summary>
    /// 头像
    /// </summary>
    public string head;

    /// <summary>
    /// 聊天等级
    /// </summary>
    public int ChatLevel;

    /// <summary>
    /// 游戏服IP
    /// </summary>
    public string GameIP;

    /// <summary>
    /// 游戏服端口
    /// </summary>
    public int GamePort;

    /// <summary>
    /// 是否登录成功
    /// </summary>
    public bool IsLogin;

    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNum = string.Empty;

    /// <summary>
    /// 是否绑定手机号
    /// </summary>
    public bool flgBindIdentity;

    /// <summary>
    /// Resets every field except head to its empty or zero value.
    /// </summary>
    public void Clear()
    {
        this.gameid = 0;

        userid = string.Empty;

        pwd = string.Empty;

        nick = string.Empty;

        token = 0;

        uid = 0;

        sp = 0;

        ChatLevel = 0;

        GameIP = string.Empty;

        GamePort = 0;

        IsLogin = false;

        PhoneNum = string.Empty;

        flgBindIdentity = false;
    }
}
