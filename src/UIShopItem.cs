/*
 * Fills one shop row from a ShopItem: name, description, price with a coin-type sprite, icon and a
 * VIP marker. It also listens to ShopConfig.DownIco so the icon can be replaced once a download
 * for the same item finishes. The row opens the buy frame for its item when clicked.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour
{
    /// <summary>
    /// Indexed by ShopItem.CoinType; several slots hold empty sprite names.
    /// </summary>
    static private string[] CoinTypeIco = { "ico64_4", "ico30_1", string.Empty, string.Empty, string.Empty, "ico30_4", string.Empty };

    [SerializeField]
    private UILabel lbName;
    [SerializeField]
    private UILabel lbDesc;
    [SerializeField]
    private UILabel lbCoin;
    [SerializeField]
    private UITexture TexIco;
    [SerializeField]
    private UISprite TexCoin;
    [SerializeField]
    private GameObject vipflg;       //vip book flag

    private ShopItem shopItem;
    private bool IsAddEvent;

    public void Init(ShopItem item)
    {
        // Init may run again when a row is reused; the flag keeps the handler from being
        // subscribed twice. OnDestroy removes it.
        if (!IsAddEvent)
        {
            ShopConfig.DownIco += ShopConfig_DownIco;
            IsAddEvent = true;
        }
        shopItem = item;
        lbName.text = shopItem.ItemName;
        lbDesc.text = shopItem.Shopdesc;
        lbCoin.text = shopItem.CoinVal.ToString();
        TexCoin.spriteName = CoinTypeIco[shopItem.CoinType];
        TexIco.mainTexture = shopItem.GetShopIco();
        vipflg.SetActive(item.Limit_vip>0);

        // Source type 3 gets an 80x40 icon; every other type gets a 60x60 square.
        if(GameConfig.SrcItemList.GetSrcItemById(item.Srcid).SrcType==3)
        {
            TexIco.height = 40;
            TexIco.width = 80;
        }
        else
        {
            TexIco.height = 60;
            TexIco.width = 60;
        }
    }
    private void ShopConfig_DownIco(ShopItem item)
    {

        // The event reaches every row, so only the active row whose Itemid matches takes the new
        // texture.
        if (enabled && gameObject.activeSelf && item.Itemid == shopItem.Itemid)
        {
            TexIco.mainTexture = item.GetShopIco();
        }
    }
    public void BtnBuy_OnClick()
    {
        UIFrmShopBuyItem iFrmShopBuyItem = UIManage.Self.GetFrm<UIFrmShopBuyItem>();
        iFrmShopBuyItem.ShowBuyItem(shopItem);
    }
    void OnDestroy()
    {
        ShopConfig.DownIco -= ShopConfig_DownIco;
    }
}
