/*
 * Looks up a private desk by number and shows its details before joining. The static
 * InputNumFinish parses the typed number, subscribes a one-shot handler and sends message 2_13.
 * That handler unsubscribes itself and then either fills this form through Show and hides
 * UIFrmInputNum, or shows the server's error text. btnEnterOnClick checks game state and room
 * limits, then subscribes to event_Desk so the form hides itself when a type-1 desk event arrives.
 */
using UnityEngine;
using System;

public class UIFrmFindDesk : UIFrmBase
{
    [SerializeField]
    private GameObject Deskinfo;
    [SerializeField]
    private UILabel lbDeskDesc;
    [SerializeField]
    private UILabel lbDijing;
    [SerializeField]
    private UILabel lbHost;
    [SerializeField]
    private UILabel lbMenkan;
    [SerializeField]
    private UILabel lbDeskTip;

    [SerializeField]
    private UILabel InputDeskPwd;

    private int mRoomIndex = 0;
    private int mPwd = 0;
    /// <summary>
    /// Format templates copied from the labels' initial text in Init. Each Show formats from these
    /// templates rather than from text a previous Show already formatted.
    /// </summary>
    private string const_Dijing = string.Empty;
    private string const_Host = string.Empty;
    private string const_Menkan = string.Empty;

    public UIFrmFindDesk()
    {
    }

    protected override void Init()
    {
        base.Init();
        const_Dijing = lbDijing.text;
        const_Host = lbHost.text;
        const_Menkan = lbMenkan.text;
    }

    /// <summary>
    /// The room type resolved from roomIndex supplies the description and the entry-limit text. pwd
    /// is kept in mPwd for entering and is also written into the password label.
    /// </summary>
    public void Show(int opt, int roomIndex, int Deskid, int pwd, int dijin, string hostName)
    {
        base.Show();
        mRoomIndex = roomIndex;
        mPwd = pwd;
        RoomType tempRoomType = Room.GetRoomTypeByRoomIndex(roomIndex);
        lbDeskDesc.text = tempRoomType.roomDesc1;
        lbDijing.text = string.Format(const_Dijing, dijin);
        lbHost.text = string.Format(const_Host, hostName);
        lbMenkan.text = string.Format(const_Menkan, Room.GetLimitDesc(tempRoomType));
        InputDeskPwd.text = pwd.ToString();
        Deskinfo.SetActive(true);
    }

    public void btnEnterOnClick()
    {
        if (MessageLogic.IsInGameing)
        {
            UIFrmGirlTips temp = UIManage.Self.GetFrm<UIFrmGirlTips>();
            temp.Show(2, ConstString.Constring.strRoomInGameEnterFalse, 1);
            return;
        }
        RoomType tempRoomType = Room.GetRoomTypeByRoomIndex(mRoomIndex);
        if (Room.checkCanEnterRoom(Desk.Players[0], tempRoomType))
        {
            // Removing before adding keeps at most one subscription, even when the button is
            // pressed repeatedly.
            MessageLogic.event_Desk -= new Event_Desk(MessageLogic_event_Desk);
            MessageLogic.event_Desk += new Event_Desk(MessageLogic_event_Desk);
            UIManage.Self.EnterRoom(tempRoomType, 0, mPwd);
        }
        else
        {
            UIFrmGirlTips temp = UIManage.Self.GetFrm<UIFrmGirlTips>();
            temp.Show(2, ConstString.Constring.strRoomEnterFalse, 1);
        }
    }

    public void btnCloseOnClick()
    {
        MessageLogic.event_Desk -= new Event_Desk(MessageLogic_event_Desk);
        Hide();
    }

    private void MessageLogic_event_Desk(int type, string desc)
    {
        if (type == 1)
        {
            // Unsubscribes on the first type-1 event, so later desk events do not reach this form.
            MessageLogic.event_Desk -= new Event_Desk(MessageLogic_event_Desk);
            if (this.Visible)
                Hide();
        }
    }

    /// <summary>
    /// Accepts 4 to 9 characters; for example, a length of 3 or 10 returns false.
    /// </summary>
    public static bool CheckDeskPwdRet(string val)
    {
        if (val.Length <= 3 || val.Length >= 10)
            return false;
        return true;
    }

    /// <summary>
    /// Only oper 1 acts. Non-numeric or overflowing text makes int.Parse throw and returns quietly,
    /// and so does 0 or a negative number. For example, "1234" sends SendMsg_2_13(1234, 0).
    /// </summary>
    public static void InputNumFinish(string val, byte oper)
    {
        if (oper == 1)
        {
            int valnum = 0;
            try
            {
                valnum = int.Parse(val);
            }
            catch (Exception)
            {
                return;
            }
            if (valnum > 0)
            {
                // The static handler removes itself on its first reply, so one valid submit leaves
                // no lasting subscription.
                MessageLogic.event_DecodeMsg_2_13 += new Event_DecodeMsg_2_13(MessageLogic_event_DecodeMsg_2_13);
                MessageLogic.SendMsg_2_13(valnum, 0);
                velnetraTalkingData.Self.SetUserEvent(UserWant.Baofang, Desk.Players[0], Room.GetCurrRoomType(), "baofang find");
            }
        }
    }

    private static void MessageLogic_event_DecodeMsg_2_13(int ret, string desc, int room_index, int deskid, int pwd, int dijin, int opt, string hostname)
    {
        MessageLogic.event_DecodeMsg_2_13 -= new Event_DecodeMsg_2_13(MessageLogic_event_DecodeMsg_2_13);
        if (ret == 1)
        {
            UIManage.Self.GetFrm<UIFrmFindDesk>().Show(opt, room_index, deskid, pwd, dijin, hostname);
            UIManage.Self.GetFrm<UIFrmInputNum>().Hide();
        }
        else
        {
            UIFrmGirlTips temp = UIManage.Self.GetFrm<UIFrmGirlTips>();
            temp.Show(2, desc, 1);
        }
    }

}
