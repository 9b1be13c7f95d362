/*
 * Holds ranking rows in four static lists selected by rank type 0 to 3: coin, laidou, level and
 * charm. Building a row appends it to the list for its type, so rows are registered on creation.
 * FindList returns the list for a type, and ClearList empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankStore
{
	public string uid;
	public int Rank;
	public string Nick;
	public long val;
	public int RankType;

	public static List<RankStore> CoinRankList = new List<RankStore>();

	public static List<RankStore> LaidouRankList = new List<RankStore>();

	public static List<RankStore> LevelRankList = new List<RankStore>();

	public static List<RankStore> CharmRankList = new List<RankStore>();


	public RankStore(int randtype)
	{
		// Any other type value builds a row that no list holds.
		switch (randtype) {
		case 0:
			CoinRankList.Add (this);
			break;
		case 1:
			LaidouRankList.Add (this);
			break;
		case 2:
			LevelRankList.Add (this);
			break;
		case 3:
			CharmRankList.Add (this);
			break;
		}
	}

	public static List<RankStore> FindList(int val)
	{
		switch(val)
		{
		case 0:
			return CoinRankList;
		case 1:
			return LaidouRankList;
		case 2:
			return LevelRankList;
		case 3:
			return CharmRankList;
		default:
			// An unknown type gives null, so callers must check the result.
			return null;
		}
	}

	public static void ClearList(int val)
	{
		switch(val)
		{
		case 0:
			CoinRankList.Clear();
			return;
		case 1:
			LaidouRankList.Clear();
			return;
		case 2:
			LevelRankList.Clear();
			return;
		case 3:
			CharmRankList.Clear();
			return;
		}
	}
}
