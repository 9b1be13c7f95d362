/*
 * Builds a static lookup of three chip denominations keyed 0 to 2, each with a value and a sprite
 * name. InitStore fills it once, and a static flag makes every later call return without touching
 * the dictionary.
 */
using System.Collections.Generic;

public class ChouMaStore
{
	public int Id;
	public int Val;
	public string SpritName;
	public static Dictionary<int, ChouMaStore> ChouMaDictionary = new Dictionary<int, ChouMaStore>();
	private static bool isInit = false;

	public static void InitStore()
	{
		if (isInit == false) {
			int[] ChouMavals = new int[]{2000, 10000, 50000};
			string[] ChouMaspritname = new string[]{"12_45", "14_45", "16_45"};
			for (var i = 0; i < ChouMavals.Length; i++) {
				var m = new ChouMaStore ();
				m.Id = i;
				m.Val = ChouMavals [i];
				m.SpritName = ChouMaspritname [i];
				// Drops any entry already under this key, so Add cannot throw on a duplicate key.
				if (ChouMaDictionary.ContainsKey (m.Id)) {
					ChouMaDictionary.Remove (m.Id);
				}
				ChouMaDictionary.Add (m.Id, m);
			}
			isInit = true;
		}
	}
}
