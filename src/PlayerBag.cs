/*
 * Keeps the player's items in two lists, MyItem and RecItem, filled with ItemSrc objects from
 * GameConfig.SrcItemList.CloneItem. DecodeItem rebuilds both lists from a bag reply. FindItem and
 * GetRevItemCountByID then look items up by Srcid, and AddItem changes MyItem counts in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * 背包的结构
 
 */
public class PlayerBag
{
    /// <summary>
    /// 我的背包列表
    /// </summary>
    public List<ItemSrc> MyItem = new List<ItemSrc>();

    public List<ItemSrc> RecItem = new List<ItemSrc>();

    public PlayerBag()
    {

    }
    public ItemSrc FindItem(int itemid)
    {
        for (int i = 0; i < MyItem.Count; i++)
        {
            if (MyItem[i].Srcid == itemid)
            {
                return MyItem[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches RecItem rather than MyItem and returns the item itself, or null.
    /// </summary>
    public ItemSrc GetRevItemCountByID(int itemid)
    {
        for (int i = 0; i < RecItem.Count; i++)
        {
            if (RecItem[i].Srcid == itemid)
            {
                return RecItem[i];
            }
        }
        return null;
    }

    public void AddItem(int itemid, int num)
    {
        bool isFind = false;
        // Adds to the first matching entry, and a negative result is clamped to zero. For example,
        // a count of 3 with num -5 gives 0, and the entry stays in the list.
        for (int i = 0; i < MyItem.Count; i++)
        {
            if (MyItem[i].Srcid == itemid)
            {
                isFind = true;
                MyItem[i].Count += num;
                if (MyItem[i].Count < 0)
                {
                    MyItem[i].Count = 0;
                }
                break;
            }
        }
        // A new entry is created only for a positive num and only if CloneItem knows the id.
        if (!isFind && num > 0)
        {
            ItemSrc vitem = GameConfig.SrcItemList.CloneItem(itemid, num);
            if (vitem != null)
            {
                MyItem.Add(vitem);
            }
        }
    }


    public void DecodeItem(Json_GetBag_Type items)
    {
        // Any nonzero RetInt leaves both lists untouched. Otherwise both are cleared before
        // refilling, so the reply replaces the whole bag.
        if (items.RetInt == 0)
        {
            MyItem.Clear();
            RecItem.Clear();
            if (items.arr8 != null)
            {
                if (items.arr8.Length > 0)
                {
                    ItemSrc vitem;
                    for (int i = 0; i < items.arr8.Length; i++)
                    {
                        // Entries with a count of zero or less are skipped. Unknown ids or types
                        // are logged and dropped.
                        if (items.arr8[i].numInt > 0)
                        {
                            vitem = GameConfig.SrcItemList.CloneItem(items.arr8[i].Itemid, items.arr8[i].numInt);
                            if (vitem != null)
                            {
                                if (items.arr8[i].typeInt == (int)Item_Type.Item_MyBast)
                                {
                                    MyItem.Add(vitem);
                                }
                                else if (items.arr8[i].typeInt == (int)Item_Type.Item_RecItem)
                                {
                                    RecItem.Add(vitem);
                                }
                                else
                                {
                                    Debug.LogError("not find type=" + items.arr8[i].typeInt);
                                }
                            }
                            else
                            {
                                Debug.LogError("not find item =" + items.arr8[i].Itemid);
                            }
                        }
                    }
                }
            }

        }
    }

}
