/*
 * Shows the player's money, nickname and head image, starting with a local image and replacing it
 * when a downloaded one arrives.
 */
using UnityEngine;

public class UIZPMyInfo : MonoBehaviour {

    [SerializeField]
    private UILabel lbMoney;
    [SerializeField]
    private UILabel lbUserName;

    [SerializeField]
    private UITexture lbHeadimg;

    public void SetMoney(long Money)
    {
        lbMoney.text = Money.ToString();
      
    }

    public void setUserInfo(Player player)
    {
        lbUserName.text = player.Nick;
        lbHeadimg.mainTexture = ResHelper.Self.GetHeadImg(player.HeadImgName);
        // A non-empty Newhead starts a download; cb_loadHead swaps in the texture only when ret is
        // 0.
        if (player.Newhead != string.Empty)
        {
            GameWWW.GetHeadImg(player.Newhead, player.m_Uid, cb_loadHead);
        }
    }

    private void cb_loadHead(int ret, Texture2D Texure, object uid)
    {
        if (ret == 0)
        {
            lbHeadimg.mainTexture = Texure;
        }
    }

}
