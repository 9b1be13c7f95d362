/*
 * Drives the in-game function menu: a toggle that slides a panel of controls in and out, a
 * base-stake label with an entry animation, a clock, and buttons for leaving, paying, the 3D
 * switch, the record panel and screenshots. Start registers the first instance as Self and runs
 * Init, which hides the panel. ShowDijin must run before ShowDijinAni so the moving label has its
 * text and start position. A screenshot coroutine captures the screen to a file, waits for it,
 * then passes its path to a Java class on Android.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using static ConstString;
using System;

public class uiBtnFunction : MonoBehaviour {

	[SerializeField]
	private GameObject icoBtnFun;
	[SerializeField]
	private GameObject transOther;
	[SerializeField]
    private UILabel[] shareText;

    [SerializeField]
    private GameObject ShareIcon;
    /// <summary>
    /// Starts false, so the first Init tweens the panel out to hidePos. Show and Hide act only when
    /// the state differs, so repeated calls do not restart the tweens.
    /// </summary>
    private bool isHideState;
	/// <summary>
	/// Set while a capture is pending, so further clicks are ignored until the file appears or the
	/// wait gives up.
	/// </summary>
	private bool isOnclick=false;
	private bool flg3dAni = false;

	[SerializeField]
	private GameObject lb3dAni;

	[SerializeField]
	private UILabel txtAni;
	[SerializeField]
	private UILabel txtCurrShow;
	[SerializeField]
	private Transform transEnd;

	[SerializeField]
	private UILabel timelb;
	[SerializeField]
	private UISprite imgPay;

	[SerializeField]
	private Vector3 hidePos = Vector3.zero;

	private bool haveInitStr = false;
	private static uiBtnFunction self = null;
	public static uiBtnFunction Self{
		get{
			return self;
		}
	}
	private float ani_time = 0.2f;

	private string shotName = string.Empty;


	void Start()
	{
		if (self == null) {
			self = this;
		}
		Init();
        ShareIcon.SetActive(false);
    }

	public void Init()
	{
		// VIP players get the pay_1 sprite, everyone else gets pay_2.
		if (Desk.Players [0].VipLevel > 0) {
			imgPay.spriteName = "pay_1";
		} else {
			imgPay.spriteName = "pay_2";
		}
		txtAni.gameObject.SetActive (false);
		txtCurrShow.gameObject.SetActive (false);
		Hide ();
	}
	public void ReShow()
	{
		// Restores the corner stake label at full scale without the animation.
		Init ();
		int dijin = GameRun.Self.currDeskData.DeskDijin;
		txtCurrShow.text = dijin.ToString ();
		txtCurrShow.gameObject.SetActive (true);
		txtCurrShow.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
	public void ShowDijin()
	{
		int dijin = GameRun.Self.currDeskData.DeskDijin;
		// Puts the announcement label at its start position (0, -165) and keeps the corner label
		// hidden until playani swaps them.
		txtAni.gameObject.SetActive (true);
		txtAni.text = string.Format(Constring.strcurrDiJin,dijin);
		txtAni.transform.localPosition = new Vector3 (0, -165f, 0);
		txtAni.transform.localScale = new Vector3 (1f, 1f, 1f);
		txtCurrShow.text = dijin.ToString ();
		txtCurrShow.gameObject.SetActive (false);
	}
	public void ShowDijinAni()
	{
		StartCoroutine (playani ());
	}
	/// <summary>
	/// Moves the announcement to transEnd in 0.4 s and waits 0.5 s so the move is over. It then
	/// swaps in the corner label, which grows from 0.01 to full scale in 0.3 s.
	/// </summary>
	IEnumerator playani()
	{
		TweenTransform.Begin (txtAni.gameObject, 0.4f, transEnd);
		yield return new WaitForSeconds (0.5f);
		txtAni.gameObject.SetActive (false);
		txtCurrShow.gameObject.SetActive (true);
		txtCurrShow.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		TweenScale.Begin (txtCurrShow.gameObject, 0.3f, new Vector3 (1f, 1f, 1f));
	}
	public void Hide()
	{
		if (isHideState == false) {
			TweenPosition.Begin (transOther, ani_time, hidePos);
			TweenRotation.Begin (icoBtnFun, ani_time, Quaternion.Euler (0f, 0f, 270f));
			isHideState = true;
		}
	}
	public void Show(){
		if (isHideState == true) {
			TweenPosition.Begin (transOther, ani_time, new Vector3 (-36f, -22.5f, 0f));
			TweenRotation.Begin (icoBtnFun, ani_time, Quaternion.Euler (0f, 0f, 90f));
			isHideState = false;
		}
	}
	public void sm_btnFun_click()
	{
		if (isHideState == true) {
			Show ();
		} else {
			Hide ();
		}
	}

    public void sm_btnBack_click()
    {
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null,"Game click_LeaveGame");
		// During a running game, leaving is refused with a tip and the menu just closes.
		if(MessageLogic.IsInGameing){
			UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2,Constring.strNoLeave,1);
			Hide ();
        }else{
			Hide ();
			// Only player state 20 sends SendMsg_4_1(false) before leaving. Any other state, 0
			// included, leaves directly.
			if (Desk.Players [0].State == 0) {
				UIManage.Self.LeaveGame ();
			} else if (Desk.Players [0].State != 20) {
				UIManage.Self.LeaveGame ();
			} else {
				GameMsg.Self.SendMsg_4_1 (false);
				UIManage.Self.LeaveGame ();
			}
		}
    }

	public void sm_kchong_click()
    {
		UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0],3,Room.RoomList[0]);
    }

	private float timetick = 5f;
	void Update(){
		timetick += Time.deltaTime;
		if (timetick > 5f) {
			timelb.text = DateTime.Now.ToString ("HH:mm");
		}
	}

	public void sm_3d_click(){
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null,"Game click_3D");
		// G_Open3DAni receives the state from before the click. Afterwards the label turns white
		// when flg3dAni is true and yellow otherwise.
		GameRun.Self.G_Open3DAni (flg3dAni);
		flg3dAni = !flg3dAni;
		if (flg3dAni) {
			TweenColor.Begin (lb3dAni, 0.1f, new Color32 (255, 255, 255, 255));
		} else {
			TweenColor.Begin (lb3dAni, 0.1f, new Color32 (255, 253, 98, 255));
		}
    }
    public void sm_pic_click()
    {
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null,"Game click_Screenshot");
        StartCoroutine(Screenshot(false));
    }
    public void sm_share_click()
    {
        StartCoroutine(Screenshot(true));
    }
    IEnumerator pcScreenshot(bool isshare)
    {
        Application.CaptureScreenshot(DateTime.Now.ToString("tmp"));
        yield return new WaitForEndOfFrame();
        Debug.LogError(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
    }
	public void sm_zhanji_click()
    {
		velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null,"Game click_ZhanJi");
		uiSuanfen.Self.ShowSuanfen(true);
     }

	public void sm_duanyu()
	{
	}

	string[] getShareString()
	{
		// A raw class pointer of zero means the Java class was not found, so null is returned. The
		// Java reply is split on '|', and any exception from the call also yields null.
		using (AndroidJavaClass jc = new AndroidJavaClass (HallConfig.packageName)) {
			if (jc.GetRawClass ().ToInt32 () == 0) {
				return null;
			}
			try{
				return jc.CallStatic<string> ("getShareString").Split ('|');
			} catch (Exception) {
			}
		}
		return null;
	}

    //安卓截图逻辑
    IEnumerator Screenshot(bool isshare)
    {
		if (isOnclick) {
			yield break;
		}
		// ShareIcon is visible only for the captured frame. The transOther panel is hidden for the
		// whole wait and then restored to its earlier state.
		ShareIcon.SetActive (true);
		if (!haveInitStr) {
			haveInitStr = true;
			if (Application.platform == RuntimePlatform.Android) {
				string[] ret = getShareString();
				// At least two parts are needed before the share labels are overwritten; otherwise
				// they keep their inspector text.
				if (ret != null && ret.Length > 1) {
					shareText[0].text = ret[0];
					shareText[1].text = ret[1];
				}
			}
		}
        bool tmpvis = transOther.activeSelf;
        transOther.SetActive(false);
		isOnclick = true;
		shotName = GameConfig.GameName + ".png";
		// The old file is deleted first, so the existence check below succeeds only for the new
		// capture.
		File.Delete(Application.persistentDataPath + "/" + shotName);
		Application.CaptureScreenshot(shotName);
		yield return new WaitForEndOfFrame();
		ShareIcon.SetActive(false);
		// btime drops the fraction, so the wait gives up between about 1 and 2 seconds after
		// starting. At Time.time 10.9, btime is 10, and the loop stops once Time.time passes 12.
		int btime = (int)Time.time;
		// Polls every 0.1 s. On timeout the flag and panel are restored and nothing is sent to
		// Java.
		while(!File.Exists(Application.persistentDataPath + "/" + shotName)){
			if(Time.time - btime > 2){
				isOnclick = false;
				transOther.SetActive (tmpvis);
				yield break;
			}
			yield return new WaitForSeconds(0.1f);
		}
		isOnclick = false;
		transOther.SetActive (tmpvis);
		using (AndroidJavaClass jc = new AndroidJavaClass (HallConfig.packageName)) {
			if (jc.GetRawClass ().ToInt32 () == 0) {
				yield break;
			}
			try {
				// Sharing calls the Java method CaptureScreenshot and saving calls printScreen,
				// both with the full file path.
				if (isshare) {
					jc.CallStatic ("CaptureScreenshot", Application.persistentDataPath + "/" + shotName);
				}else{
					jc.CallStatic ("printScreen", Application.persistentDataPath + "/" + shotName);
				}
			} catch (Exception) {
			}
		}
    }
}
