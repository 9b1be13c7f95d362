/*
 * Exit prompt offering quit, relogin or cancel. Relogin opens UIFrmLogin when ThirdAcccount is 0,
 * and otherwise hands off through sm_Android_Events(2).
 */
using UnityEngine;

public class UIFrmExit : UIFrmBase {
    public UIFrmExit()
    {

    }

    public void sm_btnExit_click()
    {
        GameSDK.ExitApp();
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "CloseApp");
    }

    public void sm_btnRelogin_click()
    {
        if (GameConfig.ThirdAcccount == (byte)0)
        {
            UIManage.Self.GetFrm<UIFrmLogin>().Show();
            this.Hide();
        }
        else
        {
            UIManage.Self.sm_Android_Events((byte)2);
            this.Hide();
        }
    }

    public void sm_btnClose_click()
    {
        this.Hide();
    }
}
