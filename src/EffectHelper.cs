/*
 * Shows short-lived visual effects, drawing GameObjects from pools kept per EffectNameIndex key.
 * Awake publishes the first instance as Self and creates an empty pool for each key value from 0
 * to 18. GetEffect reuses an inactive pooled object or asks ResHelper for a new one and stores it.
 * ShowOperEffect and ShowEffect activate an effect, place it, and start laterHide, which
 * deactivates it after a delay so the object can be reused. The CurrPai effect is held separately
 * in dachuEffect and toggled by ShowCurrDachu and HideCurrDachu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectHelper : MonoBehaviour
{
	/// <summary>
	/// One anchor per player index; ShowOperEffect indexes this array with playerIndex, so it must
	/// cover every index passed in.
	/// </summary>
	[SerializeField]
	Transform[] KeyPoint;

	GameObject dachuEffect;

	/// <summary>
	/// Each key that GetEffect is called with must have been added in Awake, because the dictionary
	/// indexer throws on a missing key.
	/// </summary>
	Dictionary<EffectNameIndex, List<GameObject>> dicAlleff = new Dictionary<EffectNameIndex, List<GameObject>> ();
	//定义单例引用
	private static EffectHelper self = null;

	public static EffectHelper Self {
		get { return self; }
	}
	//	保证唯一性
	void Awake ()
	{
		if (self == null) {
			self = this;
		}
		// Keys are cast from the integers 0 to 18, so an EffectNameIndex value outside that range
		// has no pool.
		for (int i = 0; i < 19; i++) {
			List<GameObject> list = new List<GameObject> ();
			dicAlleff.Add ((EffectNameIndex)i, list);
		}
	}


	public void ShowOperEffect (byte playerIndex, PaiOper oper)
	{
		// None stays set for operations that have no effect, such as BUHUA, TING or OPER_NULL, and
		// the check below then skips them.
		EffectNameIndex key = EffectNameIndex.None;
		switch (oper) {
		case PaiOper.OPER_CHI_L:
		case PaiOper.OPER_CHI_M:
		case PaiOper.OPER_CHI_R:
			key = EffectNameIndex.Chi;
			break;
		case PaiOper.OPER_PENG:
			key = EffectNameIndex.Peng;
			break;
		case PaiOper.OPER_MGANG:
		case PaiOper.OPER_BGANG:
		case PaiOper.OPER_AGANG:
		case PaiOper.OPER_PIZI:
		case PaiOper.OPER_LAIZIG:
			key = EffectNameIndex.Gang;
			break;
		case PaiOper.OPER_BUHUA:
			break;
		case PaiOper.OPER_TING:
			break;
		case PaiOper.OPER_JIABEI:
			break;
		case PaiOper.OPER_HU:
			key = EffectNameIndex.Hu;
			break;
		case PaiOper.OPER_ZHAHU:
			break;
		case PaiOper.OPER_HAIDILAO:
			break;
		case PaiOper.OPER_LIANGDAO:
			key = EffectNameIndex.Liang;
			break;
		case PaiOper.OPER_BUPIAO:
			key = EffectNameIndex.bupiao;
			break;
		case PaiOper.OPER_PIAO1:
			key = EffectNameIndex.piao1;
			break;
		case PaiOper.OPER_PIAO2:
			key = EffectNameIndex.piao2;
			break;
		case PaiOper.OPER_PIAO3:
			key = EffectNameIndex.piao3;
			break;
		case PaiOper.OPER_PIAO4:
			key = EffectNameIndex.piao4;
			break;
		case PaiOper.OPER_PIAO5:
			key = EffectNameIndex.piao5;
			break;
		case PaiOper.OPER_PIAO6:
			key = EffectNameIndex.piao6;
			break;
		case PaiOper.OPER_PIAO7:
			key = EffectNameIndex.piao7;
			break;
		case PaiOper.OPER_PIAO8:
			key = EffectNameIndex.piao8;
			break;
		case PaiOper.OPER_PIAO9:
			key = EffectNameIndex.piao9;
			break;
		case PaiOper.OPER_NULL:
			break;
		}
		if (key != EffectNameIndex.None) {
			GameObject eff = GetEffect (key);
			if (eff != null) {
				eff.SetActive (true);
				Transform trans = eff.transform;
				// The effect is parented to the player's anchor with local position and rotation
				// reset; its scale is left unchanged.
				trans.parent = KeyPoint [playerIndex];
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				// Deactivating it after 1.5 seconds returns it to the pool for GetEffect.
				StartCoroutine (laterHide (eff, 1.5f));
			}
		}
	}

	IEnumerator laterHide (GameObject obj, float time)
	{
		yield return new WaitForSeconds (time);
		obj.SetActive (false);
	}

	//从对象池中获取，获取不到则创建
	private GameObject GetEffect (EffectNameIndex idx)
	{
		GameObject effect = null;
		// The loop has no break, so when several items are inactive, the last one in the list is
		// returned.
		foreach (GameObject item in dicAlleff[idx]) {
			if (!item.activeSelf) {
				effect = item;	
			}
		}
		if (effect == null) {
			// A null result from ResHelper is returned as is and is not added to the pool.
			effect = ResHelper.Self.GetEffect (idx);
			if (effect != null) {
				dicAlleff [idx].Add (effect);
			}
			
		}
		return effect;
	}

	public void ShowCurrDachu (Transform trans)
	{
		// The CurrPai object is fetched once and kept; later calls only reparent and reset it.
		if (dachuEffect == null) {
			dachuEffect = GetEffect (EffectNameIndex.CurrPai);
		}
		dachuEffect.SetActive(true);
		Transform currTrans = dachuEffect.transform;
		currTrans.parent = trans;
		currTrans.localPosition = Vector3.zero;
		currTrans.localScale = new Vector3 (1f, 1f, 1f);
		currTrans.localRotation = Quaternion.identity;
	}

	public void HideCurrDachu ()
	{
		if (dachuEffect != null) {
			dachuEffect.SetActive (false);
		}
	}

	public void ShowEffect (EffectNameIndex eff, Transform trans, float time)
	{
		// A time of zero or less shows nothing.
		if (time > 0) {
			GameObject obj = GetEffect (eff);
			if (obj != null) {
				obj.SetActive (true);
				Transform t = obj.transform;
				// Only the world position is copied; the object is not parented, so it does not
				// follow trans afterwards.
				t.position = trans.position;
				StartCoroutine (laterHide (obj, time));
			}
		}
	}
}
