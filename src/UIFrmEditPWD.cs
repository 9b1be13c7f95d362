/*
 * Password dialog. On OK, and only when ThirdAcccount is 0, a trimmed password of 6 to 20
 * characters is sent through ChangeUserInfo and the dialog closes; any other input leaves it open.
 */
using UnityEngine;

public class UIFrmEditPWD : UIFrmBase {

    [SerializeField]
    private UIInput txtPwd;
    public UIFrmEditPWD()
    {

    }
    public void sm_Close_click()
    {
        this.Hide();
    }

    public void sm_OK_click()
    {
        if (GameConfig.ThirdAcccount == (byte)0)
        {
            string strPwd = txtPwd.value.Trim();
            if (strPwd.Length > 5 && strPwd.Length <= 20)
            {
                UIManage.Self.ChangeUserInfo((byte)7, strPwd);
                this.Hide();
            }
        }
    }

    public override void Show()
    {
        txtPwd.value = string.Empty;
        base.Show();
    }
}
