/*
 * Keeps a fixed pool of twelve hidden flower-tile objects for each of the three players, laid out
 * in a single row under that player's keyPoint, and reveals them one at a time as flowers are
 * shown. Start computes the shared slot positions and builds the pools. Init hides everything and
 * rewinds each player's fill index for a new round. ShowOper and ReConncet both fill slots from
 * the front, so a player's visible flowers are always the first BuhuaIndex entries of their list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuhuaPai : PaiArr {

    const int cnRowNum = 12;
    const int cnLineNum = 1;

    /// <summary>
    /// One list per player, each holding the cnRowNum pooled tiles in slot order; BuhuaIndex[p] is
    /// the next slot to fill for player p.
    /// </summary>
    List<Majiang>[] AllPai = new List<Majiang>[3];
    Vector3[] allPaiPos = new Vector3[cnRowNum];

    byte[] BuhuaIndex = new byte[3];

    void Start () { 
        for(int i = 0 ;i < 3;++i)
        {
            AllPai[i] = new List<Majiang>();
            BuhuaIndex[i] = 0;
        }

        InitAllPos();

        for(int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            for (int lineIndex = 0; lineIndex < 1; ++lineIndex)
            {
                for (int rowIndex = 0; rowIndex < cnRowNum; ++rowIndex)
                {
                    int val = lineIndex * cnRowNum + rowIndex;
                    GameObject objPai = Instantiate(prefPai) as GameObject;
                    objPai.transform.parent = keyPoint[playerIndex];
                    objPai.transform.localRotation = Quaternion.identity;
                    objPai.transform.localPosition = allPaiPos[val];
                    Majiang majiang = objPai.GetComponent<Majiang>();
                    majiang.SetParent(keyPoint[playerIndex]);
                    majiang.LocalPos = allPaiPos[val];
                    majiang.Visible = false;
                    AllPai[playerIndex].Add(majiang);
                }
            }
        }

    }

    void InitAllPos()
    {
        for (int lineIndex = 0; lineIndex < cnLineNum; ++lineIndex)
        {
            for (int rowIndex = 0; rowIndex < cnRowNum; ++rowIndex)
            {
                int val = lineIndex * cnRowNum + rowIndex;
                // All three players reuse the same jittered positions, so the offsets line up the
                // same way at every seat. With cnLineNum at 1 the z term is always zero, so slot n
                // sits at xoffset * n.
                allPaiPos[val] = xoffset * rowIndex - zoffset * lineIndex;
                // Adds a random shift of up to 3% of zoffset in either direction along zoffset.
                allPaiPos[val] += zoffset * Random.Range(-1.0f, 1.0f) * 0.03f;
            }
        }
    }

    public void Init()
    {
        for(int i = 0;i < 3;++i)
        {
            BuhuaIndex[i] = 0;
        }

        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            foreach (Majiang majiang in AllPai[playerIndex])
            {
                majiang.Visible = false;
            }
        }
    }

    public void ShowOper(byte playerIndex, PaiOper oper, byte val)
    {
        // Once a player's twelve slots are full, further flowers are dropped.
        if (BuhuaIndex[playerIndex] > AllPai[playerIndex].Count - 1)
        {
            return;
        }

        // A slot that is already visible is left alone, and the index does not advance.
        if (!AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible)
        {
            AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible = true;
            AllPai[playerIndex][BuhuaIndex[playerIndex]].PaiVal = val;
            AllPai[playerIndex][BuhuaIndex[playerIndex]].Owner = playerIndex;
            AllPai[playerIndex][BuhuaIndex[playerIndex]].SetLaizi(LaiziArr, GangArr);
            BuhuaIndex[playerIndex]++;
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
                    PaiArr.ChangeColor(majiang, MjColor.select);
                }
            }
        }
    }

    public void ReConncet(List<byte>[] buhua)
    {
        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
            // Setting the fill index to the restored count makes later ShowOper calls continue
            // right after the restored flowers.
            BuhuaIndex[playerIndex] = (byte)buhua[playerIndex].Count;
            for (int index = 0; index < buhua[playerIndex].Count; ++index)
            {
                AllPai[playerIndex][index].Visible = true;
                AllPai[playerIndex][index].PaiVal = buhua[playerIndex][index];
                AllPai[playerIndex][index].SetLaizi(LaiziArr, GangArr);
            }
        }
    }
}
