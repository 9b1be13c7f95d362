/*
 * Fills one player's row of a score result. Awake caches the txt00 and txt01 labels under each
 * objItem entry into itemArr, Init resets the row for one index of a SuanfenRet and colours the
 * total by its sign, ShowItem fills one detail line, and ShowDefen starts the numberAni coroutine
 * that rolls the total's digits from right to left.
 */
using UnityEngine;
using System.Collections;

public class uiSfItem : MonoBehaviour 
{

	/// <summary>
	/// Awake writes one row per objItem entry, so objItem may hold at most four entries, each with
	/// both children present.
	/// </summary>
	UILabel[,] itemArr = new UILabel[4,2];

    [SerializeField]
    UILabel lbNick;
    [SerializeField]
    GameObject[] objItem;
    [SerializeField]
    UILabel txtDefen;
    [SerializeField]
    UISprite imgDafei;
    [SerializeField]
    UILabel lbJiabei;
    [SerializeField]
    UISprite baopai;
    void Awake()
    {
        Transform t = null;
        for (int i = 0; i < objItem.Length; i++)
        {
            t = objItem[i].transform;
            itemArr[i, 0] = t.FindChild("txt00").GetComponent<UILabel>();
            itemArr[i, 1] = t.FindChild("txt01").GetComponent<UILabel>();
        }
    }

    public void Init(SuanfenRet ret, int index)
    {
        lbNick.text = ret.userNames[index];
        foreach (GameObject obj in objItem)
        {
            obj.SetActive(false);
        }
        txtDefen.text = string.Empty;
        imgDafei.enabled = false;
        baopai.enabled = false;
        lbJiabei.gameObject.SetActive(false);
        
        Color32 color1, color2, color3;
        // Zero counts as non-negative. Negative totals get white with a (0,69,163) bottom
        // gradient; others get (255,254,154) with a (255,111,0) bottom.
        if (ret.defen[index] < 0)
        {
            color2 = new Color32(255, 255, 255, 255);
            color1 = new Color32(255, 255, 255, 255);
            color3 = new Color32(0, 69, 163, 255);
        }
        else
        {
            color2 = new Color32(255, 255, 255, 255);
            color1 = new Color32(255, 254, 154, 255);
            color3 = new Color32(255, 111, 0, 255);
        }
        txtDefen.color = color1;
        txtDefen.gradientTop = color2;
        txtDefen.gradientBottom = color3;
	}
	
    public void ShowItem(string txt, long fen, int line)
    {
        objItem[line].SetActive(true);
        Color32 color1, color2, color3;
        if (fen < 0)
        {
            color2 = new Color32(255, 255, 255, 255);
            color1 = new Color32(255, 255, 255, 255);
            color3 = new Color32(0, 69, 163, 255);
        }
        else
        {
            color2 = new Color32(255, 255, 255, 255);
            color1 = new Color32(255, 254, 154, 255);
            color3 = new Color32(255, 111, 0, 255);
        }
        itemArr[line, 0].text = txt;
        // Positive values get an explicit "+", negatives carry their own "-" from ToString, and
        // zero shows as "0".
        if (fen > 0)
        {
            itemArr[line, 1].text = "+" + fen.ToString();
        }
        else
        {
            itemArr[line, 1].text = fen.ToString();
        }
        itemArr[line, 1].color = color1;
        itemArr[line, 1].gradientTop = color2;
        itemArr[line, 1].gradientBottom = color3;
    }
    public void ShowJiabei(int val, int line)
    {
        lbJiabei.gameObject.SetActive(true);
        lbJiabei.text = val.ToString() + ConstString.Constring.strLoginTip10 + ConstString.Constring.strKaiShi;
        Transform tran = lbJiabei.transform;
        tran.localPosition = new Vector3(45, 120 - line * 70, 0);
    }
    public void ShowDafei()
    {
        imgDafei.enabled = true;
    }

    public void ShowBaopai()
    {
        baopai.enabled = true;
    }

    public void ShowDefen(long defen)
    {
        string flg = "+";
        if (defen < 0)
        {
            flg = "-";
        }
		// The animation runs from 0 to the absolute value with the sign as a text prefix, so 0
		// shows "+0".
		StartCoroutine(numberAni(txtDefen, 0, (long)Mathf.Abs(defen), flg, 1f));
    }


    /// <summary>
    /// Both numbers are padded with leading zeros to a common length, and the time is split per
    /// digit. For ShowDefen(-345): str1 becomes "000", and the ones and tens digits get 1/3 s each;
    /// the leftmost digit gets maxNumTime, 0.4 s.
    /// </summary>
    IEnumerator numberAni(UILabel lable, long num1, long num2, string flg, float time)
	{
		long endNum = num2;
        string lable_bstr = flg;
		float maxNumTime = 0.4f;
        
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
            for (int i = 0; i < len0 - len2; i++)
            {
                tmpstr += "0";
            }
            str2 = tmpstr + str2;
        }
        else
        {
            len0 = len2;
            for (int i = 0; i < len0 - len1; i++)
            {
                tmpstr += "0";
            }
            str1 = tmpstr + str1;
        }

        if (len0 > 0)
        {
            time /= len0;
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
        int currlen = len0-1;

        // With equal start and end values, the final text is set here and the loop only waits out
        // the time.
        if (num1 != num2)
            bPlayer = true;
        else
            lable.text = lable_bstr + endNum.ToString();

        float passTime = 0;
        float smoothval = 0;
		float midTime = Time.time;
		while (passTime < time)
		{
			passTime = Time.time - midTime;
            if (bPlayer)
            {
                string numStr = string.Empty;
				smoothval =  passTime / time;
				if (passTime < time)
				{
					// The rolling digit runs from its start value to end + 20, taken mod 10, so it
					// cycles before it lands; from 0 to 5, halfway gives Lerp = 12.5, which
					// becomes 12 and then 2. Zero is shown as 1 while rolling.
					int p = (int)Mathf.Lerp(bEachNum[currlen], eEachNum[currlen]+20, smoothval);
					p = p % 10;
					if( p == 0 )
						p = 1;
                    int tmpnum=bEachNum[currlen];
                    bEachNum[currlen] = p;
                    for (int i = 0; i < bEachNum.Length; i++)
                    {
                        numStr += bEachNum[i];
                    }
                    // Only the displayed string gets the rolling value; the stored digit keeps its
                    // start until its time is up.
                    bEachNum[currlen] = tmpnum;
                }
                else
                {
                    // When a digit's time is up it settles to its end value, and the timer
                    // restarts for the digit to its left.
                    bEachNum[currlen] = eEachNum[currlen];
                    currlen--;
                    if (currlen <= -1)
                    {
                        numStr = endNum.ToString();
                        bPlayer = false;
                    }
                    else
                    {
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
                // long.Parse drops the padded zeros, so "045" is shown as 45.
                long showNum = long.Parse(numStr);
                lable.text = lable_bstr + showNum.ToString();
			}
			// Yielding a plain value resumes the coroutine on the next frame.
			yield return 2;
		}
		yield return 2;
	}
}
