/*
 * Lets the player pick a head image and a sex, holding both choices in headEdit and sexEdit (-1
 * means untouched) until the close button commits them through UIManage.ChangeUserInfo. Show
 * collects the head image items under rootTrans once and registers each with its index.
 */
using UnityEngine;
using static ConstString;

public class UIFrmEditHead : UIFrmBase
{
    [SerializeField]
    private UIToggle[] btnsex;
    [SerializeField]
    private GameObject btnLocalImg;
    [SerializeField]
    private Transform rootTrans;

    private int sex = 1;
    private int sexEdit = -1;
    private int headEdit = -1;

    private headImgItem[] headitemArr;


    /// <summary>
    /// Sends the change only when the value differs from the current head image TouX, and hides the
    /// frame either way.
    /// </summary>
    public void Changeinfo(int type,int val)
    {
        if(Desk.Players[0].TouX != val)
        {
            UIManage.Self.ChangeUserInfo(type,val.ToString());
        }
        Hide();
    }

    public override void Show()
    {
        base.Show();
        sexEdit = -1;
        headEdit = -1;
        if (headitemArr == null)
        {
            headitemArr = rootTrans.GetComponentsInChildren<headImgItem>();
            Debug.Log("1 = " + headitemArr.Length);
            // Needs at least 36 head items under rootTrans; each is given its index so that it can
            // report back through SetHeadEdit.
            for (int i = 0; i < 36; i++)
            {
                headitemArr[i].SetInit(this, i);
            }
        }
         
        rootTrans.gameObject.SetActive(true);
        // Usex is 1-based while btnsex is indexed from 0.
        sex = Desk.Players[0].Usex - 1;
        btnsex[sex].value = true; 
        btnLocalImg.SetActive(true);
    }

    protected override void hideDone()
    {
        rootTrans.gameObject.SetActive(false);
        base.hideDone();
    }

    public void sm_Upload_click()
    {
        UIManage.Self.ShowUploadImg();
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeHead_photo");
    }
    public void sm_btnimg_click()
    {

        // Asks the Android side to pick a picture, returning early if the Java class cannot be
        // resolved; exceptions from the call are ignored.
        using (AndroidJavaClass nj = new AndroidJavaClass(HallConfig.packageName))
        {
            System.IntPtr code = nj.GetRawClass();
            if (code == System.IntPtr.Zero)
            {
                return;
            }
            try
            {
                nj.CallStatic("changePic", "UIHall", "androidCallBack", 128);
            }
            catch (System.Exception)
            {
            }
        }
        
    }

    public void sm_sex1_click()
    {
        sexEdit = 1;
    }
    public void sm_sex2_click()
    {
        sexEdit = 2;
    }

    public void SetHeadEdit(int id)
    {
        headEdit = id;
    }


    /// <summary>
    /// Head changes go out as type 3 through Changeinfo, which also hides the frame; sex changes go
    /// out as type 8.
    /// </summary>
    public void sm_Close_click()
    {
        if (headEdit != Desk.Players[0].TouX && headEdit != -1)
        {
            Changeinfo(3, headEdit);
        }

        if (sexEdit != Desk.Players[0].Usex && sexEdit!= -1)
        {
            UIManage.Self.ChangeUserInfo(8, sexEdit.ToString());
            velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeSex"); 
        }

        Hide();
    }
}
