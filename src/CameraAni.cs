/*
 * Moves the table camera between a home pose and close-ups using NGUI tweens, and hands control to
 * the accLookat component when no scripted move is running. Start records the home pose and, until
 * Begin is called, parks the camera at a fixed opening pose; Begin then eases it home once.
 * LaiziEnd returns the camera home and clears isAniState once the move ends, no sooner than a second,
 * which is what lets Update drive accLookat. LaiziBegin sets isAniState again, which pauses that drive.
 */
using UnityEngine;
using System.Collections;

public class CameraAni : MonoBehaviour 
{
    GameObject objSelf;

    Vector3 beginPos;
    Vector3 endPos;
    Quaternion beginQuat;
    Quaternion endQuat;

    bool haveInit = false;

    Transform tranSelf;

    [SerializeField]
    InputAccVal accLookat;

    /// <summary>
    /// True while a scripted move owns the camera; Update only forwards to accLookat when this is
    /// false.
    /// </summary>
    bool isAniState = true;

    Coroutine laterAniCo;
    float laterAniDelay = 1.0f;

    void Start()
    {
        objSelf = gameObject;
        tranSelf = transform;
        beginPos = tranSelf.position;
        beginQuat = tranSelf.rotation;

        // At this screen height the home position is replaced by a fixed one, while the home
        // rotation keeps the value from the scene.
        if(UIFrmBase.normalScreenHeight == 600)
        {
            beginPos = new Vector3(0, 13f, -11.4f);
        }

        if (!haveInit)
        {
            tranSelf.localPosition = new Vector3(0f, 9.5f, -15);
            tranSelf.localRotation = Quaternion.Euler(30, 0f, 0f);
            isAniState = true;
        }
    }

    public void Open_Acc_Camera(bool val)
    {
        // The component is enabled before EndPos when switching on, and EndPos is called before
        // disabling when switching off, so EndPos always runs on an enabled component.
        if(val)
        {
            accLookat.enabled = val;
            accLookat.EndPos();
        }
        else
        {
            accLookat.EndPos();
            accLookat.enabled = val;
        }
    }

    public void Begin()
    {
        if (!haveInit)
        {
            haveInit = true;
            LaiziEnd(1.0f);
        }
    }

    void Update()
    {
        if(!isAniState && accLookat.enabled)
        {
            accLookat.UpdatePos();
        }
    }

    public void LaiziBegin(Transform pai, float time)
    {
        if (laterAniCo != null) { StopCoroutine(laterAniCo); laterAniCo = null; }
        isAniState = true;

        // Aims at a point 10 units from the tile on the line toward the home position. Because the
        // point lies on that line, the rotation computed as looking from beginPos at the tile also
        // faces the tile from here.
        Vector3 avoid_poses = (pai.position + (beginPos - pai.position).normalized * 10f);

        Quaternion dest_rot = Quaternion.LookRotation(pai.position - beginPos, Vector3.up);

        TweenPosition tp = TweenPosition.Begin(objSelf, time, avoid_poses);
        tp.method = UITweener.Method.EaseInOut;

        TweenRotation tr = TweenRotation.Begin(objSelf, time, dest_rot);
        tr.method = UITweener.Method.EaseInOut;

        SoundHelper.Self.PlaySound("camera");
    }

    public void LaiziEnd(float time)
    {
        TweenPosition tp = TweenPosition.Begin(objSelf, time, beginPos);
        tp.method = UITweener.Method.EaseInOut;

        TweenRotation tr = TweenRotation.Begin(objSelf, time, beginQuat);

        tr.method = UITweener.Method.EaseInOut;

        SoundHelper.Self.PlaySound("camera");

        // The coroutine releases the camera to accLookat once the move has finished, and never
        // sooner than one second.
        if (laterAniCo != null) StopCoroutine(laterAniCo);
        laterAniDelay = Mathf.Max(time, 1.0f);
        laterAniCo = StartCoroutine(laterAnistate());
    }

    public void LaiziEnd2(float time)
    {
        // Unlike LaiziEnd, this goes to a fixed pose and leaves isAniState unchanged, so accLookat
        // stays paused.
        TweenPosition tp = TweenPosition.Begin(objSelf, time, new Vector3(0, 9f, -11f));
        tp.method = UITweener.Method.EaseInOut;

        TweenRotation tr = TweenRotation.Begin(objSelf, time, Quaternion.Euler(new Vector3(40f, 0f, 0f)));
        tr.method = UITweener.Method.EaseInOut;

        SoundHelper.Self.PlaySound("camera");
    }

    IEnumerator laterAnistate()
    {
        yield return new WaitForSeconds(laterAniDelay);
        laterAniCo = null;
        isAniState = false;
    }

    public void Shake(PaiOper oper)
    {
        float forward_alpha = -1;

        switch (oper)
        {
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
                break;
            case PaiOper.OPER_PENG:
                break;
            case PaiOper.OPER_MGANG:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_AGANG:
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
                break;
            case PaiOper.OPER_HU:
                forward_alpha = 0.8f;
                break;
        }

        // Only OPER_HU sets a positive strength. The camera then jumps 0.8 units from home along
        // the normalized (0, 11.2, -9.9) direction and bounces back over 0.2 s.
        if (forward_alpha > 0)
        {
            Vector3 forward = new Vector3(0f, 11.2f, -9.9f);

            forward.Normalize();

            forward = beginPos + forward * forward_alpha;

            objSelf.transform.localPosition = forward;

            TweenPosition tp = TweenPosition.Begin(objSelf, 0.2f, beginPos);

            tp.method = UITweener.Method.BounceIn;
        }
    }
}
