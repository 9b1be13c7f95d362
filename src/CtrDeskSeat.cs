/*
 * Drives the seat indicators: a dealer marker that replaces a seat's character, a pulsing colour
 * on the seat whose turn it is, and a two-digit counter of remaining tiles. Init restores all of
 * these to the idle state and also runs from Start.
 */
using UnityEngine;

public class CtrDeskSeat : MonoBehaviour
{
    [SerializeField]
    TweenColor[] twColor;

    [SerializeField]
    GameObject[] ziArr;

    [SerializeField]
    GameObject[] zhuangArr;

    [SerializeField]
    Renderer[] leftNum;

    int CurrOperIndex = -1;

    bool bShowLeft = true;

    /// <summary>
    /// Texture x offsets indexed by digit, used to pick each numeral from the counter material.
    /// </summary>
    float[] offset = { 0.880f, 0.000f, 0.1f, 0.192f, 0.292f, 0.388f, 0.485f, 0.585f, 0.685f, 0.785f };

    public void ShowZhuang(int zhuangIndex)
    {
        ziArr[zhuangIndex].SetActive(false);
        zhuangArr[zhuangIndex].SetActive(true);
    }

	void Start () 
	{
        Init();
	}

    public void Init()
    {
        foreach (GameObject objzi in ziArr)
        {
            if (!objzi.activeSelf)
            {
                objzi.SetActive(true);
            }
        }

        foreach (var item in zhuangArr)
        {
            if(item.activeSelf)
            {
                item.SetActive(false);
            }
        }

        foreach (TweenColor item in twColor)
        {
            // Each enabled tween is played once with a short duration, so any pulsing stops.
            if(item.enabled)
            {
                item.style = UITweener.Style.Once;
                item.PlayForward();
                item.duration = 0.1f;
            }
        }

        hideLeft();

        CurrOperIndex = -1;
    }

    public void ShowOper(int operindex)
    {
        // Calling again with the same seat does nothing. Otherwise the previous seat's tween drops
        // from PingPong to one short pass, and the new seat pulses with a 0.6 s duration.
        if(CurrOperIndex != operindex)
        {
            if(CurrOperIndex > -1)
            {
                twColor[CurrOperIndex].style = UITweener.Style.Once;
                twColor[CurrOperIndex].PlayForward();
                twColor[CurrOperIndex].duration = 0.1f;
            }

            twColor[operindex].style = UITweener.Style.PingPong;
            twColor[operindex].PlayForward();
            twColor[operindex].duration = 0.6f;
                
            CurrOperIndex = operindex;
        }
    }

    public void ShowLeft(int num)
    {
        if(num > 99 || num < 0)
        {
            hideLeft();
            return;;
        }

        if (!bShowLeft)
        {
            bShowLeft = true;
            foreach (Renderer render in leftNum)
            {
                render.gameObject.SetActive(bShowLeft);
            }
        }

        // For example, 37 puts 7 on leftNum[0] and 3 on leftNum[1], and 5 shows as 0 and 5.
        int right = num % 10;
        int left = num / 10;

        leftNum[0].material.SetTextureOffset("_MainTex", new Vector2(offset[right], 0f));
        leftNum[1].material.SetTextureOffset("_MainTex", new Vector2(offset[left], 0f));
    }

    void hideLeft()
    {
        // bShowLeft starts true, so the first hide always deactivates the digits; later hides only
        // act after a ShowLeft.
        if(bShowLeft)
        {
            bShowLeft = false;
            foreach (Renderer render in leftNum)
            {
                render.gameObject.SetActive(bShowLeft);
            }
        }
    }
}
