/*
 * Action popup for one nearby entry: Show stores it, places it on the map from the own coordinates
 * in UiFrmNewLBS and focuses MapItems on it, or hides itself for null. The button handlers act on
 * the stored entry and set the static UiFrmNewLBS.isLock, which blocks further clicks while it
 * stays set.
 */
using UnityEngine;
using Common.Tool;

public class NearBtns : MonoBehaviour
{

    /// <summary>
    /// 记录点击的好友
    /// </summary>
    MyLBSFrind tempval = null;
    public void Show(MyLBSFrind val)
    {

        if (val != null)
        {
            gameObject.SetActive(true);
            tempval = val;
			// float.Parse throws if either stored coordinate is not numeric text.
			val.posV2 = val.jwToxs(float.Parse(UiFrmNewLBS.MyPosx),float.Parse(UiFrmNewLBS.MyPosy),UiFrmNewLBS.lbsMapBeishu(),UIFrmBase.normalScreenWidth);
            MapItems.Self.ShowPos(val.posV2, val.distance);

        }
        else {
            gameObject.SetActive(false);
        }
    }

    public void sm_click_btn0()
    {
        if (!UiFrmNewLBS.isLock)
        {
            UiFrmNewLBS.isLock = true;
            this.gameObject.SetActive(false);
            LBSOper.Self.lbsLeidaOper(8, 0, tempval.uid);
        }
    }

    public void sm_click_btn1()
    {
        if (!UiFrmNewLBS.isLock)
        {
            UiFrmNewLBS.isLock = true;
            CtrlTips.Self.ShowLBSInfo(tempval);
            this.gameObject.SetActive(false);
            OperWWW.Self.get_send_giftOper(2, null, tempval.uid, string.Empty);
        }
    }

    public void sm_click_btn2()
    {
        //雷达等级判断
            //添加好友限制
			if(MyFriendStore.myfriendlist.Count >= LeiDaStore.MyLeidaInfo.level.friends_limit)
			{
				// At or above friends_limit only the tip shows; unlike the other buttons, this
				// handler never sets isLock.
				UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoFriendLeida,5);
            	return;
			}
			else
             if (!UiFrmNewLBS.isLock)
             {
                 CtrlTips.Self.ShowLBSInfo(tempval);
                 this.gameObject.SetActive(false);
                 CtrlTips.Self.ShowConfirm(1);
             }

    }
}
