/*
 * Shows a timed result popup for a gift pack: it fills the titles from s4 and the description from
 * s5, lays out the slot transforms by tool count, fills the item slots, and then hides itself
 * after the given number of seconds through a coroutine. The close button hides it early.
 */
using UnityEngine;
using System.Collections;

public class UIFrmLibaoRet : UIFrmBase {
    [SerializeField]
    private UILibaoItem[] ItemArr;
    [SerializeField]
    private Transform[] allTrans;
    /// <summary>
    /// Horizontal positions for the five-slot, three-slot and one-slot layouts.
    /// </summary>
    private float[] posxArr3 = new float[] { -140,-70,0,70,140};
    private float[] posxArr2 = new float[] { -90,0,90};
    private float[] posxArr1 = new float[] { 0};
    [SerializeField]
    private UILabel[] txtTitle;
    [SerializeField]
    private UILabel txtDes;
    public void Show(Login_InputInfo libao, float time)
    {
        foreach (UILibaoItem ite in ItemArr)
        {
            ite.Init();
        }

        if (libao != null)
        {
            base.Show();
            foreach (UILabel item in txtTitle)
            {
                item.text = libao.s4;
            }
            txtDes.text = libao.s5;
            foreach (Transform item in allTrans)
            {
                item.gameObject.SetActive(false);
            }
            // A null tool list counts as zero tools.
            int toolLen = libao.tools != null ? libao.tools.Count : 0;
            // One tool shows one centred slot; two tools show three slots at -90, 0 and 90; any
            // other count, zero included, shows five slots from -140 to 140, so allTrans needs at
            // least five entries.
            if (toolLen == 1)
            {
                for (int i = 0; i < 1; i++)
                {
                    allTrans[i].gameObject.SetActive(true);
                    allTrans[i].localPosition = new Vector3(posxArr1[i], 50, 0);
                }
            }
            else if (toolLen == 2)
            {
                for (int i = 0; i < 3; i++)
                {
                    allTrans[i].gameObject.SetActive(true);
                    allTrans[i].localPosition = new Vector3(posxArr2[i], 50, 0);
                }
            }
            else {
                for (int i = 0; i < 5; i++)
                {
                    allTrans[i].gameObject.SetActive(true);
                    allTrans[i].localPosition = new Vector3(posxArr3[i], 50, 0);
                }
            }
            
            if (libao.tools != null)
            {
                for (int i = 0; i < ItemArr.Length && i < libao.tools.Count; i++)
                {
                    ItemArr[i].Show(libao.tools[i]);
                }
            }
            // The time is in seconds, and each Show starts its own timer.
            StartCoroutine(laterHide(time));
        }
    }
    IEnumerator laterHide(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }
    public void close_click()
    {
        Hide();
    }
}
