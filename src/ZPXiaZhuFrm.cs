/*
 * Runs the betting panel: a countdown coroutine drives the timer text, the waiting text and three
 * banks of cycling lights, and reports each elapsed second through eventTimeOver. Bet buttons add
 * chips to seven slots or change the per-chip amount. Every bet is checked against the balance and
 * cap given to SetValues, with amounts counted in units of 10000, and showMoney then writes the
 * running cost back into myUiGameZp and the displayed gold. SetLock(true) freezes every betting
 * action until it is released or init runs. XiaZhuRepeat rebuilds the previous round's bets from
 * the Old fields of myUiGameZp.
 */
using UnityEngine;
using System.Collections;

public class ZPXiaZhuFrm : MonoBehaviour {
	[SerializeField]		private ZPEduFrm myEduFrm;
	[SerializeField]		private UIZPMyInfo myInfo;
	[SerializeField]		private UILabel lbxiazhu;
	[SerializeField]		private UILabel lballcoin;
	[SerializeField]		private UILabel lbtimereduce;
	[SerializeField]		private UILabel[] lbxiazhuC;
	[SerializeField]		private UISprite[] icoSprits;
	[SerializeField]		private UILabel lbedu;
	[SerializeField]		private GameObject lbStop;
	[SerializeField]		private GameObject lbWait;
	[SerializeField]		private GameObject lbGo;
	[SerializeField]		private UISprite[] spLights;
	public UILabel lbTip;
	public UIGameZP myUiGameZp;
	public GameObject myAlertDialog;
	long UserMoney;
	int MaxMoney;
	long curUserMoney;
	/// <summary>
	/// The three palettes hold the same four colours, each rotated by one step, so at any step the
	/// three light banks never show the same colour.
	/// </summary>
	Color[] lightColorsb = { new Color32(90, 188, 207, 255), Color.green, new Color32(255, 51, 51, 255), new Color32(209, 245, 11, 255) };
	Color[] lightColorsg = { Color.green, new Color32(255, 51, 51, 255), new Color32(209, 245, 11, 255), new Color32(90, 188, 207, 255) };
	Color[] lightColorsr = { new Color32(255, 51, 51, 255), new Color32(209, 245, 11, 255), new Color32(90, 188, 207, 255), Color.green };
	public event TimeOver eventTimeOver;
	void Start()
	{
		SetWaitForPrize(false);
	}
	
	bool isRounding;
	/// <summary>
	/// While locked, XiazhuCount, SetEdu, XiaZhuClear and XiaZhuRepeat all return without doing
	/// anything.
	/// </summary>
	public void SetLock(bool val)
	{
		isRounding = val;
		if (isRounding)
			SetStopLB(true);
		else
			SetStopLB(false);
	}
	public void Setlballcoin(int val)
	{
		// Shows the pool in units of 10000 as a float, e.g. 125000 is shown as 12.5.
		lballcoin.text = "奖池：" + val / 10000f + "万";
	}
	public void Setlbtimereduce(int val, int stimes2, int Usermoney, int maxMoney)
	{
		SetValues(Usermoney, maxMoney);
		startTimereduces(val,stimes2);
	}
	/// <summary>
	/// UserMoney is the balance before any bet this round; every limit check and the shown
	/// remaining gold are computed from it, never from curUserMoney.
	/// </summary>
	public void SetValues(int Usermoney, int maxMoney)
	{
		UserMoney = Usermoney;
		curUserMoney = Usermoney;
		MaxMoney = maxMoney;
	}

	public void startTimereduces(int val, int stimes2)
	{
		StartCoroutine(Settimereduce(val, stimes2));
	}
	int x;
	int y;
	/// <summary>
	/// Each pass waits half a second, and val drops on every second pass; e.g. val 3, stimes2 2:
	/// the timer shows 3,2,1,0, the tip shows 2,1,0 while val is 0,-1,-2, and the loop ends when
	/// val reaches -3, after 11 passes (about 5.5 seconds). spLights needs at least 12 entries.
	/// </summary>
	IEnumerator Settimereduce(int val, int stimes2)
	{
		x = 0;
		while (val > -stimes2 - 1)
		{
			if(val>=0)
			{
				lbtimereduce.text = val.ToString();
			}
			if (val <= 0)
			{
				lbTip.text = "等待开奖 " + (val + stimes2);
			}
			// The palette step advances every half second, so the lights change twice per
			// countdown second.
			y = x % 4;
			for (int a = 0; a < 4; a++)
			{
				spLights[a].color = lightColorsb[y];
				spLights[a + 4].color = lightColorsg[y];
				spLights[a + 8].color = lightColorsr[y];
			}
			yield return new WaitForSeconds(0.5f);
			x++;
			Debug.LogWarning(System.DateTime.Now+" timer:" + val+", x:"+x);
			// Only odd ticks decrement, so the value passed to listeners changes once per second.
			if (x % 2 ==1)
			{
				val--;
				if (eventTimeOver != null)
					eventTimeOver(val);
			}
		}

	}
	public void SetStopLB(bool f)
	{
		lbStop.SetActive(f);
	}
	public void SetWaitForPrize(bool f)
	{
		lbWait.SetActive(f);
	}
	public void SetTimer(bool f)
	{
		lbtimereduce.gameObject.SetActive(f);
	}
	public void SetGoLB(bool f)
	{
		lbGo.SetActive(f);
	}
	public void XiazhuCount0()
	{
		XiazhuCount(0);
	}
	/// <summary>
	/// A chip is added to slot i only if one more chip at the current amount stays within the cap
	/// and then the balance; e.g. amount 5 with 3 chips placed requires 5*4*10000 = 200000 to be at
	/// most MaxMoney and at most UserMoney. The cap check runs first, so its message takes
	/// precedence.
	/// </summary>
	void XiazhuCount(int i)
	{
		if (!isRounding)
		{
			if (CalcuationTopNext())
			{
				if (CalcuationPoorNext())
				{
					SoundHelper.Self.PlaySound("xiazhu");
					myUiGameZp.XiazhuCounts[i]++;
					myUiGameZp.XiaZhuZongCount++;
					lbxiazhuC[i].text = myUiGameZp.XiazhuCounts[i].ToString();
					lbxiazhuC[i].color = new Color(0, 1, 0);
					showMoney(true);
				}
				else
				{
					alertPoor();
				}
			}
			else
			{
				alertTop();
			}
		}
	}
	public void XiazhuCount1()
	{
		XiazhuCount(1);
	}
	public void XiazhuCount2()
	{
		XiazhuCount(2);
	}
	public void XiazhuCount3()
	{
		XiazhuCount(3);
	}
	public void XiazhuCount4()
	{
		XiazhuCount(4);
	}
	public void XiazhuCount5()
	{
		XiazhuCount(5);
	}
	public void XiazhuCount6()
	{
		XiazhuCount(6);
	}
	void alertTop()
	{
		// A top of zero selects the low-balance message; any other value selects the cap-reached
		// message.
		if (myUiGameZp.top == 0)
			UIManage.Self.GetFrm<UIFrmTips>().Show("您的金币少于10万，不能下注", 3f);
		else
			UIManage.Self.GetFrm<UIFrmTips>().Show("您的投注值已封顶", 3f);
	}
	/// <summary>
	/// Changing the per-chip amount re-prices the chips already placed, so the new amount times the
	/// current chip count must fit both limits.
	/// </summary>
	public void SetEdu(int val)
	{
		if (!isRounding)
		{
			if (CalcuationMoneyTop(val))
			{
				if (CalcuationMoneyPoor(val))
				{
					myUiGameZp.XiazhuEdu = val;
					showMoney(true);
				}
				else
				{
					alertPoor();
				}
			}
			else
			{
				alertTop();
			}
		}
	}
	void alertPoor()
	{
		SoundHelper.Self.PlaySound("cannotxiazhu");
		UIManage.Self.GetFrm<UIFrmTips>().Show("您的金币余额不足", 3f);
	}
	/// <summary>
	/// The Repeat checks price the previous round's bets, the Next checks price the current bets
	/// plus one more chip, and the Money checks price the current chip count at a proposed amount.
	/// </summary>
	bool CalcuationPoorRepeat()
	{
		return myUiGameZp.XiazhuEduOld * myUiGameZp.XiaZhuZongCountOld * 10000 <= UserMoney;
	}
	bool CalcuationTopRepeat()
	{
		return myUiGameZp.XiazhuEduOld * myUiGameZp.XiaZhuZongCountOld * 10000 <= MaxMoney;
	}
	bool CalcuationPoorNext()
	{
		return myUiGameZp.XiazhuEdu * (myUiGameZp.XiaZhuZongCount+1) * 10000 <= UserMoney;
	}
	bool CalcuationTopNext()
	{
		return myUiGameZp.XiazhuEdu * (myUiGameZp.XiaZhuZongCount+1) * 10000 <= MaxMoney;
	}
	bool CalcuationMoneyPoor(int edu)
	{
		return edu * myUiGameZp.XiaZhuZongCount * 10000 <= UserMoney;
	}
	bool CalcuationMoneyTop(int edu)
	{
		return edu * myUiGameZp.XiaZhuZongCount * 10000 <= MaxMoney;
	}
	void showMoney(bool isRefreshGold)
	{
		// Cost is kept in units of 10000; e.g. amount 5 with 3 chips gives 15, and 150000 is
		// subtracted from UserMoney for the shown gold.
		myUiGameZp.curCostMoney = myUiGameZp.XiazhuEdu * myUiGameZp.XiaZhuZongCount;
		curUserMoney = UserMoney - myUiGameZp.curCostMoney * 10000L;
		if(isRefreshGold)
			myInfo.SetMoney(curUserMoney);

		lbxiazhu.text = "下注总额 " + myUiGameZp.XiazhuEdu.ToString() + "万 X " + myUiGameZp.XiaZhuZongCount.ToString() + " = " + myUiGameZp.curCostMoney.ToString() + "万";
		lbedu.text = "额度\n" + myUiGameZp.XiazhuEdu.ToString() + "万";
	}
	public void XiaZhuClear()
	{
		if (!isRounding)
			XiaZhuClear(true);
	}
	/// <summary>
	/// Resets all seven slots to zero and white and hides the amount panel; passing false leaves
	/// the displayed gold unchanged.
	/// </summary>
	public void XiaZhuClear(bool isRefreshGold)
	{
		if (!isRounding)
		{
			myUiGameZp.XiaZhuZongCount = 0;
			myUiGameZp.curCostMoney = 0;
			for (int a = 0; a < 7; a++)
			{
				myUiGameZp.XiazhuCounts[a] = 0;
				lbxiazhuC[a].text = myUiGameZp.XiazhuCounts[a].ToString();
				lbxiazhuC[a].color = new Color(1, 1, 1);
			}
			showMoney(isRefreshGold);
			myEduFrm.Hide();
		}
	}
	public void XiaZhuRepeat()
	{
		if (!isRounding)
		{
			// Clearing first means the repeat replaces the bets already placed rather than adding
			// to them; if the checks below fail, the slots stay empty.
			XiaZhuClear();
			if (CalcuationTopRepeat())
			{
				if(CalcuationPoorRepeat())
				{
					myUiGameZp.XiazhuEdu = myUiGameZp.XiazhuEduOld;
					// Only the amounts 1, 5 and 10 select an entry in myEduFrm before it is hidden
					// again; any other amount leaves its selection as it was.
					switch (myUiGameZp.XiazhuEdu)
					{
						case 1:
							myEduFrm.Show(0);
							break;
						case 5:
							myEduFrm.Show(1);
							break;
						case 10:
							myEduFrm.Show(2);
							break;
					}
					myUiGameZp.XiaZhuZongCount = myUiGameZp.XiaZhuZongCountOld;
					// Copies every slot but colours only the non-zero ones; zero slots keep the
					// white set by the clear.
					for (int a = 0; a < myUiGameZp.XiazhuCounts.Length; a++)
					{
						myUiGameZp.XiazhuCounts[a] = myUiGameZp.XiazhuCountsOld[a];
						lbxiazhuC[a].text = myUiGameZp.XiazhuCounts[a].ToString();
						if(myUiGameZp.XiazhuCounts[a] != 0)
							lbxiazhuC[a].color = new Color(0, 1, 0);
					}
					showMoney(true);
					myEduFrm.Hide();
				}
				else
				{
					alertPoor();
				}
			}
			else
			{
				alertTop();
			}
		}
	}

	/// <summary>
	/// Unlocks directly instead of going through SetLock, and blanks the timer text.
	/// </summary>
	public void init()
	{
		isRounding = false;
		lbStop.SetActive(false);
		lbtimereduce.text = string.Empty;
	}
}
