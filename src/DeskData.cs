/*
 * Holds the table state and scoring data for a three-seat mahjong round, and drives the wall of
 * tiles on screen. DeskData keeps round-wide values that Init puts back to their starting state.
 * GameHuRet and SuanfenRet each decode bitmask words into hand names, fan values and totals:
 * GameHuRet for one winner, SuanfenRet for each seat 0–2, adding a hu sound id, a cap flag and
 * strings for the result animation. DeskPai is a Unity component. In Start it builds 84 wall tiles
 * and a separate laizi tile. SetSaiziArr turns the dealer seat and dice into a draw order, which
 * the Fapai overloads, Head, Tail, UpdateLaiziPos and SetLeftPai then read or consume.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

//总本桌数据
public class DeskData
{
    /// <summary>
    /// Round-wide table state shared by index. Seat-indexed values use 0 for the local player, per
    /// the comments below.
    /// </summary>
    public List<byte> LaiziArr = new List<byte>();
    public byte LaiziPi;//癞子牌
    public byte[] SaiziArr;
    public byte rec4_100Cmd;
    public List<byte> GangArr = new List<byte>();
    public int CaifuPower = 1;                  //财付福利倍数
    public int DeskDijin = 1;                   //房间底金    
    /// <summary>
    /// 255 is the "no player yet" value that Init restores; CurrPlayerSeat and CurrZhuangIndex use
    /// it the same way.
    /// </summary>
    public byte CurrPlayerIndex = 255;          //0--2 具体到哪一个玩家堕（对应自己、下家、上家）
    public byte CurrPlayerSeat = 255;           //0--2 站位。 
    public PaiOper CurrOper = PaiOper.OPER_NULL;//当前多个玩家之间的通信状态0--5
    public byte CurrPaiVal = 0;
    public byte CurrZhuangIndex = 255;          //0--2 具体到哪一个玩家堕（对应自己、下家、上家） 庄家
    /// <summary>
    /// Each per-seat array has four slots although the comments describe three seats (0–2). Index 3
    /// is never assumed to exist elsewhere in this file.
    /// </summary>
    public byte[] DingQueArr = new byte[4];    //每个玩家定缺，1筒 2条 3万
    public int[] JiaBeiVal = new int[] { 1, 1, 1, 1 };    //每个玩家加倍 1/2/4
    public int[] JinYan = new int[4];         //每个玩家禁言
    public bool FlgNeedGuoZhuang = false;     //某玩家是否进行过过庄
    public bool[] HaveHupai = new bool[4];    //胡过牌的家伙
    public List<byte> BugangPaiNoFen = new List<byte>();
    public int LastHuFanShu = 0;              //上家胡牌的价值
    public int DeskLeftPai = 0;               //牌桌里面剩余牌
    public int CurrGameState;                 //当前游戏走势

    // 初始化
    public void Init()
    {
        // Put every field back to its start value for a new round. rec4_100Cmd is not touched here
        // and keeps whatever it held.
        LaiziPi = 0;
        SaiziArr = null;
        LaiziArr.Clear();
        GangArr.Clear();
        CaifuPower = 1;
        DeskDijin = 1;
        CurrPlayerIndex = 255;
        CurrPlayerSeat = 255;
        CurrOper = PaiOper.OPER_NULL;
        CurrPaiVal = 0;
        CurrZhuangIndex = 255;
        // New arrays are allocated rather than cleared, so any caller that kept a reference to the
        // old DingQueArr, JiaBeiVal, JinYan or HaveHupai still sees the previous round's values.
        DingQueArr = new byte[4];
        JiaBeiVal = new int[] { 1, 1, 1, 1 };
        JinYan = new int[4];
        FlgNeedGuoZhuang = false;
        LastHuFanShu = 0;
        BugangPaiNoFen.Clear();
        DeskLeftPai = 0;
        // After Init the game-state value is 1, while a DeskData that has never been through Init
        // reads 0 here.
        CurrGameState = 1;
        HaveHupai = new bool[4];
    }
}

//今次赢家详情
public class GameHuRet
{
    /// <summary>
    /// Masks are matched only by bit. Which of the three words each one is tested against is
    /// decided where Init uses it, and masks meant for different words can share a value.
    /// </summary>
    private const long HFO_WIN = 0x8000L;
    private const long HFO_QIDUI = 0x80L;
    private const long HFO_PPH = 0x4L;
    private const long HFO_PH = 0x1L;

    private const long YINGHU = 0x80000000L;
    private const long ZIMO = 0x40000000L;
    private const long DIANPAO = 0x20000000L;
    private const long GANGKAI = 0x10000000L;
    private const long HAIDILAO = 0x8000000L;
    private const long QIANGGANG = 0x4000000L;
    private const long BUHUA = 0x2000000L;
    private const long MENQING = 0x1000000L;
    private const long HFO_19 = 0x800000;
    private const long HFO_JYS = 0x400000;
    private const long LONG1 = 0x200000;
    private const long LONG2 = 0x100000;
    private const long LONG3 = 0x80000;
    private const long GENG1 = 0x40000;
    private const long GENG2 = 0x20000;
    private const long GENG3 = 0x10000;
    private const long TIAN_HU = 0x8000L;
    private const long DI_HU = 0x4000L;
    private const long GANGPAO = 0x2000;
    private const long HFO_QYS = 0x1;

    public string[] userNames = new string[3];
    public int huway = 1;
    public int fangjiandijin;//房间底金
    public int caifubeilv;     //财付福利倍数

    public List<string> huname = new List<string>();
    public List<string> hufanshu = new List<string>();
    public List<int> jiafanshu = new List<int>();
    public List<int> chengfanshu = new List<int>();
    /// <summary>
    /// losecount and winfan are not set by Init, yet its final defen product reads them. They,
    /// fangjiandijin and caifubeilv must be filled in before Init is called.
    /// </summary>
    public byte losecount;//输家总数
    public byte daigen = 0;//代跟数量
    public long defen = 0;//最终分数
    public int HuPaiTyp = -1;
    public int winfan = 0;//(赢家的翻数,胡品种番翻))
    public int zongfanshu = 0;//庄家总翻数

    //胡牌理由
    public string GetHuName()
    {
        // Joins every non-empty hand name with spaces, then appends the root count and the win-way
        // label. Example: huname ["A", ""], daigen 0, huway 2 builds " A <zimo text>", which Trim
        // turns into "A <zimo text>".
        string hustrname = string.Empty;
        foreach (string temphu in huname)
        {
            if (!temphu.Equals(string.Empty))
            {
                hustrname = hustrname + " " + temphu;
            }
        }
        // The format string from GameString receives daigen as its argument and is appended with
        // no separating space.
        if (daigen > 0)
            hustrname += string.Format(GameString.cnString.sf_daigen, daigen);
        // huway 1 (discard win) and any value outside 2–5 add no label.
        if (huway == 2)//自摸
        {
            hustrname = hustrname + " " + GameString.cnString.Sf_zimo;
        }
        else if (huway == 3)//杠开
        {
            hustrname = hustrname + " " + GameString.cnString.sf_gangkai;
        }
        else if (huway == 4)//杠炮
        {
            hustrname = hustrname + " " + GameString.cnString.sf_gangpao;
        }
        else if (huway == 5)//抢杠和
        {
            hustrname = hustrname + " " + GameString.cnString.Hu_QiangGang;
        }
        // Trim removes the leading space that the first appended name always brings.
        return hustrname.Trim();
    }

    public void Init(long hutype0, long hutype1, long hutype2)  //设置胡类型
    {
        // Only the four lists are cleared. HuPaiTyp, huway, daigen and zongfanshu keep their
        // earlier values unless a branch below overwrites them.
        huname.Clear();
        hufanshu.Clear();
        jiafanshu.Clear();
        chengfanshu.Clear();
        bool flgPPH = false;			//碰碰胡
        bool flgQiDui = false;		//七对
        bool flgDDH = false;			//大对胡
        bool is19 = false;			//全带19
        bool isJYS = false;			//将一色
        byte dragonNumber = 0;		//龙数量
        bool is_peng_peng_hu = false;	//碰碰胡
        // The three hutype0 flags are exclusive and checked in order: PPH wins over QIDUI, which
        // wins over the TIAN_HU mask that sets flgDDH. So a word with both PPH and QIDUI bits is
        // scored only as a PPH hand.
        if ((hutype0 & HFO_PPH) > 0)
        {
            flgPPH = true;
        }
        else if ((hutype0 & HFO_QIDUI) > 0)
        {
            flgQiDui = true;
        }
        else if ((hutype0 & TIAN_HU) > 0)
        {
            flgDDH = true;
        }

        // is19 takes precedence, so isJYS can only be true when the HFO_19 bit is clear. The QiDui
        // branches below rely on this.
        if ((hutype1 & HFO_19) > 0)
        {
            is19 = true;
        }
        else if ((hutype1 & HFO_JYS) > 0)
        {
            isJYS = true;
        }

        // Only the highest dragon count whose bit is set counts; LONG3 together with LONG1 gives
        // 3.
        if ((hutype1 & LONG3) > 0)
        {
            dragonNumber = 3;
        }
        else if ((hutype1 & LONG2) > 0)
        {
            dragonNumber = 2;
        }
        else if ((hutype1 & LONG1) > 0)
        {
            dragonNumber = 1;
        }

        // The bit read into this flag is what selects the "Qing" variants in the scoring branches
        // below (QingDuiZi, the Qing seven pairs, QingYiSe).
        if ((hutype1 & HFO_PH) > 0)
        {
            is_peng_peng_hu = true;
        }

        //1胡型
        //天、地胡
        if ((hutype1 & TIAN_HU) > 0)
        {
            //天胡
            HuPaiTyp = 0;
            // Tian and Di hu go into chengfanshu, a multiplier list applied after all additive
            // fans are summed, not into jiafanshu.
            huname.Add(GameString.cnString.Hu_TianHu);
            hufanshu.Add("x4");
            chengfanshu.Add(4);
        }
        else if ((hutype1 & DI_HU) > 0)
        {
            //地胡
            HuPaiTyp = 0;
            huname.Add(GameString.cnString.Hu_DiHu);
            hufanshu.Add("x4");
            chengfanshu.Add(4);
        }

        //胡法
        if ((hutype1 & ZIMO) > 0)
        {
            //自摸
            huway = 2;
        }
        else if ((hutype1 & DIANPAO) > 0)
        {
            //点炮
            huway = 1;
        }
        else if ((hutype1 & GANGKAI) > 0)
        {
            //杠开
            huway = 3;
        }
        else if ((hutype1 & GANGPAO) > 0)
        {
            //杠炮
            huway = 4;
        }
        else if ((hutype1 & QIANGGANG) > 0)
        {
            //抢杠和
            huway = 5;
        }

        //根数
        if ((hutype1 & GENG3) > 0)
        {
            // Root count follows the same highest-bit-wins rule as the dragons. As with huway
            // above, daigen keeps its previous value when none of its bits are set.
            daigen = 3;
        }
        else if ((hutype1 & GENG2) > 0)
        {
            daigen = 2;
        }
        else if ((hutype1 & GENG1) > 0)
        {
            daigen = 1;
        }

        //算番
        //碰碰胡
        if (flgPPH)
        {
            // Peng-peng hands: the Qing flag gives 8 fan, otherwise JYS gives 8, otherwise plain
            // PengPengHu gives 2. HuPaiTyp records which one was chosen.
            if (is_peng_peng_hu)
            {
                //清对子
                HuPaiTyp = 1;
                huname.Add(GameString.cnString.Hu_QingDuiZi);
                hufanshu.Add("8" + GameString.cnString.Sf_fan);
                jiafanshu.Add(8);
            }
            else if (isJYS)
            {
                //将对子
                HuPaiTyp = 2;
                huname.Add(GameString.cnString.Hu_JiangDuiZi);
                hufanshu.Add("8" + GameString.cnString.Sf_fan);
                jiafanshu.Add(8);
            }
            else
            {
                HuPaiTyp = 3;
                huname.Add(GameString.cnString.Hu_PengPengHu);
                hufanshu.Add("2" + GameString.cnString.Sf_fan);
                jiafanshu.Add(2);
            }
        }
        else if (is19 && !flgQiDui)
        {
            //全带幺
            if (!flgQiDui)
            {
                // Reached only for non-PPH hands with HFO_19 and no seven-pairs flag. A
                // seven-pairs hand with HFO_19 falls through to the next branch instead.
                HuPaiTyp = 0;
                huname.Add(GameString.cnString.Hu_QuanDaiYao);
                hufanshu.Add("4" + GameString.cnString.Sf_fan);
                jiafanshu.Add(4);
            }
        }
        //清龙七对
        else if (flgQiDui)
        {
            //清、将	
            //三龙七对
            if (is_peng_peng_hu)
            {
                // Inside seven pairs, the Qing flag is tested first and its fan doubles with each
                // dragon: 16, 32, 64, 128 for 0–3 dragons. When the Qing flag is set but no dragon
                // bit is, dragonNumber stays 0 and takes the first case.
                if (dragonNumber == 0)
                {
                    //清七对
                    HuPaiTyp = 4;
                    huname.Add(GameString.cnString.Hu_QingQiDui);
                    hufanshu.Add("16" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(16);
                }
                else if (dragonNumber == 1)
                {
                    //清龙七对
                    HuPaiTyp = 5;
                    huname.Add(GameString.cnString.Hu_QingLongQiDui);
                    hufanshu.Add("32" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(32);
                }
                else if (dragonNumber == 2)
                {
                    //清一色双龙七对
                    HuPaiTyp = 6;
                    huname.Add(GameString.cnString.Hu_QingYiSe + GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("64" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(64);
                }
                else if (dragonNumber == 3)
                {
                    //清一色三龙七对
                    HuPaiTyp = 7;
                    huname.Add(GameString.cnString.Hu_QingYiSe + GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("128" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(128);
                }
            }
            else if (isJYS)
            {
                //将一色龙七对
                if (dragonNumber == 2)
                {
                    //双龙七对 2阶无该项
                    HuPaiTyp = 0;
                    // With JYS, one dragon reaches neither the 2 nor the 3 case and is scored
                    // through the else as JiangQiDui, 32 fan.
                    huname.Add(GameString.cnString.Hu_JiangYiSe + GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("64" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(64);
                }
                else if (dragonNumber == 3)
                {
                    //三龙七对 2阶无该项
                    HuPaiTyp = 0;
                    huname.Add(GameString.cnString.Hu_JiangYiSe + GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                    hufanshu.Add("128" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(128);
                }
                else
                {
                    HuPaiTyp = 0;
                    huname.Add(GameString.cnString.Hu_JiangQiDui);
                    hufanshu.Add("32" + GameString.cnString.Sf_fan);
                    jiafanshu.Add(32);
                }
            }
            else if (is19)
            {
                // Only reached when the Qing flag and JYS are both clear, which, given the
                // HFO_19/JYS chain, is the only way is19 can matter here.
                HuPaiTyp = 0;
                huname.Add(GameString.cnString.Hu_YaoJiuQiDui);
                hufanshu.Add("128" + GameString.cnString.Sf_fan);
                jiafanshu.Add(128);
            }
            else if (dragonNumber == 1)
            {
                //普通龙七对
                HuPaiTyp = 8;
                huname.Add(GameString.cnString.Hu_LongQiDui);
                hufanshu.Add("8" + GameString.cnString.Sf_fan);
                jiafanshu.Add(8);
            }
            else if (dragonNumber == 2)
            {
                //双龙七对
                HuPaiTyp = 9;
                huname.Add(GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                hufanshu.Add("16" + GameString.cnString.Sf_fan);
                jiafanshu.Add(16);
            }
            else if (dragonNumber == 3)
            {
                //三龙七对
                HuPaiTyp = 10;
                huname.Add(GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                hufanshu.Add("32" + GameString.cnString.Sf_fan);
                jiafanshu.Add(32);
            }
            else
            {
                //普通七对
                HuPaiTyp = 11;
                huname.Add(GameString.cnString.Hu_QiDui);
                hufanshu.Add("4" + GameString.cnString.Sf_fan);
                jiafanshu.Add(4);
            }
        }
        else if (flgDDH)
        {
            //是否清一色
            {
                // The TIAN_HU-mask hand is split by the Qing flag only: QingYiSe 4 fan, otherwise
                // PiHu 1 fan. A hand matching none of the four outer branches adds nothing to
                // jiafanshu.
                if (is_peng_peng_hu)
                {
                    HuPaiTyp = 12; //清一色
                    huname.Add(GameString.cnString.Hu_QingYiSe);
                    String fan = "4" + GameString.cnString.Sf_fan;
                    hufanshu.Add(fan);
                    jiafanshu.Add(4);
                }
                else
                {
                    //屁胡，1阶有，2阶无
                    HuPaiTyp = 13;
                    huname.Add(GameString.cnString.Hu_PiHu);
                    String fan = "1" + GameString.cnString.Sf_fan;
                    hufanshu.Add(fan);
                    jiafanshu.Add(1);
                }
            }
        }

        //总分算一下
        foreach (int instance in jiafanshu)
        {
            // Additive fans are summed, then each multiplier is applied. Example: PengPengHu (2)
            // with TianHu (×4), starting from zongfanshu 0, gives 2 × 4 = 8. A multiplier with no
            // additive fan gives 0 × 4 = 0. zongfanshu is added onto, not reset, so repeated Init
            // calls stack.
            zongfanshu += instance;
        }
        foreach (int instance in chengfanshu)
        {
            zongfanshu *= instance;
        }

        // The payout uses winfan, not zongfanshu, and takes the double factor from seat 0 of
        // GameRun.Self.currDeskData, so that desk data must exist. The product is formed in int
        // and only then widened to long, so it wraps if it exceeds the int range.
        defen = fangjiandijin * caifubeilv * winfan * losecount * GameRun.Self.currDeskData.JiaBeiVal[0];
    }
}

//胡牌详情
public class SuanfenRet
{
    /// <summary>
    /// Fan value shared by the largest combos below: three-yuan and double-dragon seven pairs, and
    /// gang wins whose hutype2 carries HFO_LQD1.
    /// </summary>
    private const int huazhufan = 16;

    /// <summary>
    /// As in GameHuRet, these are bit masks. The same value can be tested against hutype0, hutype1
    /// or hutype2 with different meanings, e.g. HFO_DSY is read from hutype0 for the hand and from
    /// hutype2 inside the gang branches.
    /// </summary>
    private const long HFO_WIN = 0x8000L;
    private const long HFO_FYS = 0x40L;
    private const long HFO_QQR = 0x20L;
    private const long HFO_JYS = 0x10L;
    private const long HFO_HUANZ = 0x4000L;
    private const long HFO_SYQD = 0x800L;
    private const long HFO_SLQD = 0x400L;
    private const long HFO_LQD = 0x200L;
    private const long HFO_DSY = 0x100L;
    private const long HFO_XSY = 0x8L;
    private const long HFO_PPH = 0x4L;
    private const long HFO_QD = 0x2L;
    private const long HFO_PH = 0x1L;
    private const long HFO_SLQD1 = 0x2000L;
    private const long HFO_LQD1 = 0x1000L;

    private const long YINGHU = 0x80000000L;
    private const long ZIMO = 0x40000000L;
    private const long DIANPAO = 0x20000000L;
    private const long GANGKAI = 0x10000000L;
    private const long HAIDILAO = 0x8000000L;
    private const long QIANGGANG = 0x4000000L;
    private const long BUHUA = 0x2000000L;
    private const long MENQING = 0x1000000L;
    private const long KWX = 0x800000;
    private const long M4G1 = 0x400000;
    private const long A4G1 = 0x200000;
    private const long SZY1 = 0x100000;
    private const long GANGPAO = 0x80000;
    private const long A4G12 = 0x40000;
    private const long A4G13 = 0x20000;
    private const long LIANGD = 0x1000;
    private const long M4G12 = 0x2000;
    private const long M4G13 = 0x4000;
    private const long HFO_QYS = 0x1;
    //亮刚开始的杠番数
    private const long LIANGANG1 = 0x1;    //开始的1番
    private const long LIANGANG2 = 0x10;   //开始的2番
    private const long LIANGANG3 = 0x100;  //开始的3番
    private const long LIANGANG4 = 0x1000; //开始的4番
    public string[] userNames = new string[3];
    public int caifubeilv;
    public int fangjiandijin = 0;//房间底金   //暂无用
    public int fengding;             //最后算分翻数 //拡張使用
    public bool showChaJiao;       //牌不够显示查叫

    public int fangjiandijing; //此小结底金
    public bool ishuangzhuang = false;
    public int daipiao = 0;
    /// <summary>
    /// zimo and dianpao use 4 as "nobody", one past the last seat index 0–2.
    /// </summary>
    public byte zimo = 4;//自摸胡人
    public bool isdianpao = false;
    public byte Baohuseat;

    public byte dianpao = 4;//放炮人
    public byte huSoundId = 58;
    public List<byte[]> MyHandsPai = new List<byte[]>();
    public int[] gangwinfan = new int[3];//杠赢番数
    public int[] ganglosefan = new int[3];//杠输番数
    /// <summary>
    /// The per-seat name and fan lists stay null until Sethutype runs for that index.
    /// AllAddAniString on a seat that was never set throws. hu_chuqianIdx has four slots and is not
    /// filled by code in this file.
    /// </summary>
    public List<string>[] huname = new List<string>[3];        //胡名称
    public List<byte>[] hufanshu = new List<byte>[3];        //胡翻数
    public List<byte>[] hu_chuqianIdx = new List<byte>[4];
    public byte[] dianpaosite = new byte[3];
    public int[] Allfanshu = new int[3];  //胡牌品种的计算结果
    public byte[] userpaiinfo = new byte[3];  //3位玩家牌面情况
    /// <summary>
    /// Must be set before Sethutype. At its default of 0, every product of at least 0 compares as
    /// capped.
    /// </summary>
    public int fengdinglevel;           //封顶倍数
    public bool[] isfengding = new bool[3];//是否封顶
    public int[] userfanshu = new int[3];//亮倒影响的翻数
    public bool[] isdafei = new bool[3];
    public string[] huName = new string[3];
    public long[,] Hudefen = new long[3, 3];
    public long[] Chadefen = new long[3];
    public long[] Gangdefen = new long[3];
    public List<int> WinerIndex = new List<int>();
    public long[] defen = new long[3];
    public long[] gangfen = new long[3];              //杠钱
    public byte[] piaoCount = new byte[3];           //飘了多少局
    public long[] hupai = new long[3];               //胡钱
    public long[] piaoFen = new long[3];             //飘了多少分
    public bool[] isliangdao = new bool[3];          //是否亮倒
    public byte[] liangdaobyte = new byte[3];        //亮倒对应牌
    public List<string>[] ani0 = new List<string>[3];
    public List<string>[] ani1 = new List<string>[3];
    public SuanfenRet()
    {
        // Only the animation lists are created up front, one pair per seat, so AddAniString can be
        // called for any seat 0–2 at once.
        for (int i = 0; i < 3; i++)
        {
            ani0[i] = new List<string>();
            ani1[i] = new List<string>();
        }
    }
    public void Init()
    {

    }

    //设置胡牌类型
    public void Sethutype(long hutype0, long hutype1, long hutype2, byte index)
    {
        // Rebuilds seat index's name and fan lists from the three words. Names and fans are always
        // added as matching pairs, which AllAddAniString depends on. index must be 0–2, since the
        // lists are sized for three seats.
        huname[index] = new List<string>();
        hufanshu[index] = new List<byte>();

        //1胡型
        if ((hutype0 & HFO_HUANZ) > 0)
        {
            // Once set, ishuangzhuang is never cleared and is shared by all seats. A call for seat
            // 1 or 2 that sets it also blocks the daily-task calls in a later call for seat 0.
            this.ishuangzhuang = true;
        }
        if ((hutype0 & HFO_PPH) > 0)		//碰碰胡
        {
            huname[index].Add((string)GameString.cnString.Hu_PengPengHu);
            hufanshu[index].Add(2);
            // Daily-task counters only fire for seat 0, the local player, and only when the round
            // is not a huangzhuang. The HFO_HUANZ check above must therefore come first.
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成硬碰碰胡
                DayTaskWWW.Self.T26();
            }
        }

        if ((hutype1 & HFO_QYS) > 0)	//清一色
        {
            huname[index].Add((string)GameString.cnString.Hu_QingYiSe);
            hufanshu[index].Add(4);
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计清一色
                DayTaskWWW.Self.T37();
            }
        }

        if ((hutype0 & HFO_QD) > 0)
        {
            {
                huname[index].Add((string)GameString.cnString.Hu_QiDui);
                hufanshu[index].Add(4);
                if (index == 0 && !this.ishuangzhuang)
                {
                    //统计完成七对
                    DayTaskWWW.Self.T34();
                }
            }
        }

        if ((hutype0 & HFO_XSY) > 0)
        {
            huname[index].Add((string)GameString.cnString.Hu_XiaoSanYuan);
            hufanshu[index].Add(4);
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计小三元
                DayTaskWWW.Self.T33();
            }
        }

        if ((hutype0 & HFO_DSY) > 0)//大三元
        {
            huname[index].Add(GameString.cnString.Hu_DaSanYuan);
            hufanshu[index].Add(8);
        }

        if ((hutype0 & HFO_SYQD) > 0)//三元七对
        {
            huname[index].Add((string)GameString.cnString.Hu_SanYuan + GameString.cnString.Hu_QiDui);
            hufanshu[index].Add((byte)(huazhufan));
        }

        if ((hutype0 & HFO_SLQD) > 0)
        {
            huname[index].Add((string)GameString.cnString.Hu_Shuang + GameString.cnString.Hu_Long + GameString.cnString.Hu_QiDui);
            hufanshu[index].Add((byte)(huazhufan));
        }

        if ((hutype0 & HFO_LQD) > 0)
        {
            huname[index].Add((string)GameString.cnString.Hu_Long + GameString.cnString.Hu_QiDui);
            hufanshu[index].Add((byte)8);
        }

        // zimo and isdianpao are single values for the whole result, so with several winners the
        // last Sethutype call that sets them decides.
        if ((hutype1 & ZIMO) > 0)
        {
            zimo = index;
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成自摸
                DayTaskWWW.Self.T21();
            }
        }

        if ((hutype1 & DIANPAO) > 0)
        {
            isdianpao = true;
        }

        if ((hutype1 & GANGKAI) > 0)//杠开
        {
            huname[index].Add((string)GameString.cnString.Hu_GangKai);
            // The extra fan for a gang-kai win comes from hutype2, tested in order LQD1 (16), DSY
            // (8), JYS (4), otherwise 2. The same ladder is used for qiang-gang and gang-pao
            // below.
            if ((hutype2 & HFO_LQD1) > 0)//龙七对自摸杠开
            {
                hufanshu[index].Add((byte)(huazhufan));
            }
            else if ((hutype2 & HFO_DSY) > 0)
            {
                hufanshu[index].Add(8);
            }
            else if ((hutype2 & HFO_JYS) > 0)
            {
                hufanshu[index].Add(4);
            }
            else
            {
                hufanshu[index].Add(2);
            }
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成杠上开花
                DayTaskWWW.Self.T24();
            }
            // A gang-kai win also marks this seat as the self-draw winner, overwriting any earlier
            // zimo.
            zimo = index;  //杠上开花计算自摸
        }

        if ((hutype1 & QIANGGANG) > 0)//抢杠和
        {
            huname[index].Add((string)GameString.cnString.Hu_QiangGang);
            if ((hutype2 & HFO_LQD1) > 0)//龙七对自摸杠开
            {
                hufanshu[index].Add((byte)(huazhufan));
            }
            else if ((hutype2 & HFO_DSY) > 0)
            {
                hufanshu[index].Add(8);
            }
            else if ((hutype2 & HFO_JYS) > 0)
            {
                hufanshu[index].Add(4);
            }
            else
            {
                hufanshu[index].Add(2);
            }
            // Robbing a gang counts as a discard win for the isdianpao flag, as gang-pao does
            // further down.
            isdianpao = true;
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成抢杠和
                DayTaskWWW.Self.T36();
            }
        }

        if ((hutype1 & KWX) > 0)//卡五星
        {
            huname[index].Add((string)GameString.cnString.Hu_KaWuXing);
            hufanshu[index].Add(2);
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成卡五星
                DayTaskWWW.Self.T27();
            }
        }

        if ((hutype1 & M4G1) > 0)//明四个一样
        {
            huname[index].Add((string)GameString.cnString.Hu_Ming + GameString.cnString.Hu_SiGuiYi);
            hufanshu[index].Add(2);
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成明四归一
                DayTaskWWW.Self.T28();
            }
        }

        // The three ming si-gui-yi bits share one name but give 2, 4 or 6 fan. The an bits below
        // give 4, 8 or 12. Several can be set together, and each adds its own pair.
        if ((hutype1 & M4G12) > 0)    //明四归一，明二刀真相，
        {
            huname[index].Add((string)GameString.cnString.Hu_Ming + GameString.cnString.Hu_SiGuiYi);
            hufanshu[index].Add(4);
        }

        if ((hutype1 & M4G13) > 0)    //明一刀真相，
        {
            huname[index].Add((string)GameString.cnString.Hu_Ming + GameString.cnString.Hu_SiGuiYi);
            hufanshu[index].Add(6);
        }

        if ((hutype1 & A4G1) > 0)     //暗四个一样
        {
            huname[index].Add((string)GameString.cnString.Hu_An + GameString.cnString.Hu_SiGuiYi);
            hufanshu[index].Add(4);
            if (index == 0 && !ishuangzhuang)
            {
                //统计完成暗四归一
                DayTaskWWW.Self.T32();
            }
        }

        if ((hutype1 & A4G12) > 0)    //暗四归一，暗二刀真相，
        {
            huname[index].Add((string)GameString.cnString.Hu_An + GameString.cnString.Hu_SiGuiYi);
            hufanshu[index].Add(8);
        }

        if ((hutype1 & A4G13) > 0)    //暗一刀真相，
        {
            huname[index].Add((string)GameString.cnString.Hu_An + GameString.cnString.Hu_SiGuiYi);
            hufanshu[index].Add(12);
        }

        if ((hutype1 & LIANGD) > 0)//亮倒
        {
            // Liangdao only sets the per-seat flag. It adds no name or fan here.
            isliangdao[index] = true;
        }

        if ((hutype1 & SZY1) > 0)//手抓一
        {
            huname[index].Add((string)GameString.cnString.Hu_ShouZhuaYi);
            hufanshu[index].Add(4);
            //统计完成手抓一
            if (index == 0 && !this.ishuangzhuang)
            {
                DayTaskWWW.Self.T31();
            }
        }

        if ((hutype1 & GANGPAO) > 0)//杠炮
        {
            huname[index].Add((string)GameString.cnString.Hu_GangShangPao);
            if ((hutype2 & HFO_LQD1) > 0)
            {
                hufanshu[index].Add((byte)(huazhufan));
            }
            else if ((hutype2 & HFO_DSY) > 0)
            {
                hufanshu[index].Add(8);
            }
            else if ((hutype2 & HFO_JYS) > 0)
            {
                hufanshu[index].Add(4);
            }
            else
            {
                hufanshu[index].Add(2);
            }
            if (index == 0 && !this.ishuangzhuang)
            {
                //统计完成杠上炮
                DayTaskWWW.Self.T38();
            }
            isdianpao = true;
        }

        // PiHu is only a fallback. It supplies 1 fan when no other name was added for this seat,
        // but the sound id is set either way.
        if ((hutype0 & HFO_WIN) > 0 || (hutype0 & HFO_PH) > 0)//屁胡
        {
            // Each later matching check overwrites the sound id, so priority runs from last to
            // first: DSY 74, XSY 75, QYS 72, KWX 73, any seven pairs 76, PPH 71, gang-pao 78,
            // gang-kai 77, PiHu 70. Example: PPH plus QYS gives 72. The id is not reset per seat,
            // so the last seat processed wins.
            huSoundId = 70;
            if (huname[index].Count == 0)
            {
                huname[index].Add((string)GameString.cnString.Hu_PiHu);
                hufanshu[index].Add(1);
            }
        }
        if ((hutype1 & GANGKAI) > 0)//杠开
        {
            huSoundId = 77;
        }
        if ((hutype1 & GANGPAO) > 0)//杠炮
        {
            huSoundId = 78;
        }
        if ((hutype0 & HFO_PPH) > 0)//碰碰胡
        {
            huSoundId = 71;
        }
        if ((hutype0 & HFO_QD) > 0 || (hutype0 & HFO_SYQD) > 0 ||
            (hutype0 & HFO_SLQD) > 0 || (hutype0 & HFO_LQD) > 0)//七对
        {
            huSoundId = 76;
        }
        if ((hutype1 & KWX) > 0)//卡五星
        {
            huSoundId = 73;
        }
        if ((hutype1 & HFO_QYS) > 0)//清一色
        {
            huSoundId = 72;
        }
        if ((hutype0 & HFO_XSY) > 0)//小三元
        {
            huSoundId = 75;
        }
        if ((hutype0 & HFO_DSY) > 0)//大三元
        {
            huSoundId = 74;
        }

        // Fans multiply, not add. Example: PengPengHu 2 and QingYiSe 4 give 1 × 2 × 4 = 8. An
        // empty list leaves the product at 1.
        int totalHuValue = 1;
        foreach (byte value in hufanshu[index])
        {
            totalHuValue *= value;
        }
        // The cap flag is only ever set to true here, never cleared, so it stays set for later
        // calls on the same seat.
        if (totalHuValue >= this.fengdinglevel)//封顶胡牌品种的计算结果暂存
        {
            isfengding[index] = true;
        }
        if (hufanshu[index].Count > 0)
        {
            // Allfanshu adds onto the seat's previous total, so calling Sethutype twice for one
            // seat doubles it. A seat with no names adds nothing, though its cap check above still
            // ran with a product of 1.
            Allfanshu[index] += totalHuValue;
        }
    }

    //给每玩家加描述
    public void AllAddAniString(byte index)
    {
        // Pushes every name and fan pair of the seat into the animation lists in order. It does
        // nothing if the lists are empty or their counts differ.
        if (huname[index].Count == hufanshu[index].Count && huname[index].Count > 0)
        {
            for (int i = 0; i < huname[index].Count; i++)
            {
                AddAniString(index, huname[index][i], hufanshu[index][i]);
            }
        }
    }

    //结算界面加动画输入
    public void AddAniString(byte index, string huname, byte fanshu)
    {
        //结算界面动画调整，去除加零操作，avatar显示有空缺先不管
        if (fanshu < 1)
        {
            // A fan below 1 still adds an entry to both lists, keeping ani0 and ani1 aligned with
            // hufanshu position by position.
            ani0[index].Add(string.Empty);
            ani1[index].Add(string.Empty);
        }
        else
        {
            ani0[index].Add(huname);
            ani1[index].Add(fanshu.ToString());
        }
    }
}

//牌桌中间
public class DeskPai : PaiArr
{
    /// <summary>
    /// The wall shown in the middle of the table. prefPai, keyPoint and the x/y/z offsets come from
    /// PaiArr. Start must have run before Init or Hide, which touch Laizipi.
    /// </summary>
    private Majiang Laizipi;//赖子牌
    public Majiang LaiziPi { get { return this.Laizipi; } }
    private List<Majiang> AllPai = new List<Majiang>();
    /// <summary>
    /// The next tile from the front of the draw order, or null before SetSaiziArr or once every
    /// tile is taken.
    /// </summary>
    public Majiang Head
    {
        get
        {
            if (PaiIndex.Count > 0)
            {
                return AllPai[PaiIndex[0]];
            }
            return null;
        }
    }

    /// <summary>
    /// The next tile from the back, using the same rule as the tail branch of Fapai. Example: with
    /// the order ending …, 32, 31, 30, the last two differ by 1, so Tail is 31. Once 31 is removed
    /// the order ends 32, 30, which differ by 2, so Tail is 30.
    /// </summary>
    public Majiang Tail
    {
        get
        {
            int count = PaiIndex.Count;
            if (count > 0)
            {
                if (((count - 2) > -1) && ((PaiIndex[count - 2] - PaiIndex[count - 1]) == 1))
                {
                    return AllPai[PaiIndex[count - 2]];
                }
                else
                {
                    return AllPai[PaiIndex[count - 1]];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 14 rows of 2 tiles on each of 3 sides gives 84 tiles. AllPai index = side × 28 + row × 2 +
    /// layer.
    /// </summary>
    private const int cnRowNum = 14;
    private const int cnLayerNum = 2;
    private Vector3[] allPaiPos = new Vector3[cnRowNum * cnLayerNum];//牌桌整个牌的位置
    private List<int> PaiIndex = new List<int>();

    /// <summary>
    /// Creates the tiles side by side and row by row, so the append order produces the index
    /// formula above. keyPoint needs at least three entries. Every side reuses the same 28 local
    /// positions under its own parent.
    /// </summary>
    void Start()
    {
        InitAllPos();
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < cnRowNum; j++)
            {
                for (int k = 0; k < cnLayerNum; k++)
                {
                    int index = j * cnLayerNum + k;
                    GameObject tempGo = (GameObject)GameObject.Instantiate(this.prefPai);
                    Majiang tempPai = tempGo.GetComponent<Majiang>();
                    tempPai.SetParent(this.keyPoint[i]);
                    tempPai.LocalPos = allPaiPos[index];
                    tempPai.Visible = false;
                    AllPai.Add(tempPai);
                }
            }
        }

        // The laizi tile is parented to the wall itself, not to a side, and starts hidden until
        // UpdateLaiziPos moves it.
        GameObject laiziGo = (GameObject)GameObject.Instantiate(this.prefPai);
        Laizipi = laiziGo.GetComponent<Majiang>();
        Laizipi.SetParent(this.transform);
        Laizipi.Visible = false;
    }

    //初始化牌位置
    private void InitAllPos()
    {
        // Computes the 28 local slot positions once. Each gets a jitter of up to ±0.03 along
        // zoffset, and since the jitter is drawn only here, all three sides share the same
        // pattern.
        for (int i = 0; i < cnRowNum; i++)
        {
            for (int j = 0; j < cnLayerNum; j++)
            {
                int index = i * cnLayerNum + j;
                allPaiPos[index] = xoffset * i + yoffset * j;
                allPaiPos[index] += zoffset * UnityEngine.Random.Range(-1f, 1f) * 0.03f;
            }
        }
    }

    //是否可见
    private bool visible = true;
    /// <summary>
    /// Hides every tile but re-enables tracking. The draw order is left as it was until the next
    /// SetSaiziArr.
    /// </summary>
    public void Init()
    {
        this.visible = true;
        Laizipi.Visible = false;
        foreach (Majiang piinstance in this.AllPai)
        {
            piinstance.Visible = false;
        }
    }

    /// <summary>
    /// After Hide, Fapai, SetSaiziArr, UpdateLaiziPos, SetLeftPai and FindPaiChangecol all return
    /// at once until Init is called.
    /// </summary>
    public void Hide()
    {
        this.visible = false;
        Laizipi.Visible = false;
        foreach (Majiang piinstance in this.AllPai)
        {
            piinstance.Visible = false;
        }
    }

    /// <summary>
    /// Shows all 84 tiles but changes neither the tracking flag nor the laizi tile.
    /// </summary>
    public void Show()
    {
        foreach (Majiang piinstance in this.AllPai)
        {
            piinstance.Visible = true;
        }
    }
    /// <summary>
    /// The arguments are not used. Reconnecting only hides the wall, which also stops tracking
    /// until Init.
    /// </summary>
    public void ReConncet(byte zhuangIdx, byte[] saizi, int leftpai, int ganpai, byte pizi)
    {
        this.Hide();
    }

    //摸执行
    public void Fapai(int num, bool ishead)
    {
        // Draws num tiles from the front (ishead) or the back, hiding each one and dropping it
        // from the draw order.
        if (!visible)
            return;
        if (ishead)
        {
            // All or nothing: if fewer than num tiles remain, nothing is removed.
            if (PaiIndex.Count >= num)
            {
                for (int i = 0; i < num; i++)
                {
                    AllPai[PaiIndex[0]].Visible = false;
                    PaiIndex.RemoveAt(0);
                }
            }
        }
        else
        {
            if (PaiIndex.Count >= num)
            {
                for (int i = 0; i < num; i++)
                {
                    int count = PaiIndex.Count;
                    // From the back, when the last two entries are an adjacent pair, the higher
                    // index of the pair (layer 1) is taken before its layer-0 partner.
                    if (((count - 2) > -1) && ((PaiIndex[count - 2] - PaiIndex[count - 1]) == 1))
                    {
                        AllPai[PaiIndex[count - 2]].Visible = false;
                        PaiIndex.RemoveAt(count - 2);
                    }
                    else
                    {
                        AllPai[PaiIndex[count - 1]].Visible = false;
                        PaiIndex.RemoveAt(count - 1);
                    }
                }
            }
        }
    }

    //吃碰杠执行
    public void Fapai(int indx)
    {
        // Removes the tile at a position in the draw order, not an AllPai index. An index past the
        // end is ignored.
        if (!visible)
        {
            return;
        }

        if (PaiIndex.Count > indx)
        {
            AllPai[PaiIndex[indx]].Visible = false;
            PaiIndex.RemoveAt(indx);
        }
    }

    //进入摸牌状态列出DesPai中剩余牌字符顺序
    public void SetSaiziArr(byte zhuangIdx, byte[] saizi)
    {
        if (!visible)
            return;

        // Rebuilds the draw order from the dealer seat and the dice: count is the sum of the
        // positive dice and minVal the smallest positive die. With no positive die, count is 0 and
        // minVal stays at its start value of 7.
        PaiIndex.Clear();
        byte count = 0;
        byte minVal = 7;

        foreach (byte val in saizi)
        {
            if (val > 0)
            {
                count += val;
                if (minVal > val)
                {
                    minVal = val;
                }
            }
        }

        // Example: dealer 0 with dice 3 and 5 gives count 8, dao = 7 % 3 = 1, start = 13 − 3 = 10,
        // idx = 28 + 20 + 1 = 49.
        int dao = (zhuangIdx + count - 1) % 3;
        int start = 13 - minVal;
        int idx = dao * cnRowNum * 2 + start * 2 + 1;
        // The front of the draw runs downward from idx to 0, then wraps from 83 down to idx + 1,
        // so the list covers all 84 tiles once. With idx 49 that is 49…0, 83…50.
        for (int i = idx; i > -1; i--)
        {
            PaiIndex.Add(i);
        }
        for (int i = 83; i > idx; i--)
        {
            PaiIndex.Add(i);
        }
    }

    //摸牌阶段赖子牌更换特效
    public void UpdateLaiziPos(bool playanim)
    {
        // Places the laizi tile at the back of the wall, and needs at least two tiles left in the
        // draw order.
        if (!visible)
            return;

        if (PaiIndex.Count > 0)
        {
            int count = PaiIndex.Count;
            if ((count - 2) > -1)
            {
                // When the back still holds a full pair, the laizi copies Tail's transform and
                // Tail plays its next animation.
                if ((PaiIndex[count - 2] - PaiIndex[count - 1]) == 1)
                {
                    Transform temp = Tail.transform;
                    LaiziPi.transform.position = temp.position;
                    LaiziPi.transform.rotation = temp.rotation;
                    if (playanim)
                        Tail.PlayAni(MjAni.mjNextAni, true);
                    else
                        Tail.PlayAni(MjAni.mjNextAni, true);
                }
                else
                {
                    // Otherwise the back tile stands alone, and the laizi takes the slot one index
                    // above it in AllPai, the partner already drawn. Example: order ending 32, 30
                    // puts it at tile 31's slot.
                    Transform temp = AllPai[PaiIndex[count - 1] + 1].transform;
                    LaiziPi.transform.position = temp.position;
                    LaiziPi.transform.rotation = temp.rotation;
                }
            }
        }
    }

    //摸牌阶段根据顺序获取桌面所剩牌
    public void SetLeftPai(List<byte> DeskPai)
    {
        // Assigns tile values in draw order through a coroutine, so the wall fills in over several
        // frames rather than at once.
        if (!visible)
            return;
        StartCoroutine(FenLeftPai(DeskPai));
    }

    IEnumerator FenLeftPai(List<byte> DeskPai)
    {
        int leng = DeskPai.Count;
        for (int i = 0; i < leng; i++)
        {
            // The i-th value goes to the i-th tile of the draw order. The list must not be longer
            // than the remaining draw order.
            AllPai[PaiIndex[i]].PaiVal = DeskPai[i];
            yield return 1;
        }
    }
    /// <summary>
    /// Only the laizi tile is checked: it is recoloured when its value equals val, and left alone
    /// otherwise.
    /// </summary>
    public void FindPaiChangecol(byte val)
    {
        if (!visible)
            return;
        if (this.Laizipi.PaiVal == val)
        {
            PaiArr.ChangeColor(this.Laizipi, MjColor.select);
        }
    }
}
