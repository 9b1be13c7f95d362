/*
 * Shows each player's chow, pung and kong melds on the table and keeps a record of the melds made
 * so far. Every player gets sixteen pooled tiles: four slots per meld, for up to four melds. A
 * meld's slots start at four times its position in currOper. ShowOper fills those slots from the
 * operation and tile value, records a PlayerOper, and can animate the first tile in from the
 * current discard; a later added kong finds its pung through that record. Init clears the records
 * and hides the tiles, and ReConnect rebuilds the melds by replaying ShowOper without animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One recorded meld: who made it, the operation, and the tile value passed to ShowOper. For an
/// added kong the stored Oper is changed in place from OPER_PENG.
/// </summary>
public class PlayerOper
{
    public PaiOper Oper = PaiOper.OPER_NULL;
    public byte Pai;
    public byte Pindex;

    public Dictionary<byte, List<byte>> tingPaiDic;

    public PlayerOper(byte pindex, PaiOper oper, byte pai)
    {
        Pindex = pindex;
        Oper = oper;
        Pai = pai;
    }
}

public class CpgPai : PaiArr
{
    const int cnOperNum = 4;
    const int cnOperPai = 4;

    /// <summary>
    /// Extra gap between consecutive meld groups, equal to a fifth of one tile step.
    /// </summary>
    readonly Vector3 Oper_width = 0.2f * xoffset;

    List<Majiang>[] AllPai = new List<Majiang>[3];
    Vector3[] allPaiPos = new Vector3[cnOperNum * cnOperPai];

    /// <summary>
    /// Per player, the melds in the order they were shown; entry i owns tile slots 4i to 4i+3.
    /// </summary>
    List<PlayerOper>[] currOper = new List<PlayerOper>[3];

    void Start()
    {
        for (int index = 0; index < 3; ++index )
        {
            AllPai[index] = new List<Majiang>();

            currOper[index] = new List<PlayerOper>();
        }

        InitAllPos();

        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            for (int rowIndex = 0; rowIndex < cnOperNum; ++rowIndex)
            {
                for (int colIndex = 0; colIndex < cnOperPai; ++colIndex)
                {
                    int val = cnOperPai * rowIndex + colIndex; 
                    GameObject objPai = Instantiate(prefPai) as GameObject;
                    Majiang majiang = objPai.GetComponent<Majiang>();
                    majiang.SetParent(keyPoint[playerIndex]);
                    majiang.LocalPos = allPaiPos[val];
                    majiang.Visible = false;
                    AllPai[playerIndex].Add(majiang);
                }
            }
        }
    }


    /// <summary>
    /// Returns the live list rather than a copy, so callers see later changes to it.
    /// </summary>
    public List<PlayerOper> getPlayerOper(int index)
    {
        return currOper[index];
    }

    void InitAllPos()
    {
        for (int rowIndex = 0; rowIndex < cnOperNum; ++rowIndex)
        {
            for (int colIndex = 0; colIndex < cnOperPai; ++colIndex)
            {
                int val = cnOperPai * rowIndex + colIndex;

                // The fourth slot sits on the middle tile (val - 2 is column 1 of the same group),
                // shifted by yoffset, so a kong shows as three tiles across with one stacked on
                // top.
                if (colIndex == 3)
                {
                    allPaiPos[val] = allPaiPos[val - 2] - yoffset;
                }
                else
                {
                    // Columns 0-2 step by xoffset, with groups packed three wide plus the
                    // Oper_width gap. For example, row 1, column 0 lands at 3 * xoffset + 0.2 *
                    // xoffset.
                    allPaiPos[val] = xoffset * (rowIndex * 3 + colIndex) + Oper_width * rowIndex;
                }

                allPaiPos[val] += zoffset * Random.Range(-1.0f, 1.0f) * 0.03f;
            }
        }
    }

    public void Init()
    {
        foreach (var item in currOper)
        {
            item.Clear();
        }

        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            foreach (Majiang item in AllPai[playerIndex])
            {
                item.Visible = false;
            }
        }
    }

    public void FindPaiChangecol(byte val)
    {
        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            foreach (Majiang majiang in AllPai[playerIndex])
            {
                if (majiang.Visible && majiang.PaiVal == val)
                {
                    ChangeColor(majiang, MjColor.select);
                }
            }
        }
    }

    public void ShowOper(byte playerIndex, PaiOper oper, byte val, bool needani)
    {
        float MoveTime = 0.3f;

        // Start of the next free group; for example, with two melds already recorded the new one
        // starts at slot 8.
        int PaiIndex = currOper[playerIndex].Count * 4;

        byte ShowNum = 0;
        switch (oper)
        {
            // The three slots show the sequence arranged by chow kind. For val 5 this gives 5,6,7
            // for OPER_CHI_L, 6,5,7 for OPER_CHI_M and 7,5,6 for OPER_CHI_R.
            case PaiOper.OPER_CHI_L:
            {
                AllPai[playerIndex][PaiIndex].PaiVal = val;
                AllPai[playerIndex][PaiIndex + 1].PaiVal = (byte)(val + 1);
                AllPai[playerIndex][PaiIndex + 2].PaiVal = (byte)(val + 2);
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));
                ShowNum = 3;
            }
                break;
            case PaiOper.OPER_CHI_M:
            {
                AllPai[playerIndex][PaiIndex].PaiVal = (byte)(val + 1);
                AllPai[playerIndex][PaiIndex + 1].PaiVal = val;
                AllPai[playerIndex][PaiIndex + 2].PaiVal = (byte)(val + 2);
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));
                ShowNum = 3;
            }
                break;
            case PaiOper.OPER_CHI_R:
                {
                    AllPai[playerIndex][PaiIndex].PaiVal = (byte)(val + 2);
                    AllPai[playerIndex][PaiIndex + 1].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 2].PaiVal = (byte)(val + 1);
                    currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));
                    ShowNum = 3;
                }
                break;
            case PaiOper.OPER_PENG:
                {
                    AllPai[playerIndex][PaiIndex].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 1].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 2].PaiVal = val;
                    currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));
                    ShowNum = 3;
                }
                break;
            case PaiOper.OPER_MGANG:
                {
                    AllPai[playerIndex][PaiIndex].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 1].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 2].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 3].PaiVal = val;
                    currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));
                    ShowNum = 4;
                }
                break;
            case PaiOper.OPER_BGANG:
                {
                    // An added kong creates no new group. It finds the player's earlier pung of
                    // the same tile, reveals that group's fourth slot and relabels the record.
                    // ShowNum stays 0, so no animation runs, and if no matching pung exists
                    // nothing changes.
                    for (int index = 0; index < currOper[playerIndex].Count; ++index)
                    {
                        if (currOper[playerIndex][index].Oper == PaiOper.OPER_PENG)
                        {
                            int pai_index = index * 4;
                            if (currOper[playerIndex][index].Pai == val)
                            {
                                AllPai[playerIndex][pai_index + 3].PaiVal = val;
                                AllPai[playerIndex][pai_index + 3].Visible = true;
                                currOper[playerIndex][index].Oper = oper;

                                // The revealed fourth tile becomes CurrDachuPai.
                                CurrDachuPai = AllPai[playerIndex][pai_index + 3];
                                break;
                            }
                        }
                    }
                }
                break;
            case PaiOper.OPER_AGANG:
                {
                    AllPai[playerIndex][PaiIndex].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 1].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 2].PaiVal = val;
                    AllPai[playerIndex][PaiIndex + 3].PaiVal = val;
                    currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));
                    // A concealed kong shows all four tiles, with TurnRound set on the first three
                    // and cleared on the fourth. ShowNum stays 0, so the move animation and the
                    // sound coroutine are skipped.
                    for (int index = 0; index < 4; ++index)
                    {
                        AllPai[playerIndex][PaiIndex + index].Visible = true;
                        AllPai[playerIndex][PaiIndex + index].TurnRound = true;
                    }
                    AllPai[playerIndex][PaiIndex + 3].TurnRound = false;
                }
                break;
            default:
                break;
        }

        if (ShowNum > 0)
        {
            for (int index = 0; index < ShowNum; ++index)
            {
                AllPai[playerIndex][PaiIndex + index].Visible = true;
            }

            // Only the first tile of the group moves: it is sent to the current discard's
            // transform and then brought back to its slot over MoveTime.
            if (needani && CurrDachuPai != null)
            {
                AllPai[playerIndex][PaiIndex].MoveTo(null, CurrDachuPai.transform, -1);
                AllPai[playerIndex][PaiIndex].MoveBack(MoveTime);
            }
            StartCoroutine(PlaySound(oper, MoveTime));
        }
    }

    IEnumerator PlaySound(PaiOper oper, float time)
    {
        if (oper == PaiOper.OPER_CHI_L || oper == PaiOper.OPER_CHI_M || oper == PaiOper.OPER_CHI_R ||
            oper == PaiOper.OPER_PENG || oper == PaiOper.OPER_MGANG)
        {
            yield return new WaitForSeconds(time - 0.05f);
        }
        else if (oper == PaiOper.OPER_AGANG)
        {
        }
        else if (oper == PaiOper.OPER_BGANG)
        {
        }
    }

    /// <summary>
    /// Replays each player's melds in list order with animation off. An OPER_BGANG entry only shows
    /// if the matching OPER_PENG came earlier in the list.
    /// </summary>
    public void ReConnect(List<byte>[] operarr, List<PaiOper>[] opertype)
    {
        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            for (int index = 0; index < opertype[playerIndex].Count; ++index)
            {
                ShowOper((byte)playerIndex, opertype[playerIndex][index], operarr[playerIndex][index],false);
            }
        }
    }

    public void SetLeftPai(List<byte>[] PlayeragangPai)
    {
    }
}
