/*
 * Shows a chat bubble until five seconds after the latest text. ShowTxt sizes the background to
 * the label height plus 30 and resets the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class uichatboxItem : MonoBehaviour
{
    [SerializeField]
    UISprite backimg;
    [SerializeField]
    UILabel txt;
    float hideTime = 0;
    void Awake () {
        this.gameObject.SetActive(false);
	}
   
    bool flgani = false;
    /// <summary>
    /// 显示文本
    /// </summary>
    public void ShowTxt(string val)
    {
        this.gameObject.SetActive(true);
        txt.text = val;
        backimg.height = txt.height + 30;
        hideTime = 5f;
        
          UIManage.Self.StartCoroutine(laterHide());
    }
    /// <summary>
    /// flgani keeps only one countdown running, hosted on UIManage.Self. Repeated calls only reset
    /// hideTime.
    /// </summary>
    IEnumerator laterHide()
    {
        if (!flgani)
        {
            flgani = true;
            while (hideTime>0 )
            {
                yield return new WaitForSeconds(0.5f);
                hideTime -= 0.5f;
            }
            flgani = false;
            this.gameObject.SetActive(false);
        }
    }
}
