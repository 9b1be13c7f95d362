/*
 * Displays one daily-task row and sends a claim when it is clicked; dragging the row is passed on
 * to UIFrmDayTask for paging.
 */
using UnityEngine;

public class DayTaskItem : MonoBehaviour
{
	[SerializeField]	private UITexture txPrizeIco;
	[SerializeField]	private UILabel lbTaskName;
	[SerializeField]	private UILabel lbPrize;
	[SerializeField]	private UILabel lbTaskNum;
	[SerializeField]	private GameObject ObjComplete;

	TaskItem tempval;

	int[] ico = { 0, 3, -1, 1, -1, 1, 2, 3, 4, -1, 5, 6 };

	/// <summary>
	/// A null task hides the row, which is how the list blanks unused rows.
	/// </summary>
	public void Show(TaskItem val)
	{
		if(val == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		tempval = val;
		lbTaskName.text = val.desc;
		ObjComplete.SetActive(false);
		// prize is used as a format string, and prize_num fills its placeholder.
		lbPrize.text = string.Format(val.prize, val.prize_num);
		// prize_type indexes ico; below 5 the entry is used as a coin texture id, otherwise as an
		// item id looked up in GameConfig.SrcItemList.
		if (int.Parse(val.prize_type) < 5)
			txPrizeIco.mainTexture = GameWWW.GetCoinTexture(ico[int.Parse(val.prize_type)]);
		else
		{
			SrcItemConfig srcitemlist = GameConfig.SrcItemList;
			ItemSrc itemsrc = srcitemlist.GetSrcItemById(ico[int.Parse(val.prize_type)]);
			txPrizeIco.mainTexture = itemsrc.GetItemIco();
		}

		// State "0" shows progress over total, "1" shows the completion marker, and any other
		// state shows the finished text.
		if (val.state == "0")
			lbTaskNum.text = "[ffff00]" + val.progress + "[-]/" + val.totalp;
		else if (val.state == "1")
		{
			lbTaskNum.text = string.Empty;
			ObjComplete.SetActive(true);
		}
		else
		{
			lbTaskNum.text = ConstString.Constring.strYiWanCheng;
		}

	}

	public void sm_click()
	{
		// Only a task in state "1" sends a claim.
		if (tempval.state == "1")
			UIFrmDayTask.Self.GetPrzie(tempval);
	}

	void OnDrag()
	{
		UIFrmDayTask.Self.DragFriend();
	}
}
