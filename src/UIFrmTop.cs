/*
 * Message dialog showing either a single confirm button (type 1) or a confirm and cancel pair
 * (type 2). Any other type keeps the buttons from the previous Show.
 */
using UnityEngine;

public class UIFrmTop : UIFrmBase
{

    [SerializeField]
    private UILabel lbDesc;

    [SerializeField]
    private UIPlayAnimation btnQuery;

    [SerializeField]
    private UIPlayAnimation btnQuery2;

    [SerializeField]
    private UIPlayAnimation btnCancel;

    public event UIFrmOperRet OnOperRet;

    public void Show(int type, string desc)
    {
        base.Show();
        lbDesc.text = desc;
        if (type == 1)
        {
            btnQuery2.gameObject.SetActive(false);
            btnCancel.gameObject.SetActive(false);
            btnQuery.gameObject.SetActive(true);
        }
        else if (type == 2)
        {
            btnQuery2.gameObject.SetActive(true);
            btnCancel.gameObject.SetActive(true);
            btnQuery.gameObject.SetActive(false);
        }
    }

    public void sm_btnExit_click()
    {
        Hide();
        if (OnOperRet != null)
        {
            // The callback fires with 0 and the handlers are then dropped, so each subscription
            // gets at most one call. Closing instead hides the dialog without calling or clearing
            // the handlers.
            OnOperRet(0);
            OnOperRet = null;
        }
    }

    public void sm_btnClose_click()
    {
        Hide();
    }


  
}
