/*
 * Mirrors the local seat's tiles as count arrays indexed by tile value: hand counts its concealed
 * tiles, and seen counts tiles it knows are out, from its own deals and draws and from other
 * seats' operations. Each Check entry point first clears CurrOper, then adds options based on the
 * hand, the wildcard lists and GameRun.Self's liangdao state. Hu detection uses IsHu, a recursive
 * search for melds plus a pair with wildcards, and a hu becomes an option only after the server's
 * reply through AskHuCallBack. Getcanhu turns a hand into its winning tiles, which feed the ting
 * lists and the liangdao, anpu and gang checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// Table rules for the local player (seat index 0): keeps its hand and melds, the tiles seen, the
// wildcards, and works out its options (peng, gangs, hu, ting, liangdao, anpu) for GameRun and uiGameOper.
public class MJHelper
{
    // The tiles in play: DeskPai's wall has 84 places = 21 kinds x 4: dragons 5-7, tiao 10-18, tong 32-40.
    static readonly byte[] Tiles = new byte[] { 5, 6, 7, 10, 11, 12, 13, 14, 15, 16, 17, 18, 32, 33, 34, 35, 36, 37, 38, 39, 40 };

    public List<PlayerOper> CurrOper = new List<PlayerOper>();
    /// <summary>
    /// Slot 0 receives the local hand's winning tiles after each own discard, or null when the hand
    /// is not ready; this class never touches slots 1 and 2.
    /// </summary>
    public List<byte>[] CurrCanhuPai = new List<byte>[3];
    public bool IsAskingHu { get; private set; }
    public byte QueHuase;

    /// <summary>
    /// Sized 46 so that any tile value up to 45 indexes directly; the scanning loops start at 1.
    /// </summary>
    int[] hand = new int[46], seen = new int[46];
    List<PlayerOper> melds = new List<PlayerOper>();
    List<byte> laizi = new List<byte>(), gangPai = new List<byte>();
    PlayerOper asking;
    /// <summary>
    /// First tile of the last dealt batch; CheckOperZimo names it as the hu tile when there is no
    /// draw.
    /// </summary>
    byte firstPai;

    public void Init()
    {
        Array.Clear(hand, 0, 46);
        Array.Clear(seen, 0, 46);
        melds.Clear();
        laizi.Clear();
        gangPai.Clear();
        CurrOper.Clear();
        CurrCanhuPai = new List<byte>[3];
        IsAskingHu = false;
    }

    public void AddPai(List<byte> pais)
    {
        foreach (byte p in pais) { hand[p]++; seen[p]++; }
        // pais must not be empty, because pais[0] is read here.
        firstPai = pais[0];
    }

    /// <summary>
    /// The tile is counted in both arrays whatever oper is.
    /// </summary>
    public void AddPai(PaiOper oper, byte pai)
    {
        hand[pai]++;
        seen[pai]++;
    }

    public void SetLaizi(List<byte> laiziArr, List<byte> gangArr)
    {
        // Copies are kept, so later changes to the caller's lists do not affect them.
        laizi = new List<byte>(laiziArr);
        gangPai = new List<byte>(gangArr);
    }

    // Tiles that leave the actor's hand for an operation on pai.
    static int[] FromHand(PaiOper oper, byte pai)
    {
        // For every chi, pai is the lowest tile of the run: with pai 10, CHI_L removes 11 and 12,
        // CHI_M removes 10 and 12, and CHI_R removes 10 and 11. Unlisted operations move nothing.
        switch (oper)
        {
            case PaiOper.OPER_CHUPAI: case PaiOper.OPER_BGANG: case PaiOper.OPER_PIZI: case PaiOper.OPER_LAIZIG: case PaiOper.OPER_BUHUA: return new int[] { pai };
            case PaiOper.OPER_PENG: return new int[] { pai, pai };
            case PaiOper.OPER_MGANG: return new int[] { pai, pai, pai };
            case PaiOper.OPER_AGANG: return new int[] { pai, pai, pai, pai };
            case PaiOper.OPER_CHI_L: return new int[] { pai + 1, pai + 2 };
            case PaiOper.OPER_CHI_M: return new int[] { pai, pai + 2 };
            case PaiOper.OPER_CHI_R: return new int[] { pai, pai + 1 };
        }
        return new int[0];
    }

    public void Oper(byte playerIdx, PaiOper oper, byte pai, byte hold)
    {
        foreach (int t in FromHand(oper, pai))
        {
            // Own operations take tiles out of the hand; other seats' tiles become visible, so
            // they add to seen instead.
            if (playerIdx == 0) hand[t]--; else seen[t]++;
        }
        if (playerIdx != 0) return;
        // Melds are recorded for the CHI_L..AGANG range, a check that depends on the PaiOper
        // declaration order.
        if (oper == PaiOper.OPER_CHUPAI) CurrCanhuPai[0] = Getcanhu(hand);
        else if (oper >= PaiOper.OPER_CHI_L && oper <= PaiOper.OPER_AGANG) AddMeld(oper, pai);
    }

    public void Re_Oper(byte playerIdx, PaiOper oper, byte pai, int hold)
    {
        // Restores another seat's past operation: only seen grows.
        foreach (int t in FromHand(oper, pai)) seen[t]++;
    }

    public void ReConncet(List<byte> laiziArr, List<byte> gangArr, List<byte> myHand, List<byte> myCpg, List<PaiOper> myCpgOper)
    {
        // A null laiziArr keeps the current wildcard and gang lists.
        if (laiziArr != null) SetLaizi(laiziArr, gangArr);
        Array.Clear(hand, 0, 46);
        melds.Clear();
        AddPai(myHand);
        // myCpg and myCpgOper are paired by index, so myCpgOper needs at least myCpg.Count
        // entries.
        for (int i = 0; i < myCpg.Count; i++) AddMeld(myCpgOper[i], myCpg[i]);
    }

    void AddMeld(PaiOper oper, byte pai)
    {
        // An added gang upgrades the matching peng in place, so the meld count stays the same;
        // without such a peng it is stored as a new meld.
        PlayerOper peng = melds.Find(m => m.Oper == PaiOper.OPER_PENG && m.Pai == pai);
        if (oper == PaiOper.OPER_BGANG && peng != null) peng.Oper = oper;
        else melds.Add(new PlayerOper(0, oper, pai));
    }

    bool HasPeng(int pai) { return melds.Exists(m => m.Oper == PaiOper.OPER_PENG && m.Pai == pai); }

    void Begin()
    {
        CurrOper.Clear();
        IsAskingHu = false;
    }

    void Add(PaiOper oper, byte pai) { CurrOper.Add(new PlayerOper(0, oper, pai)); }

    // A hu shape was found: the server decides (4_22); until its answer a pass stands in for the hu.
    void AskHu(byte pai)
    {
        // The same object stays in CurrOper, so AskHuCallBack can turn it into a HU or remove it.
        asking = new PlayerOper(0, PaiOper.OPER_GUO, pai);
        CurrOper.Add(asking);
        IsAskingHu = true;
        GameMsg.Self.SendMsg_4_22();
    }

    public void AskHuCallBack(byte isAnGang, long typefen, long gangfen, long hupai)
    {
        // Begin clears this flag, so a reply that arrives after a newer check is dropped.
        if (!IsAskingHu) return;
        IsAskingHu = false;
        if (hupai > 0) asking.Oper = PaiOper.OPER_HU;
        else CurrOper.Remove(asking);
    }

    int[] With(int[] c, int pai, int n)
    {
        // Works on a copy, so probing never changes the caller's counts.
        int[] r = (int[])c.Clone();
        r[pai] += n;
        return r;
    }

    // Another player's discard.
    public void CheckOper(Majiang dachu, int leftNum)
    {
        Begin();
        byte p = dachu.PaiVal;
        // Once the local seat has declared liangdao, only the gangs listed in LiangcanGang are
        // offered, never a peng.
        if (GameRun.Self.Liangdao[0])
        {
            if (leftNum > 0 && GameRun.Self.LiangcanGang.Contains(p)) Add(PaiOper.OPER_MGANG, p);
        }
        else if (!laizi.Contains(p) && hand[p] >= 2)
        {
            // Reached only for a non-wildcard held two or more times; a third copy also allows a
            // melded gang, but only while tiles remain in the wall.
            Add(PaiOper.OPER_PENG, p);
            if (hand[p] == 3 && leftNum > 0) Add(PaiOper.OPER_MGANG, p);
        }
        // The discard is added to a copy of the hand, so a 13-tile hand becomes 14 and is tested
        // as a whole.
        if (IsHu(With(hand, p, 1))) AskHu(p);
    }

    // After the local player's own chi/peng: gangs and ready discards, no hu.
    public void CheckOperNoHu(int leftNum)
    {
        Begin();
        TurnOpers(leftNum);
    }

    // Another player's added gang: robbing it.
    public void CheckOperQG(Majiang bgangPai)
    {
        Begin();
        byte p = bgangPai.PaiVal;
        if (IsHu(With(hand, p, 1))) AskHu(p);
    }

    // The local player's draw (moPai 0: its turn without a draw).
    public void CheckOperZimo(byte moPai, int leftNum)
    {
        Begin();
        // The draw is added only when the hand is not already at 3n+2 tiles; for example, 13 plus
        // the draw makes 14, while a hand already at 14 keeps its count.
        if (moPai != 0 && hand.Sum() % 3 != 2) AddPai(PaiOper.OPER_FAPAI, moPai);
        // After liangdao, each allowed gang is an added gang if a peng of that tile exists, and a
        // concealed gang otherwise.
        if (!GameRun.Self.Liangdao[0]) TurnOpers(leftNum);
        else if (leftNum > 0)
            foreach (byte t in GameRun.Self.LiangcanGang) Add(HasPeng(t) ? PaiOper.OPER_BGANG : PaiOper.OPER_AGANG, t);
        // The hand already holds the drawn tile, so IsHu checks it directly.
        if (IsHu(hand)) AskHu(moPai != 0 ? moPai : firstPai);
    }

    // The last tile of the wall: only hu or pass.
    public void CheckHaidinao(byte pai)
    {
        Begin();
        if (IsHu(hand)) AskHu(pai);
    }

    void TurnOpers(int leftNum)
    {
        // With leftNum 0 the loop never runs, so no gang of any kind is offered, but the ting list
        // below is still built.
        for (byte t = 1; t < 46 && leftNum > 0; t++)
        {
            if (hand[t] == 0) continue;
            // The order of the checks matters: wildcard and gang tiles are offered only as their
            // special operations, even when four are held.
            if (laizi.Contains(t)) Add(PaiOper.OPER_LAIZIG, t);
            else if (gangPai.Contains(t)) Add(PaiOper.OPER_PIZI, t);
            else if (hand[t] == 4) Add(PaiOper.OPER_AGANG, t);
            else if (HasPeng(t) && !GameRun.Self.notBugang.Contains(t)) Add(PaiOper.OPER_BGANG, t);
        }
        PlayerOper ting = new PlayerOper(0, PaiOper.OPER_TING, 0);
        ting.tingPaiDic = new Dictionary<byte, List<byte>>();
        for (byte d = 1; d < 46; d++)
        {
            // Each held tile is tried as a discard; when the remainder is ready, that tile maps to
            // its winning tiles.
            List<byte> w = hand[d] > 0 ? Getcanhu(With(hand, d, -1)) : null;
            if (w != null) ting.tingPaiDic[d] = w;
        }
        // Ting, with pai 0, is added only when at least one discard leaves a ready hand.
        if (ting.tingPaiDic.Count > 0) CurrOper.Add(ting);
    }

    // Liangdao: possible when some discard leaves a ready hand.
    public void Checkliangdao()
    {
        GameRun g = GameRun.Self;
        g.canliangdao = false;
        g.canAnpu.Clear();
        g.Ancandachu.Clear();
        // Requires 3n+2 tiles, the count just before a discard, and no liangdao declared yet.
        if (g.Liangdao[0] || hand.Sum() % 3 != 2) return;
        // With empty selections, canAnpu gets every eligible triplet and Ancandachu gets every
        // ready discard with nothing hidden.
        FillAnpu(new List<byte>());
        FillDachu(new List<byte>());
        g.canliangdao = g.Ancandachu.Count > 0;
        if (g.canliangdao) Add(PaiOper.OPER_LIANGDAO, 0);
    }

    public void CanAnpu() { FillAnpu(GameRun.Self.Anpu); }

    public void CheckAnpuafter() { FillDachu(GameRun.Self.Anpu); }

    // canAnpu: the chosen triplets plus each further concealed triplet that can be hidden with them.
    void FillAnpu(List<byte> sel)
    {
        List<byte> c = GameRun.Self.canAnpu;
        c.Clear();
        // Distinct keeps a repeated selection from listing a triplet twice.
        c.AddRange(sel.Distinct());
        for (byte t = 1; t < 46; t++)
            if (hand[t] >= 3 && !laizi.Contains(t) && !c.Contains(t) && Discards(sel.Concat(new byte[] { t })).Count > 0) c.Add(t);
    }

    void FillDachu(List<byte> sel)
    {
        GameRun.Self.Ancandachu.Clear();
        GameRun.Self.Ancandachu.AddRange(Discards(sel));
    }

    // Discards that leave a ready hand whose winning tiles stay the same with the triplets sel hidden.
    List<int> Discards(IEnumerable<byte> sel)
    {
        List<int> r = new List<int>();
        for (int d = 1; d < 46; d++)
        {
            if (hand[d] == 0) continue;
            int[] rest = With(hand, d, -1);
            List<byte> w = Getcanhu(rest);
            bool ok = w != null;
            foreach (byte s in sel.Distinct())
            {
                // Each hidden triplet needs three copies left after the discard, and it is removed
                // from rest before the second Getcanhu.
                ok &= rest[s] >= 3;
                rest[s] -= 3;
            }
            // With nothing hidden, any ready discard counts; otherwise the winning tiles must stay
            // the same once the triplets are removed.
            if (ok && (sel.Any() ? Same(Getcanhu(rest), w) : true)) r.Add(d);
        }
        return r;
    }

    /// <summary>
    /// The comparison is order-sensitive; both lists come from Getcanhu, which walks Tiles in one
    /// fixed order.
    /// </summary>
    static bool Same(List<byte> a, List<byte> b) { return a != null && b != null && a.SequenceEqual(b); }

    // After liangdao only gangs that keep the winning tiles are allowed.
    public void CheckLiangGang(bool isMo, byte pai)
    {
        List<byte> g = GameRun.Self.LiangcanGang;
        g.Clear();
        // After a draw, the drawn tile is taken out so the check sees the hand as it was before
        // the draw.
        int[] fixedHand = isMo ? With(hand, pai, -1) : hand;
        // A drawn tile that matches a peng may become an added gang unless notBugang lists it;
        // otherwise three copies must be removable without changing the winning tiles.
        if (isMo && HasPeng(pai) && !GameRun.Self.notBugang.Contains(pai)) g.Add(pai);
        else if (fixedHand[pai] == 3 && Same(Getcanhu(With(fixedHand, pai, -3)), Getcanhu(fixedHand))) g.Add(pai);
    }

    public bool CheckPaicount(byte pai, int n)
    {
        // A peng counts as two extra copies; for example, one in hand plus a peng gives 3.
        return hand[pai] + (HasPeng(pai) ? 2 : 0) >= n;
    }

    public List<byte> Getcanhu(sbyte[] countByTile)
    {
        // Negative counts are clamped to 0 before the search.
        return Getcanhu(countByTile.Select(x => Math.Max(0, (int)x)).ToArray());
    }

    List<byte> Getcanhu(int[] c)
    {
        // Only values in Tiles are tried, and a tile already held four times is skipped; null
        // means there is no winning tile.
        List<byte> r = Tiles.Where(t => c[t] < 4 && IsHu(With(c, t, 1))).ToList();
        return r.Count > 0 ? r : null;
    }

    public int GetDeskNoShow(byte pai)
    {
        // Own seen plus the open tiles of seats 1 and 2 that have declared liangdao; for example,
        // seen 2 plus one in an open hand leaves 1 unseen.
        int n = seen[pai];
        for (int i = 1; i < 3; i++)
            if (GameRun.Self.Liangdao[i] && GameRun.Self.playerSeePai[i] != null) n += Math.Max(0, (int)GameRun.Self.playerSeePai[i][pai]);
        return Math.Max(0, 4 - n);
    }

    // A winning hand: 3n+2 concealed tiles forming melds and a pair, or seven pairs (14 tiles);
    // each wildcard stands for any tile.
    bool IsHu(int[] counts)
    {
        int[] c = (int[])counts.Clone();
        // Wildcards are pulled out of the counts as free jokers, while total still includes them.
        int total = c.Sum(), lz = 0;
        if (total % 3 != 2) return false;
        foreach (byte t in laizi.Distinct()) { lz += c[t]; c[t] = 0; }
        // Seven pairs: each odd count needs one wildcard, so 14 tiles with three odd counts pass
        // when there are three wildcards.
        if (total == 14 && c.Count(x => x % 2 == 1) <= lz) return true;
        // Two wildcards can form the pair by themselves.
        if (lz >= 2 && Melds(c, lz - 2)) return true;
        for (int t = 1; t < 46; t++)
        {
            if (c[t] == 0) continue;
            // The pair uses up to two copies of t, and wildcards fill the gap; a single t uses one
            // wildcard, leaving lz-1 for melds.
            int k = Math.Min(c[t], 2);
            if (2 - k > lz) continue;
            c[t] -= k;
            bool ok = Melds(c, lz - 2 + k);
            c[t] += k;
            if (ok) return true;
        }
        return false;
    }

    // Suit number of a tile (0 for honours): tiao 10-18, wan 21-29, tong 32-40.
    static int Suit(int v) { return v >= 10 && v <= 40 && (v - 10) % 11 < 9 ? (v - 10) / 11 + 1 : 0; }

    static bool Melds(int[] c, int lz)
    {
        // The lowest remaining tile is always resolved first, either as a triplet with wildcards
        // filling missing copies or as part of a run that contains it.
        int t = 1;
        while (t < 46 && c[t] == 0) t++;
        // With no real tiles left, the remaining wildcards must form whole triplets.
        if (t == 46) return lz % 3 == 0;
        int k = Math.Min(c[t], 3);
        if (3 - k <= lz)
        {
            c[t] -= k;
            bool ok = Melds(c, lz - 3 + k);
            c[t] += k;
            if (ok) return true;
        }
        // s ranges over runs s..s+2 that contain t; positions below t are empty and must come from
        // wildcards, so t=12 with s=10 needs two.
        for (int s = t - 2; s <= t; s++)
        {
            // Both ends must share a numbered suit, so runs never cross suits or use honours.
            if (Suit(s) == 0 || Suit(s) != Suit(s + 2)) continue;
            int need = 0;
            bool[] used = new bool[3];
            for (int i = 0; i < 3; i++)
            {
                used[i] = s + i >= t && c[s + i] > 0;
                if (used[i]) c[s + i]--; else need++;
            }
            bool ok = need <= lz && Melds(c, lz - need);
            for (int i = 0; i < 3; i++) if (used[i]) c[s + i]++;
            if (ok) return true;
        }
        return false;
    }
}
