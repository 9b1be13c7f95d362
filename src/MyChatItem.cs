/*
 * Renders one chat bubble from a packed message string. A message with no ToOrRecive value uses
 * the left bubble (SMS0), with its avatar taken from the message fields. Any other message uses
 * the right bubble (SMS1), drawn with the local player's avatar. A voice message keeps its payload
 * in Voice, and a later click downloads, unzips and plays it, then relabels the bubbles. Dragging
 * forwards to ChatTip so the list scrolls.
 */
using UnityEngine;
using System;

public class MyChatItem : MonoBehaviour 
{
    [SerializeField]
    GameObject SMS0;
    [SerializeField]
    UILabel lbsms0;
    [SerializeField]
    UITexture texturefhead0;
    [SerializeField]
    UILabel lbtime0;
    [SerializeField]
    GameObject SMS1;
    [SerializeField]
    UILabel lbsms1;
    [SerializeField]
    UITexture texturefhead1;
    [SerializeField]
    UILabel lbtime1;
    /// <summary>
    /// Empty means the shown message is text; OnClick only starts a download when this holds a
    /// payload, and each Show overwrites it.
    /// </summary>
    string Voice = string.Empty;
    public void showSmsbtn(smstotime val)
    {
        if (val == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // The whole separator string splits fields, and empty fields are dropped, so
        // a message with an empty field yields fewer pieces and fails the count check below.
        string[] tempsms = val.msg.Split(new string[] { "υσξ" }, StringSplitOptions.RemoveEmptyEntries);
        // Exactly TimeStapm+1 fields keep every ChatMsgKey index in range; any other count returns
        // at once, leaving the item's active state and content as they were.
        if(tempsms.Length == (int)(ChatMsgKey.TimeStapm + 1))
        {
            gameObject.SetActive(true);
            if (val.ToOrRecive == null)
            {
                SMS0.SetActive(true);
                SMS1.SetActive(false);
                if (tempsms[(int)(ChatMsgKey.ChatTag)] != ((int)ChatDataType.Voice).ToString())
                {
                    lbsms0.text = tempsms[(int)ChatMsgKey.ChatMsg];
                    Voice = string.Empty;
                }
                else
                {
                    lbsms0.text = ConstString.Constring.strBoFangYuYin;
                    Voice = tempsms[(int)ChatMsgKey.ChatMsg];
                }
                lbtime0.text = OperWWW.Self.showTimestr(val.stime, (int)OperWWW.timeflag.yearmonth);
                texturefhead0.mainTexture = ResHelper.Self.GetHeadImg(tempsms[(int)ChatMsgKey.BindIcoKey]);
                // int.Parse on the UID field throws on non-numeric text; the catch logs it and the
                // default avatar stays.
                try
                {
                    if(tempsms[(int)(ChatMsgKey.BindNewIco)] != "null")
                    {
                        GameWWW.GetHeadImg(tempsms[(int)(ChatMsgKey.BindNewIco)], int.Parse(tempsms[(int)(ChatMsgKey.UIDKey)]), cb_loadHead0);
                    }
                }
                catch(Exception e)
                {
                    Debug.LogError(e.Message);
                }

            }
            else
            {
                SMS1.SetActive(true);
                SMS0.SetActive(false);
                if (tempsms[(int)(ChatMsgKey.ChatTag)] != ((int)ChatDataType.Voice).ToString())
                {
                    lbsms1.text = tempsms[(int)ChatMsgKey.ChatMsg];
                    Voice = string.Empty;
                }
                else
                {
                    lbsms1.text = ConstString.Constring.strBoFangYuYin;
                    Voice = tempsms[(int)ChatMsgKey.ChatMsg];
                } 
                lbtime1.text = OperWWW.Self.showTimestr(val.stime, (int)OperWWW.timeflag.yearmonth);
                // The right bubble always shows the local player, so its avatar comes from Desk,
                // not from the message fields.
                Player tempplayer = Desk.Players[(int)DeskPlayers.Myself];
                texturefhead1.mainTexture = ResHelper.Self.GetHeadImg(tempplayer.HeadImgName);
                if (tempplayer.Newhead != string.Empty)
                {
                    GameWWW.GetHeadImg(tempplayer.Newhead, tempplayer.m_Uid, cb_loadHead1);
                }
            }
        }
        else
        {
            return;
        }
    }
    private void cb_loadHead0(int ret, Texture2D Tex, object uid)
    {
        if (ret == (int)GameResult.Success)
        {
            texturefhead0.mainTexture = Tex;
        }
    }
    private void cb_loadHead1(int ret, Texture2D Tex, object uid)
    {
        if (ret == (int)GameResult.Success)
        {
            texturefhead1.mainTexture = Tex;
        }
    }
    void OnClick()
    {
        if (Voice != string.Empty)
        {
            //播放声音
            ChatSoundInfo Tempdata = new ChatSoundInfo();
            // The coroutine runs on MessageLogic.instance rather than on this item, so it is not
            // stopped by deactivating this row.
            MessageLogic.instance.StartCoroutine(GameWWW.VelnetraWWW(Voice, null, 5, 10.0f, 0.0f, DownLoadSoundFinish, Tempdata));
        }
    }

    void DownLoadSoundFinish(int result, float btime, float etime, float delaytime, WWW www, object callbackArg)
    {
        Debug.Log("url=" + www.url + "www.bytes=" + www.bytes.Length);
        if (result == (int)GameResult.Success && www.error == null && www.bytes.Length > 0)
        {
            byte[] Tempbyet = Zip.UnZipDate(www.bytes);
            SoundHelper.Self.PlaySound(Tempbyet,false);
            // Both labels are set because only one bubble is visible at a time.
            lbsms1.text = ConstString.Constring.strBoFangYuYin1;
            lbsms0.text = ConstString.Constring.strBoFangYuYin1;
        }
    }

    void OnDrag()
    {
        ChatTip.Self.BtnDrag();
    }
    /// <summary>
    /// Returns whole seconds between time and 1970-01-01 taken as local time, truncated to int; one
    /// minute after that local midnight gives 60.
    /// </summary>
    public static int ConvertDateTimeInt(System.DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }
}
