/*
 * Free-text input dialog built on the same checkRet and close-callback contract as UIFrmInputNum.
 * The value comes from a UIInput and is trimmed before it is validated and reported. Close reports
 * an empty string with code 0, and hideDone clears the callbacks and the field.
 */
using UnityEngine;

public class UIFrmInputPwd : UIFrmBase {
    [SerializeField]
    private UILabel lbTitle;
    [SerializeField]
    private UILabel lbDes;
    [SerializeField]
    private UIInput txtVal;

    private CheckVal checkval;
    private CheckRet checkRet;
    private InputNumClose closeCallBack;

    public UIFrmInputPwd()
    {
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
        txtVal.value = val.ToString();
        lbDes.text = des;
        checkval = checkIn;
        checkRet = checkret;
        closeCallBack = callback;
    }
    
    public void sm_ok_click()
    {
        // checkRet must have been set by Show. On success the form stays open until the callback
        // hides it.
        if (checkRet(txtVal.value.Trim()) && closeCallBack != null)
        {
            closeCallBack(txtVal.value.Trim(), 1);
        }
    }
    protected override void hideDone()
    {
        checkval = null;
        checkRet = null;
        closeCallBack = null;
        txtVal.value = string.Empty;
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
}
