/*
 * Scrolling broadcast banner that queues chat and system messages and plays them one at a time.
 * MessageLogic_event_MoreChat turns incoming messages into queued strings. AddMsg queues them,
 * putting system notices at the front, and starts ShowMsg when no animation is running. ShowMsg
 * pops the head, fills the name and text labels and runs playAni, which slides the text in, holds
 * it, scrolls it out and calls onfinish to show the next message. Player messages are also kept as
 * NoticeItem entries for the history window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIFrmLaba : UIFrmBase {


    [SerializeField]
    private UILabel lbMsg;
    [SerializeField]
    private UILabel lbName;
    [SerializeField]
    private UIPanel msgPanel;
    [SerializeField]
    private Transform[] keypos;
    [SerializeField]
    private TweenTransform twAni;
    [SerializeField]
    private GameObject ListWindow;
    [SerializeField]
    public UiFrmLabawindow mylabawindow;
    [SerializeField]
    private Transform wfrmRoot;
    
    private string[] strArr;

    /// <summary>
    /// True from the start of playAni until onfinish. AddMsg starts ShowMsg only while this is
    /// false, so new messages wait for the current scroll to end.
    /// </summary>
    private bool bAni = false;
    private bool bScrow = false;

    private List<string> allMsg = new List<string>();

    private EventDelegate currOver;

    private NoticeItem myNotice = null;

    public UIFrmLaba()
    {

    }

    private void ShowMsg()
    {
        if (allMsg.Count > 0)
        {
            // Player messages are uid, headid, nick and text joined by the separator. Split breaks
            // on each separator character and drops empty pieces, so more than three parts marks a
            // player message, with the nick at [2] and the text at [3].
            strArr = allMsg[0].Split("υσξ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            string strtemp = allMsg[0];
            if (strArr.Length > 3)
            {
                AddNotice(allMsg[0]);
            }
            allMsg.RemoveAt(0);
            if (strArr.Length > 3)
            {
                lbName.text = string.Format("[00ff00]{0}[-]", strArr[2]);
                lbMsg.text = strArr[3];
                keypos[0].localPosition = new Vector3(-140, -35, 0);
                keypos[1].localPosition = new Vector3(-140, 0, 0);
                // The end point lies left of the start by the text width plus 10, so the scroll
                // carries the whole text out of the clipped panel.
                keypos[2].localPosition = new Vector3(-150 - lbMsg.width, 0, 0);
                float temptime = lbName.width * AniTime;
                if (this.objSelf.activeSelf)
                {
                    StartCoroutine(playAni(temptime));
                }
            }
            else
            {
                lbName.text = ConstString.Constring.strChatTip1;
                lbMsg.text = strtemp;
                keypos[0].localPosition = new Vector3(-140, -35, 0);
                keypos[1].localPosition = new Vector3(-140, 0, 0);
                keypos[2].localPosition = new Vector3(-150 - lbMsg.width, 0, 0);
                // System messages scroll for the name label's width times 0.2 seconds; for
                // example, a 100-unit name gives 20 seconds.
                float temptime = lbName.width * 0.2f;
                if (this.objSelf.activeSelf)
                {
                    StartCoroutine(playAni(temptime));
                }
            }
        }
        else
        {
            // With an empty queue the idle text is shown, and the clip offset and label position
            // are reset.
            lbName.text = string.Empty;
            lbMsg.text = GameString.cnString.strLabaIdle;
            msgPanel.clipOffset = Vector2.zero;  
            lbMsg.transform.localPosition = new Vector3(-140, 0, 0);
        }
    }
    

    public override void Show()
    {
        base.Show();
        mylabawindow.Hide();
        ShowMsg();
    }

    protected override void Init()
    {
        base.Init();
        mylabawindow.SetParent(wfrmRoot);
        mylabawindow.transform.localPosition = new Vector3(0, -245, 0);
        // Subscribed in Init and not removed in this class, so messages keep being queued while
        // the banner is hidden.
        MessageLogic.event_MoreChat += new Event_MoreChat(MessageLogic_event_MoreChat);
        ListWindow.SetActive(false);
    }

    private void MessageLogic_event_MoreChat(int type, int type2, int siteIndex, int frmId, int uid, int headid, string msg)
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Laba MoreChat");
        // Type 3, type2 2 with bit 0x02 of frmId set is player chat: the nick and text are split
        // out and queued at the back. Any other message with that bit set is queued at the front.
        // Messages without the bit only log the analytics event.
        if (type == 3 && type2 == 2 && (frmId & 0x02) > 0)
        {
            string nickStr = string.Empty;
            string chatStr = string.Empty;
            GameSDK.GetNickAndChatByChatMsg(msg, ref nickStr, ref chatStr);
            string tempstr = string.Format("{1}{0}{2}{0}{3}{0}{4}", "υσξ", uid, headid, nickStr, chatStr);
            AddMsg(tempstr, false);
            if (uiGameLaba.Self != null)
            {
                uiGameLaba.Self.AddMessage(string.Format("[00ff00]{0}[-]{1}", nickStr, chatStr));
            }
        }
        else if ((frmId & 0x02) > 0)
        {
            AddMsg(msg, true);
            if (uiGameLaba.Self != null)
            {
                uiGameLaba.Self.AddMessage(ConstString.Constring.strChatTip1 + msg);
            }
        }
    }

    /// <summary>
    /// Phase one slides from keypos[0] to keypos[1] in 0.5 s. After a 3-second hold, phase two
    /// scrolls to keypos[2] over tm seconds and then triggers onfinish.
    /// </summary>
    private IEnumerator playAni(float tm)
    {
        bAni = true;
        twAni.ResetToBeginning();
        twAni.from = keypos[0];
        twAni.to = keypos[1];
        twAni.duration = 0.5f;
        twAni.PlayForward();
        yield return new WaitForSeconds(3f);
        twAni.ResetToBeginning();
        twAni.from = keypos[1];
        twAni.to = keypos[2];
        twAni.duration = tm;
        twAni.PlayForward();
        currOver = new EventDelegate(onfinish);
        twAni.AddOnFinished(currOver);
    }

    /// <summary>
    /// Removes its own finish delegate so the next playAni does not stack a second callback on the
    /// tween.
    /// </summary>
    private void onfinish()
    {
        bAni = false;
        ShowMsg();
        twAni.RemoveOnFinished(currOver);
    }

    public void TestBtnClick()
    {
        UIManage.Self.ShowSendLaba();
    }

    public void AddMsg(string msg, bool isHead)
    {
        if (isHead)
        {
            allMsg.Insert(0, msg);
        }
        else
        {
            allMsg.Add(msg);
        }

        if (!bAni)
        {
            ShowMsg();
        }
    }
    /// <summary>
    /// Stops the tween and clears its finish callbacks so a hidden banner does not advance the
    /// queue. bAni is reset so that the next AddMsg or Show starts display again.
    /// </summary>
    protected override void hideDone()
    {
        twAni.enabled = false;
        twAni.onFinished.Clear();
        bAni = false;
        base.hideDone();
    }

    public void onSelect()
    {
        if (!ListWindow.activeSelf)
        {
            if (NoticeItem.NoticeList.Count > 0)
            {
                bScrow = true;
                mylabawindow.Show();
            }
        }
        else
        {
            bScrow = false;
            mylabawindow.Hide();
        }
    }
    /// <summary>
    /// Keeps the history at 50 entries. When it already holds 50 or more, the last (oldest) entry
    /// is dropped before the NoticeItem constructor inserts the new one at the front.
    /// </summary>
    public void AddNotice(string addval)
    {
        if (addval != string.Empty)
        {
            if (NoticeItem.NoticeList.Count > 49)
            {
                NoticeItem.NoticeList.RemoveAt(NoticeItem.NoticeList.Count - 1);
            }
            myNotice = new NoticeItem(addval);
        }
    }
}

/// <summary>
/// History entry for a player broadcast. Its fields are split with the same separator, and it is
/// stamped with the local time in 12-hour hh:mm form. Constructing one inserts it at the front of
/// the shared static NoticeList.
/// </summary>
public class NoticeItem
{
    public string[] Itemlist;
    public string strTime = string.Empty;


    public NoticeItem(string val)
    {
        Itemlist = val.Split("υσξ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        strTime = System.DateTime.Now.ToString("hh:mm");
        NoticeList.Insert(0, this);
    }
    public static List<NoticeItem> NoticeList = new List<NoticeItem>();
}
