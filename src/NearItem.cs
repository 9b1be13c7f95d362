/*
 * One row of the nearby-players list, filled from a MyLBSFrind with the distance, avatar, nick and
 * sex label. The same record also goes to MapItems.ShowPoint. Selection uses a static CurrSelect
 * shared by all NearItem rows, and a click opens the nearby-player actions on MyFriendPanel.
 */
using UnityEngine;
using System;

public class NearItem : MonoBehaviour
{
    static NearItem CurrSelect = null;
    [SerializeField]
    UITexture txhead;
    [SerializeField]
    UILabel lbnick;
    [SerializeField]
    UILabel lbdis;
    [SerializeField]
    UILabel lbsex;
    [SerializeField]
    UISprite bgimg;

    MyLBSFrind thisval;

    public void Show(MyLBSFrind val)
    {
        if (val == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        bgimg.spriteName = "gback2";
        thisval = val;
        // The cast drops the fraction, so 9999.7 shows as 9999.
        long tempdis = (long)thisval.distance;
        // From 10000 up, the value is divided by 10000 and rounded to one decimal, with the
        // coinScale Wan entry as suffix: 15432 becomes 1.5432, shown as 1.5.
        if (tempdis >= 10000)
        {
            lbdis.text = Math.Round((double)(tempdis / 10000f), 1) + ConstString.coinScale[(int)ConstString.coinEnum.Wan] + ConstString.Constring.strMi;
        }
        else
        {
            lbdis.text = tempdis.ToString() + ConstString.Constring.strMi;
        }
        

        txhead.mainTexture = ResHelper.Self.GetHeadImg(val.head);
        if (val.newhead != string.Empty)
        {
            GameWWW.GetHeadImg(val.newhead, int.Parse(val.uid), cb_loadHead);
        }
        lbnick.text = thisval.nick;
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
        // Every filled row passes its record to the map.
        MapItems.Self.ShowPoint(val);
    }

    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == 0 && Equals(uid, int.Parse(thisval.uid)))
        {
            txhead.mainTexture = Tex;
        }
    }
    public void sm_click()
    {
        if (thisval != null)
        {
            MyFriendPanel.Self.ShowNearBtns(thisval);
            Show_Select();
        }
    }
    void OnDrag()
    {
        MyFriendPanel.Self.DragNear();
    }
    void Show_Select()
    {
        bgimg.spriteName = "gback1";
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
}
