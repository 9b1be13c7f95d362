/*
 * Shows queued reward cards one at a time in a single pop-up. AddPrizeItem appends to the shared
 * static PrizeList and opens the pop-up on the first entry. Each card removes itself from the list
 * when shown. A click shrinks the card away, and the tween's finish callback shows the next one.
 * With three items queued, the third click finds the list empty and hides the pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPrizeItem : UIFrmBase
{
	static public UIPrizeItem Self=null;
	/// <summary>
	/// Queue shared by all callers; entries are removed as they are displayed, so the head is
	/// always the next unseen card.
	/// </summary>
	static public List<PrizeItemStuct> PrizeList = new List<PrizeItemStuct>() ;

	[SerializeField] private UILabel lbTitle = null;	// 标题
	[SerializeField] private UILabel lbDesc = null;	// 描述
	[SerializeField] private UITexture Texture = null;	// 道具图片
	private TweenScale PrizeItemAni = null;
	private EventDelegate AniFiniesh = null;
	protected override void Init ()
	{
		base.Init ();
		Self = this;
	}

	public void Show(PrizeItemStuct item)
	{
		base.Show();
		ShowItem(item);
	}
	private void ShowItem(PrizeItemStuct item)
	{
		lbTitle.text = item.title;
		lbDesc.text = item.desc;
		Texture.mainTexture = item.Txt;
		PrizeList.Remove(item);		//使用后移除列表
		PrizeItemAni = TweenScale.Begin(gameObject,AniTime,new Vector3(1.2f,1.2f,1f ));
	}

	public void btn_OnClick()
	{
		if(PrizeList.Count>0)
		{
			PrizeItemAni = TweenScale.Begin(gameObject,0.2f,Vector3.zero );
			// Old finish handlers are cleared so only anidone fires when the shrink ends.
			PrizeItemAni.onFinished.Clear();
			AniFiniesh = new EventDelegate(anidone);
			PrizeItemAni.AddOnFinished(AniFiniesh);
		}
		else
		{
			Hide();
		}
		
	}
	private void anidone()
	{
		if(PrizeList.Count>0)
		{
			if(PrizeItemAni !=null )PrizeItemAni.RemoveOnFinished(AniFiniesh);
			ShowItem(PrizeList[0]); 
		}
	}

	static public void AddPrizeItem(List<PrizeItemStuct> list)
	{
		if(Self == null)
		{
			// Self is dereferenced below, so it must be set once this call returns.
			UIManage.Self.GetFrm<UIPrizeItem>();
		}

		for(int k=0; k<list.Count;k++)
		{
			PrizeList.Add(list[k]);
		}

		// An already visible pop-up just keeps the new items queued; they are reached through
		// clicks.
		if(Self.Visible==false && PrizeList.Count>0)
		{
			Self.Show(PrizeList[0]);
		}


	}


}
public class PrizeItemStuct
{
	public string title;
	public Texture Txt;
	public string desc;
}
