/*
 * Spins the prize wheel. BeginRound starts it; Update accelerates over the first UpSpeed degrees
 * and then holds SpeedMax. Once setPrize supplies a target, it decelerates over the last DownSpeed
 * degrees and stops within 7 degrees of a slot for the prize. The stop raises eventRoundOver and
 * clears the game's isGotResult flag, which setPrize set, so the wheel cannot stop before the
 * server's result. Angles count from the previous stop, kept in lastAng.
 */
using UnityEngine;
using System;

public class ZPRoundFrm : MonoBehaviour {

    public UIGameZP myUIGameZP;

    [SerializeField]
    private float SpeedMax = 180f;//最大速度
    [SerializeField]
    private float UpSpeed = 60.0f;//加速段持续时间
    /// <summary>
    /// Degrees before the target where deceleration starts; setPrize subtracts it from needRound.
    /// </summary>
    [SerializeField]
    private float DownSpeed = 720.0f;
    [SerializeField]
    private float dirAng = 1080.0f;//初始转圈角度
    /// <summary>
    /// Speed at the start of acceleration and at the stop.
    /// </summary>
    [SerializeField]
    private float SpeedMin;//最小速度

    [SerializeField]
    private UILabel lbTime;

    private float speed;
    /// <summary>
    /// Degrees turned in the current spin.
    /// </summary>
    private float tmAng;
    /// <summary>
    /// Angle within the spin where deceleration starts.
    /// </summary>
    private float downspeed;
    /// <summary>
    /// Wheel angle at the last stop, 0 to 360.
    /// </summary>
    private float lastAng ;
    /// <summary>
    /// Degrees this spin must turn to reach the chosen slot.
    /// </summary>
    private float needRound;

    private int prizeID;
    private bool isRoundbegin;

    public event ZPRoundOver eventRoundOver; 
	// Use this for initialization
	void Start () {
        isRoundbegin = false;
	}

    public void BeginRound()
    {
        // A call while the wheel is spinning is ignored.
        if (!isRoundbegin)
        {
            // Folds the previous spin into lastAng modulo 360 before tmAng resets, so the wheel
            // starts where it stopped.
            lastAng = (tmAng + lastAng) % 360;
            
            // Jitter of up to 7 degrees either way around the slot's exact angle.
            randomAngle = UnityEngine.Random.Range(-7f, 7f);
            isRoundbegin = true;
            speed = 0.0f;
            tmAng = 0.0f;
        }
    }

    /// <summary>
    /// Slots are 18 degrees apart, 20 around the wheel. Example: slot 5, dirAng 1080 and lastAng 90
    /// give needRound 90 + 1080 - 90 = 1080. The stop rotation -(1080 + 90) is slot 5's 90 degrees
    /// after three full turns, and deceleration starts at 1080 - 720 = 360.
    /// </summary>
    public void setPrize(int prizeId)
    {
        prizeID = prizeId;
        needRound = PrzieID2Idx(prizeID) * 18f + dirAng - lastAng ;
        downspeed = needRound - DownSpeed;  
        myUIGameZP.isGotResult = true;
    }

    private float val;
    private float randomAngle;
    /// <summary>
    /// Maps a prize ID to a slot 0 to 19, picking at random among slots that repeat a prize: four
    /// for DaBianPao, two for most prizes, one each for HuoKuaiZi and LieHuo. An ID matching no
    /// case gives slot 0.
    /// </summary>
    private int PrzieID2Idx(int prize)
    {
        int angleToPrize = 0;
        int indexTemp = 0;
        
        switch (prize)
        {
            case (int)ZPPrize.DaBianPao:
                indexTemp = UnityEngine.Random.Range(0, 4);
                if (indexTemp == 0)
                {
                    angleToPrize = 5;
                }else if (indexTemp == 1)
                {
                    angleToPrize = 9;
                }else if (indexTemp == 2)
                {
                    angleToPrize = 15;
                }else
                {
                    angleToPrize = 19;
                }
                break;
            case (int)ZPPrize.ChiBangShi:
                indexTemp = UnityEngine.Random.Range(0, 2);
                if (indexTemp == 0)
                {
                    angleToPrize = 7;
                }else
                {
                    angleToPrize = 17;
                }
                break;
            case (int)ZPPrize.XiaoShi:
                indexTemp = UnityEngine.Random.Range(0, 2);
                if (indexTemp == 0)
                {
                    angleToPrize = 8;
                }else
                {
                    angleToPrize = 18;
                }
                break;
            case (int)ZPPrize.DaSiXi:
                indexTemp = UnityEngine.Random.Range(0, 2);
                if (indexTemp == 0)
                {
                    angleToPrize = 0;
                }
                else
                {
                    angleToPrize = 10;
                }
                break;
            case (int)ZPPrize.BianDaShu:
                indexTemp = UnityEngine.Random.Range(0, 2);
                if (indexTemp == 0)
                {
                    angleToPrize = 4;
                }else
                {
                    angleToPrize = 14;
                }
                break;
            case (int)ZPPrize.FeiQinShi:
                indexTemp = UnityEngine.Random.Range(0, 2);
                if (indexTemp == 0)
                {
                    angleToPrize = 3;
                }else
                {
                    angleToPrize = 13;
                }
                break;
            case (int)ZPPrize.LvBaoMa:
                indexTemp = UnityEngine.Random.Range(0, 2);
                if (indexTemp == 0)
                {
                    angleToPrize = 1;
                }
                else
                {
                    angleToPrize = 11;
                }
                break;
            case (int)ZPPrize.HuoKuaiZi:
                angleToPrize = 16;
                break;
            case (int)ZPPrize.LieHuo:
                angleToPrize = 6;
                break;
        }
        
        return angleToPrize;
    }

    void Update()
    {
        if (isRoundbegin)
        {
            tmAng += UnityEngine.Time.deltaTime * speed;
            // Speed rises from SpeedMin to SpeedMax in step with degrees turned; with UpSpeed 60
            // and SpeedMin 0, tmAng 30 gives 90 degrees per second.
            if (tmAng < UpSpeed)
            {
                val = Mathf.InverseLerp(0, UpSpeed, tmAng);
                speed = Mathf.Lerp(SpeedMin, SpeedMax, val);
            }
            else if (tmAng > downspeed && tmAng <= needRound + randomAngle && myUIGameZP.isGotResult)
            {
                // Only after the result is in, speed falls from SpeedMax toward SpeedMin as tmAng
                // goes from downspeed to needRound.
                val = Mathf.InverseLerp(downspeed, needRound, tmAng);
                speed = Mathf.Lerp(SpeedMax, SpeedMin, val);
            }
            // Stops once past the jittered target and clamps tmAng to it, so if the result arrives
            // after the wheel has passed the target, the wheel snaps back to it on the next frame.
            if (tmAng > needRound + randomAngle && myUIGameZP.isGotResult)
            {
                if (eventRoundOver != null)
                {
                    eventRoundOver(prizeID);
                }
                tmAng = needRound + randomAngle ;
                isRoundbegin = false;
                myUIGameZP.isGotResult = false;
            }
            this.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -tmAng - lastAng));
        }
        // The clock label updates every frame, spinning or not.
        lbTime.text = DateTime.Now.ToString("HH:mm");
    }

    /// <summary>
    /// Resets the spin state through Start; the time label shows a placeholder until the next
    /// Update.
    /// </summary>
    public void init()
    {
        Start();
        isRoundbegin = false;
        UnityEngine.Debug.LogWarning(isRoundbegin);
        lbTime.text = "0";
    }
}
