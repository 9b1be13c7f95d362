/*
 * Prize popup: shows one item icon chosen by prize ID and the amount won in 万.
 */
using UnityEngine;

public class ZPPrizeFrm : MonoBehaviour {

    public GameObject PrizeFrmObj;
    public GameObject[] items;
    public UILabel prize;

	// Use this for initialization
	void Start () {
        PrizeFrmObj.SetActive(false);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(false);
        }
	}

    public void setVisible(bool isVisible)
    {
        PrizeFrmObj.SetActive(isVisible);
    }

    /// <summary>
    /// Items are matched 1-based: ID 3 shows items[2] and hides the rest; an out-of-range ID hides
    /// them all.
    /// </summary>
    public void changeItemIcon(int id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (i + 1 == id)
            {
                items[i].SetActive(true);
            }
            else
            {
                items[i].SetActive(false);
            }
        }
    }

    public void setGold(int gold)
    {
        prize.text = gold+"万";
    }
}
