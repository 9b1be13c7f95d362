/*
 * Button handlers for the side controls: recharge, help panel open and close, alert close, and
 * exit, which hides the game and returns to the room.
 */
using UnityEngine;

public class ZPFunctionFrm : MonoBehaviour {

    public UIGameZP myUIGameZP;

    public GameObject myIntroFrm;
    public GameObject myAlertFrm;

    public void onChargeButtonClicked()
    {
        UIManage.Self.ShowChongzhi();
    }

    public void onHelpButtonClicked()
    {
        myIntroFrm.SetActive(true);
    }

    public void onHelpFrameOKButtonClicked()
    {
        myIntroFrm.SetActive(false);
    }

    public void onAlertFrameOKButtonClicked()
    {
        myAlertFrm.SetActive(false);
    }

    public void onExitButtonClicked()
    {
        myUIGameZP.Hide();
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        UIManage.Self.ShowRoom();
    }
    
}
