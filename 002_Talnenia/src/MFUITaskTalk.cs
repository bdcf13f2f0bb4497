/*
 * Shows a full-screen NPC talk panel for one task: either the task's accept, prompt or submit
 * dialog with its rewards, or the NPC's own greeting text. OpenTaskTalkPanel stores the task in
 * mCurrentTask. For status 4 it calls RefreshDialog with the submit NPC id, and for status 2 with
 * the accept NPC id. RefreshDialog shows the NPC name, captions the button and fills the labels
 * and reward icons. OpenDialogDefaultPanel instead hides the task controls and shows the NPC
 * dialog text. A click on the panel goes through CloseSelf, which restores control visibility and
 * notifies the task system; the button passes mCurrentTask to the task system's ExecuteTask.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using System.Collections.Generic;
using UnityEngine;

public class MFUITaskTalk : MFUIFormBaseFun, ITask
{
	private const string ACCEPTED_NPC_DIALOGUEL1 = "acceptedNpcDialogue1";

	private const string TASK_STATUS_COLOR = "taskColor";

	private const string TASK_BTN_NAME = "accept";

	private const int ITEM_NUM = 6;

	private const string LabelTaskAward1Name = "taskaward1";

	private const string LabelTaskAward2Name = "taskaward2";

	private const string LabelTaskAward3Name = "taskaward3";

	private const string LabelTaskAward4Name = "taskaward4";

	/// <summary>
	/// Task status colour table, parsed in Init from xml/task/task_status_color.
	/// </summary>
	private XMLTable mTaskColorTable;

	private UETextBox mDialogContent;

	private UECanvas mAwardCanvas;

	private UELabel mNameLabel;

	private UELabel mExpLabel;

	private UELabel mTaskNameLabel;

	private UELabel mTaskTypeLbl;

	private UEImageBox mShadeImageBox;

	private UERoot mRoot;

	public UETextButton taskBtn;

	private TaskSystem mTaskSystem;

	/// <summary>
	/// Task the panel shows. It is set only by OpenTaskTalkPanel with a non-null task, and
	/// RefreshDialog, the ShowDialog_ methods, ShowReward and the button handler read it, so it
	/// must be set before any of them run.
	/// </summary>
	private BaseTask mCurrentTask;

	public MFUITaskTalk()
	{
		// The layout is built and attached before Init, because Init finds every child control by
		// name under mRoot.
		this.mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/renwu/renwu_talk.gui.xml");
		this.AddChild(this.mRoot);
		this.Init();
	}

	protected override void OnPanelOpen(bool[] tabSwitch)
	{
		base.OnPanelOpen(tabSwitch);
	}

	protected override void OnPanelClose()
	{
	}

	public override bool IsFullScreen()
	{
		return true;
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_TaskTalkPanel;
	}

	public override bool IsHideHud()
	{
		return true;
	}

	public override void Init()
	{
		float stageOffsetX = MFUISystem.UIStage.StageOffsetX;
		float stageOffsetY = MFUISystem.UIStage.StageOffsetY;
		// A click anywhere on the panel itself closes it.
		this.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.CloseTaskTalkPanel);
		this.mDialogContent = (((UICompment)this.mRoot).GetUI("talkneirong") as UETextBox);
		this.mTaskTypeLbl = (((UICompment)this.mRoot).GetUI("taskname1") as UELabel);
		this.mTaskNameLabel = (((UICompment)this.mRoot).GetUI("taskname2") as UELabel);
		this.mAwardCanvas = (((UICompment)this.mRoot).GetUI("award") as UECanvas);
		this.mNameLabel = (((UICompment)this.mRoot).GetUI("npc") as UELabel);
		this.mShadeImageBox = (((UICompment)this.mRoot).GetUI("tasknamediwen") as UEImageBox);
		this.taskBtn = (((UICompment)this.mRoot).GetUI("accept") as UETextButton);
		this.taskBtn.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.Shortcut);
		this.mTaskColorTable = new XMLTable();
		this.mTaskColorTable.AnalysisXml("xml/task/task_status_color", "task_statuses", "taskStatus");
		UECanvas background = ((UICompment)this.mRoot).GetUI("background") as UECanvas;
		// The background is moved left by the horizontal stage offset and widened by twice that
		// offset, so it overhangs both sides equally. For example, an offset of 40 on a width of
		// 960 gives X-40 and width 1040. It is also moved down by the vertical offset.
		background.X -= stageOffsetX;
		background.Y += stageOffsetY;
		background.setSize(background.Width + stageOffsetX * 2f, background.Height);
	}

	private void Shortcut(DisplayNode sender)
	{
		this.HandleShortcutTask();
	}

	private void HandleShortcutTask()
	{
		GameSystem.GetInstance().GetTaskSystem().ExecuteTask(this.mCurrentTask);
	}

	/// <summary>
	/// Fills the panel for one NPC. It shows the NPC name and makes the button visible, hides the
	/// button for task type 3, and captions it from the task status. It then chooses the dialog by
	/// status: 2 accept, 3 prompt, 4 submit; 1, 5 and any other status add nothing more.
	/// </summary>
	private void RefreshDialog(int _npcId)
	{
		DEBUG.GYMLog("RefreshDialog");
		this.taskBtn.Visible = true;
		GameObject root = RegionAPI.NpcGet(_npcId).GetRoot();
		RNpcCell npcCell = RegionAPI.NpcGet(_npcId);
		this.mNameLabel.Text = npcCell.GetName();
		// A negative NPC id closes the panel instead of showing a dialog.
		if (_npcId < 0)
		{
			this.CloseSelf();
			return;
		}
		if (this.mCurrentTask.type == 3)
		{
			this.taskBtn.Visible = false;
		}
		this.taskBtn.SetButtonText(TextConstant.TaskStatusToBtnString(this.mCurrentTask.status));
		switch (this.mCurrentTask.status)
		{
		case 1:
		case 5:
			return;
		case 2:
			this.ShowDialog_AcceptTask();
			return;
		case 3:
			this.ShowDialog_PromptTask();
			return;
		case 4:
			this.ShowDialog_SubmitTask();
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Looks up the type label by name on each call; it is the same control Init stores in
	/// mTaskTypeLbl. Both labels are made visible here because SetControlVisible(false) may have
	/// hidden them.
	/// </summary>
	private void SetTaskLabelText(string taskType, string taskName, string taskStatus)
	{
		UELabel typeLabel = (UELabel)((UICompment)this.mRoot).GetUI("taskname1");
		typeLabel.Visible = true;
		this.mTaskNameLabel.Visible = true;
		this.mTaskNameLabel.Text = taskName;
		typeLabel.Text = taskType;
	}

	private void ShowDialog_SubmitTask()
	{
		this.SetTaskLabelText(TextConstant.TaskTypeToString((byte)this.mCurrentTask.type), this.mCurrentTask.name, string.Empty);
		this.ShowReward();
	}

	private void OnItemClick(DisplayNode sender)
	{
		MFItem item = sender as MFItem;
		MFItemOP.ShowItemInfoBox(item.GetItemInfo(), this.mRoot, null, false);
	}

	/// <summary>
	/// Puts one reward into the named icon canvas. It sets the item's count to num, wraps the item
	/// in an MFItem that opens the item info box on touch, and clears the canvas's earlier children
	/// first so repeated refreshes do not stack icons.
	/// </summary>
	private void ShowProp(string imageName, ItemBase item, int num)
	{
		UECanvas iconCanvas = (UECanvas)((UICompment)this.mRoot).GetUI(imageName);
		iconCanvas.Visible = true;
		item.setItemNum(num);
		MFItem itemNode = new MFItem(item);
		itemNode.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.OnItemClick);
		iconCanvas.RemoveChildren(0, -1, true);
		iconCanvas.AddChild(itemNode);
	}

	/// <summary>
	/// Hides slots Icon_daoju1 to Icon_daoju5 (the loop stops before 6). It then fills slots from 1
	/// upward in dictionary enumeration order, one per entry, with the key as item id and the value
	/// as count. For example, two entries fill slots 1 and 2 and leave 3 to 5 hidden; a null reward
	/// leaves every slot hidden.
	/// </summary>
	private void ShowReward()
	{
		for (int i = 1; i < 6; i++)
		{
			UECanvas iconCanvas = (UECanvas)((UICompment)this.mRoot).GetUI("Icon_daoju" + i);
			iconCanvas.Visible = false;
		}
		Dictionary<int, int> reward = this.mCurrentTask.reward;
		if (reward != null)
		{
			int index = 1;
			using (Dictionary<int, int>.Enumerator enumerator = reward.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, int> pair = enumerator.Current;
					ItemBase item = ItemManager.getInstance.getItem(pair.Key);
					this.ShowProp("Icon_daoju" + index, item, pair.Value);
					index++;
				}
			}
		}
	}

	private void ShowDialog_AcceptTask()
	{
		this.SetTaskLabelText(TextConstant.TaskTypeToString((byte)this.mCurrentTask.type), this.mCurrentTask.name, TextConstant.TaskStatusToString(this.mCurrentTask.status));
		this.ShowReward();
	}

	private void SetTaskName(string taskType, string taskName, string taskStatus, UELabel typeLabel, UELabel statusLabel)
	{
		typeLabel.Text = taskType;
		this.mTaskNameLabel.Text = taskName;
	}

	/// <summary>
	/// Used for status 3. It fills the type and name labels, then replaces the status caption that
	/// RefreshDialog set on the button with the way-finding text.
	/// </summary>
	private void ShowDialog_PromptTask()
	{
		this.SetTaskName(TextConstant.TaskTypeToString((byte)this.mCurrentTask.type), this.mCurrentTask.name, "(" + TextConstant.GetValue(TextConstantName.WAY_FINDING + ")"), (UELabel)((UICompment)this.mRoot).GetUI("taskname1"), null);
		((UETextButton)((UETextButton)((UICompment)this.mRoot).GetUI("accept"))).SetButtonText(TextConstant.GetValue(TextConstantName.WAY_FINDING));
	}

	/// <summary>
	/// Switches between the task controls and the plain dialog text. true shows the button, shade,
	/// awards and both task labels and hides the dialog text box; false does the reverse.
	/// </summary>
	private void SetControlVisible(bool visible)
	{
		this.taskBtn.Visible = visible;
		this.mShadeImageBox.Visible = visible;
		this.mAwardCanvas.Visible = visible;
		this.mDialogContent.Visible = !visible;
		this.mTaskNameLabel.Visible = visible;
		this.mTaskTypeLbl.Visible = visible;
	}

	/// <summary>
	/// Greeting mode: hides the task controls and shows the NPC name. The NPC's dialog text is
	/// shown only when the NPC has one; otherwise the previous text stays. The type and name labels
	/// are blanked.
	/// </summary>
	public void OpenDialogDefaultPanel(int _npcId)
	{
		this.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.CloseTaskTalkPanel);
		this.SetControlVisible(false);
		RNpcCell npcCell = RegionAPI.NpcGet(_npcId);
		this.mNameLabel.Text = npcCell.GetName();
		string dlg = npcCell.GetDlg();
		if (dlg != null)
		{
			this.mDialogContent.Text = dlg;
		}
		this.SetTaskName(string.Empty, string.Empty, string.Empty, (UELabel)((UICompment)this.mRoot).GetUI("taskname1"), null);
	}

	private void CloseTaskTalkPanel(DisplayNode sender)
	{
		this.CloseSelf();
	}

	/// <summary>
	/// Hides the panel and sets the task controls back to visible, so the next task dialog starts
	/// from that state. It then tells the task system, with a null argument, that the talk is
	/// closed.
	/// </summary>
	protected override void CloseSelf()
	{
		base.Visible = false;
		this.SetControlVisible(true);
		this.mTaskSystem = GameSystem.GetInstance().GetTaskSystem();
		this.mTaskSystem.CloseTaskTalk(null);
	}

	public override void Dispose()
	{
		// Releases the camera focus before the base class disposes the panel.
		RegionAPI.FeatureCameraUnFocus();
		base.Dispose();
	}

	public void UpdateCurrentTask(BaseTask task)
	{
	}

	/// <summary>
	/// Only tasks with status 4 or 2 refresh the panel. Any other status only replaces mCurrentTask
	/// and leaves the display unchanged.
	/// </summary>
	public void OpenTaskTalkPanel(BaseTask task)
	{
		if (task != null)
		{
			this.mCurrentTask = task;
		}
		// task is read here only when non-null, and mCurrentTask is only replaced for a non-null
		// task.
		if (task != null && task.status == 4)
		{
			this.RefreshDialog(task.submitNpcId);
		}
		if (task != null && task.status == 2)
		{
			this.RefreshDialog(task.acceptNpcId);
		}
	}

	public void UpdateTaskListUI(List<BaseTask> taskList)
	{
	}
}
