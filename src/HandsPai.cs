/*
 * Keeps the on-screen hand tiles for three seats on a mahjong table and changes them as game
 * events arrive. Start builds a fixed pool of 14 Majiang objects per seat, and no other code here
 * adds or removes them, so holding a tile means its object is visible and using it means hiding
 * it. Seat 0 is the local player, whose tiles carry real values, colours and click events. For
 * seats 1 and 2, values are filled in mostly when hands are revealed. Slot 0 of each list is drawn
 * apart as the separate tile, and the sorts place visible tiles at the high slots. Several methods
 * read shared flags on GameRun.Self (Liangdao, Anpu, Ancandachu, isReconcet, currDeskData), and
 * Start must run before any other method touches AllPai.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HandsPai : PaiArr
{
    /// <summary>
    /// Raised with the tile and the int from any seat-0 tile's own eventPai, which Start wires only
    /// for seat 0, so other seats' tiles never reach listeners.
    /// </summary>
    public event MjClick eventsHandsPai;
    private const int cnPaiNum = 14;

    /// <summary>
    /// One list per seat, indexed by player index. Each list holds exactly 14 tiles after Start,
    /// and the sorts reorder these same objects in place. Slot 0 is the tile shown apart from the
    /// rest of the hand.
    /// </summary>
    private List<Majiang>[] AllPai = new List<Majiang>[3];
    /// <summary>
    /// Local positions by slot, shared by all three seats. Slot i is always moved to allPaiPos[i]
    /// after a sort, so list order and on-screen order match.
    /// </summary>
    private Vector3[] allPaiPos = new Vector3[cnPaiNum];


    public List<Majiang> MyPaiArr { get { return AllPai[0]; } }

    /// <summary>
    /// True when the visible count leaves a remainder of 2 mod 3, such as 14, 11, 8, 5 or 2 tiles.
    /// A hand of 13, 10 and so on gives false.
    /// </summary>
    public bool CanChupai { get { return GetHandsPaiIndex(0).Count % 3 == 2; } }

    /// <summary>
    /// Changes only seat 0's visible tiles. Hidden ones keep whatever EventsEnable they had, which
    /// matters when they are shown again later.
    /// </summary>
    public void OpenEvents(bool val)
    {
        foreach (var item in AllPai[(int)0])
        {
            if (item.Visible)
                item.EventsEnable = val;
        }
    }

    /// <summary>
    /// Returns a fixed slot per seat: 3 for seat 0, 5 for seat 1, 4 for seat 2 and 7 for any other
    /// index. This is the same for any hand content.
    /// </summary>
    public Majiang GetHupaiLookAt(byte playerindex)
    {
        if (playerindex == 0)
            return AllPai[playerindex][3];

        if (playerindex == 1)
            return AllPai[playerindex][5];

        if (playerindex == 2)
            return AllPai[playerindex][4];

        return AllPai[playerindex][7];
    }

    // Use this for initialization
    void Start()
    {
        // The lists must exist before the loop below adds to them, and InitAllPos must fill
        // allPaiPos before LocalPos reads it.
        for (int j = 0; j < 3; j++)
        {
            AllPai[j] = new List<Majiang>();
        }
        InitAllPos();
        for (int j = 0; j < 3; j++)
        {

            for (int i = 0; i < cnPaiNum; i++)
            {
                GameObject go = (GameObject)Instantiate(prefPai);
                Majiang mj = go.GetComponent<Majiang>();
                mj.SetParent(keyPoint[j]);
                mj.LocalPos = allPaiPos[i];
                mj.Visible = false;
                // Only seat 0's tiles forward clicks, through myPaiEvents to eventsHandsPai.
                if (j == 0)
                {
                    mj.eventPai += new MjClick(myPaiEvents);
                }
                AllPai[j].Add(mj);
            }
        }
    }

    /// <summary>
    /// Checks eventsHandsPai for null before calling it, so a click with no subscriber does
    /// nothing.
    /// </summary>
    private void myPaiEvents(Majiang val1, int val2)
    {
        if (eventsHandsPai != null)
            eventsHandsPai(val1, val2);
    }

    // 产生每张牌的坐标位置，进入游戏时候的手牌位置
    private void InitAllPos()
    {
        for (int i = 0; i < cnPaiNum; i++)
        {
            // Slots 1 to 13 step toward zero: with cnPaiNum 14, slot 1 is at -13 * xoffset and
            // slot 13 at -1 * xoffset. Slot 0 is then placed on the other side at +0.5 * xoffset,
            // a gap of 1.5 offsets from slot 13, which sets the drawn tile apart.
            allPaiPos[i] = (i - cnPaiNum) * PaiArr.xoffset;
            if (i == 0)
            {
                allPaiPos[i] = 0.5f * PaiArr.xoffset;
            }
        }
    }

    // 洗牌完毕之后发牌
    public void Init()
    {
        // Puts every tile of every seat back at its slot position and hides it, so a new round
        // starts from empty hands without creating new objects.
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < cnPaiNum; i++)
            {
                AllPai[j][i].SetLocalPos(allPaiPos[i]);
                AllPai[j][i].Visible = false;
            }
        }
    }

    //---------------------  打出一张牌  ----------------------
    public void Chupai(byte playerIndex, byte val)
    {
        // Seat 0 knows its values, so the first visible tile with that value is hidden. Any
        // matching hidden tile is skipped.
        if (playerIndex == 0)
        {
            // 找到对应打出那张牌，显示去掉即可
            for (int i = 0; i < AllPai[playerIndex].Count; i++)
            {
                if (AllPai[playerIndex][i].PaiVal == val && AllPai[playerIndex][i].Visible)
                {
                    AllPai[playerIndex][i].Visible = false;
                    PaiArr.ReColor();
                    break;
                }
            }
        }
        else
        {
            // After Liangdao a seat's discard is taken from slot 0 if it is showing; otherwise
            // nothing is hidden. Without Liangdao a random visible tile is hidden, because the
            // real value is not known here.
            if (GameRun.Self.Liangdao[playerIndex])
            {
                if (AllPai[playerIndex][0].Visible)
                {
                    AllPai[playerIndex][0].Visible = false;
                }
            }
            else
            {
                FindRndPaiHide(playerIndex, 1);
            }
        }
    }

    /// <summary>
    /// Returns the drawn tile in slot 0 when it is showing, otherwise slot 13, which after a sort
    /// is the highest visible tile.
    /// </summary>
    public Majiang GetMyHandRandomPai()
    {
        if (AllPai[0][0].Visible)
        {
            return AllPai[0][0];
        }
        else
        {
            return AllPai[0][13];
        }
    }

    //---------------------  启牌 --------------------
    public void Qipai(byte playerIndex, PaiOper oper, byte val)
    {
        if (playerIndex == 0)
        {
            // The drawn tile always goes to slot 0. Replacement draws after gangs, pizi, laizi
            // gang and buhua get the larger stand animation, and the laizi marks are set from
            // LaiziArr and GangArr on the base class.
            AllPai[playerIndex][0].PaiVal = val;
            AllPai[playerIndex][0].To2D = true;
            if (oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG ||
                oper == PaiOper.OPER_PIZI || oper == PaiOper.OPER_LAIZIG || oper == PaiOper.OPER_BUHUA)
                AllPai[playerIndex][0].PlayAni(MjAni.mjStandBigAni);
            AllPai[playerIndex][0].SetLaizi(LaiziArr, GangArr);
        }
        else
        {
            // If the previous drawn tile is still showing, the sort first merges it into the hand.
            // BubbleSort puts hidden tiles first, so a hidden tile lands in slot 0 and is then
            // shown as the new draw.
            if (AllPai[playerIndex][0].Visible)
            {
                SortHandsPai(playerIndex, false);
                AllPai[playerIndex][0].Visible = true;
            }
            else
            {
                AllPai[playerIndex][0].Visible = true;
            }
        }
    }

    /// <summary>
    /// Exactly 14 values fill slots 0 to 13. Any other count starts at slot 1, leaving slot 0 for
    /// the drawn tile, so it expects at most 13 values. Only PaiVal is written; visibility is
    /// unchanged.
    /// </summary>
    public void SetPlayerHandsPai(byte playerIndex, List<byte> paiArr)
    {
        int cnPai = paiArr.Count;
        int index = 1;
        if (cnPai == cnPaiNum)
            index = 0;

        foreach (var item in paiArr)
        {
            AllPai[playerIndex][index].PaiVal = item;
            ++index;
        }
    }

    /// <summary>
    /// Seat 0 calls setHUA on each visible tile whose value is in Anpu. Other seats have no known
    /// values, so setHUA goes to the first annum visible tiles from slot 1 on, and slot 0 is
    /// skipped. Both paths finish with a sort without animation, which can reorder by the changed
    /// tiles.
    /// </summary>
    public void changeHuase(byte playerindex,byte annum)
    {
        if (playerindex == 0)
        {
            foreach (var item in AllPai[0])
            {
                if (item.Visible)
                {
                    if (GameRun.Self.Anpu.Contains(item.PaiVal))
                    {
                        item.setHUA();
                    }
                }
            }
        }
        else
        {
            int val = 0;
            for (int j = 1; j < AllPai[playerindex].Count; j++)
            {
                if (AllPai[playerindex][j].Visible && val < annum)
                {
                    AllPai[playerindex][j].setHUA();
                    val++;
                }
            }
        }
        SortHandsPai(playerindex,false);

    }

    public void PlayPupaiAnim(byte playerIndex, List<byte> seepai,byte annum)
    {
        StartCoroutine(playPupaiAni(playerIndex, seepai, annum));
    }

    /// <summary>
    /// Reveal sequence. On reconnect, seat 0 flips all tiles at once without waiting. In a live
    /// game, all tiles go 3D, then after 0.5 s the non-Anpu tiles drop, and after another 0.5 s the
    /// Anpu tiles drop and are highlighted. Both paths end with a 0.5 s wait before inPlayLiangDao
    /// is cleared, so that flag stays set for the whole animation.
    /// </summary>
    IEnumerator playPupaiAni(byte playerIndex, List<byte> seepai, byte annum)
    {
        if (GameRun.Self.isReconcet)
        {
            foreach (var item in AllPai[playerIndex])
            {
                if (playerIndex == 0)
                    item.ReColor();
                if (item.Visible)
                    item.To3D = true;
            }
            if (playerIndex != 0)
            {
            // Visible slots 1 to 13 take seepai values in order. Any visible slot left after
            // seepai runs out gets PaiVal 1 and setHUA, and PaiVal 1 later picks the mjPupai
            // animation instead of mjDaopai. For example, 8 visible tiles and 5 seepai values give
            // five shown values and three tiles set to 1.
            int seepaicount = 0;
            for (int j = 1; j < cnPaiNum; j++)
                {
                    if (AllPai[playerIndex][j].Visible)
                    {
                        if (seepaicount < seepai.Count)
                        {
                            AllPai[playerIndex][j].PaiVal = seepai[seepaicount];
                            seepaicount++;
                        }
                        else
                        {
                            AllPai[playerIndex][j].PaiVal = 1;
                            AllPai[playerIndex][j].setHUA();
                        }
                    }
                }
            }
            // Sorting after the values are written puts the revealed tiles in value order before
            // they flip.
            SortHandsPai(playerIndex, false);

            if (playerIndex == 0)
            {
                foreach (var item in AllPai[playerIndex])
                {
                    if (item.Visible)
                    {
                        if (!GameRun.Self.Anpu.Contains(item.PaiVal))
                        {
                            item.PlayAni(MjAni.mjDaopai);
                        }
                    }
                }
                foreach (var item in AllPai[playerIndex])
                {
                    if (item.Visible)
                    {
                        if (GameRun.Self.Anpu.Contains(item.PaiVal))
                        {
                            item.PlayAni(MjAni.mjDaopai);
                            PaiArr.ChangeColor(item, MjColor.active);
                        }
                    }
                }
            }
            else
            {
                // Opponents wait 0.5 s here so the 3D switch finishes before the per-tile
                // animations start.
                yield return new WaitForSeconds(0.5F); // 全部到3D
                for (int j = 1; j < cnPaiNum; j++)
                {
                    if (AllPai[playerIndex][j].Visible)
                    {
                        if (AllPai[playerIndex][j].PaiVal == 1)
                        {
                            AllPai[playerIndex][j].PlayAni(MjAni.mjPupai);

                        }
                        else
                        {
                            AllPai[playerIndex][j].PlayAni(MjAni.mjDaopai);
                        }
                    }
                }
            }
        }
        else
        {

        if (playerIndex != 0)
        {
            // In a live game opponents get their values and the sort before the 3D switch, unlike
            // the reconnect path, which switches first.
            int seepaicount = 0;
                for (int j = 1; j < cnPaiNum; j++)
            {
                if (AllPai[playerIndex][j].Visible)
                {
                    if (seepaicount < seepai.Count)
                    {
                        AllPai[playerIndex][j].PaiVal = seepai[seepaicount];
                        seepaicount++;
                    }
                    else
                    {
                        AllPai[playerIndex][j].PaiVal = 1;
                        AllPai[playerIndex][j].setHUA();
                    }
                }
            }
            SortHandsPai(playerIndex, false);
        }

        foreach (var item in AllPai[playerIndex])
        {
                if (playerIndex == 0)
                    item.ReColor();
            if(item.Visible)
                    item.To3D = true;
        }
        yield return new WaitForSeconds(0.5F); // 全部到3D
        if (playerIndex == 0)
        {
            foreach (var item in AllPai[playerIndex])
            {
                if (item.Visible)
                {
                    if (!GameRun.Self.Anpu.Contains(item.PaiVal))
                    {
                        item.PlayAni(MjAni.mjDaopai);
                    }
                }
            }
            yield return new WaitForSeconds(0.5f); // 顺序播放 播发到花色牌
            foreach (var item in AllPai[playerIndex])
            {
                if (item.Visible)
                {
                    if (GameRun.Self.Anpu.Contains(item.PaiVal))
                    {
                        item.PlayAni(MjAni.mjDaopai);
                        PaiArr.ChangeColor(item, MjColor.active);
                    }
                }
            }
        }
        else
        {
            // Opponents wait 0.5 s twice before their animations in total: here, and then again
            // before the flag is cleared at the end.
            yield return new WaitForSeconds(0.5F); // 全部到3D
                for (int j = 1; j < cnPaiNum; j++)
                {
                    if (AllPai[playerIndex][j].Visible)
                    {
                        if (AllPai[playerIndex][j].PaiVal == 1)
                        {
                            AllPai[playerIndex][j].PlayAni(MjAni.mjPupai);

                        }
                        else
                        {
                            AllPai[playerIndex][j].PlayAni(MjAni.mjDaopai);
                        }
                    }
                }
        }
        }
        yield return new WaitForSeconds(0.5F); // 顺序播放 播发到花色牌
        GameRun.Self.inPlayLiangDao = false;
    }

    /// <summary>
    /// Only seats 1 and 2 are written; seat 0 is left unchanged. When slot 0 is showing, it takes
    /// lastpai, and the first time lastpai is met in pai it is skipped so that value is not shown
    /// twice. For example, pai [3,5,7] with lastpai 5 and two visible slots gives 3 and 7. pai must
    /// hold at least one value per visible tile, plus one if lastpai is skipped.
    /// </summary>
    public void SetPlayerLeftPai(byte playerIndex, List<byte> pai, byte lastpai)
    {

        int index = 0;
        bool isada = false;
        if (playerIndex != 0)
        {
            if (AllPai[playerIndex][0].Visible)
            {
                AllPai[playerIndex][0].PaiVal = lastpai;
                for (int i = 1; i < cnPaiNum; i++)
                {
                    if (AllPai[playerIndex][i].Visible)
                    {
                        if (!isada)
                        {
                            if (pai[index] == lastpai)
                            {
                                index++;
                                isada = true;
                            }
                        }
                        AllPai[playerIndex][i].PaiVal = pai[index++];
                    }
                }
            }
            else
            {
                foreach (var item in AllPai[playerIndex])
                {
                    if (item.Visible)
                    {
                        item.PaiVal = pai[index++];
                    }
                }
            }
        }
    }

    //---------------------  发牌，最开始的发牌14张 --------------------
    public void Fapai(byte playerIndex, int index, byte num)
    {
        // The deal fills slots index to index+num-1. A batch that would run past slot 13 is
        // ignored entirely, sound included, and one sound plays per batch, not per tile.
        if (index + num <= 14)
        {
            for (int i = 0; i < num; i++)
            {
                if (playerIndex == 0)
                {
                    // Seat 0 tiles switch to 2D, while opponents' tiles are made visible directly
                    // and use a different stand animation.
                    AllPai[playerIndex][index + i].To2D = true;
                    AllPai[playerIndex][index + i].PlayAni(MjAni.mjStandAni);
                }
                else
                {
                    AllPai[playerIndex][index + i].Visible = true;
                    AllPai[playerIndex][index + i].PlayAni(MjAni.mjStandAni1);
                }
            }
            SoundHelper.Self.PlaySound("qipai");
        }
    }

    public void Anpuenable()
    {
        // First locks every seat-0 tile. Visible tiles whose value is in Ancandachu are then
        // unlocked with their normal colour, and because that check runs last, a value in both
        // Anpu and Ancandachu ends up clickable.
        for (int i = 0; i < cnPaiNum; i++)
        {
            AllPai[0][i].EventsEnable = false;
            AllPai[0][i].SetColor(MjColor.unclick);//取消点击
            if (AllPai[0][i].Visible)
            {
                if (GameRun.Self.Anpu.Contains(AllPai[0][i].PaiVal))
                {
                    AllPai[0][i].ISelected = false;
                    AllPai[0][i].EventsEnable = false;
                    AllPai[0][i].SetColor(MjColor.unclick);//取消点击

                }
                if (GameRun.Self.Ancandachu.Contains(AllPai[0][i].PaiVal))
                {
                    AllPai[0][i].ReColor();
                    AllPai[0][i].EventsEnable = true;
                }

            }
        }
    }

    /// <summary>
    /// Selects or deselects at most three visible seat-0 tiles with this value, the first ones
    /// found in slot order.
    /// </summary>
    public void AnpupaiClick(byte val, bool isclick)
    {
        int count = 0;
        foreach (var item in AllPai[0])
        {
            if (item.Visible)
            {
                if (item.PaiVal == val)
                {
                    item.ISelected = isclick;
                    count++;
                    if (count >= 3)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Values of seat 0's visible tiles that are not in Anpu, in slot order with duplicates kept;
    /// an empty list if every visible tile is in Anpu.
    /// </summary>
    public List<byte> Liangpai()
    {
        List<byte> val = new List<byte>();
        foreach (var item in AllPai[0])
        {
            if (item.Visible)
            {
                bool isliang = false;
                foreach (var i in GameRun.Self.Anpu)
                {
                    if (item.PaiVal == i)
                    {
                        isliang = true;
                        break;
                    }
                }
                if (!isliang)
                {
                    val.Add(item.PaiVal);
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Slot indexes of the visible tiles, in ascending order, used to count the hand and to pick
    /// slots.
    /// </summary>
    private List<byte> GetHandsPaiIndex(byte playerIndex)
    {
        List<byte> val = new List<byte>();
        for (int i = 0; i < AllPai[playerIndex].Count; i++)
        {
            if (AllPai[playerIndex][i].Visible){
                val.Add((byte)i);
                }
            }
        return val;
    }

    // 随机隐藏牌
    private void FindRndPaiHide(byte playerIndex, byte num)
    {
        // Random mode only runs when more visible tiles exist than num. It picks a start from 0 to
        // count-num-1 and hides num visible tiles that are next to each other in the index list.
        // For example, 10 visible tiles and num 2 give a start of 0 to 7 and hide
        // handsIndex[start] and handsIndex[start+1].
        if (!GameRun.Self.Liangdao[playerIndex])
        {
            List<byte> handsIndex = GetHandsPaiIndex(playerIndex);
            if (handsIndex.Count > num)
            {
                int aaa = UnityEngine.Random.Range(0, 100);
                int start = (aaa) % (handsIndex.Count - num);
                for (int i = 0; i < num; i++)
                {
                    AllPai[playerIndex][handsIndex[start + i]].Visible = false;
                }
            }
        }
        else
        {
            // After Liangdao, the first num visible tiles in slot order are hidden, with slot 0
            // included.
            byte annum = 0;
            foreach (var item in AllPai[playerIndex])
            {
                if (item.Visible)
                {
                    item.Visible = false;
                    annum++;
                    if (annum > num - 1)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same random path as the two-argument version. After Liangdao, visible tiles with value val
    /// are hidden first, up to num. Any shortfall is made up from slot 0, if at least one match was
    /// found, and then from any visible tiles in slot order.
    /// </summary>
    private void FindRndPaiHide(byte playerIndex, byte num,byte val)
    {
        if (!GameRun.Self.Liangdao[playerIndex])
        {
            List<byte> handsIndex = GetHandsPaiIndex(playerIndex);
            if (handsIndex.Count > num)
            {
                int aaa = UnityEngine.Random.Range(0, 100);
                int start = (aaa) % (handsIndex.Count - num);
                for (int i = 0; i < num; i++)
                {
                    AllPai[playerIndex][handsIndex[start + i]].Visible = false;
                }
            }
        }
        else
        {
            byte annum = 0;
            foreach (var item in AllPai[playerIndex])
            {
                if (item.Visible)
                {
                    if (item.PaiVal == val)
                    {
                        item.Visible = false;
                        annum++;
                        if (annum > num - 1)
                        {
                            break;
                        }
                    }
                }
            }
            // For example, num 3 with one match and slot 0 showing hides the match, then slot 0,
            // then one more visible tile.
            if (annum < num)
            {
                if (AllPai[playerIndex][0].Visible)
                {
                    if (annum > 0)
                    {
                        AllPai[playerIndex][0].Visible = false;
                        annum++;
                    }
                }
                if (annum > num - 1)
                {
                    return;
                }
                foreach (var item in AllPai[playerIndex])
                {
                    if (item.Visible)
                    {
                        item.Visible = false;
                        annum++;
                        if (annum > num - 1)
                        {
                            break;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Recomputes the laizi marks for all visible tiles of one seat from the current LaiziArr and
    /// GangArr.
    /// </summary>
    public void SetLaiziFlg(byte playerindex)
    {
        foreach (var item in AllPai[playerindex])
        {
            if (item.Visible)
            {
                item.SetLaizi(LaiziArr, GangArr);
            }
        }
    }

    /// <summary>
    /// Returns 14 entries in slot order, with 0 for each hidden slot. When slot 0 is hidden, its
    /// entry is taken from CurrDachuPai instead, which must then be non-null.
    /// </summary>
    public List<byte> GetPlayerPai(byte playerindex)
    {
        List<byte> val = new List<byte>();
        foreach (var item in AllPai[playerindex])
        {
            if (item.Visible)
            {
                val.Add(item.PaiVal);
            }
            else
            {
                val.Add(0);
            }
        }
        if (!AllPai[playerindex][0].Visible)
            val[0] = CurrDachuPai.PaiVal;
        return val;
    }

    // 隐藏打出的牌
    public void HideOperPai(byte playerIndex, PaiOper oper, byte val)
    {
        // For seat 0 the listed values are hidden through FindAndHide. Repeated calls with one
        // value hide different copies, because FindPai skips hidden tiles. Other seats lose a
        // matching count of tiles by position, and only the gang cases pass val to match on.
        switch (oper)
        {
            // In all three chi cases the two hidden values plus the missing one make up val, val+1
            // and val+2. With val 3: CHI_L hides 4 and 5, CHI_M hides 3 and 5, CHI_R hides 3 and
            // 4.
            case PaiOper.OPER_CHI_L:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val + 1), playerIndex);
                    FindAndHide((byte)(val + 2), playerIndex);

                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)2);
                }
                break;
            case PaiOper.OPER_CHI_M:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val + 0), playerIndex);
                    FindAndHide((byte)(val + 2), playerIndex);

                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)2);
                }
                break;
            case PaiOper.OPER_CHI_R:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val + 0), playerIndex);
                    FindAndHide((byte)(val + 1), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)2);
                }
                break;
            case PaiOper.OPER_PENG:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val), playerIndex);
                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)2);
                }
                break;
            case PaiOper.OPER_MGANG:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val), playerIndex);
                    FindAndHide((byte)(val), playerIndex);
                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)3, val);
                }
                break;
            case PaiOper.OPER_AGANG:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val), playerIndex);
                    FindAndHide((byte)(val), playerIndex);
                    FindAndHide((byte)(val), playerIndex);
                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                   FindRndPaiHide(playerIndex,(byte)4,val);
                }

                break;
            case PaiOper.OPER_BGANG:
                if (playerIndex == 0)
                {

                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)1, val);
                }
                break;

            case PaiOper.OPER_PIZI:
                if (playerIndex == 0)
                {

                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)1);
                }
                break;
            case PaiOper.OPER_LAIZIG:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)1);
                }
                break;
            case PaiOper.OPER_BUHUA:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val), playerIndex);
                }
                else
                {
                    FindRndPaiHide(playerIndex, (byte)1);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Returns the first visible tile in slot order with this value, or null if none. Tiles that
    /// are hidden but still carry the value are skipped.
    /// </summary>
    public Majiang FindPai(byte pai, byte playerIndex)
    {

        foreach (var item in AllPai[playerIndex])
        {
            if (item.PaiVal == pai)
            {
                if (item.Visible)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Hides the tile FindPai returns. When nothing matches, nothing changes and no error is
    /// raised.
    /// </summary>
    public void FindAndHide(byte pai, byte playerIndex)
    {
        Majiang tmp = FindPai(pai, playerIndex);
        if (tmp != null)
        {
            tmp.Visible = false;
        }
    }

    // 高亮吃到的牌
    public void ActiveOperPai(byte val, PaiOper oper)
    {
        // Works only on seat 0. Chi uses the same value offsets as HideOperPai, and peng and the
        // gangs highlight a count of matching tiles. BUHUA and other operations fall to the
        // default case and highlight nothing.
        switch (oper)
        {
            case PaiOper.OPER_CHI_L:

                FindpaiChangecol((byte)(val + 1));
                FindpaiChangecol((byte)(val + 2));
                break;
            case PaiOper.OPER_CHI_M:
                FindpaiChangecol((byte)(val + 0));
                FindpaiChangecol((byte)(val + 2));
                break;
            case PaiOper.OPER_CHI_R:
                FindpaiChangecol((byte)(val + 0));
                FindpaiChangecol((byte)(val + 1));
                break;
            case PaiOper.OPER_PENG:
                FindpaiChangecol((byte)(val), 2);
                break;
            case PaiOper.OPER_MGANG:
                FindpaiChangecol((byte)(val), 3);
                break;
            case PaiOper.OPER_AGANG:
                FindpaiChangecol((byte)(val), 4);
                break;
            case PaiOper.OPER_BGANG:
                FindpaiChangecol((byte)(val));
                break;
            case PaiOper.OPER_PIZI:
                FindpaiChangecol((byte)(val));
                break;
            case PaiOper.OPER_LAIZIG:
                FindpaiChangecol((byte)(val));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Greys every visible seat-0 tile whose value is not a key in tingPaiDic. Tiles that are keys
    /// are left with their current colour, not reset.
    /// </summary>
    public void LockOperPai(PlayerOper oper)
    {

        foreach (var item in AllPai[0])
        {
            if (item.Visible)
            {
                if (!oper.tingPaiDic.ContainsKey(item.PaiVal))
                {
                    PaiArr.ChangeColor(item, MjColor.unclick);
                }
            }
        }
    }

    private void FindpaiChangecol(byte val)
    {
        Majiang tmp = FindPai(val, 0);
        if (tmp != null)
        {
            PaiArr.ChangeColor(tmp, MjColor.active);
        }
    }
    /// <summary>
    /// Highlights up to count visible seat-0 tiles with this value. Once count is reached, the loop
    /// still runs to the end but changes nothing more.
    /// </summary>
    private void FindpaiChangecol(byte val, byte count)
    {
        int i = 0;
        foreach (var item in AllPai[0])
        {
            if (i < count)
            {
                if (item.PaiVal == val)
                {
                    if (item.Visible)
                    {
                        PaiArr.ChangeColor(item, MjColor.active);
                        i++;
                    }
                }
            }
        }
    }

    // 对手牌排序
    public void SortHandsPai(byte playerIndex, bool needAni)
    {

        // Opponents with animation use the Sort coroutine. Without animation, any seat is sorted
        // and all 14 slots are moved with time -1.0.
        if (needAni && playerIndex != 0)
        {
            StartCoroutine(Sort(playerIndex));
        }
        else if (!needAni)
        {
            BubbleSort(playerIndex);
            for (int i = 0; i < 14; i++)
            {
                AllPai[playerIndex][i].MoveTo(allPaiPos[i], -1.0f);
            }
        }
        else if (needAni && playerIndex == 0)
        {
            // For seat 0, when the visible count leaves 2 mod 3 after the sort, the tile at slot
            // 13 is moved to slot 0 so one tile stands apart. Insert puts a second reference at
            // the front, and RemoveAt on the last index drops the old one, keeping 14 entries.
            BubbleSort(playerIndex);
            //吃碰杠之后要多做一次排序交换
            if (GetHandsPaiIndex(playerIndex).Count % 3 == 2)
            {
                Majiang zuo = AllPai[playerIndex][13];
                AllPai[playerIndex].Insert(0, zuo);
                AllPai[playerIndex].RemoveAt(AllPai[playerIndex].Count - 1);
            }
            for (int i = 0; i < 14; i++)
            {
                AllPai[playerIndex][i].MoveTo(allPaiPos[i], -1.0f);
            }
        }
    }

    /// <summary>
    /// Opponent draw-in animation. The drawn tile is put at a random slot inside the visible range,
    /// with an index of 14 minus the count plus a random value mod the count. For example, 11
    /// visible tiles give 3 to 13. It flies to that slot's position, then all tiles slide to their
    /// sorted slots. The random target only changes where the tile first flies; the final order
    /// comes from BubbleSort.
    /// </summary>
    private IEnumerator Sort(byte playerIndex)
    {
        if (AllPai[playerIndex][0].Visible)
        {
            Majiang tmp = AllPai[playerIndex][0];

            List<byte> handsIndex = GetHandsPaiIndex(playerIndex);
            int sortIndex = cnPaiNum - handsIndex.Count + UnityEngine.Random.Range(0, 100) % handsIndex.Count;
            // Inserting before removing slot 0 leaves tmp at sortIndex - 1 in the list, but
            // BubbleSort reorders the list right after.
            AllPai[playerIndex].Insert(sortIndex, tmp);
            AllPai[playerIndex].RemoveAt(0);
            BubbleSort(playerIndex);

            tmp.PlayAni(MjAni.mjMoveBeg, false);
            yield return new WaitForSeconds(0.1f);
            tmp.MoveTo(allPaiPos[sortIndex], 0.3f);
            yield return new WaitForSeconds(0.3f);

            for (int i = 0; i < cnPaiNum; i++)
                AllPai[playerIndex][i].MoveTo(allPaiPos[i], 0.1f);
            yield return new WaitForSeconds(0.1f);
            tmp.PlayAni(MjAni.mjMoveEnd);
        }
        else
        {
            BubbleSort(playerIndex);
            for (int i = 0; i < cnPaiNum; i++)
                AllPai[playerIndex][i].MoveTo(allPaiPos[i], 0.3f);
        }
    }

    // 冒泡排序
    private void BubbleSort(byte playerIndex)
    {
        // Adjacent swap sort from the back. Hidden tiles move ahead of visible ones, so visible
        // tiles end in the highest slots. Among tiles with the same visibility, a larger Huase
        // moves forward, and within one Huase values rise. Each swap exchanges references in the
        // list, and the tiles only change position on screen once MoveTo is called.
        int cntobj = AllPai[playerIndex].Count - 1;
        if (cntobj > 0)
        {
            for (int i = 0; i < cntobj; i++)
            {
                for (int j = cntobj; j > i; j--)
                {
                    if (AllPai[playerIndex][j].Visible != AllPai[playerIndex][j - 1].Visible)
                    {
                        if (AllPai[playerIndex][j - 1].Visible)
                        {
                            Majiang tmp = AllPai[playerIndex][j];
                            AllPai[playerIndex][j] = AllPai[playerIndex][j - 1];
                            AllPai[playerIndex][j - 1] = tmp;
                        }
                    }
                    else
                    {


                        if (AllPai[playerIndex][j].Huase == AllPai[playerIndex][j - 1].Huase)
                        {
                            if (AllPai[playerIndex][j].PaiVal < AllPai[playerIndex][j - 1].PaiVal)
                            {
                                Majiang tmp = AllPai[playerIndex][j];
                                AllPai[playerIndex][j] = AllPai[playerIndex][j - 1];
                                AllPai[playerIndex][j - 1] = tmp;
                            }
                        }
                        else
                        {
                            if (cmpHuase(AllPai[playerIndex][j].Huase, AllPai[playerIndex][j - 1].Huase))
                            {
                                Majiang tmp = AllPai[playerIndex][j];
                                AllPai[playerIndex][j] = AllPai[playerIndex][j - 1];
                                AllPai[playerIndex][j - 1] = tmp;
                            }
                        }
                    }
                }
            }
        }
    }

    private bool cmpHuase(byte h1, byte h2)
    {
        // True means h1 should come before h2, giving descending Huase order in BubbleSort.
        return h1 > h2;
    }

    //---------------------  播放胡牌动画 --------------------
    public void PlayerHuAni(byte playerIndex, byte pai)
    {
        // A non-null CurrDachuPai is taken as a win on a discard. Slot 0 is snapped to the
        // discarded tile's transform, given the winning value and moved back to its slot over 0.5
        // s. Otherwise it is a self-draw: only opponents' slot 0 needs its value set, since seat 0
        // already knows its drawn tile.
        if (CurrDachuPai != null)
        {
            SoundHelper.Self.PlaySound("effDianpao");
            EffectHelper.Self.ShowEffect(EffectNameIndex.Fangpao, CurrDachuPai.transform, 0.5f);
            AllPai[playerIndex][0].MoveTo(null, CurrDachuPai.transform, -1);
            AllPai[playerIndex][0].Visible = true;
            AllPai[playerIndex][0].PaiVal = pai;
            AllPai[playerIndex][0].MoveBack(allPaiPos[0], 0.5f);
            AllPai[playerIndex][0].PlayAni(MjAni.mjDaopai);
        }
        else
        {
            if (playerIndex != 0)
            {
                AllPai[playerIndex][0].PaiVal = pai;
            }
            AllPai[playerIndex][0].PlayAni(MjAni.mjDaopai);
            SoundHelper.Self.PlaySound("effHu");
            EffectHelper.Self.ShowEffect(EffectNameIndex.Zimo, AllPai[playerIndex][0].transform, 5f);
        }
        // Both cases lock seat 0's input and switch its tiles to 3D, but To3D only affects seat 0.
        OpenEvents(false);
        To3D();
    }

    public void To3D()
    {
        foreach (var item in AllPai[0])
        {
            if (item.Visible)
                item.To3D = true;
        }
    }

    /// <summary>
    /// Counts visible tiles in slots 1 to 13 only, leaving out the drawn tile in slot 0.
    /// </summary>
    private int getPlayerVisPai(int index)
    {
        int num = 0;
        for (int i = 1; i < cnPaiNum; i++)
        {
            if (AllPai[index][i].Visible)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Fills in opponents' hidden hands at the end of a round. Without Liangdao, visible slots take
    /// PlayerHandpai in order. When the list is longer than the visible count, one copy of hupaival
    /// is skipped, so the winning tile is not shown twice. For example, 4 visible tiles, hand
    /// [2,5,5,7,9] and hupai 7 give 2, 5, 5 and 9. The matching hupaival entry is set to 0 in the
    /// caller's array.
    /// </summary>
    public void SetLeftPai(List<byte>[] PlayerHandpai, List<byte>[] PlayerseepuPai, byte[] hupaival)
    {
        int[] num = new int[3];

        for (byte i = 1; i < 3; i++)
        {
            num[i] = getPlayerVisPai(i);
        }
        for (byte j = 1; j < 3; j++)
        {
            if (!GameRun.Self.Liangdao[j])
            {
                int index = 0;
                for (int i = 1; i < cnPaiNum; i++)
                {
                    if (AllPai[j][i].Visible)
                    {
                        if (index < PlayerHandpai[j].Count) 
                        {

                            if (hupaival[j] == PlayerHandpai[j][index] && PlayerHandpai[j].Count != num[j])
                            {
                                // Decrementing i retries the same slot with the next value after
                                // the skip.
                                i--;
                                index++;
                                hupaival[j] = 0;
                            }
                            else
                            {
                                AllPai[j][i].PaiVal = PlayerHandpai[j][index++];
                            }
                        }
                    }
                }
               
            }
            else
            {

                // After Liangdao, only tiles still marked with PaiVal 1 are filled. Each distinct
                // hand value that is not in PlayerseepuPai replaces up to three such tiles in slot
                // order. For example, canshow [4,8] with six tiles set to 1 gives three 4s, then
                // three 8s.
                List<byte> canshow = new List<byte>();
                foreach (var item in PlayerHandpai[j])
                {
                    if (!PlayerseepuPai[j].Contains(item))
                    {
                        if (!canshow.Contains(item))
                        {
                            canshow.Add(item);
                        }
                    }
                }
                for (int k = 0; k < canshow.Count; k++)
                {
                    int index = 0;
                    for(int i = 0;i < cnPaiNum;i ++)
                    {
                        if(AllPai[j][i].PaiVal == 1 && index < 3)
                        {
                            AllPai[j][i].PaiVal = canshow[k];
                            index++;
                        }
                        else if (index >= 3)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns slot 7 of the first seat, in order 0, 1, 2, whose HaveHupai is set, or null if none
    /// is.
    /// </summary>
    public Majiang GetLookAtPai()
    {
        for (byte i = 0; i < 3; i++)
        {
            {
                if (GameRun.Self.currDeskData.HaveHupai[i])
                {
                    if (i == 0)
                        return AllPai[i][7];

                    if (i == 1)
                        return AllPai[i][7];

                    if (i == 2)
                        return AllPai[i][7];

                    return AllPai[i][7];
                }
            }
        }
        return null;

    }

    // 流局动画播放
    public void PlayDaoPaiAnim(int ret)
    {
        // ret 1 lays down slots 1 to 13 of the seats that won, ret 2 those of the seats that did
        // not, and ret 3 every slot of every seat, including slot 0. Any other value plays no tile
        // animation, but the sound still plays.
        if (ret == 1)
        {
            for (byte i = 0; i < 3; i++)
            {
                if (GameRun.Self.currDeskData.HaveHupai[i])
                {
                    for (int j = 1; j < cnPaiNum; j++)
                    {
                        if (AllPai[i][j].Visible)
                            AllPai[i][j].PlayAni(MjAni.mjDaopai);
                    }
                }
            }
        }
        else if (ret == 2)
        {
            for (byte i = 0; i < 3; i++)
            {
                if (!GameRun.Self.currDeskData.HaveHupai[i])
                {
                    for (int j = 1; j < cnPaiNum; j++)
                    {
                        if (AllPai[i][j].Visible)
                            AllPai[i][j].PlayAni(MjAni.mjDaopai);
                    }
                }
            }
        }
        else if (ret == 3)
        {
            for (byte i = 0; i < 3; i++)
            {
                for (int j = 0; j < cnPaiNum; j++)
                {
                    if (AllPai[i][j].Visible)
                        AllPai[i][j].PlayAni(MjAni.mjDaopai);
                }
            }
        }
        StartCoroutine(PlaydaopaiSound());
    }

    // 该手牌来胡牌了，显示这张牌
    public void ShowOper(byte playerIndex, byte val, bool zimo)
    {
        // Only sets the value of slot 0 and plays the sound when slot 0 is hidden, and it does not
        // make that slot visible. A visible slot 0 is left alone.
        if (!AllPai[playerIndex][0].Visible)
        {
            SoundHelper.Self.PlaySound("gangpai");
            AllPai[playerIndex][0].PaiVal = val;
        }
        else
        {
            return;
        }
    }

    IEnumerator PlaydaopaiSound()
    {
        yield return new WaitForSeconds(0.1f); // 到3D
        SoundHelper.Self.PlaySound("daopai");
    }

    /// <summary>
    /// Rebuilds all hands after a reconnect. hands holds the tile count per seat, and Realhands
    /// keeps the original counts, because hands[k] is raised in place for seats 1 and 2.
    /// </summary>
    public void ReConncet(byte[] hands, List<byte> mypai)
    {

        byte[] Realhands = new byte[3];
        for (byte j = 0; j < 3; j++)
        {
            Realhands[j] = hands[j];
        }
        for (byte k = 1; k < 3; k++)
        {

            bool isguipai = false;
            // A count of 2 mod 3 includes a drawn tile, so slots 1 to count-1 are shown and then
            // slot 0. For other counts the bump makes the loop show exactly count tiles. For
            // example, 14 shows 13 slots plus slot 0, and 13 becomes 14 and shows 13 slots.
            if (hands[k] % 3 == 2)
            {
                isguipai = true;
            }
            else
            {
                hands[k]++;
            }
            byte index = 0;
            for (byte j = 1; j < hands[k]; j++)
            {
                index++;

                AllPai[k][j].Visible = true;
            }

            // The sort runs before slot 0 is shown. Since hidden tiles move to the front, a hidden
            // tile sits in slot 0 and is then turned into the drawn tile.
            SortHandsPai(k, false);
            if (isguipai)
            {
                index++;
                AllPai[k][0].Visible = true;
                isguipai = false;
            }
            byte annum = 0;

            foreach (var item in AllPai[k])
            {
                if (item.Visible)
                {
                    annum++;
                }
            }

            // Tiles that were already visible before this call are not hidden first, so the count
            // can differ from the target. In that case every tile is hidden, the first Realhands
            // slots are shown and the hand is sorted again.
            if (annum != Realhands[k])
            {
                foreach (var item in AllPai[k])
                {
                    if (item.Visible)
                        item.Visible = false;
                }
                for (byte j = 0; j < Realhands[k]; j++)
                {
                    AllPai[k][j].Visible = true;
                }
                SortHandsPai(k, false);
            }
        }

        // Seat 0 gets its real values in order from slot 0, then is sorted and made clickable.
        // mypai must hold no more than 14 values.
        for (int i = 0; i < mypai.Count; i++)
        {
            AllPai[0][i].PaiVal = mypai[i];
            AllPai[0][i].To2D = true;
        }
        SortHandsPai(0, false);
        ReConncetEnable();
    }

    /// <summary>
    /// Enables events on all 14 seat-0 tiles, hidden ones included, unlike OpenEvents, which
    /// changes only visible tiles.
    /// </summary>
    private void ReConncetEnable()
    {
        foreach (var item in AllPai[0])
        {
            item.EventsEnable = true;
        }
    }
}
