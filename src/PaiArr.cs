/*
 * Shared static state for tile rows. It tracks which tiles got a changed material so they can be
 * reset later. ChangeColor sorts tiles into a lock list or a change list. UnLockColor and ReColor
 * each reset one list and clear it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaiArr : MonoBehaviour {

	public const int cnPlayerNum = 3;

    protected static readonly Vector3 xoffset = new Vector3(0.3f, 0, 0);
    protected static readonly Vector3 yoffset = new Vector3(0, 0.22f, 0);
    protected static readonly Vector3 zoffset = new Vector3(0, 0, 0.41f);

	[SerializeField]
	protected Transform[] keyPoint;
	[SerializeField]
	protected GameObject prefPai;

    protected const bool flgInitRndPos = true;

    public static Majiang CurrDachuPai = null;

    /// <summary>
    /// Tiles given any colour except unclick. ReColor resets these.
    /// </summary>
    static List<Majiang> ChangeColorArr = new List<Majiang>();
    /// <summary>
    /// Tiles given unclick. Only UnLockColor resets these.
    /// </summary>
    static List<Majiang> LockColorArr = new List<Majiang>();

    public static void ChangeColor(Majiang mj, MjColor col)
    {
        if (col != MjColor.unclick)
        {
            ChangeColorArr.Add(mj);
        }
        else
        {
            LockColorArr.Add(mj);
        }
        mj.SetColor(col);
    }

    public static void UnLockColor()
    {
        if(LockColorArr.Count>0)
        {
            foreach(var v in LockColorArr)
            {
                v.ReColor();
            }
            LockColorArr.Clear();
        }
    }

    public static void ReColor()
    {
        if (ChangeColorArr.Count>0)
        {
            foreach (var v in ChangeColorArr)
            {
                // Tiles whose Huase is 8, set through setHUA, keep their material but are still
                // removed from the list.
                if(v.Huase!=8)
                {
                    v.ReColor();
                }
            }
            ChangeColorArr.Clear();
        }
    }

    protected static List<byte> LaiziArr = new List<byte>();
    protected static List<byte> GangArr = new List<byte>();
    /// <summary>
    /// Stores the caller's lists by reference, so later changes to them are seen here.
    /// </summary>
    public static void SetLaizi(List<byte> lzArr, List<byte> gArr)
    {
        LaiziArr = lzArr;
        GangArr = gArr;
    }
}
