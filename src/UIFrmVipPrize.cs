/*
 * VIP benefits window with one toggle per configured tier. Show checks the toggle for the player's
 * current tier, or the first tier when the player has none, and UIToggleCheck draws the first
 * checked tier. ShowVipInfo fills in that tier's benefit lines, the progress toward a next tier
 * and the claim button's state. player.VipLevel is compared against each tier's MinVal and
 * displayed divided by 100. The claim and upgrade buttons route through UIManage, and a claimed
 * prize is shown in the child PrizeResult form.
 */
using System;
using UnityEngine;

public class UIFrmVipPrize : UIFrmBase
{
    [SerializeField]
    private UIToggle[] mUIToggle;

    [SerializeField]
    private UISprite[] mUISpriteStar;

    [SerializeField]
    private UILabel[] mLbText;

    [SerializeField]
    private UILabel lbNextVipDesc;

    [SerializeField]
    private UILabel lbNextVipVal;

    [SerializeField]
    private UIPlayAnimation btnPrize;

    [SerializeField]
    private UISprite btnPrizeBack;

    [SerializeField]
    private UILabel btnPrizeLabel;

    [SerializeField]
    private UISlider sliVipProgress;

    [SerializeField]
    private UISprite UISpriteLv;

    [SerializeField]
    private UISprite UISpriteVipLevel;

    [SerializeField]
    private UIFrmVipPrizeResult PrizeResult;

    /// <summary>
    /// Format template with {0} as the amount still needed and {1} as the tier name. It is read
    /// once from the label's authored text because ShowVipInfo overwrites that label. Being static,
    /// the first instance's Init fills it for all instances.
    /// </summary>
    private static string nextVipDesc = null; 

   
    protected override void Init()
    {
        base.Init();
        PrizeResult.SetParent(tranSelf);

        if (nextVipDesc == null)
        {
            nextVipDesc = lbNextVipDesc.text;
        }
    }

    public override void Show()
    {
        base.Show();

        PrizeResult.Hide();

        Player player = Desk.Players[0];

        VipConfig vipcfg = GameConfig.VipConfig;

        Vip vip = vipcfg.GetVip(player.VipLevel);

        // With no matching tier, falls back to the first tier's tab and hides the level number.
        if (vip == null)
        {
            vip = vipcfg.VipInfo[0];
            UISpriteLv.enabled = false;
        }
        else
        {
            UISpriteLv.spriteName ="num"+ vip.VipLevel;
            UISpriteLv.enabled = true;
        }

        int vipindex = vipcfg.GetVipIndex(vip);
        // Only the toggle at the tier's index ends up checked.
        for (int i = 0; i < mUIToggle.Length; i++)
        {
            if (i != vipindex)
            {
                mUIToggle[i].value = false;
            }
            else
            {
                mUIToggle[i].value = true;
            }
        }
        

        velnetraTalkingData.Self.SetUserEvent(UserWant.Vip, Desk.Players[0], null, "Vip ShowTeQuan");

        UIToggleCheck();
    }

    private void ShowVipInfo(Vip vip,int index)
    {
        Player player = Desk.Players[0];

        VipConfig vipCfg = GameConfig.VipConfig;
        // Benefit lines in Desc are separated by '|'.
        string[] desc = vip.Desc.Split('|');
        SetText(desc);
        UISpriteVipLevel.spriteName = "num" + vip.VipLevel;

        Vip myvip = vipCfg.GetVip(player.VipLevel);
        Vip nextvip;
        // The target tier is the viewed tab's tier when it is above the player's, otherwise the
        // tier after the player's own. For a player with no tier yet, tab 0 targets the first tier
        // itself.
        if (myvip == null)
        {
            myvip = vipCfg.VipInfo[0];
            if (index == 0)
            {
                nextvip = myvip;
            }
            else
            {
                nextvip = vipCfg.VipInfo[index];
                if (nextvip.VipLevel <= myvip.VipLevel)
                {
                    nextvip = vipCfg.VipGetNextVip(myvip);
                }
            }
        }
        else
        {
            nextvip = vipCfg.VipInfo[index];
            if (nextvip.VipLevel <= myvip.VipLevel)
            {
                nextvip = vipCfg.VipGetNextVip(myvip);
            }
        }

        if (nextvip != null)
        {
            // Uses integer division by 100 for display. Example: a VipLevel of 2500 toward a
            // MinVal of 10000 shows 25/100, sets the slider to 0.25 and reports 75 still needed.
            lbNextVipVal.text = (player.VipLevel / 100L) + "/" + (nextvip.MinVal / 100L);
            sliVipProgress.value = (float)player.VipLevel / (float)nextvip.MinVal;
            lbNextVipDesc.text = string.Format(nextVipDesc, (nextvip.MinVal - player.VipLevel) / 100L,nextvip.VipName);
            lbNextVipDesc.enabled = true;
            lbNextVipVal.enabled = true;
            sliVipProgress.gameObject.SetActive(true);
        }
        else
        {            
            // Reached when no further tier exists; the progress widgets are hidden.
            lbNextVipDesc.enabled = false;
            lbNextVipVal.enabled = false;
            sliVipProgress.gameObject.SetActive(false);
        }

        // The claim button is enabled only while VipPrizeCount is positive.
        if (player.VipPrizeCount > 0)
        {
            SetbtnState(true);
        }
        else
        {
            SetbtnState(false);
        }
    }

    private void SetText(string[] text)
    {
        int count = 0;
        for(int i =0;i<text.Length;i++)
        {
            // Lines beyond the label count are dropped. mUISpriteStar must be at least as long as
            // mLbText, because both arrays are indexed together.
            if (i < mLbText.Length)
            {
                mUISpriteStar[i].enabled = true;
                mLbText[i].text = text[i];
                mLbText[i].enabled = true;
                count++;
            }
        }

        for (int i = count; i < mLbText.Length;i++)
        {
            mUISpriteStar[i].enabled = false;
            mLbText[i].enabled = false;
        }
    }

    private void SetbtnState(bool state)
    {
        // Toggles the button's UIPlayAnimation and swaps between the btn4 and btn12 sprites.
        btnPrize.enabled = state;

        if (state)
        {
            btnPrizeBack.spriteName = "btn4";
        }
        else
        {
            btnPrizeBack.spriteName = "btn12";
        }
    }

    public void UIToggleCheck()
    {

        // Toggle i maps to VipInfo[i], and only the first checked toggle is drawn.
        for (int i = 0; i < mUIToggle.Length; i++)
        {
            if (mUIToggle[i].value)
            {
                ShowVipInfo(GameConfig.VipConfig.VipInfo[i], i);

                break;
            }
        }
    }

    public void btnClose()
    {
        Hide();
        velnetraTalkingData.Self.SetUserEvent(UserWant.Vip, Desk.Players[0], null, "Vip _VipClose");
    }

    public void btnPrizeOnClick()
    {
        UIManage.Self.AskPrize(1, null);
    }

    public void btnLevelOnClick()
    {
        UIManage.Self.ShowChongzhi();
        velnetraTalkingData.Self.SetUserEvent(UserWant.Vip, Desk.Players[0], null, "Vip _VipShengji");
    }
    
    /// <summary>
    /// 领取成功后显示礼包内容
    /// </summary>
    public void ShowResult()
    {
        Player player = Desk.Players[0];

        VipConfig vipcfg = GameConfig.VipConfig;

        Vip vip = vipcfg.GetVip(player.VipLevel);
        if (vip != null)
        {
            
            // Shows the prize of the player's current tier; a player with no tier sees nothing.
            PrizeResult.ShowResult(vip.Prize, vip.VipLevel);
        }
    }
    /// <summary>
    /// 点击神猛气力
    /// </summary>
    public void sm_tiger_click()
    {
        // Opens the Tiger panel through UIManage, then closes this one via btnClose, which also
        // logs the close event.
        UIManage.Self.ShowTiger();
        btnClose();
    }
}
