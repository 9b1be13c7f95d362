/*
 * One selectable avatar in the head-editing frame, holding a 1-based head id and reporting it back
 * when picked.
 */
using UnityEngine;

public class headImgItem : MonoBehaviour
{
    private int headid;
    private UIFrmEditHead frmhead;

    [SerializeField]
    private UITexture headImg;
    [SerializeField]
    private UIToggle checkBox;
    public void SetInit(UIFrmEditHead frm, int head) {
        // The slot index is zero-based, so slot 0 loads head image "1".
        headid = head+1;
        frmhead = frm;
        headImg.mainTexture = ResHelper.Self.GetHeadImg(headid.ToString());
    }

    public void sm_item_click() {
        // The toggle also fires when it is turned off, so only the checked state reports.
        if(checkBox.value)
            frmhead.SetHeadEdit(headid);
    }

}
