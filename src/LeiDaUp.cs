/*
 * Upgrade dialog for the radar with three panels: panel 0 carries the lbshengji message, panel 1
 * compares current and next level, and panel 2 shows the upgrade cost in coins or beans. Show
 * picks the panel from its idx argument, and the confirm buttons step from panel 0 to 1 and from 1
 * to 2. The two pay buttons check rank and balance before sending lbsLeidaOper(7, ...) with 0 for
 * coins or 1 for beans. While LBSOper.LeiDa_Fail is set, Show asks through UIFrmGirlTips instead.
 */
using System;
using UnityEngine;
/// <summary>
/// 升级界面
/// </summary>
public class LeiDaUp : MonoBehaviour
{

    [SerializeField]
    private UILabel lbV;
    [SerializeField]
    private UILabel lbF;
    [SerializeField]
    private UILabel lbL;
    [SerializeField]
    private UILabel lbC;
    [SerializeField]
    private UILabel lbCaiShen;
    [SerializeField]
    private UILabel lbV1;
    [SerializeField]
    private UILabel lbF1;
    [SerializeField]
    private UILabel lbL1;
    [SerializeField]
    private UILabel lbC1;
    [SerializeField]
    private UILabel lbCaiShen1;
    [SerializeField]
    private UILabel lbmem;
    [SerializeField]
    private UILabel lbcoin;
    [SerializeField]
    private UILabel lblaidou;
    [SerializeField]
    private GameObject[] arr;
    [SerializeField]
    private GameObject[] Panels;
    [SerializeField]
    private GameObject nomoney;
    [SerializeField]
    private UILabel lbnomoney;
    [SerializeField]
    private UILabel lbshengji;

    

    public void Show(int idx)
    {
        // No panel opens here; the tip's answer is handled in girlTip_OnOperRet.
        if (LBSOper.LeiDa_Fail)
        {
            var tip = UIManage.Self.GetFrm<UIFrmGirlTips>();
            tip.Show(3, ConstString.Constring.strLeiDa_Fail, 2);
            tip.OnOperRet += new UIFrmOperRet(girlTip_OnOperRet);
            return;
        }

        this.gameObject.SetActive(true);
        nomoney.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            Panels[i].SetActive(false);
        }

        // At max level (level equals uplevel), idx 0 leaves the window open with all panels
        // hidden, and idx 3 shows a tip and returns with the window still active; idx 1 and 2
        // continue.
        if (LeiDaStore.MyLeidaInfo.level.level == LeiDaStore.MyLeidaInfo.uplevel.level)
        {
            if (idx == 0)
            {
                return;
            }
            else if (idx == 3)
            { 
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoJianJinBi, 3);
                return;
            }
        }
        lbshengji.text = string.Format(ConstString.Constring.strLeiDaUp4, '\n');

        // idx 3 reuses panel 0 with a different message, so idx is remapped to 0 before the panel
        // is chosen.
        if (idx == 3)
        {
            lbshengji.text = ConstString.Constring.strNoJianJinBi + '\n'
                + ConstString.Constring.strLeiDaUp3;
            idx = 0;
        }
        // idx must be 0..2 here, the three Panels entries.
        this.Panels[idx].SetActive(true);
        LeiDaStore temp = LeiDaStore.MyLeidaInfo;
        if (idx == 1)
        {
            lbV.text = string.Format(ConstString.Constring.strLeiDaUp2, temp.level.level, temp.uplevel.level);
            lbF.text = temp.level.friends_limit + ConstString.Constring.strRen;
            lbC.text = temp.level.get_num + ConstString.Constring.strCi + "/" + ConstString.Constring.strTian;
            // The radius is shown in whole kilometres from GetDistanceByzoom.
            lbL.text = GetDistanceByzoom(temp.level.radii) + "km";
            lbCaiShen.text = temp.level.god + ConstString.Constring.strCi;
            lbF1.text = temp.uplevel.friends_limit + ConstString.Constring.strRen;
            lbC1.text = temp.uplevel.get_num + ConstString.Constring.strCi + "/" + ConstString.Constring.strTian;
            lbL1.text = GetDistanceByzoom(temp.uplevel.radii) + "km";
            lbCaiShen1.text = temp.uplevel.god + ConstString.Constring.strCi;

            foreach (var item in arr)
            {
                item.SetActive(true);
            }

            // At max level, the next-level column is blanked and the arr objects are hidden after
            // first being shown for the normal case.
            if (LeiDaStore.MyLeidaInfo.level.level == LeiDaStore.MyLeidaInfo.uplevel.level)
            {
                lbV.text = ConstString.Constring.strLeiDaMax;
                lbF1.text = string.Empty;
                lbC1.text = string.Empty;
                lbL1.text = string.Empty;
                lbCaiShen1.text = string.Empty;
                foreach (var item in arr)
                {
                    item.SetActive(false);
                }
            }
            
        }
        else if (idx == 2)
        {
            lbV1.text = string.Format(ConstString.Constring.strLeiDaUp, temp.uplevel.level);
            // uplevel.vip indexes ConstString.LevelName directly.
            lbmem.text = ConstString.LevelName[(LeiDaStore.MyLeidaInfo.uplevel.vip)] + ConstString.Constring.strHuiYuan;
            long val= LeiDaStore.MyLeidaInfo.uplevel.jb;
            // Same shortening as GiftTip: 150000000 becomes 1.5 with coinScale[8], 25000 becomes
            // 2.5 with coinScale[4], each followed by the coin name.
            if (val >= 100000000)
            {
                lbcoin.text = (Math.Round((double)(val / 100000000.0f), 1)).ToString()
                    + ConstString.coinScale[8] + ConstString.CoinName[0];
            }
            else if (val >= 10000)
            {
                lbcoin.text = (Math.Round((double)(val / 10000.0f), 1)).ToString()
                    + ConstString.coinScale[4] + ConstString.CoinName[0];
            }
            else
            {
                lbcoin.text = val.ToString() + ConstString.CoinName[0];
            }
            lblaidou.text = LeiDaStore.MyLeidaInfo.uplevel.ld.ToString() + ConstString.CoinName[1];
        }
    }

    private void girlTip_OnOperRet(int val)
    {
        // Answer 0 sends lbsLeidaOper(6, ...); every answer closes the dialog.
        if (val == 0)
        {
            LBSOper.Self.lbsLeidaOper(6, 0, string.Empty);
        }
        this.close();
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_click_ConfirmL0()
    {
        this.Show(1);
    }
    
    public void sm_click_ConfirmL1()
    {
        this.Show(2);
    }

    public void sm_click_btn1()
    {
        // A coin upgrade needs the VIP level from m_Coin6 to reach MyLeidaInfo.uplevel.vip and
        // m_Coin0 to cover uplevel.jb; either failure stops before the request.
        int vip=GameSDK.GetVipLevelByCoin6(Desk.Players[0].m_Coin6);
        if (vip < LeiDaStore.MyLeidaInfo.uplevel.vip)
        {
            UIManage.Self.ShowAllSuccesTips( ConstString.Constring.strHuiYuan
                + ConstString.Constring.strMenRank+ConstString.Constring.strWeiDaDao,5);
            return;
        }
        if (Desk.Players[0].m_Coin0 < LeiDaStore.MyLeidaInfo.uplevel.jb)
        {
            nomoney.SetActive(true);
            lbnomoney.text = ConstString.CoinName[0] + ConstString.Constring.strBuZu;
            return;
        }
        LBSOper.Self.lbsLeidaOper(7, 0, string.Empty);
    }
    public void sm_click_btn2()
    {
        // A bean upgrade only checks m_Coin1 against uplevel.ld, with no VIP requirement.
        if (Desk.Players[0].m_Coin1 < LeiDaStore.MyLeidaInfo.uplevel.ld)
        {
            nomoney.SetActive(true);
            lbnomoney.text = ConstString.CoinName[1] + ConstString.Constring.strBuZu;
            return;
        }
        LBSOper.Self.lbsLeidaOper(7, 1, string.Empty);
    }

    public void sm_chongzhi()
    {
        UIManage.Self.ShowChongzhi();
    }

    public void sm_moneyclose()
    {
        nomoney.SetActive(false);
    }

    /// <summary>
    /// Maps a radius level to kilometres: val + 1 picks a multiplier of 0.6256 (1, 2.5, 5, 10 or 25
    /// for levels 0..4), and the result is truncated. E.g. level 3 gives 0.6256 * 10 = 6.256, so 6
    /// km; level 0 gives 0; any other level falls back to 0.6256 and so also gives 0.
    /// </summary>
    private int GetDistanceByzoom(int val)
    {
        val++;
        var julistemp = 0.6256f;
        if (val == 2)
        {
            julistemp = 0.6256f * 2.5f;
        }
        else if (val == 3)
        {
            julistemp = 0.6256f * 5.0f;
        }
        else if (val == 4)
        {
            julistemp = 0.6256f * 10f;
        }
        else if (val == 5)
        {
            julistemp = 0.6256f * 25f;
        }
        return (int)julistemp;
    }
}
