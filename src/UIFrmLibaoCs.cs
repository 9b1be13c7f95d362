/*
 * Gift-pack popup filled from a login prize reply, using arr11 normally and arr12 when isexit is
 * true. It shows only when the chosen entry is non-null. Either button reports 0 (close) or 1 (OK)
 * once to the OnOperRet subscribers and then hides.
 */
using LitJson;
using UnityEngine;

public class UIFrmLibaoCs : UIFrmBase
{
    [SerializeField]
    private UILabel[] txtTitile;

    [SerializeField]
    private UILibaoItem[] ItemArr;

    [SerializeField]
    private UILabel[] txtDes;
    
    public UIFrmLibaoCs()
    { 
    }

    public event UIFrmOperRet OnOperRet;

    public void Show(Json_GetPrize_LoginPrize info, bool isexit)
    {
        Login_InputInfo tempInfo = info.arr11;
        if (isexit)
        {
            tempInfo = info.arr12;
        }
        foreach (UILibaoItem temp1 in ItemArr)
        {
            temp1.Init();
        }
        if (tempInfo != null)
        {
            base.Show();
            // An empty s3 keeps the titles' existing text.
            if (!tempInfo.s3.Equals(string.Empty))
            {
                foreach (UILabel temp in txtTitile)
                {
                    temp.text = tempInfo.s3;
                }
            }
            txtDes[0].text = tempInfo.s1;
            txtDes[1].text = tempInfo.s2;
            if (tempInfo.tools != null)
            {
                // Shows at most as many tools as there are item slots; the remaining slots keep
                // the state Init gave them.
                for (int i = 0; i < ItemArr.Length && i < tempInfo.tools.Count; i++)
                {
                    ItemArr[i].Show(tempInfo.tools[i]);
                }
            }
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
