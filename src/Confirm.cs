/*
 * Asks the user to confirm adding or removing one friend. idx 0 means removal and is sent as
 * operation 3. Any other idx means adding and is sent as operation 2. The panel always closes
 * after the user answers.
 */
using UnityEngine;

public class Confirm : MonoBehaviour
{
    private string UID = string.Empty;
    private int Idx;
    [SerializeField]
    private UILabel tip;
    [SerializeField]
    private UILabel lbnick;

    public void Show(string uid, int idx,string nick)
    {
        // While the LBS lock flag is set, the dialog does not open.
        if (UiFrmNewLBS.isLock)
        {
            return;
        }
        this.gameObject.SetActive(true);
        Idx = idx;
        UID = uid;
        lbnick.text = nick;
        if (idx ==0)
        {
            tip.text = ConstString.Constring.strDelete + ConstString.Constring.strHaoyou;
        }
        else
        {
            tip.text = ConstString.Constring.strADD + ConstString.Constring.strHaoyou;
        }
    }

    /// <summary>
    /// An empty UID skips the request but the dialog still closes.
    /// </summary>
    public void sm_click_yes()
    {
        if (UID != string.Empty)
        {
            if (Idx ==0)
            {
                OperWWW.Self.friendOper(3, UID);
            }
            else
            {
                OperWWW.Self.friendOper(2, UID);
            }
        }
        sm_click_no();
    }
    public void sm_click_no()
    {
        this.gameObject.SetActive(false);
    }
}
