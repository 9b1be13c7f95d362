/*
 * Lets the player type a nickname or pull a random one, then submits it through
 * UIManage.Self.ChangeUserInfo. Random names come from a server POST in GetRandomNick. getnicks
 * parses the JSON reply into the nicks queue. sm_Rdm_click takes names from that queue one at a
 * time and only goes back to the server once the queue is empty. isRandom records that a server
 * fetch has started, and that changes which analytics event sm_OK_click logs.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class UIFrmEditNick : UIFrmBase
{
    [SerializeField]
    private UIInput txtNick;
    [SerializeField]
    private GameObject btnRdmNick;


    /// <summary>
    /// Set only in GetRandomNick and not cleared in this class, so after the first fetch every
    /// later OK click skips the manual-change event.
    /// </summary>
    private bool isRandom = false;
    /// <summary>
    /// Names left over from the last server reply, taken from the front: each click shows nicks[0]
    /// and then removes it.
    /// </summary>
    private List<string> nicks = new List<string>();
    public void sm_Rdm_click()
    {
        if (nicks.Count > 0)
        {
            txtNick.value = nicks[0];
            txtNick.label.text = nicks[0];
            // Remove by value drops the first equal entry, which is index 0 itself, so a duplicate
            // further down the list stays queued.
            nicks.Remove(nicks[0]);
        }
        else
        {
            StartCoroutine(GetRandomNick());
        }
    }

    public override void Show()
    {
        txtNick.value = string.Empty;
        base.Show();
    }
    public void sm_OK_click()
    {
        // Whitespace-only input trims to empty, so nothing is sent and the dialog stays open.
        string strNick = txtNick.value.Trim();
        if (!strNick.Equals(string.Empty))
        {
            UIManage.Self.ChangeUserInfo((byte)2, strNick);
            this.Hide();
        }

        if (!isRandom)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeNick");
        }
    }
    public void sm_close_click()
    {
        this.Hide();
    }

    private IEnumerator GetRandomNick()
    {
        isRandom = true;
        int currtime = MessageLogic.Time_Server;
        // The string joins 1, uid, sp, pwdMd5, platform and server time in the same order as
        // fields arr0 to arr5. It is hashed by MessageDate.JalrevexPwdMd5 and sent as arr6.
        String skey = 1 + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + currtime.ToString();
        skey = MessageDate.JalrevexPwdMd5(skey);

        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait);
        WWWForm form = new WWWForm();
        form.AddField("arr0", 1);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);
        form.AddField("arr7", (int)Desk.Players[0].Usex);
        WWW www = new WWW(GameConfig.URL_Randomnick, form);

        // The wait tip stays up until the request finishes, whether it succeeds or fails.
        yield return www;
        UIManage.Self.GetFrm<UIFrmTips>().Hide();

        if (www.error == null)
        {
            if (!www.text.Equals(string.Empty))
            {
                getnicks(www.text);
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    private class nickitems
    {
        public string[] ret;
    }
    /// <summary>
    /// Expects a JSON object with a "ret" string array. Bad JSON, a null result or a missing ret
    /// array return silently. New names are appended to nicks, and the first one is shown at once.
    /// </summary>
    private void getnicks(string json)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        nickitems item = null;
        try
        {
            item = JsonMapper.ToObject<nickitems>(json);
        }
        catch (Exception)
        {
            return;
        }
        if (item == null || item.ret == null)
        {
            return;
        }
        for (int i = 0; i < item.ret.Length; i++)
        {
            nicks.Add(item.ret[i]);
        }
        if (nicks.Count == 0)
        {
            return;
        }
        txtNick.value = nicks[0];
        txtNick.label.text = nicks[0];
        nicks.Remove(nicks[0]);
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeNick_Random");
    }
}
