/*
 * Login dialog with a dropdown of up to four saved accounts. Picking an account fills the name and
 * password inputs. OK reconnects and logs in only when the name differs from the first saved
 * account or the socket is down. isShowArr tracks whether the dropdown is open, and ShowArr
 * toggles it, turning the input colliders off while it is open.
 */
using UnityEngine;
using LitJson;

public class UIFrmLogin : UIFrmBase
{
    [SerializeField]private UIInput txtName, txtPwd;
    [SerializeField]
    private GameObject[] itemArr;
    [SerializeField]
    private UISprite uiArrBack;
    [SerializeField]
    private UITexture[] uiHeadImg;
    [SerializeField]
    private UILabel[] uiNickArr;
    [SerializeField]
    private UILabel[] uiUnameArr;
    /// <summary>
    /// Starts true, so the first Show collapses the list and sets this flag to false.
    /// </summary>
    private bool isShowArr = true;
    public void ShowArr()
    {
        if (!isShowArr)
        {
            int cot = MessageLogic.AccountList.AccountList.Count;
            // Only four rows exist, so any accounts past the fourth are not listed.
            if (cot > 4)
                cot = 4;
            // With no saved accounts the list stays closed and isShowArr keeps its value.
            if (cot > 0)
            {
                for (int i = 0; i < cot; i++)
                {
                    itemArr[i].SetActive(true);
                    uiHeadImg[i].mainTexture = ResHelper.Self.GetHeadImg(MessageLogic.AccountList.AccountList[i].head);
                    uiNickArr[i].text = MessageLogic.AccountList.AccountList[i].nick;
                    uiUnameArr[i].text = MessageLogic.AccountList.AccountList[i].userid;
                }
                uiArrBack.gameObject.SetActive(true);
                // The background grows by 60 per row plus 10, so three accounts give a height of
                // 190.
                uiArrBack.height = 10 + 60 * cot;
                isShowArr = !isShowArr;
                // The input colliders stay off until the list closes again.
                txtName.collider.enabled = false;
                txtPwd.collider.enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                itemArr[i].SetActive(false);
            }
            uiArrBack.gameObject.SetActive(false);
            isShowArr = !isShowArr;
            txtName.collider.enabled = true;
            txtPwd.collider.enabled = true;
        }
        try
        {
			// Any exception from this call is swallowed, so the toggle above is not affected.
			velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "QieHuan num_" + MessageLogic.AccountList.AccountList.Count);
		}catch(System.Exception){}
    }
    string lastUID = string.Empty;
    public void sm_close_click()
    {
        Hide();
    }
    public void sm_OK_click()
    {
        // lastUID is the first saved account captured by Show(); the same name on a live
        // connection skips a new login.
        if (!lastUID.Equals(txtName.value) || !MessageManage.IsConnected)
        {
            //检查网络是否连接
            MessageLogic.CloseSocket();
            MessageLogic.m_LoginState = 0;

            MessageLogic.Login_server(txtName.value, txtPwd.value);
        }
        Hide();
    }
    public void sm_More_click()
    {
        ShowArr();
    }
    public void sm_Item0_click()
    {
        Show(0);
    }
    public void sm_Item1_click()
    {
        Show(1);
    }
    public void sm_Item2_click()
    {
        Show(2);
    }
    public void sm_Item3_click()
    {
        Show(3);
    }

    public void Show(int idx)
    {
        // An index of -1 leaves the inputs as they are.
        if(idx>-1){
            txtName.value  = MessageLogic.AccountList.AccountList[idx].userid;
            txtPwd.value = MessageLogic.AccountList.AccountList[idx].pwd;
        }
        if (isShowArr) {
            ShowArr(); 
        }

        base.Show();
    }

    public override void Show()
    {
        if (MessageLogic.AccountList.AccountList.Count > 0)
        {
            lastUID = MessageLogic.AccountList.AccountList[0].userid;
        }
        else
        {
            lastUID = string.Empty;
        }
        if(MessageLogic.AccountList.AccountList.Count>0)
            Show(0);
        else
            Show(-1);
    }
}
