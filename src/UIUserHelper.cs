/*
 * Drives the page indicator of the swipeable help guide from the x position of the scrolling
 * content, and closes the guide when it is swiped past the last page.
 */
using UnityEngine;

public class UIUserHelper : UIFrmBase 
{
    [SerializeField]
    private UIToggle[] checkArr;
    [SerializeField]
    private Transform transPos;     //pos
    private int lastIndex=0;

    void Update()
    {
        // Each threshold bounds a page; for example, x = -1500 falls between -1000 and -2000 and
        // selects page 2. Beyond -3000 the guide hides.
        int index = 0;
        if (transPos.localPosition.x > -100)
            index = 0;
        else if (transPos.localPosition.x > -1000)
            index = 1;
        else if (transPos.localPosition.x > -2000)
        {
            index = 2;
        }
        else if (transPos.localPosition.x > -3000)
        {
            index = 3;
        }
        else
        {
            Hide();
        }

        // The toggle is only set when the page changes, not on every frame.
        if (index != lastIndex)
        {
            checkArr[index].value = true;
            lastIndex = index;
        }
    }

    public void sm_close_click()
    {
        Hide();
    }
}
