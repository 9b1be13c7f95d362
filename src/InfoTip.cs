/*
 * Profile card filled from either a friend record (Showinfo) or a nearby-player record
 * (ShowLBSinfo). Both show nickname, charm, coins, signature and avatar, pick the rank sprites,
 * and lay out up to six received-gift icons with counts. They differ only in the record type and
 * the sprite prefix used for the level badge.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 个人资料详情界面
/// </summary>
public class InfoTip : MonoBehaviour
{
    [SerializeField]
    private UILabel lbnick;
    [SerializeField]
    private UILabel lbcharm;
    [SerializeField]
    private UILabel lbcoin;
    [SerializeField]
    private UILabel lbsign;
    [SerializeField]
    private UITexture txhead;
    [SerializeField]
    private UISprite spvipnum;
    [SerializeField]
    private UISprite spmenlv;
    [SerializeField]
    private UITexture[] txgiftrec;
    [SerializeField]
    private UILabel[] lbgiftrec;

    private object headUid;

    public void Showinfo(MyFriendStore val,List<giftrec> giftval)
    {
        if (val != null)
        {
            this.gameObject.SetActive(true);
            lbnick.text = val.nick;
            lbcharm.text = val.charm.ToString();
            lbcoin.text = val.coin.ToString();
            lbsign.text = val.sign;
            txhead.mainTexture = (Texture)ResHelper.Self.GetHeadImg(val.head);
            // The default head shows first; a custom head replaces it asynchronously in
            // cb_loadHead unless newhead is empty or the text "null".
            headUid = null;
            if (val.newhead != string.Empty && val.newhead!="null")
            {
                headUid = int.Parse(val.uid);
                GameWWW.GetHeadImg(val.newhead, (int)headUid, cb_loadHead);
            }
            // Level "0" hides the badge; otherwise the sprite name is "num" plus the level text,
            // e.g. "num3".
            if (val.level != "0")
            {
                spvipnum.gameObject.SetActive(true);
                this.spvipnum.spriteName = "num" + val.level;
            }
            else
            {
                spvipnum.gameObject.SetActive(false);
            }
            // The membership sprite is one above the level from GetVipLevelByCoin6, so level 0
            // gives "lv1".
            int vip0 = GameSDK.GetVipLevelByCoin6(val.MemLv);
            spmenlv.spriteName = "lv" + (vip0 + 1).ToString();
            SrcItemConfig TempSrcItemList = GameConfig.SrcItemList;
            for (int i = 0; i < txgiftrec.Length; i++)
                txgiftrec[i].gameObject.SetActive(false);
            for (int i = 0; i < giftval.Count; i++)
            {
                // Only six gift slots exist, so entries from index 6 on are dropped; gift ids must
                // parse as integers.
                if(i>5)
                    break;
                txgiftrec[i].gameObject.SetActive(true);                
                ItemSrc temp= TempSrcItemList.GetSrcItemById(
                    int.Parse(giftval[i].id));
                txgiftrec[i].mainTexture = (Texture)temp.GetItemIco();
                lbgiftrec[i].text = "X"+giftval[i].num;
            }
        }
    }

    public void ShowLBSinfo(MyLBSFrind val, List<giftrec> giftval)
    {
        if (val != null)
        {
            this.gameObject.SetActive(true);
            lbnick.text = val.nick;
            lbcharm.text = val.charm.ToString();
            lbcoin.text = val.coin.ToString();
            lbsign.text = val.sign;
            txhead.mainTexture = (Texture)ResHelper.Self.GetHeadImg(val.head);
            headUid = null;
            if (val.newhead != string.Empty && val.newhead != "null")
            {
                headUid = int.Parse(val.uid);
                GameWWW.GetHeadImg(val.newhead, (int)headUid, cb_loadHead);
            }
            // The nearby-player record uses the "icotxt" sprite prefix instead of "num".
            if (val.viplv != "0")
            {
                spvipnum.gameObject.SetActive(true);
                this.spvipnum.spriteName = "icotxt" + val.viplv;
            }
            else
            {
                spvipnum.gameObject.SetActive(false);
            }
            int vip0 = GameSDK.GetVipLevelByCoin6(val.MemLv);
            spmenlv.spriteName = "lv" + (vip0 + 1).ToString();
            SrcItemConfig TempSrcItemList = GameConfig.SrcItemList;
            for (int i = 0; i < txgiftrec.Length; i++)
                txgiftrec[i].gameObject.SetActive(false);
            for (int i = 0; i < giftval.Count; i++)
            {
                if (i > 5)
                    break;
                txgiftrec[i].gameObject.SetActive(true);
                ItemSrc temp = TempSrcItemList.GetSrcItemById(
                    int.Parse(giftval[i].id));
                txgiftrec[i].mainTexture = (Texture)temp.GetItemIco();
                lbgiftrec[i].text = "X" + giftval[i].num;
            }
        }
    }

    private void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        // Only ret 0 swaps in the downloaded texture.
        if (ret == 0 && Equals(uid, headUid))//加载成功
        {
            
            this.txhead.mainTexture = Tex;
        }
    }
    public void close()
    {
        this.gameObject.SetActive(false);
    }

}
