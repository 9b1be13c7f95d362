/*
 * VIP reward panel driven by the player's accumulated KingHuKG weight. Init fills fixed
 * description labels from a '|' separated config string. Show picks which button and which info
 * labels to display from the weight, the claim count and the configured threshold. The buttons
 * lead to the recharge screen, a prize request, or back to the room.
 */
using System;
using UnityEngine;

public class UIFrmTiger : UIFrmBase
{
    [SerializeField]
    private UILabel[] lbDes;

    [SerializeField]
    private UILabel[] lbinfo;

    [SerializeField]
    private GameObject[] btnArr;

    [SerializeField]
    private UIFrmTigerBye frmBye;

   
    public void sm_close_click()
    {
        UIManage.Self.ShowRoom();
    }

    public void sm_GetHu_click()
    {
        UIManage.Self.ShowChongzhi();
        velnetraTalkingData.Self.SetUserEvent(UserWant.Vip, Desk.Players[0], null, "Vip _VipLingyang");
    }

    public void sm_GetCoin_click()
    {
        UIManage.Self.AskPrize(2, null);
    }

    public override void Show()
    {
        Player player = Desk.Players[0];
        // At or above the threshold, the claim button appears when Kinghucount is positive and
        // btnArr[2] appears otherwise. Below the threshold, only btnArr[0] and the weight hint in
        // lbinfo[2] appear.
        if (player.KingHuKG >= GameConfig.VipConfig.KingHuBeginKg)
        {
            //可领取
            if (player.Kinghucount > 0)
            {
                btnArr[0].SetActive(false);
                btnArr[1].SetActive(true);
                btnArr[2].SetActive(false);
            }
            else
            {
                btnArr[0].SetActive(false);
                btnArr[1].SetActive(false);
                btnArr[2].SetActive(true);
            }

            lbinfo[0].gameObject.SetActive(true);
            lbinfo[1].gameObject.SetActive(true);
            lbinfo[2].gameObject.SetActive(false);
            lbinfo[3].gameObject.SetActive(true);
            lbinfo[4].gameObject.SetActive(true);
            // N0 adds group separators and no decimals, so 12345 becomes 12,345kg under a culture
            // that uses commas.
            lbinfo[0].text = string.Format("{0:N0}kg", player.KingHuKG);
            lbinfo[1].text = string.Format("{0:N0}", GameConfig.VipConfig.GetHingHuCoin(player.KingHuKG));
            // lbinfo[3] and lbinfo[4] mirror the first two labels.
            lbinfo[3].text = lbinfo[0].text;
            lbinfo[4].text = lbinfo[1].text;
        }
        else
        {
            //提示领取需要重量
            lbinfo[0].gameObject.SetActive(false);
            lbinfo[1].gameObject.SetActive(false);
            lbinfo[2].gameObject.SetActive(true);
            lbinfo[3].gameObject.SetActive(false);
            lbinfo[4].gameObject.SetActive(false);

            btnArr[0].SetActive(true);
            btnArr[1].SetActive(false);
            btnArr[2].SetActive(false);
        }
        frmBye.Hide();
        base.Show();
    }


    protected override void Init()
    {
        base.Init();
        // frmBye hangs under this form's transform and is hidden on every Show.
        frmBye.SetParent(tranSelf);
        string[] str = GameConfig.VipConfig.KingHuDesc.Split('|');
        // The string must split into exactly 7 parts: lbDes takes the leading parts by index and
        // part 7 becomes the hint. Any other count leaves all labels as authored.
        if (str.Length == 7)
        {
            for (int i = 0; i < lbDes.Length; i++)
            {
                lbDes[i].text = str[i];
            }
            lbinfo[2].text = str[6];
        }
    }
}
