/*
 * Displays a gift pack taken from a login prize reply (arr12 when isexit is true, else arr11) and
 * passes the user's answer to OnOperRet subscribers, 0 for close and 1 for OK, before hiding.
 */
using UnityEngine;
public class UIFrmLibaoMs : UIFrmBase
{
    public event UIFrmOperRet OnOperRet;
    [SerializeField]
    private UILabel[] txtTitile;
    [SerializeField]
    private UILibaoItem[] ItemArr;
    [SerializeField]
    private UILabel[] txtDes;
    public void Show(Json_GetPrize_LoginPrize info, bool isexit)
    {
        Login_InputInfo libaoinfo = info.arr11;
        if (isexit)
        {
            libaoinfo = info.arr12;
        }
        // Every slot is reset first, so an absent pack leaves no stale items behind.
        foreach (UILibaoItem ite in ItemArr)
        {
            ite.Init();
        }

        if (libaoinfo != null)
        {
            base.Show();
            if (!libaoinfo.s3.Equals(string.Empty))
            {
                foreach (UILabel item in txtTitile)
                {
                    item.text = libaoinfo.s3;
                }
            }
            txtDes[0].text = libaoinfo.s1;
            txtDes[1].text = libaoinfo.s2;

            if (libaoinfo.tools != null)
            {
                // Slots beyond the tool count keep their reset state, and tools beyond the slot
                // count are not shown.
                for (int i = 0; i < ItemArr.Length && i < libaoinfo.tools.Count; i++)
                {
                    ItemArr[i].Show(libaoinfo.tools[i]);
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
            // The event is cleared after firing, so a later click with no new subscriber only
            // hides the frame.
            OnOperRet = null;
        }
        Hide();
    }
}
