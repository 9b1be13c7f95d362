/*
 * Lists broadcast notices from NoticeItem.NoticeList in six reused items, paging by three when the
 * scroll view is dragged past its limits. Show logs an open event and calls ShowItem. ShowItem
 * resets the window to rows 0 to 5 and resets the scroll position. BtnDrag and changeShow then
 * move the window kept in curStartid and curEndid.
 */
using System;
using System.Linq;
using UnityEngine;
	
public class UiFrmLabawindow : UIFrmBase 
{
	[SerializeField] UIPanel ScorPanel;
	[SerializeField] Transform ScorTrans;
	[SerializeField] LabaItem[] mylabaitem;
	
	int btnstate;
	bool isbtnstate = true;
	
	int curStartid;
	int curEndid = 5;
	public override void Show ()
	{
		velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "LabaWindow open");
		base.Show ();
		ShowItem ();
	}
	
	public void ShowItem()
	{
		curStartid = 0;
		curEndid = 5;
		ScorTrans.localPosition = new Vector3 (-20, 290, 0);
		ScorPanel.clipOffset = new Vector2 (-2, -218);
		// All six items are cleared first, so fewer than six notices leave blank items.
		for (int i = 0; i < 6; i++) {
			mylabaitem[i].Show(null);
		}
		
		int num = 6;
	
		if (NoticeItem.NoticeList.Count < 6)
			num = NoticeItem.NoticeList.Count;
		for(int i = 0; i < num; i ++)
		{
			mylabaitem[i].Show(NoticeItem.NoticeList[i]);
		} 
	}
	public void BtnDrag()
	{
		btnstate = 0;
		isbtnstate = false;
		// Below -30 later notices are shown; above 300 earlier ones are shown.
		if (ScorTrans.localPosition.y < -30)
		{
			changeShow(false);
		}
		else if(ScorTrans.localPosition.y > 300)
		{
			changeShow(true);
		}	
	}
	
	void changeShow(bool down)
	{
		int num = 0;
		if (down)
		{
			if(curStartid!=0)
			{
				// Goes back three rows, so 3–8 becomes 0–5; the end is kept at 5 or more so that
				// all six items refill.
				curEndid -=3;
				curStartid-=3;
				ScorTrans.localPosition = new Vector3(-20,-20,0);
				ScorPanel.clipOffset = new Vector2 (-2, 91);
				if(curEndid<5)
					curEndid =5;
				
				for(int i = curStartid;i <= curEndid;i ++)
				{
					mylabaitem[num].Show (NoticeItem.NoticeList[i]);
					num ++;
				}	
			}
		}
		else
		{	
			// Advancing needs rows past the window end. With 8 notices, 0–5 becomes 3–8, and item
			// 5 is cleared because row 8 is past the last index, 7.
			if(curEndid<NoticeItem.NoticeList.Count-1)
			{
				curStartid +=3;
				curEndid +=3;
				ScorTrans.localPosition = new Vector3(-20,290,0);
				ScorPanel.clipOffset = new Vector2 (-2, -218);
				
				for(int i = curStartid;i <= curEndid;i ++)
				{
					if(i>NoticeItem.NoticeList.Count-1)
					{
						mylabaitem[num].Show(null);
					}
					else
					{
						mylabaitem[num].Show (NoticeItem.NoticeList[i]);
					}
					num ++;
				}
			}
		}
	}
}
