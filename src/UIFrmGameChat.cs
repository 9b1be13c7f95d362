/*
 * A chat window that builds a list of preset phrases, sends typed or phrase messages, shows
 * incoming chat as bubbles and in a history list, and plays phrase sounds. It also records and
 * uploads voice clips. Awake stores the instance in Self and subscribes to
 * MessageLogic.event_Chat, and each incoming message flows through AddChat to the bubbles,
 * PlayChatSound and ShowChatList. Outgoing text goes through SendChatMsg. Voice starts in
 * Begin_RecordSound, is confirmed by beginCallBack, counts down in Update, and ends in
 * End_RecordSound, which uploads the clip and then notifies the room. The fields isBegin,
 * soundstate, timejishi and record carry this recording state between those calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFrmGameChat : MonoBehaviour
{
    /// <summary>
    /// Phrase labels start at (-190, 62) and step down 36 per index, so the label at index 2 sits
    /// at y = 62 - 72 = -10.
    /// </summary>
    private const float DuanYuBeginX = -190;
    private const float DuanYuBeginY = 62;
    private const float DuanYuSpace = 36;
    [SerializeField]
    private UIToggle UIToggleDuanYU;
    [SerializeField]
    private UIToggle UIToggleChatHisty;
    [SerializeField]
    private UIPanel PanelDuanYu;
    [SerializeField]
    private UIPanel PaneChatHistry;
    [SerializeField]
    private UIInput Input_Chat;
    [SerializeField]
    private UILabel UILabelDuanYu;

    [SerializeField]
    private UITextList UITextList_ChatHistry;

    #region 聊天界面
    [SerializeField]
    private GameObject ObjCenter;
    [SerializeField]
    private GameObject shengji;
    [SerializeField]
    private UILabel daojishi;

    [SerializeField]
    private UILabel txtItem;
    [SerializeField]
    private UIScrollBar sbar;
    public static UIFrmGameChat Self;
    /// <summary>
    /// Makes sure the phrase labels are built only once, on the first ShowChatPanel call.
    /// </summary>
    private bool IsInit = false;
    private RecordSound record;
    #endregion
    #region 消息列表
    /// <summary>
    /// Position for the next history line. It moves down by the label height plus 15 after each
    /// line is placed.
    /// </summary>
    private Vector3 offset = new Vector3(-193, 0, 0);
    /// <summary>
    /// Holds at most 20 history labels, and the oldest is reused once that limit is reached.
    /// </summary>
    private List<UILabel> listItemArr = new List<UILabel>();

    /// <summary>
    /// A value of 10 means the microphone started. It keeps its previous value until beginCallBack
    /// reports a new one.
    /// </summary>
    private int soundstate = 10;
    private bool isBegin = false;
    private float timejishi = 5;
    [SerializeField]
    private BoxCollider ChatCollider;
    [SerializeField]
    private UISprite spChat;
    #endregion
    #region 聊天气泡
    [SerializeField]
    private uichatboxItem[] chatBoxArr;
    #endregion
    void Awake()
    {
        Self = this;
        // Removing a newly created delegate in OnDestroy still works, because delegates compare
        // equal when they share the same target and method.
        MessageLogic.event_Chat += new Event_Chat(MessageLogic_event_Chat);
        HiddenChatPanel();
    }
    void MessageLogic_event_Chat(int type, int type2, int siteIndex, int frmId, string msg)
    {
        AddChat(type, type2, siteIndex, frmId, msg);
    }
    public void ShowChatPanel()
    {
        ObjCenter.SetActive(true);
        UIToggleDuanYU.value = true;
        if (!IsInit)
        {
            InitDuanYu();
            IsInit = true;
        }
    }
    public void HiddenChatPanel()
    {
        ObjCenter.SetActive(false);
    }
    public void UIToggleDuanYU_OnCheck()
    {
        if (UIToggleDuanYU.value)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_DuanYU");
            PanelDuanYu.gameObject.SetActive(true);
            PaneChatHistry.gameObject.SetActive(false);
        }
    }
    public void UIToggleChatHistry_OnCheck()
    {
        if (UIToggleChatHisty.value)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_ChatHistry");
            PanelDuanYu.gameObject.SetActive(false);
            PaneChatHistry.gameObject.SetActive(true);
        }
    }
    public void CloseMe()
    {
        HiddenChatPanel();
    }
    void OnDestroy()
    {
        MessageLogic.event_Chat -= new Event_Chat(MessageLogic_event_Chat);
    }
    /// <summary>
    /// 禁止聊天
    /// </summary>
    public void NoChat(int jinyan, Player usePlayer)
    {
        // Zero re-enables the chat button, and any other value disables its collider and greys the
        // sprite.
        if (jinyan == 0)
        {
            ChatCollider.enabled = true;
            spChat.color = Color.white;
        }
        else
        {
            ChatCollider.enabled = false;
            spChat.color = new Color32(110, 110, 110, 255);
            if (usePlayer != null)
            {
                UIManage.Self.ShowAllSuccesTips(string.Format(ConstString.Constring.strJinYan, usePlayer.Nick), (int)TipType.TipType_3);
            }
            else
            {
                UIManage.Self.ShowAllSuccesTips(string.Format(ConstString.Constring.strJinYan, string.Empty), (int)TipType.TipYes);
            }
        }
    }
    #region 短语
    void InitDuanYu()
    {
        // When the list is null no labels are built, yet ShowChatPanel still sets IsInit, so the
        // labels are not built later.
        if (ConstString.DuanYuList == null)
            return;
        for (int i = 0; i < ConstString.DuanYuList.duanyu.Count; i++)
        {
            UILabel label = Instantiate(UILabelDuanYu) as UILabel;
            label.text = ConstString.DuanYuList.duanyu[i].duanyu;
            UIEventListener eventListener = UIEventListener.Get(label.gameObject);
            eventListener.onClick = DuanYuLabel_OnClick;
            label.gameObject.SetActive(true);
            // The scale is reset after reparenting so the clone does not inherit a changed scale.
            label.transform.parent = PanelDuanYu.transform;
            label.transform.localScale = new Vector3(1, 1, 1);
            label.transform.localPosition = new Vector3(DuanYuBeginX, DuanYuBeginY - i * DuanYuSpace);
        }
    }
    void DuanYuLabel_OnClick(GameObject obj)
    {
        UILabel label = obj.GetComponent<UILabel>();
        if ((label != null) && (label.text.Length > 0))
        {
            // The nick is wrapped in colour markup ending with "[-]", and AddChat splits each
            // message at the first "[-]".
            string str = "[5aaec9]" + Desk.Players[0].Nick + ":[-]" + label.text;
            // type2 3 marks a preset phrase, which AddChat matches to play its sound, while typed
            // text uses 1.
            SendChatMsg(str, 3, 0);
            CloseMe();
        }
    }
    int GetDuanYuIndex(string msg)
    {
        // An exact, case-sensitive match against each phrase, returning -1 when nothing matches.
        for (int i = 0; i < ConstString.DuanYuList.duanyu.Count; i++)
        {
            if (ConstString.DuanYuList.duanyu[i].duanyu.Equals(msg))
            {
                return i;
            }
        }
        return -1;
    }
    #endregion
    //发送聊天信息
    public void btnSend()
    {
        string msg = Input_Chat.value.Trim();
        // Accepts 1 to 99 characters after trimming. Rejected input is kept in the box, but the
        // panel still closes.
        if (msg.Length > 0 && msg.Length < 100)
        {
            string str = "[5aaec9]" + Desk.Players[0].Nick + ":[-]" + msg;
            SendChatMsg(str, 1, 0);
            Input_Chat.value = string.Empty;
        }
        CloseMe();
    }

    public void Input_Chat_Submit()
    {
        btnSend();
    }

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    /// <param name="str"></param>
    /// <param name="type2"></param>
    /// <param name="range"></param>
    public static void SendChatMsg(string str, byte type2, int range)
    {
        // Sends only non-empty text while the login state is 3. Ranges 1 and 2 set frmid to 3,
        // whose bit 2 makes AddChat add a tip prefix.
        if (str != string.Empty && MessageLogic.m_LoginState == 3)
        {
            int frmid = 0;
            if (range == 2 || range == 1)
            {
                frmid = 3;
            }
            MessageLogic.SendMsg_3_10((byte)3, type2, (byte)range, frmid, str);
        }
    }
    #region 聊天消息列表
    void ShowChatList(string txt)
    {     
        UILabel item = null;
        bool cre = false;
        // Creates new labels until 20 exist, then moves the oldest one to the end of the list and
        // reuses it.
        if (listItemArr.Count < 20)
        {
            item = (Instantiate(txtItem.gameObject) as GameObject).GetComponent<UILabel>();
            cre = true;
        }
        else
        {
            item = listItemArr[0];
            listItemArr.RemoveAt(0);
        }
        listItemArr.Add(item);

        Transform tn = item.transform;
        item.text = txt;
        if (cre)
        {
            tn.parent = PaneChatHistry.transform;
            tn.localScale = new Vector3(1f, 1f, 1f);
        }
        // Starting at y 0 with a 30-high label, offsetY = 0 - 30 + 88 = 58 and the next line goes
        // to y -45. The panel then clips at 58 and moves to y -63, which keeps the newest line in
        // view.
        tn.localPosition = offset;
        float offsetY = offset.y - item.height + 88;
        offset = offset + new Vector3(0, -item.height - 15, 0);

        PaneChatHistry.clipOffset = new Vector2(0, offsetY);
        PaneChatHistry.transform.localPosition = new Vector3(0, -offsetY - 5, 0);
    }
    #endregion
    #region 聊天
    void AddChat(int type, int type2, int siteIndex, int frmid, string msg)
    {
        #region 聊天气泡
        if (type == 3)
        {
            if (type2 == 1 || type2 == 3)
            {
                // If "[-]" is missing, index is -1, so the text starts at character 2.
                int index = msg.IndexOf("[-]");
                string line = msg.Substring(index + 3, msg.Length - (index + 3));

                //在  聊天气泡里面的
                if (siteIndex < 3 && frmid == 0)
                {
                    chatBoxArr[siteIndex].ShowTxt(line);
                }

                if (type2 == 3 && siteIndex < 3)
                {
                    int indexDuan = GetDuanYuIndex(line);
                    if (indexDuan >= 0)
                    {
                        // Passed as a 1-based value, and PlayChatSound subtracts 1 to index the
                        // list again.
                        PlayChatSound(indexDuan + 1, siteIndex, 3);
                    }
                }
            }
        }
        #endregion       

        #region 聊天消息列表
        string newStr = msg;     

        if (type == 3 && siteIndex == 0)
        {
            // Here msg must contain "[-]", because Substring(0, -1) throws. The local player's own
            // nick is recoloured from 5aaec9 to 58cf64.
            int index = msg.IndexOf("[-]");
            string line = msg.Substring(index + 3, msg.Length - (index + 3));
            string player = msg.Substring(0, index).Replace("5aaec9", "58cf64"); ;
            newStr = player + "[-]" + line;
        }
        //顶号    
        if ((frmid & 2) > 0)
        {
            if (type == 1)
            {
                newStr = ConstString.Constring.strChatTip1 + msg;
            }
            else
            {
                newStr = ConstString.Constring.strChatTip2 + msg;
            }
        }

        ShowChatList(newStr);
        #endregion
    }
    #endregion
    /// <summary>
    /// 播放短语声音
    /// </summary>
    /// <param name="chatIndex"></param>
    /// <param name="siteIndex"></param>
    /// <param name="psoundType"></param>
    void PlayChatSound(int chatIndex, int siteIndex, int psoundType)
    {
        int soundid = Desk.Players[siteIndex].SoundID;
        // For sound ID 1 and type 3 the name becomes "2_1_3_" followed by the phrase's duanyuSound
        // value.
        string playsound = "2_" + soundid + "_" + psoundType + "_" + ConstString.DuanYuList.duanyu[chatIndex - 1].duanyuSound;
        SoundHelper.Self.PlaySound(playsound);
    }
    /// <summary>
    /// 显示发送喇叭
    /// </summary>
    public void ShowSendLaba()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_ShowSendLaba");
        UIManage.Self.GetFrm<UIfrmSendLaba>().Show();
        HiddenChatPanel();
    }
    //显示喇叭聊天界面
    public void ShowLaba()
    {
        UIManage.Self.GetFrm<UiFrmLabawindow>().Show();
        HiddenChatPanel();
    }
    //开始录制
    public void Begin_RecordSound()
    {
        // Only players with VipInfo can record. Everyone else gets a tip instead.
        if (Desk.Players[0].VipInfo == null)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strVipChat, (int)TipType.TipType_5);
            velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game Send_yuyin NoVip");
        }
        else
        {
            // audio is the legacy Component shortcut to this object's AudioSource.
            record = new RecordSound(audio);
            SoundHelper.Self.SoundOtherBegin();
            this.isBegin = true;
            // Update shows the whole seconds and stops once the timer falls below 1, so the
            // counter starts at 6 and recording ends after about 5 seconds.
            timejishi = 6f;
            daojishi.gameObject.SetActive(true);
            record.BeginMicrophone(beginCallBack);
        }
    }

    void beginCallBack(int state)
    {
        this.soundstate = state;
        // Any state other than 10 hides the countdown and clears isBegin. soundstate then keeps
        // End_RecordSound from calling EndMicrophone.
        if (state != 10)
        {
            daojishi.gameObject.SetActive(false);
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoYuYinSheBei, (int)TipType.tPlayerShow);
            isBegin = false;
        }
    }
    void Update()
    {
        if (isBegin && soundstate == 10)
        {
            daojishi.text = ((int)timejishi).ToString();
            timejishi -= Time.deltaTime;
            if (timejishi < 1f)
            {
                End_RecordSound();
            }
        }
    }
    IEnumerator UpdateTime()
    {
        float btime = Time.time;
        float now = Time.time;
        // Waits fixed-update steps until RecordSound.maxTime seconds have passed, and does nothing
        // else.
        while (now - btime <= RecordSound.maxTime)
        {
            yield return new WaitForFixedUpdate();
            now = Time.time;
        }
    }
    //发送录制
    public void End_RecordSound()
    {
        // Runs even when nothing is recording, so the other sounds are restored every time.
        SoundHelper.Self.SoundOtherEnd(0.3f);
        // Clearing isBegin makes a second call do nothing, for example a button release that comes
        // after Update's timeout.
        if (this.isBegin)
        {
            this.isBegin = false;
            daojishi.gameObject.SetActive(false);
            if (record != null && soundstate == 10)
            {
                byte[] data = record.EndMicrophone();
                UploadFile(data);
                record = null;
            }
        }
    }
    void UploadFile(byte[] data)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strChuanSong);
        Player py = Desk.Players[0];
        // The callback binds to the (int, string) overload of UploadFile by its signature.
        GameWWW.UpLoadFile(GameConfig.URL_UpLoadYuYin, py.m_Uid, py.pwdMd5, data, UploadFile);
    }
    void UploadFile(int ret, string fileName)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        // The room is notified only when ret is 0 and a file name came back. Every other case
        // shows the network tip.
        if (ret == 0)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game Send_yuyin ok");
            if (fileName != string.Empty)
            {
                Player py = Desk.Players[0];
                byte siteid = py.Siteid;
                // Seat numbers of 3 or more are sent as 0.
                if (siteid >= 3)
                    siteid = 0;
                //通知房间消息
                MessageLogic.SendMsg_3_11(
                    1,//代表说话类型，目前暂时用不着
                    py.Uid,
                    siteid,//代表区分 玩家 在房间说话还是世界说话，目前暂时用不着
                    1, //代表声音文件的类型 ：1为 .mp3文件，目前暂时用不着
                    py.Nick,
                    fileName
                    );
            }
            else
            {
                velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null,"Game Send_yuyin fail");
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNetBad, (int)TipType.TipType_3);
            }
        }
        else
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game Send_yuyin fail");
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNetBad, (int)TipType.TipType_3);
        }
    }
}
