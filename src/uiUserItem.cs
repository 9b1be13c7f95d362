/*
 * Seat panel for one Desk.Players entry. SetUser fills the nickname, shortened coin count, VIP and
 * level sprites and head texture, downloading a newer head when one is named, and shows a car
 * object cached per MotoringID under rootTrans. ShowUser activates the panel and plays the
 * entrance tween once per appearance; Hide(true) tweens it toward uiUserinfo.transAniRoot for the
 * seat and deactivates it when the tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiUserItem : MonoBehaviour 
{
    [SerializeField]
    UILabel lbNick;
    [SerializeField]
    UILabel lbCoin;
    [SerializeField]
    UITexture imgHead;
    [SerializeField]
    UISprite vipImg;
    [SerializeField]
    UISprite spmemlv;
    [SerializeField]
    TweenTransform twAni;
    [SerializeField]
    Transform rootTrans;
    bool haveShow;
    [SerializeField]
    bool haveCar;

    /// <summary>
    /// The tween's original from and to, captured on the first ShowUser because Hide(true)
    /// overwrites them.
    /// </summary>
    Transform trFrom;
    Transform trTo;

    Dictionary<int, GameObject> carArr = new Dictionary<int, GameObject>();

    private int currPlayerIndex = -1;
    
	public void SetUser(int playerIndex)
    {
		currPlayerIndex = playerIndex;
        Player targetPlayer = Desk.Players[playerIndex];
        lbNick.text = targetPlayer.Nick;
        long coin = targetPlayer.m_Coin0;
        // Large values are shown with one decimal and a scale suffix: 123456789 becomes 1.2
        // followed by coinScale[8], and 25000 becomes 2.5 followed by coinScale[4]; values below
        // 10000 are shown as they are.
        if (coin >= 100000000)
        {
            lbCoin.text = (System.Math.Round((coin / 100000000f), 1)).ToString()+ConstString.coinScale[8];
        }
        else if(coin>=10000)
        {
            lbCoin.text = (System.Math.Round((coin / 10000f), 1)).ToString()+ConstString.coinScale[4];
        }
        else
        {
            lbCoin.text = (coin).ToString();
        }

        if (targetPlayer.VipInfo != null && targetPlayer.VipInfo.VipLevel > 0)
        {

            vipImg.gameObject.SetActive(true);
            // For example, VIP level 3 selects the sprite "numv3".
            vipImg.spriteName = string.Format("numv{0}", targetPlayer.VipInfo.VipLevel);
        }
        else
        {
            vipImg.gameObject.SetActive(false);
        }
        // The default head from ResHelper is shown at once and replaced by cb_loadHead if the
        // download succeeds.
        imgHead.mainTexture = ResHelper.Self.GetHeadImg(targetPlayer.HeadImgName);
		if (targetPlayer.Newhead != string.Empty)
		{
			GameWWW.GetHeadImg(targetPlayer.Newhead,targetPlayer.m_Uid,cb_loadHead);
		}
        int mylevel = GameSDK.GetVipLevelByCoin6(targetPlayer.m_Coin6);
        if (spmemlv != null)
        {
            // Level 0 selects "lv1".
            spmemlv.spriteName = "lv" + (mylevel+1);
        }
        if (haveCar)
        {
            if (targetPlayer.MotoringID > 0)
            {
                // Each car is created once per MotoringID and cached even when null, so a missing
                // car is not requested again. Every active cached car is then hidden before the
                // current one is shown.
                if (!carArr.ContainsKey(targetPlayer.MotoringID))
                {
                    GameObject obj = ResHelper.Self.GetCarObj(targetPlayer.MotoringID);
                    carArr.Add(targetPlayer.MotoringID, obj);
                    if (obj != null)
                    {
                        Transform tran = obj.transform;
                        tran.parent = rootTrans;
                        tran.localPosition = Vector3.zero;
                        tran.localScale = new Vector3(1, 1, 1);
                    }
                }
                foreach (GameObject obj in carArr.Values)
                {
                    if (obj != null && obj.activeSelf)
                    {
                        obj.SetActive(false);
                    }
                }
                if (carArr[targetPlayer.MotoringID] != null)
                {
                    carArr[targetPlayer.MotoringID].SetActive(true);
                }
            }
            else
            {
                foreach (GameObject obj in carArr.Values)
                {
                    if (obj != null && obj.activeSelf)
                    {
                        obj.SetActive(false);
                    }
                }
            }
        }
    }
	
	void cb_loadHead(int ret,Texture2D Tex,object uid)
	{
		if(ret==0)
		{
			// The texture is applied only if the seat still holds the player it was requested for,
			// so a late download for a previous occupant is dropped.
			if((int)uid==Desk.Players[currPlayerIndex].m_Uid)
			{
				imgHead.mainTexture=Tex;
			}	
		}
	}

    public void ShowUser(int playerIndex)
    {
        this.gameObject.SetActive(true);
        // haveShow keeps repeated ShowUser calls from replaying the entrance; Hide clears it.
        if (!haveShow  && twAni!=null)
        {
            if(trFrom==null)
            {
                trFrom=twAni.from;
            }
            if(trTo==null)
            {
                trTo=twAni.to;
            }
            twAni.onFinished.Clear();
            twAni.ResetToBeginning();
            twAni.PlayForward();
            // Puts back the original endpoints, since an earlier Hide(true) may have replaced
            // them.
            twAni.from=trFrom;
            twAni.to=trTo;
            twAni.delay = 0.5f;
            haveShow = true;
        }
		
		SetUser(playerIndex);
    }
    public void Hide(bool ani)
    {
        if (ani)
        {
            // This needs an earlier ShowUser so that trTo and currPlayerIndex are set; the exit
            // runs from the entrance's end point to this seat's transAniRoot.
            twAni.ResetToBeginning();
            twAni.from = trTo;
            twAni.to = uiUserinfo.Self.transAniRoot[currPlayerIndex];
            twAni.delay = 0f;
            twAni.PlayForward();
            twAni.onFinished.Clear();
            twAni.AddOnFinished(new EventDelegate(hide));
        }
        else
        {
            hide();
        }
        haveShow = false;
    }
    void hide()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_userClick()
    {
        uiUserinfo.Self.ShowUserFrm(currPlayerIndex);
    }
}
