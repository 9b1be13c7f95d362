/*
 * Takes a profile photo with the device camera and uploads a cropped part of it. Show goes ahead
 * only when a camera exists. The first start requests camera permission in OpenCam, then
 * showCamrea builds a WebCamTexture on photoImg and ShowCamera shows the preview buttons. Taking a
 * shot copies the live frame into savePic, pauses the camera and shows a movable crop frame
 * (lineImg). Saving cuts the frame's rectangle out of savePic, uploads it, and lets
 * UploadHeadCallback close the form. Cancel resumes the live preview, and the close handlers stop
 * the camera before hiding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFrmUploadImg : UIFrmBase
{
    [SerializeField]
    private UITexture androidImg;

    [SerializeField]
    private UITexture iphoneImg;

    /// <summary>
    /// Set to androidImg in Init and not reassigned in this class; the live feed is drawn here.
    /// </summary>
    private UITexture photoImg;

    [SerializeField]
    private GameObject objBtns;

    [SerializeField]
    private UISprite backSprite;

    [SerializeField]
    private UISprite lineImg;

    /// <summary>
    /// Crop frame transform. Its local position is read as the frame's centre relative to the
    /// photo's centre.
    /// </summary>
    private Transform lineTrans;

    [SerializeField]
    private GameObject[] btnArr;

    [SerializeField]
    private GameObject scaleObj;    

    /// <summary>
    /// Live camera texture. It is created on first use and replaced whenever the camera is
    /// switched.
    /// </summary>
    private WebCamTexture tex;

    /// <summary>
    /// Still frame from the last Take; it is destroyed and replaced on each new shot.
    /// </summary>
    private Texture2D savePic;

    private WebCamDevice[] devices;

    private bool isfaceCamrea = false;
	
    public void sm_Close_click()
    {
        if (tex != null)
        {
            tex.Stop();
        }
        Hide();
    }

    public void sm_OpenCamera_click()
    {
        BeginCamera();
    }

    public void sm_Take_click()
    {
        if (tex != null)
        {
            // btnArr[0] and btnArr[1] belong to the live preview, and btnArr[2] and btnArr[3] to
            // the captured shot. The crop frame starts centred.
            btnArr[1].SetActive(false);
            btnArr[2].SetActive(true);
            btnArr[3].SetActive(true);
            lineImg.enabled = true;
            scaleObj.SetActive(true);
            lineTrans.localPosition = Vector3.zero;

            // Copies the pixels into a new texture of the camera's size before the feed is paused.
            Color[] col = tex.GetPixels(0, 0, tex.width, tex.height);
            if (savePic != null)
            {
                Destroy(savePic);
            }
            savePic = new Texture2D(tex.width, tex.height);
            savePic.SetPixels(col);
            tex.Pause();
        }
    }

    public void sm_Save_click()
    {
        if (tex != null)
        {
            // Converts the frame centre to the photo's bottom-left pixel origin, then clamps so
            // the crop stays inside the photo. Example: for a 640x480 shot and a 200x200 frame at
            // (50,-30), x = 50-100+320 = 270 (range 0..440) and y = -30-100+240 = 110 (range
            // 0..280). A prior Take is needed, because savePic comes from it.
            int startposx = (int)lineTrans.localPosition.x - lineImg.width / 2 + savePic.width / 2;
            startposx = Mathf.Clamp(startposx, 0, savePic.width - lineImg.width);
            int startposy = (int)lineTrans.localPosition.y - lineImg.height / 2 + savePic.height / 2;
            startposy = Mathf.Clamp(startposy, 0, savePic.height - lineImg.height);

            Color[] col = savePic.GetPixels(startposx,startposy,lineImg.width,lineImg.height);
            Texture2D temp2D = new Texture2D(lineImg.width, lineImg.height);
            temp2D.SetPixels(col);
            temp2D.Apply();
            

            // This tip has no timeout; UploadHeadCallback hides it.
            UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strImgUploading);

            GameWWW.UpLoadHead(Desk.Players[0].Uid, Desk.Players[0].pwdMd5, temp2D, UploadHeadCallback);
        }
    }

    private void UploadHeadCallback(int result, string resultdesc, string filename)
    {
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (tex != null)
        {
            tex.Stop();
        }
        // Result 0 is success: it calls DoTask2Server(2, 1) and refreshes the player info form if
        // that form is open. Any other result shows resultdesc instead.
        if (result == 0)
        {
            UIManage.Self.DoTask2Server(2, 1);
            UIFrmPlayerinfo playerinfoFrm = UIManage.Self.GetFrm<UIFrmPlayerinfo>();
            if (playerinfoFrm.Visible)
            {
                playerinfoFrm.Show(Desk.Players[0]);
            }
            Hide();
        }
        else
        {
            UIManage.Self.ShowAllSuccesTips(resultdesc,3);
            Hide();
        }  
                
        // The result code is appended to the logged event name.
        velnetraTalkingData.Self.SetUserEvent(UserWant.PlayerInfo, Desk.Players[0], null, "PlayerInfo _ChangeHead_photogeHead _result_" + result);
    }

    public void sm_Cancel_click()
    {
        if (tex != null)
        {
            tex.Play();
            ShowCamera();
        }
    }

    public void sm_CloseCamrea_click()
    {
        if (tex != null)
        {
            tex.Stop();
        }
        Hide();
    }

    private void BeginCamera()
    {
        if (CanCam())
        {
            // The first start goes through the permission coroutine; later starts reuse the
            // existing texture.
            if (tex == null)
            {
                StartCoroutine(OpenCam(false));
            }
            else
            {
                tex.Play();
                photoImg.enabled = true;
                photoImg.mainTexture = tex;
                ShowCamera();
            }
        }
    }

    public void ChangeCamera()
    {
        isfaceCamrea = !isfaceCamrea;
        showCamrea();
    }

	private bool CanCam()
	{
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices == null || devices.Length <= 0)
        {
            return false;
        }
        return true;
	}
	
    private IEnumerator OpenCam(bool isface)
    {
        // Each fresh open starts with isfaceCamrea false, so it looks for a camera that is not
        // front facing.
        isfaceCamrea = false;
        photoImg.enabled = false;
        // Waits for the permission prompt. If permission is refused, nothing is shown and photoImg
        // stays disabled.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);

        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            devices = WebCamTexture.devices;
            showCamrea();
        }
    }

    private void showCamrea()
    {
        photoImg.enabled = false;
        if (tex != null)
        {
            tex.Stop();
        }

        if (devices == null || devices.Length <= 0)
        {
            return;
        }
        // Takes the first device whose facing matches isfaceCamrea and falls back to device 0 when
        // none matches, for example when only a front camera exists.
        int index = 0;
        for(int i =0;i<devices.Length;i++)
        {
            if(isfaceCamrea == devices[i].isFrontFacing)
            {
                index = i;
                break;
            }
        }
        string name = devices[index].name;
        // Requested at photoImg's size and 12 frames per second. The device may deliver another
        // size, and Take and Save then use that size.
        tex = new WebCamTexture(name, photoImg.width, photoImg.height, 12);
        tex.Play();
        photoImg.enabled = true;
        photoImg.mainTexture = tex;
        ShowCamera();
    }

	public override void Show ()
	{
        if (CanCam())
        {
            // The buttons stay hidden until the preview starts. With no camera the form is not
            // shown at all.
            objBtns.gameObject.SetActive(false);
            base.Show();
            BeginCamera();
        }
	}
	
    protected override void Init()
    {
        // The back sprite is 2 units wider than the normal screen width.
        backSprite.width = normalScreenWidth + 2;
        lineTrans = lineImg.transform;
        lineTrans.localPosition = Vector3.zero;
        objBtns.gameObject.SetActive(false);

        iphoneImg.enabled = false;
        androidImg.enabled = true;
        photoImg = androidImg;
        base.Init();
    }

    private void ShowCamera()
    {
        objBtns.gameObject.SetActive(true);        
        lineImg.enabled = false;
        scaleObj.SetActive(false);

        btnArr[0].SetActive(true);
        btnArr[1].SetActive(true);
        btnArr[2].SetActive(false);
        btnArr[3].SetActive(false);
    }
}
