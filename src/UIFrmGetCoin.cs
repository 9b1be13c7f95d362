/*
 * Reward popup that shows a message and plays a falling-coin animation. Both Show overloads set
 * the text, hide coins left from an earlier run and start CoinRain. CoinRain spawns up to 100 coin
 * sprites in waves, reusing sprites pooled in coinArr before cloning baseImg. Hiding runs clear
 * again, which deactivates the coins and resets the brainAni flag the coroutine loops on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIFrmGetCoin : UIFrmBase
{

    [SerializeField]
    private UILabel msg;
    [SerializeField]
    private UISprite baseImg;
    [SerializeField]
    private Transform transRoot;
    
    /// <summary>
    /// True while CoinRain runs. clear sets it false, which stops the wave loop at its next check.
    /// </summary>
    private bool brainAni = false;

    private List<UISprite> coinArr = new List<UISprite>();

    public UIFrmGetCoin()
    { 
    }
    public void Show(long coinNum)
    {
        base.Show();
        // N0 formatting adds the current culture's group separators and no decimals.
        msg.text = string.Format(ConstString.Constring.strGetCoin, string.Format("{0:N0}", coinNum));
        clear();
        StartCoroutine(CoinRain());
        System.GC.Collect();
    }

    public void Show(string PrizeStr)
    {
        base.Show();
        msg.text = PrizeStr;
        clear();
        StartCoroutine(CoinRain());
        System.GC.Collect();
    }
    public void sm_close_click()
    {
        Hide();
    }
    protected override void hideDone()
    {
        clear();
        base.hideDone();
    }

    private void clear()
    {
        foreach (UISprite temp in coinArr)
        {
            temp.gameObject.SetActive(false);
        }
        brainAni = false;
    }

    /// <summary>
    /// Each wave creates count coins (15, then 14, 13 and so on) and yields a frame after every
    /// fifth coin. Between waves the landing height rises by 10 and the spread narrows by 10. Waves
    /// of 15 down to 7 make 99 coins, so the 100th comes first in the tenth wave (spread 20, height
    /// 10), and the next attempt ends the coroutine.
    /// </summary>
    private IEnumerator CoinRain()
    {
        if (!brainAni)
        {
            float wrange = 110;
            float hval = -80;
            int depth = 10;
            int count = 15;
            brainAni = true;
            int i = 0;
            int j = 0;
            SoundHelper.Self.PlaySound("getcoin");
            while (brainAni)
            {
                for (i = 0; i < count; i++)
                {
                    if (j < 100)
                    {
                        createCoin(j++, depth, wrange, hval, 0.35f);
                        depth += 1;
                        if (j % 5 == 0)
                        {
                            yield return 0;
                        }
                    }
                    else
                    {
                        brainAni = false;
                        yield break;
                    }
                }
                hval += 10;
                wrange -= 10;
                count -= 1;
                yield return 1;
            }
        }
    }

    /// <summary>
    /// index maps one-to-one onto coinArr, so the pool grows only when a run needs more coins than
    /// any earlier run. Each coin falls from y 220 to hrange plus an integer from -4 to 3, at a
    /// random x within ±wrange, over tm seconds. The integer Random.Range also gives a tilt of 0 to
    /// 59 degrees.
    /// </summary>
    private void createCoin(int index, int depth, float wrange, float hrange, float tm)
    {
        float valrnd = 0;
        UISprite imgnew = null;
        if (index < coinArr.Count)
        {
            imgnew = coinArr[index];
        }
        else
        {
            imgnew = Instantiate(baseImg) as UISprite;
            coinArr.Add(imgnew);
        }
        imgnew.gameObject.SetActive(true);
        Transform temptrans = imgnew.transform;
        imgnew.depth = depth;
        temptrans.parent = transRoot;
        temptrans.localScale = new Vector3(1, 1, 1);
        temptrans.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 60));
        TweenPosition tptemp = TweenPosition.Begin(imgnew.gameObject, tm, Vector3.zero);
        valrnd = UnityEngine.Random.Range(-wrange, wrange);
        tptemp.from = new Vector3(valrnd, 220, 0);
        tptemp.to = new Vector3(valrnd, hrange + UnityEngine.Random.Range(-4,4), 0);
        tptemp.ResetToBeginning();
        tptemp.PlayForward();
    }
}
