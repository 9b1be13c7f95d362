/*
 * Gift-pack dialog with three modes chosen by isexit. Mode 1 uses info.arr11, mode 2 uses
 * info.arr12, and mode 0 shows the daily reward list arr10 with fixed title and button text.
 * InitPos lays out the item frames for the tool count. Each mode fills item slots up to the
 * smaller of the slot count and the tool count, and the form shows only when its mode's data is
 * present. Close and OK report 0 or 1 once to OnOperRet subscribers before hiding.
 */
using LitJson;
using UnityEngine;

public class UIFrmLibaoDl : UIFrmBase
{
    [SerializeField]
    private UILabel[] txtTitile;

    [SerializeField]
    private UILibaoItem[] ItemArr;

    [SerializeField]
    private GameObject[] objArr;

    [SerializeField]
    //道具 位置
    private Transform rootGoods;
    [SerializeField]
    //按钮 位置
    private Transform rootBtn;

    [SerializeField]
    //没有按钮 对象
    GameObject objNo;

    [SerializeField]
    private UILabel[] txtDes;

    [SerializeField]
    private UILabel[] btnText;

    public UIFrmLibaoDl()
    { 
    }

    public event UIFrmOperRet OnOperRet;

    /// <summary>
    /// Enables 2×count−1 entries of objArr, capped at 7, and shifts the goods root left by 60 units
    /// for each extra item. For example, 1 item enables 1 entry at x 0, 3 items enable 5 at x −120,
    /// and 6 items enable 7 at x −180. A count of 0 leaves all entries hidden at the origin. It
    /// also blanks both description labels.
    /// </summary>
    private void InitPos(int count)
    {
        //goods 显示对象
        foreach (GameObject temp in objArr)
        {
            temp.SetActive(false);
        }
        int off = 0;
        Vector3 pos = Vector3.zero;
        //显示对象
        if (count == 1)
        {
            off = 1;
            pos = new Vector3(0, 50, 0);
        }
        else if (count == 2)
        {
            off = 3;
            pos = new Vector3(-60, 50, 0);
        }
        else if (count == 3)
        {
            off = 5;
            pos = new Vector3(-120, 50, 0);
        }
        else if (count >= 4)
        {
            off = 7;
            pos = new Vector3(-180, 50, 0);
        }
        rootGoods.transform.localPosition = pos;
        for (int i = 0; i < off; i++)
        {
            objArr[i].SetActive(true);
        }

        txtDes[0].text = string.Empty;
        txtDes[1].text = string.Empty;
    }

    public void Show(Json_GetPrize_LoginPrize info, byte isexit)
    {
        Login_InputInfo tempInfo = null;
        if (isexit == 2)//签到领取
        {
            tempInfo = info.arr12;
        }
        else if (isexit == 1)//破产补助
        {
            tempInfo = info.arr11;
        }
        foreach (UILibaoItem temp1 in ItemArr)
        {
            temp1.Init();
        }
        // isexit values other than 0, 1 or 2 match neither branch, so nothing is shown.
        if (tempInfo != null && tempInfo.tools != null && isexit != 0)
        {
            if (!tempInfo.s3.Equals(string.Empty))
            {
                foreach (UILabel temp in txtTitile)
                {
                    temp.text = tempInfo.s3;
                }
            }
            InitPos(tempInfo.tools.Count);
            txtDes[0].text = tempInfo.s1;
            txtDes[1].text = tempInfo.s2;
            // Both button labels take s6.
            btnText[0].text = tempInfo.s6;
            btnText[1].text = tempInfo.s6;
            rootBtn.transform.localPosition = new Vector3(0, -75, 0);
            if (tempInfo.tools != null)
            {
                for (int i = 0; i < ItemArr.Length && i < tempInfo.tools.Count; i++)
                {
                    ItemArr[i].Show(tempInfo.tools[i]);
                }
            }
            // objNo is visible in the prize modes and hidden in the daily-reward mode.
            objNo.SetActive(true);
            base.Show();
        }
        else if (info.arr10 != null && isexit == 0)
        {
            InitPos(info.arr10.Count);
            // Daily mode moves the buttons to (−110, −92), while the prize modes use (0, −75).
            rootBtn.transform.localPosition = new Vector3(-110, -92, 0);
            foreach (UILabel temp in txtTitile)
            {
                temp.text = ConstString.Constring.strMeirijaingli;
            }
            btnText[0].text = ConstString.Constring.strLingqu;
            btnText[1].text = ConstString.Constring.strLingqu;
            //显示每日优惠
            for (int i = 0; i < ItemArr.Length && i < info.arr10.Count; i++)
            {
                ItemArr[i].Show(info.arr10[i]);
            }
            objNo.SetActive(false);
            base.Show();
        }

    }
    public void close_click()
    {
        if (OnOperRet != null)
        {
            OnOperRet(0);
            OnOperRet = null;
        }
        Hide();
    }

    public void ok_click()
    {
        if (OnOperRet != null)
        {
            OnOperRet(1);
            OnOperRet = null;
        }
        Hide();
    }
}
