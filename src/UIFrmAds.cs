/*
 * Ad popup that refuses to show until SetAds has received a texture. SetAds builds a click-through
 * URL by appending the player uid, game id, SP, server time and an MD5 of those values. A click on
 * the ad opens that URL before hiding.
 */
using UnityEngine;

public class UIFrmAds : UIFrmBase
{


    [SerializeField]
    private UITexture imgAds;

    private bool haveload = false;

    string  curradsUrl=string.Empty;

    public override void Show()
    {
        if (haveload == true)
        {
            base.Show();
        }
    }

    public void SetAds(Texture2D img,string url)
    {
        if (img != null)
        {
            haveload = true;
            imgAds.mainTexture = img;
            string leftS = "?";

            // For example, "page?a=1" already has a query, so "&" is used; without a "?" a new
            // query begins.
            if (url.IndexOf("?") > 0)
            {
                leftS = "&";
            }

            int ti = MessageLogic.Time_Server;
            // Hashes the same four values, in the same order, that are sent as arr0 to arr3.
            string md5 = MessageDate.JalrevexPwdMd5(Desk.Players[0].Uid.ToString() + GameConfig.GameId.ToString() + GameConfig.GameCurrSP.ToString() + ti.ToString());
            // arr6 is the runtime platform enum cast to a byte.
            curradsUrl = url + leftS + "arr0=" + Desk.Players[0].Uid + "&arr1=" + GameConfig.GameId + "&arr2=" + GameConfig.GameCurrSP + "&arr3=" + ti + "&arr4=" + md5 + "&arr5=0&arr6=" + (byte)Application.platform;
        }
    }

    public void sm_close_click()
    {
        Hide();
    }

    public void sm_ads_click()
    {
        // With no URL built, the click only hides the popup.
        if (!curradsUrl.Equals(string.Empty))
        {
            UIManage.Self.OpenUrl(curradsUrl);
        }
        Hide();
    }






}
