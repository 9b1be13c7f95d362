/*
 * Shows a room's name, base stake and description before the player joins, loads an optional
 * advert image, and turns the OK press into entering the room, a limit tip or a payment screen.
 * Show records the room index in currIdex. GetimgCallback compares that index with the index sent
 * with the image request, so an image that finishes downloading after a different room is shown is
 * ignored. Closing resets currIdex to -1 so that no pending image matches.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIFrmRoomInfo : UIFrmBase
{
	
	[SerializeField] private UILabel lbCoin;
	[SerializeField] private UILabel lbTips;
	[SerializeField] private UILabel lbRoomName;
	[SerializeField] private GameObject[] btnArr;
    [SerializeField] private UITexture imgAds;



    private RoomType currRoom;

    /// <summary>
    /// Index of the room on display; -1 means none is shown.
    /// </summary>
    private int currIdex=-1;
    private bool isadd;

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void sm_close_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.InRoom,Desk.Players[0],currRoom,"in room _Close");
        Hide();
        currIdex = -1;
    }
    public void Show(int roomIdex)
    {
        currRoom = Room.RoomList[roomIdex];
        currIdex = roomIdex;
        lbRoomName.text= ConstString.Constring.RoomName[roomIdex];
        lbCoin.text =ConstString.Constring.strDijin + "：" + currRoom.DiJin;
        lbTips.text = currRoom.roomDesc1;
        imgAds.enabled = true;
        try
        {
            string imgname = OperWWW.Room_AdName[roomIdex];
            // An advert name of "false" means the room has no advert, so the image stays as it
            // was.
            if (imgname != "false")
            {
                string imgurl = string.Format(GameConfig.URL_GameAdPic, GameConfig.GameId, imgname);
                Texture2D img=null;
                try
                {
                    // A non-null return is applied at once. The image may also arrive later
                    // through GetimgCallback, which receives currIdex as its argument to identify
                    // the request.
                    img = GameWWW.GetTexture(GameConfig.ImgDataPath + imgname, imgurl, currIdex, GetimgCallback);
                }
                catch (System.Exception)
                {
                   
                }
                if(img!=null)
                {
                    imgAds.mainTexture=img;
                }
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("ads room info err");
        }
        base.Show();
    }

    void GetimgCallback(int ret, Texture2D Tex, object arg)
    {
        // ret 0 is success. The index check drops an image that belongs to a room no longer shown,
        // including after closing, when currIdex is -1.
        if(ret==0 && (int)arg==currIdex)
        {
            imgAds.mainTexture = Tex;
        }
    }
    /// <summary>
    /// 确定
    /// </summary>
    public void sm_ok_click()
    {
        Player p = Desk.Players[0];
        // A result of 0 enters the room. A result of 2 shows the threshold tip and closes this
        // frame only when that tip is hidden. A result of 1 opens the payment screen. Any other
        // value just closes.
        int canenter = Room.checkCanEnterRoom2(p, currRoom);
        if(canenter==0)
        {
            UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strLoadingGame);
            //进入房间
            UIManage.Self .EnterRoom(currRoom, 0, 0);
            velnetraTalkingData.Self.SetUserEvent(UserWant.InRoom, Desk.Players[0], currRoom, "in room begin");
        }
        else if (canenter == 2)
        {
            UIFrmGirlTips t = UIManage.Self.GetFrm<UIFrmGirlTips>();
            t.Show(1, ConstString.Constring.strmenkan, 1);
            // Closing waits for the tip's hide event, which is why this branch returns before
            // sm_close_click.
            t.eventFrmHide += new UIFrmDone(t_eventFrmHide);
            
            velnetraTalkingData.Self.SetUserEvent(UserWant.InRoom, Desk.Players[0], currRoom, "in room err_MoneyOver");
            return;

        }
        else if (canenter == 1)
        {
            bool isshow = true;
            List<RoomType> list = Room.RoomList;
            Player p1 = Desk.Players[0];
            for (int i = 0; i < list.Count; i++)
            {
               if(list[i].RoomState>=0 && Room.checkCanEnterRoom(p1, list[i], true))
                {
                    isshow = false;
                    break;
                }
            }
            if (isshow && this.currIdex==0)
            {
                UIManage.Self.GetFrm<UIFrmPayOne>().Show(p, 0,currRoom);
            }
            else
            {
                UIManage.Self.GetFrm<UIFrmPayOne>().Show(p, 0,currRoom);
            }
        }
        // Runs after entering or opening payment; it also logs the close and resets currIdex.
        sm_close_click();
    }

    void t_eventFrmHide()
    {
        sm_close_click();
    }
}
