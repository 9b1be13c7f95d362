/*
 * Base for every UI frame: it assigns panel depths by layer, tracks all frames in a static list,
 * shares one full-screen backdrop collider among frames, and raises one-shot show and hide events.
 * SetParent places a frame and calls Init, which must run before Show or Hide because it caches
 * objSelf and tranSelf and registers the frame. Showing a frame outside the Normal layer hides the
 * other frames in its layer. Hiding the frame that owns the backdrop moves it under the highest
 * remaining frame that uses one.
 */
using UnityEngine;
using System.Collections.Generic;
using static ConstString;

//窗体动画完成回调
public delegate void UIFrmDone();

public class UIFrmBase : MonoBehaviour 
{
    protected const float AniTime = 0.1f;//动画时间

    public event UIFrmDone eventFrmShow;//显示通知
    public event UIFrmDone eventFrmHide;//隐藏通知

    [SerializeField]
    private UILayer uilayer = UILayer.Game;

    protected UIPanel panel;

    protected GameObject objSelf;
    protected Transform tranSelf;

    byte anistate = 0;//动画状态 0 默认 1 显示中 2隐藏中

    private bool haveInit = false;

    //obj 是否可以显示
    public bool Visible
    {
        get 
        {
            return objSelf.activeSelf;
        }
    }

    public bool haveBackCollider = true;//是否点击其他区域隐藏


    //前一个BackCollider深度

    private int frontBoxDepth = 0;
    /// <summary>
    /// Reference screen size used to size the backdrop sprite and its collider.
    /// </summary>
    public static int normalScreenWidth = 854;
    public static int normalScreenHeight = 480;

    private static List<UIFrmBase> AllFrmArr = new List<UIFrmBase>();//所有窗体 


    /// <summary>
    /// One backdrop shared by all frames; backObj is the frame it currently sits under.
    /// </summary>
    private static UIPanel backImg = null;
    private static GameObject backObj = null;

    /// <summary>
    /// Next free depth per layer, in the order BackGround, Normal, Game, Oper, MsgBox, OptTop; each
    /// counter advances as frames initialize.
    /// </summary>
    private static int[] depthArr = new int[] { 0, 200, 400, 600, 800, 1000 };

    /// <summary>
    /// Gives the frame's panel the next depth in its layer and each nested panel the following
    /// ones, then skips one more. The first Game frame with two child panels gets 400, 401 and 402,
    /// and the next Game frame starts at 404.
    /// </summary>
    private void setPanelDepth()
    {
        // 每个窗体层级占用200

        int arridx = 0;
        List<UIPanel> childArr = new List<UIPanel>();
        if (uilayer == UILayer.BackGround)
        {
            arridx = 0;
        }
        else if (uilayer == UILayer.Normal)
        {
            arridx = 1;
        }
        else if (uilayer == UILayer.Game)
        {
            arridx = 2;
        }
        else if (uilayer == UILayer.Oper)
        {
            arridx = 3;
        }
        else if (uilayer == UILayer.MsgBox)
        {
            arridx = 4;
        }
        else if (uilayer == UILayer.OptTop)
        {
            arridx = 5;
        }


        panel = objSelf.GetComponent<UIPanel>();
        panel.depth = depthArr[arridx]++;
        //找出非克隆的panel组件
        getPanelComp(tranSelf, childArr);


        for(int i=0;i<childArr.Count;i++)
        {
            childArr[i].depth = depthArr[arridx]++;
        }
         
        depthArr[arridx]++;
    }

    /// <summary>
    /// Collects panels depth-first. A node that also carries a UIFrmBase is left out, including the
    /// frame root itself, but its children are still searched.
    /// </summary>
    private void getPanelComp(Transform t, List<UIPanel> arr)
    {
        int count = t.childCount;
        Transform C = null;
        UIPanel panel = t.GetComponent<UIPanel>();
        UIFrmBase frm = t.GetComponent<UIFrmBase>();

        if (panel != null && frm == null)
        {
            arr.Add(panel);
        }

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                C = t.GetChild(i);
                getPanelComp(C,arr);
            }
        }
    }

    /// <summary>
    /// Runs once per instance; the frame ends inactive, so Visible stays false until Show.
    /// </summary>
    protected virtual void Init()
    {
        if(!haveInit)
        {
            haveInit = true;
            objSelf = gameObject;
            tranSelf = transform;
            setPanelDepth();
            if(!AllFrmArr.Contains(this))
            {
                AllFrmArr.Add(this);
            }
            objSelf.SetActive(false);
        }
    }

    public virtual void Show()
    {
        // Ignored when already visible or mid-show; showDone at the end of this call resets
        // anistate to 0.
        if(!Visible && anistate != 1)
        {
            anistate = 1;
            if(haveBackCollider)
            {
                //是否要加点击后消失
                if(backImg == null)
                {
                    AddBackCollider();
                    Resources.UnloadUnusedAssets();
                }

                backObj = objSelf;
                // Placing the backdrop one depth below this frame's panel lets it catch clicks
                // outside the frame.
                backImg.gameObject.SetActive(true);
                backImg.depth = panel.depth - 1;
            }
            if(uilayer != UILayer.Normal)
            {
                //隐藏之前窗体

                int tidx = AllFrmArr.Count - 1;
                UIFrmBase frm;
                // Walks the list from the end; Hide may have reordered it by depth.
                for (int i = tidx; i > -1; i--)
                {
                    frm = AllFrmArr[i];
                    if (frm != null && frm.uilayer == uilayer && frm != this)
                    {
                        frm.Hide();
                    }
                }
            }

            objSelf.SetActive(true);
            showDone();
        }
    }

    private void AddBackCollider()
    {
        GameObject backCollider = GameObject.Instantiate(Resources.Load("UIPrefabs/backCollider")) as GameObject;
        Transform t = backCollider.transform;
        t.parent = tranSelf.parent;
        t.localScale = new Vector3(1, 1, 1);
        t.localPosition = Vector3.zero;
        backImg = backCollider.GetComponent<UIPanel>();
  
        UISprite s = t.GetChild(0).GetComponent<UISprite>();
        s.width = normalScreenWidth + 5;
        s.height = normalScreenHeight + 5;

        BoxCollider bc = s.GetComponent<BoxCollider>();
        bc.size = new Vector3(s.width, s.height, 0);

    }

    public virtual void Hide()
    {
        bool tempIsfrmOk = false;
        if (Visible && anistate != 2)
        {
            anistate = 2;
            if (haveBackCollider && backObj == objSelf)
            {
                //如果前隐藏窗体是当前窗体，重新把背幕设置为其他需要显示的窗体
                AllFrmArr.Sort((UIFrmBase a, UIFrmBase b) =>
                {
                    return b.panel.depth - a.panel.depth;
                });
                for (int i = 0; i < AllFrmArr.Count; i++)
                {
                    if (AllFrmArr[i] != null && AllFrmArr[i].Visible && AllFrmArr[i] != this && AllFrmArr[i].haveBackCollider)
                    {
                        backObj = AllFrmArr[i].objSelf;
                        backImg.depth = AllFrmArr[i].panel.depth - 1;
                        backImg.gameObject.SetActive(true);
                        tempIsfrmOk = true;
                        break;
                    }
                }

                if (!tempIsfrmOk)
                {
                    backImg.gameObject.SetActive(false);
                }
            }

            hideDone();
        }
    }

    public virtual void DestroySelf()
    {
    }

    protected virtual void hideDone()
    {
        anistate = 0;
        // Handlers are cleared after firing, so each subscription gets one call and must be made
        // again for every hide.
        if (eventFrmHide != null)
            eventFrmHide();

        eventFrmHide = null;
        objSelf.SetActive(false);
    }

    protected virtual void showDone()
    {
        anistate = 0;
        if (eventFrmShow != null)
            eventFrmShow();

        eventFrmShow = null;

    }

    /// <summary>
    /// Resets local position and scale under the new root before Init, so depth assignment happens
    /// the first time a frame is parented.
    /// </summary>
    public void SetParent(Transform root)
    {
        if (tranSelf == null)
        {
            tranSelf = transform;
        }
        tranSelf.parent = root;
        tranSelf.localPosition = Vector3.zero;
        tranSelf.localScale = new Vector3(1, 1, 1);
        Init();
    }

}
