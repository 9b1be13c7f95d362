/*
 * The first UpdatePos after construction or EndPos records the acceleration and rotation as a
 * baseline; later calls rotate by the offset from it.
 */
using UnityEngine;

//3D视角: 按手机的倾斜(重力感应)转动镜头, 以开始时的倾斜为准; EndPos 回到开始时的朝向
public class InputAccVal : MonoBehaviour
{
    public float maxAngle = 15f;
    bool moved = false;
    Vector3 baseAcc;
    Quaternion baseQuat;

    public void UpdatePos()
    {
        Vector3 acc = Input.acceleration;
        if (!moved)
        {
            moved = true;
            baseAcc = acc;
            baseQuat = transform.rotation;
        }
        acc -= baseAcc;
        // The offset is scaled by maxAngle degrees per unit of acceleration; for example, y 0.5
        // with maxAngle 15 pitches 7.5 degrees.
        transform.rotation = Quaternion.Euler(acc.y * maxAngle, acc.x * maxAngle, 0f) * baseQuat;
    }

    public void EndPos()
    {
        if (moved)
        {
            moved = false;
            transform.rotation = baseQuat;
        }
    }
}
