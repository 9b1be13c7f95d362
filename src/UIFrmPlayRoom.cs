/*
 * Entry frame for two mini games: each button shows its game frame and hides UIFrmSystem,
 * UIFrmLaba, UIFrmRoom and this frame.
 */
using UnityEngine;

public class UIFrmPlayRoom : UIFrmBase{
    public void sm_Zhuanp_click()
    {
        UIManage.Self.GetFrm<UIGameZP>().Show();
        UIManage.Self.GetFrm<UIFrmSystem>().Hide();
        UIManage.Self.GetFrm<UIFrmLaba>().Hide();
        UIManage.Self.GetFrm<UIFrmRoom>().Hide();
        Hide();
    }
    public void sm_Saiz_click()
    {
        UIManage.Self.GetFrm<UIGameSZ>().Show();
        UIManage.Self.GetFrm<UIFrmSystem>().Hide();
        UIManage.Self.GetFrm<UIFrmLaba>().Hide();
        UIManage.Self.GetFrm<UIFrmRoom>().Hide();
        Hide();
    }
    public void sm_close_click()
    {
        Hide();
    }
}
