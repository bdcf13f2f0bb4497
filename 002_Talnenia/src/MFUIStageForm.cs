/*
 * Battle stage HUD form that registers itself with MFUIStageHUD when constructed and clears that
 * registration in Dispose. Init builds the left panel once, adds it to CanMain and picks the stage
 * panel to show from the current battle type. UnInit removes the panel and drops the reference, so
 * the next Init creates a new one.
 */
using CommonUI.Editor;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.UI;
using System;
using CommonUI.Editor.UI;

public class MFUIStageForm : MFUIMainCityFormBase
{
	public MFUIStageFormL mMFUIStageFormL;

	public MFUIStageForm()
	{
		MFUIStageHUD.Instance.SetForm(this);
	}

	public override void Init()
	{
		base.Init();
		if (mMFUIStageFormL == null)
		{
			mMFUIStageFormL = new MFUIStageFormL();
			CanMain.AddChild(mMFUIStageFormL);
		}
		// Init runs on the panel each time, even when the panel already existed.
		mMFUIStageFormL.Init();
		EnterMapType();
		TouchPassHere = true;
	}
	public override void UnInit()
	{
		base.UnInit();
		
		if (mMFUIStageFormL != null)
		{
			bool isDynamicUI = mMFUIStageFormL.IsDynamicUI();
			// Removed using the panel's own dynamic flag, then set to null, so GetGroupLayer,
			// GetTaskLayer and ShowStagePanel only work between Init and UnInit.
			CanMain.RemoveChild(mMFUIStageFormL, isDynamicUI);
			mMFUIStageFormL = null;
		}
	}
	public override bool IsDynamicUI()
	{
		return true;
	}
	public override uint GetID()
	{
		return MFUIConstant.UI_ID_StagePanel;
	}
	public override void Dispose()
	{
		UnInit();
		MFUIStageHUD.Instance.SetForm(null);
		base.Dispose();
	}
	private void InitUI()
	{
	}
	protected override void Update(float delatTime)
	{
		base.Update(delatTime);
		
	}
	public override void ReFreshData()
	{
	}

	public override UECanvas GetGroupLayer()
	{
		return mMFUIStageFormL.GetGroupPage();
	}

	public override UECanvas GetTaskLayer()
	{
		return mMFUIStageFormL.GetTaskPage();
	}

	//显示左边菜单的界面（）
	public void ShowStagePanel(MFUIStageFormL.STAGEPANEL type)
	{
		mMFUIStageFormL.ShowStagePanel(type);
	}

	public void OpenTaskLayer()
	{
		mMFUIStageFormL.OpenPanel();
	}

	public void EnterMapType()
	{

		// PVE shows PVE1. PVP maps E3V0 to PVE3, E0V0 to PVP1 and any other PVP type to PVP3.
		// Guard shows Guard, and other battle types show no panel.
		switch (BattleAPI.Type)
		{
			case BattleType.PVE:
				ShowStagePanel(MFUIStageFormL.STAGEPANEL.PVE1);
				break;
			case BattleType.PVP:
				if (BattleAPI.PType == PVPType.E3V0)
				{
					ShowStagePanel(MFUIStageFormL.STAGEPANEL.PVE3);
				}
				else if (BattleAPI.PType == PVPType.E0V0)
				{
					ShowStagePanel(MFUIStageFormL.STAGEPANEL.PVP1);
				}
				else
				{
					ShowStagePanel(MFUIStageFormL.STAGEPANEL.PVP3);
				}
				break;
			case BattleType.Guard:	//镇妖1vn竞技
				ShowStagePanel(MFUIStageFormL.STAGEPANEL.Guard);
				break;
		}
	}
}
