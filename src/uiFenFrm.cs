/*
 * Shows the end-of-round score panel for three seats. Show fills each row from a SuanfenRet,
 * slides the panel in with its TweenTransform, and starts playAni. playAni reveals win lines, piao
 * and gang scores, totals and the dafei mark in timed steps, then calls G_SuanFenOver and closes
 * the panel after a delay. Passed null, Show only opens the panel with its buttons. Hide plays the
 * tween backwards and deactivates the object when it ends.
 */
using UnityEngine;
using System.Collections;
using static GameString;	//分数面板中的常量字符

public class uiFenFrm : MonoBehaviour {
    private GameObject objSelf;
    private TweenTransform twAni;

    [SerializeField]
    private UILabel txtDijin;
    [SerializeField]
    private uiSfItem[] itemArr;

    [SerializeField]
    private GameObject btnClose;
    [SerializeField]
    private GameObject btnShared;




    private void Awake()
    {
        objSelf = gameObject;
        twAni = GetComponent<TweenTransform>();
        twAni.enabled = false;
        objSelf.SetActive(false);
    }

    public void Hide()
    {
        twAni.PlayReverse();
        // The finish handler is attached only for the reverse play. Show clears it, so the forward
        // slide-in does not deactivate the panel.
        twAni.onFinished.Clear();
        twAni.onFinished.Add(new EventDelegate(hide));
    }
    private void hide()
    {
        objSelf.SetActive(false);
    }

    public void Show(SuanfenRet ret)
    {
        objSelf.SetActive(true);
        if (ret != null)
        {
            txtDijin.text = GameRun.Self.currDeskData.DeskDijin.ToString();
            for (int i = 0; i < itemArr.Length; i++)
            {
                itemArr[i].Init(ret,i);
            }
        }
        twAni.ResetToBeginning();
        twAni.enabled = true;
        twAni.onFinished.Clear();
        twAni.PlayForward();

        // With a result, the buttons stay hidden until scoring completes.
        if(ret != null)
        {
            btnClose.SetActive(false);
            btnShared.SetActive(false);
            // The coroutine runs on UIManage, so it keeps going even if this panel's object is
            // deactivated first.
            UIManage.Self.StartCoroutine(playAni(ret));
        }else
        {
            btnShared.SetActive(true);
            btnClose.SetActive(true);
        }
    }
    IEnumerator playAni(SuanfenRet ret)
    {
        yield return new WaitForSeconds(.5f);

        for(int i=0;i<3;i++)
        {
            string outPut = string.Empty;
            int Fanshu = 1;
            bool isWinner = false;
            if(ret.hupai[i]>0)
            {
                isWinner = true;
            }
            // Jiabei is shown only for a winning seat whose multiplier is above 1.
            if (GameRun.Self.currDeskData.JiaBeiVal[i] > 1 && ret.hupai[i] > 0)
            {
                itemArr[i].ShowJiabei(GameRun.Self.currDeskData.JiaBeiVal[i],1);
            }
            // Zimo and dianpao labels are skipped when ishuangzhuang is set. The dianpao seat also
            // gets ShowBaopai when any winner has isliangdao.
            if(!ret.ishuangzhuang)
            {
                if(ret.zimo == i)
                {
                    outPut = outPut + cnString.Sf_zimo+" ";
                }else if(ret.dianpao == i)
                {
                    outPut = outPut + cnString.sf_dianpao+" ";
                    for(int k=0;k<3;k++)
                    {
                        if(ret.hupai[k]>0 && ret.isliangdao[k])
                        {
                            itemArr[i].ShowBaopai();
                            break;
                        }
                    }
                }
            }

            // A liangdaobyte of 3 marks the seat as buting.
            if(ret.liangdaobyte[i] == 3)
            {
                outPut = outPut + cnString.sf_buting+" ";
            }
            if(ret.isliangdao[i])
            {
                outPut = outPut + cnString.Sf_LiangDao+" ";
                Fanshu *= 2;
            }
            if (isWinner)
            {
                // Only winners list the ani0 names. Empty names are skipped, and ani1 at the same
                // position is parsed as an integer.
                for (int j = 0; j < ret.ani0[i].Count; j++)
                {
                    if (!ret.ani0[i][j].Equals(string.Empty))
                    {
                        outPut = outPut + ret.ani0[i][j] + " ";
                        Fanshu *= int.Parse(ret.ani1[i][j]);
                    }
                }
            }
            // The third ShowItem argument is the row: 0 for the win line, 1 for piao, 2 for gang.
            itemArr[i].ShowItem(outPut, ret.hupai[i], 0);
        }

        for(int i=0;i<3;i++)
        {
            byte piaopaicount = ret.piaoCount[i];
            if(piaopaicount == 0)
            {
                itemArr[i].ShowItem(cnString.Sf_BuPiao, ret.piaoFen[i],1);
            }else
            {
                // Example: a piaoCount of 2 shows Sf_Piao followed by 2.
                itemArr[i].ShowItem(cnString.Sf_Piao + piaopaicount, ret.piaoFen[i],1);
            }
        }

        for (int i = 0; i < 3; i++)
        {
            itemArr[i].ShowItem(cnString.Sf_GangQian, ret.gangfen[i],2);
        }
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < 3; i++)
        {
            itemArr[i].ShowDefen(ret.defen[i]);
        }

        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < 3; i++)
        {
            if(ret.isdafei[i])
            {
                itemArr[i].ShowDafei();
            }
        }
        yield return new WaitForSeconds(3.0f);

        // If scoring already ended because the player left, the panel just closes, without
        // G_SuanFenOver.
        if (!MessageLogic.IsInSuanFen)//已回大厅：LeaveGame 已结束算分
        {
            hide();
            yield break;
        }
        GameRun.Self.G_SuanFenOver();
        btnClose.SetActive(true);
        btnShared.SetActive(true);
        // Closes itself 4 s after the buttons appear, unless the panel was already closed.
        yield return new WaitForSeconds(4.0f);
        if(objSelf.activeSelf)
        {
            sm_close_click();
        }
    }
    public void sm_close_click()
    {
        // Closing also asks GameRun to show its pay prompt.
        GameRun.Self.showPay();
        Hide();
    }
    public void sm_share_click()
    {
        uiBtnFunction.Self.sm_share_click();
    }
}
