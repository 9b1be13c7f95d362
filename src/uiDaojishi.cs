/*
 * Runs a countdown bar for a timed player action, widening a cover sprite over the allotted time
 * and flashing the last whole seconds with a sound. ShowOper starts it with an operation type.
 * When time runs out, FixedUpdate calls the handler for that type and hides the bar. A second
 * timeout of a type below 3 outside auto mode switches the player to auto play.
 */
using UnityEngine;
using static ConstString;

public class uiDaojishi : MonoBehaviour {

	[SerializeField]
	private UISprite cover;

	[SerializeField]
	private UILabel txtNum;

	[SerializeField]
	private Transform root;

	GameObject objTxt;
	GameObject objself;

	private float expAniTime = 1f;
	private bool isAutoState = false;
    private int outTimeCount;
	private bool flgAni = false;
	private float passTime = 0f;
	private int lastLeftTime = 0;
    [HideInInspector]
	public byte currOperType = 0;

    /// <summary>
    /// Setting auto mode from outside also resets the timeout count.
    /// </summary>
    public bool IsAutoState{
        set{outTimeCount = 0;
            isAutoState = value;
        }
    }
	private static uiDaojishi self = null;
	public static uiDaojishi Self
	{
		get{
			return self;
		}
	}
	void Awake()
	{
		if (self == null) {
			self = this;
		}
		objself = gameObject;
		objTxt = txtNum.gameObject;
		Hide ();
	}

	public void ShowOper(byte oper,float tm){
		ShowOper (oper, tm, false);
	}

	public void ShowOper(byte oper,float tm,bool up)
	{
		if (up) {
			root.localPosition = new Vector3 (-125f, 120f, 0f);
		} else {
			root.localPosition = new Vector3 (-125f, 100f, 0f);
		}
		objself.SetActive (true);
		flgAni = true;
		objTxt.SetActive (false);
		// In auto mode the countdown lasts 1 s, whatever tm is.
		if (!isAutoState) {
			expAniTime = tm;
		} else {
			expAniTime = 1f;
		}
		passTime = 0f;
		lastLeftTime = 0;
		currOperType = oper;
	}

	public void ShowOperAddTime(float tm)
	{
		// Extra time is added only while a countdown runs.
		if (flgAni) {
			expAniTime = expAniTime + tm;
		}
	}

	public void Hide()
	{
		objself.SetActive (false);
		flgAni = false;
	}

	void FixedUpdate()
	{
		if (flgAni) {
			passTime += Time.deltaTime;
			if (passTime < expAniTime) {
				// Example: with 10 s in total and 6.3 s passed, tmpLeftTime is 3 and the label
				// shows 4. lastLeftTime keeps a number from repeating, and because it resets to 0,
				// a countdown under one second shows no number.
				int tmpLeftTime = (int)(expAniTime - passTime);
				cover.width = (int)Mathf.Lerp (8, 190, passTime / expAniTime);
				if (tmpLeftTime < 5 && !isAutoState && lastLeftTime != tmpLeftTime) {
					txtNum.text = (tmpLeftTime + 1).ToString ();
					txtNum.alpha = 1f;
					objTxt.SetActive (true);
					TweenScale.Begin (objTxt, 0.5f, new Vector3 (2f, 2f, 2f));
					TweenAlpha.Begin (objTxt, 0.5f, 0f);
					SoundHelper.Self.PlaySound ("second");
					lastLeftTime = tmpLeftTime;
				}
			} else {
				switch (currOperType) {
				case 1:
					uiGameOper.Self.DaojishiOver ();
					PaiArr.ReColor ();
					break;
				case 2:
					GameRun.Self.DaojishiOver ();
					PaiArr.ReColor ();
					break;
				case 3:
					if(Desk.Players[0].State != 0)
					{
						if (Desk.DeskType == 0) {
							MessageLogic.SendMsg_3_1 ((byte)2, 0, 0);
						} else if (Desk.DeskType == 1 && Desk.Owner != Desk.Players [0].Uid) {
							MessageLogic.SendMsg_3_1 ((byte)2, 0, 0);
						}
					}
					uiMainOper.Self.ShowGameOper (1);
					break;
				case 4:
					UIPiaoFen.Self.EndPiaoFen ();
					break;
				case 5:
					uiGameBegin.Self.HideJiabei ();
					break;
				}
				// Only types below 3 count toward auto play, and not while Liangdao[0] is set. The
				// second such timeout shows operation 3 and turns auto mode on.
				if (!isAutoState && currOperType < 3 && !GameRun.Self.Liangdao [0]) {
					outTimeCount++;
					if (outTimeCount > 1) {
						uiMainOper.Self.ShowGameOper (3);
						isAutoState = true;
					}
				}
				Hide ();
			}
		}
	}
}
