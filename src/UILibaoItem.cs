/*
 * One reward slot in a gift pack list. Init blanks it, and Show fills it from a LoginPrizeItem
 * with the name, an icon fitted to at most 90 units wide and an optional add marker.
 */
using System;
using UnityEngine;

/// <summary>
/// 充值礼包item
/// </summary>
public class UILibaoItem : MonoBehaviour
{
    [SerializeField]
    private GameObject icoAdd;

    [SerializeField]
    private UITexture img;

    [SerializeField]
    private UILabel txtName;

    private string[] CoinTypeIco = new string[] { "ico64_4", "ico30_1", string.Empty, string.Empty, string.Empty, "ico30_4", string.Empty };

    /// <summary>
    /// 初始化
    /// </summary>
    public void  Init()
    {
        img.enabled = false;
        txtName.text = string.Empty;
        icoAdd.SetActive(false);
    }

    /// <summary>
    /// 显示一个item
    /// </summary>
    /// <param name="item"></param>
    public void Show(LoginPrizeItem item)
    {
        Texture2D icoTx = null;
        img.enabled = true;
        txtName.text = item.s;
        // Type "0" loads a coin texture from Resources by prize ID. Any other type parses prizeid
        // as an integer item ID and uses that item's icon.
        if (item.type == "0")
        {
            //金币
            icoTx = Resources.Load("Libao/coin_" + item.prizeid) as Texture2D;
        }
        else
        {
            //物品
            SrcItemConfig itemCfg = GameConfig.SrcItemList;
            ItemSrc src = itemCfg.GetSrcItemById(int.Parse(item.prizeid));
            icoTx = src.GetItemIco();
        }

        img.mainTexture = icoTx;
        // Wide icons are scaled to 90 units wide with their aspect kept, so 180x120 becomes 90x60;
        // narrower icons keep their own size.
        if (icoTx.width > 90)
        {
            img.width = 90;            
            img.height = (int)(90 * (float)icoTx.height / (float)icoTx.width);
        }
        else
        {            
            img.width = icoTx.width;
            img.height = icoTx.height;
        }

        // Show only ever turns the add marker on, so Init must run before the slot is reused for
        // an item without it.
        if (item.t.Equals("1"))
        {
            icoAdd.SetActive(true);
        }
    }
}
