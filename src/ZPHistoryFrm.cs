/*
 * Shows the last five prizes as icons, looking up each prize ID in PrizeItemStore's static table
 * of sprite names and sizes, which Start fills.
 */
using UnityEngine;

public class ZPHistoryFrm : MonoBehaviour {

    [SerializeField]
    private UISprite[] OldPrizeSpirts;

    private bool isdown = true;

	// Use this for initialization
	void Start () {
        PrizeItemStore.initicoSprits();
	}

    public void refresh(int[] history)
    {
        // Needs at least five history entries and sprites; an ID outside the table's keys 1 to 9
        // throws KeyNotFoundException.
        for (int i = 0; i < 5; i++)
        {
            OldPrizeSpirts[i].spriteName = PrizeItemStore.PrizeItemDictionary[history[i]].iconame;
            OldPrizeSpirts[i].width = PrizeItemStore.PrizeItemDictionary[history[i]].icoWidth;
            OldPrizeSpirts[i].height = PrizeItemStore.PrizeItemDictionary[history[i]].icoHeight;
        }
    }
}

/// <summary>
/// Static table, keyed by prize ID, of each prize icon's sprite name, width and height.
/// </summary>
public class PrizeItemStore
{
    public static System.Collections.Generic.Dictionary<int, PrizeItemStore> PrizeItemDictionary
       = new System.Collections.Generic.Dictionary<int, PrizeItemStore>();

    public int icoWidth;
    public int icoHeight;
    public string iconame;
    public string des;
    private static bool isInit = false;

    /// <summary>
    /// Builds nine entries from parallel arrays, index i going to key i+1. An existing key is
    /// removed first, so repeated calls replace entries instead of throwing on Add.
    /// </summary>
    public static void initicoSprits()
    {
        int[] icoWidthAry = new int[9] { 50,  50,  42,  42,  42,  50,  32,   32,  40 };
        int[] icoHeightAry = new int[9] { 45,  45,  42,  48,  48,  48,  48,   48,  48 };
        string[] iconameAry = new string[9] { "ico64_14","ico80_2" ,"ico64_13","ico45_4" ,"ico80_3" ,"ico60_1" 
                                            ,"ico64_10" , "ico64_16","ico64_15" };
        string[] desAry = new string[9] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        if (isInit == false)
        {
            PrizeItemStore thisPrizeItem;

            for (int i = 0; i < 9; i++)
            {
                thisPrizeItem = new PrizeItemStore();
                thisPrizeItem.icoWidth = icoWidthAry[i];
                thisPrizeItem.icoHeight = icoHeightAry[i];
                thisPrizeItem.iconame = iconameAry[i];
                thisPrizeItem.des = desAry[i];
                if (PrizeItemDictionary.ContainsKey(i + 1))
                {
                    PrizeItemDictionary.Remove(i + 1) ;
                }
                PrizeItemDictionary.Add( i+1, thisPrizeItem);
            }
        }
    }
}
