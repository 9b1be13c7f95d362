/*
 * Copies names and values into the rank rows; rank needs at least as many entries as there are
 * rows.
 */
using UnityEngine;

public class ZPRankFrm : MonoBehaviour {

    [SerializeField]
    private ZPRankItem[] lbRanks;

    public void setRank(UIGameZP.Rank[] rank)
    {
        for (int i = 0; i < lbRanks.Length; i++)
        {
            lbRanks[i].set(rank[i].name, rank[i].value);
        }

    }
}
