/*
 * Shop window that turns the entries of GameConfig.ShopList into category tabs and fills a scroll
 * view with the items of the selected shop. OnCheck maps the tab that is on to a shop ID and
 * starts a coroutine. The coroutine builds the list one item per frame, reusing pooled UIShopItem
 * instances and hiding the leftovers. IsShowing blocks a second build while one is running, and
 * CurrShowType skips rebuilding the shop already on screen. The buy dialog reports successful
 * purchases here so the result screen can be opened.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIFrmShop : UIFrmBase
{
    /// <summary>
    /// Local Y of the first item; each later item sits 72 units lower, so the third item (count 2)
    /// is at 127 - 144 = -17.
    /// </summary>
    const int BeginItemPosY = 127;
    [SerializeField] private UIShopItem PrebShopItem;
    //节点
    [SerializeField] private Transform itemRoot;
    //面板
    [SerializeField] private UIPanel itemRootPanel;
    
    /// <summary>
    /// Fetched from itemRoot on the first build and reused after that.
    /// </summary>
    private  UIScrollView rootView;
    //按钮
    [SerializeField] private UIToggle[] UIShopType;
    //内容
    [SerializeField] private UILabel[] UIShopName;
    [SerializeField] private UIScrollBar currbar;
    //保存商品项
    private List<UIShopItem> itemList = new List<UIShopItem>();
    //当前显示商品类型
    private int CurrShowType;
    //是否正在显示
    private bool IsShowing;
    protected override void Init()
    {
        base.Init();
    }
    public override void Show()
    {
        Show(0);
    }
    public void Show(int type)
    {
        base.Show();
        for (int i = 0; i < UIShopName.Length; i++)
        {
            // Tabs beyond the number of configured shops are hidden. UIShopType is indexed with
            // the same i, so it needs at least as many entries as UIShopName.
            if (i < GameConfig.ShopList.List.Count)
            {
                UIShopName[i].text = GameConfig.ShopList.List[i].ShopName;
                UIShopType[i].gameObject.SetActive(true);
            }
            else
            {
                UIShopType[i].gameObject.SetActive(false);
            }
        }
        UIManage.Self.GetFrm<UIFrmShopBuyItem>().Hide();
        UIManage.Self.GetFrm<UIFrmBuyResult>().Hide();
        // The list is not built here; IEShowShopType builds it once the tab selection reaches
        // OnCheck.
        UIShopType[type].value = true;
    }

    #region 显示 上部 分类按钮
    public void ShowShopType(int shopid)
    {
        StartCoroutine(IEShowShopType(shopid));
    }
    public void OnCheck()
    {
        for (int i = 0; i < UIShopType.Length; i++)
        {
            if (UIShopType[i].value)
            {
                // Tab index i maps to shop ID i + 1, so the first tab shows shop 1.
                ShowShopType(i + 1);
                break;
            }
        }
    }

    IEnumerator IEShowShopType(int shopid)
    {
        // A request for the current shop, or a request made while a build is running, is dropped
        // rather than queued.
        if (CurrShowType==shopid)
        {
            yield break;
        }
        if (IsShowing)
        {
            yield break;
        }
        if (rootView == null)
        {
            rootView = itemRoot.GetComponent<UIScrollView>();
        }
        // Dragging is off during the build and is restored at the end of the coroutine.
        rootView.dragEffect = UIScrollView.DragEffect.None;
        IsShowing = true;
        CurrShowType = shopid;
        ShopType shop = null;
        itemRoot.localPosition = Vector3.zero;
        itemRootPanel.clipOffset = new Vector2(0f, -15f);
        //找到商店
        for (int i = 0; i < GameConfig.ShopList.List.Count; i++)
        {
            if (GameConfig.ShopList.List[i].ShopID == shopid)
            {
                shop = GameConfig.ShopList.List[i];
                break;
            }
        }
        // When no shop has the ID, the existing items stay as they are and only the position and
        // scrollbar are reset.
        if (shop != null)
        {
            UIShopItem item=null;
            int count = 0;
            //遍历该商店里面所有商品并显示
            for (int i = 0; i < shop.ItemList.Count; i++)
            {
                // count always equals i here, so itemList[i] is the next pooled item. The pool
                // grows only when a shop has more items than any shop shown before.
                if (count >= itemList.Count)
                {
                    item = Instantiate(PrebShopItem) as UIShopItem;
                    itemList.Add(item);
                }
                else
                {
                    item = itemList[i];
                }
                item.transform.parent = itemRoot;
                item.transform.localPosition = new Vector3(-8f, BeginItemPosY - count * 72, 0);
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.Init(shop.ItemList[i]);
                item.gameObject.SetActive(true);
                count++;
                // Yields one frame per item so that long lists appear gradually instead of
                // stalling a single frame.
                yield return 0;
            }
            // Pooled items beyond this shop's count are hidden, not destroyed, so a later, longer
            // shop can reuse them.
            for (int i = count; i < itemList.Count; i++)
            {
                itemList[i].gameObject.SetActive(false);
            }
        }
        currbar.value = 0;
        IsShowing = false;
        rootView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    }
    #endregion

    public  void  ShowBuyItemResult(ShopItem item, int count, int cointype, int coinval, string desc)
    {
        UIManage.Self.GetFrm<UIFrmBuyResult>().Show(item, count, cointype, coinval, desc);
        velnetraTalkingData.Self.SetUserEvent(UserWant.BagItem, Desk.Players[0], null, "BagItem _BuyResult_"+item.Itemid);
    }


    public  void btnClose()
    {
        Hide();
        // Closing the shop returns to the room view.
        UIManage.Self.ShowRoom();
    }
    public void sm_bag_click()
    {
        UIManage.Self.ShowMyBag();
    }

}
