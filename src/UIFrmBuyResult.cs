/*
 * Shows a purchase result: the item name with its count, a description and the shop icon.
 */
using UnityEngine;

public class UIFrmBuyResult : UIFrmBase 
{
    [SerializeField]
    private UILabel lbName; 
    [SerializeField]
    private UILabel lbDesc;
    [SerializeField]
    private UITexture UITextureItem;

    public void Show(ShopItem item, int count, int cointype, int coinval, string desc)
    {

        base.Show();
        lbName.text = item.ItemName + "  x" + count;
        lbDesc.text = desc;
        ItemSrc iteminfo = GameConfig.SrcItemList.GetSrcItemById(item.Srcid);
        UITextureItem.mainTexture = item.GetShopIco();

        // Items whose source type is 3 get an 80x40 icon and all others a 60x60 square; the
        // texture is set even when no source item is found.
        if (iteminfo != null && iteminfo.SrcType == 3)
        {
            UITextureItem.height = 40;
            UITextureItem.width = 80;
        }
        else
        {
            UITextureItem.height = 60;
            UITextureItem.width = 60;
        }

    }

    public void HiddenBuyResult()
    {
        Hide();
    }
}
