/*
 * Sweeps the table with four physics pushers that move in at set velocities and then snap back to
 * their starting spots. Clear starts the sweep, FixedUpdate runs it and Init aborts it. rigiPush
 * and speed must each hold at least four entries.
 */
using UnityEngine;

public class ClearDesk : MonoBehaviour 
{
    const int ClearCount = 4;

    [SerializeField]
    Rigidbody[] rigiPush;

    Transform[] tranPush;
    Vector3[] iniPos = new Vector3[ClearCount];

    [SerializeField]
    Vector3[] speed;

    bool isInClear = false;

	void Start () 
	{
        tranPush = new Transform[ClearCount];

        for(int index = 0;index < ClearCount; ++index )
        {
            tranPush[index] = rigiPush[index].transform;
            iniPos[index] = tranPush[index].localPosition;
        }
	}
	
	void FixedUpdate () 
	{
        if(isInClear)
        {
            // This is the z gap between pushers 2 and 0, minus 1.01, and side pushers 1 and 3 are
            // stretched to it every step. For example, pushers at z -5 and 5 give 8.99. Once the
            // gap falls to 2 or less, all four pushers reset and the sweep ends.
            float offset = tranPush[2].localPosition.z - tranPush[0].localPosition.z - 1.01f;

            if(offset > 2.0f)
            {
                tranPush[1].localScale = new Vector3(1, 0.5f, offset);
                tranPush[3].localScale = new Vector3(1, 0.5f, offset);

                rigiPush[0].velocity = speed[0];
                rigiPush[1].velocity = speed[1];
                rigiPush[2].velocity = speed[2];
                rigiPush[3].velocity = speed[3];
            }
            else
            {
                for (int index = 0; index < ClearCount; ++index)
                {
                    tranPush[index].localPosition = iniPos[index];
                    rigiPush[index].velocity = Vector3.zero;
                }

                isInClear = false;
            }
            
        }
	}

    public void Clear()
    {
        isInClear = true;
    }

    public void Init()
    {
        for (int index = 0; index < ClearCount; ++index)
        {
            tranPush[index].localPosition = iniPos[index];
            rigiPush[index].velocity = Vector3.zero;
        }

        isInClear = false;
    }
}
