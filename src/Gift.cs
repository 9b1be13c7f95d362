/*
 * Gift picker and confirmation dialog. Show fills up to six slots from giftstore.mygiftstore and
 * records the recipient's nickname and which send route to use. Picking an item in SendGift either
 * confirms it at once when the bag holds one, opens the shop purchase frame, or checks the coin
 * balance and may show the not-enough-money panel. sm_confirm then hands the picked item to
 * CtrlTips through the route chosen in Show.
 */
using System;
using System.Linq;
using UnityEngine;
/// <summary>
/// 赠送界面
/// </summary>
public class Gift : MonoBehaviour
{
    [SerializeField]
    private GiftItem[] myGiftItem;
    [SerializeField]
    private GameObject gift;
    [SerializeField]
    private GameObject Confirm;
    [SerializeField]
    private UILabel lbGiftName;
    /// <summary>
    /// Set in Show: true sends through CtrlTips.SendGift_List, false through CtrlTips.SendGift.
    /// </summary>
    private bool isGiftList = false;
    /// <summary>
    /// Last item picked; it is set before the lock check, so sm_confirm sends whatever was picked
    /// most recently.
    /// </summary>
    private ItemSrc tempval;
    [SerializeField]
    private GameObject nomoney;
    [SerializeField]
    private UILabel lbnomoeny;
    private string tempnick = string.Empty;

    /// <summary>
    /// 赠送方式
    /// </summary>
    /// <param name="val">为true表示从礼物列表赠送，为false表示从包裹赠送</param>
    public void Show(bool val, string nick)
    {
        this.gameObject.SetActive(true);
        this.Confirm.SetActive(false);
        this.gift.SetActive(true);
        nomoney.SetActive(false);
        isGiftList = val;
        tempnick = nick;
        foreach (var item in myGiftItem)
        {
            item.Show(null);
        }
        // Six slots: with 4 items, slots 0..3 get data and 4..5 stay cleared.
        int idx = 6;
        if (giftstore.mygiftstore.Count < 6)
        {
            idx = giftstore.mygiftstore.Count;
        }
        for (int i = 0; i < idx; i++)
        {
            myGiftItem[i].Show(giftstore.mygiftstore[i]);
        }
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 选择要赠送的东西
    /// </summary>
    public void SendGift(ItemSrc val)
    {
        tempval = val;
        if (!UiFrmNewLBS.isLock)
        {
            ItemSrc src = Desk.Players[0].Bag.FindItem(val.Srcid);
            // An item already in the bag with a count above zero needs no purchase, so the confirm
            // panel opens at once.
            if (src != null && src.Count > 0)
            {
                this.Confirm.SetActive(true);
                // gifttips is formatted with the item name and the recipient nickname stored by
                // Show.
                lbGiftName.text = string.Format(ConstString.Constring.gifttips, src.SrcName, tempnick);
                this.gift.SetActive(false);
            }
            else
            {
                ShopItem shopItem = ShopConfig.GetShopItemByID(val.Srcid);
                if (shopItem != null)
                {
                    // Items of any shop type other than 4 go to the purchase frame instead of
                    // being confirmed here; a null shop entry does nothing.
                    if (shopItem.ShopType != 4)
                    {
                        //找第一个库存充足
                        ShopItem temp0 = ShopConfig.
                            GetShopItemByCointype(GameConfig.ShopList, 0, val.Srcid);
                        // Prefers the entry returned by GetShopItemByCointype for coin type 0;
                        // when that is null, the item's own shop entry is used.
                        if (temp0 == null)
                        {
                            //礼包只要首位金币购买项
                            UIFrmShopBuyItem xx = UIManage.Self.GetFrm<UIFrmShopBuyItem>();
                            xx.ShowBuyItem(shopItem);
                        }
                        else
                        {
                            UIFrmShopBuyItem xx = UIManage.Self.GetFrm<UIFrmShopBuyItem>();
                            xx.ShowBuyItem(temp0);
                        }
                    }
                    else
                    {
                        // Type 4 items are confirmed here when the matching balance covers
                        // CoinVal: coin type 0 is checked against m_Coin0, type 1 against m_Coin1,
                        // and other coin types do nothing.
                        if (shopItem.CoinType == 0)
                        {
                            //如果身上不能足够就提示充值
                            if (Desk.Players[0].m_Coin0 < shopItem.CoinVal)
                            {
                                nomoney.SetActive(true);
                                lbnomoeny.text = ConstString.CoinName[0] + ConstString.Constring.strBuZu;
                            }
                            else
                            {
                                this.Confirm.SetActive(true);
                                lbGiftName.text = string.Format(ConstString.Constring.gifttips, val.SrcName, tempnick);
                                this.gift.SetActive(false);
                            }
                        }
                        else if (shopItem.CoinType == 1)
                        {
                            if (Desk.Players[0].m_Coin1 < shopItem.CoinVal)
                            {
                                nomoney.SetActive(true);
                                lbnomoeny.text = ConstString.CoinName[1] + ConstString.Constring.strBuZu;
                            }
                            else
                            {
                                this.Confirm.SetActive(true);
                                lbGiftName.text = string.Format(ConstString.Constring.gifttips, val.SrcName, tempnick);
                                this.gift.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 确认赠送
    /// </summary>
    public void sm_confirm()
    {
        if (!isGiftList)
        {
            CtrlTips.Self.SendGift(tempval);
        }
        else
        {
            CtrlTips.Self.SendGift_List(tempval);
        }
        // Returns to the picker so another gift can be chosen.
        this.Confirm.SetActive(false);
        this.gift.SetActive(true);
    }

    /// <summary>
    /// 取消赠送
    /// </summary>
    public void sm_cancel()
    {
        this.Confirm.SetActive(false);
        this.gift.SetActive(true);
    }
    public void sm_chongzhi()
    {
        UIManage.Self.ShowChongzhi();
    }

    public void sm_moneyclose()
    {
        nomoney.SetActive(false);

    }
}
