/*
 * Fills one achievement row. Init looks up the player's progress record by the task ID, resolves
 * its AchieveType config, and writes the name, the description, the prize text and the progress
 * bar from the two. Once progress reaches the target value, the description is hidden and the
 * finish label shows the max-level text instead of a counter.
 */
using UnityEngine;

public class UIAchicItem : MonoBehaviour
{
    [SerializeField]
    private UILabel lbTaskName;

    [SerializeField]
    private UILabel lbTaskDesc;

    [SerializeField]
    private UILabel lbTaskPrizeVal;

    [SerializeField]
    private UILabel lbTaskFinish;

    [SerializeField]
    private UIButton btnDoTask;

    [SerializeField]
    private UIButton btnPrize;

    [SerializeField]
    private UISprite sptBack;

    [SerializeField]
    private UISlider ProgressBar;

    Ach mTask;


    public void Init(Ach task, string backname)
    {
        achieve temptask = Desk.Players[0].GetAchieveByID(task.ID);

        AchieveType achU = AchieveConfig.GetAchieveType(temptask);
        string desc = achU.strDesc;

        mTask = task;
        sptBack.spriteName = backname;
        lbTaskName.text = achU.strName;
        // Each "*" in the description becomes the current progress, so "Win * games" with val 5
        // reads "Win 5 games".
        lbTaskDesc.text = desc.Replace("*",temptask.val.ToString());
        // The prize currency name is picked from CoinName by PrizeType.
        lbTaskPrizeVal.text = ConstString.Constring.strJiangLi + ":" + achU.PrizeVal + ConstString.CoinName[achU.PrizeType];
        // For example, val 3 against a target Val of 10 gives 0.3.
        ProgressBar.value = (float)temptask.val / (float)achU.Val;
        if (temptask.val >= achU.Val)
        {
            lbTaskDesc.enabled = false;
            lbTaskFinish.text = ConstString.Constring.strMaxLevel;
        }
        else
        {
            
            // NGUI colour markup shows the counter, for example 3/10, in yellow.
            lbTaskFinish.text = ConstString.Constring.strRenWuJinDu + ":[ffff00]" + temptask.val + "/" + achU.Val + "[-]";
            lbTaskDesc.enabled = true;
        }
        lbTaskFinish.enabled = true;
    }
}
