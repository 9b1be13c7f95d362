/*
 * Popup whose title and body come from KingHuFullDesc split on '|'. Any split other than exactly
 * two parts leaves the authored text, and the close button only hides the popup.
 */
using System;
using UnityEngine;

public class UIFrmTigerBye : UIFrmBase
{
    [SerializeField]
    private UILabel title;

    [SerializeField]
    private UILabel des;

    protected override void Init()
    {
        string[] str = GameConfig.VipConfig.KingHuFullDesc.Split('|');
        if (str.Length == 2)
        {
            title.text = str[0];
            des.text = str[1];
        }
        base.Init();
    }

    public void sm_close_click()
    {
        Hide();
    }
}
