/*
 * Shows one bag slot for an ItemSrc and broadcasts taps through the static eventSelectItem.
 * ShowItem sets the icon, count and background, or blanks the slot on null. On its first non-null
 * call it subscribes to ItemSrc.eventDownSrcItemIco, so an icon that finishes downloading later
 * replaces the current texture. OnDestroy removes that subscription.
 */
using UnityEngine;

public delegate void SelectItem(UIBagItem item);

public class UIBagItem : MonoBehaviour 
{

    /// <summary>
    /// Static, so one handler list serves every slot; the handler receives whichever slot was
    /// tapped.
    /// </summary>
    public static event SelectItem eventSelectItem;

    [SerializeField]
    private UISprite back;

    [SerializeField]
    private UITexture itemico;

    [SerializeField]
    private UILabel itemCount;

    [HideInInspector]
    public ItemSrc mItemSrc;

    private UIPlayAnimation Ani;

    /// <summary>
    /// Ensures repeated ShowItem calls subscribe the download handler only once, so a finished
    /// download refreshes each slot a single time.
    /// </summary>
    bool IsAddEvent = false;

    public void ShowItem(ItemSrc item)
    {
        if (Ani == null)
            Ani = GetComponent<UIPlayAnimation>();
        if (item != null)
        {
            if (IsAddEvent == false)
            {
                ItemSrc.eventDownSrcItemIco += ItemSrc_eventDownSrcItemIco;
                IsAddEvent = true;
            }


            mItemSrc = item;
            back.spriteName = "bg7";
            // Items with SrcType 3 always show a count of "1" instead of item.Count.
            if (item.SrcType == 3)
            {
                itemCount.text = "1";
            }
            else
            {
                itemCount.enabled = true;
                itemCount.text = item.Count.ToString();
            }
            itemico.mainTexture = item.GetItemIco();
            itemico.enabled = true;
            Ani.enabled = true;
            itemCount.enabled = true;
        }
        else
        {
            // With no item stored, a later SelectItem neither highlights nor raises the event.
            mItemSrc = null;

            back.spriteName = "bg7";
            itemico.enabled = false;
            Ani.enabled = false;
            itemCount.enabled = false;
        }
    }

    /// <summary>
    /// 取消选中
    /// </summary>
    public void unSelectItem()
    {
        back.spriteName = "bg7";//bg7
    }

    /// <summary>
    /// 选中发送消息
    /// </summary>
    public void SelectItem()
    {
        if (mItemSrc != null)
        {
            back.spriteName = "bg18";//bg18

            if (eventSelectItem != null)
            {
                eventSelectItem(this);
            }
        }
    }

    /// <summary>
    ///  下载完成后刷新
    /// </summary>
    private void ItemSrc_eventDownSrcItemIco(ItemSrc item)
    {
        if (enabled && gameObject.activeSelf)
        {
            // Matching on Srcid means only the slot showing the downloaded item swaps its texture.
            // An inactive slot skips the update but reads the icon again on its next ShowItem.
            if (mItemSrc != null && mItemSrc.Srcid == item.Srcid)
            {
                itemico.mainTexture = item.GetItemIco();
            }
        }
    }

    void OnDestroy()
    {
        // Removes the handler from the static event so a destroyed slot is no longer called.
        ItemSrc.eventDownSrcItemIco -= ItemSrc_eventDownSrcItemIco;
    }
}
