/*
 * Runs the client side of a timed wheel betting round against one server URL, where the arr1 form
 * field picks the step: 1 fetches round info, 2 submits bets, 3 fetches the result. Show and each
 * finished round go through GameRun, which archives the last bets and calls startBegin; begin then
 * places the client in a phase from the server's elapsed time. When the bet countdown reaches
 * zero, bets are sent, and stimes[2] seconds later the result is requested while the wheel starts.
 * The wheel's stop event pays out, refreshes money and loops back to GameRun. All three requests
 * share one retry counter.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// Signature of the wheel's stop event; UIGameZP receives the prize ID the wheel landed on through
/// it.
/// </summary>
public delegate void ZPRoundOver(int prizeID);
public class UIGameZP : UIFrmBase
{
   
    public UISprite bgTexture;//背景图

    /// <summary>
    /// Init positions the first ten entries, so at least ten are needed.
    /// </summary>
    public Transform[] btnArr;//下注按钮

    public UISprite[] bgBtns;//下注背景按钮

    public Transform[] lineArr;//分割线

    public ZPEduFrm myEdufrm;
    public ZPRoundFrm myZhuanp;
    public ZPXiaZhuFrm myXiaZhu;
    public ZPHistoryFrm myHistoryPrize;
    public ZPRankFrm myphb;
    public UIZPMyInfo myUiInfoFrm;
    public ZPPrizeFrm myPrizeFrm;
    public ZPRoundFrm myRoundFrm;

    /// <summary>
    /// Compared against ZPState values; only Wait lets the bet-amount picker open or change.
    /// </summary>
    private int GameState=0;//0下注 1等待获取开奖结果 2转盘转圈 3中奖播报时间

    /// <summary>
    /// Counts of the stime1..stime3, h1..h5 and top1..top5 fields read from the round-info reply.
    /// </summary>
    private const int st_length = 3;
    private const int h_length = 5;
    private const int r_length = 5;
    private float timeout = 3f;

    public int PrizeIdx=0;
    public bool isGotResult = false;//是否搞到开奖结果，无论成功还是失败但是数据正确拿到就是成功
    /// <summary>
    /// Makes myXiaZhu_eventTimeOver act once per round; begin clears it when a new round's info
    /// arrives.
    /// </summary>
    public bool isEventTimeOverExecuted = false;

    private int winlose =0;//中奖金额 get/pay
    private int SendXiazhuTime = 0;//发送下注次数
    private int SendPrizeTime = 0;//发送获取结果次数
    private int status;
    private int result;
    private string uname;
    private int p_number;
    private int p_count;
    private long p_total;
    private int gold;
    public int top;
    private int all;
    private long ntime;
    private long stime;
    /// <summary>
    /// Seconds since the server started the round (ntime minus stime); startGameFlow compares it
    /// with cumulative sums of stimes.
    /// </summary>
    private int dtime;
    /// <summary>
    /// Three phase lengths in seconds from stime1..stime3; stimes[2] is also the pause between
    /// closing bets and requesting the result.
    /// </summary>
    private int[] stimes; 
    public int XiaZhuZongCountOld = 0;
    public int XiaZhuZongCount = 0;
    /// <summary>
    /// Seven slots indexed by prize ID minus one; each count is multiplied by XiazhuEdu and by
    /// 10000 when sent.
    /// </summary>
    public int[] XiazhuCounts //投注数
    {
        get;
        set;
    }
    /// <summary>
    /// Previous round's counts; GameRun moves the current array here before allocating a new one.
    /// </summary>
    public int[] XiazhuCountsOld
    {
        get;
        set;
    }
    public int XiazhuEdu = 1;
    public int XiazhuEduOld = 1;
    public int[] history;
    public Rank[] rank;

    /// <summary>
    /// Kept in 万 units: it is multiplied by 10000 both when sent and when subtracted from gold.
    /// </summary>
    public long curCostMoney //需要支付的金币
    {
        get;
        set;
    }

    public struct Rank
    {
        public string name;
        public int value;
    }

    /// <summary>
    /// Consecutive failed attempts, shared by all three request kinds and reset to 0 after any
    /// success; a failure while it is above 3 exits, so four retries are allowed.
    /// </summary>
    private int connectCount = 0;

    /// <summary>
    /// Fits the layout to the screen width, then subscribes to the wheel and countdown events that
    /// drive the round loop.
    /// </summary>
    protected override void Init()
    {
        int wid = normalScreenWidth / 10;
        float posX = normalScreenWidth / 2f - wid / 2f;
        base.Init();
        bgTexture.width = normalScreenWidth ;//适配背景

        // Buttons go right to left in equal widths. Example: width 1280 gives wid 128 and a first
        // center at 640 - 64 = 576, each next one 128 further left, down to -576.
        for (int i = 0; i < 10; i++)  //处理下注图标 位置和大小
        {
            btnArr[i].localPosition = new Vector3(posX, -5f, 0);
            BoxCollider box = btnArr[i].collider as BoxCollider;
            box.size = new Vector3(wid, 80f, 0);
            posX -= wid;
        }

        // Narrow aspect ratios, such as 1024x768 at about 1.33, get 120-wide bet backgrounds.
        if ((float)normalScreenWidth / (float)normalScreenHeight <= 1.35)
        {
            foreach (var bgBtn in bgBtns)
            {
                bgBtn.width = 120;
            }
        }

        // Each divider sits half a button width right of its parent's origin.
        wid = wid / 2;
        foreach (var line in lineArr)
        {
            line.localPosition = new Vector3(wid, 0, 0);
        }
        myZhuanp.eventRoundOver += myZhuanp_eventRoundOver;
        myXiaZhu.eventTimeOver += new TimeOver(myXiaZhu_eventTimeOver);
    }


    protected override void hideDone()
    {
        base.hideDone();
    }

    /// <summary>
    /// Resets to the betting state and starts a round; XiazhuCounts briefly shares the Old array
    /// until GameRun replaces it with a fresh one.
    /// </summary>
    public override void Show()
    {
        base.Show();
        GameState = (int)ZPState.Wait;
        myXiaZhu.init();
        myRoundFrm.init();
        XiazhuCountsOld = new int[7];
        XiazhuCounts = XiazhuCountsOld;
        XiaZhuZongCount = XiaZhuZongCountOld = 0;
        XiazhuEdu = XiazhuEduOld = 1;
        connectCount = 0;
        this.GameRun();
    }
   
	protected override void showDone()
    {
	    base.showDone();
    }

    /// <summary>
    /// Toggles the bet-amount picker, only while betting is open.
    /// </summary>
    public void sm_Edu_click()
    {
        if (GameState == (int)ZPState.Wait)
        {
            if (myEdufrm.isVisible)
            {
                myEdufrm.Hide();
            }
            else
            {
                myEdufrm.Show();
            }
          
        }
     }
    /// <summary>
    /// Applies the picked amount to the bet panel and closes the picker; ignored outside the
    /// betting state.
    /// </summary>
    public void sm_Togg_change() 
    {
        if (GameState == (int)ZPState.Wait)
        {
            int currEdu = myEdufrm.GetCurrEdu();
            myXiaZhu.SetEdu(currEdu);
            myEdufrm.Hide();
        }
    }
    /// <summary>
    /// The first value at or below zero in a round locks betting, submits the bets and schedules
    /// the result phase after stimes[2] seconds. Later zero ticks are ignored until begin clears
    /// isEventTimeOverExecuted.
    /// </summary>
    private void myXiaZhu_eventTimeOver(int val)
    {
        if (val <= 0 && !isEventTimeOverExecuted)
        {
           
            SoundHelper.Self.PlaySound("stopxiazhu");
            isEventTimeOverExecuted = true;
            myXiaZhu.SetLock(true);
            myXiaZhu.SetTimer(false);
            myXiaZhu.SetWaitForPrize(true);
            
            myEdufrm.Hide();
            GameState = (int)ZPState.WaitForPrize;
            startSendData();
            StartCoroutine(waitAndRequest(stimes[2]));

        }
    }
    /// <summary>
    /// After the delay, requests the result and starts the wheel together; the wheel keeps turning
    /// until setPrize marks the result as received. startGameFlow calls this with 0 when the client
    /// joins late.
    /// </summary>
    private IEnumerator waitAndRequest(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        myXiaZhu.SetGoLB(true);
        myXiaZhu.SetWaitForPrize(false);
        myXiaZhu.SetTimer(false);
        GameState = (int)ZPState.WaitForZPStart;
        startGetResult();
        myZhuanp.BeginRound();
    }

    /// <summary>
    /// Posts action 3 with the player's Uid; getResult handles the reply.
    /// </summary>
    private void startGetResult()
    {
        int action = 3;
        WWWForm form = new WWWForm();
        form.AddField("arr1", action);
        form.AddField("arr2", Desk.Players[0].Uid);

        Debug.LogWarning(DateTime.Now + " Desk.Players[0].Uid:" + Desk.Players[0].Uid + " sending 3................");

        StartCoroutine(HttpHelper.VelnetraWWW(GameConfig.URL_ZhuanPan, form, 3,
                    timeout, UnityEngine.Random.Range(0.0f, 1.0f), getResult, null));

    }

    /// <summary>
    /// A nonzero transport result exits at once. A JSON parse failure, a nonzero server result, or
    /// a missing dices or winlose field retries through startGetResult under the shared
    /// connectCount limit.
    /// </summary>
    public void getResult(int result, float btime, float etime, float delaytime, WWW www, string msg, object[] arg)
    {
        if (result != 0)
        {
            alertAndExit();
            return;
        }

        Debug.LogWarning(DateTime.Now + www.text);
        JsonData dataArr = null;
        try
        {
            dataArr = JsonMapper.ToObject(www.text);
        }
        catch
        {
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            Debug.LogWarning(DateTime.Now + "getResultError!!! reconnecting.................");
            connectCount++;
            startGetResult();
            return;
        }
        
        if (((int)dataArr["result"]) != 0)
        {

            Debug.LogWarning(DateTime.Now + "get 3 failed!!!!!!!!!!!!!"+ ((int)dataArr["result"]));
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            connectCount++;
            startGetResult();
            return;
        }

        try
        {
            PrizeIdx = (int)dataArr["dices"];
            winlose = ((int)dataArr["winlose"]);
        }
        catch
        {
            Debug.LogWarning("param recieve error!! goto restart.............");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            connectCount++;
            startGetResult();
            return;
        }
        
        // Success resets the shared retry count before the wheel gets its target.
        connectCount = 0;
        myRoundFrm.setPrize(PrizeIdx);//设置开奖结果
        //更改本地投注数
        try
        {
            // Only a bet array in the reply overwrites the local counts, converting from base
            // units: 150000 with XiazhuEdu 5 gives 150000/10000/5 = 3. A plain number leaves the
            // counts unchanged; the throw on 0 and any other failure end in the outer empty catch.
            int temp = 0;
            try
            {
                temp = (int)dataArr["bet"];
            }
            catch
            {
                for (int i = 0; i < 7; i++)
                {
                    XiazhuCounts[i] = (int)dataArr["bet"][i]/10000/XiazhuEdu;
                }
            }

            if (0 == temp)
            {
                throw new System.Exception(); 
            }
        }
        catch
        { 
            
        }
    }

    /// <summary>
    /// Runs the payout as a coroutine so it can wait between steps.
    /// </summary>
    private void myZhuanp_eventRoundOver(int prizeID)
    {
        StartCoroutine(displayResultAndWait(prizeID));
    }

    /// <summary>
    /// Works out the payout in 万 from the stored counts and the prize ID, shows it, updates money,
    /// then reopens betting and starts the next round through GameRun.
    /// </summary>
    private IEnumerator displayResultAndWait(int prizeID)
    {
        UnityEngine.Debug.LogWarning("prize id:" + prizeID);
        int prizeEdu = 0;
        // Pays 2, 5, 10 or 30 times the stake on the prize's slot; HuoKuaiZi pays twice every
        // slot's stake, and LieHuo uses the server's winlose. Example: DaSiXi with 2 bets at
        // XiazhuEdu 5 gives 2*5*30 = 300. An ID matching no case pays 0.
        switch (prizeID)
        {
            case (int)ZPPrize.DaBianPao:
            case (int)ZPPrize.LvBaoMa:
                prizeEdu = XiazhuCounts[prizeID - 1] * XiazhuEdu * 2;
                break;
            case (int)ZPPrize.ChiBangShi:
            case (int)ZPPrize.FeiQinShi:
                prizeEdu = XiazhuCounts[prizeID - 1] * XiazhuEdu * 5;
                break;
            case (int)ZPPrize.XiaoShi:
            case (int)ZPPrize.BianDaShu:
                prizeEdu = XiazhuCounts[prizeID - 1] * XiazhuEdu * 10;
                break;
            case (int)ZPPrize.DaSiXi:
                prizeEdu = XiazhuCounts[prizeID - 1] * XiazhuEdu * 30;
                break;
            case (int)ZPPrize.HuoKuaiZi:
                for (int i = 0; i < XiazhuCounts.Length; i++)
                {
                    prizeEdu += XiazhuCounts[i] * XiazhuEdu * 2;
                }
                break;
            case (int)ZPPrize.LieHuo:
                prizeEdu = winlose;
                break;
        }

        // A zero payout skips the prize panel and the money update and waits only one second.
        if (prizeEdu != 0)
        {
            yield return new WaitForSeconds(1.0f);

            SoundHelper.Self.PlaySound("succeed");
            myPrizeFrm.setVisible(true);
            myPrizeFrm.changeItemIcon(prizeID);
            UnityEngine.Debug.LogWarning("gold:" + prizeEdu);
            myPrizeFrm.setGold(prizeEdu);

            yield return new WaitForSeconds(3.0f);
            SoundHelper.Self.PlaySound("getgold");
            Debug.LogWarning(DateTime.Now + " gold : curCostMoney : winlose:" + gold + ":" + curCostMoney*10000L + ":" + winlose);
            Debug.LogWarning(DateTime.Now + " gold - curCostMoney + winlose:" + (gold - curCostMoney * 10000L + winlose));
            Debug.LogWarning(gold - curCostMoney * 10000L + winlose);
            // Shown money is the round-start gold, minus the stake in base units, plus winlose:
            // 1000000 - 20*10000 + 50000 = 850000.
            myUiInfoFrm.SetMoney(gold - curCostMoney * 10000L + winlose);
            myPrizeFrm.setVisible(false);
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
        }

        // Betting reopens before GameRun, so the countdown and picker work again for the next
        // round.
        GameState = (int)ZPState.Wait;
        myXiaZhu.SetLock(false);
        myXiaZhu.SetTimer(true);
        myXiaZhu.SetWaitForPrize(false);
        myEdufrm.Hide();
        this.GameRun();
    }

    /// <summary>
    /// Archives this round's counts, amount and total in the Old fields, clears the stake and the
    /// bet panel, then requests the next round's info.
    /// </summary>
    private void GameRun()
    {
        XiazhuCountsOld = XiazhuCounts;
        XiazhuCounts = new int[7];
        XiazhuEduOld = XiazhuEdu;
        XiaZhuZongCountOld = XiaZhuZongCount;
        curCostMoney = 0;
        myUiInfoFrm.setUserInfo(Desk.Players[0]);
        myXiaZhu.SetGoLB(false);
        myXiaZhu.SetWaitForPrize(false);
        myXiaZhu.SetTimer(true);
        myXiaZhu.XiaZhuClear(false);
        
        startBegin();

    }

    /// <summary>
    /// Posts action 1 for round info; a fresh rank array is made first so begin can fill it.
    /// </summary>
    public void startBegin()
    {
        rank = new Rank[r_length];
        var action = 1;

        var form = new WWWForm();
        form.AddField( "arr1", action);
        form.AddField( "arr2", Desk.Players[0].Uid);
        Debug.LogWarning(DateTime.Now + " Desk.Players[0].Uid:" + Desk.Players[0].Uid + " sending 1................");

        StartCoroutine(HttpHelper.VelnetraWWW(GameConfig.URL_ZhuanPan, form , 3,
                     timeout, UnityEngine.Random.Range(0.0f, 1.0f), begin, null));

    }

    /// <summary>
    /// Parses round info into user, timing, history and ranking fields, refreshes the panels and
    /// schedules the phase. Failures retry through startBegin under the shared connectCount limit;
    /// a nonzero transport result exits at once.
    /// </summary>
    private void begin(int result, float btime, float etime, float delaytime, WWW www, string msg, object[] arg)
    {
        if (result != 0)
        {
            alertAndExit();
            return;
        }

        Debug.LogWarning(DateTime.Now + www.text);
        JsonData dataArr = null;
        try
        {
            dataArr = JsonMapper.ToObject(www.text);
        }
        catch
        {         
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            Debug.LogWarning(DateTime.Now + "getInfoError!!! reconnecting.................");
            connectCount++;
            startBegin();
            return;
        }
        
        status = (int)dataArr["status"];
        // This assigns the callback's result parameter, so the check below tests the server's
        // code.
        result = (int)dataArr["result"];

        if (result != 0)
        {
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            connectCount++;
            Debug.LogWarning(DateTime.Now + "getInfoError!!! reconnecting.................");
            startBegin();
            return;

        }
        try
        {
            uname = (string)dataArr["uname"];
            p_number = (int)dataArr["p_number"];
            p_count = (int)dataArr["p_count"];
            p_total = (int)dataArr["p_total"];
            // gold is parsed from its text, so a JSON string and a JSON number both parse.
            gold = Int32.Parse(dataArr["gold"].ToString());
            top = (int)dataArr["top"];
            all = (int)dataArr["all"];
            ntime = (int)dataArr["ntime"];
            stime = (int)dataArr["stime"];

            dtime = (int)(ntime - stime);//服务器开始计时到客户端接收到数据经过的时间
           

            stimes = new int[st_length];
            string stString = "stime";
            // The loop is 1-based to match the field names stime1..stime3 and fills stimes[0..2].
            for (int i = 1; i <= st_length; i++)
            {
                stimes[i - 1] = (int)dataArr[stString + i.ToString()];
            }

            history = new int[h_length];
            string hString = "h";
            for (int i = 1; i <= h_length; i++)
            {
                history[i - 1] = (int)dataArr[hString + i.ToString()];

            }
            // Each topN entry is a two-element array, name then value, read into rank[N-1].
            string routString = "top";
            JsonData strArr;
            int ii = 0;
            int jj = 0;
            while (ii < r_length)
            {
                strArr = dataArr[routString + (ii + 1)];
                rank[ii].name = (string)strArr[jj++];
                rank[ii].value = (int)strArr[jj++];
                ii++;
                jj=0;
            }
        }
        catch
        {
            Debug.LogWarning("param recieve error!! goto restart.............");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            connectCount++;
            startBegin();
            return;
        }
        

       
            connectCount = 0;
        
        myphb.setRank(rank);//刷新排行榜
        myHistoryPrize.refresh(history);//刷新历史记录
        myXiaZhu.Setlballcoin(all);//刷新总投注
        myUiInfoFrm.SetMoney(gold);
        // Clearing the flag re-arms myXiaZhu_eventTimeOver for the new round.
        isEventTimeOverExecuted = false;
        StartCoroutine(startGameFlow());
    }

    /// <summary>
    /// Picks a phase by comparing dtime with cumulative phase ends. Example with stimes {10,20,5}:
    /// dtime 3 gives a countdown of 7; dtime 25 passes 10 - 25 = -15; dtime 31, under 35 - 2 = 33,
    /// goes straight to the result; dtime 34 waits half a second and requests round info again.
    /// </summary>
    private IEnumerator startGameFlow()
    {
        UnityEngine.Debug.LogWarning(dtime + ":" + stimes[0]);
        UnityEngine.Debug.LogWarning(dtime + ":" + (stimes[0] + stimes[1]));
        UnityEngine.Debug.LogWarning(dtime + ":" + (stimes[0] + stimes[1] + stimes[2]));
        
        if (dtime < stimes[0])
        {
            myXiaZhu.Setlbtimereduce(stimes[0] - dtime, stimes[1], gold, top);
        }
        else if (dtime < (stimes[0] + stimes[1]))
        {
            myXiaZhu.Setlbtimereduce(stimes[0] - dtime, stimes[1], gold, top);
        }
        else if (dtime < (stimes[0] + stimes[1] + stimes[2]-2))
        {
            StartCoroutine(waitAndRequest(0));//如果上一时间经历的过多进入开奖环节
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            startBegin();
        }
    }

    /// <summary>
    /// Posts action 2 with the player's credentials, a signature and a 30-element JSON bet array:
    /// 29 slots of count*XiazhuEdu*10000, zero past the seven real slots, then the total stake
    /// times 10000. Example: 3 bets at amount 5 send 150000.
    /// </summary>
    public void startSendData()
    {

        var action = 2;
        // The signature input concatenates action, Uid, sp, pwdMd5, the numeric platform and
        // server time in that order before MessageDate.JalrevexPwdMd5 is applied.
        string sign = action + Desk.Players[0].Uid.ToString() +
                                Desk.Players[0].sp.ToString() +
                                Desk.Players[0].pwdMd5 +
                                ((int)(Application.platform)).ToString() +
                                MessageLogic.Time_Server.ToString();
        sign = MessageDate.JalrevexPwdMd5(sign);

        JsonData jsonbet = new JsonData();

        for (int i = 0; i < 29; i++)
        {
            if (i < XiazhuCounts.Length)
            {
                jsonbet.Add(XiazhuCounts[i] * XiazhuEdu*10000);
            }
            else
            {
                jsonbet.Add(0);
            }
        }
        jsonbet.Add(curCostMoney*10000L);
       

        WWWForm form = new WWWForm();
        form.AddField("arr1", action);
        form.AddField("arr2", Desk.Players[0].Uid);
        form.AddField("arr3", Desk.Players[0].sp);
        form.AddField("arr4", Desk.Players[0].pwdMd5);
        form.AddField("arr5", Desk.Players[0].PlatformType);
        form.AddField("arr6", MessageLogic.Time_Server);
        form.AddField("arr7", sign);
        form.AddField("arr8", jsonbet.ToJson());

        Debug.LogWarning(DateTime.Now +" sending data");
        Debug.LogWarning("UID:" +Desk.Players[0].Uid + " send data:" + jsonbet.ToJson());
        StartCoroutine(HttpHelper.VelnetraWWW(GameConfig.URL_ZhuanPan, form, 3,
                    timeout, UnityEngine.Random.Range(0.0f, 1.0f), sendData, null));

    }

    /// <summary>
    /// Failures resend the whole bet under the shared connectCount limit; success only resets the
    /// count.
    /// </summary>
    private void sendData(int result, float btime, float etime, float delaytime, WWW www, string msg, object[] arg)
    {
        if (result != 0)
        {
            alertAndExit();
            return;
        }

        Debug.LogWarning(DateTime.Now + www.text);
        JsonData dataArr = null;
        try
        {
            dataArr = JsonMapper.ToObject(www.text);
        }
        catch
        {
            Debug.LogWarning(DateTime.Now + "xiazhu failed!!!!!!!!!!!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            connectCount++;
            startSendData();
            return;
        }
        if (((int)dataArr["result"]) != 0)
        {

            Debug.LogWarning(DateTime.Now + "xiazhu failed!!!!!!!!!!!!!" + ((int)dataArr["result"]));
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            connectCount++;
            startSendData();
            return;
        }
      
        connectCount = 0;
        Debug.LogWarning(DateTime.Now + "send data success!!!");
    }


    
    /// <summary>
    /// Shows a network-error tip, closes the tips frame, returns to the room and hides this frame.
    /// </summary>
    private void alertAndExit()
    {
      
        UIManage.Self.GetFrm<UIFrmGirlTips>().Show(3, "网路状态异常，请检查网路后重新进入游戏！", 1);
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        UIManage.Self.ShowRoom();
        this.Hide();
    }

    private void alertAndRequest()
    {
        UIManage.Self.GetFrm<UIFrmTips>().Show("网络不给力哦，努力重连中", 3.0f);
        this.Show();
    }

    public int ConvertDateTimeInt(DateTime time)
    {
        int intResult = 0;
        return intResult;
    }
   
}
