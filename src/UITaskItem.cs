/*
 * Shows one task row with its name, description and reward text. It sets the finished label and
 * the do and claim buttons from the first player's state for that task. RefItem redraws the row in
 * place, and the two buttons send the row's TaskID to UIManage.
 */
using UnityEngine;


public class UITaskItem : MonoBehaviour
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

    private Task mTask;

    public void Init(Task task, string backname)
    {
        TaskConfig config = GameConfig.TaskConfig;
        // Stays 0 when no TaskConfig is loaded, so the branch chosen below is whichever TaskState
        // equals 0.
        int state = 0;
        if (config != null)
        {
            state = Desk.Players[0].Task.GetTaskState(task.TaskID);
        }
        mTask = task;
        sptBack.spriteName = backname;
        lbTaskName.text = task.TaskName;
        lbTaskDesc.text = task.TaskDesc;
        // For example, the reward text reads "<strJiangLi>:500<coin name>", with CoinType used as
        // the index into ConstString.CoinName.
        lbTaskPrizeVal.text = ConstString.Constring.strJiangLi + ":" + task.CoinVal + ConstString.CoinName[task.CoinType];
        if (state == (int)TaskState.Finish)
        {
            lbTaskFinish.enabled = true;
            btnDoTask.gameObject.SetActive(false);
            btnPrize.gameObject.SetActive(false);
        }
        else if (state == (int)TaskState.AlreadyDone)
        {
            lbTaskFinish.enabled = false;
            btnDoTask.gameObject.SetActive(false);
            btnPrize.gameObject.SetActive(true);
        }
        else if (state == (int)TaskState.UnFinish)
        {
            lbTaskFinish.enabled = false;
            btnDoTask.gameObject.SetActive(true);
            btnPrize.gameObject.SetActive(false);
        }
        else              //AllDone
        {
            lbTaskFinish.enabled = false;
            btnDoTask.gameObject.SetActive(false);
            btnPrize.gameObject.SetActive(false);
        }
    }
    public void RefItem(Task task)
    {
        // Passes the current background sprite name back in, so a refresh keeps the row's look.
        Init(task, sptBack.spriteName);
    }
    public Task GetTask()
    {
        return mTask;
    }
    public void btnDoTaskOnClick()
    {
        UIManage.Self.DoTask(mTask.TaskID);
    }
    public void btnPrizeOnClick()
    {
        // Claiming goes to the server with TaskID and the fixed argument 2, while doing a task
        // goes through UIManage.DoTask.
        UIManage.Self.DoTask2Server(mTask.TaskID, 2);
    }
}
