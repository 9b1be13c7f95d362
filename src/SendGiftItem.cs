/*
 * One row of the sent-gift list. The tool ID is looked up in the item configuration for its icon
 * and name, the receiver's nick follows a fixed prefix, and the send time is formatted. Null hides
 * the row, and dragging scrolls the owning Email list.
 */
using UnityEngine;

public class SendGiftItem : MonoBehaviour
{
    [SerializeField]
    Email myemail;
    [SerializeField]
    UITexture Icoimg;
    [SerializeField]
    UILabel lbname;
    [SerializeField]
    UILabel lbmsg;
    [SerializeField]
    UILabel lbtime;

    public void Show(SendListItem val)
    {
        if (val != null)
        {
            gameObject.SetActive(true);
            SrcItemConfig tempconfig = GameConfig.SrcItemList;
            // A non-numeric toolid throws here, before anything is drawn.
            ItemSrc tempitemsrc = tempconfig.GetSrcItemById(int.Parse(val.toolid));
            Icoimg.mainTexture = tempitemsrc.GetItemIco();
            lbname.text = tempitemsrc.SrcName;
            lbmsg.text = ConstString.Constring.strSendTo + val.ToNick;
            lbtime.text = OperWWW.Self.showTimestr(val.sendt,0);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
   
    void OnDrag()
    {
        myemail.DragSendGift();
    }
}
