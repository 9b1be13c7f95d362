/*
 * Shows the player's claim options during a mahjong hand and turns button and tile clicks into
 * messages sent through GameMsg.SendMsg_4_21. Start caches the child tiles, number labels and
 * button slots once. After that, checkOper waits for mjHelper to finish its hu query and hands
 * CurrOper to ShowOper, which switches buttons on and lays them out. When several chi or gang
 * choices exist, showOperSelect lists them as tiles, and OperPai_Click resolves the clicked tile
 * back to its CurrOper entry through the tile's Owner. Hover handlers highlight tiles through
 * ActiveOperPai and PaiArr.ReColor, the ting panels list CurrCanhuPai values, and flgNeedSendGuo
 * carries the caller's pass decision from checkOper to sm_guo_click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GameString;

public class uiGameOper : MonoBehaviour {
    [SerializeField]
    private GameObject objBtnArr;
    [SerializeField]
    private GameObject objSelectShow;
    [SerializeField]
    private GameObject[] objTingShow;
    [SerializeField]
    private GameObject objDqueShow;
    [SerializeField]
    private UILabel errTipsTxt;
    [SerializeField]
    private UILabel liangdao;
    [SerializeField]
    private GameObject[] TingArr;

    public GameObject anpuqueren;

    /// <summary>
    /// Only the first instance whose Start runs assigns this, so Self is null until then and any
    /// later instance never replaces it.
    /// </summary>
    private static uiGameOper self = null;
    public static uiGameOper Self
    {
        get { return self; }
    }

    /// <summary>
    /// Slots 0 to 6 are btnLiangdao, btnPeng, btnGang, btnHu, btnGuo, btnCTing and anpuqueren. Flag
    /// index i in ShowOper drives slot i, and gameBtnArr keeps the same order as GameObjects.
    /// </summary>
    private Transform[] operBtnArr = new Transform[7];
    private GameObject[] gameBtnArr = new GameObject[7];
    /// <summary>
    /// Background sprite pairs whose widths follow the tile count: showOperSelect sets the
    /// selection panel's pair, and showTingArr sets one pair per ting panel.
    /// </summary>
    private UISprite[] operBack = new UISprite[2];
    private UISprite[,] tingBack = new UISprite[3, 2];

    /// <summary>
    /// Selection tiles. showOperSelect stores the CurrOper index of each tile's option in its
    /// Owner, and OperPai_Click reads it back.
    /// </summary>
    private Majiang[] operPaiArr;
    private List<Majiang[]> tingPaiArr;
    /// <summary>
    /// Three rows, one per ting panel, of nine labels found as num0 to num8, so a panel can number
    /// at most nine tiles.
    /// </summary>
    private UILabel[,] paiNumArr;
    private Majiang[] dquePaiArr;

    void Start()
    {
        if (self == null)
        {
            self = this;
        }

        // The arrays are filled once here, and later methods index them without bounds checks, so
        // the prefab must provide enough Majiang children.
        operPaiArr = objSelectShow.GetComponentsInChildren<Majiang>();
        tingPaiArr = new List<Majiang[]>();
        tingPaiArr.Add(objTingShow[0].GetComponentsInChildren<Majiang>());
        tingPaiArr.Add(objTingShow[1].GetComponentsInChildren<Majiang>());
        tingPaiArr.Add(objTingShow[2].GetComponentsInChildren<Majiang>());

        paiNumArr = new UILabel[3, 9];
        dquePaiArr = objDqueShow.GetComponentsInChildren<Majiang>();
        Transform ttT;
        for (int i = 0; i < 3; i++)
        {
            ttT = objTingShow[i].transform;
            for (int j = 0; j < 9; j++)
            {
                // Every ting panel needs children num0 to num8 carrying a UILabel; a missing one
                // makes this line throw a NullReferenceException.
                paiNumArr[i, j] = ttT.FindChild("num" + j).GetComponent<UILabel>();
            }
        }
        
        ttT = objBtnArr.transform;
        operBtnArr[0] = ttT.FindChild("btnLiangdao");
        operBtnArr[1] = ttT.FindChild("btnPeng");
        operBtnArr[2] = ttT.FindChild("btnGang");
        operBtnArr[3] = ttT.FindChild("btnHu");
        operBtnArr[4] = ttT.FindChild("btnGuo");
        operBtnArr[5] = ttT.FindChild("btnCTing");
        // This slot does not sit under objBtnArr, so toggling objBtnArr neither shows nor hides
        // it; Hide and HideOper reach it through gameBtnArr.
        operBtnArr[6] = this.anpuqueren.transform;

        for (int i = 0; i < 7; i++)
        {
            gameBtnArr[i] = operBtnArr[i].gameObject;
        }

        operBack[0] = objSelectShow.transform.FindChild("back1").GetComponent<UISprite>();
        operBack[1] = objSelectShow.transform.FindChild("back2").GetComponent<UISprite>();
        for (int i = 0; i < 3; i++)
        {
            tingBack[i, 0] = objTingShow[i].transform.FindChild("back1").GetComponent<UISprite>();
            tingBack[i, 1] = objTingShow[i].transform.FindChild("back2").GetComponent<UISprite>();
        }

        // Only the selection tiles raise eventPai, which passes the tile and a way code of 0, 1 or
        // 2 to OperPai_Click.
        foreach (Majiang m in operPaiArr)
        {
            m.eventPai += OperPai_Click;
            m.EventsEnable = true;
        }

        liangdao.gameObject.SetActive(false);
        // Init hides every panel, so the view stays empty until ShowOper, ShowDingque or
        // showTingArr opens something.
        Init();
	}

    /// <summary>
    /// Hides only the tile list of panel idx; its TingArr marker stays as it is.
    /// </summary>
    public void HideShowTing(int idx)
    {
        objTingShow[idx].SetActive(false);
    }

    /// <summary>
    /// The PlayerOper is found through val.Owner, the CurrOper index stored by showOperSelect, and
    /// on click its own Pai is sent rather than the clicked tile's value. Way 1 highlights that
    /// option and way 2 restores the tile colours.
    /// </summary>
    private void OperPai_Click(Majiang val , int way)
    {
        byte btyp = 0;

        DeskData d = GameRun.Self.currDeskData;
        PlayerOper chu = GameRun.Self.mjHelper.CurrOper[val.Owner];
        switch (way)
        {
            case 0://点击
                // This extra-byte rule is the same as the one in sm_gang_click, so either path
                // sends the same value for a given option. A MGANG with CurrPlayerSeat 2 sends 34,
                // and chi options fall to default and send 0. For gang tiles PaiVal equals
                // chu.Pai, so this BugangPaiNoFen check gives the same result as sm_gang_click's.
                switch (chu.Oper)
                {
                    case PaiOper.OPER_MGANG:
                        if (d.CurrPlayerSeat == 3)
                        {
                            btyp = 50;
                        }
                        else if (d.CurrPlayerSeat == 2)
                        {
                            btyp = 34;
                        }
                        else if (d.CurrPlayerSeat == 1)
                        {
                            btyp = 18;
                        }
                        else
                        {
                            btyp = 2;
                        }
                        break;
                    case PaiOper.OPER_BGANG:
                        if (d.BugangPaiNoFen.Contains(val.PaiVal))
                        {
                            btyp = 64;
                        }
                        else
                        {
                            btyp = 65;
                        }
                        break;
                    case PaiOper.OPER_AGANG:
                        btyp = 66;
                        break;
                    default:
                        break;
                }
                // Hide closes the selection panel and the ting lists here but does not touch the
                // countdown.
                GameMsg.Self.SendMsg_4_21(chu.Oper, chu.Pai, btyp);
                PaiArr.ReColor();
                this.Hide();
                break;
            case 1://鼠标进入
                GameRun.Self.ActiveOperPai(chu);
                break;
            case 2://鼠标离开
                PaiArr.ReColor();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 隐藏所有显示元素
    /// </summary>
    public void Init()
    {
        // Unlike Hide, this closes the objBtnArr container, the TingArr markers and anpuqueren,
        // but leaves the own active state of buttons 0 to 5 alone; ShowOper sets those one by one
        // later.
        errTipsTxt.enabled = false;
        if (objBtnArr.activeSelf)
        {
            objBtnArr.SetActive(false);
        }
        if (objDqueShow.activeSelf)
        {
            objDqueShow.SetActive(false);
        }
        if (objSelectShow.activeSelf)
        {
            objSelectShow.SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            if (objTingShow[i].activeSelf)
            {
                objTingShow[i].SetActive(false);
            }

            if (TingArr[i].activeSelf)
            {
                TingArr[i].SetActive(false);
            }
        }

        anpuqueren.SetActive(false);
    }

    /// <summary>
    /// 隐藏操作按钮
    /// </summary>
    public void Hide()
    {
        // Deactivates all seven buttons, every ting tile list and the liangdao label. It keeps
        // objBtnArr and the TingArr markers as they are.
        errTipsTxt.enabled = false;
        if (objDqueShow.activeSelf)
        {
            objDqueShow.SetActive(false);
        }
        if (objSelectShow.activeSelf)
        {
            objSelectShow.SetActive(false);
        }
        for (int i = 0; i < 7; i++)
        {
            gameBtnArr[i].SetActive(false);
        }

        if (liangdao.gameObject.activeSelf)
        {
            liangdao.gameObject.SetActive(false);
        }
        foreach (GameObject item in objTingShow)
        {
            item.SetActive(false);
        }
    }

    #region 操作检查
    public void CheckOper(bool flgdachu, byte val)
    {
        // Runs as a coroutine so that showing the options can wait for the hu query; flgdachu
        // becomes flgNeedSendGuo.
        StartCoroutine(checkOper(flgdachu, val));
    }

    /// <summary>
    /// 倒计时结束
    /// </summary>
    public void DaojishiOver()
    {
        // A countdown timeout acts like pressing guo, which does nothing unless the guo button is
        // currently active.
        sm_guo_click();
    }

    /// <summary>
    /// Written by every checkOper run and read by sm_guo_click; the checkOper(List) overload and
    /// sm_Liangdao_click leave the previous value in place.
    /// </summary>
    bool flgNeedSendGuo;
    private IEnumerator checkOper(bool needSendguo, byte val)
    {
        MJHelper mjhelper = GameRun.Self.mjHelper;
        DeskData data = GameRun.Self.currDeskData;
        flgNeedSendGuo = needSendguo;
        // Yields one frame per pass until IsAskingHu clears, so CurrOper is read only after the hu
        // query has finished.
        while (mjhelper.IsAskingHu)
        {
            yield return 1;
        }
        List<PlayerOper> ret = mjhelper.CurrOper;
        if (ret.Count > 0)
        {
            int huindex = -1;
            for (byte i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_HU)
                {
                    huindex = i;
                    break;
                }
            }

            // The buttons appear whenever any option exists, but the countdown starts only when
            // CanChupai is false.
            ShowOper(ret);
            
            if (!GameRun.Self.CanChupai)//如果不是摸牌
            {
                uiDaojishi.Self.ShowOper(1, 8);
            }
        }
        else
        {
            // With no option, the pass is sent at once without showing anything, and only if the
            // caller asked for it.
            if (needSendguo)//需要发送过
            {
                GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
            }
        }
    }

    /// <summary>
    /// Shows the options at once, without waiting on IsAskingHu, starting a countdown or changing
    /// flgNeedSendGuo.
    /// </summary>
    public void checkOper(List<PlayerOper> pop)
    {
        ShowOper(pop);
    }

    /// <summary>
    /// 显示定缺
    /// </summary>
    public void ShowDingque()
    {
        // The three tiles always get the same fixed values, so this panel's content does not
        // depend on the hand.
        objDqueShow.SetActive(true);
        dquePaiArr[0].PaiVal = 10;
        dquePaiArr[1].PaiVal = 21;
        dquePaiArr[2].PaiVal = 32;
    }

    /// <summary>
    /// 显示错误提示
    /// </summary>
    public void ShowTipsErr()
    {
        errTipsTxt.enabled = true;
        errTipsTxt.alpha = 1;
        // The label stays fully visible for the 2 s delay and then fades to alpha 0 over 1 s.
        // Resetting alpha to 1 first makes a repeated call start again from visible.
        TweenAlpha t = TweenAlpha.Begin(errTipsTxt.gameObject, 1, 0);
        t.delay = 2;
    }

    /// <summary>
    /// 显示听牌按钮
    /// </summary>
    /// <param name="val"></param>
    public void ShowTingBtn(bool val)
    {
        GameObject obj = operBtnArr[5].gameObject;
        // Toggles only on a change. ShowOper never sets flag 5, so it switches this button off
        // every time it runs with options; ShowTingBtn(true) has to come after it to keep the
        // button shown.
        if (obj.activeSelf != val)
        {
            obj.SetActive(val);
        }
    }
    #endregion

    /// <summary>
    /// Horizontal step between visible buttons: each further enabled button sits 94 units further
    /// left.
    /// </summary>
    private readonly Vector3 Offset = new Vector3(-94, 0, 0);
    private void ShowOper(List<PlayerOper> ret)
    {
        // Index i enables operBtnArr[i]. OPER_LIANGDAO sets index 0, which is btnLiangdao, and
        // chi, buhua, jiabei and ting options set no flag here.
        bool[] gameEnable = new bool[6];//吃,碰,杠,胡,过,听
        // Starts as btnChi and becomes btnHu if any option is a hu. The sound plays for every
        // non-empty list, even one that enables no button.
        string Audio_oper = "btnChi";//播放声音
        // An empty list changes nothing, so buttons from an earlier call stay visible.
        if (ret.Count > 0)
        {
            foreach (PlayerOper p in ret)
            {                
                switch (p.Oper)
                {
                    ///吃
                    case PaiOper.OPER_CHI_L:
                    case PaiOper.OPER_CHI_M:
                    case PaiOper.OPER_CHI_R:
                        break;
                    ///碰
                    case PaiOper.OPER_PENG:
                        // Peng, gang and hu each also enable guo, so a claim can always be
                        // declined.
                        gameEnable[1] = true;
                        gameEnable[4] = true;
                        break;
                    ///杠
                    case PaiOper.OPER_MGANG:    
                    case PaiOper.OPER_BGANG:
                    case PaiOper.OPER_AGANG:
                    case PaiOper.OPER_PIZI:     
                    case PaiOper.OPER_LAIZIG:    
                        gameEnable[2] = true;
                        gameEnable[4] = true;
                        break;
                    ///补花
                    case PaiOper.OPER_BUHUA:    
                        break;
                    ///加倍
                    case PaiOper.OPER_JIABEI:    
                        break;
                    ///胡
                    case PaiOper.OPER_HU:
                        Audio_oper = "btnHu";
                        gameEnable[3] = true;
                        gameEnable[4] = true;
                        break;
                    ///听
                    case PaiOper.OPER_TING:    
                        break;
                    case PaiOper.OPER_LIANGDAO:
                        gameEnable[0] = true;
                        break;
                    ///过
                    case PaiOper.OPER_GUO:
                        gameEnable[4] = true;
                        break;
                    default:
                        break;
                }
            }

            SoundHelper.Self.PlaySound(Audio_oper);
            int i;
            int index = 0;
            // Walks from slot 5 down to 0, so the highest enabled slot lands at x 0 and each lower
            // one 94 further left. For peng plus hu, flags 1, 3 and 4 put guo at 0, hu at -94 and
            // peng at -188. Disabled slots keep their old position but are deactivated, and slot 6
            // is never touched.
            for (i = 5; i > -1; i--)
            {
                if (gameEnable[i])
                {
                    operBtnArr[i].localPosition = Offset * index++;
                }
                gameBtnArr[i].SetActive(gameEnable[i]);
            }
            objBtnArr.SetActive(true);
        }
    }


    /// <summary>
    /// 弹出隐藏
    /// </summary>
    public void HideOper()
    {
        // Deactivates the seven buttons only; panels, labels and the countdown stay as they are.
        for (int i = 0; i < gameBtnArr.Length; i++)
        {
            gameBtnArr[i].SetActive(false);
        }
    }

    #region 各种操作执行
    /// <summary>
    /// 吃牌操作
    /// </summary>
    public void sm_chi_click()
    {
        // Several chi choices open the tile selection, where OperPai_Click sends the chosen one. A
        // single choice is sent directly with extra byte 0. With none, nothing happens and the
        // buttons stay shown.
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        if (ret.Count > 0)
        {
            List<int> idxs = new List<int>();
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_CHI_L || ret[i].Oper == PaiOper.OPER_CHI_M || ret[i].Oper == PaiOper.OPER_CHI_R)
                {
                    idxs.Add(i);
                }
            }

            if (idxs.Count > 1)
            {
                showOperSelect(idxs, true);
            }
            else if (idxs.Count == 1)
            {
                PaiArr.ReColor();
                GameMsg.Self.SendMsg_4_21(ret[idxs[0]].Oper, ret[idxs[0]].Pai, 0);
                uiDaojishi.Self.Hide();
                this.Hide();
            }
        }
    }

    /// <summary>
    /// 碰牌操作
    /// </summary>
    public void sm_peng_click()
    {
        // Sends only the first PENG option; Hide runs even when there is none.
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        if (ret.Count > 0)
        {
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_PENG)
                {
                    PaiArr.ReColor();
                    GameMsg.Self.SendMsg_4_21(ret[i].Oper, ret[i].Pai, 0);
                    uiDaojishi.Self.Hide();
                    break;
                }
            }
        }
        this.Hide();
    }

    /// <summary>
    /// 杠牌操作
    /// </summary>
    public void sm_gang_click()
    {
        // All five gang kinds count toward one button; more than one option opens a selection with
        // one tile per option.
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        if (ret.Count > 0)
        {
            List<int> idxs = new List<int>();
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_LAIZIG || ret[i].Oper == PaiOper.OPER_BGANG ||
                    ret[i].Oper == PaiOper.OPER_AGANG || ret[i].Oper == PaiOper.OPER_PIZI ||
                    ret[i].Oper == PaiOper.OPER_MGANG)
                {
                    idxs.Add(i);
                }
            }
            if (idxs.Count > 1)
            {
                showOperSelect(idxs, false);
            }
            else if (idxs.Count == 1)
            {
                byte btyp = 0;
                PaiArr.ReColor();

                DeskData d = GameRun.Self.currDeskData;
                PlayerOper chu = ret[idxs[0]];
                switch (chu.Oper)
                {
                    case PaiOper.OPER_MGANG:
                        if (d.CurrPlayerSeat == 3)
                        {
                            btyp = 50;
                        }
                        else if (d.CurrPlayerSeat == 2)
                        {
                            btyp = 34;
                        }
                        else if (d.CurrPlayerSeat == 1)
                        {
                            btyp = 18;
                        }
                        else
                        {
                            btyp = 2;
                        }
                        break;
                    case PaiOper.OPER_BGANG:
                        if (d.BugangPaiNoFen.Contains(chu.Pai))
                        {
                            btyp = 64;
                        }
                        else
                        {
                            btyp = 65;
                        }
                        break;
                    case PaiOper.OPER_AGANG:
                        btyp = 66;
                        break;
                    default:
                        break;
                }
                GameMsg.Self.SendMsg_4_21(chu.Oper, chu.Pai, btyp);
                uiDaojishi.Self.Hide();
                this.Hide();
            }
        }
    }

    /// <summary>
    /// 胡牌操作
    /// </summary>
    public void sm_hu_click()
    {
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        DeskData d = GameRun.Self.currDeskData;
        if (ret.Count > 0)
        {
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_HU)
                {
                    byte btyp = 0;
                    // The extra byte is CurrPlayerSeat when CurrPlayerIndex is not 0, and 4
                    // otherwise; for example, index 2 with seat 1 sends 1.
                    if (d.CurrPlayerIndex != 0)
                    {
                        btyp = d.CurrPlayerSeat;
                    }
                    else
                    {
                        btyp = 4;
                    }
                    GameMsg.Self.SendMsg_4_21(ret[i].Oper, ret[i].Pai, btyp);
                    break;
                }
            }
        }

        this.Hide();
    }

    /// <summary>
    /// 过牌操作
    /// </summary>
    public void sm_guo_click()
    {
        // Guarded by the guo button being active, so a timeout after another choice already ran
        // Hide has no effect. The countdown is hidden only when its currOperType is 1, the type
        // checkOper starts.
        if (gameBtnArr[4].activeSelf)
        {
            if (uiDaojishi.Self.currOperType == 1)
            {
                uiDaojishi.Self.Hide();
            }
            // GUO reaches the server only if the last checkOper asked for it; otherwise passing
            // just closes the buttons.
            if (flgNeedSendGuo)
            {
                GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
            }
            if (GameRun.Self.canliangdao)
            {
                GameRun.Self.LiangDaoGuo();
            }
            this.Hide();
        }
    }


    /// <summary>
    /// 亮倒操作
    /// </summary>
    public void sm_Liangdao_click()
    {
        // Hides the ting button and slots 0 to 3, and hands the liangdao label and the anpuqueren
        // transform to LiangDaoCaozuo. ShowOper with a lone GUO then leaves only guo visible among
        // slots 0 to 5 and plays the btnChi sound.
        Debug.Log("亮倒按钮点击" + Time.time);
        GameRun.Self.isliangpaiing = true;
        operBtnArr[5].gameObject.SetActive(false);
        GameRun.Self.LiangDaoCaozuo(liangdao, operBtnArr[6]);

        for (int i = 0; i < 4; i++)
        {
            operBtnArr[i].gameObject.SetActive(false);
        }
        // This PlayerOper only drives ShowOper and is never sent.
        PlayerOper p = new PlayerOper(0, PaiOper.OPER_GUO, 0);
        List<PlayerOper> ret = new List<PlayerOper>();
        ret.Add(p);
        ShowOper(ret);
    }

    /// <summary>
    /// 暗铺操作
    /// </summary>
    public void sm_Anpu_click()
    {
        // Hide has to run first because it deactivates all seven buttons and the liangdao label;
        // guo, anpuqueren and the label are switched on after it so they stay visible.
        this.Hide();
        operBtnArr[4].gameObject.SetActive(true);
        operBtnArr[6].gameObject.SetActive(true);
        liangdao.text = cnString.Liang_dachu;
        liangdao.gameObject.SetActive(true);
        GameRun.Self.isAnpuing = false;
        GameRun.Self.mjHelper.CheckAnpuafter();
        GameRun.Self.LiangDaoHandPai();
    }

    #region 鼠标在操作按钮上
    /// <summary>
    /// 鼠标进入吃牌操作
    /// </summary>
    public void sm_chi_MouseIn()
    {
        // Returns early when GameRun.Self is null, so hovering before a game exists does nothing.
        if (GameRun.Self == null)
        {
            return;
        }
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        if (ret.Count > 0)
        {
            List<int> idxs = new List<int>();
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_CHI_L || ret[i].Oper == PaiOper.OPER_CHI_M || ret[i].Oper == PaiOper.OPER_CHI_R)
                {
                    idxs.Add(i);
                }
            }

            // Only a lone chi option is highlighted; with several, nothing lights up until the
            // selection tiles opened by a click are hovered.
            if (idxs.Count == 1)
            {
                GameRun.Self.ActiveOperPai(ret[idxs[0]]);
            }
        }
    }

    /// <summary>
    /// 鼠标进入碰牌操作
    /// </summary>
    public void sm_peng_MouseIn()
    {
        if (GameRun.Self == null)
        {
            return;
        }
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        if (ret.Count > 0)
        {
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_PENG)
                {
                    GameRun.Self.ActiveOperPai(ret[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 鼠标进入杠牌操作
    /// </summary>
    public void sm_gang_MouseIn()
    {
        if (GameRun.Self == null)
        {
            return;
        }
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        if (ret.Count > 0)
        {
            List<int> idxs = new List<int>();
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i].Oper == PaiOper.OPER_LAIZIG || ret[i].Oper == PaiOper.OPER_BGANG ||
                    ret[i].Oper == PaiOper.OPER_AGANG || ret[i].Oper == PaiOper.OPER_PIZI ||
                    ret[i].Oper == PaiOper.OPER_MGANG)
                {
                    idxs.Add(i);
                }
            }
            // As with chi, only a single gang option is highlighted on hover.
            if (idxs.Count == 1)
            {
                GameRun.Self.ActiveOperPai(ret[idxs[0]]);
            }
        }
    }

    /// <summary>
    /// 鼠标离开操作按钮
    /// </summary>
    public void sm_Btn_MouseOut()
    {
        PaiArr.ReColor();
    }
    #endregion



    /// <summary>
    /// 听牌操作
    /// </summary>
    public void sm_Ting_MouseClick()
    {
        // Works only while CanChupai is true, highlights the first TING option and sends nothing.
        if (GameRun.Self.CanChupai)
        {
            List<PlayerOper> cpai = GameRun.Self.mjHelper.CurrOper;
            foreach (PlayerOper p in cpai)
            {
                if (p.Oper == PaiOper.OPER_TING)
                {
                    GameRun.Self.ActiveOperPai(p);
                    break;
                }
            }
        }
    }

    #region 听牌
    public void sm_Ting_MouseIn()
    {
        // Shows slot 0 of CurrCanhuPai when CanChupai is false, or during CanChupai only if
        // Liangdao[0] is set. sm_Tingp1_MouseIn and sm_Tingp2_MouseIn repeat this for slots 1 and
        // 2.
        if (!GameRun.Self.CanChupai)
        {
            showTingArr(GameRun.Self.mjHelper.CurrCanhuPai[0], 0);
        }
        else if (GameRun.Self.Liangdao[0])
        {
            showTingArr(GameRun.Self.mjHelper.CurrCanhuPai[0], 0);
        }
    }

    public void sm_Ting_MouseOut()
    {
        // Hides the tile lists but leaves the TingArr markers visible.
        for (int i = 0; i < 3; i++)
        {
            if (objTingShow[i].activeSelf)
            {
                objTingShow[i].SetActive(false);
            }
        }
    }

    public void sm_Tingp1_MouseIn()
    {
        if (!GameRun.Self.CanChupai)
        {
            showTingArr(GameRun.Self.mjHelper.CurrCanhuPai[1], 1);
        }
        else if (GameRun.Self.Liangdao[1])
        {
            showTingArr(GameRun.Self.mjHelper.CurrCanhuPai[1], 1);
        }
    }

    public void sm_Tingp2_MouseIn()
    {
        if (!GameRun.Self.CanChupai)
        {
            showTingArr(GameRun.Self.mjHelper.CurrCanhuPai[2], 2);
        }
        else if (GameRun.Self.Liangdao[2])
        {
            showTingArr(GameRun.Self.mjHelper.CurrCanhuPai[2], 2);
        }
    }
    #endregion

    #endregion

    #region 显示鼠标以上的操作牌
    /// <summary>
    /// 隐藏操作选择
    /// </summary>
    public void HideOperSelect()
    {
        objSelectShow.SetActive(false);
    }

    /// <summary>
    /// 显示操作的选择
    /// </summary>
    /// <param name="idxs"></param>
    private void showOperSelect(List<int> idxs, bool operchi)
    {
        // Places tiles from x -40 leftwards, 45 apart with an extra 5 between groups. It fills
        // array slots from the highest used index down, so option idxs[0] ends up leftmost. With
        // two chi options, slots 5, 4 and 3 sit at -40, -85 and -130, and slots 2, 1 and 0 at
        // -180, -225 and -270, leaving currpos at -320.
        int width = 45;
        int paiGap = 5;
        int currpos = 0;
        List<PlayerOper> ret = GameRun.Self.mjHelper.CurrOper;
        // Deactivating every tile first keeps unused slots hidden; the panel must hold at least
        // three tiles per chi option.
        foreach (Majiang m in operPaiArr)
        {
            m.gameObject.SetActive(false);
        }
        if (operchi)
        {
            int index = idxs.Count * 3 - 1;
            currpos = -40;
            for (int i = 0; i < idxs.Count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    operPaiArr[index].transform.localPosition = new Vector3(currpos, 0, 0);
                    operPaiArr[index--].Visible = true;
                    currpos -= width;
                }
                currpos -= paiGap;
            }

            for (int i = 0; i < idxs.Count; i++)
            {
                // A chi option's Pai is the lowest tile of its run, so the group shows Pai, Pai+1
                // and Pai+2. Each tile's Owner is the CurrOper index that OperPai_Click reads
                // back.
                byte val = ret[idxs[i]].Pai;
                operPaiArr[i * 3].PaiVal = val;
                operPaiArr[i * 3].Owner = (byte)idxs[i];
                operPaiArr[i * 3 + 1].PaiVal = (byte)(val + 1);
                operPaiArr[i * 3 + 1].Owner = (byte)idxs[i];
                operPaiArr[i * 3 + 2].PaiVal = (byte)(val + 2);
                operPaiArr[i * 3 + 2].Owner = (byte)idxs[i];
            }
        }
        else
        {
            // One tile per gang option, 50 apart: two options put slot 1 at -40 and slot 0 at -90,
            // leaving currpos at -140.
            int index = idxs.Count - 1;
            currpos = -40;
            for (int i = 0; i < idxs.Count; i++)
            {
                operPaiArr[index].transform.localPosition = new Vector3(currpos, 0, 0);
                operPaiArr[index--].Visible = true;
                currpos -= width + paiGap;
            }

            for (int i = 0; i < idxs.Count; i++)
            {
                operPaiArr[i].PaiVal = ret[idxs[i]].Pai;
                operPaiArr[i].Owner = (byte)idxs[i];
            }
        }
        objSelectShow.SetActive(true);

        // Among slots 0 to 4 only guo stays, so the choice can still be declined; slots 5 and 6
        // keep their state.
        gameBtnArr[0].SetActive(false);
        gameBtnArr[1].SetActive(false);
        gameBtnArr[2].SetActive(false);
        gameBtnArr[3].SetActive(false);
        gameBtnArr[4].SetActive(true);

        // The backgrounds follow the row length: currpos -320 gives widths 310 and 290. The
        // countdown is then extended through ShowOperAddTime(5).
        operBack[0].width = -currpos - 10;
        operBack[1].width = -currpos - 30;
        uiDaojishi.Self.ShowOperAddTime(5);
    }
    #endregion

    #region 显示听牌的牌
    /// <summary>
    /// 显示听牌会胡牌的牌
    /// </summary>
    /// <param name="tArr">牌列表</param>
    /// <param name="lidx">听牌索引</param>
    public void showTingArr(List<byte> tArr, int lidx)
    {
        // A null list hides panel lidx; any other list, even an empty one, shows the panel
        // together with its TingArr marker.
        if (tArr != null)
        {
            objTingShow[lidx].SetActive(true);

            foreach (Majiang p in tingPaiArr[lidx])
            {
                p.gameObject.SetActive(false);
            }

            // Disables the number labels of all three panels, not only lidx; the loop below
            // re-enables one label per tile of this panel, with empty text.
            foreach (UILabel n in paiNumArr)
            {
                n.enabled = false;
            }

            int curr = tArr.Count;
            // Centres the tiles 50 apart around x 0 using integer maths: 3 tiles sit at -50, 0 and
            // 50, and 2 tiles at -25 and 25. An empty list leaves the start at 25 and places no
            // tile.
            Vector3 startPos = new Vector3(-(curr - 1) * 50 / 2, 0, 0);
            int i = 0;
            // More values than this panel has tiles, or more than its nine labels, throws on
            // indexing.
            foreach (byte val in tArr)
            {
                tingPaiArr[lidx][i].PaiVal = val;
                tingPaiArr[lidx][i].gameObject.SetActive(true);
                tingPaiArr[lidx][i].transform.localPosition = startPos;
                paiNumArr[lidx, i].enabled = true;
                paiNumArr[lidx, i].text = string.Empty;
                paiNumArr[lidx, i].transform.localPosition = new Vector3(13, -18, -20) + startPos;
                startPos += new Vector3(50, 0, 0);
                i++;
            }
            // Widths follow the count: 3 tiles give 180 and 170, and an empty list gives 30 and
            // 20.
            tingBack[lidx, 0].width = i * 50 + 30;
            tingBack[lidx, 1].width = i * 50 + 20;
            TingArr[lidx].SetActive(true);
        }
        else
        {
            objTingShow[lidx].SetActive(false);
        }
    }


    public void HideAllTing()
    {
        // Unlike sm_Ting_MouseOut, this also hides the TingArr markers.
        foreach (GameObject o in objTingShow)
        {
            o.SetActive(false);
        }
        foreach (GameObject o in TingArr)
        {
            o.SetActive(false);
        }
    }
    #endregion
}
