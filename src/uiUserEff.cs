/*
 * Plays a thrown-item effect between two seats. Play maps itemid to a flying object and an effect
 * object in objArr, grows the flying object and tweens it from transSend to tRec. After 0.7 s,
 * laterani shows the effect at tRec, fades and raises meilFen if given, and hides everything when
 * done.
 */
using UnityEngine;
using System.Collections;

public class uiUserEff : MonoBehaviour 
{
    [SerializeField]
    GameObject[] objArr;
    public Transform transRec;
    public Transform transSend;
	public UILabel piaofen; 
	public void Play(Transform tRec, int itemid,UILabel meilFen)
	{
		int nid = -1;
		int nsid = 2;
		bool isFrame = true;
		
		Hide ();

		// Item 5 uses entries 0 and 2 with no frame animation, item 6 uses 1 and 3, and item 4
		// uses 4 and 5; any other id stops after Hide.
		if (itemid == 5)
		{
			nid = 0;
			nsid = 2;
			isFrame=false;
		}
		else if( itemid == 6 )
        {
            nid = 1;
            nsid = 3;
        }
        else if (itemid == 4)
        {
            nid = 4;
            nsid = 5;
        }
        if(nid > -1)
        {
            objArr[nid].SetActive(true);
			objArr[nid].transform.localPosition = Vector3.zero;
			objArr[nid].transform.localScale = new Vector3(0.1f,0.1f,0.1f);
			objArr[nsid].transform.position = tRec.position;
			
			TweenScale.Begin(objArr[nid],0.3f,new Vector3(1f,1f,1f));
			TweenTransform tw = TweenTransform.Begin(objArr[nid], 0.4f, transSend, tRec);
			// The 0.3 s delay lets the scale tween finish before the 0.4 s flight, and laterani
			// waits the 0.7 s sum.
			tw.delay = 0.3f;
            SoundHelper.Self.PlaySound("eMove");
			
				
			if(meilFen!=null)
			{
				meilFen.gameObject.SetActive(false);
				meilFen.transform.localPosition = Vector3.zero;
				meilFen.alpha = 1f;
			}
			StartCoroutine (laterani(nid,nsid,isFrame,meilFen));
			
        }
	}
	
	IEnumerator laterani(int obj, int eff,bool isframe,UILabel meilFen)
	{
		yield return new WaitForSeconds (0.7f);
		Hide ();
		objArr [eff].SetActive (true);
		if (meilFen != null) 
		{
			meilFen.gameObject.SetActive (true);
			TweenAlpha.Begin (meilFen.gameObject,1,0);
            TweenPosition.Begin(meilFen.gameObject, 1, new Vector3(0, 40, 0));
		}
        
        
		if(!isframe)
		{
            SoundHelper.Self.PlaySound("eFlower");
			yield return new WaitForSeconds(1f);
			Hide();
		}
		else
		{
            SoundHelper.Self.PlaySound("eEgg");
			UITexture anitexture=objArr[eff].GetComponentInChildren<UITexture>();
            int flame=0;
            float x = 0;
			float y = 0.5f;
			// Steps a 4 x 2 sprite sheet of 0.25 x 0.5 cells: frames 1 to 4 at y = 0.5 with x = 0,
			// 0.25, 0.5 and 0.75, then frames 5 to 8 at y = 1. That takes 8 x 0.15 = 1.2 s,
			// followed by a 0.3 s pause.
			while(flame<8)
			{
				anitexture.uvRect=new Rect(x,y,0.25f,0.5f);
				flame++;
                if (flame == 4)
                {
                    y=1;
					x=0;
				}
				else
				{
					x+=0.25f;
				}
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.3f);
			Hide();
		}
	}
	public void Hide()
	{
		foreach(GameObject obj in objArr)
		{
			obj.SetActive(false);
		}
		// piaofen must be assigned, since Hide runs at the start of every Play.
		this.piaofen.gameObject.SetActive (false);
	}
}
