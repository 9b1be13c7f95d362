/*
 * Drives the dice cup through a round. TZZ2 swaps to the second cup object and counts down
 * remainingSeconds3. It then asks the game for the result, plays the shake for remainingSeconds4
 * plus remainingSeconds5, and waits until setDices has delivered the values before calling
 * ShowFinal with remainingSeconds6. StartTimeReduce separately counts LBTimer down and raises
 * eventTimeOver each second.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 骰盅窗口
/// </summary>
public class ZSShaiZiFrm : MonoBehaviour
{
    public UIGameSZ myUiGameZS;
    public GameObject Tzz;
    public GameObject Tzz2;

    public ZSShaiziAni shaiziAni;
    /// <summary>
    /// 离开倒计时
    /// </summary>
    public UILabel LBTimer;
    public UILabel lbTimer;

    public UILabel lbRoomPlayerNumber;
    public UILabel lbThrowHandNumber;
    public UILabel lbTotalNumber;

    void Start()
    {
        Tzz2.SetActive(false);
        Tzz.SetActive(true);
        LBTimer.text = 0.ToString();
    }

    public void TZZ()
    {
        Tzz2.SetActive(false);
        Tzz.SetActive(true);
    }

    public void TZZ2(int remainingSeconds3, int remainingSeconds4, int remainingSeconds5, int remainingSeconds6)
    {
        Tzz.SetActive(false);
        Tzz2.SetActive(true);

        lbTimer.enabled = true;
        StartCoroutine(countdown(remainingSeconds3, remainingSeconds4, remainingSeconds5, remainingSeconds6));
    }

    private IEnumerator countdown(int remainingSeconds3, int remainingSeconds4, int remainingSeconds5, int remainingSeconds6)
    {
        int seconds = remainingSeconds3;
        // Shows the seconds from the given value down to 1. A value of 0 or less goes straight to
        // requesting the result.
        while (seconds > 0)
        {
            lbTimer.text = seconds.ToString();
            yield return new WaitForSeconds(1f);
            seconds--;
        }
        lbTimer.enabled = false;

        myUiGameZS.startGetResult();
        shaiziAni.Play(remainingSeconds4, remainingSeconds5, true);

        yield return new WaitForSeconds(remainingSeconds4 + remainingSeconds5);
        // Polls every 0.1 s until the animation's isGet is set by setDices, so ShowFinal waits for
        // the dice values.
        while (true)
        {
            if (!shaiziAni.isGet)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                break;
            }
        }
        myUiGameZS.ShowFinal(remainingSeconds6, false);
    }

    public void setDices(byte[] dices)
    {
        shaiziAni.setDices(dices[0], dices[1], dices[2]);
    }

    public event TimeOver eventTimeOver;

    public void StartTimeReduce(int val)
    {
        StartCoroutine(timereduce(val));
    }

    private IEnumerator timereduce(int val)
    {
        // Counts down inclusively: a val of 3 shows 3, 2, 1 and 0 and fires the event four times.
        while (val >= 0)
        {
            LBTimer.text = val.ToString();
            if (eventTimeOver != null)
            {
                eventTimeOver(val);
            }
            yield return new WaitForSeconds(1f);
            val--;
        }
    }

    public void setRoomPlayerNumber(int number)
    {
        lbRoomPlayerNumber.text = number.ToString();
    }

    public void setThrowHandNumber(int number)
    {
        lbThrowHandNumber.text = number.ToString();
    }

    public void setTotalNumber(long number)
    {
        // Integer division drops the remainder, so 125000 shows 12万.
        lbTotalNumber.text = number / 10000 + "万";
    }

    public void init()
    {
        Start();
        shaiziAni.init();
    }
}
