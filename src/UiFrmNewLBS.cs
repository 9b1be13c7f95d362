/*
 * Drives a location-based map screen. On Show it resets its panels, locks input and asks for a map
 * at zoom 14. The position comes from a cached value, an Android Java location call, Unity's
 * location service or an HTTP lookup, and a map image is then downloaded for that position and
 * zoom. Replies from LBSOper and OperWWW arrive through event handlers that dispatch on operation
 * codes, clear the static isLock flag, open right-panel lists and show tips. Static MyPosx, MyPosy
 * and MapZoom hold the current position strings and the zoom level, and static helpers turn the
 * zoom into distance and scale factors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class UiFrmNewLBS : UIFrmBase {
	/// <summary>
	/// Singleton instance, set by the first Init to run; later instances leave it unchanged, and
	/// Self returns it.
	/// </summary>
	private static UiFrmNewLBS self;
	#region 选择面板
	[SerializeField]
	private RightPanel myRightPanel;//选择面板
	#endregion
	#region 地图部分
	public static string MyPosx = "0";
	public static string MyPosy = "0";
	[SerializeField]
	private UISprite MapLogo; 			//用于做mask
	[SerializeField]
	private UITexture txMap;			//地图
	[SerializeField]
	private TweenAlpha mapAlphaAni;		//地图加载动画
	[SerializeField]
	private GameObject Mypos;			//地图的位置基准，当前为锚点


	#endregion
	#region 相关面板
	[SerializeField]
	private GameObject ObjSex;	//左上角显示男女人数的部分
	[SerializeField]
	private GameObject RightBG;	//右侧面板的底
	[SerializeField]
	private MyInfo myinfo;			//右上角个人信息面板
	[SerializeField]
	private GameObject EmailNews;	//个人信息面板上的未读消息提示
	#endregion
	#region 财神相关
	[SerializeField]
	private GameObject caishen;
	[SerializeField]
	private GameObject caishenShou;
	#endregion
	#region 页面适应

	private int CanShenRate = 2;
	[SerializeField]
	GameObject[] zishiying;

	#endregion


	#region 页面变量
	[SerializeField]
	private GameObject new1;
	private bool haveShow;		//是否已经显示

	/// <summary>
	/// Static and shared with other classes; button handlers and zoom clicks return early while it
	/// is true, and several server replies set it back to false.
	/// </summary>
	public static bool isLock;		//页面锁，用于屏蔽部分响应和页面的转化
	#endregion
	#region 页面数据
	private int MapWidth = 800;		//地图尺寸在页面生成时计算好
	private int MapHeight = 480;
	#endregion
	#region GPS

	private bool isGPS = true;
	private int gpsTimer = 10;
	#endregion;
	public static UiFrmNewLBS Self {
		get {
			return self;
		}
	}
	protected override void Init() {
		if (self == null) {
			self = this;
		}
		base.Init();

		// The texture and mask fill the screen, but the width sent for download is capped at 1024
		// while the height is not; e.g. a 1280×720 screen requests 1024×720.
		txMap.width = normalScreenWidth;
		txMap.height = normalScreenHeight;
		MapWidth = normalScreenWidth;
		if(normalScreenWidth>1024)
		{
			MapWidth = 1024;
		}
		MapHeight = normalScreenHeight;
		MapLogo.width = normalScreenWidth;
		MapLogo.height = normalScreenHeight;
		//为所有响应事件添加监听
		OperWWW.Self.PushGiftStore ();
		OperWWW.Self.event_myfriendoper += Self_event_myfriendoper;
		LBSOper.event_LBSoper += LBSOper_event_LBSoper;
		OperWWW.Self.event_mygameoper+=Self_event_mygameoper;
		// Height/width ratio compared to 3:4 within AniTime; e.g. 768/1024 = 0.75 matches, so
		// every object in zishiying is scaled to 0.8.
		float hwpro = (float)normalScreenHeight / normalScreenWidth;
		if (Mathf.Abs (hwpro - 3f / 4f) < AniTime) {
			foreach (var obj in zishiying) {
				obj.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			}
		}

	}



	void Self_event_mygameoper (int eventid, int ret, string desc)
	{
		isLock=false;
		MyFriendPanel.Self.ShowGameList();
	}

	/// <summary>
	/// Eventid 1 is handled only after the first nearby list has been shown (haveShow), and on
	/// success it shows list 0 and requests a refresh with friendOper code 4; eventid 4 success
	/// unlocks, updates the unread marker and refreshes messages when the list state is 0.
	/// </summary>
	void Self_event_myfriendoper (int eventid, int ret, string desc,int newcount)
	{
		UIManage.Self.GetFrm<UIFrmTips> ().Hide ();
		if (eventid == 1&&haveShow) {
			if (ret == 1) {
				RightBG.SetActive(true);
				myRightPanel.ShowList(0);
				if(desc!=string.Empty)
				{
					UIManage.Self.ShowAllSuccesTips(desc,5);
				}
				//刷新关注列表
				OperWWW.Self.friendOper(4,string.Empty,string.Empty,false);
			} else {
				isLock=false;
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		}
		else if(eventid==4)//继续查看联系人
		{
			if(ret==1)
			{
				isLock=false;
				HaveMsg();
				if(RightPanel.ListState==0)
				{
					MyFriendPanel.Self.showLiuYan();
				}
			}
			else
			{
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		}



	}

	/// <summary>
	/// Dispatches LBSOper replies by operation code; ret 1 means success, and other values mostly
	/// show desc as a five-second tip. The wait tip is hidden first for every code.
	/// </summary>
	void LBSOper_event_LBSoper (int oper, int ret, string desc)
	{
		UIManage.Self.GetFrm<UIFrmTips> ().Hide ();

		if (oper == 1) {
			isLock = false;
			if (ret == 1) {
				// isLock was cleared just above, which sm_click_Friend needs; the first success
				// opens the nearby-people panel, and later ones only refresh the list.
				if(!haveShow)
				{
					haveShow=true;
					sm_click_Friend();
				}
				else
				{
					myRightPanel.ShowList();
				}
			} else {
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		} else if (oper == 11) {
			if (ret == 1) {
				UIManage.Self.ShowAllSuccesTips(desc,5);
				CtrlTips.Self.ShowFbHd(2);

				velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs FB_HD_ok");
			} else {


				velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs FB_HD_err");
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		} else if (oper == 30) {
			if (ret == 1) {
				// Builds a comma-separated id list that leaves out the own player; e.g. ids 5, 9
				// and 12 with own id 9 give "5,12,", which is trimmed to "5,12" below.
				string send = string.Empty;
				foreach (var frind in MyLBSFrind.MyLBSFrindlist) {
					if (frind.uid != Desk.Players [0].Uid.ToString ()) {
						send = send + frind.uid + ",";
					}
				}

				if (send != string.Empty) {
					UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strWait, -1, true);
					send = send.Substring (0, send.Length - 1);
					LBSOper.Self.FriendOper (6, send, string.Empty, null);
				} else {
					// With nobody else nearby, reuses the code-6 success path, so strNoNear is
					// shown and list 1 opens.
					LBSOper_event_LBSoper(6,1,ConstString.Constring.strNoNear);
				}
			} else {
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		} else if (oper == 6) {
			isLock = false;
			if (ret == 1) {
				if(desc!=string.Empty)
				{
					UIManage.Self.ShowAllSuccesTips(desc,5);
				}
				OperWWW.Self.friendOper(4,string.Empty,string.Empty,false);
				RightBG.SetActive(true);
				myRightPanel.ShowList(1);
				UIManage.Self.GetFrm<UIFrmTips> ().Hide ();//周围的人是大约范围,不是精确返回,所以不能定位
			} else {
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		}

		else if(oper==4)
		{
			isLock=false;
			if(ret==1)
			{
				if(desc!=string.Empty)
				{
					UIManage.Self.ShowAllSuccesTips(desc,5);
				}
				myRightPanel.ShowList(2);
			}
			else
			{
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}

		}
		else if(oper==31)
		{
			isLock=false;
			if(ret==1)
			{
				if(desc!=string.Empty)
				{
					UIManage.Self.ShowAllSuccesTips(desc,5);
				}
				myRightPanel.ShowList(3);
			}
			else
			{
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		}

		else if (oper == 7) {
			myinfo.Show ();
			CtrlTips.Self.ShowLeidaUp(1);
			if (ret == 1 )//请求成功
			{
				UIManage.Self.ShowAllSuccesTips(desc,3);
			} else {
				UIManage.Self.ShowAllSuccesTips(desc,3);
			}
		} else if (oper == 8) {
			isLock = false;
			if (ret == 1 ) {
				// On success desc carries a number, parsed as a long for the coin frame; ret 121
				// opens a CtrlTips view instead of a tip.
				UIManage.Self.GetFrm<UIFrmGetCoin> ().Show (long.Parse(desc));
			} else if(ret==121)//地区没有分享点
			{
				CtrlTips.Self.ShowLeidaUp(3);
			}
			else {
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		}
		else if (oper == 90) {
			if (ret == 1) {
				CtrlTips.Self.BaicaishenRet(true,desc);
			} else if (ret == 2) {
				CtrlTips.Self.BaicaishenRet(false,desc);
			} else if(ret==3)//此次等级领取完成
			{
				// When this level's claim is finished, equal level and uplevel values close the
				// figure and show desc; otherwise the figure is shown again in mode 3.
				if(LeiDaStore.MyLeidaInfo.level.level==LeiDaStore.MyLeidaInfo.uplevel.level)
				{
					CtrlTips.Self.closecaishen();
					UIManage.Self.ShowAllSuccesTips(desc,5);
				}else
				{
					CtrlTips.Self.ShowCaishen(3,string.Empty);
				}

			}else {
				CtrlTips.Self.closecaishen();
				UIManage.Self.ShowAllSuccesTips(desc,5);
			}
		}
		else if(oper==300)
		{
			if(ret==1)
			{
				CtrlTips.Self.ShowFbHd(2);
				velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs FB_HD ok");
			}
			else
			{

				velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs FB_HD_err");
				UIManage.Self.ShowAllSuccesTips(desc,5);
				CtrlTips.Self.ShowFbHd(3);
			}
		}else if(oper==301)
		{
			if(ret==1)
			{
				CtrlTips.Self.ShowQPSfb(2);
				velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs FB_QPS ok");
			}
			else
			{
				
				velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs FB_QPS_err");
				UIManage.Self.ShowAllSuccesTips(desc,5);
				CtrlTips.Self.ShowQPSfb(3);
			}
		}
	}

	/// <summary>
	/// 显示财神信息
	/// </summary>
	private void showcaishen()
	{
		// The int overload of Random.Range excludes its upper bound, so with CanShenRate at 2 it
		// returns 1 and the figure is placed at a random local offset of up to 20% of the screen
		// size each way.
		int canshen=UnityEngine.Random.Range(1,CanShenRate);
		caishenShou.SetActive(false);
		if (canshen > 0) {
			caishen.SetActive(true);
			float posx=UnityEngine.Random.Range(-normalScreenWidth*0.2f,normalScreenWidth*0.2f);
			float posy=UnityEngine.Random.Range(-normalScreenHeight*0.2f,normalScreenHeight*0.2f);
			caishen.transform.localPosition=new Vector3(posx,posy);

			//检查该玩家是否一局都没玩过
			Player player=Desk.Players[0];
			// The hint object appears only for a player with no recorded wins or losses.
			if(player.GameLoseNum+player.GameWinNum==0)
			{
				caishenShou.SetActive(true);
			}

		}
	}

	public void sm_click_caishen()
	{
		caishen.SetActive (false);
		CtrlTips.Self.ShowCaishen (0,string.Empty);
	}

	/// <summary>
	/// MapZoom is reset to 0 first so that MapOper(14) sees a change and loads the map, and
	/// timeout(0) disarms the Update countdown.
	/// </summary>
	public override void Show () {
		base.Show ();

		caishen.SetActive (false);

		Mypos.SetActive (false);
		MapZoom = 0;

		timeout(0);

		MapOper (14);//加载地图

		isLock = true;

		haveShow = false;
		ObjSex.SetActive (false);
		RightBG.SetActive (false);
		MyFriendPanel.Self.CloseAllList ();
		MyFriendPanel.Self.close ();

		myinfo.Show ();
		EmailNews.SetActive (false);

		MapItems.Self.HidePoint ();

		LBSOper.Self.getGameNum ();
	}

	protected override void showDone () {
		base.showDone ();
		// Shows CtrlTips from a coroutine after the next WaitForFixedUpdate rather than inside
		// showDone itself.
		StartCoroutine (getfrm ());
	}

	IEnumerator getfrm()
	{
		yield return new WaitForFixedUpdate();
		UIManage.Self.GetFrm<CtrlTips> ().Show ();
	}
	/// <summary>
	/// 查看是否有未读的消息
	/// </summary>
	public void HaveMsg()
	{
		if (MyFriendStore.myMsgList == null || MyFriendStore.myMsgList.Count == 0) {
			EmailNews.SetActive (false);
		} else {
			EmailNews.SetActive (true);
		}
	}
	/// <summary>
	/// 退出按钮
	/// </summary>
	public void Sm_click_Close()
	{
		UIManage.Self.GetFrm<UIFrmTips>().Hide ();
		UIManage.Self.GetFrm<CtrlTips>().CloseSelf ();
		Hide ();
		UIManage.Self.ShowRoom ();
	}
	#region 功能按钮事件处理
	//消息
	public void sm_click_Email()
	{
		if (!isLock) {
			//统计事件
			velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs click_Email");
			CtrlTips.Self.CloseAll ();
			MyFriendPanel.Self.close ();
			CtrlTips.Self.ShowEmail(0);
		}
	}
	//活动
	public void sm_click_HD()
	{
		// A nonzero config flag shows the not-open tip and returns before the lock check; the QPS
		// and Game buttons use the same guard.
		if (GameConfig.Lbs_HD!=0)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoOpen,5);
			return ;
		}

		if (!isLock) {
			//统计事件
			velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs click_HD");
			UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strWait, -1, true);
			CtrlTips.Self.CloseAll ();
			MyFriendPanel.Self.close ();
			MyFriendPanel.Self.CloseAllList ();
			ObjSex.SetActive (false);
			myRightPanel.Show (3);
		}
	}
	//齐排顺

	public void sm_click_QPS()
	{
		if (GameConfig.Lbs_Qps!=0)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoOpen,5);
			return ;
		}

		if (!isLock) {
			//统计事件
			velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs click_QPS");
			UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strWait, -1, true);
			CtrlTips.Self.CloseAll ();
			MyFriendPanel.Self.close ();
			MyFriendPanel.Self.CloseAllList ();
			ObjSex.SetActive (false);
			myRightPanel.Show (2);
		}
	}
	/// <summary>
	/// 点击游戏按钮
	/// </summary>
	public void sm_click_Game()
	{

		if (GameConfig.Lbs_Game!=0)
		{
			UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoOpen,5);
			return ;
		}

		if (!isLock) {
			//统计事件
			velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs,Desk.Players[0],null,"Lbs click_Game");
			new1.SetActive(false);
			CtrlTips.Self.CloseAll ();
			MyFriendPanel.Self.close ();
			MyFriendPanel.Self.CloseAllList ();
			ObjSex.SetActive (false);
			myRightPanel.Show (4);
		}
	}
	/// <summary>
	/// 点击附近联系人按钮
	/// </summary>
	public void sm_click_Friend()
	{
		if (!isLock) {
			CtrlTips.Self.CloseAll ();
			MyFriendPanel.Self.close();
			MyFriendPanel.Self.CloseAllList ();
			ObjSex.SetActive (true);
			myRightPanel.Show (1);
		}
	}
	/// <summary>
	/// 地图放大
	/// </summary>
	public void sm_click_MapZoomIn()
	{
		// Zoom stays between 12 and 16; each click moves one level and reloads the map through
		// MapOper.
		if (MapZoom == 16||isLock) {
			return;
		}
		int zoom = MapZoom+1;
		CtrlTips.Self.CloseAll ();
		MyFriendPanel.Self.close();
		MapItems.Self.HidePoint ();
		MapOper (zoom);
	}
	/// <summary>
	/// 地图缩小
	/// </summary>
	public void sm_click_MapZoomOut()
	{
		if (MapZoom == 12||isLock) {
			return;
		}
		int zoom = MapZoom-1;
		CtrlTips.Self.CloseAll ();
		MyFriendPanel.Self.close();
		MapItems.Self.HidePoint ();
		MapOper (zoom);
	}
	/// <summary>
	/// 控制显示退出游戏按钮
	/// </summary>
	/// <param name="idx">0：是显示，1：是隐藏</param>
	public void showleidabtn(int idx){
		if (idx == 0) {
			myinfo.showleidabtn ();
		} else {
			myinfo.hideleidabtn ();
		}
	}
	#endregion




	#region 地图相关处理

	public static int MapZoom;




	/// <summary>
	/// Time.time of the last recorded GPS window; MapOper reuses the cached position for 300
	/// seconds after it.
	/// </summary>
	float GpsUpdate;	//平台判断gps开关时的更新时间
	LocationInfo MyLocation;	//返回的gps位置
	bool isOpenGps;	//gps是否开启

	/// <summary>
	/// 地图操作部分
	/// </summary>
	/// <param name="zoom">缩放级别，用于下载地图</param>
	public void MapOper(int zoom)
	{
		// Acts only when the zoom changes. Within 300 seconds of the last recorded time and with a
		// nonzero cached position, it downloads the map at once. Otherwise it records the time and
		// picks a source: an HTTP lookup when GameSDK.IsPad() is false or isGPS is off, the Java
		// location call on Android, or Unity's location service elsewhere.
		if (MapZoom != zoom) {
			MapZoom = zoom;
			//这里要保证对gps操作的间隔时间
			//平台会自动缓存上一次定位结果，让程序知道gps是否开启，再5分钟内，程序不应该做任何gps操作
			if (Time.time - GpsUpdate > 300) {
				GpsUpdate = Time.time;
			} else {
				//5分钟内，地图没怎么动过，则直接使用上次定位获得的地理位置
				if (MyPosx != "0" && MyPosy != "0") {
					
					isLock = true;
					mapAlphaAni.enabled = true;
					mapAlphaAni.PlayReverse ();
					Mypos.SetActive (false);
					isGPS = true;
					DowmLoadMap (0);
					return;
				}
			}


			//1.多平台可操作的GPS功能
			if (!GameSDK.IsPad()) {
				GetMap ();
				return;
			}
			if (isGPS)//是否是GPS开启
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					gpsTimer = 10;
					isLock = true;
					UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strGPSDingWei, 10, true,true);
					mapAlphaAni.enabled = true;
					mapAlphaAni.PlayReverse ();
					Mypos.SetActive (false);

					// Restarts the ten-second watchdog; if no reply arrives, GPSTimeOut calls
					// getLocation("0") and the HTTP lookup is used.
					StopCoroutine("GPSTimeOut");
					StartCoroutine("GPSTimeOut");

					using (AndroidJavaClass mainClass = new AndroidJavaClass(HallConfig.packageName))
					{
						//如果没有初始化平台会报错返回0
						if(mainClass.GetRawClass()==System.IntPtr.Zero)
						{
							return;
						}
						try{
							// Passes this object's name and the method name getLocation, the
							// callback that parses the reply string.
							mainClass.CallStatic("startLocation",new object[]{gameObject.name,"getLocation"});
						}catch(System.Exception ia)
						{
							
						}
					}
				}
				else
				{
					StartCoroutine (GetGps ());
				}			
			}
			else
			{
				GetMap ();
			}
		}
	}

	IEnumerator GPSTimeOut()
	{
		// getLocation sets gpsTimer to -1, which ends the loop without a second call; only a
		// countdown that reaches exactly 0 reports failure.
		while (gpsTimer > 0) {
			yield return new WaitForSeconds(1);
			gpsTimer--;
		}
		if (gpsTimer == 0) {
			getLocation("0");
		}
	}

	/// <summary>
	/// Takes a location string, or "0" for failure. It stops location on Android (elsewhere it
	/// starts GetGps), hides the tip and stops the watchdog. The text is split on '|', with the
	/// second part stored as MyPosx and the first as MyPosy; e.g. "a|b" gives MyPosx b and MyPosy
	/// a.
	/// </summary>
	public void getLocation(string text)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass mainClass = new AndroidJavaClass(HallConfig.packageName))
			{
				//如果没有初始化平台会报错返回0
				if(mainClass.GetRawClass()!=System.IntPtr.Zero)
				try{
					mainClass.CallStatic("destroyLocation");
				}catch(System.Exception ia)
				{
					
				}
			}
		}
		else
		{
			StartCoroutine (GetGps ());
		}
		UIManage.Self.GetFrm<UIFrmTips> ().Hide ();
		gpsTimer = -1;
		if (text.Equals ("0")) {
			GetMap ();
		} else {
			try
			{
				string[] getlocate = text.Split('|');
				
				MyPosx = getlocate[1]; 
				MyPosy = getlocate[0];
			}catch(System.Exception e)
			{
				// If parsing fails but an earlier position is cached, the old values are kept and
				// the map is still downloaded.
				if(MyPosx=="0"||MyPosy=="0")
				{
					GetMap ();
					return;
				}
			}

			DowmLoadMap (0);
		}
	}




	/// <summary>
	/// If location is not yet confirmed and the user has it disabled, shows a prompt whose answer
	/// goes to t_OnOperRet and stops. Otherwise it waits up to ten one-second steps while the
	/// service initializes. A timeout, a failed status or a position string of "0" falls back to
	/// GetMap, and a good reading downloads the map.
	/// </summary>
	IEnumerator GetGps()
	{
		isLock = true;
		mapAlphaAni.enabled = true;
		mapAlphaAni.PlayReverse ();
		Mypos.SetActive (false);
		bool isFailed = false;

		if (!isOpenGps) {
			if (!Input.location.isEnabledByUser) {

				UIFrmGirlTips gpst = UIManage.Self.GetFrm<UIFrmGirlTips> ();
				gpst.Show (1, ConstString.Constring.strLbsGpsTip, 2);
				gpst.OnOperRet+=new UIFrmOperRet(t_OnOperRet);
				yield break;
			}
		}

		// Start service before querying location
		Input.location.Start();
		
		// Wait until service initializes
		int maxWait = 10;
		UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strGPSDingWei, maxWait, true,true);
		while (Input.location.status==LocationServiceStatus.Initializing && maxWait > 0)
		{
			yield return new WaitForSeconds(1);
			maxWait--;
		}
		
		if (maxWait < 1) {
			isFailed = true;
		}
		
		UIManage.Self.GetFrm<UIFrmTips> ().Hide ();
		
		if (Input.location.status == LocationServiceStatus.Failed||isFailed) {
			
			GetMap ();
			Input.location.Stop();
			
			yield break;
		}
		
		isGPS = true;
		
		MyLocation = Input.location.lastData;
		MyPosx = MyLocation.longitude.ToString ();
		MyPosy = MyLocation.latitude.ToString ();
		
		if (MyPosx == "0" || MyPosy == "0") {
			
			GetMap ();
			
			Input.location.Stop();
			
			yield break;
		}
		
		DowmLoadMap (0);		
		Input.location.Stop();
		
	}
	
	/// <summary>
	/// Answer 0 calls the Java openGPSSettings, then retries at once through GpsResult, which sets
	/// isOpenGps so the retry skips the enabled check; any other answer uses the HTTP lookup.
	/// </summary>
	private void t_OnOperRet(int val) {
		if (val == 0) {
			//去开gps
			using (AndroidJavaClass mainClass = new AndroidJavaClass(HallConfig.packageName))
			{
				//如果没有初始化平台会报错返回0
				if(mainClass.GetRawClass()==System.IntPtr.Zero)
				{
					return;
				}
				try{
					mainClass.CallStatic("openGPSSettings",new object[]{self.gameObject.name,"GpsResult"});
				}catch(System.Exception ia)
				{
					
				}
			}
			GpsResult();
		} else {

			//取消使用模拟退出
			GetMap();
		}
	}
	
	
	/// <summary>
	/// 判断平台应用的gps状态
	/// </summary>
	private void GpsResult()
	{
		

		isOpenGps = true;
		StartCoroutine (GetGps ());
	}
	
	/// <summary>
	/// 通过http获取当前位置
	/// </summary>
	void GetMap()
	{
		// Sets isGPS false, so later MapOper calls that need a fresh position use HTTP until isGPS
		// is set again. The request runs as a coroutine on UIManage.Self, and its reply goes to
		// GetMapResult.
		UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strWait, -1, true);

		isLock = true;
		mapAlphaAni.PlayReverse ();
		Mypos.SetActive (false);
		isGPS = false;
		UIManage.Self.StartCoroutine (GameWWW.VelnetraWWW (GameConfig.URL_GetPos,null, 5, 5, 0, GetMapResult, null));

	}

	/// <summary>
	/// 获取地理位置并转换坐标的结果
	/// </summary>
	private void GetMapResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
	{
		UIManage.Self.GetFrm<UIFrmTips> ().Hide ();
		// On success the reply maps to GetMapJsonObj, and a changed position clears haveShow so
		// the next code-1 reply reopens the nearby panel. A parse failure shows a tip but still
		// downloads with the previous position; a request failure closes the screen.
		if (result == 0 && www.error == null && www.text != string.Empty) {
			GetMapJsonObj jsongetmap = null;
			try
			{
				jsongetmap = JsonMapper.ToObject<GetMapJsonObj>(www.text);
				//如果获取的不是上一个位置信息，则要把haveshow移除，再次加载页面
				if(MyPosx!=jsongetmap.content.point.x||MyPosy!=jsongetmap.content.point.y)
				{
					haveShow=false;
				}
				MyPosx = jsongetmap.content.point.x;
				MyPosy = jsongetmap.content.point.y;
			}
			catch(System.Exception ie)
			{
				
				UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strMissConnaction,5);
			}
			DowmLoadMap(1);
		} else {
			Sm_click_Close();
			UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3,ConstString.Constring.strMissConnaction,1);
		}
	}

	/// <summary>
	/// 下载地图
	/// </summary>
	private void DowmLoadMap(int stateidx)
	{
		//1.LBS页面下载地图
		if(stateidx==0)
			UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strLbsDownLoadMap, -1, true);
		else
			UIManage.Self.GetFrm<UIFrmTips> ().Show (ConstString.Constring.strNoPos, -1, true);
		
		// stateidx 0 shows the download tip and any other value shows strNoPos. Example: width
		// 1024, height 720 and zoom 14 append "&width=1024&height=720&zoom=14&MyPosx=…&MyPosy=…"
		// to the base URL.
		string url = GameConfig.URL_DownLoadMap + "&width=" + MapWidth +"&height="+MapHeight +"&zoom=" + MapZoom + "&MyPosx=" + MyPosx + "&MyPosy=" + MyPosy;
		UIManage.Self.StartCoroutine (GameWWW.VelnetraWWW (url, null, 5, 10, 0, DownMapResult, null));
	}

	/// <summary>
	/// 下载地图结果
	/// </summary>
	private void DownMapResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
	{
		// Success fades the map in, shows the anchor, reports zoom and screen width through
		// lbsMapOper and runs showcaishen; failure shows a tip whose hide event closes the screen.
		if (result == 0 && www.error == null) {
			txMap.mainTexture = www.texture;

			mapAlphaAni.enabled = true;
			mapAlphaAni.PlayForward();
			Mypos.SetActive (true);

			LBSOper.Self.lbsMapOper (1,MapZoom,normalScreenWidth);
			showcaishen();
		} else {
			UIFrmGirlTips gt = UIManage.Self.GetFrm<UIFrmGirlTips> ();
			gt.Show(3,ConstString.Constring.strMissConnaction,1);
			gt.eventFrmHide+=new UIFrmDone(t_eventFrmHide2);
		}
	}

	float timetoout = 10f;
	bool isbegin;
	/// <summary>
	/// 用uiframe同时处理及其联网地方的超时问题,单位秒
	/// </summary>
	/// <param name="outtime">Outtime.</param>
	void timeout(float outtime)
	{
		timetoout = outtime;
		if (timetoout != 0) {
			isbegin = true;
		} 
		else {
			isbegin = false;
		}
	}

	/// <summary>
	/// Counts down by frame time while armed; once the count drops below zero it shows a connection
	/// tip and closes the screen.
	/// </summary>
	void Update()
	{
		if (isbegin) {
			timetoout -= Time.deltaTime;
			
			if(timetoout<0)
			{
				
				UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3,ConstString.Constring.strMissConnaction,1);
				t_eventFrmHide2();
			}
		}
	}

	private void t_eventFrmHide2() {
		Sm_click_Close();
	}
	/// <summary>
	/// 没有获取到当前位置
	/// </summary>
	public void  NoPosInfo()
	{
		UIFrmGirlTips gt = UIManage.Self.GetFrm<UIFrmGirlTips> ();
		// strMissGps is formatted with a newline as its first argument, and the answer goes to
		// PosFaile.
		gt.Show(3,string.Format(ConstString.Constring.strMissGps,"\n"),2);
		gt.OnOperRet+=new UIFrmOperRet(PosFaile);
	}

	/// <summary>
	/// Answer 0 reopens the screen through Show; any other answer closes it.
	/// </summary>
	private void PosFaile(int val) {
		if (val == 0) {
			Show();
		} else {
			Sm_click_Close();
		}
	}


	#endregion


	#region const
	/// <summary>
	/// Each value is 625.6 times lbsMapBeishu for the same zoom; e.g. zoom 14 gives 625.6 × 5 =
	/// 3128. Zooms outside 12 to 16, such as 0 before a map loads, fall back to the level-16 value.
	/// </summary>
	public static float GetDistanceByzoom()
	{
		if (MapZoom == 16) {
			return 625.6f;
		}
		else if (MapZoom == 15) {
			return 1564f;
		}
		else if (MapZoom == 14) {
			return 3128f;
		}
		else if (MapZoom == 13) {
			return 6256f;
		}
		else if (MapZoom == 12) {
			return 15639.999f;
		}
		else {
			return 625.6f;
		}
	}

	/// <summary>
	/// Scale factor relative to zoom 16: 1, 2.5, 5, 10 and 25 for zooms 16 down to 12.
	/// </summary>
	public static float lbsMapBeishu()
	{
		if (MapZoom == 16) {
			return 1;
		}
		else if (MapZoom == 15) {
			return 2.5f;
		}
		else if (MapZoom == 14) {
			return 5;
		}
		else if (MapZoom == 13) {
			return 10;
		}
		else if (MapZoom == 12) {
			return 25;
		}
		else {
			return 1;
		}
	}


	#endregion
}



#region 坐标转换用
/// <summary>
/// Shape of the JSON from GameConfig.URL_GetPos; LitJson maps by field name, so these names must
/// match the reply keys. Only content.point.x and y are read, and they are strings.
/// </summary>
public class GetMapJsonObj
{
	public string address;
	public Content content;
}

public class Content
{
	public string address;
	public Address_detai address_detai;
	public Point point;
	public int status;
}

public class Address_detai
{
	public string city;
	public int city_code;
	public string district;
	public string province;
	public string street;
	public string street_number;
}

public class Point
{
	public string x;
	public string y;
}
#endregion
