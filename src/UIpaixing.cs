/*
 * Lays out a row of up to 18 tile objects from a list of tile groups. Assigning setPaiVal collects
 * the child Majiang components on first use, then walks the groups from last to first, placing
 * tiles left to right along local x. It then hides every slot left over. The getter returns the
 * list from the last assignment.
 */
using UnityEngine;
using static ConstString;
using System.Collections.Generic;

public class UIpaixing : MonoBehaviour
{
    /// <summary>
    /// Horizontal step between neighbouring tiles. PaiInterval is the extra gap between groups and
    /// also the height of a stacked tile.
    /// </summary>
    private const float bInterval = 31f;
    private const float PaiInterval = 15f;

    int i;

    private List<byte[]> paiValArr = new List<byte[]>();

    /// <summary>
    /// Slots are filled from this object's children in child order on the first assignment. Every
    /// layout must need no more than 18 slots in total.
    /// </summary>
    Majiang[] maJiang = new Majiang[18];

    /// <summary>
    /// Each entry holds the tile value at [0] and the tile count at [1]. A three-byte entry also
    /// carries a group kind at [2], which picks the rotation and any stacking.
    /// </summary>
    public List<byte[]> setPaiVal{
        get{
            return paiValArr;
        }
        set{
            // Children are cached only once, checked through slot 0, so children added later are
            // not picked up.
            if(maJiang[0] == null){
                i = 0;
                while (i < transform.childCount) {
                    maJiang [i] = transform.GetChild (i).GetComponent<Majiang> ();
                    i++;
                }
            }
            float tmpx = 0f;
            int chi = 0;
            int enableIdx = 0;
            // Groups are walked from the end of the list, so the last group sits at x = 0 and
            // entry 0 lands rightmost. Example: [[a,2],[b,2,7]] puts b at 0 and 31, gaps to 77,
            // then puts a at 92 and 123, using 4 slots.
            for (i = value.Count - 1; i >= 0; i--) {
                if (i > 0) {
                    if (value [i].Length == 3) {
                        //chi
                        for (chi = 0; chi < value[i][1]; chi++) {
                            maJiang[enableIdx].Visible = true;
                            maJiang [enableIdx].PaiVal = value[i][0];
                            maJiang [enableIdx].transform.localPosition = new Vector3 (tmpx, 0f, 0f);
                            maJiang [enableIdx].transform.localEulerAngles = new Vector3 (90f, 0f, 0f);
                            maJiang [enableIdx].transform.localScale = new Vector3 (100f, 100f, 100f);
                            // Kinds 8, 9 and 10 tilt each tile. On the second tile of the group
                            // they also add one more copy, raised by PaiInterval and pushed to z =
                            // -16, so a count of 2 takes 3 slots. Kind 10 tilts the lower tiles
                            // differently from the raised copy, and kind 7 only tilts.
                            switch (value[i][2]) {
                            case 8:
                            case 9:
                                maJiang [enableIdx].transform.localEulerAngles = new Vector3 (45f, -180f, -180f);
                                if (chi == 1) {
                                    enableIdx++;
                                    maJiang [enableIdx].Visible = true;
                                    maJiang [enableIdx].PaiVal = value [i][0];
                                    maJiang [enableIdx].transform.localPosition = new Vector3 (tmpx, PaiInterval, -16);
                                    maJiang [enableIdx].transform.localEulerAngles = new Vector3 (45f, -180f, -180f);
                                    maJiang [enableIdx].transform.localScale = new Vector3 (100f, 100f, 100f);
                                }
                                break;
                            case 10:
                                maJiang [enableIdx].transform.localEulerAngles = new Vector3 (45f, 180f, 0f);
                                if (chi == 1) {
                                    enableIdx++;
                                    maJiang [enableIdx].Visible = true;
                                    maJiang [enableIdx].PaiVal = value [i][0];
                                    maJiang [enableIdx].transform.localPosition = new Vector3 (tmpx, PaiInterval, -16);
                                    maJiang [enableIdx].transform.localEulerAngles = new Vector3 (45f, -180f, -180f);
                                    maJiang [enableIdx].transform.localScale = new Vector3 (100f, 100f, 100f);
                                }
                                break;
                            case 7:
                                maJiang [enableIdx].transform.localEulerAngles = new Vector3 (45f, -180f, -180f);
                                break;
                            }
                            // The raised copy shares the x of the tile below it, so tmpx advances
                            // once per counted tile.
                            tmpx += bInterval;
                            enableIdx++;
                        }
                        // Kind 12 gets no trailing gap, so the next group follows directly.
                        if (value [i][2] != 12) {
                            tmpx += PaiInterval;
                        }
                    } else {
                        //碰，跑
                        for (chi = 0; chi < value[i][1]; chi++) {
                            maJiang[enableIdx].Visible = true;
                            maJiang [enableIdx].PaiVal = value[i][0];
                            maJiang [enableIdx].transform.localPosition = new Vector3 (tmpx, 0f, 0f);
                            maJiang [enableIdx].transform.localEulerAngles = new Vector3 (90f, 0f, 0f);
                            maJiang [enableIdx].transform.localScale = new Vector3 (100f, 100f, 100f);
                            tmpx += bInterval;
                            enableIdx++;
                        }
                    }
                } else {
                    //碰
                    tmpx += PaiInterval;
                    for (chi = 0; chi < value[i][1]; chi++) {
                        maJiang [enableIdx].Visible = true;
                        maJiang [enableIdx].PaiVal = value [i] [0];
                        maJiang [enableIdx].transform.localPosition = new Vector3 (tmpx, 0f, 0f);
                        maJiang [enableIdx].transform.localEulerAngles = new Vector3 (90f, 0f, 0f);
                        maJiang [enableIdx].transform.localScale = new Vector3 (100f, 100f, 100f);
                        tmpx += bInterval;
                        enableIdx++;
                    }
                }
            }
            // Slots past the last one used are hidden, so a shorter layout clears tiles left from
            // an earlier one.
            i = enableIdx;
            while(i < maJiang.Length){
                maJiang[i].Visible = false;
                i++;
            }
            // The list is stored after layout, so the getter returns the same list object that was
            // assigned.
            paiValArr = value;
        }
    }
}
