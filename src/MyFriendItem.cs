/*
 * One row of the friend list. Show fills the avatar, nick and a coloured sex label from a
 * MyFriendStore. sm_click opens the friend's actions on MyFriendPanel and highlights the row. The
 * static CurrSelect links all rows so only one keeps the "gback1" background. showtip adds a
 * new-message hint when the record carries a message.
 */
using UnityEngine;

public class MyFriendItem : MonoBehaviour
{
    static MyFriendItem CurrSelect = null;
    [SerializeField]
    UITexture txhead;
    [SerializeField]
    UILabel lbnick;
    [SerializeField]
    UILabel lbdis;
    [SerializeField]
    UILabel lbsex;
    [SerializeField]
    Animation AniTr;
    [SerializeField]
    UISprite bgimg;

    MyFriendStore thisval;

    public void Show(MyFriendStore val)
    {
        if (val == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // Rows are re-filled in place, so highlight, animation, hint text and avatar rotation are
        // reset on every Show.
        bgimg.spriteName = "gback2";
        gameObject.SetActive(true);
        AniTr.enabled = false;
        thisval = val;
        lbdis.text = string.Empty;
        txhead.transform.localRotation = Quaternion.Euler(Vector3.zero);
        txhead.mainTexture = ResHelper.Self.GetHeadImg( val.head);
        if (val.newhead != string.Empty)
        {
            GameWWW.GetHeadImg(val.newhead, int.Parse(val.uid),cb_loadHead);
        }
        lbnick.text = thisval.nick;
        // Any sex value other than 1 gets the second label and colour.
        if (val.sex == 1)
        {
            lbsex.text = ConstString.Constring.strNan;
            lbsex.color = dataStore.Color_Nan;
        }
        else
        {
            lbsex.text = ConstString.Constring.strNv;
            lbsex.color = dataStore.Color_Nv;
        }
    }
    public void showtip()
    {
        if (thisval.msg != string.Empty)
        {
            lbdis.text = ConstString.Constring.strNewMsg;
        }
    }
    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == (int)GameResult.Success && Equals(uid, int.Parse(thisval.uid)))
        {
            txhead.mainTexture = Tex;
        }
    }

    public void sm_click()
    {
        lbdis.text = string.Empty;
        txhead.transform.localRotation = Quaternion.Euler(Vector3.zero);
        if (thisval != null)
        {
            MyFriendPanel.Self.ShowFriendBtns(thisval);
            Show_Select();
        }
    }
    void Show_Select()
    {
        bgimg.spriteName = "gback1";
        // Skipping the current row avoids undoing its own highlight when it is clicked again.
        if (CurrSelect != null && CurrSelect != this)
        {
            CurrSelect.Hide_Select();
        }
        CurrSelect = this;
    }
    void Hide_Select()
    {
        bgimg.spriteName = "gback2";
    }
    void OnDrag()
    {
        MyFriendPanel.Self.DragFriend();
    }
}
