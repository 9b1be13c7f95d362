/*
 * Invite panel. Show loads the share text and, until one download has succeeded, fetches a QR code
 * image into tx while a wait tip is displayed. GetMapResult either shows the image and marks it
 * downloaded, or closes the form with a connection message. SendSms hands the share text to a
 * static method on an Android Java class.
 */
using System;
using UnityEngine;

public class UIFrmYaoQing :UIFrmBase
{

    [SerializeField]
    private UITexture tx;

    [SerializeField]
    private GameObject btn;

    private int oper;

    private bool haveDownLoad = false;

    private string DuanxinStr = string.Empty;

    public override void Show()
    {
        DuanxinStr = string.Empty;
        // Deactivating and then reactivating btn makes Unity run its disable and enable callbacks
        // again.
        btn.SetActive(false);
        btn.SetActive(true);
        GetMap();
        base.Show();
    }
    
    private void GetMap()
    {
        DuanxinStr = GameVerInterface.VerInfo.ShareMsg;

        // On Windows, the QR URL is rebuilt with game, sp, platform and uid query parameters,
        // replacing VerInfo.URLScanMa.
        if (Application.platform == RuntimePlatform.WindowsEditor
           || Application.platform == RuntimePlatform.WindowsPlayer
           || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            GameVerInterface.VerInfo.URLScanMa = GameConfig.URL_PC_ScanMa + "?gameid=" + GameConfig.GameId + 
                                        "&sp=" + MessageLogic.MyGameInfo.sp + 
                                        "&plat=" + (int)Application.platform +
                                        "&uid=" + MessageLogic.MyGameInfo.uid;
        }

        // haveDownLoad skips the fetch once an image has loaded. The coroutine runs on
        // UIManage.Self rather than on this form's object.
        if (GameVerInterface.VerInfo.URLScanMa != null && GameVerInterface.VerInfo.URLScanMa.Length > 0 && (!haveDownLoad))  //下载扫描二维码（必须）
        {
            // The wait tip has no timeout and sits 50 units lower; GetMapResult or closing the
            // panel hides it.
            UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1, true);
            UIManage.Self.StartCoroutine(GameWWW.VelnetraWWW(GameVerInterface.VerInfo.URLScanMa, null, 5, 5f, 0, GetMapResult, null));
        }
    }

    private void GetMapResult(int result, float btime, float etime, float delaytime, WWW www, object arg)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();

        // A non-zero result or a WWW error closes the panel and leaves haveDownLoad false, so the
        // next Show tries again.
        if (result != 0 || www.error != null)
        {
            haveDownLoad = false;
            Sm_click_Close();
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strMissConnaction, 5);
        }
        else
        {
            try
            {
                tx.mainTexture = www.texture;
                haveDownLoad = true;
            }
            catch (Exception)
            {
                haveDownLoad = false;
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strMissConnaction, 5);
            }
        }
    }   

    public void SendSms()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "Yaoqing SendSMS");
        using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
        {

            // Returns when the Java class cannot be found. Any failure of the call itself is
            // ignored.
            if (jc.GetRawClass() == IntPtr.Zero)
                return;

            try
            {
                jc.CallStatic("doSendSMSTo", DuanxinStr);
            }
            catch (Exception)
            {
            }
        }
    }

    public void Sm_click_Close()
    {
        Hide();
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
    }
}
