/*
 * Task and achievement list window. A row of toggles picks one of three tabs, and the selected tab
 * fills one scrolling root with rows taken from pooled item prefabs. Show forces the first tab and
 * calls OnCheck, which maps the first checked toggle to a tab number (index 0 gives tab 1) and
 * passes it to ShowTaskByType. Tabs 1 and 2 reuse the task row pool, tab 3 reuses the achievement
 * row pool, and each tab hides the other pool's rows. SetTaskItemState lets outside code refresh
 * one task row in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIFrmTask : UIFrmBase
{
    /// <summary>
    /// Local Y of the top row. Each later row sits 75 units lower, so rows land at 70, -5, -80 and
    /// so on.
    /// </summary>
    private const int BeginItemPosY = 70;

    [SerializeField]
    private UITaskItem TaskItemPrb;

    [SerializeField]
    private UIAchicItem AchiItemPrb;

    [SerializeField]
    private UIToggle[] ToggleTypes;

    [SerializeField]
    private Transform TaskItemRoot;

    /// <summary>
    /// Number of the tab last drawn (1 to 3); 0 means no tab has been drawn yet.
    /// </summary>
    private int CurrType;

    /// <summary>
    /// Task row pool. It grows on demand and never shrinks; rows past the current list are
    /// deactivated rather than destroyed.
    /// </summary>
    private List<UITaskItem> itemList = new List<UITaskItem>();

    private List<UIAchicItem> AchiList = new List<UIAchicItem>(); 

    protected override void Init()
    {
        base.Init();
    }

    public override void Show()
    {
        base.Show();
        ToggleTypes[0].value = true;
        // Resetting to 0 stops ShowTaskByType's same-tab check from skipping the redraw when the
        // window reopens on the tab it last showed.
        CurrType = 0;
        OnCheck();
    }

    void ShowTaskByType(int type)
    {
        // Repeated toggle events for the tab already on screen do nothing.
        if (CurrType == type)
            return;
        CurrType = type;
        List<Task> tasklist = null;
        if (type == 1 || type == 2)
        {
            if (type == 1)
            {
                tasklist = GameConfig.TaskConfig.TaskList1;

                velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Chengjiu click_1");
            }
            else if (type == 2)
            {
                tasklist = GameConfig.TaskConfig.TaskList2;

                velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Chengjiu click_2");
            }

            // Scrolls back to the top before repopulating by resetting both the root position and
            // the panel's clip offset.
            TaskItemRoot.localPosition = Vector3.zero;
            TaskItemRoot.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            int showcount = 0;
            UITaskItem shownode = null;

            for (int i = 0; i < AchiList.Count; i++)
                AchiList[i].gameObject.SetActive(false);

            if (tasklist != null)
            {
                for (int i = 0; i < tasklist.Count; i++)
                {
                    // Reuses an existing pooled row when there is one; otherwise instantiates a
                    // new row and adds it to the pool.
                    if (showcount >= itemList.Count)
                    {
                        shownode = Instantiate(TaskItemPrb) as UITaskItem;
                        itemList.Add(shownode);
                    }
                    else
                        shownode = itemList[i];
                    shownode.transform.parent = TaskItemRoot;
                    shownode.transform.localPosition = new Vector3(0, BeginItemPosY - showcount * 75, 0);
                    shownode.transform.localScale = new Vector3(1, 1, 1);
                    shownode.Init(tasklist[i], "bg14");
                    shownode.gameObject.SetActive(true);
                    showcount++;
                }
            }

            // Hides rows left over from a longer earlier list.
            for (int i = showcount; i < itemList.Count; i++)
                itemList[i].gameObject.SetActive(false);
        }
        else if (type == 3)
        {
            //成就
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Chengjiu click_3");
            TaskItemRoot.localPosition = Vector3.zero;
            TaskItemRoot.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            int showcount = 0;
            UIAchicItem shownode = null;

            for (int i = 0; i < itemList.Count; i++)
                itemList[i].gameObject.SetActive(false);

            // With no achievement list the tab stays empty, because the task rows were already
            // hidden above.
            if (AchieveConfig.achList == null)
                return;
            // An empty list triggers AchieveConfig.Init before drawing.
            if (AchieveConfig.achList.Count == 0)
                AchieveConfig.Init();

            for (int i = 0; i < AchieveConfig.achList.Count; i++)
            {
                if (showcount >= AchiList.Count)
                {
                    shownode = Instantiate(AchiItemPrb) as UIAchicItem;
                    AchiList.Add(shownode);
                }
                else
                    shownode = AchiList[i];
                shownode.transform.parent = TaskItemRoot;
                shownode.transform.localPosition = new Vector3(0, BeginItemPosY - showcount * 75, 0);
                shownode.transform.localScale = new Vector3(1, 1, 1);
                shownode.Init(AchieveConfig.achList[i], "bg14");
                shownode.gameObject.SetActive(true);
                showcount++;
            }
        }
    }

    public void SetTaskItemState(Task task)
    {
        // Finds the first pooled row whose task has the same TaskID and refreshes that row with
        // its own Task object, not the argument. Rows with no task are skipped, and no match does
        // nothing.
        for (int i = 0; i < itemList.Count; i++)
        {
            Task myTask = itemList[i].GetTask();
            if (myTask != null && myTask.TaskID == task.TaskID)
            {
                itemList[i].RefItem(myTask);
                break;
            }
        }
        
    }

    public void OnCheck()
    {
        // Runs from the toggles' change events as well as from Show. Only the first checked toggle
        // counts, so toggle i shows tab i+1.
        for (int i = 0; i < ToggleTypes.Length; i++)
        {
            if (ToggleTypes[i].value)
            {
                ShowTaskByType(i+1);
                break;
            }
        }
    }

    public void btnClose()
    {
        Hide();
        UIManage.Self.ShowRoom();
    }
}
