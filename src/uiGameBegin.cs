/*
 * Runs the start-of-round screen. ShowReady shows only the local seat while waiting. Show fills
 * seats 1 and 2 and plays an intro: fade in the backdrop, announce the stake, open the jiabei
 * form, mark the two richest seats, and start a 5-second countdown of type 5, whose end calls
 * HideJiabei. Hide fades out, starts the stake animation and hands the seats back to uiUserinfo.
 */
using UnityEngine;
using System.Collections;

public class uiGameBegin : MonoBehaviour {
    private static uiGameBegin self = null;
    public static uiGameBegin Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private uiUserItem[] userArr;

    [SerializeField]
    private uiJiabeiFrm jiabeiFrm;

    [SerializeField]
    private UISprite backColor;


	[SerializeField]private GameObject[] bgArr;

	[SerializeField]
	private UILabel[] pMoneyIndex;		//index0 and index1(caifu top2)

	/// <summary>
	/// Pairs a seat index with its coin count, so sorting keeps track of the seat.
	/// </summary>
	public class tmpMoney{
		public int index;
		public long coin;
		public tmpMoney(int i,long c){
			index = i;
			coin = c;
		}
	}

	public void ShowReady()
	{
		// Runs only while the screen is inactive, so repeated calls do not reset it.
		if (!gameObject.activeSelf) {
			UIManage.Self.GetFrm<UIFrmTips> ().Hide ();
			gameObject.SetActive (true);

			byte curIdx = 0;
			for (byte i = 1; i < 3; i++) {
				uiUserinfo.Self.HideUser (i, false);
				bgArr [i].SetActive (true);
				userArr [i].Hide (false);
			}
			userArr [curIdx].SetUser (curIdx);
			userArr [curIdx].ShowUser (curIdx);
			foreach (UILabel item in pMoneyIndex) {
				item.gameObject.SetActive (false);
			}
		}
	}

    void Awake()
    {
        if(self == null)
        {
            self = this;
        }
        // The backdrop is 10 units larger than the normal screen in both directions.
        backColor.width = UIFrmBase.normalScreenWidth + 10;
        backColor.height = UIFrmBase.normalScreenHeight + 10;
        gameObject.SetActive(false);
    }


    public void Show()
    {
        gameObject.SetActive(true);
        for(int i=1;i<3;i++)
        {
			userArr [i].SetUser (i);
        }
        StartCoroutine(playani());
    }
    IEnumerator playani()
    {
        backColor.alpha = 0;
        // The backdrop fades from 0 to 0.6 after a 0.5 s delay.
        TweenAlpha tw = TweenAlpha.Begin(backColor.gameObject, 0.5f, 0.6f);
        tw.delay = 0.5f;
        tw.from = 0;
        tw.to = 0.6f;

        uiBtnFunction.Self.ShowDijin();

        for(int i=1;i<3;i++)
        {
            bgArr[i].SetActive(false);
            userArr[i].ShowUser(i);
        }
        yield return new WaitForSeconds(0.5f);
        jiabeiFrm.Show();

		System.Collections.Generic.List<tmpMoney> coins = new System.Collections.Generic.List<tmpMoney> ();
			yield return new WaitForSeconds (0.5f);
			for (byte i = 0; i < 3; i++) {
				coins.Add (new tmpMoney (i, Desk.Players [(int)i].m_Coin0));
			}
			// Sorted by coins, highest first. List.Sort is not stable, so seats with equal coins
			// may come in either order. Example: coins 100, 300, 200 label seat 1 with rank 1 and
			// seat 2 with rank 2.
			coins.Sort (delegate(tmpMoney a, tmpMoney b) {
				return b.coin.CompareTo (a.coin);
			});
			for (byte i = 0; i < 2; i++) {
				pMoneyIndex [coins [i].index].gameObject.SetActive (true);
				if (i == 0) {
					pMoneyIndex [coins [i].index].text = string.Format (ConstString.Constring.strCaifuIndex, i + 1);
				} else {
					pMoneyIndex [coins [i].index].text = string.Format (ConstString.Constring.strCaifuIndex1, i + 1);
				}
				yield return new WaitForSeconds (0.2f);
			}

        // This countdown type ends through uiDaojishi calling HideJiabei.
        uiDaojishi.Self.ShowOper(5,5f,true);
    }
    public void Hide()
    {
        StartCoroutine(hideani());
    }
    IEnumerator hideani()
    {
        float time = 0.5f;
        TweenAlpha tw = TweenAlpha.Begin(backColor.gameObject, time, 0f);
        tw.delay = 0f;

        uiBtnFunction.Self.ShowDijinAni();

        for(int i=0;i<3;i++)
        {
            userArr[i].Hide(true);
        }
        // User info is shown only after the fade, once the begin-screen seats are hidden.
        yield return new WaitForSeconds(time);
        for(byte i=0;i<3;i++)
        {
            uiUserinfo.Self.ShowUserInfo(i);
        }
        gameObject.SetActive(false);
    }

    public void HideJiabei()
    {
        jiabeiFrm.Hide();
        uiDaojishi.Self.Hide();
    }
}
