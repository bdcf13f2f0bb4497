/*
 * Builds the HUD task tracker. Each task gets one row, cloned from a hidden template, showing the
 * task type, name, trace text, status and progress; clicking a row starts guidance for that task.
 * The constructor builds the rows from the task system's list and subscribes PlayTaskEffect to the
 * trace animation event; Dispose removes the rows and unsubscribes. mEffectCas is the first row
 * whose task status is not 1, and PlayTaskEffect toggles its ready and way-finding effects.
 * mWayEffectImageBox and mStatusLbl point at the effect and status label of the row last
 * highlighted, and StartTaskGuide swaps them when another row is clicked.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MFUITaskTrace : MFUIFormBase
{
	private const string TASK_TRACE_FILE_PATH = "/ui_edit/xml/zhuUInew/UI_zhuUI_renwutiao.gui.xml";

	private const int PRESS_INDEX = 0;

	private const int PRESS_TIMES = 1;

	private const int ACCEPT_INDEX = 1;

	private UERoot mRoot;

	private UEScrollPan mTraceScrollPan;

	private UECanvas mEffectCas;

	private UEImageBox mWayEffectImageBox;

	private UELabel mStatusLbl;

	private BaseTask mTask;

	private TaskSystem mTaskSys;

	private List<UECanvas> mTaskTraceList = new List<UECanvas>();

	public MFUITaskTrace()
	{
		this.mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhuUInew/UI_zhuUI_renwutiao.gui.xml");
		this.AddChild(this.mRoot);
		// Lets touches pass through the tracker to whatever lies beneath it.
		base.TouchStopHere = false;
		this.mTraceScrollPan = (((UICompment)this.mRoot).GetUI("renwuzhuizong") as UEScrollPan);
		UECanvas template = (((UICompment)this.mRoot).GetUI("renwutiao1") as UECanvas);
		template.Visible = false;
		// posY starts at the template's Y and grows by each row's height, so rows stack downward
		// in list order.
		float posY = template.Y;
		List<BaseTask> taskList = GameSystem.GetInstance().GetTaskSystem().getTaskList();
		int count = 0;
		using (List<BaseTask>.Enumerator enumerator = taskList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				BaseTask task = enumerator.Current;
				// Tasks of type 3 with status 2 get no row.
				if (task.type == 3 && task.status == 2)
				{
					continue;
				}
				UECanvas traceItem = template.Clone() as UECanvas;
				traceItem.Visible = true;
				traceItem.SetLocation(template.X, posY);
				posY += traceItem.Height;
				// The row and its click area both carry the task id, so StartTaskGuide can look
				// the task up from the clicked node.
				traceItem.UserTag = task.id;
				// Only the first row whose status is not 1 becomes the effect row. Rows with
				// status 1 also get no click handler.
				if (this.mEffectCas == null && task.status != 1)
				{
					this.mEffectCas = traceItem;
				}
				string traceText = null;
				string traceFormat = null;
				UECanvas clickArea = (((UICompment)traceItem).GetUI("taskdianji") as UECanvas);
				clickArea.UserTag = task.id;
				if (task.status != 1)
				{
					clickArea.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.StartTaskGuide);
				}
				// Trace text by status. Status 1 formats the dictionary text with the required
				// level and status 2 with the task id. Status 3 uses the task's own trace text.
				// Status 4 formats with the id for types 1 and 2; for type 3 it uses the daily
				// trace text with one fixed token replaced by another. Status 5 and any other
				// status leave the text null.
				switch (task.status)
				{
				case 1:
					traceFormat = ItemManager.getInstance.gameDictMap.getValue("npcTaskTrace", "gameDictMap1").getValue(task.status, "gameDictMap2");
					traceText = string.Format(traceFormat, new object[]
					{
						task.needLv.ToString()
					});
					break;
				case 2:
					traceFormat = ItemManager.getInstance.gameDictMap.getValue("npcTaskTrace", "gameDictMap1").getValue(task.status, "gameDictMap2");
					traceText = string.Format(traceFormat, new object[]
					{
						task.id.ToString()
					});
					break;
				case 3:
					traceText = task.trace;
					break;
				case 4:
					traceFormat = ItemManager.getInstance.gameDictMap.getValue("npcTaskTrace", "gameDictMap1").getValue(task.status, "gameDictMap2");
					if (task.type == 1 || task.type == 2)
					{
						traceText = string.Format(traceFormat, new object[]
						{
							task.id.ToString()
						});
					}
					else if (task.type == 3)
					{
						traceText = ItemManager.getInstance.gameDictMap.getValue("dailyTaskTrace", "gameDictMap1").getValue(task.status, "gameDictMap2");
						traceText = traceText.Replace("40021100", "40020700");
					}
					break;
				case 5:
					break;
				default:
					traceFormat = ItemManager.getInstance.gameDictMap.getValue("npcTaskTrace", "gameDictMap1").getValue(task.status, "gameDictMap2");
					break;
				}
				((CommonUI.UI.UILabel)((UELabel)((UICompment)traceItem).GetUI("renwumingcheng1"))).Text = ItemManager.getInstance.gameDictMap.getValue("taskType", "gameDictMap1").getValue(task.type, "gameDictMap2");
				((CommonUI.UI.UILabel)((UELabel)((UICompment)traceItem).GetUI("renwumingcheng"))).Text = task.name;
				// The rich-text helper is pointed at this row's text box before the text is set,
				// so these two calls must stay in this order.
				RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(((UICompment)traceItem).GetUI("renwutiaojian1") as UETextBoxHtml);
				RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(traceText, string.Empty, string.Empty, string.Empty, false);
				if (task.status == 2 || task.status == 4)
				{
					((CommonUI.UI.UILabel)((UELabel)((UICompment)traceItem).GetUI("renwumingcheng2"))).Text = ItemManager.getInstance.gameDictMap.getValue("taskStatus", "gameDictMap1").getValue(task.status, "gameDictMap2");
				}
				// In-progress tasks show stage over target[2] in green; for example, stage 3 with
				// target[2] "5" reads "3/5". When target kind is "4" and target[1] is from 1009 to
				// 1012 inclusive, the row shows "0/1" instead.
				if (task.status == 3)
				{
					((CommonUI.UI.UILabel)((UELabel)((UICompment)traceItem).GetUI("renwujindu"))).Text = task.stage + "/" + task.target[2];
					if (task.target[0].Equals("4") && int.Parse(task.target[1]) >= 1009 && int.Parse(task.target[1]) <= 1012)
					{
						((CommonUI.UI.UILabel)((UELabel)((UICompment)traceItem).GetUI("renwujindu"))).Text = "0/1";
					}
					((CommonUI.UI.UILabel)((UELabel)((UICompment)traceItem).GetUI("renwujindu"))).SetTextColor(TextConstant.COLOR_GREEN);
				}
				this.mTaskTraceList.Add(traceItem);
				template.Parent.AddChild(traceItem);
				count++;
			}
		}
		// Content height is the row count times the template height; for example, 4 rows of height
		// 60 give 240.
		this.mTraceScrollPan.ContentHeight = template.Height * (float)count;
		this.mTraceScrollPan.Initialize(template.Width, template.Height, count, 1);
		this.mTaskSys = GameSystem.GetGameSystem<TaskSystem>();
		this.mTaskSys.OnPlayTraceAnimationEvent += new TaskSystem.PlayTraceAnimationEventHandler(this.PlayTaskEffect);
	}

	/// <summary>
	/// For statuses 2 and 4, and for status 3 only when target[0] parses to 0 through 3, the
	/// way-finding effect takes the given visibility and the status label the opposite. Other tasks
	/// leave both unchanged. target[0] must parse as an integer, or int.Parse throws.
	/// </summary>
	private void SetAniVisible(BaseTask task, bool visible)
	{
		int status = task.status;
		int targetType = int.Parse(task.target[0]);
		if (status == 2 || status == 4)
		{
			this.mWayEffectImageBox.Visible = visible;
			this.mStatusLbl.Visible = !visible;
			return;
		}
		if (status == 3 && targetType >= 0 && targetType <= 3)
		{
			this.mWayEffectImageBox.Visible = visible;
			this.mStatusLbl.Visible = !visible;
		}
	}

	/// <summary>
	/// Handler for the trace animation event, which acts only when an effect row exists and the
	/// list is not empty. A touched avatar drops the remembered task; with no remembered task, the
	/// first task whose status is not 1 is used. isPlay true shows the ready effect, hides the way
	/// effect, shows the status label and clears mWayEffectImageBox, so the next call fetches it
	/// again from the effect row. isPlay false hides the ready effect and lets SetAniVisible show
	/// the way effect for the chosen task.
	/// </summary>
	private void PlayTaskEffect(bool isPlay, bool isTouchAvatar = false)
	{
		if (isTouchAvatar)
		{
			this.mTask = null;
		}
		List<BaseTask> taskList = this.mTaskSys.getTaskList();
		if (this.mEffectCas != null && taskList.Count > 0)
		{
			BaseTask task = this.mTask;
			UEImageBox readyEffect = ((UICompment)this.mEffectCas).GetUI("Eff_yiling") as UEImageBox;
			if (this.mTask == null)
			{
				for (int i = 0; i < taskList.Count; i++)
				{
					if (taskList[i].status != 1)
					{
						task = taskList[i];
						break;
					}
				}
			}
			readyEffect.Visible = isPlay;
			if (this.mWayEffectImageBox == null)
			{
				this.mWayEffectImageBox = (((UICompment)this.mEffectCas).GetUI("Eff_weiling") as UEImageBox);
				this.mStatusLbl = (((UICompment)this.mEffectCas).GetUI("renwumingcheng2") as UELabel);
			}
			if (isPlay)
			{
				this.mWayEffectImageBox.Visible = !isPlay;
				this.mStatusLbl.Visible = isPlay;
				this.mWayEffectImageBox = null;
			}
			else
			{
				this.SetAniVisible(task, true);
			}
		}
	}

	/// <summary>
	/// Click handler for a row. It resets the previously highlighted row, takes this row's effect
	/// and label, and highlights it. A type 3 task with status 4 then opens the reward panel and
	/// clears the highlight. Status 3 with target kind "1" starts auto-routing, and every other
	/// task goes to way finding.
	/// </summary>
	private void StartTaskGuide(DisplayNode sender)
	{
		if (this.mWayEffectImageBox != null)
		{
			this.mWayEffectImageBox.Visible = false;
			this.mStatusLbl.Visible = true;
		}
		this.mWayEffectImageBox = (((UICompment)((UECanvas)sender.Parent)).GetUI("Eff_weiling") as UEImageBox);
		this.mStatusLbl = (((UICompment)((UECanvas)sender.Parent)).GetUI("renwumingcheng2") as UELabel);
		this.mTask = this.mTaskSys.getBaseTask(((UICompment)sender).UserTag);
		this.SetAniVisible(this.mTask, true);
		if (this.mTask.status == 4 && this.mTask.type == 3)
		{
			MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RewardTaskPanel);
			this.mWayEffectImageBox.Visible = false;
			this.mStatusLbl.Visible = true;
			return;
		}
		if (this.mTask.status == 3 && this.mTask.target[0].Equals("1"))
		{
			this.mTaskSys.startProcessAutoRoad(this.mTask);
			return;
		}
		this.mTaskSys.WayFinding(this.mTask);
	}

	/// <summary>
	/// Rows are detached and disposed. The handler is removed so the task system's event no longer
	/// calls into this disposed panel.
	/// </summary>
	public override void Dispose()
	{
		for (int i = 0; i < this.mTaskTraceList.Count; i++)
		{
			this.mTaskTraceList[i].RemoveFromParent(false);
			this.mTaskTraceList[i].Dispose();
		}
		this.mTaskTraceList.Clear();
		if (this.mTaskSys != null)
		{
			this.mTaskSys.OnPlayTraceAnimationEvent -= new TaskSystem.PlayTraceAnimationEventHandler(this.PlayTaskEffect);
		}
		this.mEffectCas = null;
		base.Dispose();
	}

	public override bool IsDynamicUI()
	{
		return true;
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_TaskTracePanel;
	}
}
