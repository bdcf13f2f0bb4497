/*
 * Shows an NPC's name, dialog text and a scrolling row of menu entries. The constructor loads the
 * layout and then runs Init, which finds the widgets and fetches the task system that
 * OpenNpcMenuPanel needs for task rows. OpenNpcMenuPanel clones one canvas per menu entry and
 * keeps a controller for each in mMenuCtrlList. Each button's UserTag is its index in that list,
 * so click handlers can find their row. Closing or disposing the panel destroys the clones and
 * empties the list.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;
using Talnenia.Net;
using CommonUI.UI;

public class MFUINpcDialogPanel : MFUIFormBaseFun
{
	const Int32 LINE_HEIGHT = 30;
	
	const Byte TASK_MENU = 0;
	const Byte PVP_TYPE = 60;
	
	UERoot mRoot;
	UEScrollPan mMenuScroll;
	UELabel mNpcName;
	UETextBox mDialogTextBox;
	UECanvas mMenuCanvas;
	
	TaskSystem mTaskSystem;
	int curNpcId;
	
	//--------------------------------------
	// MenuOptionCtrl
	//--------------------------------------
	class MenuOptionCtrl
	{
		public UETextButton btnMenu;
		UELabel lblText;
		public UETextBoxHtml menuContent;
		public UELabel typeLbl;
		public UELabel contentLbl;
		public UECanvas menuCanvas;
		Int32 mMenuType;
		public Int32 menuId;
		
		public MenuOptionCtrl()
		{
			
		}
		
		public Int32 MenuType {
			get { return mMenuType; }
			set { mMenuType = value; }
		}
	}
	/// <summary>
	/// One entry per built row, in build order; a button's UserTag indexes into this list.
	/// </summary>
	List<MenuOptionCtrl> mMenuCtrlList = new List<MenuOptionCtrl>();
	bool mIsRotateShot = true;
	
	public MFUINpcDialogPanel()
	{
		LoadFile();
	}
	private void LoadFile()
	{
		mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/tongyong/jiaohu.gui.xml") as UERoot;
		AddChild(mRoot);
		
		Init();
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
		return MFUIConstant.UI_ID_NpcDialogPanel;
	}
	
	public override bool IsHideHud()
	{
		return true;
	}
	
	protected override void FindCompment()
	{
		mMenuScroll = mRoot.GetUI("Caidanbeijing") as UEScrollPan;
		mNpcName = mRoot.GetUI("npc") as UELabel;
		mDialogTextBox = mRoot.GetUI("talkneirong") as UETextBox;
		mMenuCanvas = mRoot.GetUI("Cvs_openfun1") as UECanvas;
	}
	
	public void OpenNpcMenuPanel( List<TaskSystem.NpcMenuInfo> npcMenuList, Int32 npcId )
	{
		RNpcCell npcCell = RegionAPI.NpcGet(npcId);
		// For an unknown NPC nothing is shown and no rows are built.
		if( npcCell == null )
			return;
		npcCell.Sound();
		mNpcName.Text = npcCell.GetName();
		
		var dataCount = npcMenuList.Count;
		// The scroll is sized from the template canvas before any rows are added.
		mMenuScroll.Initialize(mMenuCanvas.Width, mMenuCanvas.Height, 1,dataCount);
		
		// Rows are appended and tags count from 0, so this relies on CloseSelf or Dispose having
		// emptied mMenuCtrlList since the last open.
		for (Int32 i = 0; i < dataCount; i++)
		{
			MenuOptionCtrl menu = new MenuOptionCtrl();
			// Each row gets its own clone of the template canvas. The clone, not the template,
			// goes into the scroll, and DestroyCloneList later disposes it.
			menu.menuCanvas = mMenuCanvas.Clone() as UECanvas;
			
			UECanvas canvas = menu.menuCanvas;
			menu.contentLbl = canvas.GetUI("funname") as UELabel;
			UELabel content = menu.contentLbl;
			menu.btnMenu = canvas.GetUI( "Btn_fun" ) as UETextButton;
			UETextButton btn = menu.btnMenu;
			
			// Storing the row index on the button lets GetMenuObject map a click back to this
			// row's controller.
			btn.UserTag = i;
			TaskSystem.NpcMenuInfo npcinfo = npcMenuList[i];
			
			// menuType 1 opens a game function by id. Any other type is treated as a task, so its
			// id must resolve through getBaseTask to fill the task type label.
			if (npcinfo.menuType == 1)
			{
				btn.OnTouchClick = OnBtnMenuClick;
			}
			else
			{
				btn.OnTouchClick = OpenTaskTalk;
				menu.typeLbl = canvas.GetUI("funtype") as UELabel;
				UELabel type = menu.typeLbl;
				type.Text = TextConstant.TaskTypeToString((byte)mTaskSystem.getBaseTask( npcinfo.id ).type);
			}
			
			menu.MenuType = npcinfo.menuType;
			menu.menuId = npcinfo.id;
			content.Text = npcinfo.menuContent;
			
			mMenuCtrlList.Add(menu);
			
			// Rows are laid side by side: with a 200-wide canvas, row 0 sits at the template X,
			// row 1 at X+200 and row 2 at X+400.
			Single CanvasX = canvas.X + i*canvas.Width;
			canvas.SetLocation(CanvasX,canvas.Y);
			canvas.Visible = true;
			mMenuScroll.AddChild(canvas);
		}
		
		String dlg = npcCell.GetDlg();
		// With no dialog text, whatever the box already holds stays shown.
		if(dlg!=null){
			mDialogTextBox.Text = dlg;
		}
	}
	
	public override void Init()
	{
		FindCompment();
		mTaskSystem = GameSystem.GetInstance().GetTaskSystem();

		var stageOffsetX = MFUISystem.UIStage.StageOffsetX;
		var stageOffsetY = MFUISystem.UIStage.StageOffsetY;
		
		// Touching the panel outside any button closes it.
		OnTouchClick = Close;
		
		UECanvas bg = mRoot.GetUI("Cvs_jiaohu") as UECanvas;
		// Widens the background by the stage offset on both sides. With offset 40 and width 960, X
		// moves left by 40 and the width becomes 1040. Y moves down by the vertical offset.
		bg.X -= stageOffsetX;
		bg.Y += stageOffsetY;
		bg.setSize(bg.Width + stageOffsetX * 2, bg.Height);
	}
	
	MenuOptionCtrl GetMenuObject( DisplayNode menuBtn)
	{
		Int32 index = menuBtn.UserTag;
		// The tag is only valid while the list still holds the rows from the current open.
		return mMenuCtrlList[index];
	}
	
	void OnBtnMenuClick(DisplayNode sender)
	{
		mIsRotateShot = false;
		
		MenuOptionCtrl menu = GetMenuObject(sender);
		
		RegionUISystem regionUISytem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell cell = regionUISytem.GetCell(menu.menuId);
		regionUISytem.OpenSys(cell);
		
		// After the function is opened, the panel closes and its rows are destroyed.
		CloseSelf();
	}
	
	void OpenTaskTalk(DisplayNode sender)
	{
		MenuOptionCtrl menu = GetMenuObject(sender);
		mTaskSystem.openNpcMenu(mTaskSystem.getBaseTask(menu.menuId), 0);
		
		// Opening a task talk only hides the panel. The rows stay until CloseSelf or Dispose.
		Visible = false;
		
	}
	
	protected override void CloseSelf()
	{
		RegionAPI.DlgClose(null);
		RegionAPI.StopSound();
		
		Visible = false;
		mIsRotateShot = true;
		// Destroying the clones here lets the next open start with an empty list and tags from 0.
		DestroyCloneList();
	}
	void Close(DisplayNode sender) 
	{
		CloseSelf();
	}
	
	void RemoveNode(UICompment node)
	{
		node.RemoveFromParent(false);
		node.Dispose();
	}
	
	void DestroyCloneList()
	{
		for (Int32 i = 0; i < mMenuCtrlList.Count; ++i)
		{
			RemoveNode(mMenuCtrlList[i].menuCanvas);
		}
		// The list is cleared after the canvases are disposed, so no controller points at a
		// disposed canvas.
		mMenuCtrlList.Clear();
	}
	
	public override void Dispose()
	{
		DestroyCloneList();
		// Dispose also releases the camera focus on top of the clone cleanup.
		RegionAPI.FeatureCameraUnFocus();
		
		base.Dispose();
	}
}
