/*
 * Numeric keypad dialog driven by callbacks from the caller. Show stores a display filter
 * (checkval), a validator (checkRet) and a close callback. Each digit, delete or paste builds a
 * candidate string, passes it through checkval when one is set, and shows the result. OK reports
 * the string with code 1 only when checkRet accepts it; close reports an empty string with code 0
 * and then hides. hideDone clears the callbacks, the input and the shared paste text.
 */
using UnityEngine;

public class UIFrmInputNum : UIFrmBase {
    [SerializeField]
    private UILabel lbTitle;
    [SerializeField]
    private UILabel lbVal;
    [SerializeField]
    private UILabel lbDes;

    [SerializeField]
    private GameObject btnPaste;

    private CheckVal checkval;
    private CheckRet checkRet;
    private InputNumClose closeCallBack;

    private string inputStr = string.Empty;

    /// <summary>
    /// Static, so it can be set before the form is shown. Show offers the paste button only when
    /// this is non-empty, and hideDone clears it, so a paste offer lasts one opening.
    /// </summary>
    private static string pasteStr = string.Empty;

    public UIFrmInputNum()
    {
    }

    public static void SetPasteStr(string str)
    {
        pasteStr = str;
    }
    /**
     *checkval 检查输入的内容，返回需要显示的内容，适用于限制中文的输入等
     * checkRet检查输入的内容的正确性，返回true，则表示正确
     * closeCallBack 回调，主要用于是关闭窗口，还是关闭窗口，并返回数据等
     * 
     * **/
    public void Show(string title, string val, string des, CheckVal checkIn, CheckRet checkret, InputNumClose callback)
    {
        base.Show();
        lbTitle.text = title;
        lbVal.text = val.ToString();
        lbDes.text = des;
        checkval = checkIn;
        checkRet = checkret;
        closeCallBack = callback;
        inputStr = string.Empty;

        if (!pasteStr.Equals(string.Empty))
        {
            btnPaste.SetActive(true);
        }
        else
        {
            btnPaste.SetActive(false);
        }
    }

    /// <summary>
    /// Whatever checkval returns replaces inputStr, so a filter can cap the length or strip
    /// characters. Without a filter the digit is just appended; for example, "12" then 3 gives
    /// "123".
    /// </summary>
    private void ChangeLB(int val)
    {
        string tempstr = inputStr + val.ToString();
        if (checkval != null)
        {
            inputStr = checkval(tempstr);
        }
        else
        {
            inputStr = tempstr;
        }
        lbVal.text = inputStr;
    }
    public void sm_0_click()
    {
        ChangeLB(0);
    }
    public void sm_1_click()
    {
        ChangeLB(1);
    }
    public void sm_2_click()
    {
        ChangeLB(2);
    }
    public void sm_3_click()
    {
        ChangeLB(3);
    }
    public void sm_4_click()
    {
        ChangeLB(4);
    }
    public void sm_5_click()
    {
        ChangeLB(5);
    }
    public void sm_6_click()
    {
        ChangeLB(6);
    }
    public void sm_7_click()
    {
        ChangeLB(7);
    }
    public void sm_8_click()
    {
        ChangeLB(8);
    }
    public void sm_9_click()
    {
        ChangeLB(9);
    }
    public void sm_del_click()
    {
        if (inputStr.Length > 0)
        {
            string tempstr = inputStr.Substring(0, inputStr.Length - 1);
            if (checkval != null)
            {
                inputStr = checkval(tempstr);
            }
            else
            {
                inputStr = tempstr;
            }
            lbVal.text = inputStr;
        }
    }
    public void sm_ok_click()
    {
        // Requires the non-null checkRet given to Show. OK does not hide the form itself; a
        // callback that wants it closed must do so.
        if (checkRet(inputStr))
        {
            if (closeCallBack != null)
            {
                closeCallBack(inputStr, 1);
            }
        }
        
    }
    protected override void hideDone()
    {
        checkval = null;
        checkRet = null;
        closeCallBack = null;
        inputStr = string.Empty;
        pasteStr = string.Empty;
        lbVal.text = string.Empty;
        base.hideDone();
    }
    public void sm_close_click()
    {
        if (closeCallBack != null)
        {
            closeCallBack(string.Empty, 0);
        }
        this.Hide();
    }

    public void sm_paste_click()
    {
        string tempstr = inputStr + pasteStr;
        if (checkval != null)
        {
            inputStr = checkval(tempstr);
        }
        else
        {
            inputStr = tempstr;
        }
        lbVal.text = inputStr;
        // The button hides after one use, though pasteStr itself is kept until hideDone.
        btnPaste.SetActive(false);
    }
}
