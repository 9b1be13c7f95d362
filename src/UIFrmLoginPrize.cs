/*
 * Login reward popup that reveals rewards one at a time. SetPrize stores the name and the reward
 * list, picks the daily or the alternate title, and shows the first reward. Each click on the
 * reward shrinks it, removes the head of the list and, when the tween ends, shows the next reward.
 * When the list runs out only the close button remains, which opens the login ads and hides the
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIFrmLoginPrize : UIFrmBase 
{
    [SerializeField]
    private GameObject btnPrize;
    [SerializeField]
    private GameObject PrizeItem;
    [SerializeField]
    private GameObject btnCloseObj;
    private TweenScale PrizeItemAni;
    [SerializeField]
    private UILabel lbPrizeName;
    [SerializeField]
    private GameObject Objvip;
    [SerializeField]
    private UITexture txPrizeico;
    [SerializeField]
    private UILabel lbPrize;
    [SerializeField]
    private GameObject[] zishiying;
    [SerializeField]
    private UILabel uiTitle;
    [SerializeField]
    private GameObject[] PrzieObj;
    /// <summary>
    /// After SetPrize this field holds the caller's list itself, so removals here also change that
    /// list.
    /// </summary>
    private List<LoginPrizeItem> prize = new List<LoginPrizeItem>();
    [SerializeField]
    private UILabel PrizeDay;
    private bool isvip;
    private string prizename = string.Empty;
    public override void Show()
    {
        base.Show();
        float h = (float)(UIFrmBase.normalScreenHeight) / (float)(UIFrmBase.normalScreenWidth);
        // AniTime serves as the tolerance here: a reference 1024 wide and 768 high gives exactly
        // 0.75, so the zishiying objects shrink to 0.7.
        if (System.Math.Abs(h - 0.75f) < AniTime)
        {
            foreach (GameObject item in zishiying)
            {
                item.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            }
        }
        PrzieObj[0].SetActive(false);
        PrzieObj[1].SetActive(false);
    }
    public void SetPrize(int Prizeidx, string name, List<LoginPrizeItem> val)
    {
        this.prizename = name;
        this.prize = val;
        // Indices below 6 show the daily title and a day count, so 3 gives 3 followed by strTian;
        // 6 and above use the other title.
        if (Prizeidx < 6)
        {
            uiTitle.text = ConstString.Constring.strLoginPrz;
            PrzieObj[0].SetActive(true);
            PrzieObj[1].SetActive(false);
            PrizeDay.text = Prizeidx + ConstString.Constring.strTian;
        }
        else
        {
            uiTitle.text = ConstString.Constring.strLoginPrz1;
            PrzieObj[0].SetActive(false);
            PrzieObj[1].SetActive(true);
        }
        showPrize();
    }
    private void showPrize()
    {
        if (Desk.Players[0].VipInfo != null)
            isvip = true;
        else
            isvip = false;

        btnPrize.SetActive(false);
        PrizeItem.SetActive(false);
        btnCloseObj.SetActive(false);

        ShowPrizeItem();
    }
    public void btnClose()
    {
        UIManage.Self.ShowLoginAds();
        Hide();
    }
    public void sm_click_btnPrize()
    {
        ShowPrizeItem();
    }

    public void sm_click_btnPrizeItem()
    {
        if (prize.Count > 0)
        {
            PrizeItemAni = TweenScale.Begin(PrizeItem, AniTime, Vector3.zero);
            // Clearing first leaves ScaleDone as the only callback when the tween finishes.
            PrizeItemAni.onFinished.Clear();
            // The head is removed when the tween starts, so the next ShowPrizeItem sees the
            // following reward.
            prize.RemoveAt(0);
            PrizeItemAni.onFinished.Add(new EventDelegate(ScaleDone));
        }
    }
    private void ScaleDone()
    {
        ShowPrizeItem();
    }
    public void ShowPrizeItem()
    {
        LoginPrizeItem item = new LoginPrizeItem();
        if (prize.Count > 0)
        {
            item = prize[0];
            if (isvip)
                Objvip.SetActive(true);
            else
                Objvip.SetActive(false);

            lbPrizeName.text = prizename;
            // Type "0" is a coin: prizeid indexes ConstString.CoinName and the icon comes from
            // item 14. Other types look up prizeid as an item id. int.Parse throws if prizeid is
            // not an integer.
            if (item.type == "0")
            {
                lbPrize.text = item.val + ConstString.CoinName[int.Parse(item.prizeid)];
                SrcItemConfig sc = GameConfig.SrcItemList;
                ItemSrc src = sc.GetSrcItemById(14);
                txPrizeico.mainTexture = src.GetItemIco();
            }
            else
            {
                SrcItemConfig sc = GameConfig.SrcItemList;
                ItemSrc src = sc.GetSrcItemById(int.Parse(item.prizeid));
                lbPrize.text = src.SrcName + "X" + item.val;
                txPrizeico.mainTexture = src.GetItemIco();
            }
        }
        else
        {
            btnPrize.SetActive(false);
            PrizeItem.SetActive(false);
            btnCloseObj.SetActive(true);
            return;
        }
        btnPrize.SetActive(false);
        btnCloseObj.SetActive(false);

        PrizeItem.SetActive(true);
        // Pops the reward in to 1.2 scale over 0.2 seconds.
        PrizeItemAni = TweenScale.Begin(PrizeItem, 0.2f, new Vector3(1.2f, 1.2f, 1f));
        PrizeItemAni.onFinished.Clear();
    }
}
