/*
 * Fills the local player's panel from Desk.Players[0]: head image, nick, two scaled balances,
 * level text, and VIP and level sprites. The first Show subscribes two static events whose
 * handlers call Show again, so the panel redraws when player 0 changes or an lbsLeidaOper result
 * is 0. A downloaded Newhead image replaces the local one through cb_loadHead.
 */
using UnityEngine;

public class MyInfo : MonoBehaviour
{
    [SerializeField]
    UITexture headimg;
    [SerializeField]
    UILabel lbnick;
    [SerializeField]
    UILabel lbcoin;
    [SerializeField]
    UILabel lblaidou;
    [SerializeField]
    UILabel lbleida;
    [SerializeField]
    GameObject leidabtn;

    [SerializeField]
    UISprite spmen;

    [SerializeField]
    UISprite lbVipLV;

    /// <summary>
    /// Makes the handlers get added only once; otherwise each Show would add another copy and one
    /// event would redraw the panel repeatedly.
    /// </summary>
    bool IsAddEvent;

    void MessageLogic_event_DeskPlayerChangeInfo(Player p, int type)
    {
        if (p.PlayerIndex == 0)
        {
            Show();
        }
    }

    public void Show()
    {
        if (!IsAddEvent)
        {
            IsAddEvent = true;
            MessageLogic.event_DeskPlayerChangeInfo += new Event_Player_Change(MessageLogic_event_DeskPlayerChangeInfo);
            LBSOper.event_LeiDa += new EventLeiDa(LBSOper_event_LeiDa);
        }
        Player p = Desk.Players[0];
        headimg.mainTexture = ResHelper.Self.GetHeadImg(p.HeadImgName);
		if(p.Newhead!=string.Empty){
			GameWWW.GetHeadImg(p.Newhead,p.m_Uid,cb_loadHead);
		}

        lbnick.text = p.Nick;

        //金币
        long coin = p.m_Coin0;

        // For example, 123456789 becomes 1.2 plus coinScale[8] and 56789 becomes 5.7 plus
        // coinScale[4]; anything below 10000 prints unscaled.
        if (coin >= 100000000)
        { //1亿
            lbcoin.text = (System.Math.Round((float)coin / 100000000, 1)).ToString() + ConstString.coinScale[8];;
        }
        else if (coin >= 10000)
        {
            lbcoin.text = (System.Math.Round((float)coin / 10000f, 1)).ToString() + ConstString.coinScale[4]; ;
        }
        else
        {
            lbcoin.text = coin.ToString();
        }

        //爱豆
        long aidou = p.m_Coin1;

        // Same scaling as the coin balance.
        if (aidou >= 100000000) { //1亿
            lblaidou.text = (System.Math.Round((float)aidou / 100000000, 1)).ToString() + ConstString.coinScale[8]; ;
        }
        else if (aidou >= 10000)
        {
            lblaidou.text = (System.Math.Round((float)aidou / 10000f, 1)).ToString() + ConstString.coinScale[4]; ;
        }
        else
        {
            lblaidou.text = aidou.ToString();
        }
        lbleida.text = ConstString.Constring.strLeiDa + LeiDaStore.MyLeidaInfo.level.level + ConstString.Constring.strJi;


        //VIP
        if (p.VipInfo != null)
        {
            // VipLevel 3 gives sprite num3; a null VipInfo hides the sprite.
            lbVipLV.spriteName = "num" + p.VipInfo.VipLevel.ToString();
            lbVipLV.gameObject.SetActive(true);
        }
        else
        {
            lbVipLV.gameObject.SetActive(false);
        }

        int lv = GameSDK.GetVipLevelByCoin6(p.m_Coin6);
		
        // Level 0 from GameSDK selects sprite lv1.
        spmen.spriteName = "lv" + (lv + 1);
		

        // Resends the request; a result of 0 arrives through event_LeiDa and redraws through Show.
        if (LBSOper.LeiDa_Fail) {
            LBSOper.Self.lbsLeidaOper(6, 0, string.Empty);
        }
    }
     void LBSOper_event_LeiDa(int ret)
    {
        if (ret == 0)
        {
            Show();
        }
    }
	
	void cb_loadHead(int ret,Texture2D Tex,object uid){
		
		// Any other result keeps the local head image.
		if(ret==0){
			headimg.mainTexture = Tex;
		}
		
	}

    public void showleidabtn() {
        leidabtn.SetActive(true);
    }
    public void hideleidabtn() {
        leidabtn.SetActive(false);
    }

    public void showinfo()
    {
    }
}
