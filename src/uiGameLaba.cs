/*
 * Scrolls queued messages one at a time across a banner. state is 0 when idle, 1 when ready for
 * the next message and 2 while one scrolls. AddMessage queues a message and tries to start it; the
 * end-of-scroll handler takes the next message or clears the banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiGameLaba : MonoBehaviour {

    [SerializeField]
    private UILabel txtmsg;
    [SerializeField]
    private UISprite backimg;

    private int state;

    private List<string> allmsg = new List<string>();

    private static uiGameLaba self = null;
    public static uiGameLaba Self
    {
        get
        {
            return self;
        }
    }
    void Start()
    {
        if (self == null)
        {
            self = this;
        }
        txtmsg.text = string.Empty;
        backimg.enabled = false;
        state = 0;
        // TweenPosition.Begin reuses this component, so the handler fires at the end of every
        // scroll.
        TweenPosition tweenp = txtmsg.GetComponent<TweenPosition>();
        tweenp.onFinished.Add(new EventDelegate(onfinish));
    }

    public void ShowMessage()
    {
        if (state == 0)
        {
            state = 1;
            backimg.enabled = true;
        }
        // A message added while another scrolls stays queued until onfinish.
        if (state == 1)
        {
            state = 2;
            string tmpmsg = allmsg[0];
            allmsg.RemoveAt(0);
            txtmsg.text = tmpmsg;
            txtmsg.transform.localPosition = new Vector3(240, 0f, 0f);
			// Scroll time grows with label width: a 120-wide message travels 600 units in 12 s.
			int tmplen = (2 * 240 + txtmsg.width);
			float lent = tmplen * 0.02f;
            TweenPosition.Begin(txtmsg.gameObject, lent, new Vector3(-240 - txtmsg.width, 0f, 0f));
        }
    }

    void onfinish()
    {
        if (state == 2)
        {
            if (allmsg.Count > 0)
            {
                state = 1;
                ShowMessage();
            }
            else
            {
                backimg.enabled = false;
                txtmsg.text = string.Empty;
                state = 0;
            }
        }
    }

    public void AddMessage(string msg)
    {
        allmsg.Add(msg);
        ShowMessage();
    }
   
}
