/*
 * Shows the end-of-round results panel. Show starts a coroutine that polls the game's dice until
 * they can be drawn, fills the per-bet rows, the total and the ranking, then slides the panel in.
 * It holds the panel for the given seconds, slides it out, hides it and calls GameRun to begin the
 * next round. A running sum of won values is compared with the game's Winlose, and a mismatch
 * opens the error dialog. init clears that sum just before GameRun.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 结果窗口
/// </summary>
public class ZSFinalFrm : MonoBehaviour
{
    public UIGameSZ myUiGameZs;
    public ZSChouMaAniFrm mychoumaaniFrm;
    public ZSShaiZiFrm myShaiZiFrm;

    public TweenPosition finishPanel;
    public UILabel[] jiangxiangs;
    public UILabel[] peilvs;
    public UILabel[] choumas;
    public UILabel[] prizes;
    public UISprite[] diceSprites;
    public UILabel[] diceValue;
    public UILabel totalPrize;
    public UILabel[] rankNames;
    public UILabel[] rankValues;

    public GameObject errorDialog;

    public void Start()
    {
        finishPanel.gameObject.SetActive(false);
        errorDialog.SetActive(false);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        sum = 0;
    }

    public void Show(UIGameSZ.PrizeResult[] results, UIGameSZ.Rank[] rank, int remainingSeconds, bool wait)
    {
        StartCoroutine(timereduce(results, rank, remainingSeconds, wait));
    }

    private string clearZeroOrEmpty(string text)
    {
        return string.IsNullOrEmpty(text) || text == "0" ? String.Empty : text;
    }

    /// <summary>
    /// Picks a unit by size: 亿 at 100000000 and above, 万 at 10000 and above, otherwise the plain
    /// number. Zero becomes an empty string unless isNeedZero is set, so the total line can still
    /// show 0.
    /// </summary>
    private string convert(long value, bool isNeedZero)
    {
        string str;

        if (value >= 100000000)
        {
            str = value * 0.00000001 + "亿";
        }
        else if (value >= 10000)
        {
            str = value * 0.0001 + "万";
        }
        else
        {
            if (isNeedZero && value == 0) {
                str = "0";
            } else {
                str = clearZeroOrEmpty (value.ToString ());
            }

        }

        return str;
    }

    /// <summary>
    /// Adds up wonValue over the result rows and is cleared only by init.
    /// </summary>
    private int sum = 0; // 派分总和

    private IEnumerator timereduce(UIGameSZ.PrizeResult[] results, UIGameSZ.Rank[] rank, int remainingSeconds, bool wait)
    {
        if (wait)
        {
            yield return new WaitForSeconds(1f);
        }

        string diceExt = "_45";

        int point = 0;

        byte[] dices = null;
        // Retries every half second until the dice can be read and drawn. Any exception during a
        // pass is swallowed, and the loop tries again.
        bool isRead = false;
        while (!isRead)
        {
            yield return new WaitForSeconds(0.5f);

            dices = myUiGameZs.Dices;
            try
            {
                byte i = 0;
                foreach (var dice in dices)
                {
                    point += dice;

                    diceSprites[i].spriteName = dice + diceExt;

                    i++;
                }
                isRead = true;
            }
            catch
            {
            }
        }

        diceValue[0].text = point + "点";
        // Three equal dice show 围骰; otherwise a total of 11 or more is 大 and 10 or less is 小. For
        // example, 3, 4 and 5 total 12, which gives 大.
        diceValue[1].text = (dices[0] == dices[1] && dices[1] == dices[2] ? "围骰" : (point >= 11 ? "大" : "小"));

        // Labels are indexed by result position, so results must not outnumber any of the four row
        // label arrays.
        for (int i = 0; i < results.Length; i++)
        {
            jiangxiangs[i].text = clearZeroOrEmpty(results[i].name);
            peilvs[i].text = clearZeroOrEmpty(results[i].prizeRateName);
            choumas[i].text = clearZeroOrEmpty(convert(results[i].xiazhuChouma, false));
            prizes[i].text = clearZeroOrEmpty(convert(results[i].wonValue, false));


            sum += results[i].wonValue;
        }

        totalPrize.text = convert(myUiGameZs.Winlose, true) + "金币";

        // Compares the summed rows with the game's total. This holds only when sum started at
        // zero, which init ensures at the end of each round.
        if (sum != myUiGameZs.Winlose)
        {
            printError();
        }
        Debug.LogWarning(DateTime.Now + "sum:" + sum + ", winlose:" + myUiGameZs.Winlose);

        for (int i = 0; i < rank.Length; i++)
        {
            rankNames[i].text = rank[i].name;
            rankValues[i].text = convert(rank[i].value, false);
        }

        finishPanel.gameObject.SetActive(true);
        finishPanel.ResetToBeginning();
        finishPanel.from.y = 500;
        finishPanel.to.y = 0;
        finishPanel.duration = 0.5f;
        finishPanel.PlayForward();
        // Waits for the slide-in, plays the gold sound only when the summed winnings are positive,
        // refreshes the user info, then holds the panel for remainingSeconds.
        yield return new WaitForSeconds(1f);
        if (sum > 0)
        {
            SoundHelper.Self.PlaySound("getgold");
        }
        myUiGameZs.refreshUserInfo();
        yield return new WaitForSeconds(remainingSeconds);

        // Hides the chip animation and switches the dice cup back to its Tzz object before the
        // panel slides out.
        mychoumaaniFrm.ChouMaHide();
        myShaiZiFrm.TZZ();
    
        finishPanel.ResetToBeginning();
        finishPanel.from.y = 0;
        finishPanel.to.y = 500;
        finishPanel.duration = 0.5f;
        finishPanel.PlayForward();
        yield return new WaitForSeconds(1f);

        this.Hide();

        yield return new WaitForSeconds(1f);

        // Clears sum before GameRun so the next round's comparison starts from zero.
        this.init();
        myUiGameZs.GameRun();
    }

    /// <summary>
    /// 隐藏窗口
    /// </summary>
    public void Hide()
    {
        finishPanel.gameObject.SetActive(false);
    }

    private void printError()
    {
        errorDialog.SetActive(true);
        errorDialog.GetComponentInChildren<UILabel>().text = "sum:" + sum + "winlose:" + myUiGameZs.Winlose;
    }
}
