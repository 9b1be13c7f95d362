/*
 * Runs the first player's bank: depositing cash (m_Coin0), withdrawing from the bank balance
 * (m_Coin2) and setting a bank password. All of these go to the server through
 * MessageLogic.SendMsg_2_31 with operation codes 1 to 4. Each action opens a UIManage prompt whose
 * two texts come from a '|'-separated string and whose filter, check and callback are methods
 * here. Withdrawing and changing the password first ask for the existing password when one is set.
 * The hashed entry is kept in pwd, and currOper records which step ShowNextStep opens next.
 */
using UnityEngine;
using static ConstString;
public class UIFrmBank : UIFrmBase
{
    [SerializeField]
    private UILabel lbHaveCoin;
    [SerializeField]
    private UILabel lbBankCoin;
    [SerializeField]
    private BoxCollider btnCunKuan;
    [SerializeField]
    private UISprite bg_btnCunKuan;
    [SerializeField]
    private BoxCollider btnQuKuan;
    [SerializeField]
    private UISprite bg_btnQuKuan;
    [SerializeField]
    private UILabel lbTips;
    /// <summary>
    /// 0 means nothing pending, 1 a withdraw and 2 a password change; read by ShowNextStep.
    /// </summary>
    private int currOper;
    /// <summary>
    /// Hash from the last password prompt, reused by withdraw and password-change messages until
    /// SetPwdClear empties it.
    /// </summary>
    private string pwd = string.Empty;

    public override void Show()
    {
        Player player = Desk.Players[0];
        currOper = 0;
        base.Show();
        // The N0 format adds group separators and drops decimals.
        lbHaveCoin.text = string.Format("{0:N0}",player.m_Coin0);
        lbBankCoin.text = string.Format("{0:N0}",player.m_Coin2);
        lbTips.text = Constring.strBankTips;

        if (player.m_Coin0 < MessageLogic.MinSaveMoney)
        {
            btnCunKuan.enabled = true;
            bg_btnCunKuan.spriteName = "btn4";
        }
        else
        {
            btnCunKuan.enabled = true;
            bg_btnCunKuan.spriteName = "btn4";
        }

        if (player.m_Coin2 <= 0)
        {
            btnCunKuan.enabled = true;
            bg_btnCunKuan.spriteName = "btn4";
        }
        else
        {
            btnQuKuan.enabled = true;
            bg_btnQuKuan.spriteName = "btn4";
        }
    }

    public void SetPwdClear()
    {
        pwd = string.Empty;
    }

    /// <summary>
    /// Continues the action that needed the password: currOper 1 opens the withdraw amount prompt
    /// and 2 the new-password prompt; any other value does nothing.
    /// </summary>
    public void ShowNextStep()
    {
        if (currOper == 1)
        {
            showQukuan();
        }
        else if (currOper == 2)
        {
            showSetPwd();
        }
    }

    public void sm_btnIn_click()
    {
        Player player = Desk.Players[0];

        // A deposit starts only when cash reaches MinSaveMoney; otherwise a tip is shown.
        if(player.m_Coin0>= MessageLogic.MinSaveMoney)
        {
          string[] arr= Constring.strBankOper0.Split(new char[]{'|'});
          UIManage.Self.ShowInputNum(arr[0],string.Empty,arr[1],checkmoneyIn,checkIn,cback_setIn);
        }
        else
        {
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3,Constring.strSafeBoxTip5,1);
        }

    }

    public void sm_btnOut_click()
    {
        Player player = Desk.Players[0];
        // Without a bank password, the withdraw prompt opens directly; with one, the password is
        // asked first and the flow resumes through ShowNextStep.
        if (player.m_Coin2 <= 0)
        {
             UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3,Constring.strSafeBoxNoCunkuan,1);
        }else if (!player.IsBankPwd)
        {
            showQukuan();
        }else
        {
            currOper = 1;
            string[] arr = Constring.strBankOper4.Split(new char[] { '|' });
            UIManage.Self.ShowInputPwd(arr[0],string.Empty,arr[1],null,checkPwd,cback_setLogin);
        }
    }

    void showQukuan()
    {
        Player player = Desk.Players[0];
        // Balances below MinPutoutMoney but above zero are withdrawn in full with no amount
        // prompt, since checkOut refuses any amount under the minimum.
        if (player.m_Coin2 >= MessageLogic.MinPutoutMoney)
        {
            string[] arr = Constring.strBankOper1.Split(new char[] { '|' });
            UIManage.Self.ShowInputNum(arr[0], string.Empty, arr[1], checkmoneyOut, checkOut,cback_setOut);
        }
        else if(player.m_Coin2 >0)
        {
            MessageLogic.SendMsg_2_31(4, pwd, string.Empty, player.m_Coin2);
        }


    }

    public void sm_setpwd_click()
    {
        Player player = Desk.Players[0];
        if (!player.IsBankPwd)
        {
            showSetPwd();
        }
        else
        {
            currOper = 2;
            string[] arr = Constring.strBankOper2.Split(new char[] { '|' });
            UIManage.Self.ShowInputPwd(arr[0],string.Empty,arr[1],null,checkPwd,cback_setLogin);
        }

    }

    void showSetPwd()
    {
        string[] arr = Constring.strBankOper3.Split(new char[] { '|' });
        UIManage.Self.ShowInputPwd(arr[0],string.Empty,arr[1],null,checkPwd,cback_setpwd);
    }

    public void sm_close_click()
    {
        Hide();
    }

    /// <summary>
    /// Operation 2 sends the stored login hash with the new hash; oper values other than 1 send
    /// nothing.
    /// </summary>
    void cback_setpwd(string val, byte oper)
    {
        if (oper == 1)
        {
            string md5 = MessageDate.JalrevexPwdMd5(val);
            MessageLogic.SendMsg_2_31(2, pwd, md5, 0);
        }
    }

    /// <summary>
    /// Stores the hash before sending operation 1 so that later withdraw and change messages can
    /// reuse it.
    /// </summary>
    void cback_setLogin(string val, byte oper)
    {
        if (oper == 1)
        {
            pwd = MessageDate.JalrevexPwdMd5(val);
            MessageLogic.SendMsg_2_31(1, pwd, string.Empty, 0);
        }
    }

    public void cback_setIn(string val,byte oper)
    {
        if (oper == 1)
        {
            long count = long.Parse(val);
            MessageLogic.SendMsg_2_31(3, string.Empty, string.Empty, count);
        }
    }

    public void cback_setOut(string val, byte oper)
    {
        if (oper == 1)
        {
            long count = long.Parse(val);
            MessageLogic.SendMsg_2_31(4, pwd , string.Empty, count);
        }
    }

    /// <summary>
    /// Filters deposit input by stripping leading zeros. An amount above cash is replaced by cash
    /// rounded down to a multiple of MinSaveMoney: with a minimum of 1000 and 12345 cash, 99999
    /// becomes 12000. All-zero input returns an empty string.
    /// </summary>
    string checkmoneyIn(string val)
    {
        string s = val.TrimStart(new char[] { '0' });
        if (s.Length > 0)
        {
            Player player = Desk.Players[0];
            long count = long.Parse(s);
            if (count > player.m_Coin0)
            {
                s = (player.m_Coin0 / MessageLogic.MinSaveMoney * MessageLogic.MinSaveMoney).ToString();
            }
        }

        return s;
    }

    /// <summary>
    /// Same filter for withdrawals, capped at the bank balance with no rounding.
    /// </summary>
    string checkmoneyOut(string val)
    {
        string s = val.TrimStart(new char[] { '0' });
        if (s.Length > 0)
        {
            Player player = Desk.Players[0];
            long count = long.Parse(s);
            if (count > player.m_Coin2)
            {
                s = player.m_Coin2.ToString();
            }
        }

        return s;
    }

    /// <summary>
    /// Accepts 6 to 30 characters.
    /// </summary>
    bool checkPwd(string val)
    {
        int len = val.Length;
        if(len > 5 && len < 31)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A deposit passes only when it is within cash and an exact multiple of MinSaveMoney.
    /// </summary>
    bool checkIn(string val)
    {
        Player player =Desk.Players[0];
        long v =long.Parse(val) ;
        if (v <= player.m_Coin0  && v % MessageLogic.MinSaveMoney == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A withdrawal must lie between MinPutoutMoney and the bank balance, inclusive.
    /// </summary>
    bool checkOut(string val)
    {
        Player player = Desk.Players[0];
        long v = long.Parse(val);
        if (v <= player.m_Coin2 && v >= MessageLogic.MinPutoutMoney )
        {
            return true;
        }
        return false;
    }
}
