/*
 * Fills one inbox row from a MyFriendStore record. The default avatar is drawn first, then a
 * remote avatar replaces it once cb_loadHead reports success. Null hides the row, a click hands
 * the last shown record to CtrlTips, and a drag scrolls the owning Email list.
 */
using UnityEngine;

public class MsgItem : MonoBehaviour
{

	[SerializeField]
	Email myemail;
    [SerializeField]
    UITexture headimg;
    [SerializeField]
    UILabel lbnick;
    [SerializeField]
    UILabel lbmsg;
    [SerializeField]
    UILabel lbtime;

    MyFriendStore tempval = null;
    

    public void Show(MyFriendStore val)
    {
        if (val != null)
        {
            gameObject.SetActive(true);
            tempval = val;
            headimg.mainTexture = ResHelper.Self.GetHeadImg(val.head);
            // The check is against the literal text "null", not a null reference.
            if (val.newhead != "null")
            {
                GameWWW.GetHeadImg(val.newhead,int.Parse(val.uid), cb_loadHead);
            }
            lbnick.text = val.nick;
            lbmsg.text = val.msg;
            lbtime.text = val.time;
            // For MsgType 2 the message text is replaced by a fixed label.
            if (val.MsgType == 2)
                lbmsg.text = ConstString.Constring.strYuYin;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == (int)GameResult.Success && Equals(uid, int.Parse(tempval.uid)))
        {
            headimg.mainTexture = Tex;
        }
    }
    void OnClick()
    {
        CtrlTips.Self.ShowMsgTip(tempval);
    }

    void OnDrag()
    {
        myemail.DragMsg();
    }
    
}
