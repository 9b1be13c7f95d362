/*
 * Lets the player create a desk in one of the first three rooms of Room.RoomList, choosing a stake
 * multiplier with plus and minus buttons. ShowInit sizes DiJing and maxAdd to the shown rooms. It
 * enables each create button when the room allows creation and the player can enter it. CreateDesk
 * sends the entry request with the chosen multiplier and sets isCreateing. The desk event handler
 * then hides the frame once a desk password exists, or on Rscode_desk_no_full shows a tip that
 * leaves the game when it closes.
 */
using UnityEngine;
using static ConstString;

public class UIFrmCharteredRoom : UIFrmBase
{
    const int RoomNum = 3;

    [SerializeField]
    private UIPlayAnimation[] btnAdds;//+
    [SerializeField]
    private UIPlayAnimation[] btnSubs;//-
    [SerializeField]
    private UIPlayAnimation[] btnCreates;//创建
    [SerializeField]
    private UIInput[] InptDijins;
    [SerializeField]
    private UILabel[] lbDescs;
    [SerializeField]
    private UILabel[] lbTip;

    /// <summary>
    /// Background sprites of the create buttons, filled on first use by SetbtnCreateState.
    /// </summary>
    private UISprite[] btnBackImg = new UISprite[3];


    private long[] DiJing;
    /// <summary>
    /// Per-room multiplier from 1 to max_Dijing; the shown stake is DiJin times this value.
    /// </summary>
    private int[] maxAdd;//倍数

    /// <summary>
    /// Set when a create request is sent, so the type-1 desk event hides the frame only for
    /// requests made here.
    /// </summary>
    private bool isCreateing = false;

    protected override void Init()
    {
        base.Init();


        MessageLogic.event_Desk += new Event_Desk(MessageLogic_event_Desk);
    }

    void MessageLogic_event_Desk(int type, string desc)
    {
        if (type == 1)
        {
            if (Desk.DeskPwd > 0 && isCreateing)
            {
                Hide();
            }
            isCreateing = false;
        }
        else if (type == (int)EnumNetRet.Rscode_desk_no_full)
        {

            UIFrmGirlTips tip = UIManage.Self.GetFrm<UIFrmGirlTips>();
            tip.Show(1,desc,1);
            // Hide events are one-shot in UIFrmBase, so this handler runs once for this tip.
            tip.eventFrmHide += new UIFrmDone(frmtip_eventFrmHide);
            isCreateing = false;
        }
    }

    void frmtip_eventFrmHide()
    {
        UIManage.Self.LeaveGame();
    }

    public override void Show()
    {
        base.Show();
        ShowInit();
    }

    void ShowInit()
    {
        int roomcount = RoomNum;
        bool canCreate = false;
        // With fewer than three rooms, the arrays and loop shrink, and buttons past that count are
        // left unchanged.
        if(roomcount > Room.RoomList.Count)
        {
            roomcount = Room.RoomList.Count;
        }

        DiJing = new long[roomcount];
        maxAdd = new int[roomcount];

        for (int i = 0; i < roomcount; i++)
        {
            DiJing[i] = Room.RoomList[i].DiJin;
            maxAdd[i] = 1;
            canCreate = Room.RoomList[i].IsCreate;
            if (canCreate)
            {
                canCreate = Room.checkCanEnterRoom(Desk.Players[0], Room.RoomList[i]);
            }
            SetbtnCreateState(i, canCreate);
            btnAdds[i].enabled = Room.RoomList[i].IsCreate;
            btnSubs[i].enabled = Room.RoomList[i].IsCreate;
            InptDijins[i].value = DiJing[i].ToString();
            lbDescs[i].text = Room.RoomList[i].roomDesc1;
        }


        lbTip[0].text = Constring.strBaoFangTip1 + "\n" + Constring.strBaoFangTip2;

    }

    void SetbtnCreateState(int idx, bool state)
    {
        if (btnBackImg[idx] == null)
        {
            // Finds the sprite by a fixed child path under the create button. btn4 marks the
            // button usable and btn12 unusable, and its collider is toggled to match.
            btnBackImg[idx] = btnCreates[idx].transform.FindChild("animation/back/root/Background").GetComponent<UISprite>();
        }
        if (state)
        {
            btnBackImg[idx].spriteName = "btn4";
        }
        else
        {
            btnBackImg[idx].spriteName = "btn12";
        }
        btnCreates[idx].collider.enabled = state;
    }

    public void btnCloseOnClick()
    {
        Hide();

        UIManage.Self.ShowRoom();
        velnetraTalkingData.Self.SetUserEvent(UserWant.Baofang, Desk.Players[0], Room.GetCurrRoomType(), "baofang _Close");


    }

    /// <summary>
    /// Ignored for indices beyond the shown rooms.
    /// </summary>
    void btnAddsOnClick(int index)
    {
        if (index >= maxAdd.Length)
        {
            return;
        }
        // Cycles upward and wraps: with max_Dijing 3, the multiplier goes 1, 2, 3, 1.
        maxAdd[index] = maxAdd[index] % Room.RoomList[index].max_Dijing + 1;

        InptDijins[index].value = (Room.RoomList[index].DiJin * maxAdd[index]).ToString();

    }
    void btnSubsOnClick(int index)
    {
        if (index >= maxAdd.Length)
        {
            return;
        }
        // Wraps the other way: from 1 it returns to max_Dijing.
        maxAdd[index] = maxAdd[index] - 1;

        if (maxAdd[index] <= 0)
        {
            maxAdd[index] = Room.RoomList[index].max_Dijing;
        }


        InptDijins[index].value = (Room.RoomList[index].DiJin * maxAdd[index]).ToString();
    }



    public void btnAdd1OnClick()
    {
        btnAddsOnClick(0);
    }

    public void btnAdd2OnClick()
    {
        btnAddsOnClick(1);
    }

    public void btnAdd3OnClick()
    {
        btnAddsOnClick(2);
    }

    public void btnSub1OnClick()
    {
        btnSubsOnClick(0);
    }

    public void btnSub2OnClick()
    {
        btnSubsOnClick(1);
    }

    public void btnSub3OnClick()
    {
        btnSubsOnClick(2);
    }

    public void btnCreate1OnClick()
    {
        CreateDesk(0);
    }

    public void btnCreate2OnClick()
    {
        CreateDesk(1);
    }

    public void btnCreate3OnClick()
    {
        CreateDesk(2);
    }

    public void btnFindOnClick()
    {
        UIManage.Self.ShowFrmFindDesk();
    }


    /// <summary>
    /// 创建房间
    /// </summary>
    void CreateDesk(int index)
    {
        if (index >= maxAdd.Length)
        {
            return;
        }
        // No desk can be created while a game is in progress.
        if (MessageLogic.IsInGameing)
        {
            UIFrmGirlTips tip = UIManage.Self.GetFrm<UIFrmGirlTips>();
            tip.Show(2, Constring.strRoomInGameCreateFalse, 1);
            return;
        }

        // A click on a room whose IsCreate is false does nothing.
        if (Room.RoomList[index].IsCreate)
        {
            if (Room.checkCanEnterRoom(Desk.Players[0], Room.RoomList[index]))
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Baofang, Desk.Players[0], Room.GetCurrRoomType(), "baofang create");
                UIManage.Self.EnterRoom(Room.RoomList[index], (byte)maxAdd[index], 0);
                isCreateing = true;
            }
            else
            {
                UIFrmGirlTips tip = UIManage.Self.GetFrm<UIFrmGirlTips>();
                tip.Show(2, Constring.strRoomCreateFalse, 1);
            }
        }
    }


    void OnDestroy()
    {
        MessageLogic.event_Desk -= MessageLogic_event_Desk;
    }
}
