/*
 * Drives the social screen's five lists: friends, nearby players, posts, activities and promoted
 * games. Each opener checks UiFrmNewLBS.isLock, sets it, hides every list and button bar, and
 * sends a request. The Show*List methods fill twelve reusable slots from static lists. Scrolling
 * is simulated: each Drag* method checks how far the content has moved, and its *changeShow
 * partner shifts a twelve-entry window six entries along the backing list, then snaps the content
 * back so the same slots show the new entries. The *Btns methods open detail popups only while no
 * request holds the lock.
 */
using UnityEngine;
using static ConstString;
using m_SocketCmd;

public class MyFriendPanel : MonoBehaviour
{

    /// <summary>
    /// Single instance behind Self; the first Awake sets it and later instances do not replace it.
    /// </summary>
    private static MyFriendPanel self;
    [SerializeField]
    private GameObject btnFriend;
    [SerializeField]
    private UISprite spfriend;
    [SerializeField]
    private GameObject btnNear;
    [SerializeField]
    private UISprite spnear;

    [SerializeField]
    private FriendBtns myFriendBtns;
    [SerializeField]
    private NearBtns myNearBtns;

    [SerializeField]
    private GameObject FriendListg;
    [SerializeField]
    private Transform FriendListT;
    [SerializeField]
    private UIPanel FriendListP;
    /// <summary>
    /// Reusable row slots. Every slot array here needs at least twelve entries, because each fill
    /// and each page writes slots 0 to 11.
    /// </summary>
    [SerializeField]
    private MyFriendItem[] MyFriendItems;


    [SerializeField]
    private GameObject NearListg;
    [SerializeField]
    private Transform NearListT;
    [SerializeField]
    private UIPanel NearListP;
    [SerializeField]
    private NearItem[] NearItems;





    [SerializeField]
    private GameObject GameListg;
    [SerializeField]
    private Transform GameListT;
    [SerializeField]
    private UIPanel GameListP;
    [SerializeField]
    private GameItem[] GameItems;


    [SerializeField]
    private UITexture txguanggao;
    [SerializeField]
    private UILabel lbguanggao;


    [SerializeField]
    private GameObject QPSListg;
    [SerializeField]
    private Transform QPSListT;
    [SerializeField]
    private UIPanel QPSListP;
    [SerializeField]
    private QpsItem[] QPSItems;

    [SerializeField]
    private GameObject HDListg;
    [SerializeField]
    private Transform HDListT;
    [SerializeField]
    private UIPanel HDListP;
    [SerializeField]
    private HDItem[] HDItems;



    /// <summary>
    /// Inclusive window into the friend list that the twelve slots show. End is always Start + 11,
    /// both move in steps of 6, and Start never drops below 0. Each list below has its own pair
    /// kept the same way.
    /// </summary>
    private int curFriendStartid = 0;
    private int curFriendEndid = 11;

    private int curNearStartid = 0;
    private int curNearEndid = 11;

    private int curQpsStartid = 0;
    private int curQpsEndid = 11;

    private int curHDStartid = 0;
    private int curHDEndid = 11;


    private int curGameStartid = 0;
    private int curGameEndid = 11;

    
    public static MyFriendPanel Self
    {
        get
        {
            return self;
        }
    }


    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
    }

    /// <summary>
    /// Opens a tab by index: 0 friends, 1 nearby players, 2 post search using LbsStore.SearchTyp, 3
    /// activities, 4 games. Indexes 0 and 1 show the two tab buttons; 2 to 4 leave them hidden.
    /// </summary>
    public void Show(int idx)
    {
        btnFriend.SetActive(false);
        btnNear.SetActive(false);
        close();
        CloseAllList();
        if (idx == 0)
        {
            btnFriend.SetActive(true);
            btnNear.SetActive(true);
            Sm_click_Friend();
        }
        else if (idx == 1)
        {
            btnFriend.SetActive(true);
            btnNear.SetActive(true);
            Sm_click_Near();
        }
        else if (idx == 2)
        {
            // When either coordinate string is "0", NoPosInfo is called and nothing is requested
            // or locked.
            if (UiFrmNewLBS.MyPosx == "0" || UiFrmNewLBS.MyPosy == "0")
            {
                UiFrmNewLBS.Self.NoPosInfo();
                return;
            }
            // The lock is shared with every opener and detail popup here. It is set before the
            // request so that repeated taps send nothing more; within this class it is cleared
            // only on paths that end without sending a request.
            if (!UiFrmNewLBS.isLock)
            {
                UiFrmNewLBS.isLock = true;
                CloseAllList();
                myFriendBtns.Show(null);
                myNearBtns.Show(null);
                LBSOper.Self.lbsDateOper(4, LbsStore.SearchTyp);
            }
        }
        else if (idx == 3)
        {
            if (UiFrmNewLBS.MyPosx == "0" || UiFrmNewLBS.MyPosy == "0")
            {
                UiFrmNewLBS.Self.NoPosInfo();
                return;
            }
            if (!UiFrmNewLBS.isLock)
            {
                UiFrmNewLBS.isLock = true;
                CloseAllList();
                myFriendBtns.Show(null);
                myNearBtns.Show(null);
                // Activities need LeiDaStore.MyLeidaInfo; without it only a tip is shown and no
                // request is sent.
                if (LeiDaStore.MyLeidaInfo == null)
                {
                    UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoLeiDa, 5);
                    UiFrmNewLBS.isLock = false;
                    return;
                }
                LBSOper.Self.FBHDOper(2, null);
            }
        }
        else if (idx == 4)
        {
            if (!UiFrmNewLBS.isLock)
            {
                UiFrmNewLBS.isLock = true;
                CloseAllList();
                myFriendBtns.Show(null);
                myNearBtns.Show(null);
                // A game list that is already loaded is shown at once and the lock is released,
                // since no request is pending; otherwise GameIconXML fetches it.
                if (OperWWW.GameshowList.Count > 0)
                {
                    ShowGameList();
                    UiFrmNewLBS.isLock = false;
                    return;
                }
                OperWWW.Self.GameIconXML();
            }
        }
    }
    /// <summary>
    /// 好友列表
    /// </summary>
    public void Sm_click_Friend()
    {
        // Friends tab: gives the friend button the gbtn2 sprite and the nearby button gbtn1, shows
        // a wait tip, then asks for the friend list.
        if (!UiFrmNewLBS.isLock)
        {
            spfriend.spriteName = "gbtn2";
            spnear.spriteName = "gbtn1";
            UiFrmNewLBS.isLock = true;
            CloseAllList();
            myFriendBtns.Show(null);
            myNearBtns.Show(null);
            close();
            UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1);
            OperWWW.Self.friendOper(1, string.Empty, string.Empty, false);
        }
    }

    /// <summary>
    /// 在线用户列表
    /// </summary>
    public void Sm_click_Near()
    {
        // The location check comes before the lock, so a missing position never sets isLock.
        if (UiFrmNewLBS.MyPosx == "0" || UiFrmNewLBS.MyPosy == "0")
        {
            UiFrmNewLBS.Self.NoPosInfo();
            return;
        }
        if (!UiFrmNewLBS.isLock)
        {
            spfriend.spriteName = "gbtn1";
            spnear.spriteName = "gbtn2";
            UiFrmNewLBS.isLock = true;
            CloseAllList();
            myFriendBtns.Show(null);
             myNearBtns.Show(null);
            close();
            UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1);
            LBSOper.Self.lbsDateOper(3, string.Empty);
        }
    }





    /// <summary>
    /// Resets the list to its top (content at 150, clip offset -150) and clears every slot so rows
    /// from a longer earlier list do not linger. It then fills up to twelve slots: with 5 friends,
    /// slots 0 to 4 are filled and 5 to 11 stay empty.
    /// </summary>
    public void ShowFriendList()
    {
        FriendListg.gameObject.SetActive(true);
        FriendListT.gameObject.SetActive(true);
        FriendListT.localPosition = new Vector3(0, 150, 0);
        FriendListP.clipOffset = new Vector2(0, -150);
        curFriendStartid = 0;
        curFriendEndid = 11;
        foreach(MyFriendItem temp in MyFriendItems)
        {
            temp.Show(null);
        }
        int idx = 12;
        if(MyFriendStore.myfriendlist.Count < 12)
        {
            idx = MyFriendStore.myfriendlist.Count;
        }
        for(int i = 0; i < idx; i++)
        {
            MyFriendItems[i].Show(MyFriendStore.myfriendlist[i]);
        }
    }


    /// <summary>
    /// Refreshes the message tip only on friend rows that are currently active.
    /// </summary>
    public void showLiuYan()
    {
        for (int i = 0; i < MyFriendItems.Length; i++)
        {
            if (MyFriendItems[i].gameObject.activeSelf)
            {
                MyFriendItems[i].showtip();
            }
        }
    }



    /// <summary>
    /// Ignored while a request holds the lock; other tips are closed before the button bar opens
    /// for val.
    /// </summary>
    public void ShowFriendBtns(MyFriendStore val)
    {
        if (!UiFrmNewLBS.isLock)
        {
            CtrlTips.Self.CloseAll();
            myFriendBtns.Show(val);
        }
    }



    /// <summary>
    /// Content y below 151 means it sits at or above its top position of 150, so the window pages
    /// back. Above 564 the list is scrolled to the bottom, so it pages forward. In between, nothing
    /// changes.
    /// </summary>
    public void DragFriend()
    {
        close();
        if (FriendListT.localPosition.y < 151f)              //上面
        {
            FchangeShow(true);
        }
        else if (FriendListT.localPosition.y > 564f)
        {
            FchangeShow(false);
        }
    }

    /// <summary>
    /// Moves the window six entries. Forward is allowed while entries remain past End: with 20
    /// friends, 0-11 becomes 6-17 and then 12-23, where the slots for 20 to 23 are cleared; it
    /// stops there because 23 is not below 19. Back is allowed while Start is not 0: 12-23 becomes
    /// 6-17 and then 0-11.
    /// </summary>
    void FchangeShow(bool down)
    {
        int num = 0;
        if (down)
        {
            if (curFriendStartid != 0)
            {
                curFriendEndid = curFriendEndid - 6;
                curFriendStartid = curFriendStartid - 6;
                // After paging back, the six rows that were on top now fill the lower half, so the
                // content is placed at its bottom (565). The clip offset always mirrors the
                // position so the visible area follows the moved content.
                FriendListT.localPosition = new Vector3(0, 565, 0);
                FriendListP.clipOffset = new Vector2(0, -565);
                if (curFriendEndid < 11)
                {
                    curFriendEndid = 11;
                }
                for (int i = curFriendStartid; i <= curFriendEndid; i++)
                {
                    MyFriendItems[num].Show(MyFriendStore.myfriendlist[i]);
                    num++;
                }
            }
        }
        else
        {
            if (curFriendEndid < (MyFriendStore.myfriendlist.Count - 1))
            {
                curFriendStartid = curFriendStartid + 6;
                curFriendEndid = curFriendEndid + 6;

                // After paging forward, the six rows that were at the bottom now fill the upper
                // half, so the content snaps back to its top.
                FriendListT.localPosition = new Vector3(0, 150, 0);
                FriendListP.clipOffset = new Vector2(0, -150);
                for (int i = curFriendStartid; i <= curFriendEndid; i++)
                {
                    if (i > MyFriendStore.myfriendlist.Count - 1)
                    {
                        MyFriendItems[num].Show(null);
                    }
                    else
                    {
                        MyFriendItems[num].Show(MyFriendStore.myfriendlist[i]);
                    }
                    num++;
                }
            }
        }
    }






    /// <summary>
    /// Same reset and twelve-slot fill as ShowFriendList, over MyLBSFrind.MyLBSFrindlist, whose map
    /// markers MapItems pools as type 1.
    /// </summary>
    public void ShowNearList()
    {
        NearListg.gameObject.SetActive(true);
        NearListT.gameObject.SetActive(true);
        NearListT.localPosition = new Vector3(0, 150, 0);
        NearListP.clipOffset = new Vector2(0, -150);
        curNearStartid = 0;
        curNearEndid = 11;
        foreach (NearItem temp in NearItems)
        {
            temp.Show(null);
        }
        int idx = 12;
        if (MyLBSFrind.MyLBSFrindlist.Count < 12)
        {
            idx = MyLBSFrind.MyLBSFrindlist.Count;
        }
        for (int i = 0; i < idx; i++)
        {
            NearItems[i].Show(MyLBSFrind.MyLBSFrindlist[i]);
        }
    }




    /// <summary>
    /// Ignored while the lock is set; other tips are closed before the nearby button bar opens for
    /// val.
    /// </summary>
    public void ShowNearBtns(MyLBSFrind val)
    {
        if (!UiFrmNewLBS.isLock)
        {
            CtrlTips.Self.CloseAll();
            myNearBtns.Show(val);
        }
    }



    public void DragNear()
    {
        close();
        if (NearListT.localPosition.y < 151f)              //上面
        {
            NchangeShow(true);
        }
        else if (NearListT.localPosition.y > 564f)
        {
            NchangeShow(false);
        }
    }

    /// <summary>
    /// Same six-entry paging as FchangeShow, over the nearby list.
    /// </summary>
    void NchangeShow(bool down)
    {
        int num = 0;
        if (down)
        {
            if (curNearStartid != 0)
            {
                curNearEndid = curNearEndid - 6;
                curNearStartid = curNearStartid - 6;
                NearListT.localPosition = new Vector3(0, 565, 0);
                NearListP.clipOffset = new Vector2(0, -565);
                if (curNearEndid < 11)
                {
                    curNearEndid = 11;
                }
                for (int i = curNearStartid; i <= curNearEndid; i++)
                {
                    NearItems[num].Show(MyLBSFrind.MyLBSFrindlist[i]);
                    num++;
                }
            }
        }
        else
        {
            if (curNearEndid < (MyLBSFrind.MyLBSFrindlist.Count - 1))
            {
                curNearStartid = curNearStartid + 6;
                curNearEndid = curNearEndid + 6;

                NearListT.localPosition = new Vector3(0, 150, 0);
                NearListP.clipOffset = new Vector2(0, -150);
                for (int i = curNearStartid; i <= curNearEndid; i++)
                {
                    if (i > MyLBSFrind.MyLBSFrindlist.Count - 1)
                    {
                        NearItems[num].Show(null);
                    }
                    else
                    {
                        NearItems[num].Show(MyLBSFrind.MyLBSFrindlist[i]);
                        // Reached when paging forward brings the last nearby entry into the
                        // window.
                        if(i == MyLBSFrind.MyLBSFrindlist.Count - 1)
                        {
                            //引导操作.....判断是否需要显示雷达操作
                            
                            CtrlTips.Self.ShowLeidaUp(0);
                        }
                    }
                    num++;
                }
            }
        }
    }



    public void sm_click_FBVIP()
    {
        CtrlTips.Self.ShowQPSfb(0);
    }


    /// <summary>
    /// Same reset and fill as ShowFriendList, over MyLBSFrind.MyQPSlist (map type 2).
    /// </summary>
    public void ShowQPSList()
    {
        QPSListg.gameObject.SetActive(true);
        QPSListT.gameObject.SetActive(true);
        QPSListT.localPosition = new Vector3(0, 150, 0);
        QPSListP.clipOffset = new Vector2(0, -150);
        curQpsStartid = 0;
        curQpsEndid = 11;
        foreach (QpsItem temp in QPSItems)
        {
            temp.Show(null);
        }
        int idx = 12;
        if (MyLBSFrind.MyQPSlist.Count < 12)
        {
            idx = MyLBSFrind.MyQPSlist.Count;
        }
        for (int i = 0; i < idx; i++)
        {
            QPSItems[i].Show(MyLBSFrind.MyQPSlist[i]);
        }

    }

    /// <summary>
    /// Logs a click event for the local player, then closes other tips and shows the post's
    /// details; blocked while the lock is set.
    /// </summary>
    public void ShowQPSBtns(MyLBSFrind val)
    {
        if (!UiFrmNewLBS.isLock)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs click_QPS_Item");
            CtrlTips.Self.CloseAll();
            CtrlTips.Self.ShowQPSInfo(val);
        }
    }



    public void DragQPS()
    {
        close();
        if (QPSListT.localPosition.y < 151f)              //上面
        {
            QchangeShow(true);
        }
        else if (QPSListT.localPosition.y > 564f)
        {
            QchangeShow(false);
        }
    }

    /// <summary>
    /// Same six-entry paging as FchangeShow, over MyQPSlist.
    /// </summary>
    void QchangeShow(bool down)
    {
        int num = 0;
        if (down)
        {
            if (curQpsStartid != 0)
            {
                curQpsEndid = curQpsEndid - 6;
                curQpsStartid = curQpsStartid - 6;
                QPSListT.localPosition = new Vector3(0, 565, 0);
                QPSListP.clipOffset = new Vector2(0, -565);
                if (curQpsEndid < 11)
                {
                    curQpsEndid = 11;
                }
                for (int i = curQpsStartid; i <= curQpsEndid; i++)
                {
                    QPSItems[num].Show(MyLBSFrind.MyQPSlist[i]);
                    num++;
                }
            }
        }
        else
        {
            if (curQpsEndid < (MyLBSFrind.MyQPSlist.Count - 1))
            {
                curQpsStartid = curQpsStartid + 6;
                curQpsEndid = curQpsEndid + 6;

                QPSListT.localPosition = new Vector3(0, 150, 0);
                QPSListP.clipOffset = new Vector2(0, -150);
                for (int i = curQpsStartid; i <= curQpsEndid; i++)
                {
                    if (i > MyLBSFrind.MyQPSlist.Count - 1)
                    {
                        QPSItems[num].Show(null);
                    }
                    else
                    {
                        QPSItems[num].Show(MyLBSFrind.MyQPSlist[i]);
                    }
                    num++;
                }
            }
        }
    }




    public void sm_click_FBHD()
    {
        CtrlTips.Self.ShowFbHd(0);
    }



    /// <summary>
    /// Same reset and fill as ShowFriendList, over MyLBSFrind.MyHDlist (map type 3).
    /// </summary>
    public void ShowHDList()
    {
        HDListg.gameObject.SetActive(true);
        HDListT.gameObject.SetActive(true);
        HDListT.localPosition = new Vector3(0, 150, 0);
        HDListP.clipOffset = new Vector2(0, -150);
        curHDStartid = 0;
        curHDEndid = 11;
        foreach (HDItem temp in HDItems)
        {
            temp.Show(null);
        }
        int idx = 12;
        if (MyLBSFrind.MyHDlist.Count < 12)
        {
            idx = MyLBSFrind.MyHDlist.Count;
        }
        for (int i = 0; i < idx; i++)
        {
            HDItems[i].Show(MyLBSFrind.MyHDlist[i]);
        }
    }

    /// <summary>
    /// Logs a click event, then shows the activity's details; blocked while the lock is set.
    /// </summary>
    public void ShowHDBtns(MyLBSFrind val)
    {
        if (!UiFrmNewLBS.isLock)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs click_HD_Item");
            CtrlTips.Self.CloseAll();
            CtrlTips.Self.ShowHDInfo(val);
        }
    }


    public void DragHD()
    {
        close();
        if (HDListT.localPosition.y < 151f)              //上面
        {
            HchangeShow(true);
        }
        else if (HDListT.localPosition.y > 564f)
        {
            HchangeShow(false);
        }
    }

    /// <summary>
    /// Same six-entry paging as FchangeShow, over MyHDlist.
    /// </summary>
    void HchangeShow(bool down)
    {
        int num = 0;
        if (down)
        {
            if (curHDStartid != 0)
            {
                curHDEndid = curHDEndid - 6;
                curHDStartid = curHDStartid - 6;
                HDListT.localPosition = new Vector3(0, 565, 0);
                HDListP.clipOffset = new Vector2(0, -565);
                if (curHDEndid < 11)
                {
                    curHDEndid = 11;
                }
                for (int i = curHDStartid; i <= curHDEndid; i++)
                {
                    HDItems[num].Show(MyLBSFrind.MyHDlist[i]);
                    num++;
                }
            }
        }
        else
        {
            if (curHDEndid < (MyLBSFrind.MyHDlist.Count - 1))
            {
                curHDStartid = curHDStartid + 6;
                curHDEndid = curHDEndid + 6;

                HDListT.localPosition = new Vector3(0, 150, 0);
                HDListP.clipOffset = new Vector2(0, -150);
                for (int i = curHDStartid; i <= curHDEndid; i++)
                {
                    if (i > MyLBSFrind.MyHDlist.Count - 1)
                    {
                        HDItems[num].Show(null);
                    }
                    else
                    {
                        HDItems[num].Show(MyLBSFrind.MyHDlist[i]);
                    }
                    num++;
                }
            }
        }
    }











    /// <summary>
    /// Same reset and fill as the other lists, over OperWWW.GameshowList, and also loads the
    /// banner. The banner texture is cleared first so an earlier one is not shown while the new one
    /// loads.
    /// </summary>
    public void ShowGameList()
    {
        GameListg.gameObject.SetActive(true);
        GameListT.gameObject.SetActive(true);
        GameListT.localPosition = new Vector3(0, 150, 0);
        GameListP.clipOffset = new Vector2(0, -150);
        curGameStartid = 0;
        curGameEndid = 11;
        txguanggao.mainTexture = null;
        if (OperWWW.guanggaoIco != string.Empty)
        {
            try
            {
                // Keeps the file name with its leading slash: "a/b/c.png" gives "/c.png", which is
                // appended to GameConfig.ImgDataPath, while the full value is the source. A
                // returned texture is used at once, and GetimgCallback sets one when it reports
                // ret 0.
                int start = OperWWW.guanggaoIco.LastIndexOf('/');
                string lastpath = OperWWW.guanggaoIco.Substring(start, OperWWW.guanggaoIco.Length - start);
                Texture2D temp = GameWWW.GetTexture(GameConfig.ImgDataPath + lastpath, OperWWW.guanggaoIco, null, GetimgCallback);
                if (temp != null)
                {
                    txguanggao.mainTexture = temp;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        lbguanggao.text = OperWWW.guanggaostr;

        foreach (GameItem temp in GameItems)
        {
            temp.Show(null);
        }
        int idx = 12;
        if (OperWWW.GameshowList.Count < 12)
        {
            idx = OperWWW.GameshowList.Count;
        }
        for (int i = 0; i < idx; i++)
        {
            GameItems[i].Show(OperWWW.GameshowList[i]);
        }
    }


    private void GetimgCallback(int ret, Texture2D Tex, object arg)
    {
        if (ret == 0)
        {
            txguanggao.mainTexture = Tex;
        }
    }



    /// <summary>
    /// Logs a click event, then shows the game's details; blocked while the lock is set.
    /// </summary>
    public void ShowGameBtns(gameitem val)
    {
        if (!UiFrmNewLBS.isLock)
        {
            velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs click_Game_Item");
            CtrlTips.Self.CloseAll();
            CtrlTips.Self.ShowGameInfo(val);
        }
    }



    /// <summary>
    /// Same thresholds as DragFriend, but the button bars are left as they are.
    /// </summary>
    public void DragGame()
    {
        if (GameListT.localPosition.y < 151f)              //上面
        {
            GchangeShow(true);
        }
        else if (GameListT.localPosition.y > 564f)
        {
            GchangeShow(false);
        }
    }

    /// <summary>
    /// Same six-entry paging as FchangeShow, over OperWWW.GameshowList.
    /// </summary>
    void GchangeShow(bool down)
    {
        int num = 0;
        if (down)
        {
            if (curGameStartid != 0)
            {
                curGameEndid = curGameEndid - 6;
                curGameStartid = curGameStartid - 6;
                GameListT.localPosition = new Vector3(0, 565, 0);
                GameListP.clipOffset = new Vector2(0, -565);
                if (curGameEndid < 11)
                {
                    curGameEndid = 11;
                }
                for (int i = curGameStartid; i <= curGameEndid; i++)
                {
                    GameItems[num].Show(OperWWW.GameshowList[i]);
                    num++;
                }
            }
        }
        else
        {
            if (curGameEndid < (OperWWW.GameshowList.Count - 1))
            {
                curGameStartid = curGameStartid + 6;
                curGameEndid = curGameEndid + 6;

                GameListT.localPosition = new Vector3(0, 150, 0);
                GameListP.clipOffset = new Vector2(0, -150);
                for (int i = curGameStartid; i <= curGameEndid; i++)
                {
                    if (i > OperWWW.GameshowList.Count - 1)
                    {
                        GameItems[num].Show(null);
                    }
                    else
                    {
                        GameItems[num].Show(OperWWW.GameshowList[i]);
                    }
                    num++;
                }
            }
        }
    }





    /// <summary>
    /// Hides both detail button bars; the lists themselves stay as they are.
    /// </summary>
    public void close()
    {
        myFriendBtns.Show(null);

        myNearBtns.Show(null);
    }

    /// <summary>
    /// Hides all five lists and their contents, blanks every map marker through HidePoint, then
    /// hides the separate position marker through MapItems.Show.
    /// </summary>
    public void CloseAllList()
    {
        MapItems.Self.HidePoint();
        NearListg.SetActive(false);
        NearListT.gameObject.SetActive(false);
        FriendListg.SetActive(false);
        FriendListT.gameObject.SetActive(false);
        GameListg.SetActive(false);
        GameListT.gameObject.SetActive(false);
        QPSListg.SetActive(false);
        QPSListT.gameObject.SetActive(false);
        HDListg.SetActive(false);
        HDListT.gameObject.SetActive(false);
        MapItems.Self.Show();
    }


}
