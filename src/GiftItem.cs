/*
 * Shows one gift with its name, description, icon and price, and forwards a click to the owning
 * Gift to send it. The price comes from the shop list entry with coin type 0 when one is found,
 * else from the shop item with the same id.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour {
	[SerializeField] UILabel lbname;
	[SerializeField] UITexture tximg;
	[SerializeField] UILabel lbdes;
	[SerializeField] UILabel lbval;
	[SerializeField] Gift myGift;
	ItemSrc tempval;
	public void Show(giftstore val)
	{
		if (val != null)
		{
			tempval = val.itemsrc;
			gameObject.SetActive (true);
			lbname.text = val.itemsrc.SrcName;
			lbdes.text = val.itemsrc.SrcDesc2;
			tximg.mainTexture = val.itemsrc.GetItemIco();

			ShopItem temp = ShopConfig.GetShopItemByID(val.itemsrc.Srcid);
			ShopItem newTemp = ShopConfig.GetShopItemByCointype(GameConfig.ShopList,0,val.itemsrc.Srcid);
			if(newTemp!=null){
				temp=newTemp;
			}
			// With no shop entry, the price label is blanked and the rest of the gift stays shown.
			if(temp==null){
				lbval.text = "";
				return;
			}
			long thisGiftNum = temp.CoinVal;

			// Large prices are scaled and rounded to one decimal: 250000000 becomes 2.5 followed
			// by coinScale[8], and 35000 becomes 3.5 followed by coinScale[4].
			if(thisGiftNum>=100000000)
			{
				lbval.text = System.Math.Round((thisGiftNum/100000000f),1) + ConstString.coinScale[8]+ConstString.CoinName[temp.CoinType];
			}else if(thisGiftNum>=10000)
			{
				lbval.text = System.Math.Round((thisGiftNum/10000f),1) + ConstString.coinScale[4]+ConstString.CoinName[temp.CoinType];
			}else
			{
				lbval.text = thisGiftNum.ToString()+ConstString.CoinName[temp.CoinType];
			}
		}
		else
		{
			gameObject.SetActive (false);
		}
	}

	public void sm_click()
	{
		myGift.SendGift (tempval);
	}
}
