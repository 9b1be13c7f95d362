/*
 * Dialog for adding a friend by ID. sm_click_find stores the typed ID and sends a Find request.
 * setinfo fills the avatar and nick and reveals the add button. sm_click_add asks for confirmation
 * with the stored ID and nick. Both clicks do nothing while UiFrmNewLBS.isLock is set.
 */
using UnityEngine;
public class AddUid : MonoBehaviour
{
    [SerializeField]
    UITexture headimg;
    [SerializeField]
    UILabel lbnick;
    [SerializeField]
    UIInput input;
    [SerializeField]
    GameObject btnadd;

    string uid = string.Empty;
    string nick = string.Empty;
    public void Show()
    {
        gameObject.SetActive(true);
        input.label.text = "ID:";
        input.value = string.Empty;
        headimg.gameObject.SetActive(false);
        lbnick.text = string.Empty;
        btnadd.SetActive(false);
    }
    /// <summary>
    /// The uid parameter shadows the field, so the avatar fetch uses the passed value and the
    /// stored uid is untouched.
    /// </summary>
    public void setinfo(string head, string newhead, string tnick,string uid)
    {
        // An empty head shows tnick alone and leaves the add button hidden; the nick field keeps
        // its earlier value.
        if (head == string.Empty)
        {
            headimg.gameObject.SetActive(false);
            lbnick.text = tnick;
        }
        else
        {
            headimg.gameObject.SetActive(true);
            headimg.mainTexture = ResHelper.Self.GetHeadImg(head);
            if (newhead != string.Empty && newhead != "null")
            {
                GameWWW.GetHeadImg(newhead, int.Parse(uid), cb_loadHead);
            }
            nick = tnick;
            lbnick.text = nick;
            btnadd.SetActive(true);
        }
    }
    public void sm_click_find()
    {
        if (!UiFrmNewLBS.isLock)
        {
            if (input.value != string.Empty)
            {
                uid = input.value;
                OperWWW.Self.friendOper((int)FriendOper.myfriendOper.Find, uid, string.Empty,false);
            }
        }
    }
    public void sm_click_add()
    {
        if (!UiFrmNewLBS.isLock)
        {
            if (uid != string.Empty)
            {
                CtrlTips.Self.ShowConfirm(uid,nick);
            }
        }
        // The dialog closes on every call, even when locked or with no ID stored.
        close();
        
    }
    public void close()
    {
        gameObject.SetActive(false);
    }

    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == 0)
        {
            headimg.mainTexture = Tex;
        }
    }
}
