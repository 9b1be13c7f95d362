/*
 * Signature dialog that preloads the player's current Autograph. On OK it sends a change only when
 * the trimmed input differs from the trimmed current value, and it closes either way.
 */
using UnityEngine;

public class UIFrmEditSignTxt : UIFrmBase {

    [SerializeField]
    private UIInput txtSignTxt;

    public UIFrmEditSignTxt()
    {

    }

    public void sm_close_click()
    {
        this.Hide();
    }

    public void sm_OK_click()
    {
        string strSignTxt = txtSignTxt.value.Trim();
        if (!Desk.Players[0].Autograph.Trim().Equals(strSignTxt))
        {
            // The untrimmed value is what gets sent, while the comparison above used trimmed text.
            UIManage.Self.ChangeUserInfo((byte)6, txtSignTxt.value);
        }
        this.Hide();
    }

    public override void Show()
    {
        txtSignTxt.value = Desk.Players[0].Autograph;
        txtSignTxt.label.text = Desk.Players[0].Autograph;
        base.Show();
    }
}
