/*
 * Modal wait or tip overlay. Show sets the message, resets the spinner and can schedule an
 * auto-hide, while Update animates a rotating icon and trailing dots every 0.1 seconds. The
 * four-argument overload adds a countdown, which the laterHide coroutine writes into the message
 * once per second until it hides the form.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFrmTips : UIFrmBase
{

    [SerializeField]
    private Transform transIco;

    [SerializeField]
    private UILabel txtMsg;

    [SerializeField]
    private BoxCollider box;

    [SerializeField]
    private Transform rootPos;

    /// <summary>
    /// Gates the Update animation; Hide clears it.
    /// </summary>
    private bool bShow = false;

    private float psTime = 0;

    private byte dotVal = 1;

    private int rotateVal = 360;

    private string txtVal = string.Empty;

    private float dtime = 0.1f;

    private bool isdaojishi = false;

    private string strDaojishi = string.Empty;

    public void Show(string txt, float time, bool isdown)
    {
        if (isdown)
        {
            // isdown moves the content 50 units below centre.
            rootPos.localPosition = new Vector3(0, -50, 0);
        }
        else
        {
            rootPos.localPosition = Vector3.zero;
        }

        txtVal = txt;
        txtMsg.text = txtVal;
        dotVal = 1;
        rotateVal = 360;
        psTime = 0;
        base.Show();
        bShow = true;
        isdaojishi = false;
        // Stopping by name cancels a hide scheduled by an earlier Show, so only the latest timeout
        // applies. A time of 0 or less leaves the tip up until Hide is called.
        base.StopCoroutine("laterHide");
        if (time > 0)
        {
            base.StartCoroutine("laterHide", time);
        }
    }

    public void Show(string txt,float time)
    {
        Show(txt, time,false);
    }

    public void Show(string txt)
    {
        Show(txt,-1,false);
    }

    public void Show(string txt, float time, bool isdown,bool isDaojishi)
    {
        Show(txt, time, isdown);

        // This is set after the base overload has already started laterHide. The coroutine's first
        // pass, which runs up to its first wait, therefore sees false, and the countdown suffix
        // appears from the second tick on.
        isdaojishi = isDaojishi;
        strDaojishi = txt;
    }

    private System.Collections.IEnumerator laterHide(float time)
    {
        while (time > 0)
        {
            if (isdaojishi)
            {
                // Example: a time of 3 shows the text with 3, then 2, then 1, one per second, and
                // then hides. A fractional time such as 2.5 counts 2.5, 1.5 and 0.5.
                txtVal = strDaojishi + "  [ffff00]" + time.ToString() + "[-]";
            }

            yield return new WaitForSeconds(1f);
            time--;
        }
        Hide();
    }

    protected override void Init()
    {
        base.Init();        
        // The collider is 10 units larger than the normal screen in each direction, so it spans
        // the whole view.
        box.size = new Vector3(normalScreenWidth+10, normalScreenHeight+10, 0);
    }

    private void Update()
    {
        if (bShow)
        {

            psTime += Time.deltaTime;

            if (psTime > dtime)
            {
                psTime = 0;

                // The angle steps down 30 degrees per tick (360, 330 ... 30) and then wraps to
                // 360, giving one full turn per 12 ticks. The dots cycle from 1 to 6.
                transIco.localRotation = Quaternion.Euler(0, 0, rotateVal);
                txtMsg.text = txtVal + new string('.', dotVal);
                dotVal ++;
                rotateVal -= 30;
                if (dotVal > 6)
                {
                    dotVal = 1;
                }
                if (rotateVal == 0)
                {
                    rotateVal = 360;
                }
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
        bShow = false;
        isdaojishi = false;
        strDaojishi = string.Empty;
    }
}
