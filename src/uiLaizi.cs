/*
 * Singleton panel that hides itself in Start and, in Show, sets its Majiang tile to the first
 * value of lzArr and hands both lists to SetLaizi.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiLaizi : MonoBehaviour 
{
	private static uiLaizi self = null;
	public static uiLaizi Self
	{
		get{return self;}
	}

	[SerializeField]
	private Majiang laizi;

	void Start ()
	{
		if(self==null)
		{
			self = this;
		}

	    Init();	
	}
	
    public void Init()
    {
		this.gameObject.SetActive(false);
    }

    public void Show(List<byte> lzArr, List<byte> gangArr)
    {
        this.gameObject.SetActive(true);
        // lzArr must hold at least one element.
        laizi.PaiVal = lzArr[0];
        laizi.SetLaizi(lzArr, gangArr);
    }
}
