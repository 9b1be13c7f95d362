/*
 * Shows the hu result panel. Awake caches the GameObject and hides it, and Show fills five rows of
 * name and fan labels from a GameHuRet plus the desk's DeskDijin and JiaBeiVal[0]. Rows 0 and 3
 * take the first two huname and hufanshu entries, row 1 shows the daigen multiplier, row 2 the
 * huway text and row 4 the jiabei value. Show then starts numberAni, which rolls the score label
 * to its value one digit at a time.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class uiHuPai : MonoBehaviour {
    [SerializeField]
    private UILabel txtDijin;
    [SerializeField]
    private UILabel txtHuType;
    [SerializeField]
    private UILabel txtDefen;
    private GameObject objself;
    [SerializeField]
    private UILabel[] txtHuname = new UILabel[5];
    [SerializeField]
    private UILabel[] txtHufan = new UILabel[5];

    void Awake()
    {
        // Hiding in Awake keeps the panel inactive until Show, which reactivates it before
        // touching any label.
        objself = gameObject;
        Hide();
    }

    public void Hide()
    {
        objself.SetActive(false);
    }

    public void Show(GameHuRet ret)
    {
        objself.SetActive(true);
        txtDijin.text = GameRun.Self.currDeskData.DeskDijin.ToString();
        // Disables every row first so rows left from an earlier Show disappear; rows 2 and 4 are
        // always re-enabled below.
        foreach (UILabel lable in txtHuname)
        {
            lable.enabled = false;
        }

        foreach (UILabel lable in txtHufan)
        {
            lable.enabled = false;
        }
        int huCount = ret.huname.Count;
        if (huCount > 0)
        {
            txtHuname[0].text = ret.huname[0];
            // hufanshu is read in step with huname, so it needs at least as many entries.
            txtHufan[0].text = ret.hufanshu[0];
            txtHuname[0].enabled = true;
            txtHufan[0].enabled = true;
        }

        if (huCount > 1)
        {
            txtHuname[3].text = ret.huname[1];
            txtHufan[3].text = ret.hufanshu[1];
            txtHuname[3].enabled = true;
            txtHufan[3].enabled = true;
        }

        // Row 1 shows 2 to the power daigen, so daigen 3 gives x8; its name label keeps whatever
        // text it already holds.
        if (ret.daigen > 0)
        {
            float val = Mathf.Pow(2f, ret.daigen);
            txtHufan[1].text = "x" + val;
            txtHufan[1].enabled = true;
            txtHuname[1].enabled = true;
        }
        // The header and row 2 share one huway lookup; huway 2 and 3 add losecount to the header.
        // Any value other than 1 to 5 leaves all three strings null.
        string[] huChengwei = new string[3];
        if (ret.huway == 2)
        {
            huChengwei[0] = GameString.cnString.Sf_zimo + "(" + ret.losecount + GameString.cnString.Hu_Jia + ")";
            huChengwei[1] = GameString.cnString.Sf_zimo;
            huChengwei[2] = "+1";
        }
        else if (ret.huway == 1)
        {
            huChengwei[0] = GameString.cnString.sf_dianpao;
            huChengwei[1] = string.Empty;
            huChengwei[2] = string.Empty;
        }
        else if (ret.huway == 3)
        {
            huChengwei[0] = GameString.cnString.Hu_GangKai + "(" + ret.losecount + GameString.cnString.Hu_Jia + ")";
            huChengwei[1] = GameString.cnString.Hu_GangKai;
            huChengwei[2] = "x2";
        }
        else if (ret.huway == 4)
        {
            huChengwei[0] = GameString.cnString.Hu_GangPao;
            huChengwei[1] = GameString.cnString.Hu_GangPao;
            huChengwei[2] = "x2";
        }
        else if (ret.huway == 5)
        {
            huChengwei[0] = GameString.cnString.Hu_QiangGang;
            huChengwei[1] = GameString.cnString.Hu_QiangGang;
            huChengwei[2] = "x2";
        }
        txtHuType.text = huChengwei[0];
        txtHuname[2].text = huChengwei[1];
        txtHufan[2].text = huChengwei[2];
        txtHuname[2].enabled = true;
        txtHufan[2].enabled = true;

        txtHufan[4].text = "x" + GameRun.Self.currDeskData.JiaBeiVal[0];
        txtHufan[4].enabled = true;
        txtHuname[4].enabled = true;

        // The sign goes into the prefix and the animated number stays non-negative. A defen of 0
        // takes the else branch and shows -0 at once, because both ends are equal.
        if (ret.defen > 0)
        {
            StartCoroutine(numberAni(txtDefen, 0, ret.defen, "+", 2.2f));
        }
        else
        {
            StartCoroutine(numberAni(txtDefen, 0, -ret.defen, "-", 2.2f));
        }
    }

    //数字从num1变化到num2的动画效果
    private IEnumerator numberAni(UILabel lable, long num1, long num2, string flg, float time)
    {
        // Pads both numbers with leading zeros to one length, gives each digit an equal share of
        // time, and settles the digits from rightmost to leftmost. Going from 0 to 345 in 2.2 s,
        // each digit gets about 0.73 s, except the leftmost, whose share is cut to maxNumTime.
        long endNum = num2;
        string lable_bstr = flg;
        float maxNumTime = 0.4f;//最大数可暂停时间
        bool bPlayer = false;

        string str1 = num1.ToString();
        string str2 = num2.ToString();
        int len1 = str1.Length;
        int len2 = str2.Length;

        string tmpstr = string.Empty;
        int len0;

        if (len1 > len2)
        {
            len0 = len1;
            for (int s = 0; s < len0 - len2; s++)
            {
                tmpstr += "0";
            }
            str2 = tmpstr + str2;
        }
        else
        {
            len0 = len2;
            for (int s = 0; s < len0 - len1; s++)
            {
                tmpstr += "0";
            }
            str1 = tmpstr + str1;
        }

        //每个数字播动画的时间
        if (len0 > 0)
        {
            time = time / len0;
        }
        else
        {
            time = 0.3f;
        }

        int[] bEachNum = new int[len0];
        int[] eEachNum = new int[len0];

        for (int i = 0; i < len0; i++)
        {
            bEachNum[i] = int.Parse(str1[i].ToString());
        }

        for (int i = 0; i < len0; i++)
        {
            eEachNum[i] = int.Parse(str2[i].ToString());
        }

        int currlen = len0 - 1;
        if (num1 != num2)
        {
            bPlayer = true;
        }
        else
        {
            lable.text = lable_bstr + endNum;
        }
        
        float passTime = 0;
        float smoothval = 0;
        float midTime = Time.time;
        while (passTime < time)
        {
            passTime = Time.time - midTime;
            if (bPlayer)
            {
                string numStr = string.Empty;
                smoothval = passTime / time;
                if (passTime < time)
                {//临时变化未完成
                    // Lerps from the start digit to the end digit plus 20 and keeps the ones
                    // place, so the digit spins through about two cycles, with 0 shown as 1 while
                    // spinning. The real start digit is restored after the string is built.
                    int tmpnum = (int)(Mathf.Lerp(bEachNum[currlen], eEachNum[currlen] + 20, smoothval));
                    tmpnum = tmpnum % 10;
                    if (tmpnum == 0)
                    {
                        tmpnum = 1;
                    }

                    int val = bEachNum[currlen];
                    bEachNum[currlen] = tmpnum;

                    for (int i = 0; i < bEachNum.Length; i++)
                    {
                        numStr += bEachNum[i];
                    }
                    bEachNum[currlen] = val;
                }
                else
                {
                    // When a digit's share runs out it is fixed to its end value, and the next
                    // digit to the left starts on a fresh timer. Once the leftmost digit is
                    // reached, its time becomes maxNumTime, 0.4 s.
                    bEachNum[currlen] = eEachNum[currlen];
                    currlen--;

                    if (currlen <= -1)
                    {
                        // After the leftmost digit the exact end value is shown; passTime is no
                        // longer reset, so the loop ends.
                        numStr = endNum.ToString();
                        bPlayer = false;
                    }
                    else
                    {//不是最后一位数
                        passTime = 0;
                        midTime = Time.time;
                        for (int i = 0; i < bEachNum.Length; i++)
                        {
                            numStr += bEachNum[i];
                        }
                    }

                    if (currlen == 0)
                    {
                        time = maxNumTime;
                    }
                }
                // long.Parse drops the padding zeros, so a frame built as 007 shows 7 with the
                // prefix.
                long showNum = long.Parse(numStr);
                lable.text = lable_bstr + showNum;
            }
            // Waits one frame per step.
            yield return 2;
        }
        yield return 2;
    }

}
