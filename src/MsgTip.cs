/*
 * Popup for one friend message. Show fills in the sender's head, VIP badge, nickname, ID, scaled
 * coin count, time and text, and keeps the entry for the delete and add buttons. A voice message
 * shows a prompt instead of text and keeps its payload in Voice; sm_yuyin downloads that payload,
 * decompresses it and plays it. sm_click_huifu opens the reply box. sm_click_sendsms packs the
 * reply with the player's own details, sends it to the sender's uid and stores a local copy.
 */
using UnityEngine;
using static ConstString;

public class MsgTip : MonoBehaviour
{

    [SerializeField]
    private UITexture headimg;                   //头像
    [SerializeField]
    private UISprite spvip;                      //vip等级
    [SerializeField]
    private UILabel lbnick;                  //昵称
    [SerializeField]
    private UILabel lbid;                    //ID编号
    [SerializeField]
    private UILabel lbcoin;                  //金额
    [SerializeField]
    private UILabel lbtime;                  //回复时间
    [SerializeField]
    private UILabel lbmsg;                   //回复内容
    [SerializeField]
    private GameObject huifu;                    //点击未读按钮做出来的回复信息的背景框
    [SerializeField]
    private UIInput myInput;                     //回复信息输入框


    /// <summary>
    /// Entry last passed to Show; the delete and add buttons do nothing until one has been shown.
    /// </summary>
    private MyFriendStore tempval;
    /// <summary>
    /// Sender uid of the shown entry; a reply is sent only while this is set.
    /// </summary>
    private string uid = string.Empty;
    /// <summary>
    /// Payload of the last voice message shown; sm_yuyin does nothing while it is empty.
    /// </summary>
    private string Voice = string.Empty;

    public void Show(MyFriendStore val)
    {
        // The reply box starts hidden on every Show, including a call with null.
        huifu.SetActive(false);
        if (val != null)
        {
            uid = val.uid;
            tempval = val;
            this.gameObject.SetActive(true);
            spvip.gameObject.SetActive(false);
            // The built-in head image by index is shown first. When a custom head is named
            // (neither empty nor the text "null"), a download replaces it through cb_loadHead.
            headimg.mainTexture = ResHelper.Self.GetHeadImg(val.head);
            if(val.newhead != string.Empty && val.newhead != "null")
            {
                GameWWW.GetHeadImg(val.newhead, int.Parse(uid), cb_loadHead);
            }
            if(val.level != "0" && val.level != string.Empty)
            {
                spvip.gameObject.SetActive(true);
                spvip.spriteName = "num" + val.level;
            }
            lbnick.text = val.nick;
            lbid.text = val.uid;
            long coin = val.coin;
            // Coin text: 123456789 becomes 1.2 followed by coinScale[8], 56789 becomes 5.7
            // followed by coinScale[4], and 9999 stays 9999.
            if (coin >= 100000000)
            {
                lbcoin.text = System.Math.Round((float)coin / 100000000f, 1).ToString() + ConstString.coinScale[8];
            }
            else if (coin >= 10000)
            {
                lbcoin.text = System.Math.Round((float)coin / 10000f, 1).ToString() + ConstString.coinScale[4];
            }
            else
            {
                lbcoin.text = coin.ToString();
            }
            lbtime.text = OperWWW.Self.showTimestr(val.stime, 0);
            // MsgType 2 is a voice message: the label shows a prompt, and msg is what sm_yuyin
            // later downloads.
            if(val.MsgType == 2)
            {
                lbmsg.text = ConstString.Constring.strBoFangYuYin;
                Voice = val.msg;
            }
            else
            {
                lbmsg.text = val.msg;
                Voice = string.Empty;
            }
        }
    }

    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        // The head is replaced only when ret is 0; on failure the built-in image stays.
        if (ret == 0 && Equals(uid, int.Parse(this.uid)))
        {
            headimg.mainTexture = Tex;
        }
    }



    public void close()
    {
        this.gameObject.SetActive(false);
    }


    public void sm_yuyin()
    {
        if(Voice != string.Empty)
        {
            ChatSoundInfo csoundinfo = new ChatSoundInfo();
            lbmsg.text = ConstString.Constring.strBoFangYuYin1;
            GameWWW.DownLoad(Voice, null, csoundinfo, DownLoadSoundFinish);
        }  
    }

    private void DownLoadSoundFinish(WWW www, object callbackArg)
    {
        Debug.Log("url=" + www.url + "www.bytes=" + www.bytes.Length);
        // Plays only after a download that has no error and is not empty; the bytes go through
        // Zip.UnZipDate before playback.
        if (www.error == null && www.bytes.Length > 0)
        {
            byte[] _data = Zip.UnZipDate(www.bytes);
            SoundHelper.Self.PlaySound(_data, false);
        }
    }


    public void sm_click_huifu()
    {
        huifu.SetActive(true);
    }


    public void sm_click_del()
    {
        if (tempval != null)
        {
            // The request carries this message's send time along with the sender uid.
            OperWWW.Self.friendOper(10, tempval.uid, tempval.stime, false);
        }
    }

    public void sm_click_add()
    {
        if(tempval != null)
        {
            OperWWW.Self.friendOper(2, tempval.uid, string.Empty, false);          //2表示请求添加好友
        }
    }


    public void sm_click_sendsms()
    {
        string tempmsg = string.Empty;
        // Separator between packed fields. It is removed from the typed text so that user input
        // cannot add or shift fields.
        string str = "υσξ";
        tempmsg = myInput.value.Replace(str, string.Empty);
        if (tempmsg != string.Empty)
        {
            Player player = Desk.Players[0];
            int vipinfo = 0;
            if (player.VipInfo != null)
            {
                vipinfo = player.VipInfo.VipLevel;
            }
            string newhead = "null";
            if(player.Newhead != string.Empty)
            {
                newhead = player.Newhead;
            }
            // Packs ten fields joined by the separator: nick, head, VIP level, current time stamp,
            // message, uid, the two coin values, a literal 1 and the custom head. The custom head
            // falls back to the text "null", which is the value Show checks for.
            tempmsg = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}", str, player.Nick, player.TouX, vipinfo,OperWWW.Self.ConvertDateTimeInt( System.DateTime.Now), tempmsg, player.Uid, player.m_Coin0, player.m_Coin3, "1", newhead);
            myInput.value = string.Empty;
        }
  
        // Sends only when a sender is known and some text is left after stripping; an empty reply
        // just closes the box.
        if (uid != string.Empty && tempmsg != string.Empty)
        {
            OperWWW.Self.friendOper(5, uid, tempmsg.Trim(), false);
            OperWWW.Self.addlocalsms(OperWWW.Self.ConvertDateTimeInt(System.DateTime.Now).ToString(), tempmsg, uid);
            tempmsg = string.Empty;
        }
        huifu.SetActive(false);
    }
}
