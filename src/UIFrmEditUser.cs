/*
 * Username dialog that opens with an empty field. When ThirdAcccount is 0, OK sends any non-blank
 * trimmed name through ChangeUserInfo and closes; otherwise OK does nothing.
 */
using UnityEngine;

public class UIFrmEditUser : UIFrmBase {

    [SerializeField]
    private UIInput txtUname;


    public UIFrmEditUser()
    {

    }

    public override void Show()
    {
        txtUname.value = string.Empty;
        base.Show();
    }

    public void sm_Close_click()
    {
        this.Hide();
    }

    public void sm_ok_click()
    {
        if (GameConfig.ThirdAcccount == (byte)0)
        {
            string strName = txtUname.value.Trim();
            if (strName.Length > 0)
            {
                UIManage.Self.ChangeUserInfo((byte)1, strName);
                this.Hide();
            }
        }
    }
}
