/*
 * Room list frame. The first Show parks the scroll panel half a screen plus 100 units to the right
 * and shifts the clip offset back so the clip region stays over the screen. After 0.5 s it
 * restricts the scroll view within its bounds and marks the animation as played. ShowLock darkens
 * rooms 1 to 3 and remembers their colors so reColor can restore them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFrmRoom : UIFrmBase
{
    [SerializeField]
    private GameObject[] roomItem;
    private UIScrollView dpanel;
    protected override void Init()
    {
        base.Init();

        dpanel = GetComponent<UIScrollView>();
        tranSelf.localPosition = Vector3.zero;
        panel.clipOffset = Vector3.zero;
        // The clip covers the whole reference screen at zero offset.
        panel.clipRange = new Vector4(0, 0, UIFrmBase.normalScreenWidth, UIFrmBase.normalScreenHeight);

		if(GameConfig.showSmallGame)
			roomItem[4].SetActive(true);
		else 
			roomItem[4].SetActive(false);
    }
    public void sm_roomItem0()
    {
        UIManage.Self.ShowRoomInfo(0);
    }
    public void sm_roomItem1()
    {
        UIManage.Self.ShowRoomInfo(1);
    }
    public void sm_roomItem2()
    {
        UIManage.Self.ShowRoomInfo(2);
    }
    public void sm_roomitem3()
    {
        UIManage.Self.ShowUIFrmCharteredRoom();
    }

    public void sm_PlayRoomClick() {
        UIManage.Self.GetFrm<UIFrmPlayRoom>().Show();
    }

    int IsPlayedAnimation = 0;
    /// <summary>
    /// Moves the panel off to the right whenever the frame is hidden, but never starts laterShow or
    /// sets IsPlayedAnimation.
    /// </summary>
    public void Show(bool val) {
        if (!Visible)
        {
            // With a reference 1280 wide, MoveX is 1280 / 2 + 100 = 740.
            int MoveX = (UIFrmBase.normalScreenWidth / 2 + 100);
            tranSelf.localPosition = new Vector3(MoveX, 0, 0);
            panel.clipOffset = new Vector2(-MoveX, 0);
        }
        base.Show();

    }

    public override void Show()
    {
        bool IsShowTmp = false;
        if (!Visible && IsPlayedAnimation == 0)
        {
            int MoveX = (UIFrmBase.normalScreenWidth / 2 + 100);
            tranSelf.localPosition = new Vector3(MoveX, 0, 0);
            panel.clipOffset = new Vector2(-MoveX, 0);
            IsShowTmp = true;
        }
        base.Show();
        if (IsPlayedAnimation == 0 && IsShowTmp)
        {
            StartCoroutine(laterShow());
        }
    }
    public void ShowLock(bool val)
    {
        if (val)
        {
            setItemAlpha(roomItem[1].transform);
            setItemAlpha(roomItem[2].transform);
            setItemAlpha(roomItem[3].transform);
        }
        else
        {
            reColor();
        }
    }
    private void setItemAlpha(Transform t)
    {
        UISprite sp= t.GetComponent<UISprite>();
        if (sp != null)
        {
            spriteList.Add(sp);
            colorList.Add(sp.color);
            // Subtracts 0.6 from each RGB channel and keeps alpha, so white becomes 0.4 grey.
            sp.color = sp.color - new Color(0.6f, 0.6f, 0.6f, 0);
        }
        int len = t.childCount;
        for (int i = 0; i < len; i++)
        {
            // Recurses depth first, so every sprite under the item is darkened and recorded.
            setItemAlpha(t.GetChild(i));
        }
    }
    List<UISprite> spriteList = new List<UISprite>();
    List<Color> colorList = new List<Color>();
    private void reColor()
    {
        int len = spriteList.Count;
        if (len > 0)
        {
            for (int i = 0; i < len; i++)
            {
                // The two lists are parallel: index i holds a sprite and the color it had before
                // darkening.
                spriteList[i].color = colorList[i];
            }
            spriteList.Clear();
            colorList.Clear();
        }
    }
    IEnumerator laterShow()
    {
        yield return new WaitForSeconds(0.5f);
        dpanel.RestrictWithinBounds(false);
        IsPlayedAnimation = 1;
    }
}
