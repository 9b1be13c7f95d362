/*
 * Singleton for the in-game operation bar: ShowGameOper switches the eight btnArr entries by a
 * type of 1, 2 or 3, and the button handlers send MessageLogic or GameMsg requests chosen by
 * Desk.DeskType and the local player's State, then hide the bar. haveClickJixu remembers that the
 * continue button was pressed, so the next type-1 call starts and re-readies at once instead of
 * showing buttons. Hide also hides uiDaojishi and clears its IsAutoState; HideSelf clears only the
 * flag.
 */
using UnityEngine;

public class uiMainOper : MonoBehaviour 
{
	private static uiMainOper self = null;
	public static uiMainOper Self
	{
		get{return self;}
	}

	/// <summary>
	/// Set by sm_Ready_Click; cleared by GameBegin and by a type-2 ShowGameOper.
	/// </summary>
	bool haveClickJixu = false;

	[SerializeField]
	GameObject[] btnArr;

    [SerializeField]
    UILabel btnTxtArr;
	GameObject objSelf;


    void Awake()
    {
		if(self==null)
		{
			self = this;
		}

		objSelf = this.gameObject;
        // Hide checks uiDaojishi.Self for null because that singleton may not be set yet when this
        // Awake runs.
        Hide();
    }

	public void GameBegin()
	{
		haveClickJixu = false;
		Hide();
	}

    public void ShowGameOper(byte type)
    {
        objSelf.SetActive(true);
		// The bar is activated first; any login state other than 3 hides it again.
		if (MessageLogic.m_LoginState == 3)
		{
            if (type == 1)//准备
            {
                if (Desk.DeskType == 1)
                {
                    // With CurrGameState 2 the method returns after activating the bar, leaving
                    // the buttons as they were.
                    if (GameRun.Self.currDeskData.CurrGameState == 2)
                    {
                        return;
                    }
                    // Desk type 1 shows button 5 instead of 0; both paths then hide buttons 1 to 4
                    // and show button 7.
                    btnArr[0].SetActive(false);
                    btnArr[5].SetActive(true);
                    btnArr[6].SetActive(false);
                }
                else
                {
                    if (haveClickJixu)
                    {
                        // sm_Begin_Click and then OnLeaveDesk both call ShowReady, so
                        // SendMsg_3_1(1, 0, 0) can go out twice when State is 0.
                        sm_Begin_Click();
                        OnLeaveDesk();
                        return;
                    }
                    if (GameRun.Self.currDeskData.CurrGameState == 2)
                    {
                        return;
                    }
                    btnArr[0].SetActive(true);
                    btnArr[5].SetActive(false);
                    btnArr[6].SetActive(false);
                }
                
                btnArr[1].SetActive(false);
                btnArr[2].SetActive(false);
                btnArr[3].SetActive(false);
                btnArr[4].SetActive(false);
                btnArr[7].SetActive(true);
            }
            else if (type == 2)
            {
                if (Desk.DeskType == 1)
                {
                    btnTxtArr.text = GameString.cnString.btn_QuitDesk;
                }
                else
                {
                    btnTxtArr.text = GameString.cnString.btn_ChangeDesk;
                }
                btnArr[0].SetActive(false);
                btnArr[1].SetActive(true);
                btnArr[2].SetActive(true);
                btnArr[3].SetActive(false);
                btnArr[4].SetActive(false);
                btnArr[5].SetActive(false);
                btnArr[6].SetActive(false);
                btnArr[7].SetActive(true);
                haveClickJixu = false;

                // The countdown is skipped only when the desk type is not 0 and the local player's
                // Uid equals Desk.Owner.
                if (Desk.DeskType == 0 || Desk.Owner != Desk.Players[0].Uid)
                {
                    uiDaojishi.Self.ShowOper(3, 10);
                }
            }
            else if (type == 3)
            {
                // Type 3 leaves button 7 in whatever state it already had.
                btnArr[0].SetActive(false);
                btnArr[1].SetActive(false);
                btnArr[2].SetActive(false);
                btnArr[3].SetActive(true);
                btnArr[4].SetActive(false);
                btnArr[5].SetActive(false);
                btnArr[6].SetActive(false);
            }
		}
		else
		{
			Hide();
		}
    }

	public void Hide()
	{
        if (uiDaojishi.Self != null)
        {
            uiDaojishi.Self.Hide();
            uiDaojishi.Self.IsAutoState = false;
        }
        objSelf.SetActive(false);
	}

    public void HideSelf()
    {
        if (uiDaojishi.Self != null)
        {
            uiDaojishi.Self.IsAutoState = false;
        }
        objSelf.SetActive(false);
    }
    #region 按钮

    public void sm_share_click()
    {
		uiBtnFunction.Self.sm_share_click();
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_share");
    }
	/// <summary>
	/// Opens UIFrmPayOne for the local player with 3 and the room type of the current room index.
	/// </summary>
	public void sm_kuaichong_click()
	{
		UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 3, Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex));
	}


    private void OnLeaveDesk()
    {
        uiGameBegin.Self.ShowReady();
        MessageLogic.SendMsg_3_1(1, 0, 0);
    }

	public void sm_Begin_Click()
	{
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_Gamestart");
		// With login state 3: State 0 sends SendMsg_3_1(1); State 20 sends nothing; any other
		// State on desk type 0 sends SendMsg_4_1(true), otherwise sends SendMsg_3_1(2) and
		// SendMsg_2_11, then shows a tip if a game is running or leaves the game. Hide runs in
		// every case.
		if (MessageLogic.m_LoginState == 3)
		{
            GameRun.Self.G_Init(true);
            uiGameBegin.Self.ShowReady();
            if (Desk.Players[0].State == 0)
            {
				MessageLogic.SendMsg_3_1(1, 0, 0);
            }
			else if(Desk.Players[0].State != 20)
			{
				if(Desk.DeskType == 0)
				{
                    GameMsg.Self.SendMsg_4_1(true);
				}
				else 
				{
					MessageLogic.SendMsg_3_1(2, 0, 0);
					MessageLogic.SendMsg_2_11(2, Room.currRoomInfo.roomIndex, 0, 0, 0, 0);
                    if (MessageLogic.IsInGameing)
                    {
                        UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strNoLeave, 1);
                    }
                    else
                    {
                        UIManage.Self.LeaveGame();
                    }
				}
			}
		}
		Hide();
	}

	public void sm_Ready_Click()
	{
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_GoOnGame");
		if (MessageLogic.m_LoginState == 3)
		{
			// Set before the requests so the next type-1 ShowGameOper takes the automatic path.
			haveClickJixu = true;
			GameRun.Self.G_Init(true);
			uiGameBegin.Self.ShowReady();
			if(Desk.Players[0].State == 0)
			{
				MessageLogic.SendMsg_3_1(1, 0, 0);
			}
			else if(Desk.Players[0].State != 20)
			{
                GameMsg.Self.SendMsg_4_1(true);
			}
		}
		Hide();
	}

	public void sm_Leave_Click()
	{
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_ChangeDesk");
		if (MessageLogic.m_LoginState == 3)
		{
            
            GameRun.Self.G_Init(true);
            uiGameBegin.Self.ShowReady();
            // Unlike the other handlers, State 20 takes this non-zero branch too: SendMsg_3_1(2)
            // goes out, followed by SendMsg_3_1(1) on desk type 0 or SendMsg_2_11 for the current
            // room otherwise.
            if (Desk.Players[0].State != 0)
            {
                MessageLogic.SendMsg_3_1(2, 0, 0);
                if (Desk.DeskType == 0)
                {
                    MessageLogic.SendMsg_3_1(1, 0, 0);
				}
                else
                {
                    MessageLogic.SendMsg_2_11(2, Room.currRoomInfo.roomIndex, 0, 0, 0, 0);
                }
            }
			else if(Desk.Players[0].State == 0)
			{
				MessageLogic.SendMsg_3_1(1, 0, 0);
			}
		}
		Hide();
	}

    public void sm_UnAuto_Click()
    {
        HideSelf();
    }

	public void sm_back_click()
	{
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_GoBackHall");
        // Every branch leaves the game; only State 20 first sends SendMsg_4_1(false). No
        // login-state check is made here.
        if (Desk.Players[0].State == 0)
        {
            UIManage.Self.LeaveGame();
        }
        else if (Desk.Players[0].State != 20)
        {
			UIManage.Self.LeaveGame();
        }
        else
        {
            GameMsg.Self.SendMsg_4_1(false);
            UIManage.Self.LeaveGame();
        }
		Hide();
	}
    #endregion
}
