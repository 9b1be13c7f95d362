/*
 * Rotates the object about its local z axis, adding 0.5 degrees to its starting rotation on every
 * Speed-th physics step.
 */
using UnityEngine;

public class RotationAni : MonoBehaviour {

	[SerializeField]
	private int Speed=2;

	private Transform tranf;
	private Quaternion Quate;
	private int Init = 0;
	private int Count = 0;
	private Vector3 vec = new Vector3 (0,0,0.5f);

	void FixedUpdate ()
	{
		if (Count % Speed == 0) {

			if (tranf == null) {
				tranf = transform;
			}
			if (Init == 0) {
				Init = 1;
				Quate = tranf.localRotation;
			}
			Quate.eulerAngles += vec;
			tranf.localRotation = Quate;
			// Resetting keeps Count from overflowing.
			if (Count >= 100000000) {
				Count = 0;
			}
		}
		Count += 1;
	}
}
