/*
 * Player profile frame. Show(player) writes sex, ids, coins, charm, level stars, win rate, tiger
 * weight, gift counts and the mounted car into the labels, starts an async head image download and
 * then shows the frame. Buttons toggle an edit menu and open editors or other frames through
 * UIManage. Init disables the account-changing buttons for third-party logins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class UIFrmPlayerinfo : UIFrmBase
{
    [SerializeField]
    private UILabel lbUID, lbNick;
    [SerializeField]
    private UILabel[] lbCoinNum;
    [SerializeField]
    private UISprite lbVipLV;
    [SerializeField]
    private UILabel lbMeili;
    [SerializeField]
    private UISprite icoMeili;
    [SerializeField]
    private UISprite icoBaseLV;
    [SerializeField]
    private UISprite[] icoLvStar;
    [SerializeField]
    private UIInput lbSigntxt;
    [SerializeField]
    private UILabel[] lbWinLose;
    [SerializeField]
    private UILabel lbTiger;
    [SerializeField]
    private UILabel lbTigerTips;
    [SerializeField]
    private UITexture imgHead_web;
    [SerializeField]
    private UITexture[] icoGiftArr;
    [SerializeField]
    private UILabel[] lbGiftNum;
    [SerializeField]
    private UILabel lbSex;
    [SerializeField]
    private GameObject btnArrRoot;
    [SerializeField]
    private UIImageButton[] btnThridEnable;
    [SerializeField]
    private GameObject btnChangeUser;
    [SerializeField]
    private GameObject noCar;
    private bool IsAddEvent = false;
    /// <summary>
    /// Uid of the player last shown; cb_loadHead checks it to drop late images meant for someone
    /// else.
    /// </summary>
    private object curHeadUid;
    /// <summary>
    /// Car objects keyed by MotoringID, built once and reused; a null result is cached too.
    /// </summary>
    private Dictionary<int, GameObject> carArr = new Dictionary<int, GameObject>();
    [SerializeField]
    private UILabel carTime;
    [SerializeField]
    private Transform carTrans;
    public void Show(Player player)
    {
        //0未知 1男 2女
        if (player.Usex == 1)
            lbSex.text = ConstString.Constring.strNan;
        else
            lbSex.text = ConstString.Constring.strNv;

        lbUID.text = string.Format("I  D ：{0}", player.Uid);
        lbNick.text = player.Nick;

        lbMeili.text = player.m_Coin3.ToString();
        icoMeili.spriteName = "num" + player.MeiliLevel;

        int VipLV = GameSDK.GetVipLevelByCoin6(player.m_Coin6);
        // Sprite names are one-based, so level 0 gives lv1.
        icoBaseLV.spriteName = "lv" + (VipLV + 1);
        // Stars cycle every five levels, so level 7 gives 7 % 5 + 1 = 3 stars; icoLvStar needs
        // five entries.
        VipLV = (GameSDK.GetVIPLevel(player.m_Coin6) % 5) + 1;
        for (int i = 0; i < VipLV; i++)
        {
            icoLvStar[i].enabled = true;
        }
        for (int i = VipLV; i < 5; i++)
        {
            icoLvStar[i].enabled = false;
        }
        // The default head goes in first, and a custom one replaces it only if its download
        // succeeds.
        imgHead_web.mainTexture = ResHelper.Self.GetHeadImg(player.HeadImgName);
        curHeadUid = player.m_Uid;
        if (player.Newhead != string.Empty)
        {
            // The callback may arrive after another player has been shown; curHeadUid guards
            // against that.
            GameWWW.GetHeadImg(player.Newhead, player.m_Uid, cb_loadHead);
        }
        if (player.VipInfo != null)
        {
            lbVipLV.spriteName = "num" + player.VipInfo.VipLevel;
            lbVipLV.gameObject.SetActive(true);
        }
        else
        {
            lbVipLV.gameObject.SetActive(false);
        }

        // The edit menu always starts collapsed.
        if (btnArrRoot.activeSelf)
            btnArrRoot.SetActive(false);
        // N0 adds group separators and no decimals, so 1234567 shows as 1,234,567 under an English
        // culture.
        lbCoinNum[0].text = string.Format("{0:N0}", player.m_Coin0);
        lbCoinNum[1].text = string.Format("{0:N0}", player.m_Coin1);
        lbCoinNum[2].text = string.Format("{0:N0}", player.m_Coin5);

        lbSigntxt.value = player.Autograph;
        float WinLose = 0;
        // Zero games leave the rate at 0; 3 wins and 1 loss give 0.75, which the p format shows as
        // a percentage.
        if (player.GameWinNum + player.GameLoseNum > 0)
            WinLose = (float)player.GameWinNum / (player.GameWinNum + player.GameLoseNum);
        lbWinLose[0].text = string.Format("{0:p}", WinLose);

        lbTiger.text = player.KingHuKG + "kg";
        string[] strarr = ConstString.Constring.strTigerTips.Split('|');
        // The tip string is used only when it has exactly three parts: a positive weight picks
        // part 0 and anything else picks part 2. Any other length leaves the label unchanged.
        if (strarr.Length == 3)
        {
            if (player.KingHuKG > 0)
                lbTigerTips.text = strarr[0];
            else
                lbTigerTips.text = strarr[2];
        }
        int icoCot = 0;
        int GiftNum = 0;
        // Fills gift slots from config items of SrcType 2, in config order, until icoGiftArr is
        // full; the count falls back to 0 when the bag has no entry.
        if (!IsAddEvent)
        {
            for (int i = 0; i < GameConfig.SrcItemList.ItemList.Count; i++)
            {
                if (icoCot < icoGiftArr.Length && GameConfig.SrcItemList.ItemList[i].SrcType == 2)
                {
                    GiftNum = 0;
					icoGiftArr[icoCot].mainTexture = GameConfig.SrcItemList.ItemList[i].GetItemIco();
                    // GetRevItemCountByID is called twice here: once to test for null and once to
                    // read Count.
                    if (player.Bag.GetRevItemCountByID(GameConfig.SrcItemList.ItemList[i].Srcid) != null)
                        GiftNum = player.Bag.GetRevItemCountByID(GameConfig.SrcItemList.ItemList[i].Srcid).Count;
                    lbGiftNum[icoCot].text = "x " + GiftNum;
                    icoGiftArr[icoCot].enabled = true;
                    lbGiftNum[icoCot].enabled = true;
                    icoCot++;
                }
            }
        }
        ////座驾
        if (player.MotoringID > 0)
        {
            if (!carArr.ContainsKey(player.MotoringID))
            {
                GameObject goItem = ResHelper.Self.GetCarObj(player.MotoringID);
                // Added even when null, so later shows do not load the same car again.
                carArr.Add(player.MotoringID, goItem);
                if (goItem != null)
                {
                    Transform item = goItem.transform;
                    item.parent = carTrans;
                    item.localPosition = Vector3.zero;
                    item.localScale = new Vector3(1f, 1f, 1f);
                }
            }
            // Every cached car is hidden before the current one is shown, so at most one is
            // active.
            foreach (GameObject item in carArr.Values)
            {
                if (item != null && item.activeSelf)
                    item.SetActive(false);
            }
            noCar.SetActive(false);
            if (carArr[player.MotoringID] != null)
            {
                carArr[player.MotoringID].SetActive(true);
            }
            PlayerBag items = player.Bag;
            ItemSrc itemsrc = items.FindItem(player.MotoringID);
            if (itemsrc != null)
            {
                // The Count of the bag item is treated as a time value and shown as a yyyy-MM-dd
                // expiry; without the item, strCarDes is shown instead.
                DateTime dt = GameSDK.GetNoralTime(itemsrc.Count.ToString());
                carTime.enabled = true;
                carTime.text = string.Format(ConstString.Constring.strCarTime, dt.ToString("yyyy-MM-dd"));
            }
            else
            {
                carTime.enabled = true;
                carTime.text = string.Format(ConstString.Constring.strCarDes);
            }
        }
        else
        {
            foreach (GameObject item in carArr.Values)
            {
                if (item != null && item.activeSelf)
                    item.SetActive(false);
            }
            noCar.SetActive(true);
            // Without a car the noCar placeholder shows and the expiry label is turned off.
            carTime.enabled = false;
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _Show");
        base.Show();
    }
    public void sm_btn0_click()
    {
        ShowBtnArr();
        UIManage.Self.ShowEditHead();
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeHead");
    }
    public void sm_btn1_click()
    {
        ShowBtnArr();
        UIManage.Self.ShowEditNick();
    }
    public void sm_btn2_click()
    {
        ShowBtnArr();
        UIManage.Self.ShowEditPWD();
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangePWD");
    }
    public void sm_btn3_click()
    {
        ShowBtnArr();
        UIManage.Self.ShowEditSignTxt();
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeSign");
    }
    public void sm_btn4_click()
    {
        ShowBtnArr();
        UIManage.Self.ShowEditUser();
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeAccont");
    }

    public void ShowBtnArr()
    {
        // Each edit button calls this toggle, so opening an editor also flips the menu.
        btnArrRoot.SetActive(!btnArrRoot.activeSelf);
    }

    private void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        // ret 0 means success; images for any other uid are discarded.
        if (ret == 0 && object.Equals(curHeadUid, uid))
            imgHead_web.mainTexture = Tex;
    }

    public void sm_CloseClick()
    {
        // Closing returns to the room frame.
        Hide();
        UIManage.Self.ShowRoom();
    }
    public void sm_Login_click()
    {
        UIManage.Self.ShowLogin();
    }
    public void sm_tiger_click()
    {
        UIManage.Self.ShowTiger();
    }
    public void sm_Bag_click()
    {
        UIManage.Self.ShowMyBag();
    }
    public void sm_sysmsg_click()
    {
        UIManage.Self.ShowSysMsg();
    }
    public void sm_car_click()
    {
        UIManage.Self.GetFrm<UIFrmShop>().Show(1);
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _CarClick");
    }

    protected override void Init()
    {
        base.Init();
        bool btnEnable = true;
        // Any nonzero ThirdAcccount disables the btnThridEnable buttons and hides the change-user
        // button.
        if (GameConfig.ThirdAcccount != 0)
            btnEnable = false;
        foreach (UIImageButton item in btnThridEnable)
        {
            item.isEnabled = btnEnable;
        }

        btnChangeUser.SetActive(btnEnable);
    }
}
