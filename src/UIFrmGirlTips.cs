/*
 * Message box showing a character face with no buttons, an OK button, or OK and Cancel. Callers
 * subscribe to OnOperRet before calling Show. A button click hides the form, invokes the
 * subscribers with 0 for OK or 1 for Cancel, and then drops all subscribers, so each handler
 * receives one answer.
 */
using UnityEngine;
using System;

public class UIFrmGirlTips : UIFrmBase
{
    [SerializeField]
    private GameObject girlobj;
    [SerializeField]
    private GameObject[] faceArr;
    [SerializeField]
    private UISprite[] bgArr;
    [SerializeField]
    private GameObject btnOK;
    [SerializeField]
    private GameObject btnNo;
    [SerializeField]
    private UILabel lbMsg;

    public UIFrmGirlTips()
    { 

    }

    public const int CmdType_OK = 1, CmdType_YesNo = 2, OperRet_OK = 0, OperRet_Cancle = 1;
    public const int GIRL_Face1 = 1, GIRL_Face2 = 2, GIRL_Face3 = 3;
    public event UIFrmOperRet OnOperRet;

    protected override void Init()
    {
        foreach (UISprite temp in bgArr)
        {
            temp.width = UIFrmBase.normalScreenWidth + 10;
        }
        // Places the character 110 units in from the left edge of a normal-width screen centered
        // on x 0.
        girlobj.transform.localPosition = new Vector3(110 - UIFrmBase.normalScreenWidth / 2, -170, 0);
        base.Init();
    }

    /// <summary>
    /// happy indexes faceArr directly after faces 0 to 3 are hidden. btn 0 hides both buttons, 1
    /// shows OK alone moved to x 200, and any other value shows both. A null or blank message
    /// returns without showing anything.
    /// </summary>
    public void Show(int happy, string msg, int btn)
    {
        if (msg == null || msg.Trim().Equals(string.Empty))
            return;
        if (btn == 0)
        {
            btnOK.SetActive(false);
            btnNo.SetActive(false);
        }
        else if (btn == 1)
        {
            btnOK.SetActive(true);
            btnOK.transform.localPosition = new Vector3(200, -200, 0);
            btnNo.SetActive(false);
        }
        else
        {
            btnOK.SetActive(true);
            btnOK.transform.localPosition = new Vector3(90, -200, 0);
            btnNo.SetActive(true);
        }
        
        girlobj.SetActive(true);
        lbMsg.text = msg;
        faceArr[(int)0].SetActive(false);
        faceArr[(int)1].SetActive(false);
        faceArr[(int)2].SetActive(false);
        faceArr[(int)3].SetActive(false);
        faceArr[happy].SetActive(true);
        base.Show();
    }

    public void sm_ok_click()
    {
        Hide();
        if (OnOperRet != null)
        {
            OnOperRet(0);
            OnOperRet = null;
        }
    }

    public void sm_no_click()
    {
        Hide();
        if (OnOperRet != null)
        {
            OnOperRet(1);
            OnOperRet = null;
        }
    }
}
