/*
 * Shows the first player's bag as a five-column grid of item cells. The player can select a cell
 * to read its description and, for usable items, send a use request. Show subscribes once to the
 * static cell-selection event and rebuilds the grid. Selecting a cell fills the description label
 * and toggles the use button, and the use button sends message 2_74, whose decoded reply arrives
 * in the handler registered in Init. Cell objects are pooled in ListBagItem and reused on each
 * rebuild, and both event subscriptions are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using static ConstString;
using System;

/// <summary>
/// 背包
/// </summary>
public class UIFrmBagItem : UIFrmBase
{
    //物品开始位置
    private const int BeginItemPosX = 33;
    /// <summary>
    /// Grid origin in bagItemRoot's local space; rows grow downward, so Y becomes more negative
    /// with each row.
    /// </summary>
    private const int BeginItemPosY = -33;

    //物品大小
    private const int ItemWidth = 66;
    private const int ItemHeight = 66;

    //最大显示数量
    private const int MaxItemCount = 20;


    [SerializeField]
    private UIBagItem bagItemPrfb;//物品预制体

    [SerializeField]
    private UILabel lbItemInfo;//物品描述

    [SerializeField]
    private Transform bagItemRoot;//背包根

    [SerializeField]
    private UIPlayAnimation btnUse;//使用按钮

    /// <summary>
    /// Pool of instantiated cells, indexed by grid slot; it only grows, and each rebuild reuses
    /// entries in order before instantiating more.
    /// </summary>
    private List<UIBagItem> ListBagItem = new List<UIBagItem>();

    /// <summary>
    /// Keeps the static selection handler from being added more than once across repeated Show
    /// calls.
    /// </summary>
    private bool IsAddEvent = false;

    private UIBagItem mCurrSelectItem;//当前选中的

    protected override void Init()
    {
        base.Init();
        MessageLogic.event_DecodeMsg_2_74 += MessageLogic_event_DecodeMsg_2_74;
    }

    /// <summary>
    /// Handles the decoded reply to message 2_74. On ret 1, a type-3 item becomes the player's
    /// MotoringID, the description switches to the in-use text when the selected item is usable and
    /// matches, and an open player-info frame is redrawn; any other ret shows desc as a tip.
    /// </summary>
    void MessageLogic_event_DecodeMsg_2_74(int ret, int itemid, int num, int usetype, int usetarget, string desc)
    {
        if (ret == 1)//使用成功
        {
            PlayerBag bag = Desk.Players[0].Bag;
            ItemSrc item = bag.FindItem(itemid);

            if (item != null && item.SrcType == 3)
            {
                Desk.Players[0].MotoringID = itemid;


                if (mCurrSelectItem != null && mCurrSelectItem.mItemSrc.BagCanUse == 1 && Desk.Players[0].MotoringID == item.Srcid)
                {
                    lbItemInfo.text = Constring.strBagCarUse;
                }


                if (UIManage.Self.GetFrmState<UIFrmPlayerinfo>() == (int)UIFormState.Show)
                {
                    UIManage.Self.GetFrm<UIFrmPlayerinfo>().Show(Desk.Players[0]);
                }
            }
        }
        else
        {
            UIManage.Self.ShowAllSuccesTips(desc, 5);
        }
    }

    public override void Show()
    {
        base.Show();


        if (!IsAddEvent)
        {
            UIBagItem.eventSelectItem += UIBagItem_eventSelectItem;
            IsAddEvent = true;
        }

        ShowBagItems();
    }


    /// <summary>
    /// Rebuilds the grid. It clears the selection and the use button, places one cell per bag entry
    /// with a positive Count, then fills slots up to MaxItemCount with cells given a null source.
    /// With 20 or more items the filler loop does not run.
    /// </summary>
    private void ShowBagItems()
    {
        PlayerBag bagItem = Desk.Players[0].Bag;
        UIBagItem tmpItem;

        //显示物品
        int itemCount = 0;

        if (mCurrSelectItem != null)
        {
            mCurrSelectItem.unSelectItem();
            mCurrSelectItem = null;
        }



        btnUse.gameObject.SetActive(false);
        lbItemInfo.text = string.Empty;
        for (int i = 0; i < bagItem.MyItem.Count; i++)
        {
            if (bagItem.MyItem[i].Count > 0)
            {
                // The slot index reaches the pool size only when more cells are needed than exist,
                // so the pool grows by one per new slot.
                if (itemCount >= ListBagItem.Count)
                {
                    tmpItem = Instantiate(bagItemPrfb) as UIBagItem;
                    ListBagItem.Add(tmpItem);
                }
                else
                {
                    tmpItem = ListBagItem[itemCount];
                }



                // Maps a slot to a grid position: with itemCount 7, Xidx is 2 and Yidx is 1,
                // giving posx 2*66+33 = 165 and posy -33-66 = -99.
                int Xidx = (itemCount) % 5;
                int Yidx = (itemCount) / 5;

                int posx = Xidx * ItemWidth + BeginItemPosX;
                int posy = BeginItemPosY - Yidx * ItemHeight;
                tmpItem.transform.parent = bagItemRoot;
                tmpItem.transform.localPosition = new Vector3(posx, posy, 0);
                tmpItem.transform.localScale = new Vector3(1, 1, 1);
                tmpItem.ShowItem(bagItem.MyItem[i]);
                tmpItem.gameObject.SetActive(true);

                itemCount++;
            }

        }


        //隐藏剩余
        for (int i = itemCount; i < MaxItemCount; i++)
        {
            // The filler loop indexes the pool with itemCount, which equals i here, so slot
            // numbering continues from the filled cells.
            if (itemCount >= ListBagItem.Count)
            {
                tmpItem = Instantiate(bagItemPrfb) as UIBagItem;
                ListBagItem.Add(tmpItem);
            }
            else
            {
                tmpItem = ListBagItem[itemCount];
            }


            int Xidx = (itemCount) % 5;
            int Yidx = (itemCount) / 5;

            int posx = Xidx * ItemWidth + BeginItemPosX;
            int posy = BeginItemPosY - Yidx * ItemHeight;
            tmpItem.transform.parent = bagItemRoot;
            tmpItem.transform.localPosition = new Vector3(posx, posy, 0);
            tmpItem.transform.localScale = new Vector3(1, 1, 1);
            tmpItem.ShowItem(null);
            tmpItem.gameObject.SetActive(true);

            itemCount++;
        }
    }

    /// <summary>
    /// 点击物品
    /// </summary>
    void UIBagItem_eventSelectItem(UIBagItem item)
    {
        // Reselecting the current cell changes nothing; otherwise the previous cell is unselected
        // before the new one is recorded.
        if (mCurrSelectItem == item)
        {
            return;
        }
        if (mCurrSelectItem != null)
        {
            mCurrSelectItem.unSelectItem();
        }

        mCurrSelectItem = item;

        //如果是车卡
        if (item.mItemSrc.SrcType == 3)
        {

            // For type-3 items, Count is compared with MessageLogic.Time_Server and turned into a
            // date, so it acts as an expiry time. At or after server time the date is shown, or
            // the in-use text if this item is the player's MotoringID; earlier, the expired text
            // is shown.
            if (item.mItemSrc.Count >= MessageLogic.Time_Server)
            {
                DateTime time = GameSDK.GetNoralTime(item.mItemSrc.Count.ToString());
                lbItemInfo.text = item.mItemSrc.SrcDesc + " " + Constring.strYouXiaoQi + ":[ff0000]" + time.Year + "-" + time.Month + "-" + time.Day + "[-]";

                if (Desk.Players[0].MotoringID == item.mItemSrc.Srcid)
                {
                    lbItemInfo.text = Constring.strBagCarUse;
                }
            }
            else
            {
                lbItemInfo.text = item.mItemSrc.SrcDesc + " [ff0000]" + Constring.strYouXiaoQi1 + "[-]";
            }

        }
        else
        {
            lbItemInfo.text = item.mItemSrc.SrcDesc;

        }

        //能否使用
        if (item.mItemSrc.BagCanUse == 1)
        {
            // The use button is hidden for type-3 items whose Count is at or below server time, so
            // at exact equality the date is shown but use is still blocked.
            if (item.mItemSrc.SrcType == 3 && item.mItemSrc.Count <= MessageLogic.Time_Server)
            {


                //车卡过时了 ，不能使用
                if (btnUse.gameObject.activeSelf)
                    btnUse.gameObject.SetActive(false);
            }
            else if (!btnUse.gameObject.activeSelf)
            {
                btnUse.gameObject.SetActive(true);
            }

        }
        else if (btnUse.gameObject.activeSelf)
        {
            btnUse.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Sends the use request for the selected item; the outcome arrives later through the 2_74
    /// handler, not from this call.
    /// </summary>
    public void btnUseOnClick()
    {
        //使用道具
        if (mCurrSelectItem != null && mCurrSelectItem.mItemSrc.BagCanUse == 1)
        {
            Debug.Log("used item=" + mCurrSelectItem.mItemSrc.Srcid + " name=" + mCurrSelectItem.mItemSrc.SrcName);
            MessageLogic.SendMsg_2_74(mCurrSelectItem.mItemSrc.Srcid, 1, 0, 0, 0, string.Empty);
        }
    }


    /// <summary>
    /// 关闭窗体
    /// </summary>
    public void btnCloseOnClick()
    {
        Hide();
    }

    /// <summary>
    /// Static events would keep a reference to this frame after destruction, so both handlers are
    /// removed here.
    /// </summary>
    void OnDestroy()
    {
        UIBagItem.eventSelectItem -= UIBagItem_eventSelectItem;
        MessageLogic.event_DecodeMsg_2_74 -= MessageLogic_event_DecodeMsg_2_74;
    }
}
