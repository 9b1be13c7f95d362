/*
 * Fills one slot of a daily login reward list. Awake saves the day label's text as a template,
 * which must happen before Init overwrites it. Init then formats that label, shows up to two
 * prizes from the login prize config, and switches the box, gift and check sprites by comparing
 * the slot's day with the current day.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILoginItem : MonoBehaviour {
    [SerializeField] private UILabel lbDay;
    [SerializeField] private UISprite SpGift;
    [SerializeField] private UISprite SpGou;
    [SerializeField] private UISprite SpBox;
    [SerializeField] private UILabel lbPrize1Val;
    [SerializeField] private UISprite SpPrize1Type;
    [SerializeField] private UILabel lbPrize2Val;
    [SerializeField] private UISprite SpPrize2Type;
    private string DayDesc = string.Empty;

    static string[] CoinTypeIco = new string[]{"ico64_4", "ico30_1", string.Empty, "ico30_11", "ico30_2", "ico30_4", string.Empty};

    void Awake()
    {
        // The template is kept separately, so repeated Init calls still find "{0}" after the label
        // text has been replaced.
        DayDesc = this.lbDay.text;
    }

    public void Init(int Day, int currDay)
    {
        if(DayDesc.Contains("{0}"))
        {
            this.lbDay.text = string.Format(DayDesc, Day.ToString());
        }
        // If this is null, the prize labels and state sprites all keep their current settings.
        List<PrizeItem> prizes = GameConfig.LoginPrizeConfig.GetPrize(Day);
        if(prizes != null)
        {
            if(prizes.Count >= 2)
            {
                this.lbPrize1Val.text = "x" + prizes[0].PrizeVal;
                // PrizeType is used directly as an index, so it must be between 0 and 6.
                this.SpPrize1Type.spriteName = CoinTypeIco[prizes[0].PrizeType];
                this.lbPrize2Val.text = "x" + prizes[1].PrizeVal;
                this.SpPrize2Type.spriteName = CoinTypeIco[prizes[1].PrizeType];
            }
            else if(prizes.Count >= 1)
            {
                // Any prizes after the second are ignored. An empty list changes no prize fields.
                this.lbPrize1Val.text = "x" + prizes[0].PrizeVal;
                this.SpPrize1Type.spriteName = CoinTypeIco[prizes[0].PrizeType];
                this.lbPrize2Val.enabled = false;
                this.SpPrize2Type.enabled = false;
            }

            // For example, Day 2 with currDay 3 shows the check and hides the box and gift. Days
            // after currDay are left unchanged. The null checks let a slot leave out any of these
            // sprites.
            if(Day < currDay)
            {
                if(this.SpBox != null)
                {
                    this.SpBox.enabled = false;
                }
                if(this.SpGift != null)
                {
                    this.SpGift.enabled = false;
                }
                if(this.SpGou != null)
                {
                    this.SpGou.enabled = true;
                }
            }
            else if(Day == currDay)
            {
                if(this.SpBox != null)
                {
                    this.SpBox.enabled = true;
                }
                if(this.SpGift != null)
                {
                    this.SpGift.enabled = true;
                }
                if(this.SpGou != null)
                {
                    this.SpGou.enabled = false;
                }
            }
        }
    }

}
