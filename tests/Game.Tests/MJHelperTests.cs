/*
 * Exercises MJHelper's hand rules through a fresh GameRun installed as the static instance:
 * self-drawn wins, peng and gang offers, robbing a gang, waiting tiles, liangdao with anpu, and
 * the server question for a win. Hands are written as space-separated tile numbers. Deal resets
 * the helper, optionally sets one laizi tile, and adds the hand. Offers are read back from
 * CurrOper as "OPER:tile" text. A possible win sets IsAskingHu rather than adding OPER_HU, which
 * is only added through AskHuCallBack.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// MJHelper's rules, through GameRun.Self (tiles: dragons 5-7, tiao 10-18, tong 32-40).
[Collection("GameRun")]
public class MJHelperTests
{
    readonly GameRun run;
    readonly MJHelper mj;

    public MJHelperTests()
    {
        run = new GameObject().AddComponent<GameRun>();
        // Replaces the private static self so code reaching GameRun.Self uses this run's
        // notBugang, Liangdao and anpu lists, fresh for each test.
        typeof(GameRun).GetField("self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, run);
        if (GameMsg.Self == null) new GameObject().AddComponent<GameMsg>();
        if (Desk.Players[0] == null) Desk.Players[0] = new Player();
        mj = run.mjHelper;
    }

    static List<byte> T(string s) { return s.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(byte.Parse).ToList(); }

    static Majiang Mj(byte v)
    {
        Majiang m = new GameObject().AddComponent<Majiang>();
        // A discarded tile is passed as a Majiang component, so its private paiVal is set through
        // reflection.
        typeof(Majiang).GetField("paiVal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, v);
        return m;
    }

    /// <summary>
    /// Lists offers in CurrOper order, leaving out the given kinds; e.g. "OPER_PENG:10
    /// OPER_MGANG:10".
    /// </summary>
    string Opers(params PaiOper[] skip) { return string.Join(" ", mj.CurrOper.Where(o => !skip.Contains(o.Oper)).Select(o => o.Oper + ":" + o.Pai)); }

    void Deal(string hand, byte laizi = 0)
    {
        mj.Init();
        if (laizi != 0) mj.SetLaizi(new List<byte> { laizi }, new List<byte>());
        mj.AddPai(T(hand));
    }

    /// <summary>
    /// The first pair of rows is three runs, a dragon triplet and a pair of 16, against a hand with
    /// an unmatched 16 and 17. Next come seven pairs, including four 10s counted as two pairs, and
    /// a failing case with 7 and 6 unmatched. With laizi 5, the wild completes 10 11 into a run or
    /// pairs the single 7, but one wild cannot fix both 17 and 18, or both 7 and 18.
    /// </summary>
    [Theory]
    [InlineData("10 11 12 13 14 15 32 33 34 5 5 5 16 16", 0, true)]
    [InlineData("10 11 12 13 14 15 32 33 34 5 5 5 16 17", 0, false)]
    [InlineData("10 10 12 12 14 14 32 32 35 35 5 5 7 7", 0, true)]
    [InlineData("10 10 10 10 14 14 32 32 35 35 5 5 7 7", 0, true)]
    [InlineData("10 10 12 12 14 14 32 32 35 35 5 5 7 6", 0, false)]
    [InlineData("10 11 5 32 33 34 36 36 36 38 39 40 17 17", 5, true)]
    [InlineData("10 11 5 32 33 34 36 36 36 38 39 40 17 18", 5, false)]
    [InlineData("10 10 12 12 14 14 32 32 35 35 6 6 7 5", 5, true)]
    [InlineData("10 10 12 12 14 14 32 32 35 35 6 6 7 18", 5, false)]
    public void SelfDrawnWinningHandAsksServer(string hand, byte laizi, bool wins)
    {
        Deal(hand, laizi);
        mj.CheckOperZimo(0, 20);
        // A win is not offered directly; it only raises IsAskingHu.
        Assert.Equal(wins, mj.IsAskingHu);
    }

    [Theory]
    [InlineData("10 10 12 13 14 32 33 34 35 36 37 5 6", 10, 20, "OPER_PENG:10")]
    [InlineData("10 10 10 13 14 32 33 34 35 36 37 5 6", 10, 20, "OPER_PENG:10 OPER_MGANG:10")]
    [InlineData("10 10 10 13 14 32 33 34 35 36 37 5 6", 10, 0, "OPER_PENG:10")]
    [InlineData("10 10 12 13 14 32 33 34 35 36 37 5 6", 18, 20, "")]
    public void DiscardOffersPengAndGang(string hand, byte pai, int left, string expected)
    {
        Deal(hand);
        mj.CheckOper(Mj(pai), left);
        Assert.Equal(expected, Opers());
        Assert.False(mj.IsAskingHu);
    }

    [Theory]
    [InlineData("10 10 13 14 15 32 33 34 35 36 37 5 6", true, 10, 20, "OPER_BGANG:10")]
    [InlineData("10 10 10 14 15 32 33 34 35 36 37 5 6", true, 7, 20, "")]
    [InlineData("10 10 13 14 15 32 33 34 35 36 37 5 6", true, 10, 0, "")]
    [InlineData("10 10 10 13 14 32 33 34 35 36 37 5 6", false, 10, 20, "OPER_AGANG:10")]
    public void DrawOffersGangButNoBugangAfterAPengThatHeldThree(string hand, bool peng, byte draw, int left, string expected)
    {
        Deal(hand);
        // Pengs 10 and discards 6. If the hand still holds a 10 afterwards, 10 goes into
        // notBugang. Row two keeps that spare 10 and expects no OPER_BGANG on drawing 7.
        if (peng)
        {
            mj.Oper(0, PaiOper.OPER_PENG, 10, 0);
            if (mj.CheckPaicount(10, 3)) run.notBugang.Add(10);
            mj.Oper(0, PaiOper.OPER_CHUPAI, 6, 0);
        }
        mj.AddPai(PaiOper.OPER_FAPAI, draw);
        mj.CheckOperZimo(draw, left);
        // Ting offers are left out so only the gang offers are compared.
        Assert.Equal(expected, Opers(PaiOper.OPER_TING));
    }

    [Theory]
    [InlineData(16, true)]
    [InlineData(13, true)]
    [InlineData(17, false)]
    public void RobbingAGang(byte pai, bool hu)
    {
        Deal("10 11 12 13 14 15 32 33 34 5 5 5 16");
        mj.CheckOperQG(Mj(pai));
        Assert.Equal(hu, mj.IsAskingHu);
    }

    [Theory]
    [InlineData("10 11 12 13 14 15 32 33 34 5 5 5 16", "10 13 16")]
    [InlineData("10 11 12 32 33 34 35 36 37 5 5 5 18", "18")]
    [InlineData("11 12 32 32 32 33 34 35 36 37 38 6 6", "10 13")]
    [InlineData("10 10 12 12 14 14 32 32 35 35 5 5 7", "7")]
    [InlineData("10 12 14 16 18 32 34 36 38 40 5 6 7", null)]
    public void GetcanhuListsWinningTiles(string shown, string expected)
    {
        mj.Init();
        // Counts are indexed by tile number, and the 46 slots cover tiles 0 to 45.
        sbyte[] cnt = new sbyte[46];
        foreach (byte t in T(shown)) cnt[t]++;
        List<byte> r = mj.Getcanhu(cnt);
        Assert.Equal(expected, r == null ? null : string.Join(" ", r));
    }

    [Fact]
    public void LiangdaoOffersReadyDiscardsAndUnrelatedTripletsForAnpu()
    {
        // Discarding 7 leaves 10 10 10 11, which waits on 11 (10 10 10 plus a pair of 11) and 12
        // (a pair of 10 plus 10 11 12). Triplets 5 and 10 are offered for anpu; choosing 10 moves
        // it first and leaves only 11 as a discard.
        Deal("10 10 10 11 32 33 34 35 36 37 5 5 5 7");
        mj.CheckOperZimo(0, 20);
        mj.Checkliangdao();
        Assert.True(run.canliangdao);
        Assert.Contains(mj.CurrOper, o => o.Oper == PaiOper.OPER_LIANGDAO);
        Dictionary<byte, List<byte>> ting = mj.CurrOper.Single(o => o.Oper == PaiOper.OPER_TING).tingPaiDic;
        Assert.Equal(new byte[] { 7, 11 }, ting.Keys.OrderBy(k => k));
        Assert.Equal(new byte[] { 11, 12 }, ting[7]);
        Assert.Equal(new[] { 7, 11 }, run.Ancandachu);
        Assert.Equal(new byte[] { 5, 10 }, run.canAnpu);
        run.Anpu.Add(10);
        mj.CanAnpu();
        Assert.Equal(new byte[] { 10, 5 }, run.canAnpu);
        mj.CheckAnpuafter();
        Assert.Equal(new[] { 11 }, run.Ancandachu);

        // A hand with no ready discard offers neither liangdao nor anything else.
        Deal("10 12 14 16 18 32 34 36 38 40 5 6 7 7");
        mj.CheckOperZimo(0, 20);
        mj.Checkliangdao();
        Assert.False(run.canliangdao);
        Assert.Empty(mj.CurrOper);
    }

    [Theory]
    [InlineData(false, 5, "OPER_MGANG:5")]
    [InlineData(false, 10, "")]
    [InlineData(true, 5, "OPER_AGANG:5")]
    [InlineData(true, 10, "")]
    public void AfterLiangdaoOnlyGangsKeepingTheWait(bool isMo, byte pai, string expected)
    {
        Deal("10 10 10 11 32 33 34 35 36 37 5 5 5");
        // Marks seat 0 as having shown its hand.
        run.Liangdao[0] = true;
        if (isMo)
        {
            mj.AddPai(PaiOper.OPER_FAPAI, pai);
            mj.CheckLiangGang(true, pai);
            mj.CheckOperZimo(pai, 20);
        }
        else
        {
            mj.CheckLiangGang(false, pai);
            mj.CheckOper(Mj(pai), 20);
        }
        Assert.Equal(expected, Opers());
    }

    [Theory]
    [InlineData(0L, "OPER_PENG:16")]
    [InlineData(3L, "OPER_PENG:16 OPER_HU:16")]
    public void AskHuCallBackEndsTheQuestion(long hupai, string expected)
    {
        // With pairs of 5 and 16, a discarded 16 both completes a win and allows a peng.
        Deal("10 11 12 13 14 15 32 33 34 5 5 16 16");
        mj.CheckOper(Mj(16), 20);
        Assert.True(mj.IsAskingHu);
        Assert.DoesNotContain(mj.CurrOper, o => o.Oper == PaiOper.OPER_HU);
        // The first answer decides: a non-zero hupai adds OPER_HU for 16, zero adds nothing, and
        // the second call with 1 changes nothing once the question has ended.
        mj.AskHuCallBack(0, 0, 0, hupai);
        mj.AskHuCallBack(0, 0, 0, 1);
        Assert.False(mj.IsAskingHu);
        Assert.Equal(expected, Opers());
    }
}
