/*
 * Shows one recharge package from a money record as a shop tile and turns a tap into a purchase.
 * ShowItem fills the labels, or hides the tile when given null, and keeps the record in tempval.
 * btnbuy then passes that same record to UiFrmPay.Self.buyld and reports a charge request to the
 * analytics helper, so it does nothing until ShowItem has shown a non-null record.
 */
using UnityEngine;

public class PayItem : MonoBehaviour
{

    [SerializeField]
    private UILabel lbld;

    [SerializeField]
    private UILabel lbrmb;

    [SerializeField]
    private UILabel lbgiftbat;

    [SerializeField]
    private GameObject Des;

    [SerializeField]
    private UILabel lbDesc;

    [SerializeField]
    private GameObject flg;

    private money tempval = null;

    public void ShowItem(money val)
    {
        if (val == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        // Kept so btnbuy buys exactly the package currently displayed.
        tempval = val;
        this.gameObject.SetActive(true);
        lbld.text = val.lddes;

        lbDesc.text = val.desc;

        // The flag shows only when souccs is 1 and the local player has VipLevel 0.
        if (val.souccs == 1&&Desk.Players[0].VipLevel==0)
        {
            flg.SetActive(true);
        }
        else
        {
            flg.SetActive(false);
        }

        

        // For vip "2" and giftbag "X" the label reads "VIP2X"; with vip "0" only giftbag is shown.
        if (!val.vip.Equals("0"))
        {
            lbgiftbat.text = "VIP" + val.vip + val.giftbag;
        }
        else
        {
            lbgiftbat.text = val.giftbag;
        }
        // Des is hidden only when there is neither a gift bag nor a VIP requirement.
        if (val.giftbag == string.Empty && val.vip.Equals("0"))
        {
            Des.SetActive(false);
        }
        lbrmb.text = val.rmb.ToString() + ConstString.Constring.strYuan;
    }


    public void btnbuy()
    {
        if (tempval != null)
        {
            UiFrmPay.Self.buyld(tempval);
            // Analytics receives the literal text "null" when the package has no gift bag.
            string gift = "null";
            if (tempval.giftbag != string.Empty)
            {
                gift = tempval.giftbag;
            }
            velnetraTalkingData.Self.ChargeRequest(tempval.rmb.ToString(), tempval.lddes, "Normal", gift);
        }
    }
}
