/*
 * Shows a list of prizes as icon and +amount pairs, together with the tier number.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFrmVipPrizeResult : UIFrmBase
{
    [SerializeField]
    private UITexture[] ItemIco;

    [SerializeField]
    private UILabel[] lbNum;

    [SerializeField]
    private UISprite UISpriteLevel;

    public void ShowResult(List<PrizeItem> prizelist,int level)
    {
        base.Show();
        UISpriteLevel.spriteName = "num" + level;
        int count = 0;
        SrcItemConfig srcCfg = GameConfig.SrcItemList;
        for (int i = 0; i < prizelist.Count; i++)
        {
            Texture2D temp = null;
            // Types below 10000 are item IDs looked up in the item config. From 10000 up, the
            // remainder picks a coin texture, so 10003 uses GetCoinTexture(3).
            if (prizelist[i].PrizeType < 10000)
            {
               ItemSrc item = srcCfg.GetSrcItemById(prizelist[i].PrizeType);
               temp = item.GetItemIco();
            }
            else
            {
                temp = GameWWW.GetCoinTexture(prizelist[i].PrizeType - 10000);
            }
            // prizelist must not hold more entries than ItemIco and lbNum have slots.
            ItemIco[i].mainTexture = temp;
            lbNum[i].text = "+" + prizelist[i].PrizeVal;
            ItemIco[i].enabled = true;
            lbNum[i].enabled = true;
            count++;
        }

        // Hides the slots this list does not use.
        for (int i = count; i < ItemIco.Length; i++)
        {
            ItemIco[i].enabled = false;
            lbNum[i].enabled = false;
        }
    }

    public void btnClose()
    {
        Hide();
    }
}
