/*
 * Defines the shop and item-source data models, with XmlIgnore keeping runtime-only texture and
 * callback fields out of XML serialization. ShopItem and ItemSrc cache their icons, requesting
 * them through GameWWW.GetTexture with a local path and a remote URL, and report icons that arrive
 * later through static events. ShopConfig finds items by shop id, coin type or item id. A purchase
 * posts a signed form, and BuyCallback parses the JSON reply and forwards it to the caller's
 * BuyItemCallback, which travels in a WWWArg.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public delegate void EventDownShopItemIco(ShopItem item);
public delegate void EventDownSrcItemIco(ItemSrc item);

public class ShopItem
{
    public int Itemid;
    public string ItemName;
    public string ItemImg;
    public string Shopdesc;
    public int Srcid;
    public int SrcNum;
    public int CoinType;
    public long CoinVal;
    public int ShorOrder;
    public int ShopType;
    public int BuyType;
    public int Limit_vip;
    public int Num = 0;
    public int[] VipRebate = { 10000, 10000, 10000, 10000, 10000, 10000 };
    public string VipTip = string.Empty;
    public int Limit_Num = 1;//限购数量 
    /// <summary>
    /// Runtime icon cache, filled by GetShopIco, its download callback or SetShopIco.
    /// </summary>
    [XmlIgnore]
    Texture2D Texture;

    [XmlIgnore]
    public DownItemIcoCallBack callback;

    /// <summary>
    /// A Srcid below 10000 makes SrcNum the minimum: Srcid 500 with SrcNum 10 gives 10, while Srcid
    /// 10001 gives 1.
    /// </summary>
    public int MinBuyNum
    {
        get
        {
            if (Srcid < 10000) return SrcNum;
            else
                return 1;
        }
    }

    /// <summary>
    /// Returns the cached texture when present and otherwise asks GameWWW for it. A null result
    /// leaves the cache empty, so a later call asks again unless GetimgCallback stored the texture
    /// meanwhile.
    /// </summary>
    public Texture2D GetShopIco()
    {
        if (Texture == null)
        {
            string url = GameConfig.URL_ItemIco + ItemImg;
            string localUrl = GameConfig.ImgDataPath + ItemImg;
            Texture2D Tex = GameWWW.GetTexture(localUrl, url, null, GetimgCallback);
            if (Tex != null)
            {
                Texture = Tex;
            }
        }
        return Texture;
    }

    public void SetShopIco(Texture2D Tex)
    {
        Texture = Tex;
    }

    /// <summary>
    /// Only ret 0 stores the texture and raises ShopConfig.DownIco; any other code is dropped and
    /// the cache stays empty.
    /// </summary>
    void GetimgCallback(int ret, Texture2D Tex, System.Object arg)
    {
        if (ret == 0)
        {
            Texture = Tex;
            ShopConfig.EventDown(ret, this, Tex);
        }
    }

}


public class ItemSrc
{
    public int Srcid;
    public string SrcName = string.Empty;
    public string SrcPic = string.Empty;
    public string SrcDesc = string.Empty;
    public string SrcDesc2 = string.Empty;
    public int SrcType = 1;
    public int UseType = 3;
    public int BagCanUse;
    public int ShowType;
    public string UseEffect = string.Empty;
    public int UseTarget;
    public int Count;//额外信息  比如任务中完成的数量

    [XmlIgnore]
    Texture2D Texture;
    /// <summary>
    /// Static, so one subscription hears icon arrivals from every ItemSrc; the handler receives the
    /// item whose icon arrived.
    /// </summary>
    public static event EventDownSrcItemIco eventDownSrcItemIco;

    /// <summary>
    /// Uses the same caching as ShopItem.GetShopIco, keyed on SrcPic.
    /// </summary>
    public Texture2D GetItemIco()
    {
        if (Texture == null)
        {
            string url = GameConfig.URL_ItemIco + SrcPic;
            string localUrl = GameConfig.ImgDataPath + SrcPic;
            Texture2D Tex = GameWWW.GetTexture(localUrl, url, null, GetimgCallback);
            if (Tex != null)
            {
                Texture = Tex;
            }
        }
        return Texture;
    }

    public void SetItemIco(Texture2D Tex)
    {
        Texture = Tex;
    }

    void GetimgCallback(int ret, Texture2D Tex, System.Object arg)
    {
        if (ret == 0)
        {
            Texture = Tex;
            if (eventDownSrcItemIco != null)
                eventDownSrcItemIco(this);
        }
    }

}


public class SrcItemConfig
{
    public List<ItemSrc> ItemList = new List<ItemSrc>();

    /// <summary>
    /// Linear search returning the first match, or null when no item has that id.
    /// </summary>
    public ItemSrc GetSrcItemById(int id)
    {
        for (int ii = 0; ii < ItemList.Count; ii++)
        {
            if (ItemList[ii].Srcid == id)
            {
                return ItemList[ii];
            }
        }
        return null;
    }

    /// <summary>
    /// Copies every serialized field of the item with that id except Count, which is set to num.
    /// For example, CloneItem(7, 3) gives a copy of item 7 with Count 3. The cached texture is not
    /// copied, so the clone loads its own icon, and an unknown id returns null.
    /// </summary>
    public ItemSrc CloneItem(int id, int num)
    {
        ItemSrc itemnew = null;
        ItemSrc item = GetSrcItemById(id);
        if (item != null)
        {
            itemnew = new ItemSrc();
            itemnew.ShowType = item.ShowType;
            itemnew.Srcid = item.Srcid;
            itemnew.SrcName = item.SrcName;
            itemnew.SrcPic = item.SrcPic;
            itemnew.SrcDesc = item.SrcDesc;
            itemnew.SrcDesc2 = item.SrcDesc2;
            itemnew.SrcType = item.SrcType;
            itemnew.UseEffect = item.UseEffect;
            itemnew.UseTarget = item.UseTarget;
            itemnew.UseType = item.UseType;
            itemnew.BagCanUse = item.BagCanUse;
            itemnew.Count = num;
        }
        return itemnew;
    }

}




public class ShopType
{
    public int ShopID;
    public string ShopName = string.Empty;
    public int Cointype;
    public List<ShopItem> ItemList = new List<ShopItem>();

}

public class ShopConfig
{
    public List<ShopType> List = new List<ShopType>();

    /// <summary>
    /// Items here sit in no entry of List; only GetShopItemByID searches them, and only after the
    /// coin-type shops.
    /// </summary>
    public ShopType HiddenShop = new ShopType();

    public static event EventDownShopItemIco DownIco;

    public static void EventDown(int ret, ShopItem item, Texture2D Texurue)
    {
        if (ret == 0 && DownIco != null)
            DownIco(item);
    }

    /// <summary>
    /// Returns the first shop with that coin type, so a later shop sharing the type is never found
    /// here; returns null when none matches.
    /// </summary>
    public static ShopType GetShopTypeByCoinType(ShopConfig shop, int cointype)
    {
        for (int ii = 0; ii < shop.List.Count; ii++)
        {
            if (shop.List[ii].Cointype == cointype)
            {
                return shop.List[ii];
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps scanning later shops with the same ShopID when an earlier one lacks the item.
    /// </summary>
    public static ShopItem GetShopItemByShopid(ShopConfig shop, int shopid, int itemid)
    {
        for (int ii = 0; ii < shop.List.Count; ii++)
        {
            if (shop.List[ii].ShopID == shopid)
            {
                for (int j = 0; j < shop.List[ii].ItemList.Count; j++)
                {
                    if (shop.List[ii].ItemList[j].Itemid == itemid)
                    {
                        return shop.List[ii].ItemList[j];
                    }
                }
            }
        }
        return null;
    }

    public static ShopItem GetShopItemByCointype(ShopConfig shop, int CoinType, int itemid)
    {
        ShopType itp = GetShopTypeByCoinType(shop, CoinType);
        if (itp != null)
        {
            for (int jj = 0; jj < itp.ItemList.Count; jj++)
            {
                if (itp.ItemList[jj].Itemid == itemid)
                {
                    return itp.ItemList[jj];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the global GameConfig.ShopList in a fixed order: the Cost_Money2 shop, then
    /// Cost_Money, then Cost_Vip, then HiddenShop. An id present in several shops resolves to the
    /// earliest in that order.
    /// </summary>
    public static ShopItem GetShopItemByID(int itemid)
    {
        ShopItem item = null;
        ShopConfig Curshop = GameConfig.ShopList;
        item = GetShopItemByCointype(Curshop, (int)ShopCoinType.TypeTable1.Cost_Money2, itemid);
        if (item == null)
        {
            item = GetShopItemByCointype(Curshop, (int)ShopCoinType.TypeTable1.Cost_Money, itemid);
        }
        if (item == null)
        {
            item = GetShopItemByCointype(Curshop, (int)ShopCoinType.TypeTable1.Cost_Vip, itemid);
        }
        if (item == null)
        {
            for (int i = 0; i < Curshop.HiddenShop.ItemList.Count; i++)
            {
                if (Curshop.HiddenShop.ItemList[i].Itemid == itemid)
                {
                    return Curshop.HiddenShop.ItemList[i];
                }
            }
        }
        return item;
    }

    /// <summary>
    /// When the item is not found only an error is logged, and the callback is never called.
    /// </summary>
    public static void BuyItemByWeb(int uid, string pwdmd5, int sp, ShopConfig shop, int shopid, int itemid, int num,
        System.Object arg, BuyItemCallback callback)
    {
        ShopItem item = GetShopItemByShopid(shop, shopid, itemid);
        if (item != null)
        {
            BuyItemByWeb(uid, pwdmd5, sp, item, num, arg, callback);
        }
        else
        {
            Debug.LogError("not find item");
        }
    }

    public static void BuyItemByWeb(int uid, string pwdmd5, int sp, ShopItem item, int num, System.Object arg, BuyItemCallback callback)
    {
        string Action = "1";
        string BuyItemURL = GameConfig.URL_BuyItem;
        WWWForm fm = new WWWForm();
        int ctm = MessageLogic.Time_Server;
        // The sign is built from the values sent as arr0 through arr5, joined in that order, so
        // the signature input and those fields have to change together.
        string sign = MessageDate.JalrevexPwdMd5(Action + uid.ToString() +
                                             sp.ToString() +
                                             pwdmd5 +
                                             (int)Application.platform +
                                             ctm.ToString());

        fm.AddField("arr0", Action);
        fm.AddField("arr1", uid);
        fm.AddField("arr2", sp);
        fm.AddField("arr3", pwdmd5);
        fm.AddField("arr4", (int)Application.platform);
        fm.AddField("arr5", ctm);
        fm.AddField("arr6", sign);
        fm.AddField("arr7", item.Itemid);
        fm.AddField("arr8", num);
        fm.AddField("arr9", item.CoinType);
        // WWWArg carries the caller's arg and callback through GameWWW.DownLoad back to
        // BuyCallback.
        WWWArg warg = new WWWArg();
        warg.arg = arg;
        warg.callback = callback;
        GameWWW.DownLoad(BuyItemURL, fm, warg, BuyCallback);
    }

    /// <summary>
    /// A network error or an empty body keeps the default Json_BuyItem_Type, and a parse exception
    /// sets result to "1000" with an empty msg. The reply then goes to the stored BuyItemCallback.
    /// </summary>
    static void BuyCallback(WWW www, System.Object arg)
    {
        Json_BuyItem_Type json = new Json_BuyItem_Type();
        try
        {
            if (www.error == null && www.text != string.Empty)
            {
                Debug.Log(www.text);
                json = JsonMapper.ToObject<Json_BuyItem_Type>(www.text);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            json.result = "1000";
            json.msg = string.Empty;
        }
        WWWArg warg = (WWWArg)arg;
        if (warg.callback != null)
        {
            BuyItemCallback call = (BuyItemCallback)warg.callback;
            call(json.RetInt, json.msg, json.arr8.tidInt, json.arr8.tcountInt, json.arr8.coin_typeInt, 0);
        }
    }

}


/// <summary>
/// Untyped carrier for a request's context. BuyCallback casts callback to BuyItemCallback, so
/// storing any other type there fails that cast.
/// </summary>
public class WWWArg
{
    public System.Object arg;
    public System.Object callback;

}
