/*
 * Animates three dice. Play makes them visible and starts a spin in Update, which sets random
 * rotations each frame until rorateTime has passed and setDices has supplied values. Each die then
 * snaps to the rotation for its value, and the sound and the winning-box lights fire once. The
 * animation then either stops at once or, when hide was passed, hides the dice after a further
 * stopTime. isGet is the flag shared between setDices, Play and the caller polling for results.
 */
using UnityEngine;
using System;

public class ZSShaiziAni : MonoBehaviour
{
    public Transform[] tranSaizi;
    private float rorateTime;
    private float passTime;
    private float stopTime;
    private bool bAni;
    private bool bLaterHide;
    private bool isSoundPlayed;
    public bool isGet;
    Quaternion quatSaizi0 = Quaternion.identity;
    Quaternion quatSaizi1 = Quaternion.identity;
    Quaternion quatSaizi2 = Quaternion.identity;
    void Start()
    {
        bAni = false;
        setDicesVisible(false);
    }

    public void setDicesVisible(bool visible)
    {
        foreach (Transform tran in tranSaizi)
        {
            tran.renderer.enabled = visible;
        }
    }
    //动画刷新
    public void Play(float rorateTime, float stopTime, bool hide)
    {
        // Ignored while a spin is running, so a second Play cannot restart the timing midway.
        if (!bAni)
        {
            setDicesVisible(true);
            this.rorateTime = rorateTime;
            this.stopTime = stopTime;
            // Cleared here, so values set before Play count as not yet arrived, and the dice keep
            // spinning until setDices is called again.
            isGet = false;
            passTime = 0;
            bLaterHide = hide;
            bAni = true;
        }
    }

    public void setDices(byte val0, byte val1, byte val2)
    {
        isGet = true;
        quatSaizi0 = getSaiziRotate(val0);
        quatSaizi1 = getSaiziRotate(val1);
        quatSaizi2 = getSaiziRotate(val2);
    }

    void Update()
    {
        if (bAni)
        {
            passTime += Time.deltaTime;
            // Keeps spinning while the minimum spin time has not elapsed or no result has arrived.
            // A result that arrives early still waits out rorateTime.
            if (passTime < rorateTime || (!isGet))
            {
                tranSaizi[0].localRotation = UnityEngine.Random.rotation;
                tranSaizi[1].localRotation = UnityEngine.Random.rotation;
                tranSaizi[2].localRotation = UnityEngine.Random.rotation;
            }
            else
            {
                tranSaizi[0].localRotation = quatSaizi0;
                tranSaizi[1].localRotation = quatSaizi1;
                tranSaizi[2].localRotation = quatSaizi2;

                // This branch runs every frame until the animation stops, so isSoundPlayed limits
                // the sound and the win highlight to one call per spin.
                if (!isSoundPlayed)
                {
                    SoundHelper.Self.PlaySound("succeed", false);
                    ZSXiaZhuBox.Instance.displayWonBox();
                    isSoundPlayed = true;
                }

                // Without delayed hiding, the animation ends on the first settled frame and clears
                // isGet. With it, the dice stay settled until passTime exceeds rorateTime +
                // stopTime; for example, 3 and 2 seconds end after 5.
                if (!bLaterHide)
                {
                    bAni = false;
                    isSoundPlayed = false;
                    isGet = false;
                }
                else if (passTime > rorateTime + stopTime)
                {
                    setDicesVisible(false);
                    isSoundPlayed = false;
                    bAni = false;
                }
            }
        }
    }

    /// <summary>
    /// Maps a face value to an orientation: a fixed base rotation for that value, then a random
    /// spin of 0 to 359 degrees about an axis. A value of 5 or any value outside 1 to 6 uses the
    /// identity base.
    /// </summary>
    private Quaternion getSaiziRotate(int val)
    {
        Quaternion quat1, quat2;
        switch (val)
        {
            case 2:
                quat1 = Quaternion.identity * Quaternion.AngleAxis(-180, Vector3.right);
                quat2 = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward);
                break;
            case 6:
                quat1 = Quaternion.identity * Quaternion.AngleAxis(90, Vector3.right);
                quat2 = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.down);
                break;
            case 3:
                quat1 = Quaternion.identity * Quaternion.AngleAxis(90, Vector3.up);
                quat2 = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.right);
                break;
            case 4:
                quat1 = Quaternion.identity * Quaternion.AngleAxis(-90, Vector3.up);
                quat2 = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.left);
                break;
            case 1:
                quat1 = Quaternion.identity * Quaternion.AngleAxis(-90, Vector3.right);
                quat2 = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up);
                break;
            default:
                quat2 = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward);
                quat1 = Quaternion.identity;
                break;
        }
        return quat1 * quat2;
    }

    public void init()
    {
        this.Start();
        isGet = false;
    }
}
