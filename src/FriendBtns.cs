/*
 * Pop-up of action buttons for a nearby player. Show stores the chosen player, or hides the pop-up
 * on null, and each button hands that player to CtrlTips or LBSOper. Most buttons do nothing while
 * UiFrmNewLBS.isLock is set; the two that send a request right away also set that lock.
 */
using UnityEngine;
/// <summary>
/// 附近玩家点击弹出操作按钮
/// </summary>
public class FriendBtns : MonoBehaviour
{
    private MyFriendStore tempval;

    public void Show(MyFriendStore val)
    {
        if (val != null)
        {
            gameObject.SetActive(true);
            this.tempval = val;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 短信骚扰
    /// </summary>
    public void sm_click_btn0()
    {
        // Sets the shared lock before the request, so further taps are ignored while the lock
        // stays set.
        if (!UiFrmNewLBS.isLock)
        {
            UiFrmNewLBS.isLock = true;
            this.gameObject.SetActive(false);
            LBSOper.Self.lbsLeidaOper(8, 0, this.tempval.uid);
        }
    }
    /// <summary>
    /// 大表情
    /// </summary>
    public void sm_click_btn1()
    {
        if (!UiFrmNewLBS.isLock)
        {
            UiFrmNewLBS.isLock = true;
            CtrlTips.Self.ShowInfo(this.tempval);
            this.gameObject.SetActive(false);
            OperWWW.Self.get_send_giftOper(2, null, this.tempval.uid, string.Empty);
        }
    }
    /// <summary>
    /// 发短信
    /// </summary>
    public void sm_click_btn2()
    {
        // Checks the lock but doesn't set it; it only opens CtrlTips panels.
        if (!UiFrmNewLBS.isLock)
        {
            CtrlTips.Self.ShowInfo(this.tempval);
            this.gameObject.SetActive(false);
            CtrlTips.Self.ShowMsg();
        }
    }
    /// <summary>
    /// 赠送
    /// </summary>
    public void sm_click_btn3()
    {
        // Runs without checking the lock.
        CtrlTips.Self.ShowInfo(this.tempval);
        this.gameObject.SetActive(false);
        CtrlTips.Self.ShowGift();
    }
    /// <summary>
    /// 加好友
    /// </summary>
    public void sm_click_btn4()
    {
        if (!UiFrmNewLBS.isLock)
        {
            CtrlTips.Self.ShowInfo(this.tempval);
            this.gameObject.SetActive(false);
            CtrlTips.Self.ShowConfirm(0);
        }
        
    }
}
