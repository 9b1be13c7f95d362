/*
 * Places map markers for nearby players, posts and activities, and reuses them by kind instead of
 * destroying them. ShowPoint skips any entry farther away than the distance allowed at the current
 * zoom. It redraws an entry that already owns a marker; otherwise Addpoint takes a free marker for
 * the entry's Type (1, 2 or 3) or instantiates a new prefab. MapItemsAdd(type) later returns every
 * marker held by that kind's list to its pool and empties the list. The points list keeps every
 * marker ever created, so HidePoint can blank all of them in one pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapItems : MonoBehaviour {

    /// <summary>
    /// Single instance reached through Self; the first Awake sets it and later instances leave it
    /// unchanged.
    /// </summary>
    private static MapItems self;

    /// <summary>
    /// Separate marker that ShowPos moves and Show hides; it is not pooled.
    /// </summary>
    [SerializeField]
    private GameObject posarr;
    [SerializeField]
    private Transform PointsTran;

    /// <summary>
    /// Free markers per entry Type: mapitems1 for 1, mapitems2 for 2, mapitems3 for 3. Only
    /// MapItemsAdd(type) fills them and only Addpoint drains them.
    /// </summary>
    private List<LbsPlayerItem> mapitems1 = new List<LbsPlayerItem>();
    private List<LbsPlayerItem> mapitems2 = new List<LbsPlayerItem>();
    private List<LbsPlayerItem> mapitems3 = new List<LbsPlayerItem>();

    /// <summary>
    /// Every marker addpoint has ever created, in creation order, whether pooled or in use; nothing
    /// removes from it.
    /// </summary>
    private List<LbsPlayerItem> points = new List<LbsPlayerItem>();

    public static MapItems Self
    {
        get
        {
            return self;
        }
    }


    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
    }


    public void Show()
    {
        posarr.SetActive(false);
    }

    public void ShowPos(Vector3 posv3,float dis)
    {
        // Beyond the distance allowed at the current zoom, the marker is hidden and its position
        // is left unchanged.
        if (dis > UiFrmNewLBS.GetDistanceByzoom())
        {
            posarr.SetActive(false);
            return;
        }
        posarr.SetActive(true);
        posarr.transform.localPosition = posv3;
    }

    public void ShowPoint(MyLBSFrind val)
    {
        if(val.distance > UiFrmNewLBS.GetDistanceByzoom())
        {
            return;
        }

        // An entry that already has a marker only needs its screen position recomputed from my
        // coordinates, the zoom factor and the screen width before it is redrawn.
        if (val.MapPoint == null)
        {
            Addpoint(val);
        }
        else
        {
            val.posV2 = val.jwToxs(float.Parse(UiFrmNewLBS.MyPosx), float.Parse(UiFrmNewLBS.MyPosy), UiFrmNewLBS.lbsMapBeishu(), UIFrmBase.normalScreenWidth);
            val.showpoint();
        }      
    }


    /// <summary>
    /// Takes the first free marker from the pool matching val.Type and falls back to addpoint when
    /// that pool is empty. A Type other than 1, 2 or 3 gets no marker at all.
    /// </summary>
    void Addpoint(MyLBSFrind val)
    {
        val.posV2 = val.jwToxs(float.Parse(UiFrmNewLBS.MyPosx), float.Parse(UiFrmNewLBS.MyPosy), UiFrmNewLBS.lbsMapBeishu(), UIFrmBase.normalScreenWidth);
        if (val.Type == 1)
        {
            if(mapitems1 != null && mapitems1.Count > 0)
            {
                val.MapPoint = mapitems1[0];
                mapitems1.RemoveAt(0);
                val.showpoint();
            }
            else
            {
                addpoint(val);
            }
        }
        else if (val.Type == 2)
        {
            if (mapitems2 != null && mapitems2.Count > 0)
            {
                val.MapPoint = mapitems2[0];
                mapitems2.RemoveAt(0);
                val.showpoint();
            }
            else
            {
                addpoint(val);
            }
        }
        else if (val.Type == 3)
        {
            if (mapitems3 != null && mapitems3.Count > 0)
            {
                val.MapPoint = mapitems3[0];
                mapitems3.RemoveAt(0);
                val.showpoint();
            }
            else
            {
                addpoint(val);
            }
        }
    }


    void addpoint(MyLBSFrind val)
    {
        GameObject obj;
        // Scale is reset to 1 after parenting because assigning transform.parent keeps the world
        // scale and so changes the local scale.
        obj = Instantiate(Resources.Load("UIPrefabs/LbsPlayerItem")) as GameObject;
        obj.transform.parent = PointsTran.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);
        val.posV2 = val.jwToxs(float.Parse(UiFrmNewLBS.MyPosx), float.Parse(UiFrmNewLBS.MyPosy), UiFrmNewLBS.lbsMapBeishu(), UIFrmBase.normalScreenWidth);
        LbsPlayerItem item = obj.GetComponent<LbsPlayerItem>();
        item.InitItem(val.Type, null);
        MapItemsAdd(val.Type,item);                //增加到所有点队列
        val.MapPoint = item;
        val.showpoint();
    }


    /// <summary>
    /// Blanks every created marker, pooled or in use, with InitItem(0, null); the entries keep
    /// their MapPoint references.
    /// </summary>
    public void HidePoint()
    {
        for (int i = 0; i < points.Count; i++)
        {
            points[i].InitItem(0, null);
        }
    }



    /// <summary>
    /// Returns to the type's pool every marker held by the matching list (1 MyLBSFrindlist, 2
    /// MyQPSlist, 3 MyHDlist), then clears that list. Entries without a marker are dropped with the
    /// list. This is the only way markers reach the pools, so it has to run before the list is
    /// refilled.
    /// </summary>
    public void MapItemsAdd(int type)
    {
        if (type == 1)
        {
            for (int i = 0; i < MyLBSFrind.MyLBSFrindlist.Count; i++)
            {
                if (MyLBSFrind.MyLBSFrindlist[i].MapPoint != null)
                {
                    mapitems1.Add(MyLBSFrind.MyLBSFrindlist[i].MapPoint);
                }
            }
            MyLBSFrind.MyLBSFrindlist.Clear();
        }
        else if (type == 2)
        {
            for (int i = 0; i < MyLBSFrind.MyQPSlist.Count; i++)
            {
                if (MyLBSFrind.MyQPSlist[i].MapPoint != null)
                {
                    mapitems2.Add(MyLBSFrind.MyQPSlist[i].MapPoint);
                }
            }
            MyLBSFrind.MyQPSlist.Clear();
        }
        else if (type == 3)
        {
            for (int i = 0; i < MyLBSFrind.MyHDlist.Count; i++)
            {
                if (MyLBSFrind.MyHDlist[i].MapPoint != null)
                {
                    mapitems3.Add(MyLBSFrind.MyHDlist[i].MapPoint);
                }
            }
            MyLBSFrind.MyHDlist.Clear();
        }
    }

    void MapItemsAdd(int type,LbsPlayerItem val)
    {
        points.Add(val);
    }

}
