/*
 * Loads a layout file, builds a Task page and a Group page from one panel template, and slides the
 * panel root in and out horizontally. The constructor loads mRoot. Init then looks up the widgets,
 * clones the pages into poolCursors and starts with the Task page shown and the panel open. The
 * tab buttons pick which page is visible. The toggle button starts an eased 0.5 second move, and
 * bMoving blocks new moves until the finish callback sets bOpend from where the panel ended up.
 * Dispose clears the button handlers before UnInit nulls the buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI;
using CommonUI.Action;
using CommonUI.Loader;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Editor;


public class MFUIMainCityFormLC : MFUIMainCityFormData
{
	UECanvas CanMain;
	UECanvas CanPanelRoot;
	UECanvas CanPanel;
	UEToggleButton BtnTask;
	UEToggleButton BtnGroup;
	UEToggleButton BtnToggle;
	UECanvas CanFrame;

	string PanelRootName = "ZZ01";
	string PANEL = "ZZ0103";
	string BtnTaskName = "ZZ0102";
	string BtnGroupName = "ZZ0202";
	string BtnToggleName = "ZZ0104";
	string Frame = "ToggleFrame";

	bool bMoving = false;
	bool bOpend = false;

	/// <summary>
	/// Maps each page type to its cloned canvas. InitPanel fills it, and UnInit removes every page
	/// from its parent and empties it.
	/// </summary>
	Dictionary<PanelType,UECanvas> poolCursors = new Dictionary<PanelType,UECanvas>();
	public enum PanelType{
		Null = 0,
		Task = 1,
		Group = 2
	}

	public MFUIMainCityFormLC(MFUIMainCityForm parent,MFUIMainCityHUD hud):base(parent,hud,OpenFunUIPos.Null)
	{
        LoadFile();
	}
	
	public override void Init ()
	{
		InitUI ();
		InitUICallBack ();
	}
	
	/// <summary>
	/// After this the dictionary is empty, so GetTaskPage and GetGroupPage throw
	/// KeyNotFoundException until the pages are built again.
	/// </summary>
	public override void UnInit ()
	{
		CanPanelRoot = null;
		CanPanel = null;
		CanFrame = null;
		BtnTask = null;
		BtnGroup = null;
		BtnToggle = null;
        foreach (UECanvas view in poolCursors.Values)
        {
            if (view == null)
                continue;
            view.RemoveFromParent(true);
        }
        poolCursors.Clear();
	}

	void UninitUICallBack()
	{
		BtnTask.OnTouchBegin = null;
		BtnGroup.OnTouchBegin = null;
		BtnToggle.OnTouchBegin = null;
	}

	public override bool IsDynamicUI ()
	{
		return true;
	}

	public override uint GetID ()
	{
		return 0;
	}

	/// <summary>
	/// UninitUICallBack must run first: it reads the button fields that UnInit sets to null, so
	/// swapping the two calls would throw NullReferenceException.
	/// </summary>
	public override void Dispose ()
	{
		UninitUICallBack ();
		UnInit();
		base.Dispose ();
	}

    void LoadFile()
    {
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/ZZ.xml.gui.xml") as UERoot;
		AddChild(mRoot);
    }

	void InitUI()
	{
		mRoot.TouchPassHere = true;
		base.TouchPassHere = true;
		
		CanMain = mRoot.GetUI("ZhuUI") as UECanvas;
		CanMain.TouchPassHere = true;
		mRoot.GetUI("ZZ01").TouchPassHere = true;
		CanMain.X = CanMain.X - MFUISystem.UIStage.StageOffsetX;
		CanMain.Y = CanMain.Y - MFUISystem.UIStage.StageOffsetY;
		
		CanPanelRoot   = mRoot.GetUI(PanelRootName)  as UECanvas;
		CanPanel = mRoot.GetUI(PANEL) as UECanvas;
		CanFrame = mRoot.GetUI(Frame) as UECanvas;
		
		BtnTask = mRoot.GetUI(BtnTaskName) as UEToggleButton;
		BtnTask.OnTouchBegin = OnBtnTaskClick;
		BtnGroup = mRoot.GetUI(BtnGroupName) as UEToggleButton;
		BtnGroup.OnTouchBegin = OnBtnGroupClick;
		BtnToggle = mRoot.GetUI(BtnToggleName) as UEToggleButton;
		BtnToggle.OnTouchBegin = OnBtnToggleClick;
		InitPanel();
	}

	void InitUICallBack()
	{
	}

	/// <summary>
	/// Indexes the dictionary directly, so it throws if called before InitPanel or after UnInit.
	/// </summary>
	public UECanvas GetGroupPage()
    {
        Debuger.Log("CanPanelRoot.X " + CanPanelRoot.X);
		return poolCursors[PanelType.Group];
	}

	public void EnableTaskPage()
    {
		UpdateToTask();
	}

	public void EnableGroupPage()
    {
		UpdateToGroup();
    }

	/// <summary>
	/// Open puts the root at X 0, and closed puts it at minus the frame width, e.g. width 300 gives
	/// X -300. Unlike the toggle click, this does not check bMoving.
	/// </summary>
	public void EnableSlide(bool show)
	{
		if (show)
        {
			PanelMove(new Vector2(0, CanPanelRoot.Y));
		}else{
			PanelMove(new Vector2(-CanFrame.Width, CanPanelRoot.Y));
		}
	}
	
	public UECanvas GetTaskPage()
    {
		return poolCursors[PanelType.Task];
	}


	void InitPanel()
	{
		// Each page is a clone of CanPanel, added as a child of CanPanel itself at local 0,0 and
		// hidden until ShowPage picks it.
		UECanvas task = CanPanel.Clone() as UECanvas;
		poolCursors[PanelType.Task] = task;
		task.X = 0f;
		task.Y = 0f;
		task.Name = "InitPanel.Task";
		CanPanel.AddChild(task);
		task.Visible = false;
		
		UECanvas group = CanPanel.Clone() as UECanvas;
		poolCursors[PanelType.Group] = group;
		group.X = 0f;
		group.Y = 0f;
		group.Name = "InitPanel.Group";
		CanPanel.AddChild(group);
		group.Visible = false;
		
		// The start state is kept consistent: Task page shown, root at X 0, toggle selected and
		// bOpend true, all meaning open.
		UpdateToTask();
		CanPanelRoot.X = 0;
		BtnToggle.IsSelect = true;
		bOpend = true;
	}
	
	void OnBtnTaskClick(DisplayNode sender)
	{
		UpdateToTask();
	}

	void OnBtnGroupClick(DisplayNode sender)
	{
		UpdateToGroup();
	}

	void UpdateToTask ()
	{
		if (IsPageCanUse(PanelType.Task)) {
			ShowPage(PanelType.Task);
			ShowTab(PanelType.Task);
		} else {
			// With no Task page, only the tab selection changes.
			ShowTab(PanelType.Task);
		}
	}

	void UpdateToGroup ()
	{
		if (IsPageCanUse(PanelType.Group)) {
			ShowPage(PanelType.Group);
			ShowTab(PanelType.Group);
		} else {
			// A missing Group page falls back to the Task page and its tab.
			UpdateToTask();
		}
	}
	
	bool IsPageCanUse(PanelType pt)
	{
		if (!poolCursors.ContainsKey(pt))
			return false;
		UECanvas view = poolCursors[pt];
		if (view == null)
			return false;
		return true;
	}

	/// <summary>
	/// Exactly the chosen page becomes visible and every other page is hidden. Null entries are
	/// skipped.
	/// </summary>
	void ShowPage(PanelType pt)
	{
		UECanvas view = poolCursors [pt];
		foreach (UECanvas canvas in poolCursors.Values)
        {
            if (canvas == null)
                continue;
			if (canvas == view)
				canvas.Visible = true;
			else
				canvas.Visible = false;
		}
	}
	
	void ShowTab(PanelType pt)
	{
		switch (pt) {
		case PanelType.Task:
			BtnTask.IsSelect = true;
			BtnGroup.IsSelect = false;
			break;
		case PanelType.Group:
			BtnGroup.IsSelect = true;
			BtnTask.IsSelect = false;
			break;
		}
	}
	
	void OnBtnToggleClick(DisplayNode sender)
	{
		// While a slide runs, the click is ignored and the toggle goes back to the open or closed
		// state from before the slide.
		if (bMoving)
        {
			BtnToggle.IsSelect = !bOpend;
			return;
		}
		// The toggle's new selection decides the direction: selected opens to X 0, unselected
		// slides left by the frame width.
		if (BtnToggle.IsSelect)
        {
			PanelMove(new Vector2(0,CanPanelRoot.Y));
		}else{
            PanelMove(new Vector2(-CanFrame.Width, CanPanelRoot.Y));
        }
	}
	
	void PanelMove(Vector2 endPos)
	{
		// Stays true until HandleHorizontalCallback runs at the end of the move.
		bMoving = true;
		MoveAction a = new MoveAction();
		a.TargetX = endPos.x;
		a.TargetY = endPos.y;
		a.Duration = 0.5f;
		a.ActionFinishCallBack = HandleHorizontalCallback;
		a.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_TWEEN;
		CanPanelRoot.AddAction(a);
	}

	void HandleHorizontalCallback(IActionCompment sender)
	{
		bMoving = false;
		// Open or closed is judged from the final X against half the root's own width. With width
		// 400, X -300 is below -200, so the panel counts as closed, while X 0 counts as open. The
		// toggle is then set to match.
		if (CanPanelRoot.X < -CanPanelRoot.Width/2)
        {
			bOpend = false;
        }
        else
        {
			bOpend = true;
        }
		BtnToggle.IsSelect = bOpend;
	}
    
	public bool getIsOpen()
	{
		return bOpend;
	}

	public UERoot GetRoot()
	{
		return mRoot;
	}
}
