/*
 * Keeps the player's daily tasks in the static CurDayTask and exchanges them with the task server.
 * Each request posts a keyed form with an operation code: 0 loads the list (Init), 1 reports
 * progress for comma-separated task ids, and 2 claims a single id. Every parsed reply replaces the
 * list, trims the type-1 chain and the claimed tasks, recomputes canGet and raises
 * event_BeginDayTask with the operation code. Game hooks such as Hupai and the T methods queue the
 * ids of unfinished matching tasks in tempstr through updateTask, which sends them only when
 * called with types 1,1; NewGame clears the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using static ConstString;

public class TaskItem
{
    public string id, type1, type2, totalp, progress, prize, prize_type, prize_num, desc, gameid;
    //state: 0未完成 1已完成有奖励 2已领取
    public string state;
}

public class DayTaskList
{
    /// <summary>
    /// Mirrors the reply; only data is read here.
    /// </summary>
    public string arr0, arr1, result, msg;
    public List<TaskItem> data = new List<TaskItem>();
}

public class DayTaskWWW : MonoBehaviour
{
    static DayTaskWWW self = null;
    public static DayTaskWWW Self { get { return self; } }
    /// <summary>
    /// The first instance becomes Self, and later instances leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
    }

    public void Init()
    {
        DayTaskOper(0, string.Empty);
    }

    public static List<TaskItem> CurDayTask = new List<TaskItem>();
    /// <summary>
    /// True after a reply when any remaining task has state "1".
    /// </summary>
    public static bool canGet = false;
    public void DayTaskOper(int oper, string arr8)
    {
        isDayT = true;
        StartCoroutine(DayTaskOperJson(oper, arr8));
    }

    public event Event_BeginDayTask event_BeginDayTask;
    static bool isDayT = false;
    IEnumerator DayTaskOperJson(int oper, string arr8)
    {
        int currtime = MessageLogic.Time_Server;
        // skey joins the operation, player uid, sp, pwdMd5, platform and server time, is passed
        // through MessageDate.JalrevexPwdMd5, and is sent as arr6 alongside the same values.
        string skey = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp + Desk.Players[0].pwdMd5
                        + ((int)Application.platform).ToString() + currtime.ToString();
        skey = MessageDate.JalrevexPwdMd5(skey);
        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", Desk.Players[0].Uid);
        form.AddField("arr2", Desk.Players[0].sp);
        form.AddField("arr3", Desk.Players[0].pwdMd5);
        form.AddField("arr4", (int)Application.platform);
        form.AddField("arr5", currtime);
        form.AddField("arr6", skey);
        form.AddField("arr7", Desk.Players[0].Gameid);
        form.AddField("arr8", arr8);

        WWW www = new WWW(GameConfig.URL_Daytask, form);
        yield return www;
        // A failed request or an empty reply leaves CurDayTask as it was and raises no event.
        isDayT = false;
        if (www.error == null)
        {
            if (www.text != string.Empty)
                getDayTaskjson(www.text, oper, arr8);
        }
    }
    
    
    void getDayTaskjson(string json, int oper, string arr8)
    {
        DayTaskList dtl = null;
        try
        {
            dtl = JsonMapper.ToObject<DayTaskList>(json);
            // The list is cleared only after parsing succeeds, so a reply that fails to parse
            // keeps the previous list.
            CurDayTask.Clear();
            canGet = false;
          
                CurDayTask.AddRange(dtl.data);
            // Only the first unclaimed step of the 1,1 then 1,2 then 1,3 chain stays visible: if
            // 1,1 is unfinished, 1,2 and 1,3 are dropped; if 1,1 is claimed, it is dropped and 1,2
            // stays while 1,3 is dropped; if 1,2 is also claimed, both are dropped and 1,3 stays.
            if (RemoveItem(1, 1, false))
            {
                if (!RemoveItem(1, 2, false))
                    RemoveItem(1, 3, true);
            }
            else
            {
                RemoveItem(1, 2, true);
                RemoveItem(1, 3, true);
            }
            // Walking backwards lets claimed tasks be removed without skipping the entry that
            // follows.
            for (int a = CurDayTask.Count - 1; a >= 0; a--)
            {
                if (CurDayTask[a].state == "1")
                    canGet = true;
                if (CurDayTask[a].state == "2")
                    CurDayTask.Remove(CurDayTask[a]);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        // The event is raised even after a parse error, with whatever list is now held.
        if (event_BeginDayTask != null)
            event_BeginDayTask(oper);
    }

    /// <summary>
    /// Returns true when task t1,t2 exists and was removed: always when must is set, otherwise only
    /// if it is already claimed.
    /// </summary>
    bool RemoveItem(int t1, int t2, bool must)
    {
        if (FindTaskItem(t1, t2) > -1)
        {
            if (must)
            {
                CurDayTask.Remove(CurDayTask[FindTaskItem(t1, t2)]);
                return true;
            }
            else
            {
                if (CurDayTask[FindTaskItem(t1, t2)].state == "2")
                {
                    CurDayTask.Remove(CurDayTask[FindTaskItem(t1, t2)]);
                    return true;
                }
            }
        }
        return false;
    }
    //牌局内容*****************************************************
    public void updateTask(int Type1, int Type2, int progress)
    {
        // Each call appends the id of the matching task while that task is still in state "0".
        int index;
        index=FindTaskItem(Type1, Type2);
        if (index > -1 && CurDayTask[index].state == "0")
        {
            tempstr += CurDayTask[index].id + ",";
        }
        // Types 1,1 act as the flush: the trailing comma is cut, e.g. "12,15," becomes "12,15",
        // and the string is sent with operation 1. tempstr itself is reset only by NewGame.
        if (Type1 == 1 && Type2 == 1 && tempstr != string.Empty)
        {
            tempstr = tempstr.Substring(0, tempstr.LastIndexOf(','));
            DayTaskOper(1, tempstr);
        }
    }

    /// <summary>
    /// Returns the index of the first task whose type strings equal the numbers as text, or -1;
    /// because the comparison is on strings, "01" would not match 1.
    /// </summary>
    int FindTaskItem(int type1, int type2)
    {
        for (int a = 0; a < CurDayTask.Count; a++)
        {
            if (CurDayTask[a].type1 == type1.ToString() &&
                CurDayTask[a].type2 == type2.ToString())
            {
                return a;
            }
        }
        return -1;
    }
    int deskhu = -1;

    #region
    int dianpao = 0;
    int Mgang = 0;
    int Agang = 0;
    int DiQue = 0;
    string tempstr = string.Empty;

	/// <summary>
	/// Resets the per-game counters and the queued task ids.
	/// </summary>
	public void NewGame()
	{
		deskhu = -1;
		dianpao = 0;
		Mgang = 0;
		Agang = 0;
		DiQue = 0;
		tempstr = string.Empty;
	}


	public void T21()
	{
		updateTask(2, 1, 1);
	}

	public void T22()
	{
		updateTask(2, 2, 1);
	}
    public void T23()
	{
		updateTask(2, 3, 1);
	}
    public void T24()
	{
		updateTask(2, 4, 1);
	}
	public void T25()
	{
		updateTask(2, 5, 1);
	}

	public void T26()
	{
		updateTask(2, 6, 1);
	}
	public void T27()
	{
		updateTask(2, 7, 1);
	}
	public void T28()
	{
		updateTask(2, 8, 1);
	}
	
	public void T31()
	{
		updateTask(3, 1, 1);
	}
	public void T32()
	{
		updateTask(3, 2, 1);
	}
    public void T33()
	{
		updateTask(3, 3, 1);
    }
    public void T34()
    {
        updateTask(3, 4, 1);
    }
    /// <summary>
    /// Sends match tasks at once instead of queuing them: task 1,3 always, task 3,5 only for first
    /// place, joined with a comma. The local tempstr leaves the queued ids untouched.
    /// </summary>
    public void MatchOper(GameMatchInfo match)
    {
        string tempstr = string.Empty;
        int index;
        index = FindTaskItem(1, 3);
        if (index > -1 && CurDayTask[index].state == "0")
        {
            tempstr = CurDayTask[index].id;
        }
        if (match.myRanking == 1)
        {
            index = FindTaskItem(3, 5);
            if (index > -1 && CurDayTask[index].state == "0")
            {
                if (tempstr != string.Empty)
                    tempstr += "," + CurDayTask[index].id;
                else
                    tempstr = CurDayTask[index].id;
            }
        }
        if (tempstr != string.Empty)
        {
            DayTaskOper(1, tempstr);
        }
    }
    public void T36()
    {
        updateTask(3, 6, 1);
    }
    public void T37()
    {
        updateTask(3, 7, 1);
    }
    public void T38()
    {
        updateTask(3, 8, 1);
    }
	#region 胡牌
	/// <summary>
	/// A non-negative HuType counts task 1,2; types 1,4,5,6,7 and 12 add 2,2 (and 3,4 when huway is
	/// 2); and DiQue 1, 2 or 3 picks 2,9, 2,8 or 2,7. huway 2 and daiyigen above 0 add 2,10 and
	/// 2,11 for any HuType. HuType 1 to 3 adds 2,1 (and type 1 also adds 3,2), and 4 to 11 adds 3,1
	/// plus 3,5 except for 4 and 11. Nothing is sent until a 1,1 update.
	/// </summary>
	public void Hupai(int HuType, int huway, int daiyigen)
	{

		if (HuType >= 0)
		{
			updateTask(1, 2, 1);
			switch (HuType)
			{
				case 1:
				case 4:
				case 5:
				case 6:
				case 7:
				case 12:
					updateTask(2, 2, 1);
					if (huway == 2)
						updateTask(3, 4, 1);
					break;
			}

			if (DiQue == 1)
				updateTask(2, 9, 1);
			else if (DiQue == 2)
				updateTask(2, 8, 1);
			else if (DiQue == 3)
				updateTask(2, 7, 1);
		}

		if (huway == 2)
			updateTask(2, 10, 1);
		if (daiyigen > 0)//带根
			updateTask(2, 11, 1);

		if (HuType == 1 || HuType == 2 || HuType == 3)
		{
			updateTask(2, 1, 1);

			if (HuType == 1)
				updateTask(3, 2, 1);
		}
		if (HuType >= 4 && HuType <= 11)
		{
			updateTask(3, 1, 1);

			if (HuType != 4 && HuType != 11)
				updateTask(3, 5, 1);
		}

	}
	#endregion
	#endregion
}
