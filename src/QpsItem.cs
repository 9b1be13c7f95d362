/*
 * One row of the venue list, filled from a MyLBSFrind without an avatar. It shows the distance
 * text and, for QPSVIP entries, a coloured "VIP" tag with ActName in place of the nick. The record
 * also goes to MapItems.ShowPoint. Selection is tracked by a static CurrSelect shared only among
 * QpsItem rows.
 */
using UnityEngine;
using System;

public class QpsItem : MonoBehaviour
{
    static QpsItem CurrSelect = null;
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
        long tempdis = (long)thisval.distance;
        if (tempdis >= 10000)
        {
            lbdis.text = Math.Round((double)(tempdis / 10000f), 1) + ConstString.coinScale[(int)ConstString.coinEnum.Wan] + ConstString.Constring.strMi;
        }
        else
        {
            lbdis.text = tempdis.ToString() + ConstString.Constring.strMi;
        }
        
        
        lbnick.text = thisval.nick;
        // A zero QPSVIP clears the tag text but keeps any colour set by an earlier VIP fill, which
        // is not seen while the text is empty.
        if (val.QPSVIP == 0)
        {
            lbsex.text = string.Empty;
        }
        else
        {
            lbsex.text = "VIP";
            lbsex.color =dataStore.Color_Nv;
            lbnick.text = thisval.ActName;
        }
        
        MapItems.Self.ShowPoint(val);
    }
    public void sm_click()
    {
        if (thisval != null)
        {
            // Here the highlight is applied before the action buttons are shown.
            Show_Select();
            MyFriendPanel.Self.ShowQPSBtns(thisval);
        }
    }
    void OnDrag()
    {
        MyFriendPanel.Self.DragQPS();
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
