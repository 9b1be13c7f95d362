/*
 * Handles the bottom button bar: recharge opens the charge screen, help shows and closes the intro
 * panel, and exit hides this game and the tips frame before going back to the room view.
 */
using UnityEngine;

public class ZSFunctionFrm : MonoBehaviour
{
	/*  ZSFunctionFrm
	 *  功能：下方的充值、帮助、退出按钮
	 */
	public UIGameSZ myUIGameZS;
	public GameObject myIntroFrm;  // 游戏介绍界面

	void Start ()
	{
		myIntroFrm.SetActive (false);
	}

	public void onRechargeButtonClicked(){
		UIManage.Self.ShowChongzhi ();
	}

	public void onHelpButtonClicked(){
		myIntroFrm.SetActive (true);
	}

	public void onHelpFrameOKButtonClicked(){
		myIntroFrm.SetActive (false);
	}

	public void onExitButtonClicked(){
		myUIGameZS.Hide ();
		UIManage.Self.GetFrm<UIFrmTips> ().Hide ();
		UIManage.Self.ShowRoom ();
	}
}
