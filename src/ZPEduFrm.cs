/*
 * Bet-amount picker: labels show three amounts in 万, toggles choose one, and the panel slides in
 * and out with a tween. GetCurrEdu reads the first toggle that is on.
 */
using UnityEngine;

public class ZPEduFrm : MonoBehaviour {

    [SerializeField]
    private UIToggle[] currTog;
    [SerializeField]
    private UILabel[] LBcurrvalArr;
    [SerializeField]
    private TweenTransform tw;

    /// <summary>
    /// Default amounts; SetEdu replaces the array and relabels.
    /// </summary>
    private int[] valArr = new int[3] { 1 , 5 , 10 };
    private int initCount = 0;
    public GameObject eduObj;

	// Use this for initialization
	void Start () {
        SetEdu(valArr);
        Hide();
	}

    /// <summary>
    ///显示面板并将当前index帖子为选中状态
    /// </summary>
    /// <param name="index">选中项</param>
    public void Show(int index)
    {
        eduObj.SetActive(true);
        tw.PlayForward();
        // Clearing onFinished keeps a pending hide's onEnd from deactivating the panel after it
        // reopens.
        tw.onFinished.Clear();
        currTog[index].value = true;
    }

    public void Show()
    {
        eduObj.SetActive(true);
        tw.PlayForward();
        tw.onFinished.Clear();
    }

    public void Hide()
    {
        // The first valArr.Length calls (3 by default) only count and return; Start's own call is
        // one of them.
        if (initCount < valArr.Length)
        {
            initCount++;
            return;
        }

        
        // Plays the tween backwards and deactivates the panel in onEnd once it finishes.
        if (eduObj.activeSelf)
        {
            tw.onFinished.Clear();
            tw.onFinished.Add(new EventDelegate( onEnd));
            tw.PlayReverse();
        }
    }

    public void onEnd() {
        eduObj.SetActive(false);
    }

    /// <summary>
    /// 设置投注额
    /// </summary>
    /// <param name="val">3个整型数  单位是万  低中高三个额度</param>
    public void SetEdu(int[] val)
    {
        valArr = val;
        // LBcurrvalArr needs at least as many labels as val has entries.
        int count = valArr.Length;
        for (int i = 0; i < count; i++)
        {
            LBcurrvalArr[i].text = valArr[i] + "万";
        }
    }

    /// <summary>
    /// 获取当前投注额
    /// </summary>
    /// <returns>整型数</returns>
    public int GetCurrEdu()
    {
        int count = currTog.Length;
        for (int i = 0; i < count; i++)
        {
            if (currTog[i].value)
            {
                return valArr[i];
            }
        }
        // With no toggle on, the first amount is returned.
        return valArr[0];
    }

    /// <summary>
    /// 面板是否可见
    /// </summary>
    public bool isVisible
    {
        get
        {
            return eduObj.activeSelf;
        }
    }
}
