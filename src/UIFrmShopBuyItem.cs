/*
 * Purchase dialog for one shop item. It shows the item's name, description, the player's balance,
 * and the unit, total and VIP-discounted price, and lets the player step the quantity before
 * buying. ShowBuyItem sets mShopItem, VipLevel and BuyCount, which the plus and minus buttons and
 * the buy button then use. A purchase goes through either the 2_76 socket message or the web
 * purchase call, depending on BuyType. Both paths end in BuyCallback, which either shows an error
 * or passes the success to UIFrmShop. Icon downloads that finish later arrive through the static
 * DownIco event and are applied only while this dialog shows the same item.
 */
using UnityEngine;

public class UIFrmShopBuyItem : UIFrmBase
{
    [SerializeField] private UILabel lbName;
    [SerializeField] private UILabel lbDesc;
    [SerializeField] private UILabel lbMyCoin;
    [SerializeField] private UILabel lbUnitPrice;
    [SerializeField] private UILabel lbAllPrice;
    [SerializeField] private UILabel lbVipPriceTitle;
    [SerializeField] private UILabel lbVipPrice;
    [SerializeField] private UILabel lbVipTip;
    [SerializeField] private UISprite lbVipTipStar;
    [SerializeField] private UILabel lbResult;
    [SerializeField] private UIInput InputCount;
    [SerializeField] private UITexture TextItem;
    [SerializeField] private GameObject NoVip;
    //要购买的物品
    private ShopItem mShopItem;
    private int BuyCount;
    /// <summary>
    /// Blocks a second submission; it is set in btnBuyItem and cleared in the reply handlers.
    /// </summary>
    private bool IsBuying;
    //玩家VIP等级
    private int VipLevel;
    //以旺豆显示
    private string coinName=string .Empty ;

    void Awake()
    {
        // Subscribed once per instance and removed in OnDestroy, so the static event does not keep
        // calling a destroyed frame.
        ShopConfig.DownIco += new EventDownShopItemIco(ShopConfig_DownIco);
    }

    void ShopConfig_DownIco(ShopItem item)
    {
        // A finished download replaces the icon only while this dialog is active and shows that
        // same item.
        if (enabled && gameObject.activeSelf && item== mShopItem)
        {
            TextItem.mainTexture = item.GetShopIco();
        }
    }
    /// <summary>
    /// 显示（购买道具）
    /// </summary>
    /// <param name="item">商品详细</param>
    public void ShowBuyItem(ShopItem item)
    {
        base.Show();
        NoVip.SetActive(false);
        mShopItem = item;
        ItemSrc src = GameConfig.SrcItemList.GetSrcItemById(item.Srcid);
        // A player without VIP info counts as level 0. The NoVip hint appears when the rebate
        // entry at index 5 is below the full-price value of 10000, that is, when it is a discount.
        if (Desk.Players[0].VipInfo == null)
        {
            VipLevel = 0;
            if (mShopItem.VipRebate[5] != 10000)
            {
                NoVip.SetActive(true);
            }
        }
        else
        {
            VipLevel = Desk.Players[0].VipInfo.VipLevel;
        }
        // Clamps the level into the rebate table. For example, level 8 with a table of 6 entries
        // becomes 5.
        if (VipLevel >= mShopItem.VipRebate.Length)
        {
            VipLevel = mShopItem.VipRebate.Length - 1;
        }
        if (VipLevel < 0)
        {
            VipLevel = 0;
        }
        coinName = ConstString.CoinName[mShopItem.CoinType];
        lbName.text = mShopItem.ItemName;
        if (src != null)
        {
            lbDesc.text = src.SrcDesc;
        }
        else
        {
            lbDesc.text = mShopItem.Shopdesc;
        }
        // The price labels that follow show the unit price, the total for MinBuyNum, and the VIP
        // price. Rebates are in ten-thousandths, so CoinVal 200, MinBuyNum 5 and a rebate of 8000
        // give 1000 × 8000 / 10000 = 800.
        lbMyCoin.text = string.Format(ConstString.Constring.strNiHaiYou,
            Desk.Players[0].GetCoin(mShopItem.CoinType), coinName );
        //单价
        lbUnitPrice.text = mShopItem.CoinVal + coinName;
        //总价
        lbAllPrice.text = (mShopItem.CoinVal * mShopItem.MinBuyNum) + coinName;
        //VIP打折钱
        lbVipPrice.text = (mShopItem.CoinVal * mShopItem.MinBuyNum * mShopItem.VipRebate[VipLevel] / 10000L) + coinName;
        //VIP提示信息
        if (mShopItem.VipTip != null && mShopItem.VipRebate[VipLevel] < 10000)
        {
            if (mShopItem.VipTip.Contains("{0}"))
            {
                // Dividing the rebate by 1000 gives whole tenths, truncated, so 8000 and 8500 both
                // show as 8.
                lbVipTip.text = string.Format(mShopItem.VipTip, mShopItem.VipRebate[VipLevel] / 1000);
            }
            else
            {
                lbVipTip.text = mShopItem.VipTip;
            }
            lbVipTip.enabled = true;
            lbVipTipStar.enabled = true;
        }
        else
        {
            lbVipTip.enabled = false;
            lbVipTipStar.enabled = false;
        }
        //VIP打折显示
        if (mShopItem.VipRebate[VipLevel] < 10000)
        {
            // The VIP price and its title appear only when the rebate is a real discount, that is,
            // below 10000.
            lbVipPriceTitle.enabled = true;
            lbVipPrice.enabled = true;
        }
        else
        {
            lbVipPriceTitle.enabled = false;
            lbVipPrice.enabled = false;
        }
        //商品图片
        TextItem.mainTexture = ( mShopItem.GetShopIco());
        // Items whose source type is 3 get a 100×50 icon; all others get 60×60.
        if (src!=null && src.SrcType==3)
        {
            TextItem.height = 50;
            TextItem.width = 100; 
        }
        else
        {
            TextItem.height = 60;
            TextItem.width = 60;
        }
        //商品数量
        BuyCount = mShopItem.MinBuyNum;
        // The quantity always starts at MinBuyNum.
        InputCount.value=BuyCount.ToString();
        lbResult.enabled = false;
    }
    /// <summary>
    /// 购物
    /// </summary>
    public void btnBuyItem()
    {
        if (IsBuying)
        {
            return;
        }
        Player p =Desk.Players [0];
        lbResult.text = string.Empty;
        IsBuying=true;
        // Bit 2 of BuyType selects the socket purchase; otherwise the web call is used.
        if ((mShopItem.BuyType & 2) > 0)
        {
            // The handler is added for each purchase and removes itself on the reply, so each
            // reply is handled once.
            MessageLogic.event_DecodeMsg_2_76 += new Event_DecodeMsg_2_76(MessageLogic_event_DecodeMsg_2_76);
            MessageLogic.SendMsg_2_76(mShopItem.Itemid, BuyCount, (byte)mShopItem.CoinType);
        }
        else
        {
            ShopConfig.BuyItemByWeb(p.Uid, p.pwdMd5, p.sp, mShopItem, BuyCount, null, BuyCallback);
        }
    }

    void MessageLogic_event_DecodeMsg_2_76(int ret, int itemid, int num, int ucoin, int giveitem, long givenum, string desc)
    {
        MessageLogic.event_DecodeMsg_2_76 -= new Event_DecodeMsg_2_76(MessageLogic_event_DecodeMsg_2_76);
        IsBuying = false;
        // The socket reply treats 1 as success, while BuyCallback treats 0 as success, so 1 is
        // mapped to 0. coinval is always passed as 0.
        if (ret == 1)
        {
            BuyCallback(0, desc, itemid, num, ucoin, 0);
        }
        else
        {
            BuyCallback(ret, desc, itemid, num, ucoin, 0);
        }
    }

    #region 按钮
    public  void  btnAdd()
    {
        // With Limit_Num 0 the quantity steps by one up to 1000. Otherwise it steps by MinBuyNum
        // and is capped at the largest multiple of MinBuyNum that is at most 1000, so MinBuyNum
        // 300 caps at 900.
        if (mShopItem.Limit_Num == 0)
        {
            BuyCount++;
            if (BuyCount > 1000)
            {
                BuyCount = 1000;
            }
        }
        else
        {
            BuyCount += mShopItem.MinBuyNum;
            if (BuyCount > 1000)
            {
                BuyCount = (1000 / mShopItem.MinBuyNum) * mShopItem.MinBuyNum;
            }
        }
        // Both totals are recomputed from BuyCount, using the clamped VipLevel for the discount.
        lbAllPrice.text = (mShopItem.CoinVal * BuyCount) + coinName;
        lbVipPrice.text = (mShopItem.CoinVal * BuyCount * mShopItem.VipRebate[VipLevel] / 10000L) + coinName;
        InputCount.value=(BuyCount.ToString());
    }
    public void  btnSub()
    {
        if (mShopItem.Limit_Num == 0)
        {
            // The floor is 1 for unlimited items and MinBuyNum otherwise.
            BuyCount--;
            if (BuyCount <= 0)
            {
                BuyCount = 1;
            }
        }
        else
        {
            BuyCount -= mShopItem.MinBuyNum;
            if (BuyCount <= 0)
            {
                BuyCount = mShopItem.MinBuyNum;
            }
        }
        lbAllPrice.text = (mShopItem.CoinVal * BuyCount) + coinName;
        // Here the VIP price label is refreshed only for players who have VIP info.
        if (Desk.Players[0].VipInfo != null)
        {
            lbVipPrice.text = (mShopItem.CoinVal * BuyCount * mShopItem.VipRebate[VipLevel] / 10000L) + coinName;
        }
        InputCount.value=BuyCount.ToString();
    }
    public void  btnClose()
    {
        Hide();
    }
    #endregion

    void BuyCallback(int ret, string retdesc, int itemid, int num, int cointype, int coinval)
    {
        IsBuying=false;
        if (ret != 0)
        {
            lbResult.text=retdesc;
            lbResult.enabled = true;
            Debug.Log("ret = " + ret);
            if (ret == 101)
            {
                // A result code of 101 also opens the payment screen, on top of showing the error
                // text.
                UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 2, null);
            }
        }
        else
        {
            // The bought item is looked up by coin type and id. If it is not found, the server's
            // description is shown in lbResult instead of the result screen.
            ShopItem item = ShopConfig.GetShopItemByCointype(GameConfig.ShopList, cointype, itemid);
            if (item != null)
            {
                UIManage.Self.GetFrm<UIFrmShop>().ShowBuyItemResult(item, num, cointype, coinval, retdesc);
            }
            else
            {
                lbResult.text = (retdesc);
                lbResult.enabled = true;
            }
        }
    }

    void OnDestroy()
    {
        ShopConfig.DownIco -= new EventDownShopItemIco(ShopConfig_DownIco);
    }
}
