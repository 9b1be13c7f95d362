/*
 * Places one coloured player marker on the map at the player's posV2 and gives it the next drawing
 * depth from a counter shared by all markers.
 */
using UnityEngine;
public class LbsPlayerItem : MonoBehaviour
{
    [SerializeField]
    private UISprite bg;
    public int ItemType;
    public void InitItem(int type, MyLBSFrind temp)
    {
        if (temp == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);
        this.gameObject.transform.localPosition = temp.posV2;
        ItemType = type;

        // Depths run from 10 to 180, so later markers draw above earlier ones; once 180 has been
        // handed out, the next call restarts at 10.
        if (pointdepth > 180)
        {
            pointdepth = 10;
        }
        this.bg.depth = pointdepth++;
       
        // Type 1 colours by sex (1 gets Color_Nan), type 2 by QPSVIP (0 gets Color_Nan), and type
        // 3 always uses Color_Nv; any other type keeps the current colour.
        if (type == 1)
        {
            if (temp.sex == 1)
            {
                bg.color = dataStore.Color_Nan;
            }
            else
            {
                bg.color = dataStore.Color_Nv;
            }
        }
        else if (type == 2)
        {
            if (temp.QPSVIP == 0)
            {
                bg.color = dataStore.Color_Nan;
            }
            else
            {
                bg.color = dataStore.Color_Nv;
            }
        }
        else if (type == 3)
        {
            bg.color = dataStore.Color_Nv;
        }
    }
    private static int pointdepth = 10;
}
