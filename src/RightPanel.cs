/*
 * Keeps the selected friend-panel list in static ListState and redraws it: ShowList closes every
 * list, calls showpoint on each entry of the list's MyLBSFrind collection for states 1 to 3, then
 * shows the matching list. The sex buttons sort MyFriendStore.myfriendlist in state 0 and
 * MyLBSFrind.MyLBSFrindlist in any other state, then redraw.
 */
using UnityEngine;
using Common.Tool;
public class RightPanel : MonoBehaviour
{

    #region 好友列表按钮
    /// <summary>
    /// Static, so it is shared across instances, and ShowList() with no argument reuses it.
    /// </summary>
    public static int ListState = 0;

    [SerializeField]
    private MyFriendPanel myFriendPanel;

    public void Show(int idx)
    {
        // Goes through MyFriendPanel.Show rather than ShowList, so showpoint is not called here.
        ListState = idx;
        myFriendPanel.Show(idx);
    }


    public void Sm_click_AddUid()
    {
        CtrlTips.Self.ShowAddUid();
    }

    public void sm_click_Upleida()
    {
		CtrlTips.Self.ShowLeidaUp(1);

    }

    /// <summary>
    /// 显示所有列表
    /// </summary>
    public void ShowList()
    {
        ShowList(ListState);
    }

    /// <summary>
    /// 显示列表
    /// </summary>
    /// <param name="idx"></param>
    public void ShowList(int idx)
    {
        ListState = idx;
        
        // An unknown index is still stored but leaves the lists untouched.
        switch (idx)
        {
            case 0:
                myFriendPanel.CloseAllList();


                myFriendPanel.ShowFriendList();
                break;
            case 1:
                myFriendPanel.CloseAllList();
                foreach (MyLBSFrind item in MyLBSFrind.MyLBSFrindlist)
                {
                    item.showpoint();
                }
                myFriendPanel.ShowNearList();
                break;
            case 2:
                myFriendPanel.CloseAllList();
                foreach (MyLBSFrind item in MyLBSFrind.MyQPSlist)
                {
                    item.showpoint();
                }
                myFriendPanel.ShowQPSList();
                break;
            case 3:
                myFriendPanel.CloseAllList();
                foreach (MyLBSFrind item in MyLBSFrind.MyHDlist)
                {
                    item.showpoint();
                }
                myFriendPanel.ShowHDList();
                break;
            case 4:
                myFriendPanel.CloseAllList();

                myFriendPanel.ShowGameList();

                break;
            default:
                break;
        }
    }
   
    public void sm_click_nan()
    {
        if (ListState == 0)
        {
			// Ascending sex through subtraction: sex 1 against 2 gives -1, so 1 comes first.
			// List.Sort is unstable, so entries with equal sex may change order.
			MyFriendStore.myfriendlist.Sort((MyFriendStore a ,MyFriendStore b) =>{return a.sex-b.sex;
			});
            myFriendPanel.ShowFriendList();
        }
        else
        {
			// Every state but 0 sorts the near list. Ties fall back to distance truncated to int,
			// so 3.7 and 3.2 compare equal.
			MyLBSFrind.MyLBSFrindlist.Sort(( MyLBSFrind a ,MyLBSFrind b) =>{
                if (a.sex != b.sex)
                {
                    return a.sex - b.sex;
                }
                return (int)a.distance - (int)b.distance;
            });
            myFriendPanel.ShowNearList();
        }
    }

    public void sm_click_nv()
    {
        if (ListState == 0)
        {
			MyFriendStore.myfriendlist.Sort((MyFriendStore a ,MyFriendStore b) =>{return b.sex-a.sex;
			});
            myFriendPanel.ShowFriendList();
        }
        else
        {
			// Descending sex, with distance still ascending.
			MyLBSFrind.MyLBSFrindlist.Sort(( MyLBSFrind a ,MyLBSFrind b) =>{
				if (b.sex != a.sex)
                {
                    return b.sex - a.sex;
                }
                return (int)a.distance - (int)b.distance;
            });
            myFriendPanel.ShowNearList();
        }
    }
    #endregion

}
