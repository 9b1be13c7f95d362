/*
 * Shows a message label, then hides the frame after stoptime one-second waits; an empty message
 * only shows the frame, without new text or a timer.
 */
using UnityEngine;
using System.Collections;

public class AllSuccesTips : UIFrmBase {

	[SerializeField]
	private UILabel lbtip;

	private int stopTime=10;

	public void Show (string val,int stoptime) {
		base.Show();

		if(val==string.Empty)
		{
			return ;
		}

		lbtip.text=val;
		stopTime=stoptime;

		StartCoroutine (timer ());
	}

	IEnumerator timer()
	{
		int temp=0;
		while(temp<stopTime)
		{
			yield return new WaitForSeconds(1);
			temp++;
		}

		Hide ();
	}

	

	public void btnClose()
	{
		Hide();
	}
}
