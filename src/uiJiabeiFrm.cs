/*
 * Shows a pop-up panel with the local player's (Desk.Players[0]) count of bag item 3, plus buttons
 * that send MessageLogic.SendMsg_2_74 with an amount of 1, 2 or 4 when the bag holds at least that
 * many, or else open the shop purchase frame for shop item 3. One TweenTransform plays forward in
 * Show and in reverse in Hide, and the object is deactivated only when the reverse play finishes.
 */
using UnityEngine;

public class uiJiabeiFrm : MonoBehaviour 
{
    [SerializeField]
    private UILabel currHave;

    private GameObject objself;

    TweenTransform twAni;

    void Awake()
    {   
        objself = this.gameObject;
        // The panel starts inactive and its tween disabled, so nothing shows or moves until Show
        // runs.
        objself.SetActive(false);
        twAni = GetComponent<TweenTransform>();
        twAni.enabled = false;
    }

    public void Show()
    {
        Player targetPlayer = Desk.Players[0];
        objself.SetActive(true);
        ItemSrc item = targetPlayer.Bag.FindItem(3);
        int count = 0;
        if (item != null)
        {
            count = targetPlayer.Bag.FindItem(3).Count;    
        }

        currHave.text = count.ToString();

        twAni.PlayForward();
        // Clearing here drops the hide callback a previous Hide registered; otherwise it would
        // fire at the end of this forward play and deactivate the panel that was just opened.
        twAni.onFinished.Clear();
    }

    public void sm_1_Click()
    {
        ItemSrc item = Desk.Players[0].Bag.FindItem(3);
        // Count > 0 here, > 1 in sm_2_Click and > 3 in sm_4_Click each require at least the amount
        // sent; with 3 held, sm_4_Click opens the shop instead.
        if (item != null && item.Count > 0)
        {
            MessageLogic.SendMsg_2_74(3, 1, 0, 0, 0, "");
            Hide();
            uiDaojishi.Self.Hide();
        }
        else
        {
            ShopItem shopItem = ShopConfig.GetShopItemByID(3);
            UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(shopItem);
        }
    }
    public void sm_2_Click()
    {
        ItemSrc item = Desk.Players[0].Bag.FindItem(3);
        if (item != null && item.Count > 1)
        {
            MessageLogic.SendMsg_2_74(3, 2, 0, 0, 0, "");
            Hide();
            uiDaojishi.Self.Hide();
        }
        else
        {
            ShopItem shopItem = ShopConfig.GetShopItemByID(3);
            UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(shopItem);
        }
    }
    public void sm_4_Click()
    {
        // Without VipInfo a tip is shown and the bag is not checked at all.
        if (Desk.Players[0].VipInfo == null)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strCanSai2, 10); 
            return;
        }
        ItemSrc item = Desk.Players[0].Bag.FindItem(3);
        if (item != null && item.Count > 3)
        {
            MessageLogic.SendMsg_2_74(3, 4, 0, 0, 0, "");
            Hide();
            uiDaojishi.Self.Hide();
        }
        else
        {
            ShopItem shopItem = ShopConfig.GetShopItemByID(3); 
            UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(shopItem);
        }
    }
    public void sm_No_click()
    {
        Hide();
        uiDaojishi.Self.Hide();
    }

    public void Hide()
    {
        GameRun.Self.waitForPiao();
        twAni.PlayReverse();
        twAni.onFinished.Clear();
        // Clear first so that hide is the one finish callback, run when the reverse tween ends.
        twAni.AddOnFinished(new EventDelegate(hide));
    }
    private void hide()
    {
        objself.SetActive(false);
    }

}
