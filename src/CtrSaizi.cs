/*
 * Shows the table's two dice. Play stores each die's final face, resets the timer and makes both
 * dice visible, and Update then runs the animation frame by frame: the dice spin for the first
 * half of the time, rest on their faces, and are hidden at the end if asked. Start hides them
 * until the first Play.
 */
using UnityEngine;

//牌桌上的两个骰子: 先转动, 再停在给定的点数(1-6)上
public class CtrSaizi : MonoBehaviour
{
    public Transform[] tranSaizi;
    /// <summary>
    /// Indexed by face value minus one, so a value of 1 takes the first angle and 6 the last; only
    /// values 1 to 6 have an entry.
    /// </summary>
    static readonly Vector3[] faceAngles = { new Vector3(-90, 0, 0), new Vector3(180, 0, 0), new Vector3(0, 90, 0), new Vector3(0, -90, 0), Vector3.zero, new Vector3(90, 0, 0) };
    Quaternion[] quatSaizi = new Quaternion[2];
    float aniTime;
    float passTime;
    bool bAni;
    bool bLaterHide;

    void Start()
    {
        setDicesVisible(false);
    }

    void setDicesVisible(bool visible)
    {
        for (int i = 0; i < 2; i++)
            tranSaizi[i].gameObject.SetActive(visible);
    }

    //time: 转动(前一半)加停留(后一半)的时间, hide: 结束后隐藏骰子
    public void Play(byte val0, byte val1, float time, bool hide)
    {
        quatSaizi[0] = Quaternion.Euler(faceAngles[val0 - 1]);
        quatSaizi[1] = Quaternion.Euler(faceAngles[val1 - 1]);
        aniTime = time;
        passTime = 0;
        bLaterHide = hide;
        bAni = true;
        setDicesVisible(true);
    }

    void Update()
    {
        if (!bAni)
            return;
        passTime += Time.deltaTime;
        for (int i = 0; i < 2; i++)
            tranSaizi[i].localRotation = passTime < aniTime / 2 ? UnityEngine.Random.rotation : quatSaizi[i];
        if (passTime >= aniTime)
        {
            bAni = false;
            if (bLaterHide)
                setDicesVisible(false);
        }
    }
}
