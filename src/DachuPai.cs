/*
 * Lays out each player's discards in a pooled grid of 24 hidden tiles, six per row and four rows,
 * under that player's keyPoint. Chupai fills the next slot, marks it as CurrDachuPai and sends it
 * to the player's DachuPoint for display; ClearDachu then sends it back to its grid slot. Hide
 * undoes the latest discard when it is taken, so its slot is reused. Init resets all indexes and
 * hides every tile for a new round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DachuPai : PaiArr
{
    const int cnRowNum = 6;
    const int cnLineNum = 4;

    [SerializeField]
    Transform[] DachuPoint;

	List<Majiang>[] AllPai = new List<Majiang>[3];
	Vector3[] allPaiPos = new Vector3[cnRowNum * cnLineNum];

    /// <summary>
    /// Next grid slot to fill for each player.
    /// </summary>
    byte[] DachuIndex = new byte[3];

	// Use this for initialization
	void Start () 
    {
        for(int i = 0;i < 3;++i)
        {
            AllPai[i] = new List<Majiang>();
            DachuIndex[i] = 0;
        }

		InitAllPos();

		for(int playerIndex = 0; playerIndex < 3; ++playerIndex)
		{
			for (int lineIndex = 0; lineIndex < cnLineNum; ++lineIndex)
			{
				for (int rowIndex = 0; rowIndex < cnRowNum; ++rowIndex)
				{
					int val = lineIndex * cnRowNum + rowIndex;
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

	void InitAllPos()
	{
		for (int lineIndex = 0; lineIndex < cnLineNum; ++lineIndex)
		{
			for (int rowIndex = 0; rowIndex < cnRowNum; ++rowIndex)
			{
				int val = lineIndex * cnRowNum + rowIndex;
				allPaiPos[val] = xoffset * rowIndex + zoffset * lineIndex;
				allPaiPos[val] += zoffset * Random.Range(-1.0f, 1.0f) * 0.01f;
			}
		}
	}

    public void Init()
    {
        for (int index = 0; index < 3; ++index)
        {
            DachuIndex[index] = 0;
        }

        CurrDachuPai = null;
		for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
		{
			foreach (Majiang item in AllPai[playerIndex])
			{
				item.Visible = false;
			}
		}
    }

    public void ReConncet(List<byte>[] DacPai, byte player)
    {
        for (int index = 0; index < 3; ++index)
        {
            // The named player's last discard is left out and their index is set one short, so
            // that tile is not shown in the grid.
            if (player == index)
            {
                DachuIndex[index] = (byte)(DacPai[index].Count - 1);
                for (int i = 0; i < DacPai[index].Count - 1; i++)
                {
                    AllPai[index][i].Visible = true;
                    AllPai[index][i].PaiVal = DacPai[index][i];
                }
            }
            else
            {
                DachuIndex[index] = (byte)DacPai[index].Count;
                for (int i = 0; i < DacPai[index].Count; i++)
                {
                    AllPai[index][i].Visible = true;
                    AllPai[index][i].PaiVal = DacPai[index][i];
                }
            }

        }
    }

	public void Chupai(byte playerIndex, byte val)
	{
        // The index advances only after the tile is set up, so CurrDachuPai is the slot that was
        // just written.
        AllPai[playerIndex][DachuIndex[playerIndex]].Visible = true;
        AllPai[playerIndex][DachuIndex[playerIndex]].PaiVal = val;
        CurrDachuPai = AllPai[playerIndex][DachuIndex[playerIndex]];
        CurrDachuPai.Owner = playerIndex;
        CurrDachuPai.MoveTo(null, DachuPoint[playerIndex], -1);
        EffectHelper.Self.ShowCurrDachu(CurrDachuPai.transform);
        CurrDachuPai.SetLaizi(LaiziArr, GangArr);
        DachuIndex[playerIndex]++;
    }

    public void ClearDachu()
    {
        if(CurrDachuPai != null && CurrDachuPai.Visible)
        {
            // The discard sound waits 0.2 s, the same time that is passed to MoveTo.
            CurrDachuPai.MoveTo(CurrDachuPai.LocalPos, new Vector3(1, 1, 1), 0.2f);
            StartCoroutine(PlaySound());
        }
        CurrDachuPai = null;
        EffectHelper.Self.HideCurrDachu();
    }

    IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(0.2f);
        SoundHelper.Self.PlaySound("dapai");
    }

    /// <summary>
    /// Rewinds the owner's index so the next discard reuses this slot, then hides the tile and
    /// clears CurrDachuPai.
    /// </summary>
    public void Hide()
    {
        if(CurrDachuPai != null)
        {
            byte playerIndex = CurrDachuPai.Owner;
            DachuIndex[playerIndex]--;
            if(DachuIndex[playerIndex] < 0)
            {
                DachuIndex[playerIndex] = 0;
            }
            CurrDachuPai.Visible = false;
            CurrDachuPai = null;
        }
    }

    public void Hide(bool isHu)
    {
        // Only acts when isHu. Unlike Hide(), it keeps CurrDachuPai set and skips the index rewind
        // when Owner is 3 or more.
        if(isHu && CurrDachuPai != null)
        {
            byte playerIndex = CurrDachuPai.Owner;
            if (playerIndex < 3)
            {
                DachuIndex[playerIndex]--;
                if(DachuIndex[playerIndex] < 0)
                {
                    DachuIndex[playerIndex] = 0;
                }
            }

            CurrDachuPai.Visible = false;
        }
    }

    public void FindPaiChangecol(byte val)
    {
        for (int playerIndex = 0; playerIndex < 3; ++playerIndex)
        {
			foreach (Majiang item in AllPai[playerIndex])
			{
                if(item.Visible && item.PaiVal == val)
                {
                    ChangeColor(item, MjColor.select);
                }
			}
        }
    }
}
