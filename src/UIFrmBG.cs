/*
 * Full-screen background frame. Init sizes each bgTexture, and Show toggles the logo, with the
 * parameterless Show hiding it.
 */
using UnityEngine;


public class UIFrmBG : UIFrmBase
{

    [SerializeField]
    private UITexture[] bgTexture;

    [SerializeField]
    private UITexture logo;

    protected override void Init()
    {
        base.Init();
        tranSelf.localPosition = Vector3.zero;
        tranSelf.localScale = new Vector3(1f, 1f, 1f);
        // Each texture covers half the screen width plus 2, so a width of 1280 gives 642.
        int w = normalScreenWidth/2 + 2;
        foreach (UITexture tex in bgTexture)
        {
            tex.width =  w;
            tex.height = normalScreenHeight + 2;
        }
    }

    public void Show(bool showlg)
    {
        logo.gameObject.SetActive(showlg);
        base.Show();
    }

    public override void Show()
    {
        Show(false);
    }

}
