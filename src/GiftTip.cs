/*
 * Detail card for one received gift. Show fills the sender's avatar, rank sprite, nickname, id,
 * coin total, send time, and the gift's icon and text. Claiming sends giftOper(4, ...), and the
 * event-4 reply handled here either reloads the gift list, shows a received tip and closes the
 * card, or shows the server's message. Returning a gift goes to the friend gift flow when the
 * sender is in the friend list, and to the gift-list flow otherwise.
 */
using System;
using UnityEngine;
/// <summary>
/// 礼物详情
/// </summary>
public class GiftTip : MonoBehaviour
{
    [SerializeField]
    private UITexture headimg;
    [SerializeField]
    private UISprite spvip;
    [SerializeField]
    private UILabel lbnick;
    [SerializeField]
    private UILabel lbid;
    [SerializeField]
    private UILabel lbcoin;
    [SerializeField]
    private UILabel lbtime;
    [SerializeField]
    private UILabel lbdesc;
    [SerializeField]
    private UILabel lbGiftName;
    [SerializeField]
    private UITexture icoimg;
    [SerializeField]
    private GameObject guaguaka;
    private GiftList tempval;
    private string uid = string.Empty;
    private string nick = string.Empty;

    public void Awake()
    {
        // Subscribed in Awake so the event-4 claim reply is handled for as long as this component
        // exists.
        OperWWW.Self.event_mygiftoper += new MyGiftOper(Self_event_mygiftoper);
    }

    public void OnDestroy()
    {
        OperWWW.Self.event_mygiftoper -= new MyGiftOper(Self_event_mygiftoper);
    }

    void Self_event_mygiftoper(int eventid, int ret, string desc, int newcount)
    {
        if (eventid == 4)
        {
            if (ret == 1)
            {
                // On success, newcount is used as the item id for the tip text, and giftOper(3,
                // ...) refetches the list so the Email window refreshes its rows and badge on
                // event 3.
                OperWWW.Self.giftOper(3, string.Empty, 0);
                SrcItemConfig TempSrcItemList = GameConfig.SrcItemList;
                ItemSrc src = TempSrcItemList.GetSrcItemById(newcount);
                var tips = string.Format(ConstString.Constring.strShouLiwu, src.SrcDesc2);
                UIManage.Self.ShowAllSuccesTips(tips, 5);
                close();
            }
            else
            {
                UIManage.Self.ShowAllSuccesTips(desc, 5);
            }
        }
    }

    public void Show(GiftList val)
    {
        if (val != null)
        {
            uid = val.uid;
            nick = val.nick;
            this.tempval = val;
            this.gameObject.SetActive(true);
            this.guaguaka.SetActive(false);
            spvip.gameObject.SetActive(false);
            // The default avatar from Toux shows first. A custom head, when newhead is neither
            // empty nor the text "null", replaces it in cb_loadHead; uid must parse as an int or
            // int.Parse throws.
            headimg.mainTexture = (Texture)ResHelper.Self.GetHeadImg(val.Toux);
            if (val.newhead != string.Empty
                            && val.newhead != "null")
            {
                GameWWW.GetHeadImg(val.newhead, int.Parse(uid), cb_loadHead);
            }
            if (val.menlv != "0"
                && val.menlv != string.Empty)
            {
                spvip.gameObject.SetActive(true);
                spvip.spriteName = "icotxt" + val.menlv;
            }
            this.lbnick.text = val.nick;
            this.lbid.text = val.uid;
            // Large totals are shortened to one decimal with a scale suffix: 123456789 gives 1.2
            // with coinScale[8], 25000 gives 2.5 with coinScale[4], and 9999 stays as is.
            long coin = long.Parse(val.coin);
            if (coin >= 100000000)
            {
                lbcoin.text = (Math.Round((double)(coin / 100000000.0f), 1)).ToString()
                    + ConstString.coinScale[8];
            }
            else if (coin >= 10000)
            {
                lbcoin.text = (Math.Round((double)(coin / 10000.0f), 1)).ToString()
                    + ConstString.coinScale[4];
            }
            else
            {
                lbcoin.text = coin.ToString();
            }
            
            lbtime.text = OperWWW.Self.showTimestr(val.sendt, 0);
            SrcItemConfig TempSrcItemList = GameConfig.SrcItemList;
            // toolid is parsed to look up the gift item for its icon, description and name.
            ItemSrc temp = TempSrcItemList.GetSrcItemById(int.Parse(val.toolid));
            icoimg.mainTexture = (Texture)temp.GetItemIco();
            lbdesc.text = temp.SrcDesc2;
            lbGiftName.text = temp.SrcName;
        }
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_click_Shouqu()
    {
        // Only sends the claim; the card closes in the event-4 handler.
        OperWWW.Self.giftOper(4, tempval.autoid, int.Parse(tempval.toolid));
    }

    public void sm_click_Huizeng()
    {
        // A sender in the friend list reuses the friend's record for CtrlTips; anyone else is
        // gifted by uid and nickname.
        foreach (var item in MyFriendStore.myfriendlist)
        {
            if (uid == item.uid)
            {
                CtrlTips.Self.ShowInfo(item);
                CtrlTips.Self.ShowGift();
                close();
                return;
            }
        }
        CtrlTips.Self.ShowGift_List(uid, nick);
        close();
    }

    public void sm_click_add()
    {
        OperWWW.Self.friendOper(2, uid, string.Empty, false);
    }

    public void sm_click_guaguaka()
    {
        OperWWW.Self.giftOper(4, tempval.autoid, int.Parse(tempval.toolid));
        // Same claim request as sm_click_Shouqu, with a wait tip shown while the reply is pending.
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1, true);   

    }


    private void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        // Only a successful load (ret 0) of the shown sender's head replaces the default avatar.
        if (ret == 0 && Equals(uid, int.Parse(this.uid)))//加载成功
        {

            this.headimg.mainTexture = Tex;
        }
    }
}
