/*
 * Blessing panel. ShowIdx resets the spin and labels, reads the cost from
 * GameConfig.LbsCaiShenCost split on '_', and picks a view by idx: a won coin amount, a won bonus,
 * the limit prompt or the start view. btnBai starts the rotation. After one second it either shows
 * the insufficient-funds prompt or sends the payment through LBSOper.MoneyOper. isbai blocks
 * repeat taps in between.
 */
using UnityEngine;
using System.Collections;

public class Caishen : MonoBehaviour
{
    [SerializeField]
    GameObject caishentips;
    [SerializeField]
    UILabel lbcost;
    [SerializeField]
    GameObject[] Tipsobj;
    [SerializeField]
    UILabel lbbingo;
    [SerializeField]
    GameObject nomoney;
    [SerializeField]
    UILabel lbnomoeny;
    [SerializeField]
    UILabel lbZhong;
    [SerializeField]
    TweenRotation CaishenAni;
    [SerializeField]
    GameObject btn0;
    [SerializeField]
    GameObject btn1;
    
    /// <summary>
    /// Set when a spin starts and cleared only by ShowIdx or the shortage branch, so once a payment
    /// is sent further taps are ignored until ShowIdx runs again.
    /// </summary>
    bool isbai = false;
    string[] caishencost = new string[0];
    public void ShowIdx(int idx, string ret)
    {
        gameObject.SetActive(true);
        nomoney.SetActive(false);
        caishencost = GameConfig.LbsCaiShenCost.Split(new char[] { '_'});
        // The Cost field is the amount, and the CostType field, parsed as an int, indexes CoinName
        // for the unit.
        lbcost.text = caishencost[(int)ConstString.Shenxian.Cost] + ConstString.CoinName[int.Parse(caishencost[(int)ConstString.Shenxian.CostType])];
        isbai = false;
        CaishenAni.transform.localRotation = Quaternion.Euler(Vector3.zero);
        CaishenAni.enabled = false;
        lbbingo.text = string.Empty;
        lbZhong.text = string.Empty;
        switch (idx)
        {
            
            case (int)lbsEnum.GetCoin:
                lbbingo.text = ret;
                lbZhong.text = ConstString.Constring.strCTip0;
                Tipsobj[(int)ConstString.shenxianui.ui0].SetActive(false);
                Tipsobj[1].SetActive(true);
                // Only the coin case also opens UIFrmGetCoin with the amount.
                UIManage.Self.GetFrm<UIFrmGetCoin>().Show(ret);
                break;
            case (int)lbsEnum.GetBonus:
                lbbingo.text = ret;
                lbZhong.text = ConstString.Constring.strCTip1;
                Tipsobj[(int)ConstString.shenxianui.ui0].SetActive(false);
                Tipsobj[1].SetActive(true);
                break;
            case (int)lbsEnum.Cishushangxian:
                // Tipsobj is left as the previous call set it.
                cishushangxian();
                break;
            default:
                Tipsobj[(int)ConstString.shenxianui.ui0].SetActive(true);
                Tipsobj[1].SetActive(false);
                break;
        }
        caishentips.SetActive(true);
    }
    public void btnBai()
    {
        if (!isbai)
        {
            lbbingo.text = string.Empty;
            lbZhong.text = string.Empty;
            isbai = true;
            CaishenAni.enabled = true;
            StartCoroutine(bai());
        }
    }
    IEnumerator bai()
    {
        yield return new WaitForSeconds(1.0f);
        // The config is read again after the wait; this local array shadows the field.
        string[] caishencost = GameConfig.LbsCaiShenCost.Split(new char[] { '_' });
        // The balance compared is m_Coin0; CostType only picks the coin name shown in the message.
        if (Desk.Players[(int)DeskPlayers.Myself].m_Coin0 < long.Parse(caishencost[(int)ConstString.Shenxian.Cost]))
        {
            isbai = false;
            // Resetting rotation and disabling the tween stops the spin so a later tap can start
            // again.
            CaishenAni.transform.localRotation = Quaternion.Euler(Vector3.zero);
            CaishenAni.enabled = false;
            nomoney.SetActive(true);
            // The shortage prompt shows btn0, while the limit prompt in cishushangxian shows btn1
            // in the same nomoney box.
            btn0.SetActive(true);
            btn1.SetActive(false);
            lbnomoeny.text = ConstString.CoinName[int.Parse(caishencost[(int)ConstString.Shenxian.CostType])] + ConstString.Constring.strBuZu;
        }
        else
        {
            LBSOper.Self.MoneyOper((int)OperationType.Shenxian, long.Parse(caishencost[(int)ConstString.Shenxian.Cost]));
        }
    }
    void cishushangxian()
    {
        nomoney.SetActive(true);
        btn0.SetActive(false);
        btn1.SetActive(true);
        // The newline fills placeholder {0}, so the message is split over two lines.
        lbnomoeny.text = string.Format(ConstString.Constring.strCTip2, "\n");
    }
    public void close()
    {
        gameObject.SetActive(false);
    }
    public void sm_chongzhi()
    {
        UIManage.Self.ShowChongzhi();
    }
    /// <summary>
    /// Only the prompt is hidden; the panel stays open.
    /// </summary>
    public void sm_moneyclose()
    {
        nomoney.SetActive(false);
    }
}
