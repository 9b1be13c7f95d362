/*
 * Shows the float (piao) choice buttons for a round and sends the chosen option to the server.
 * ShowPiao sets each button's text and renames the button to its option number. OnBtnClick reads
 * that name back and sends it with SendMsg_4_9.
 */
using UnityEngine;

public class UIPiaoFen : MonoBehaviour
{
    /// <summary>
    /// 漂分按钮集合
    /// </summary>
    [SerializeField]
    BtnList[] Abtnlist;

    /// <summary>
    /// Label caches filled lazily by ShowPiao from each button's first child; the array holds three
    /// slots.
    /// </summary>
    UILabel[] piaoBtn = new UILabel[3];


    public static UIPiaoFen Self = null;
	// Use this for initialization
	void Start () 
	{
        Self = this;
        Self.gameObject.SetActive(false);
        if (Abtnlist != null)
        {
            for (int i = 0; i < Abtnlist.Length; i++)
            {
                UIEventListener.Get(Abtnlist[i].GbtnList).onClick += OnBtnClick;
            }
        }
	}
	
    /// <summary>
    /// The button name is parsed as a byte. ShowPiao names the buttons "1" to "3", and a name of
    /// "0" is sent as option 1. After the choice, the countdown hides and the panel closes.
    /// </summary>
    private void OnBtnClick(GameObject go)
    {
        byte index = byte.Parse(go.name);
        if (index == 0)
        {
            GameMsg.Self.SendMsg_4_9(3, 1);
        }
        else
        {
            GameMsg.Self.SendMsg_4_9(3, index);
        }
        uiDaojishi.Self.Hide();
        ShowPiao(false,0);
    }

    /// <summary>
    /// 回合结束关闭界面
    /// </summary>
    public void EndPiaoFen()
    {
        GameMsg.Self.SendMsg_4_9(3, 1);
        gameObject.SetActive(false);
    }

    /// <summary>
    ///  显示加倍
    /// </summary>
    /// <param name="piaomax"></param>
    public void ShowPiao(bool bisShow, byte piaomax)
    {
        int showType = 0;
        if (Abtnlist != null)
        {
            for (int i = 0; i < Abtnlist.Length; i++)
            {
                if (piaoBtn[i] == null)
                {
                    piaoBtn[i] = Abtnlist[i].GbtnList.transform.GetChild(0).gameObject.GetComponent<UILabel>();
                }
                if (piaoBtn[i] != null)
                {
                    if (i == 0)
                    {
                        showType = 1;
                        piaoBtn[i].text = GameString.cnString.Sf_BuPiao;
                    }
                    else if (i == 1)
                    {
                        showType = 2;
                        piaoBtn[i].text = GameString.cnString.Sf_Piao + " "+ (piaomax - 1);
                    }
                    else
                    {
                        piaoBtn[i].text = GameString.cnString.Sf_Piao + " " + piaomax;
                        showType = 3;
                    }
                }
                Abtnlist[i].GbtnList.name = showType.ToString();
            }
        }
        gameObject.SetActive(bisShow);
    }
}

[System.Serializable]
class BtnList
{
    /// <summary>
    /// Button object whose first child carries the UILabel that ShowPiao writes to.
    /// </summary>
    public GameObject GbtnList;
    public int Piaobei;
}
