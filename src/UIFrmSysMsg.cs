/*
 * Shows the system and personal message lists in a fixed pool of six items, paging by three as the
 * scroll view is dragged past its limits. addmsg stores each message as a format, a title and a
 * body. showlist picks a list, and listctrl shows its first six rows and resets the scroll.
 * BtnDrag and changeShow then move the window kept in curStartid and curEndid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIFrmSysMsg : UIFrmBase
{
	private static UIFrmSysMsg self;
	
	public static UIFrmSysMsg Self
	{
		get{return self;}
	}
	[SerializeField] SYSNoticeItem[] msgitem;
	[SerializeField] Transform ScorTrans;
	[SerializeField] UIPanel ScorPanel;
	[SerializeField] UIToggle toggle0;
	List<string[]> SysMsgList = new List<string[]>();
	List<string[]> MyMsgList = new List<string[]>();
	UnityEngine.Color32 NewColor = new Color32(117,17,0,255);

	List<string[]> templist = new List<string[]> ();
	List<string> sysformat = new List<string>();
	int curStartid;
	int curEndid = 5;


	protected override void Init ()
	{
		base.Init ();
		if (self == null)
			self = this;
		// The four format strings are added once, so whatlist in addmsg must be 0 to 3.
		if(sysformat.Count==0)
		{
			sysformat.Add(ConstString.Constring.strMsgFormat0);
			sysformat.Add(ConstString.Constring.strMsgFormat1);
			sysformat.Add(ConstString.Constring.strMsgFormat2);
			sysformat.Add(ConstString.Constring.strMsgFormat3);
		}
	}

	public override void Show ()
	{
		base.Show ();
		showlist (0);
		toggle0.value = true;
	}
	public void sm_click_Sys()
	{
		showlist (0);
	}
	public void sm_click_My()
	{
		showlist (1);
	}
	public void sm_close_click()
	{
		Hide ();
		UIManage.Self.ShowRoom ();
	}
	public void addmsg(int whatlist,string title,string sysmsg)
	{
		string[] n = {sysformat[whatlist],title,sysmsg};
		// Only list 1 goes to the personal list; every other type goes to the system list.
		if (whatlist == 1) 
		{
			MyMsgList.Add(n);
		}else{
			SysMsgList.Add(n);
		}
	}
	void showlist(int whatlist)
	{
		// All items are cleared first, so a shorter list leaves no old rows behind.
		foreach (SYSNoticeItem item in msgitem) {
			item.showItem(null);
		}
		if(whatlist==0)
		{
			listctrl(SysMsgList);
		}else{
			listctrl(MyMsgList);
		}		
	}
	void listctrl(List<string[]> list)
	{
		// The window starts at rows 0 to 5, matching the six items.
		curStartid = 0;
		curEndid = 5;

		templist = list;
		int num = 6;
		if (templist.Count < 6)
			num = templist.Count;
		for(int i=0;i<num;i++)
		{
			msgitem[i].showItem(templist[i]);
		}
		ScorTrans.localPosition = new Vector3(0, 135, 0);
		ScorPanel.clipOffset = new Vector2 (0, -160);
	}
	public void BtnDrag()
	{
		// Past 449 the view moves to later rows; below 136 it moves to earlier ones.
		if (ScorTrans.localPosition.y > 449)
		{	
			changeShow(false);
		}
		else if(ScorTrans.localPosition.y < 136)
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
				// Steps back by three, so rows 6 to 11 become 3 to 8; an end below 5 is raised to
				// 5 so that six rows are filled.
				curEndid -=3;
				curStartid-=3;
				ScorTrans.localPosition = new Vector3(0, 450, 0);
				ScorPanel.clipOffset = new Vector2 (0, -475);
				if(curEndid<5)
					curEndid =5;

				for(int i = curStartid;i <= curEndid;i ++)
				{
					msgitem[num].showItem(templist[i]);
					num ++;
				}	
			}
		}
		else
		{	
			// Advances only while rows remain past the window end. With 10 rows, 0–5 becomes 3–8
			// and then 6–11, and items 4 and 5 are cleared because rows 10 and 11 do not exist.
			if(curEndid<templist.Count-1)
			{
				curStartid +=3;
				curEndid +=3;
				ScorTrans.localPosition = new Vector3(0, 135, 0);
				ScorPanel.clipOffset = new Vector3 (0, -160);
				
				for(int i = curStartid;i <= curEndid;i ++)
				{
					if(i>templist.Count-1)
					{
						msgitem[num].showItem(null);
					}
					else
					{
						msgitem[num].showItem(templist[i]);
					}
					num ++;
				}
			}
		}
	}
}
