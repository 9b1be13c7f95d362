/*
 * Shows the daily tasks as six reused DayTaskItem rows over the sorted DayTaskWWW.CurDayTask,
 * paging by three tasks when the list is dragged past either end. Claiming sends operation 2 and
 * opens a prize popup at once. When the claim reply arrives, the popup grows to 1.2 scale and the
 * list is hidden. Closing the popup shrinks it to zero and then rebuilds the list from the latest
 * data.
 */
using UnityEngine;

public class UIFrmDayTask : UIFrmBase
{
	[SerializeField]	private DayTaskItem[] myDayTaskItem;
	[SerializeField]	private Transform DayTaskItemT;
	[SerializeField]	private UIPanel DayTaskItemP;
	[SerializeField]	private GameObject PrizeItem;
	[SerializeField]	private UITexture txPrizeIco;
	[SerializeField]	private UILabel lbPrizeDesc;
	[SerializeField]	private GameObject PrizeListObj;
	TweenScale PrizeItemAni;
	[SerializeField]	private GameObject TaskCom;

	#region 单态定义
	static UIFrmDayTask self = null;
	public static UIFrmDayTask Self { get { return self; } }
	void Awake()
	{
		if (self == null)
		{
			self = this;
		}
		// DayTaskWWW.Self must already be set when this Awake runs, or the subscription throws.
		DayTaskWWW.Self.event_BeginDayTask += new Event_BeginDayTask(Self_event_BeginDayTask);
	}

	void Self_event_BeginDayTask(int oper)
	{
		// Only claim replies (operation 2) start the popup animation.
		if (oper == 2)
		{
			PrizeItemAni = TweenScale.Begin(PrizeItem, 0.2f, new Vector3(1.2f, 1.2f, 1));
			PrizeItemAni.onFinished.Clear();
			PrizeListObj.SetActive(false);
		}
	}
	#endregion
	int[] ico = { 0, 3, -1, 1, -1, 1, 2, 3, 4, -1, 5, 6 };
	public override void Show()
	{
		base.Show();
		TaskCom.SetActive(false);
		RefreshList();
		PrizeItem.SetActive(false);
	}
	public void sm_click_close()
	{
		Hide();
	}
	/// <summary>
	/// curFriendStartid and curFriendEndid are the inclusive task indexes held by the six rows.
	/// </summary>
	int curFriendStartid;
	int curFriendEndid = 5;
	
	public void RefreshList()
	{
		DayTaskItemT.localPosition = new Vector3(0, 5, 0);
		DayTaskItemP.clipOffset = new Vector2(0, -5);
		curFriendStartid = 0;
		curFriendEndid = 5;
		// Sorts by state descending, then by id ascending, so claimable tasks come first; e.g. {id
		// 3 state 0, id 7 state 1, id 1 state 0} becomes 7, 1, 3.
		DayTaskWWW.CurDayTask.Sort((a, b) =>
		{
			if (a.state != b.state)
				return int.Parse(b.state) - int.Parse(a.state);
			else
				return int.Parse(a.id) - int.Parse(b.id);
		});
		foreach (DayTaskItem ditem in myDayTaskItem)
			ditem.Show(null);
		// At most six tasks are shown; rows past the count stay hidden by the loop above.
		int num = 6;
		if (DayTaskWWW.CurDayTask.Count < 6)
			num = DayTaskWWW.CurDayTask.Count;
		for (int a = 0;a<num;a++)
			myDayTaskItem[a].Show(DayTaskWWW.CurDayTask[a]);
		PrizeListObj.SetActive(true);
		// TaskCom appears only when no task remains.
		if (DayTaskWWW.CurDayTask.Count == 0)
			TaskCom.SetActive(true);
	}

	public void GetPrzie(TaskItem val)
	{
		// The popup is filled from the local item while the claim is still pending.
		DayTaskWWW.Self.DayTaskOper(2, val.id);
		PrizeItem.SetActive(true);
		lbPrizeDesc.text = string.Format(val.prize, val.prize_num);
		if (int.Parse(val.prize_type) < 5)
			txPrizeIco.mainTexture = GameWWW.GetCoinTexture(ico[int.Parse(val.prize_type)]);
		else
		{
			SrcItemConfig srcitemlist = GameConfig.SrcItemList;
			ItemSrc itemsrc = srcitemlist.GetSrcItemById(ico[int.Parse(val.prize_type)]);
			txPrizeIco.mainTexture = itemsrc.GetItemIco();
		}
		velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "DayTask GetPrz");
	}

	public void sm_click_btnPrizeItem()
	{
		// Clearing onFinished drops callbacks left by earlier tweens, so ScaleDone runs once.
		PrizeItemAni = TweenScale.Begin(PrizeItem, AniTime, Vector3.zero);
		PrizeItemAni.onFinished.Clear();
		PrizeItemAni.onFinished.Add(new EventDelegate(ScaleDone));
	}

	void ScaleDone()
	{
		RefreshList();
	}

	#region 好友1-3-5-7-9
	public void DragFriend()
	{
		// A y below 6 pages back and a y above 217 pages forward; positions between them change
		// nothing.
		if (DayTaskItemT.localPosition.y < 6)
		{
			FchangeShow(true);
		}
		else if (DayTaskItemT.localPosition.y > 217)
		{
			FchangeShow(false);
		}
	}

	//true为上一个1-3-5,已知现在在3-5-7
	//从3-5移动到1-3
	private void FchangeShow(bool down)
	{
		int showItemnum = 0;
		if (down)
		{
			// Paging back moves the window up three tasks, places the list at its lower end, and
			// keeps the end index at least 5 so all six rows are filled.
			if (curFriendStartid != 0)
			{
				curFriendEndid -= 3;
				curFriendStartid -= 3;
				DayTaskItemT.localPosition = new Vector3(0, 218, 0);
				DayTaskItemP.clipOffset = new Vector2(0, -218);
				if (curFriendEndid < 5)
					curFriendEndid = 5;
				for (int a = curFriendStartid; a <= curFriendEndid; a++)
				{
					myDayTaskItem[showItemnum].Show(DayTaskWWW.CurDayTask[a]);
					showItemnum++;
				}
			}
		}
		else
		{
			// Paging forward moves the window by three; e.g. with 10 tasks, 0..5 becomes 3..8 and
			// then 6..11 with rows 10 and 11 hidden, and it stops there because 11 is not below 9.
			if (curFriendEndid < DayTaskWWW.CurDayTask.Count - 1)
			{
				curFriendStartid += 3;
				curFriendEndid += 3;
				DayTaskItemT.localPosition = new Vector3(0, 5, 0);
				DayTaskItemP.clipOffset = new Vector2(0, -5);
				for (int a = curFriendStartid; a <= curFriendEndid; a++)
				{
					if (a > DayTaskWWW.CurDayTask.Count - 1)
					{
						myDayTaskItem[showItemnum].Show(null);
					}
					else
					{
						myDayTaskItem[showItemnum].Show(DayTaskWWW.CurDayTask[a]);
					}
					showItemnum++;
				}
			}
		}
	}
	#endregion
}
