/*
 * Drives a three-tab mailbox window for received messages, received gifts and sent gifts. Each tab
 * is a scrolling NGUI list with a fixed set of eight row widgets that are refilled as the user
 * drags. Show asks the server for the gift list and picks a tab. The gift-operation event later
 * refreshes the gift badge and rows (event 3) or the sent-gift rows (event 100). Each list keeps
 * its own start/end window over its data. The Drag methods watch the list's y position and, at the
 * top or bottom edge, shift that window by four rows, refill the slots and snap the transform back
 * so scrolling can continue.
 */
using System;
using System.Linq;
using UnityEngine;

public class Email : MonoBehaviour
{
    [SerializeField]
    private Transform MsgListT;
    [SerializeField]
    private UIPanel MsgListP;
    [SerializeField]
    private MsgItem[] MsgItems;

    [SerializeField]
    private Transform GiftListT;
    [SerializeField]
    private UIPanel GiftListP;
    [SerializeField]
    private GiftListItem[] GiftListItems;

    [SerializeField]
    private Transform SendGiftListT;
    [SerializeField]
    private UIPanel SendGiftListP;
    [SerializeField]
    private SendGiftItem[] SendGiftListItems;

    [SerializeField]
    private UIToggle toggle1;
    [SerializeField]
    private UILabel giftnum;

    /// <summary>
    /// Inclusive index window into MyFriendStore.myMsgList that the eight MsgItems slots display:
    /// 0..7 is the first page, and each page turn moves both ends by four.
    /// </summary>
    private int curStartid = 0;
    private int curEndid = 7;

    /// <summary>
    /// Same kind of window over GiftList.giftlist for the received-gift slots.
    /// </summary>
    private int curgiftStartid = 0;
    private int curgiftEndid = 7;

    /// <summary>
    /// Same kind of window over OperWWW.Self.SendList_OnTime for the sent-gift slots.
    /// </summary>
    private int curSendgiftStartid = 0;
    private int curSendgiftEndid = 7;
    void Awake()
    {
        // Subscribed in Awake, so replies are handled even while the window is hidden; the handler
        // reacts only to event ids 3 and 100.
        OperWWW.Self.event_mygiftoper += new MyGiftOper(Self_event_mygiftoper);
    }

    void OnDestroy()
    {
        OperWWW.Self.event_mygiftoper -= new MyGiftOper(Self_event_mygiftoper);
    }

    void Self_event_mygiftoper(int eventid, int ret, string desc,int newcount)
    {
        // Event 3 answers the giftOper(3, ...) request made in Show: the badge shows the number of
        // received gifts (hidden when zero) and the gift rows are rebuilt from GiftList.giftlist.
        if (eventid == 3)
        {
            if (GiftList.giftlist.Count != 0)
            {
                giftnum.gameObject.SetActive(true);
                giftnum.text = GiftList.giftlist.Count.ToString();
            }
            else
            {
                giftnum.gameObject.SetActive(false);
            }
            resetgift();
        }

        // Event 100 rebuilds the sent-gift rows; sm_click_Sendgift only clears them, so their
        // content arrives through this path.
        if (eventid == 100)
        {
            resetSendgift();
        }
    }

    public void Show(int idx)
    {
        gameObject.SetActive(true);
        
        // The badge stays hidden until the event-3 reply sets it from the fresh list.
        giftnum.gameObject.SetActive(false);
        OperWWW.Self.giftOper(3, string.Empty, 0);
        // idx 0 opens the message tab; any other value opens the received-gift tab.
        if (idx == 0)
        {
            sm_click_msg();
            toggle1.value = true;
        }
        else
        {
            toggle1.value = false;
            sm_click_gift();
        }
        
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_click_msg()
    {
        //埋点
        velnetraTalkingData.Self.SetUserEvent(
            UserWant.Lbs, Desk.Players[0],
            null, "Lbs click_Email_msg");
        GiftListT.gameObject.SetActive(false);
        SendGiftListT.gameObject.SetActive(false);
        MsgListT.gameObject.SetActive(true);
        // Moving the list transform to y 80 and the clip offset to -80 puts the list at its top
        // rest position, which the Drag handlers treat as the edge when y is below 81.
        MsgListT.localPosition = new Vector3(0, 80, 0);
        MsgListP.clipOffset = new UnityEngine.Vector2(0, -80);
        curStartid = 0;
        curEndid = 7;

        // Clears every slot first so rows left over from a longer list don't stay visible.
        foreach (var item in this.MsgItems)
        {
            item.Show(null);
        }

        // Fills at most eight slots, the first page; e.g. with 5 messages, slots 0..4 get data and
        // 5..7 stay empty.
        int updis = 8;
        if (MyFriendStore.myMsgList.Count < 8)
        {
            updis = MyFriendStore.myMsgList.Count;
        }
        for (int i = 0; i < updis; i++)
        {            
            this.MsgItems[i].Show(MyFriendStore.myMsgList[i]);
        }
    }

    /// <summary>
    /// Called while the message list is dragged: at the top rest position (y &lt; 81) it pages
    /// back, and past y 329 it pages forward.
    /// </summary>
    public void DragMsg()
    {        
        if (MsgListT.localPosition.y < 81)
        {
            mchangeShow(true);
        }
        else if (MsgListT.localPosition.y > 329)
        {
            mchangeShow(false);
        }
    }

    /// <summary>
    /// true是向下翻
    /// </summary>
    /// <param name="down"></param>
    private void mchangeShow(bool down)
    {        
        int idx = 0;
        if (down)
        {
            // On the first page (start 0) there is nothing earlier, so the call changes nothing.
            if (curStartid != 0)
            {
                curEndid = curEndid - 4;
                curStartid = curStartid - 4;
                // Snaps the list to the bottom rest position so the view continues from the lower
                // edge once the earlier rows are loaded.
                MsgListT.localPosition = new Vector3(0, 330, 0);
                MsgListP.clipOffset = new Vector2(0, -330);
                if (curEndid < 4)
                {
                    curEndid = 4;
                }
                for (int i = curStartid; i <= curEndid; i++)
                {
                    this.MsgItems[idx].Show(MyFriendStore.myMsgList[i]);
                    idx++;
                }
            }            
        }
        else 
        { 
            // Pages forward only while rows remain after curEndid. E.g. with 10 messages and
            // window 0..7 the window becomes 4..11: slots 0..5 show messages 4..9, and slots 6..7
            // fall past the end and are cleared.
            if (curEndid < MyFriendStore.myMsgList.Count - 1)
            {
                curStartid = curStartid + 4;
                curEndid = curEndid + 4;
                MsgListT.localPosition = new Vector3(0, 80, 0);
                MsgListP.clipOffset = new Vector2(0, -80);
                for (int i = curStartid; i <= curEndid; i++)
                {
                    if (i > MyFriendStore.myMsgList.Count - 1)
                    {
                        this.MsgItems[idx].Show(null);
                    }
                    else
                    {
                        this.MsgItems[idx].Show(MyFriendStore.myMsgList[i]);
                    }
                    
                    idx++;
                }
            }
            
        }
    }


    public void sm_click_gift()
    {
        //埋点
        velnetraTalkingData.Self.SetUserEvent(
            UserWant.Lbs, Desk.Players[0],
            null, "Lbs click_Email_gift");
        MsgListT.gameObject.SetActive(false);
        SendGiftListT.gameObject.SetActive(false);
        GiftListT.gameObject.SetActive(true);
        GiftListT.localPosition = new Vector3(0, 80, 0);
        GiftListP.clipOffset = new UnityEngine.Vector2(0, -80);

        // resetgift also runs from the event-3 handler, so the rows are drawn now from the cached
        // list and redrawn when the reply arrives.
        resetgift();
    }

    private void resetgift()
    {
        curgiftStartid = 0;
        curgiftEndid = 7;
        foreach (var item in GiftListItems)
        {
            item.Show(null);
        }

        int updis = 8;
        if (GiftList.giftlist.Count < 8)
        {
            updis = GiftList.giftlist.Count;
        }
        for (int i = 0; i < updis; i++)
        {
            GiftListItems[i].Show(GiftList.giftlist[i]);
        }
    }

    /// <summary>
    /// Same edge thresholds as DragMsg, applied to the received-gift list and its own window
    /// fields.
    /// </summary>
    public void DragGift()
    {
        if (GiftListT.localPosition.y < 81)
        {
            gchangeShow(true);
        }
        else if (GiftListT.localPosition.y > 329)
        {
            gchangeShow(false);
        }
    }
    private void gchangeShow(bool down)
    {
        int idx = 0;
        if (down)
        {
            if (curgiftStartid != 0)
            {
                curgiftEndid = curgiftEndid - 4;
                curgiftStartid = curgiftStartid - 4;
                GiftListT.localPosition = new Vector3(0, 330, 0);
                GiftListP.clipOffset = new Vector2(0, -330);
                if (curgiftEndid < 4)
                {
                    curgiftEndid = 4;
                }
                for (int i = curgiftStartid; i <= curgiftEndid; i++)
                {
                    this.GiftListItems[idx].Show(GiftList.giftlist[i]);
                    idx++;
                }
            }
            
        }
        else
        {
            // Same four-row forward step as the message list; slots past the end of
            // GiftList.giftlist are cleared.
            if (curgiftEndid < GiftList.giftlist.Count-1)
            {
                curgiftStartid = curgiftStartid + 4;
                curgiftEndid = curgiftEndid + 4;
                GiftListT.localPosition = new Vector3(0, 80, 0);
                GiftListP.clipOffset = new Vector2(0, -80);
                for (int i = curgiftStartid; i <= curgiftEndid; i++)
                {
                    if (i > GiftList.giftlist.Count - 1)
                    {
                        this.GiftListItems[idx].Show(null);
                    }
                    else
                    {
                        this.GiftListItems[idx].Show(GiftList.giftlist[i]);
                    }
                    
                    idx++;
                }
            }
            
        }

    }

    public void sm_click_Sendgift()
    {
        //埋点
        velnetraTalkingData.Self.SetUserEvent(
            UserWant.Lbs, Desk.Players[0],
            null, "Lbs click_Email_sendedgift");
        foreach (var item in SendGiftListItems)
        {
            item.Show(null);
        }

        // Requests the sent list; the rows stay empty until resetSendgift runs on event 100.
        OperWWW.Self.SendGiftLocal(null, 3);

        MsgListT.gameObject.SetActive(false);
        GiftListT.gameObject.SetActive(false);
        SendGiftListT.gameObject.SetActive(true);
        SendGiftListT.localPosition = new Vector3(0, 80, 0);
        SendGiftListP.clipOffset = new UnityEngine.Vector2(0, -80);
        
    }

    private void resetSendgift()
    {
        curSendgiftStartid = 0;
        curSendgiftEndid = 7;
        foreach (var item in SendGiftListItems)
        {
            item.Show(null);
        }

        // Shows at most the first eight entries of SendList_OnTime.
        int updis = 8;
        if (OperWWW.Self.SendList_OnTime.Count < 8)
        {
            updis = OperWWW.Self.SendList_OnTime.Count;
        }
        for (int i = 0; i < updis; i++)
        {
            SendGiftListItems[i].Show(OperWWW.Self.SendList_OnTime[i]);
        }
    }

    

    

    /// <summary>
    /// Same paging thresholds as the other tabs, over SendList_OnTime with the curSendgift window.
    /// </summary>
    public void DragSendGift()
    {
        if (SendGiftListT.localPosition.y < 81)
        {
            SendchangeShow(true);
        }
        else if (SendGiftListT.localPosition.y > 329)
        {
            SendchangeShow(false);
        }
    }
    private void SendchangeShow(bool down)
    {
        int idx = 0;
        if (down)
        {
            if (curSendgiftStartid != 0)
            {
                curSendgiftEndid = curSendgiftEndid - 4;
                curSendgiftStartid = curSendgiftStartid - 4;
                SendGiftListT.localPosition = new Vector3(0, 330, 0);
                SendGiftListP.clipOffset = new Vector2(0, -330);
                if (curSendgiftEndid < 4)
                {
                    curSendgiftEndid = 4;
                }
                for (int i = curSendgiftStartid; i <= curSendgiftEndid; i++)
                {
                    this.SendGiftListItems[idx].Show(OperWWW.Self.SendList_OnTime[i]);
                    idx++;
                }
            }
            
        }
        else
        {
            if (curSendgiftEndid < OperWWW.Self.SendList_OnTime.Count-1)
            {
                curSendgiftStartid = curSendgiftStartid + 4;
                curSendgiftEndid = curSendgiftEndid + 4;
                SendGiftListT.localPosition = new Vector3(0, 80, 0);
                SendGiftListP.clipOffset = new Vector2(0, -80);
                for (int i = curSendgiftStartid; i <= curSendgiftEndid; i++)
                {
                    if (i > OperWWW.Self.SendList_OnTime.Count - 1)
                    {
                        this.SendGiftListItems[idx].Show(null);
                    }
                    else
                    {
                        this.SendGiftListItems[idx].Show(OperWWW.Self.SendList_OnTime[i]);
                    }
                    
                    idx++;
                }
            }
            
        }
    }
}
