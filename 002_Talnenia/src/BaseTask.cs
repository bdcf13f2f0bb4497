/*
 * Holds task data: BaseTask carries one task's text, NPC ids, rewards and progress, filled either
 * from a taskMap CSV row looked up by id or from a few raw values. WayFindingInfo pairs an NPC id
 * with a task id, and TaskTemplate wraps an integer status for TemplateBase use.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Story.Base;

public class WayFindingInfo
{
	public int npcId;
	public int taskId;
	/// <summary>
	/// Plain holder; both ids are stored as given, with no lookup or check.
	/// </summary>
	public WayFindingInfo(int _npcId, int _taskId)
	{
		npcId = _npcId;
		taskId = _taskId;
	}
}
public class TaskTemplate : TemplateBase
{
    public int status;
	public TaskTemplate(int _status)
	{
		status = _status;
	}
	/// <summary>
	/// Returns the status as decimal text, e.g. 4 becomes "4".
	/// </summary>
	public string getStatus()
	{
		return status.ToString();
	}
}
public class BaseTask
{
    public int id;
    public int type;
    public string name;
    public int acceptNpcId;
    public int submitNpcId;
    public int story;
    public int color;
    public string icon;
    public string desc;
    public string trace;
    public string traceIcon;
    public string[] target;
    public string[] guide;
    public int exp;
    public Dictionary<int,int> reward;
    public int status;
    public int stage;
    public int needLv;
    public string nextTaskId;
    public string acceptOpenfun;
    public string submitOpenfun;


    /// <summary>
    /// Sets only id, type, status and exp; every other field keeps its default of null or 0, so
    /// readers of name, reward or target must allow for that.
    /// </summary>
    public BaseTask(int _taskId,int _taskType,int _status,int _exp)
    {
        id = _taskId;
        type = _taskType;
        status = _status;
        exp = _exp;

    }

    /// <summary>
    /// Copies the display and flow fields from the taskMap row for _taskId, while reward, status,
    /// stage and exp come from the caller, so one row can back tasks at different progress.
    /// </summary>
    public BaseTask(int _taskId,Dictionary<int,int> _taskReward,int _taskStatus,int _taskStage,int _exp)
    {
        TaskCsv csv = ItemManager.getInstance.taskMap.getValue(_taskId, "taskMap");
        id = _taskId;
        type = csv.taskType;
        name = csv.taskNameLang;
        acceptNpcId = csv.taskAcceptNpc;
        submitNpcId = csv.taskCompleteNpc;
        story = csv.taskStory;
        color = csv.taskColor;
        icon = csv.taskIcon;
        desc = csv.taskDescLang;
        trace = csv.taskTraceLang;
        traceIcon = csv.taskTraceIcon;
        guide = csv.taskGuideArray;
        target = csv.taskTargetArray;
        reward = _taskReward;
        status = _taskStatus;
        stage = _taskStage;
        exp = _exp;
		needLv = csv.taskOpenLv;
        nextTaskId = csv.taskPostTask;
        acceptOpenfun = csv.taskAcceptOpen;
        submitOpenfun = csv.taskCompleteOpen;
    }

    public BaseTask()
    {

    }
    public void printBaseTask()
    {
    }

    /// <summary>
    /// Fills the RWLB_JL template with an icon path ({0}) and a type code ({1}): exp with "1",
    /// diamond with "2", gold with "3", in that order. Every value is fixed, so the list is the
    /// same for every task.
    /// </summary>
    public List<string> GetTaskAwardList()
    {
        List<string> awardString = new List<string>();
        string awardFormatStr = TextConstant.GetValue(TextConstantName.RWLB_JL);
        string awardIcon = string.Empty;
        string awardType = string.Empty;
        string totalText = string.Empty;
        awardIcon = "'/static/Icon_exp.png'";
        awardType = "1";
        totalText = string.Format(awardFormatStr, awardIcon, awardType);
        awardString.Add(totalText);
        awardIcon = "'/static/Icon_diamond.png'";
        awardType = "2";
        totalText = string.Format(awardFormatStr, awardIcon, awardType);
        awardString.Add(totalText);
        awardIcon = "'/static/Icon_gold.png'";
        awardType = "3";
        totalText = string.Format(awardFormatStr, awardIcon, awardType);
        awardString.Add(totalText);
        return awardString;
    }
}
