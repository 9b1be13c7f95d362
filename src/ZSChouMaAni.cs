/*
 * Shows a stack of chip icons on each of the 29 bet boxes. Every call to ChouMaChange adds one
 * icon to a box. The frame class maps child objects to box indices and keeps adding random chips
 * every two seconds while betting is open, to simulate other players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZSChouMaAni : MonoBehaviour
{
    [SerializeField]
    private UISprite[] icos;

    private int count;
    private int len;
    private int icocount;

    void Start()
    {
        //扩大
        foreach (UISprite cm in icos)
        {
            cm.width = 25;
            cm.height = 25;
        }
    }

    void OnEnable()
    {
        HideCM();
        len = icos.Length;
    }


    /// <summary>
    /// count picks the next icon slot and icocount the chip tier. For 5 icons, calls 1 to 4 light
    /// slots 1 to 4 with tier 0. Call 5 raises the tier to 1, turns off slots 1 to 4 and reuses
    /// slot 0. Once tier 2 fills, further calls return without change.
    /// </summary>
    public void ShowCM()
    {
        if ((icocount <= 2))
        {
            count++;
            if (count >= len)
            {

                if ((icocount < 2))
                {
                    icocount++;
                }
                else
                {
                    return;
                }
                count = 0;
                for (int i = 1; i < len; i++)
                {
                    icos[i].enabled = false;
                }
            }
            icos[count].spriteName = ChouMaStore.ChouMaDictionary[icocount].SpritName;
            icos[count].enabled = true;
        }
    }

    public void HideCM()
    {
        icocount = 0;
        count = 0;
        foreach (UISprite cm in icos)
        {
            cm.enabled = false;
        }

    }
}




public class ZSChouMaAniFrm : MonoBehaviour
{
    private bool GoWhile;
    /// <summary>
    /// 筹码store
    /// </summary>
    private ZSChouMaAni[] choumaAni = new ZSChouMaAni[29];


    /// <summary>
    /// Child names must be the box indices 0 to 28, since each name is parsed to fill choumaAni.
    /// </summary>
    void Start()
    {
        ChouMaStore.InitStore();
        foreach (Transform child in transform)
        {
            int id = int.Parse(child.name);
            choumaAni[id] = child.gameObject.GetComponent<ZSChouMaAni>();
        }

    }
    /// <summary>
    /// Before the timed loop starts, two addChouma rounds run for each even second of dtime: dtime
    /// 5 gives i = 0, 2, 4, so six rounds.
    /// </summary>
    public void ChouMaShow(int dtime)
    {
        GoWhile = true;
        for (int i = 0; i < dtime; i++)
        {
            if ((i % 2) == 0)
            {
                addChouma();
                addChouma();
            }
        }
        StartCoroutine(choumaplay());
    }
    /// <summary>
    /// The loop ends only after ChouMaStop or ChouMaHide clears GoWhile, checked after each
    /// 2-second wait.
    /// </summary>
    IEnumerator choumaplay()
    {
        while (GoWhile)
        {
            addChouma();
            addChouma();
            yield return new WaitForSeconds(2);
        }
    }
    /// <summary>
    /// One round adds a chip to one box in 0 to 2 and one in 3 to 5. Boxes 20 and 28 each get one
    /// with probability 1/2. Boxes 6 to 8 and 17 to 19 each get one with 1/4. Boxes 9 to 12 and 13
    /// to 16 always get one, and boxes 21 to 27 get one with 1/5.
    /// </summary>
    private void addChouma()
    {
        ChouMaChange(UnityEngine.Random.Range(0, 3));
        ChouMaChange(UnityEngine.Random.Range(3, 6));
        if ((UnityEngine.Random.Range(0, 2) % 2) == 0)//奇：20//偶：28
        {
            ChouMaChange(20);
        }
        if ((UnityEngine.Random.Range(0, 2) % 2) == 0)//奇：20//偶：28
        {
            ChouMaChange(28);
        }
        if ((UnityEngine.Random.Range(0, 4) % 4) == 0)
        {
            ChouMaChange(UnityEngine.Random.Range(6, 9));
            ChouMaChange(UnityEngine.Random.Range(17, 20));
        }
        ChouMaChange(UnityEngine.Random.Range(9, 13));
        ChouMaChange(UnityEngine.Random.Range(13, 17));
        if ((UnityEngine.Random.Range(0, 5) % 5) == 0)
        {
            ChouMaChange(UnityEngine.Random.Range(21, 28));
        }

    }

    public void ChouMaStop()
    {
        GoWhile = false;
    }

    public void ChouMaHide()
    {
        GoWhile = false;
        foreach (ZSChouMaAni cm in choumaAni)
        {
            cm.HideCM();
        }
    }

    public void ChouMaChange(int boxidx)
    {
        choumaAni[boxidx].ShowCM();
    }

}
