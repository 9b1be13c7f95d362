/*
 * Fills five leaderboard labels, each with the rank and name on one line and the money on the
 * next, using NGUI colour tags; both arrays need at least five entries.
 */
using UnityEngine;

public class ZPpaihangbangFrm : MonoBehaviour {

	[SerializeField]
	private UILabel[] lbpaihangbangs;
	public void Setpaihangb(string[] phbstr, string[] phbmoneystr)
	{
		for (int a = 0; a < 5; a++)
		{
			lbpaihangbangs[a].text = "[63B7AB]" + (a + 1).ToString()
										+ " " + phbstr[a] + "[-]\n    [C2F3EC]"
										+ phbmoneystr[a] + "[-]";
		}
	}
}
