/*
 * A single tile object: it holds its value, its owner byte and a huase code, and drives how it
 * looks and where it sits. Setting PaiVal picks the mesh from ResHelper and works out huase from
 * value ranges. SetLaizi shows one of two marker objects and overrides huase. Input messages go
 * out through eventPai, and EventsEnable switches them off or on through the collider. Hiding the
 * tile with Visible = false runs Init, which puts every visual and logical field back to its
 * starting state so the object can be reused. The MoveTo and MoveBack methods either tween over
 * time or snap straight to the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Majiang : MonoBehaviour {
    [SerializeField]
    Renderer rendSelf;
    [SerializeField]
    MeshFilter meshSelf;
    [SerializeField]
    Transform rendTrans;
    [SerializeField]
    BoxCollider collSelf;
    [SerializeField]
    Transform tranSelf;
    [SerializeField]
    GameObject objSelf;
    [SerializeField]
    Animation aniSelf;

    /// <summary>
    /// Marker objects are created the first time SetLaizi needs them and parented under rendTrans.
    /// After that they are only toggled on or off. Init hides both.
    /// </summary>
    GameObject objPiziFlg;
    GameObject objLaiziFlg;

    /// <summary>
    /// Raised by the input handlers below with this tile and an MjOperType, and only when at least
    /// one handler is subscribed.
    /// </summary>
    public event MjClick eventPai;

    /// <summary>
    /// Stays 0xff until a caller assigns an owner.
    /// </summary>
    byte owner = 0xff;
    public byte Owner
    {
        get { return owner; }
        set { owner = value; }
    }

    public bool EventsEnable
    {
        // Input messages reach this object through its collider, so turning the collider off
        // silences every handler below.
        get { return collSelf.enabled; }
        set { collSelf.enabled = value; }
    }

    byte huase = 0;
    public byte Huase  
    { 
        get
        {
            // A nonzero huase is returned as cached, so 5, 6 or 8 set by SetLaizi or setHUA
            // survive here. Only 0 triggers a recompute from paiVal.
            if (huase > 0) return huase ;
            else
            {
                updateHuase();
                return huase;
            }
        }
    }

    /// <summary>
    /// PaiArr.ReColor skips any tile whose Huase is 8, so this keeps its current material through a
    /// recolour.
    /// </summary>
    public void setHUA()
    {
        huase = 8;
    }

    byte paiVal = 0;
    public byte PaiVal 
    {
        get { return paiVal; }
        // Setting a value always recomputes huase, which replaces any 5, 6 or 8 set earlier, and
        // swaps in the cached mesh for that value.
        set
        {
            paiVal = value;
            updateHuase();
            meshSelf.sharedMesh = ResHelper.Self.GetMjMesh(paiVal);
        }
    }

    /// <summary>
    /// Does nothing while hidden. lz is checked first, so a value in both lists gets the lz marker.
    /// A value in neither list leaves any current marker and huase unchanged.
    /// </summary>
    public void SetLaizi(List<byte> lz, List<byte> pz)
    {
        if (Visible)
        {
            if (lz.Contains(paiVal))
            {
                if (objPiziFlg != null)
                {
                    objPiziFlg.SetActive(false);
                }
                if (objLaiziFlg == null)
                {
                    objLaiziFlg = ResHelper.Self.GetMjFlg(1);
                    if (objLaiziFlg != null)
                    {
                        Transform tsf = objLaiziFlg.transform;
                        // Parenting under rendTrans makes the marker follow the selection offset
                        // and the flip set on the tile body.
                        tsf.parent = rendTrans;
                        tsf.localPosition = Vector3.zero;
                        tsf.localScale = new Vector3(1, 1, 1);
                        tsf.localRotation = Quaternion.identity;

                        // Matches the marker's layer to the tile's, so the same camera that draws
                        // the tile also draws the marker.
                        SetLayer(tsf, objSelf.layer);
                    }
                }
                else
                {
                    objLaiziFlg.SetActive(true);
                }
                huase = 5;
            }
            else if (pz.Contains(paiVal))
            {
                if (objLaiziFlg != null)
                {
                    objLaiziFlg.SetActive(false);
                }
                if (objPiziFlg == null)
                {
                    objPiziFlg = ResHelper.Self.GetMjFlg(0);
                    if (objPiziFlg != null)
                    {
                        Transform tsf = objPiziFlg.transform;
                        tsf.parent = rendTrans;
                        tsf.localPosition = Vector3.zero;
                        tsf.localScale = new Vector3(1, 1, 1);
                        tsf.localRotation = Quaternion.identity;

                        SetLayer(tsf, objSelf.layer);
                    }
                }
                else
                {
                    objPiziFlg.SetActive(true);
                }
                huase = 6;
            }
        }
    }

    /// <summary>
    /// Maps paiVal ranges to huase. For example, 0 to 7 gives 1, 12 gives 2, 25 gives 3, 40 gives
    /// 4, and 41 or more gives 0.
    /// </summary>
    private void updateHuase()
    {
        if (paiVal < 8)
        {
            huase = 1;
        }
        else if (paiVal < 19)
        {
            huase = 2;
        }
        else if (paiVal < 30)
        {
            huase = 3;
        }
        else if (paiVal < 41)
        {
            huase = 4;
        }
        else
        {
            huase = 0;
        }
    }

    bool isBack = false;
    public bool TurnRound
    {
        // Write-only. The rotation changes only when the value actually changes, which is why Init
        // sets the rotation directly as well.
        set
        {
            if (isBack != value)
            {
                isBack = value;
                if (isBack)
                {
                    rendTrans.localRotation = Quaternion.Euler(0, 0, -90);
                }
                else
                {
                    rendTrans.localRotation = Quaternion.Euler(0, -180, 90);
                }
            }
        }
    }

    bool isSelect = false;
    public bool ISelected
    {
        get
        {
            return isSelect;
        }
        // A selected tile's body moves by -0.06 on local z, and deselecting returns it to zero.
        set
        {
            if (isSelect != value)
            {
                isSelect = value;
                if (isSelect)
                {
                    rendTrans.localPosition = new Vector3(0, 0, -0.06f);
                }
                else
                {
                    rendTrans.localPosition = Vector3.zero;
                }
            } 
        }
    }

    public bool Visible
    {
        get { return objSelf.activeSelf; }
        // Hiding always runs Init, even if the tile was already hidden. Showing does not reset
        // anything.
        set 
        {
            if (objSelf.activeSelf != value)
            {
                objSelf.SetActive(value);
            }
            if (value == false)
            {
                Init();
            }
        }
    }

    bool is2D = false;
    public bool To2D
    {
        set 
        {
            Visible = value;
            is2D = value;
            if (value)
            {
                SetLayer(tranSelf, LayerMask.NameToLayer("2d"));
            }
        }
    }

    /// <summary>
    /// The handlers map input messages to MjOperType. Press, hover-over and drag-over map to Press.
    /// Release, hover-out and drag-out map to Release. Click and drop map to Click.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (eventPai != null)
        {
            eventPai(this, isPressed ? MjOperType.Press : MjOperType.Release);
        }
    }

    void OnDragOut()
    {
        if (eventPai != null)
        {
            eventPai(this, MjOperType.Release);
        }
    }

    void OnDragOver()
    {
        if (eventPai != null)
        {
            eventPai(this, MjOperType.Press);
        }
    }

    void OnDrop()
    {
        if (eventPai != null)
        {
            eventPai(this, MjOperType.Click);
        }
    }

    void OnHover(bool isOver)
    {
        if (eventPai != null)
        {
            eventPai(this, isOver ? MjOperType.Press : MjOperType.Release);
        }
    }

    void OnClick()
    {
        if (eventPai != null)
        {
            eventPai(this, MjOperType.Click);
        }
    }

	/// <summary>
	/// Sets the layer depth-first on the transform and all of its descendants.
	/// </summary>
	void SetLayer(Transform transform, int tolayer)
	{
		transform.gameObject.layer = tolayer;
		int childNum = transform.childCount;
		if(childNum>0)
		{
			for(int i=0;i<childNum;i++)
			{
				SetLayer(transform.GetChild(i),tolayer);
			}
		}
	}

    /// <summary>
    /// Showing the tile moves the whole hierarchy to the "3d" layer. Hiding it goes through Visible
    /// and therefore resets the tile.
    /// </summary>
    public bool To3D
    {
        set
        {
            Visible = value;
            if (value)
            {
                SetLayer(tranSelf, LayerMask.NameToLayer("3d"));
            }
        }
    }

    Vector3 initPos = Vector3.zero;
    bool bInit = false;
    /// <summary>
    /// Only the first assignment is kept and later sets are ignored. SetLocalPos overwrites the
    /// value unconditionally. Init and MoveBack(float) return the tile to this position.
    /// </summary>
    public Vector3 LocalPos
    {
        get { return initPos; }
        set
        {
            if (bInit == false)
            {
                bInit = true;
                initPos = value;
            }
        }
    }

    public void SetLocalPos(Vector3 pos)
    {
        initPos = pos;
    }

    public void SetParent(Transform p)
    {
        tranSelf.parent = p;
    }

    /// <summary>
    /// Restores the pose, hides the markers, clears the value, huase and selection, resets the
    /// material and disables input.
    /// </summary>
    void Init()
    {
        tranSelf.localPosition = initPos;
        tranSelf.localScale = new Vector3(1, 1, 1);
        tranSelf.localRotation = Quaternion.identity;

        aniSelf.enabled = false;

        if (objPiziFlg != null)
        {
            objPiziFlg.SetActive(false);
        }
        if (objLaiziFlg != null)
        {
            objLaiziFlg.SetActive(false);
        }

        rendTrans.localPosition = Vector3.zero;
        rendTrans.localRotation = Quaternion.Euler(0f, -180, 90);
        rendTrans.localScale = new Vector3(1, 1, 1);

        paiVal = 0;
        huase = 0;
        is2D = false;
        // rendTrans was just reset, so these setters at most update their flags.
        ISelected = false;
        TurnRound = false;
        ReColor();
        EventsEnable = false;
    }

    public void SetColor(MjColor col)
    {
        rendSelf.sharedMaterial = ResHelper.Self.GetMjMaterial(col);
    }

    public void ReColor()
    {
        rendSelf.sharedMaterial = ResHelper.Self.GetMjMaterial(MjColor.normal);
    }

    /// <summary>
    /// Only runs while visible. When benable is true, the coroutine freezes the animation after one
    /// clip length. Otherwise the Animation component stays enabled until Init.
    /// </summary>
    public void PlayAni(MjAni ani,bool benable = true)
    {
        if(this.Visible)
        {
            AnimationClip clip = ResHelper.Self.GetMjAni(ani);

            aniSelf.enabled = true;
            aniSelf.AddClip(clip, clip.name);
            aniSelf.Play(clip.name);

            if (benable)
            {
                StartCoroutine(aniEnable(aniSelf[clip.name], clip.length));
            }
        }
    }

    /// <summary>
    /// Pins the state at time 1, samples it so the pose is applied, then disables the component so
    /// the pose holds.
    /// </summary>
    IEnumerator aniEnable(AnimationState ani,float time)
    {
        yield return new WaitForSeconds(time);
        if(ani!=null)
        {
            ani.time = 1;
            aniSelf.Sample();
            aniSelf.enabled = false;
        }
    }
    /// <summary>
    /// Tweens only when time is positive and the tile is visible. Otherwise it snaps to the local
    /// position.
    /// </summary>
    public void MoveTo(Vector3 pos, float time)
    {
        if (time > 0 && Visible)
        {
            TweenPosition.Begin(objSelf, time, pos);
        }
        else
        {
            tranSelf.localPosition = pos;
        }
    }

    public void MoveTo(Vector3 pos, Vector3 scale, float time)
    {
        if (time > 0 && Visible)
        {
            TweenPosition.Begin(objSelf, time, pos);
            TweenScale.Begin(objSelf, time, scale);
        }
        else
        {
            tranSelf.localPosition = pos;
            tranSelf.localScale = scale;
        }
    }

    /// <summary>
    /// A snap copies world position and rotation from toTrans rather than local values.
    /// </summary>
    public void MoveTo(Transform fromTrans,Transform toTrans, float time)
    {
        if (time > 0 && Visible)
        {
            TweenTransform.Begin(objSelf, time,fromTrans,toTrans);
        }
        else
        {
            tranSelf.position = toTrans.position;
            tranSelf.rotation = toTrans.rotation;
            transform.localScale = toTrans.localScale;
        }
    }

    /// <summary>
    /// Returns to the position stored in LocalPos with identity rotation and unit scale.
    /// </summary>
    public void MoveBack(float time)
    {
        if (time > 0 && Visible)
        {
            TweenPosition.Begin(objSelf, time, LocalPos);
            TweenScale.Begin(objSelf, time, new Vector3(1, 1, 1));
            TweenRotation.Begin(objSelf, time, Quaternion.identity);
        }
        else
        {
            tranSelf.localPosition = LocalPos;
            tranSelf.localRotation = Quaternion.identity;
            tranSelf.localScale = new Vector3(1, 1, 1);
        }
    }

    public void MoveBack(Vector3 pos,float time)
    {
        if (time > 0 && Visible)
        {
            TweenPosition.Begin(objSelf, time, pos);
            TweenScale.Begin(objSelf, time, new Vector3(1, 1, 1));
            TweenRotation.Begin(objSelf, time, Quaternion.identity);
        }
        else
        {
            tranSelf.localPosition = pos;
            tranSelf.localRotation = Quaternion.identity;
            tranSelf.localScale = new Vector3(1, 1, 1);
        }
    }
}
