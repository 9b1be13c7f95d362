/*
 * Main menu frame that shows the local player's nickname, VIP badge, head image and two coin
 * balances, and sends button presses to other frames through UIManage. Show subscribes once to
 * player-change events so the header refreshes whenever player 0 changes. It also asks the Android
 * host class, only on the first Show, whether the exit and more-games hooks apply, and caches the
 * answers. The event and exchange buttons build a signed URL that includes the server time. The
 * exit button either offers a pending gift pack first or goes straight to exit handling, which
 * calls the host's exit or opens UIFrmExit.
 */
using UnityEngine;
 

public class UIFrmSystem : UIFrmBase
{
    [SerializeField] private UITexture headimg_web;
    [SerializeField] private UILabel nickName;
    [SerializeField] private UILabel coinNum0;
    [SerializeField] private UILabel coinNum1;
    [SerializeField] private UISprite VipLv;
	private bool IsAddEvent;



    [SerializeField]
    private UISprite imgChongzhi;


    //退出 和 更多 是哪一个
    [SerializeField]
    private GameObject[] btnExits;
    [SerializeField]
    private GameObject[] btnMore;


    //“更多”，1，表示可以显示
    private int canshowmore=-1;
    //“退出”，1，表示可以显示
    private int canshowexit=-1;

    public int ValShowExit
    {
        get { return canshowexit; }
    }
	public  override  void  Show()
    {
        // IsAddEvent makes repeated Show calls subscribe only once.
        if (!IsAddEvent)
        {
            IsAddEvent = true;
            MessageLogic.event_DeskPlayerChangeInfo += new Event_Player_Change(MessageLogic_event_DeskPlayerChangeInfo);
        }
        setInfo();

        btnExits[0].SetActive(true);
        btnExits[1].SetActive(false);

        // -1 means the host has not been asked yet, so the Android queries run only on the first
        // Show and later shows keep the same button choice.
        if (canshowmore < 0)
        {
            canshowmore = CanShowMore();

            canshowexit = CanShowExit();

            if (canshowmore>0)
            {
                btnMore[0].SetActive(true);
                btnMore[1].SetActive(false);
            }
            else
            {
                btnMore[0].SetActive(false);
                btnMore[1].SetActive(true);
            }
        }
        
        
        base.Show();
    }

    void MessageLogic_event_DeskPlayerChangeInfo(Player p, int type)
    {
        // Only changes for seat 0, the local player, refresh the header.
        if (p.PlayerIndex == 0)
        {
            setInfo();
        }
    }
    void setInfo()
    {
        Player p = Desk.Players[0];
        nickName.text = p.Nick;
        if (p.VipInfo != null)
        {
            VipLv.spriteName="num"+p.VipInfo.VipLevel.ToString();
            VipLv.gameObject.SetActive(true);
        }
        else
        {
            VipLv.gameObject.SetActive(false);
        }
        // The built-in head image is shown first. A non-empty Newhead starts a download that
        // replaces it in cb_loadHead when ret is 0.
        headimg_web.mainTexture = ResHelper.Self.GetHeadImg(p.HeadImgName);
        if (p.Newhead != string.Empty)
        {
            GameWWW.GetHeadImg(p.Newhead, p.Uid, cb_loadHead);
        }
        // "{0:N0}" adds group separators and no decimals, so 1234567 shows as 1,234,567 under a
        // culture that uses commas.
        coinNum0.text = string.Format("{0:N0}", p.m_Coin0);
        coinNum1.text = string.Format("{0:N0}", p.m_Coin1);
        // The pay sprite depends on p.VipLevel, while the badge above depends on VipInfo.
        if (p.VipLevel > 0)
        {
            imgChongzhi.spriteName = "pay_1";
        }
        else
        {
            imgChongzhi.spriteName = "pay_2";
        }
    }
    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == 0)
        {
	    	headimg_web.mainTexture =Tex;
		}
	} 
	//好友按钮
	public void  sm_Friend_click()
	{
	}
	//玩家按钮
    public  void  sm_PlayerClick()
    {
        UIManage.Self.ShowPlayerInfo(Desk.Players[0]);
    }
	//老虎机
	public  void  sm_Tiger_click()
	{
		UIManage.Self.ShowTiger();
	}
   //进入商城按钮
	public  void  sm_shop_click()
	{
		UIManage.Self.ShowShop();	
	}
	
   //直接跳到支付接口		
   public void  sm_kchong_click()
   {
        // Opens the payment screen in mode 3 with the first room.
        UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 3, Room.RoomList[0]);
   }
    //进入vip界面
    public void sm_vip_click()
    {
        UIManage.Self.ShowVIP();
    }
    //进入保险箱界面
    public  void  sm_bank_click()
    {
        UIManage.Self.ShowBank();
    }
    //任务
    public void sm_task_click()
    {
        UIManage.Self.ShowTask();
    }
    //进入游戏设置界面
    public void sm_set_click()
    {
        UIManage.Self.ShowGameSet();
    }
    //雷达
    public  void  sm_leida_click()
    {
        UIManage.Self.ShowLbsMap();
    }   
	// 充值
    public  void  sm_chongzhi_click()
    {
        UIManage.Self.ShowChongzhi();
    }
    //排行榜 ，比赛按钮
    public void sm_PaiHang_click()
    {
        UIManage.Self.ShowPaiHang();
    }

	// 系统信息
	public void sm_sysmsg_click()
	{
		UIManage.Self.ShowSysMsg();
	}
	//活动
	public void sm_active_click()
	{
        // The button only shows a tip when there is no ad info or its action flag is "0".
        if (UIManage.gameAdInfo == null || UIManage.gameAdInfo.data.action_flag.Equals("0"))
        {
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, GameString.cnString.strZanWeiKaiFang, 1);
            return;
        }
		int time = MessageLogic.Time_Server;
		string lastp = "?";
		// "?" starts the query string unless Active_Url already contains a "?" after its first
		// character, in which case "&" appends to it.
		if(GameConfig.Active_Url.IndexOf("?")>0)
		{
			lastp = "&";
		}
		// The signature hashes uid, game id, SP and time concatenated, the same values sent as
		// arr0 to arr3. arr4 carries the signature, arr5 is 1 for events and arr6 is the platform
		// number.
		string sign = MessageDate.JalrevexPwdMd5(Desk.Players[0].Uid.ToString() +
						GameConfig.GameId.ToString() + GameConfig.GameCurrSP.ToString() + time.ToString());            
		string url = string.Format("{0}{1}arr0={2}&arr1={3}&arr2={4}&arr3={5}&arr4={6}&arr5=1&arr6={7}", GameConfig.Active_Url,lastp,
									Desk.Players[0].Uid ,GameConfig.GameId ,GameConfig.GameCurrSP ,time ,sign ,(int)Application.platform);
		UIManage.Self.OpenUrl(url);
	}
	//充值兑换
	public void sm_convert_click()
	{
        // Same URL as sm_active_click, but gated by duijiang_flag and sent with arr5=2.
        if (UIManage.gameAdInfo == null || UIManage.gameAdInfo.data.duijiang_flag.Equals("0"))
        {
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, GameString.cnString.strZanWeiKaiFang, 1);
            return;
        }
		int time = MessageLogic.Time_Server;
		string lastp = "?";
		if(GameConfig.Active_Url.IndexOf("?")>0)
		{
			lastp = "&";
		}
		string sign = MessageDate.JalrevexPwdMd5(Desk.Players[0].Uid.ToString() +
						GameConfig.GameId.ToString() + GameConfig.GameCurrSP.ToString() + time.ToString());            
		string url = string.Format("{0}{1}arr0={2}&arr1={3}&arr2={4}&arr3={5}&arr4={6}&arr5=2&arr6={7}", GameConfig.Active_Url,lastp,
									Desk.Players[0].Uid ,GameConfig.GameId ,GameConfig.GameCurrSP ,time ,sign ,(int)Application.platform);
		UIManage.Self.OpenUrl(url);
	}

   
    private void tmpfrm_OnOperRet(int val)
    {
        // A value of 0 continues with exit; a value of 1 buys the pack that was offered.
        if (val== 0)
        {
	        // A positive canshowexit hands exit to the Android host's static Unity_Exit. A zero
	        // raw class pointer or a failed call does nothing. Otherwise the in-game exit frame
	        // opens.
	        if (canshowexit>0)
	        {
	            if (Application.platform == RuntimePlatform.Android)
	            {
	                using (AndroidJavaClass actitvityClass = new AndroidJavaClass(HallConfig.packageName))
	                {
	                    if (actitvityClass.GetRawClass() == System.IntPtr.Zero)
	                        return;
	                    try
	                    {
	                        actitvityClass.CallStatic("Unity_Exit");
	                    }
	                    catch (System.Exception)
	                    {
	                    }
	                }
	            }
	        }
	        else
	        {
	            UIManage.Self.GetFrm<UIFrmExit>().Show();
	        }
            //记录
            if (UIManage.Self.LibaoVal != null)
            {
                // Clearing arr12 means the next exit press goes straight to exit without offering
                // the pack again.
                UIManage.Self.LibaoVal.arr12 = null;
            }
        }
        else if (val == 1)
        {
            // The pending pack is bought once and then cleared.
            if (UIManage.Self.Curr_libao != null)
            {
                UIManage.Self.Pay_BuyItem(UIManage.Self.Curr_libao);
                UIManage.Self.Curr_libao = null;
            }
        }

    }

	public void sm_exit_click()
    {
        // When a pack is pending, it is stored in Curr_libao and the pack dialog is shown. Its
        // result comes back to tmpfrm_OnOperRet, where 1 buys the pack and 0 exits.
        if (UIManage.Self.LibaoVal != null && UIManage.Self.LibaoVal.arr12 != null)
        {
            UIManage.Self.Curr_libao=UIManage.Self.LibaoVal.arr12;
            if (UIManage.Self.LibaoVal.arr12 != null)
            {
                UIFrmLibaoDl t = UIManage.Self.GetFrm<UIFrmLibaoDl>();
                t.Show(UIManage.Self.LibaoVal, 2);
                t.OnOperRet += new UIFrmOperRet(tmpfrm_OnOperRet);
            }
            else
            {
                tmpfrm_OnOperRet(0);
            }
        }
        else
        {
            tmpfrm_OnOperRet(0);
        }
	}
	// 邀请有礼
	public void sm_yaoqing_click()
	{
		UIManage.Self.ShowYaoQing();
	}
	public void sm_login_click()
	{
		UIManage.Self.ShowLogin ();
	}
    //往多游戏 按钮
    public void sm_more_click()
    {

        // Only Android has this hook; a missing class or a failed call is ignored.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass actitvityClass = new AndroidJavaClass(HallConfig.packageName))
            {
                if (actitvityClass.GetRawClass() == System.IntPtr.Zero)
                    return;
                try
                {
                    actitvityClass.CallStatic("Unity_MoreGame");
                }
                catch (System.Exception)
                {
                    return;
                }
            }
        }
    }

    //是否退出 
    //0==调用exit｜1==退出游戏
    public int CanShowExit()
    {
        // Returns the host's answer, and 0 on other platforms, when the class is missing or when
        // the call throws.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass actitvityClass = new AndroidJavaClass(HallConfig.packageName))
            {

                System .IntPtr v=  actitvityClass.GetRawClass();
                if (v == System.IntPtr.Zero)
                {
                    return 0;
                }
                try
                {
                    return actitvityClass.CallStatic<int>("Unity_CanShowExit");
                   
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }
        }
        return 0;
    }
    //是否有往多 游戏按钮
    public int CanShowMore()
    {
        // Returns the host's answer, and 0 on other platforms, when the class is missing or when
        // the call throws. Show treats any positive value as showing the more-games button.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass actitvityClass = new AndroidJavaClass(HallConfig.packageName))
            {
                System.IntPtr v = actitvityClass.GetRawClass();
                if (v == System.IntPtr.Zero) 
                    return 0;

                try
                {
                    return actitvityClass.CallStatic<int>("Unity_CanShowMore" );
                   
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }
        }
        return 0;
    }

}
