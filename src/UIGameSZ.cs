/*
 * Runs one round of a three-dice betting game against an HTTP server, using requests that differ
 * by the arr1 field. A request with arr1 = 1 fetches the round timing and history, arr1 = 2
 * submits the player's 29 box bets, and arr1 = 3 returns the dice, balance and leaderboard. Their
 * callbacks (begin, sendData, getResult) share one retry counter and give up through alertAndExit.
 * startGameFlow compares the seconds already elapsed in the round with seven phase durations so a
 * player can join mid-round at the right stage, and the dice frame's countdown event then moves
 * the round from betting to sending. Bets build up in curChouMa and curCostMoney, and getResult
 * turns them and the dice into the prizeResults shown by ShowFinal.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;
using SevenZip.Compression.LZMA;
using System.Security.Cryptography;

public class UIGameSZ : UIFrmBase
{

    /// <summary>
    /// Number of phase durations read from the server fields stime1 to stime7 into stimes.
    /// </summary>
    const int st_length = 7;
    /// <summary>
    /// Rows of past results read from h1 to h15, each a comma-separated triple of dice.
    /// </summary>
    const int h_length = 15;
    const int d_length = 3;
    /// <summary>
    /// Number of leaderboard entries read from top1 to top10.
    /// </summary>
    const int r_length = 10;
    /// <summary>
    /// Seconds of margin: a player who joins later than this before a send deadline skips the
    /// animation branch and goes on to the next phase.
    /// </summary>
    private float sendDataDelayTime = 2.0f;

    public GameObject titleObj;
    private int status;
    private int result;
    private int p_number;
    private int p_count;
    private long p_total;
    private int gold;
    private int top;
    long ntime;
    long stime;
    /// <summary>
    /// Seconds elapsed in the current round, ntime minus stime from the begin response.
    /// </summary>
    int dtime;
    int[] stimes;
    public int[,] history;
    //result使用字段
    bool isResultGot = false;
    /// <summary>
    /// Shared by all three request kinds: it is reset to 0 on success, and a failure retries while
    /// the counter is 3 or lower, so four retries are made before alertAndExit.
    /// </summary>
    int connectCount = 0;
    int diffSec = 2;
    decimal increaseRate = 0M;
    /// <summary>
    /// Displayed counters that climb toward the server totals p_number, p_count and p_total during
    /// betting (see updateRoomInfo).
    /// </summary>
    int roomPlayer = 0;
    int roomCount = 0;
    long roomTotal = 0;
    long diff = 0;
    //UI相关
    public static UIGameSZ Instance { get; private set; }
    public ZSChouMaAniFrm mychoumaaniFrm;
    public ZSChouMaXiaZhuFrm mychoumaxiazhuFrm;
    public ZSXiaZhuFrm myxiazhuFrm;
    public ZSShaiZiFrm myShaiZiFrm;
    public ZSFinalFrm myFinalFrm;
    public ZSHistoryFrm myHistoryFrm;


    //共用字段
    private int curUserMoney = 0;//持有钱
    private int curEdu = 2000;//注码
    /// <summary>
    /// Chip amount per bet box, indexed 0 to 28; the box layout is the one the prize checks in
    /// getResult use.
    /// </summary>
    private int[] curChouMa = new int[29];
    private int curCostMoney = 0;//已下注额
    private int lastCostMoney = 0;//上次下注额
    private int[] lastChouMa = new int[29];
    private int curEduid = 0;


    //最终显示的数值
    private byte[] dices;
    public Rank[] rank;
    public PrizeResult[] prizeResults;
    private long winlose = 0;

    private string[] prizeTypeNames = new string[] { "大小", "单骰", "双骰", "三骰", "押点", "围骰" };
    private string[] prizeRateNames = new string[] { "1赔2", "1赔3", "1赔4", "1赔5", "1赔6", "1赔8", "1赔13", "1赔20", "1赔40", "1赔120" };
    /// <summary>
    /// Payout multipliers, in the same order as prizeRateNames; fillPrize takes one index for both
    /// arrays.
    /// </summary>
    private int[] prizeRates = new int[] { 2, 3, 4, 5, 6, 8, 13, 20, 40, 120 };
    /// <summary>
    /// One winning line for the result screen: the box that won, the stake on it and the stake
    /// times the multiplier.
    /// </summary>
    public struct PrizeResult
    {
        public string name;
        public string prizeRateName;
        public int xiazhuBoxId;
        public int xiazhuChouma;
        public int wonValue;
    }
    public struct Rank
    {
        public string name;
        public int value;
    }


    public void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Resets the bet state and betting UI for a new entry, then starts the round request through
    /// GameRun.
    /// </summary>
    public override void Show()
    {
        base.Show();
        {
            myxiazhuFrm.init();
            myShaiZiFrm.init();
            this.curChouMa = new int[29];
            this.lastChouMa = new int[29];
            this.curCostMoney = this.lastCostMoney = 0;
            this.curEdu = 2000;
            this.curEduid = 0;
            this.connectCount = 0;
            ZSXiaZhuBox.Instance.hideWonBox();
            this.GameRun();
        }
    }
    public override void Hide()
    {
        base.Hide();
        myShaiZiFrm.Tzz2.SetActive(false);
    }
    /// <summary>
    /// The ratio test picks roughly 4:3 screens (1.333) for a layout resize; any other ratio moves
    /// the title instead. The countdown handler is subscribed here, once per frame init and not per
    /// Show.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        //调整界面关键点
        var ratio = (double)normalScreenWidth / normalScreenHeight;//屏幕比例

        if (ratio > 1.30 && ratio < 1.35)
            myxiazhuFrm.resize();

        else
            titleObj.transform.localPosition = new Vector3(-120f, 60f, 0f);


        myShaiZiFrm.eventTimeOver += myShaiZiFrm_eventTimeOver;

    }
    public void GameRun()
    {
        this.myxiazhuFrm.setUserInfo(Desk.Players[0]);
        this.myxiazhuFrm.openMask();
        this.myxiazhuFrm.Edu0();
        this.mychoumaxiazhuFrm.ClearAll();
        this.myxiazhuFrm.closeMask();
        startBegin();
    }


    #region 获取信息的返回值
    /// <summary>
    /// Clears the per-round results and sends the arr1 = 1 request; begin receives the reply.
    /// Retries in begin call this method again, which rebuilds prizeResults and rank each time.
    /// </summary>
    public void startBegin()
    {
        prizeResults = new PrizeResult[6];
        ZSXiaZhuBox.Instance.hideWonBox();
        rank = new Rank[r_length];
        isResultGot = false;
        var wwwForm = new WWWForm();
        wwwForm.AddField("arr1", 1);
        wwwForm.AddField("arr2", Desk.Players[0].Uid);
        Debug.LogWarning(DateTime.Now + " begin uid:" + Desk.Players[0].Uid);
        StartCoroutine(HttpHelper.VelnetraWWW(GameConfig.URL_SaiZi, wwwForm, 3, timeout, UnityEngine.Random.Range(0f, 1f), begin, null));
    }
    /// <summary>
    /// A transport failure (result != 0) exits at once. Parse errors, a nonzero server result or a
    /// bad field trigger a retry under the shared connectCount rule.
    /// </summary>
    private void begin(int result, float btime, float etime, float delaytime, WWW www, string msg, params object[] args)
    {
        if (result != 0)
        {
            alertAndExit();
            return;
        }
        Debug.LogWarning(DateTime.Now + www.text);
        LitJson.JsonData jd = null;
        try
        {
            jd = JsonMapper.ToObject(www.text);
        }
        catch
        {
            Debug.LogWarning("getInfoError!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startBegin();
                return;
            }
        }
        if ((int)jd["result"] != 0)
        {
            Debug.LogWarning("getInfoError!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startBegin();
                return;
            }
        }
        try
        {
            status = (int)jd["status"];
            p_number = (int)jd["p_number"];
            p_count = (int)jd["p_count"];
            p_total = (int)jd["p_total"];
            gold = int.Parse(jd["gold"].ToString());
            top = (int)jd["top"];
            ntime = (int)jd["ntime"];
            stime = (int)jd["stime"];

            // Elapsed seconds drive every branch in startGameFlow; for example ntime 1000 and
            // stime 988 give dtime 12.
            dtime = (int)ntime - (int)stime;
            stimes = new int[st_length];
            string k = "stime";
            for (int i = 1; i <= st_length; i++)
            {
                stimes[i - 1] = (int)jd[k + i];
            }
            history = new int[h_length, d_length];
            string j = "h";
            string[] strarr;
            char[] splitchar = { ',' };
            for (int i = 1; i <= h_length; i++)
            {
                // Each h field must hold at least three comma-separated integers; a short or
                // non-numeric entry throws and triggers the retry.
                strarr = jd[j + i].ToString().Split(splitchar);
                for (int k1 = 0; k1 < d_length; k1++)
                {
                    history[i - 1, k1] = int.Parse(strarr[k1]);
                }
            }
        }
        catch
        {
            Debug.LogWarning("getInfoError!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startBegin();
                return;
            }
        }
        connectCount = 0;
        // The room counters start at 90% of the real player count and start from zero for hands
        // and total; p_number 57 gives 51 (51.3 truncated).
        roomPlayer = (int)((p_number) * 0.9);
        roomCount = 0;
        roomTotal = 0;
        myShaiZiFrm.setRoomPlayerNumber(roomPlayer);
        myShaiZiFrm.setThrowHandNumber(roomCount);
        // Integer division then multiplication rounds the shown total down to whole thousands,
        // e.g. 12345 becomes 12000.
        myShaiZiFrm.setTotalNumber(roomTotal / 1000 * 1000);
        myxiazhuFrm.ChangeMsg(gold, 0, top);
        myHistoryFrm.setDices(history);
        // The bet field may be a number or an array. Casting an array to int throws, so the inner
        // catch copies the array into curChouMa and redraws it. lastBet then stays 0 and the
        // thrown exception makes the outer catch save the current bets as the last bets. A nonzero
        // numeric bet skips that save.
        try
        {
            int lastBet = 0;
            try
            {
                lastBet = (int)jd["bet"];
            }
            catch
            {
                for (int i = 0; i < 29; i++)
                {
                    curChouMa[i] = (int)jd["bet"][i];
                    if (curChouMa[i] != 0)
                    {
                        mychoumaxiazhuFrm.ChangeLB(i, curChouMa[i]);
                    }
                }
            }

            if (lastBet == 0)
            {
                throw new Exception();
            }
        }
        catch
        {
            lastCostMoney = curCostMoney;
            for (int i = 0; i < 29; i++)
            {
                lastChouMa[i] = curChouMa[i];
            }
        }

        StartCoroutine(startGameFlow());

    }
    /// <summary>
    /// Phase boundaries are cumulative sums of stimes. Example: stimes starting {3, 20, 5} and
    /// dtime 10 fails the first test (10 &lt; 6) but passes the second (10 &lt; 23), so betting
    /// opens at once with 13 seconds left. Later branches skip betting and go to sending,
    /// requesting, waiting for the result, or restarting.
    /// </summary>
    IEnumerator startGameFlow()
    {
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0]):" + dtime + ":" + stimes[0]);
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0] + [1]):" + dtime + ":" + (stimes[0] + stimes[1]));
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0] + [1] + [2])" + dtime + ":" + (stimes[0] + stimes[1] + stimes[2]));
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0] + [1] + [2] + [3])" + dtime + ":" + (stimes[0] + stimes[1] + stimes[2] + stimes[3]));
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0] + [1] + [2] + [3] + [4])" + dtime + ":" + (stimes[0] + stimes[1] + stimes[2] + stimes[3] + stimes[4]));
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0] + [1] + [2] + [3] + [4] + [5])" + dtime + ":" + (stimes[0] + stimes[1] + stimes[2] + stimes[3] + stimes[4] + stimes[5]));
        Debug.LogWarning(DateTime.Now + "dtime : stimes([0] + [1] + [2] + [3] + [4] + [5] + [6])" + dtime + ":" + (stimes[0] + stimes[1] + stimes[2] + stimes[3] + stimes[4] + stimes[5] + stimes[6]));
        // Betting is turned off first so that only the branches that call startXiaZhu reopen it.
        stopXiaZhu();

        if (dtime < stimes[0] + 3)
        {
            XiazhuClear();
            mychoumaxiazhuFrm.ClearAll();
            yield return StartCoroutine(myxiazhuFrm.playStartAttentionAnimation(stimes[0]));
            startXiaZhu();
            myShaiZiFrm.StartTimeReduce(stimes[1] - dtime);
        }
        else if (dtime < stimes[0] + stimes[1])
        {
            XiazhuClear();
            mychoumaxiazhuFrm.ClearAll();
            startXiaZhu();
            // Replays the counter growth missed before joining: one updateRoomInfo step per
            // diffSec of dtime, each with the same remaining-seconds value.
            for (int i = 0; i < dtime; i++)
            {
                if (i % diffSec == 0)
                {
                    updateRoomInfo(stimes[0] + stimes[1] - dtime);
                }
            }
            myShaiZiFrm.StartTimeReduce(stimes[0] + stimes[1] - dtime);
        }
        else if (dtime < stimes[0] + stimes[1] + stimes[2] - sendDataDelayTime)
        {
            myxiazhuFrm.playEndAttentionAnimation(stimes[0] + stimes[1] + stimes[2] - dtime);
            startSendData();
            StartCoroutine(waitAndRequest(stimes[0] + stimes[1] + stimes[2] - dtime));
        }
        else if (dtime < stimes[0] + stimes[1] + stimes[2] + stimes[3] - sendDataDelayTime)
        {
            startSendData();
            requestResult(stimes[0] + stimes[1] + stimes[2] + stimes[3] - dtime, stimes[4], stimes[5], stimes[6]);
        }
        else if (dtime < stimes[0] + stimes[1] + stimes[2] + stimes[3] + stimes[4])
        {
            int remainingSeconds3 = stimes[0] + stimes[1] + stimes[2] + stimes[3] - dtime;
            int remainingSeconds4 = remainingSeconds3 + stimes[4];
            int remainingSeconds5 = remainingSeconds4 + stimes[5];
            requestResult(remainingSeconds3, remainingSeconds4, remainingSeconds5, remainingSeconds5 + stimes[6]);
        }
        else if (dtime < stimes[0] + stimes[1] + stimes[2] + stimes[3] + stimes[4] + stimes[5] + stimes[6])
        {
            startGetResult();
            // Polls every AniTime until getResult sets isResultGot, then shows the result screen
            // for the seconds left in the round.
            while (true)
            {
                if (isResultGot)
                {
                    break;
                }
                yield return new WaitForSeconds(AniTime);
            }
            ShowFinal(stimes[0] + stimes[1] + stimes[2] + stimes[3] + stimes[4] + stimes[5] + stimes[6] - dtime, true);
        }
        else
        {
            // The round has already ended, so after a short pause a fresh round request starts.
            yield return new WaitForSeconds(0.5f);
            startBegin();
        }
    }
    /// <summary>
    /// Waits for the send phase to end, then starts the result countdown with the full lengths of
    /// phases 3 to 6.
    /// </summary>
    IEnumerator waitAndRequest(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        requestResult(stimes[3], stimes[4], stimes[5], stimes[6]);
    }
    #endregion
    #region *************显示信息**************
    /// <summary>
    /// Opens betting. ChouMaShow gets dtime so the simulated chips of other players catch up to the
    /// elapsed time.
    /// </summary>
    private void startXiaZhu()
    {
        myShaiZiFrm.TZZ();
        myxiazhuFrm.closeMask();
        mychoumaaniFrm.ChouMaShow(dtime);
        this.myxiazhuFrm.IsCanEdu = true;
        mychoumaxiazhuFrm.isCanXiaZhu = true;
    }

    private void stopXiaZhu()
    {
        mychoumaaniFrm.ChouMaStop();
        this.myxiazhuFrm.IsCanEdu = false;
        mychoumaxiazhuFrm.isCanXiaZhu = false;
    }
    #endregion

    #region ********发送下注信息的头文件和返回值***********

    /// <summary>
    /// 发送数据处理
    /// </summary>
    public void startSendData()
    {
        Debug.LogWarning(DateTime.Now + " sending data");


        // The value 2 marks this as the bet-submission request and goes into both arr1 and the
        // start of the string s.
        int a = 2;
        string s = a.ToString() + Desk.Players[0].Uid.ToString() +
            Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() + MessageLogic.Time_Server.ToString();
        s = MessageDate.JalrevexPwdMd5(s);

        //transport the data to service

        JsonData data = new LitJson.JsonData();
        for (int i = 0; i < curChouMa.Length; i++)
        {
            data.Add(curChouMa[i]);
        }
        data.Add(curCostMoney);
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("arr1", a);
        wwwForm.AddField("arr2", Desk.Players[0].Uid);
        wwwForm.AddField("arr3", Desk.Players[0].sp);
        wwwForm.AddField("arr4", Desk.Players[0].pwdMd5);
        wwwForm.AddField("arr5", Desk.Players[0].PlatformType);
        wwwForm.AddField("arr6", MessageLogic.Time_Server);
        wwwForm.AddField("arr7", s);
        wwwForm.AddField("arr8", data.ToJson());

        Debug.LogWarning(DateTime.Now + " sending data");
        Debug.LogWarning("UID:" + Desk.Players[0].Uid + " send data:" + data.ToJson());

        StartCoroutine(HttpHelper.VelnetraWWW(GameConfig.URL_SaiZi, wwwForm, 3, timeout, UnityEngine.Random.Range(0f, 1f), sendData, null));
    }
    /// <summary>
    /// Any bet array echoed by the server replaces curChouMa and redraws the nonzero boxes. Errors
    /// while reading it are swallowed by the inner catch, so a reply without a bet array still
    /// counts as a success.
    /// </summary>
    private void sendData(int result, float btime, float etime, float delaytime, WWW www, string msg, params object[] arg)
    {
        if (result != 0)
        {
            alertAndExit();
            return;
        }
        Debug.LogWarning(DateTime.Now + " status:2" + www.text);
        LitJson.JsonData jd = null;
        try
        {
            jd = JsonMapper.ToObject(www.text);
        }
        catch
        {
            Debug.LogWarning("sendDataError!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startSendData();
                return;
            }
        }
        if ((int)jd["result"] != 0)
        {
            Debug.LogWarning("sendDataError!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startSendData();
                return;
            }
        }

        try
        {
            try
            {
                for (int i = 0; i < curChouMa.Length; i++)
                {
                    curChouMa[i] = (int)jd["bet"][i];
                    if (curChouMa[i] != 0)
                    {
                        mychoumaxiazhuFrm.ChangeLB(i, curChouMa[i]);
                    }

                }
            }
            catch { };
        }
        catch
        {
            Debug.LogWarning("sendData get Data Error!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startSendData();
                return;
            }
        }
        connectCount = 0;
        Debug.LogWarning(DateTime.Now + "send data success!!!");
    }
    #endregion

    /// <summary>
    /// Passes the four timing values to the dice frame's TZZ2.
    /// </summary>
    void requestResult(int remainingSeconds3, int remainingSeconds4, int remainingSeconds5, int remainingSeconds6)
    {
        myShaiZiFrm.TZZ2(remainingSeconds3, remainingSeconds4, remainingSeconds5, remainingSeconds6);
    }
    /// <summary>
    /// Countdown ticks from the dice frame. At 0, betting closes, the real room totals replace the
    /// simulated ones, the bets are sent, and the result countdown starts after stimes[2] seconds.
    /// Positive ticks that are multiples of diffSec step the counters.
    /// </summary>
    void myShaiZiFrm_eventTimeOver(int remainingSeconds)
    {
        if (remainingSeconds == 0)
        {
            myxiazhuFrm.resetTopColor();
            stopXiaZhu();
            myShaiZiFrm.setRoomPlayerNumber(p_number);
            myShaiZiFrm.setThrowHandNumber(p_count);
            myShaiZiFrm.setTotalNumber(p_total);
            myxiazhuFrm.playEndAttentionAnimation(stimes[2]);
            startSendData();
            StartCoroutine(waitAndRequest(stimes[2]));
        }
        else if (remainingSeconds >= 0)
        {
            if (remainingSeconds % diffSec == 0)
            {
                updateRoomInfo(remainingSeconds);
            }
        }
    }

    /// <summary>
    /// Each step moves every counter a fraction of the way to its target. With remainSeconds 10 and
    /// diffSec 2 the rate is 1/10 × 2 × 3 = 0.6, so roomPlayer 90 toward p_number 100 becomes 96.
    /// At 5 seconds or fewer the factor 3 is dropped: 4 seconds gives 0.5. Callers shown here pass
    /// only positive values, since decimal division by zero throws.
    /// </summary>
    void updateRoomInfo(int remainSeconds)
    {
        if (remainSeconds > 5)
        {
            increaseRate = ((decimal)1M) / remainSeconds * (decimal)diffSec * (decimal)3;
        }
        else
        {
            increaseRate = ((decimal)1M) / remainSeconds * (decimal)diffSec;
        }
        diff = p_number - roomPlayer;
        roomPlayer = roomPlayer + (int)(((decimal)diff) * increaseRate);
        diff = p_count - roomCount;
        roomCount = roomCount + (int)(((decimal)diff) * increaseRate);
        diff = p_total - roomTotal;
        roomTotal = roomTotal + (int)(((decimal)diff) * increaseRate);
        myShaiZiFrm.setRoomPlayerNumber(roomPlayer);
        myShaiZiFrm.setThrowHandNumber(roomCount);
        myShaiZiFrm.setTotalNumber(roomTotal / 1000 * 1000);
    }
    protected override void hideDone()
    {
        base.hideDone();
    }
    protected override void showDone()
    {
        base.showDone();
    }

    /// <summary>
    /// DateTime时间格式转换为Unix时间戳格式
    /// </summary>
    /// <param name="time"> DateTime时间格式</param>
    /// <returns>Unix时间戳格式</returns>
    public int ConvertDateTimeInt(DateTime time)
    {
        int intResult = 0;
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        intResult = (int)(time - startTime).TotalSeconds;
        return intResult;
    }

    /// <summary>
    /// 选择下注钱数
    /// </summary>
    /// <param name="id"></param>
    public void XiaZhuEdu(int id)
    {
        this.curEduid = id;
        this.curEdu = ChouMaStore.ChouMaDictionary[this.curEduid].Val;
    }
    /// <summary>
    ///  加减下注筹码
    /// </summary>
    public void XiaZhuChouMa(GameObject boxid)
    {
        CalculationMoney(boxid);
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void XiazhuClear()
    {
        this.curCostMoney = 0;
        this.curUserMoney = this.gold;
        this.myxiazhuFrm.ChangeMsg(this.curUserMoney, this.curCostMoney, this.top);
        this.myxiazhuFrm.Edu0();
        this.mychoumaxiazhuFrm.ClearAll();
        for (int i = 0; i < 29; i++)
        {
            this.curChouMa[i] = 0;
        }

    }
    /// <summary>
    /// 重复上次下注
    /// </summary>
    public void XiazhuRepeat()
    {
        XiazhuClear();
        if (gold >= this.lastCostMoney && lastCostMoney <= top)
        {
            curCostMoney = this.lastCostMoney;
            curUserMoney = gold - curCostMoney;
            for (int i = 0; i < 29; i++)
            {
                curChouMa[i] = lastChouMa[i];
                if (curChouMa[i] != 0)
                {
                    mychoumaxiazhuFrm.ChangeLB(i, curChouMa[i]);
                }
            }
            this.myxiazhuFrm.ChangeMsg(this.curUserMoney, this.curCostMoney, this.top);
        }
        else
        {
            myxiazhuFrm.warnTop();
            UIManage.Self.GetFrm<UIFrmTips>().Show("您的投注超过封顶值", 3);
        }
    }

    /// <summary>
    /// 下注计算金额
    /// </summary>
    void CalculationMoney(GameObject boxid)
    {
        int boxId_num = int.Parse(boxid.name);

        if (curEdu <= curUserMoney)
        {
            if (curEdu <= top - curCostMoney)
            {
                SoundHelper.Self.PlaySound("xiazhu");
                curUserMoney = curUserMoney - curEdu;
                curCostMoney = curCostMoney + curEdu;
                curChouMa[boxId_num] += curEdu;
                mychoumaxiazhuFrm.ChangeLB(boxId_num, curChouMa[boxId_num]);
                mychoumaaniFrm.ChouMaChange(boxId_num);
                myxiazhuFrm.ChangeMsg(curUserMoney, curCostMoney, top);
                myxiazhuFrm.choumaFlyAni(boxid.transform, curEduid);
            }
            else
            {
                myxiazhuFrm.warnTop();
                UIManage.Self.GetFrm<UIFrmTips>().Show("您的投注超过封顶值", 3);
            }
        }
        else
        {
            myxiazhuFrm.warnTop();
            UIManage.Self.GetFrm<UIFrmTips>().Show("您的投注超过封顶值", 3);
        }

    }

    public void ShowFinal(int remainingSeconds, bool wait)
    {
        myFinalFrm.Show(prizeResults, rank, remainingSeconds, wait);
    }

    #region **********开奖显示的信息************

    /// <summary>
    /// The value 3 marks this as the result request; getResult handles the reply.
    /// </summary>
    public void startGetResult()
    {
        int a = 3;
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("arr1", a);
        wwwForm.AddField("arr2", Desk.Players[0].Uid);
        Debug.LogWarning(DateTime.Now + " Desk.Players[0].Uid:" + Desk.Players[0].Uid + " sending 3................");
        StartCoroutine(HttpHelper.VelnetraWWW(GameConfig.URL_SaiZi, wwwForm, 3, timeout, UnityEngine.Random.Range(0f, 1f), getResult, null));
    }
    public byte[] Dices
    {
        get
        {
            return dices;
        }
    }
    public long Winlose
    {
        get
        {
            return winlose;
        }
    }

    private float timeout = 5;

    /// <summary>
    /// After the same failure and retry handling as begin, stores the dice, win/loss, gold and the
    /// echoed bets, then sets isResultGot to release startGameFlow. It next scores the bets and
    /// fills the leaderboard.
    /// </summary>
    private void getResult(int result, float btime, float etime, float delaytime, WWW www, string msg, params object[] args)
    {
        if (result != 0)
        {
            alertAndExit();
            return;
        }
        Debug.LogWarning(DateTime.Now + www.text);
        LitJson.JsonData jd = null;
        try
        {
            jd = JsonMapper.ToObject(www.text);
        }
        catch
        {
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startGetResult();
                return;
            }

        }
        if ((int)jd["result"] != 0)
        {
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startGetResult();
                return;
            }
        }

        try
        {
            // The dices field must hold three comma-separated values in byte range, or the outer
            // catch retries.
            string[] sarr = ((string)jd["dices"]).Split(',');
            winlose = (int)jd["winlose"];
            gold = int.Parse(jd["gold"].ToString());
            dices = new byte[] { byte.Parse(sarr[0]), byte.Parse(sarr[1]), byte.Parse(sarr[2]) };
            try
            {
                for (int i = 0; i < curChouMa.Length; i++)
                {
                    curChouMa[i] = (int)jd["bet"][i];
                    if (curChouMa[i] != 0)
                    {
                        mychoumaxiazhuFrm.ChangeLB(i, curChouMa[i]);
                    }

                }
            }
            catch
            { };
        }
        catch
        {
            Debug.LogWarning("getInfo get Data Error!!!");
            if (connectCount > 3)
            {
                alertAndExit();
                return;
            }
            else
            {
                connectCount++;
                startGetResult();
                return;
            }
        }
        connectCount = 0;
        myShaiZiFrm.setDices(dices);
        isResultGot = true;
        Debug.LogWarning(DateTime.Now + "(string)jd[\"dices\"]" + (string)jd["dices"] + ":" + dices[0] + ":" + dices[1] + ":" + dices[2]);

        // Same number-or-array handling of the bet field as in begin, except that the array copy
        // covers the first 28 boxes and does not redraw.
        try
        {
            int lastBet = 0;
            try
            {
                lastBet = (int)jd["bet"];
            }
            catch
            {
                for (int i = 0; i < 28; i++)
                {
                    curChouMa[i] = (int)jd["bet"][i];
                }
            }

            if (lastBet == 0)
            {
                throw new Exception();
            }
        }
        catch { }
        //第一步获取奖励情况
        int prizePos = 0;
        // On a triple only the triple boxes are scored: boxes 21 to 23 for triples 1 to 3, 25 to
        // 27 for triples 4 to 6 (each at index 9, ×120), and box 24 for any triple (index 7, ×20).
        // Sum and big/small boxes are not checked.
        if (dices[0] == dices[1] && dices[1] == dices[2])//三骰
        {
            if (dices[0] == 1 && curChouMa[21] != 0)//大三红
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (9), 21);//围骰 赔率1赔120
            }
            else if (dices[0] == 2 && curChouMa[22] != 0)//大三白
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (9), 22);//围骰 赔率1赔120
            }
            else if (dices[0] == 3 && curChouMa[23] != 0)//大三黑
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (9), 23);//围骰 赔率1赔120
            }
            else if (dices[0] == 4 && curChouMa[25] != 0)//小三红
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (9), 25);//围骰 赔率1赔120
            }
            else if (dices[0] == 5 && curChouMa[26] != 0)//小三白
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (9), 26);//围骰 赔率1赔120
            }
            else if (dices[0] == 6 && curChouMa[27] != 0)//小三黑
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (9), 27);//围骰 赔率1赔120
            }
            if (curChouMa[24] != 0)//全部三骰子
            {
                fillPrize(prizePos++, prizeTypeNames[5] + dices[0] + dices[0] + dices[0], (7), 24);//围骰 赔率1赔20
            }
        }
        else
        {
            // Sum boxes are the sum plus 2 (sum 4 is box 6, sum 17 is box 19); at most one
            // matches. Example: sum 10 with 1000 on box 12 uses rate index 3, a ×5 win of 5000.
            int all = dices[0] + dices[1] + dices[2];
            if (all == 4 && curChouMa[6] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (8), 6);//押点 赔率1赔40
            }
            else if (all == 17 && curChouMa[19] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (8), 19);//押点 赔率1赔40
            }
            else if (all == 5 && curChouMa[7] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (7), 7);//押点 赔率1赔20
            }
            else if (all == 16 && curChouMa[18] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (7), 18);//押点 赔率1赔20
            }
            else if (all == 6 && curChouMa[8] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (6), 8);//押点 赔率1赔13
            }
            else if (all == 15 && curChouMa[17] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (6), 17);//押点 赔率1赔13
            }
            else if (all == 7 && curChouMa[9] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (5), 9);//押点 赔率1赔8
            }
            else if (all == 14 && curChouMa[16] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (5), 16);//押点 赔率1赔8
            }
            else if (all == 8 && curChouMa[10] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (4), 10);//押点 赔率1赔6
            }
            else if (all == 9 && curChouMa[11] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (4), 11);//押点 赔率1赔6
            }
            else if (all == 12 && curChouMa[14] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (4), 14);//押点 赔率1赔6
            }
            else if (all == 13 && curChouMa[15] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (4), 15);//押点 赔率1赔6
            }
            else if (all == 10 && curChouMa[12] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (3), 12);//押点 赔率1赔5
            }
            else if (all == 11 && curChouMa[13] != 0)
            {
                fillPrize(prizePos++, prizeTypeNames[4] + all, (3), 13);//押点 赔率1赔5
            }
            // Box 20 wins for sums below 11 and box 28 for 11 and above.
            if (all < 11)
            {
                if (curChouMa[20] != 0)
                {
                    fillPrize(prizePos++, prizeTypeNames[0] + all, (0), 20);//大小 赔率1赔2
                }
            }
            else if (all >= 11)
            {
                if (curChouMa[28] != 0)
                {
                    fillPrize(prizePos++, prizeTypeNames[0] + all, (0), 28);//大小 赔率1赔2
                }
            }
        }
        // Boxes 0 to 5 are single faces 1 to 6. The count of dice showing the face picks the label
        // and rate: one gives ×2, two ×3, three ×4. Dice {2, 2, 5} with a stake on box 1 give
        // count 2. A count is taken only when the box holds a stake.
        int count = 0;
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (i + 1 == dices[j] && curChouMa[i] != 0)
                    count++;

            }
            if (count != 0)
            {
                fillPrize(prizePos++, ((count == 1) ? prizeTypeNames[1] : (count == 2) ? prizeTypeNames[2] : prizeTypeNames[3]).ToString() + (i + 1), count == 1 ? (0) : count == 2 ? (1) : count == 3 ? (2) : 0, i);
            }
            count = 0;
        }


        //第二步获取排行榜数值
        string rankKey = "top";
        LitJson.JsonData rankData;
        int rank_i = 0;
        int rank_j = 0;
        // Each topN field is an array whose element 0 is the name and element 1 is the value.
        for (rank_i = 0; rank_i < r_length; rank_i++)
        {
            rankData = jd[rankKey + (rank_i + 1)];
            rank[rank_i].name = (string)rankData[rank_j++];
            rank[rank_i].value = (int)rankData[rank_j++];
            rank_j = 0;
        }
    }
    /// <summary>
    /// Writes the line at the given slot, so callers advance prizePos themselves. The stake and win
    /// come from curChouMa at call time.
    /// </summary>
    private void fillPrize(int position, string prizeTypeName, int prizeRateIndex, int xiazhuBoxId)
    {
        prizeResults[position].name = prizeTypeName;
        prizeResults[position].prizeRateName = prizeRateNames[prizeRateIndex];
        prizeResults[position].xiazhuBoxId = xiazhuBoxId;
        prizeResults[position].xiazhuChouma = curChouMa[xiazhuBoxId];
        prizeResults[position].wonValue = curChouMa[xiazhuBoxId] * prizeRates[prizeRateIndex];
    }
    public void refreshUserInfo()
    {
        myxiazhuFrm.ChangeMsg(gold, curCostMoney, top);
    }
    /// <summary>
    /// Shows the network-error tip, returns to the room screen and hides this frame, which ends the
    /// round.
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
        UIManage.Self.GetFrm<UIFrmTips>().Show("网络不给力哦，努力重连中", 3);
        Show();
    }
    #endregion
}
