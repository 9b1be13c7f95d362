/*
 * Runs a one-to-one chat with a single friend, with text and voice tabs. Each message is one
 * string of ten fields joined by a separator and is sent through OperWWW operation 5. CtrlTips
 * passes the reply to ResoloveJson. On success, localjsons appends the message to a JSON history
 * file named after the friend, inside a folder named after the local player. The history drops
 * entries older than seven days, keeps newest first, and shows eight at a time in mychatItem.
 * BtnDrag and changeShow move that window four messages at a time. Update runs a countdown of
 * about five seconds for voice recording, then uploads the clip and sends its file name as a type
 * 2 message.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class ChatTip : MonoBehaviour
{
    /// <summary>
    /// The friend being chatted with, set in Show. Its uid names the history file and is the target
    /// of every send.
    /// </summary>
    private MyFriendStore tempval;
    [SerializeField]
    private UILabel lbyuyin;
    [SerializeField]
    private UILabel daojishi;
    [SerializeField]
    private MyChatItem[] mychatItem;
    [SerializeField]
    private Transform ChatListT;
    [SerializeField]
    private UIPanel ChatListP;

    /// <summary>
    /// The sorted history last loaded from disk. changeShow pages through it with curStartid and
    /// curEndid as inclusive indices.
    /// </summary>
    private List<smstotime> uidmsg = new List<smstotime>();
    /// <summary>
    /// The window starts at indices 0..7, matching the eight slots that showChatSms fills.
    /// </summary>
    private int curEndid = 7;
    private int curStartid;
    [SerializeField]
    private GameObject wenzi;
    [SerializeField]
    private GameObject yuyin;
    [SerializeField]
    private UISprite[] wenziyuyin;

    #region 单例模式
    private static ChatTip self = null;

    public static ChatTip Self
    {
        get
        {
            return self;
        }
    }

    /// <summary>
    /// The first instance becomes the shared Self, and later instances do not replace it. The panel
    /// is scaled up by 1.2 whatever instance this is.
    /// </summary>
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }

        this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }
    #endregion

    /// <summary>
    /// A null friend hides the panel instead of opening it. Otherwise it opens on the text tab,
    /// hides the countdown and the upgrade prompt, and clears all slots before history loads.
    /// </summary>
    public void Show(MyFriendStore val)
    {
        if (val == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        sm_click_wenzi();
        this.gameObject.SetActive(true);
        this.tempval = val;
        // Sends request 10 for this friend. CtrlTips handles operation 10 results, and on success
        // it opens the mail panel.
        OperWWW.Self.friendOper(10, val.uid,"0");
        // Empty arguments split into zero fields and leave temp1.stime null. The coroutine
        // therefore only loads, prunes and shows the stored history and adds nothing.
        StartCoroutine(localjsons(string.Empty, string.Empty));
        lbyuyin.text = ConstString.Constring.strYuYinBtn;

        daojishi.gameObject.SetActive(false);
        shengji.gameObject.SetActive(false);
        foreach (MyChatItem item in mychatItem)
        {
            item.showSmsbtn(null);
        }
    }
    /// <summary>
    /// Splits on the whole separator. Empty fields are dropped, so a full message gives
    /// 10 parts, or 9 if one field was empty. Any other count does not build a new entry.
    /// </summary>
    IEnumerator localjsons(string time, string sms)
    {
        string[] strlist = sms.Split(new string[] { "υσξ" }, System.StringSplitOptions.RemoveEmptyEntries);
        Smsdetail temp = new Smsdetail();
        smstotime temp1 = new smstotime();
        temp.fuid = tempval.uid;
        if (strlist.Length == 9 || strlist.Length == 10)
        {
            temp1.msg = sms;
            temp1.stime = time;
            temp1.ToOrRecive = "To";  
            temp.msgs.Add(temp1);
        }

        // The path is GameDataPath plus the local uid as a folder, then the friend's uid as the
        // file name. Each friend therefore has one history file per local account.
        string txtName = tempval.uid;
        string folderName = GameConfig.GameDataPath + Desk.Players[0].Uid;
        if (!Directory.Exists(folderName))
        {
            Directory.CreateDirectory(folderName);
        }
        string txtPath = folderName + "//" + txtName;

        FileInfo txtFileInfo = new FileInfo(txtPath);
        // Yielding a plain object only pauses the coroutine until the next frame.
        yield return txtFileInfo;
        StreamWriter txtStreamWriter;
        // A missing file is created holding temp, which carries at most the new message. Nothing
        // is displayed on this path.
        if (!txtFileInfo.Exists)
        {
            txtStreamWriter = txtFileInfo.CreateText();
            if (temp != null)
                txtStreamWriter.WriteLine(LitJson.JsonMapper.ToJson(temp));
            txtStreamWriter.Close();
            txtStreamWriter.Dispose();
        }
        else
        {
            // The whole file is read as UTF-8 JSON and then deleted. It is rewritten below only
            // when info.msgs is not null.
            FileStream fs = File.OpenRead(txtPath);
            Smsdetail info;
            try
            {
                byte[] data = new byte[fs.Length];
                fs.Read(data, 0, (int)fs.Length);
                string strFile = Encoding.UTF8.GetString(data);
                info = LitJson.JsonMapper.ToObject<Smsdetail>(strFile);
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            File.Delete(txtPath);
            if (temp1.stime != null)
            {
                info.msgs.Add(temp1);
            }
            if (info.msgs != null)
            {
                // Walks backwards so RemoveAt does not shift entries still to be checked. This
                // removes every message GetNoralTime reports as more than seven days old.
                for (int i = info.msgs.Count - 1; i >= 0; i--)
                {
                    if (GetNoralTime(info.msgs[i].stime))
                    {
                        info.msgs.RemoveAt(i);
                    }
                }
                // b minus a sorts by descending timestamp. For stimes "100" and "300", "300" comes
                // first, so slot 0 always holds the newest message.
                info.msgs.Sort(delegate(smstotime a,smstotime b)
                    {
                        return int.Parse(b.stime) - int.Parse(a.stime);
                    }
                    );
                txtStreamWriter = txtFileInfo.CreateText();
                txtStreamWriter.WriteLine(LitJson.JsonMapper.ToJson(info));
                txtStreamWriter.Close();
                txtStreamWriter.Dispose();
            }
            showChatSms(info);
        }
    }

    /// <summary>
    /// Leaves the slots unchanged when there is no history. Otherwise it fills up to eight slots
    /// from index 0 and moves the list back to its top position.
    /// </summary>
    void showChatSms(Smsdetail info)
    {
        if (info != null)
        {
            if (info.msgs.Count == 0)
            {
                return;
            }
            this.uidmsg = info.msgs;
            curStartid = 0;
            curEndid = 7;
            int startd = 8;
            if (info.msgs.Count < 8) startd = info.msgs.Count;
            for (int i = 0; i < startd; i++)
            {
                mychatItem[i].showSmsbtn(info.msgs[i]);
            }
            ChatListT.localPosition = new Vector3(-31, -35, 0);
            ChatListP.clipOffset = new Vector2(0, 60);
        }
    }

    /// <summary>
    /// With down true the window moves back four entries and the list is placed at its bottom. With
    /// false it moves forward four and is placed at its top. For example, with 15 messages and
    /// window 0..7, forward shows 4..11 in slots 0..7, and slots past the last index are blanked.
    /// Going back from 4..11 returns to 0..7.
    /// </summary>
    void changeShow(bool down)
    {
        int tid = 0;
        if (down)
        {
            // A start of 0 means the newest messages are already showing, so paging back does
            // nothing.
            if (curStartid != 0)
            {
                curEndid -= 4;
                curStartid = curStartid - 4;
                ChatListT.localPosition = new Vector3(-31, -200, 0);
                ChatListP.clipOffset = new Vector2(0, 225);
                // The end is not allowed to fall below index 4.
                if (curEndid < 4)
                    curEndid = 4;
                for (int i = curStartid; i <= curEndid; i++)
                {
                    mychatItem[tid].showSmsbtn(uidmsg[i]);
                    tid++;
                }
            }
        }
        else
        {
            // Paging forward only happens while messages remain beyond the current end index.
            if (curEndid < (uidmsg.Count - 1))
            {
                curStartid = curStartid + 4;
                curEndid = curEndid + 4;
                ChatListT.localPosition = new Vector3(-31, -35, 0);
                ChatListP.clipOffset = new Vector2(0, 60);
                for (int i = curStartid; i <= curEndid; i++)
                {
                    if (i > (uidmsg.Count - 1))
                    {
                        mychatItem[tid].showSmsbtn(null);
                    }
                    else
                        mychatItem[tid].showSmsbtn(uidmsg[i]);
                    tid++;
                }
            }
        }
    }

    /// <summary>
    /// Called after a drag. Pulling the list below y = -202 pages forward to older messages, and
    /// above y = -34 pages back. Positions between these do nothing.
    /// </summary>
    public void BtnDrag()
    {
        if (ChatListT.localPosition.y < -202)
        {
            changeShow(false);
        }
        else if (ChatListT.localPosition.y > -34)
        {
            changeShow(true);
        }
    }
    /// <summary>
    /// Selects the text tab. The two tab sprites swap between "gbtn2" for the active tab and
    /// "gbtn1" for the inactive one.
    /// </summary>
    public void sm_click_wenzi()
    {
        wenzi.SetActive(true);
        yuyin.SetActive(false);
        wenziyuyin[0].spriteName = "gbtn2";
        wenziyuyin[1].spriteName = "gbtn1";
    }

    /// <summary>
    /// Voice needs VipInfo. Without it the upgrade panel shengji opens and the tab does not change.
    /// </summary>
    public void sm_click_yuyin()
    {
        if (Desk.Players[0].VipInfo == null)
        {
            shengji.SetActive(true);
            return;
        }
        wenzi.SetActive(false);
        yuyin.SetActive(true);
        wenziyuyin[0].spriteName = "gbtn1";
        wenziyuyin[1].spriteName = "gbtn2";
    }
    public void sm_vipClose()
    {
        shengji.SetActive(false);
    }

    public void sm_vipshengji()
    {
        UIManage.Self.ShowChongzhi();
    }

    [SerializeField]
    private UIInput myInput;
    [SerializeField]
    private UISprite SPsendyuyin;

    [SerializeField]
    private GameObject shengji;
    public void sm_click_SendChat()
    {
        string str = string.Empty;
        str = myInput.value;
        // Removes the separator sequence from typed text, so a message is not split on it when it
        // is saved.
        str = str.Replace("υσξ",string.Empty);
        if (str != string.Empty)
        {
            Player p = Desk.Players[0];
            int Viplv = 0;
            if (p.VipInfo != null)
                Viplv = p.VipInfo.VipLevel;
            string strnewhead =  "null";
            if(p.Newhead !=string.Empty)
            {
                strnewhead = p.Newhead;
            }
            // Builds the ten fields in this order: nick, head, VIP level, current time, text, uid,
            // two coin balances, type "1" for text, and the new head or "null".
            str = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}", "υσξ", p.Nick
                                , p.TouX, Viplv, OperWWW.Self.ConvertDateTimeInt(System.DateTime.Now), str, p.Uid,p.m_Coin0,p.m_Coin3,"1",strnewhead);
            myInput.value = string.Empty;
        }
        
        // Input that is empty after removing the separator leaves str empty, so nothing is sent.
        if (tempval.uid != string.Empty && str != string.Empty)
        {
            OperWWW.Self.friendOper(5, tempval.uid, str.Trim());
            str = string.Empty;
        }
    }

    /// <summary>
    /// Resets the countdown to 6 before asking for the microphone. beginCallBack can cancel the
    /// countdown if the start state is not 10.
    /// </summary>
    public void Begin_RecordSound()
    {
        SoundHelper.Self.SoundOtherBegin();
        record = new RecordSound(audio);
        isBegin = true;
        timejishi = 6;
        SPsendyuyin.spriteName = "gbtn2";
        lbyuyin.text = ConstString.Constring.strYuYinBtn2;
        daojishi.gameObject.SetActive(true);
        record.BeginMicrophone(beginCallBack);
    }
    bool isBegin;
    float timejishi = 6;
    int soundstate = 10;
    /// <summary>
    /// Shows the whole seconds left, counting 6, 5 … 1. Recording stops once the timer drops below
    /// 1, which is about five seconds after it starts.
    /// </summary>
    void Update()
    {
        if (isBegin)
        {
            daojishi.text = ((int)timejishi).ToString();
            timejishi -= Time.deltaTime;
            if (timejishi < 1f)
            {
                End_RecordSound();
            }
        }
    }

    /// <summary>
    /// Any state other than 10 stops the countdown. End_RecordSound then skips the upload because
    /// soundstate is not 10.
    /// </summary>
    void beginCallBack(int state)
    {
        soundstate = state;
        if (state != 10)
        {
            SoundHelper.Self.SoundOtherEnd(0.3f);
            isBegin = false;
            daojishi.gameObject.SetActive(false);

        }
    }
    RecordSound record;
    /// <summary>
    /// Does nothing unless a recording is running, so a release after an automatic stop is ignored.
    /// The upload happens only for a recording that started with state 10, and the recorder is then
    /// released.
    /// </summary>
    public void End_RecordSound()
    {
        if (isBegin)
        {
            SoundHelper.Self.SoundOtherEnd(0.3f);
            isBegin = false;
            SPsendyuyin.spriteName = "gbtn1";
            lbyuyin.text = ConstString.Constring.strYuYinBtn;
            daojishi.gameObject.SetActive(false);
            if (record != null && soundstate == 10)
            {
                byte[] data = record.EndMicrophone();
                UploadFile(data);
                record = null;
            }

        }
    }

    /// <summary>
    /// Shows a progress tip and uploads the clip. The callback is the (int, string) overload below,
    /// which sends the returned file name as a voice message.
    /// </summary>
    private void UploadFile(byte[] data)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strChuanSong,-1f,true);
        Player p = Desk.Players[0];
        GameWWW.UpLoadFile(GameConfig.URL_UpLoadYuYin, p.m_Uid, p.pwdMd5, data, UploadFile);
    }

    /// <summary>
    /// A ret of 0 means the upload succeeded. The returned file name takes the place of the text
    /// field, with type "2". Any other ret shows a network tip.
    /// </summary>
    private void UploadFile(int ret, string fileName)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (ret == 0)
        {
            string str = string.Empty;
            if (fileName != string.Empty)
            {
                Player p = Desk.Players[0];
                int Viplv = 0;
                if (p.VipInfo != null)
                    Viplv = p.VipInfo.VipLevel;
                string strnewhead = "null";
                if (p.Newhead != string.Empty)
                {
                    strnewhead = p.Newhead;
                }
                str = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}", "υσξ", p.Nick
                                    , p.TouX, Viplv, OperWWW.Self.ConvertDateTimeInt(System.DateTime.Now), fileName, p.Uid, p.m_Coin0, p.m_Coin3,"2",strnewhead);
                myInput.value = string.Empty;
            }


            if (tempval.uid != string.Empty && str != string.Empty)
            {
                OperWWW.Self.friendOper(5, tempval.uid, str.Trim());
                str = string.Empty;
            }
        }
        else
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNetBad, 3);
        }
    }

    /// <summary>
    /// Only operation 5 replies are handled, and only while this panel is open. The reply must
    /// repeat operation 5 in arr0 and the local uid in arr1. On result "0" the sent string is
    /// stored with the time taken from arr8.stime. A reply that does not parse is dropped.
    /// </summary>
    public void ResoloveJson(string json, int oper, string fuid, string tempsms)
    {
        if (oper == 5 && this.gameObject.activeSelf)
        {
            chatJsonObj js = null;
            try
            {
                js = LitJson.JsonMapper.ToObject<chatJsonObj>(json);
            }
            catch (System.Exception ex)
            {
                return;
            }
            if (oper == int.Parse(js.arr0))
            {
                if (js.arr1 == Desk.Players[0].Uid.ToString())
                {
                    if (js.result.ToString() == "0")
                    {
                        StartCoroutine(localjsons(js.arr8.stime, tempsms));
                    }
                    else
                    {
                        UIManage.Self.ShowAllSuccesTips(js.msg, 5);
                    }
                }
            }
        }
    }

    public void close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true when the given Unix-style seconds are more than 604800 (7 × 24 × 3600) before
    /// now. int.Parse throws on a timestamp that is not numeric.
    /// </summary>
    bool GetNoralTime(string now)
    {
        int nowt = OperWWW.Self.ConvertDateTimeInt(System.DateTime.Now);
        int friendt = int.Parse(now);
        if ((nowt-friendt)>(3600*24*7))
        {
            return true;
        }
        return false;
    }
}
