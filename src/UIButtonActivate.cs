/*
 * A null target makes the click do nothing.
 */
using UnityEngine;

/// <summary>
/// Changes the state of the target game object to be active or inactive on click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}
