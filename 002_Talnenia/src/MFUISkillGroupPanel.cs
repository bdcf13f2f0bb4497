/*
 * Hosts the skill screen: it loads the skillmain layout and places an MFUITalentPanel inside the
 * skill tree banner canvas. Two toggle tabs switch that panel between upgrade and awaken modes.
 * onTabClick and OnPanelOpen call OpenTab with tab 1 or 2, and OnTabOpen maps tab 1 to the skill
 * mode and tab 2 to awaken; each mode selects its own toggle and calls SetSwitchTag on the talent
 * panel. Coin and skill-point counts are refreshed on CharacterSystem currency notifications.
 * Per-tab hint tags follow RegionUISystem. Init subscribes both handlers and Dispose removes them,
 * so the two places must stay paired.
 */
using UnityEngine;
using Talnenia;
using Talnenia.Net;
using CommonUI;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Layout;
using CommonLang;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Events;


public class MFUISkillGroupPanel : MFUIFormBase
{
	private UERoot mRoot;

	private UEToggleButton mSkillBtn;//技能按钮

	private UEToggleButton mAwakenBtn;//觉醒按钮

	private UEImageBox mSkillTag;

	private UEImageBox mAwakeTag;

	private UELabel mGold;//金币价格

	private UELabel mSkillPoint;//技能点价格

	private MFUITalentPanel mTalentPanel;

	private RegionUISystem mRegionUISystem;

	public MFUISkillGroupPanel()
	{
		this.LoadFile();
	}

	private void LoadFile()
	{
		//加载UI文件对应路径
		this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/jinengnew/skillmain.gui.xml");
		this.AddChild(this.mRoot);
		this.Init();
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_SkillPanel;
	}

	public override void Dispose()
	{
		this.mSkillBtn = null;
		this.mAwakenBtn = null;
		this.mGold = null;
		this.mSkillPoint = null;
		this.mSkillTag = null;
		this.mAwakeTag = null;
		if (this.mTalentPanel != null)
		{
			// The talent panel is detached from the banner before it is disposed, and the field is
			// nulled so LookSkill and the tab handlers skip it afterwards.
			this.mTalentPanel.RemoveFromParent(false);
			this.mTalentPanel.Dispose();
			this.mTalentPanel = null;
		}
		CharacterSystem gameSystem = GameSystem.GetGameSystem<CharacterSystem>();
		// Removing a new delegate built from the same target and method unsubscribes the handler
		// that Init added, because C# compares delegates by target and method.
		gameSystem.OnCurrencyNotify -= new CharacterSystem.HandleCurrencyNotify(this.UpdateCurrency);
		// mRegionUISystem is assigned in Init, which the constructor always runs, so it is set by
		// the time Dispose runs.
		this.mRegionUISystem.OnUpdateMapButtonHint -= new RegionUISystem.MapButtonHintHandler(this.OnUpdateMapButton);
		base.Dispose();
	}
	//加载UI相关数据
	public override void Init()
	{
		UECanvas uECanvas = (UECanvas)this.mRoot.GetUI("Cvs_skillTreeBanner");//技能面板
		uECanvas.ScrollRect = uECanvas.Bounds;
		this.mTalentPanel = new MFUITalentPanel();
		uECanvas.AddChild(this.mTalentPanel);//天赋面板
		this.mSkillTag = (UEImageBox)this.mRoot.GetUI("Img_tixing1");
		this.mSkillTag.Visible = false;
		this.mAwakeTag = (UEImageBox)this.mRoot.GetUI("Img_tixing2");
		this.mAwakeTag.Visible = false;
		this.mSkillBtn = (UEToggleButton)this.mRoot.GetUI("btn_skillColor");//技能按钮
		// Both tabs react on touch begin rather than on click, and they share one handler that
		// tells them apart by sender.
		this.mSkillBtn.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.onTabClick);
		this.mAwakenBtn = (UEToggleButton)this.mRoot.GetUI("btn_skill");//觉醒按钮
		this.mAwakenBtn.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(this.onTabClick);
		this.mRoot.GetUI("close").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickClose);
		this.mGold = (UELabel)this.mRoot.GetUI("lab_gold");
		this.mSkillPoint = (UELabel)this.mRoot.GetUI("lab_skillPoint");
		CharacterSystem gameSystem = GameSystem.GetGameSystem<CharacterSystem>();
		gameSystem.OnCurrencyNotify += new CharacterSystem.HandleCurrencyNotify(this.UpdateCurrency);
		this.mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		this.mRegionUISystem.OnUpdateMapButtonHint += new RegionUISystem.MapButtonHintHandler(this.OnUpdateMapButton);
		// Called once here so the labels show current values before any currency notification
		// arrives.
		this.UpdateCurrency();
	}

	public void LookSkill(int skillId)
	{
		if (this.mTalentPanel != null)
		{
			this.mTalentPanel.LookSkill(skillId);
		}
	}

	private void OnUpdateMapButton()
	{
		this.SetBtnTag("tab_skillTree");
		this.SetBtnTag("tab_skillColor");
	}

	//点击技能天赋界面
	private void onTabClick(DisplayNode sender)
	{
		UEToggleButton uIToggleButton = sender as UEToggleButton;
		if (uIToggleButton != null)
		{
			// Forced to selected on touch; OnClickSkill or OnClickAwaken then sets both toggles
			// explicitly.
			uIToggleButton.IsSelect = true;
		}
		if (sender == this.mSkillBtn)
		{
			this.OpenTab(1u);
		}
		else if (sender == this.mAwakenBtn)
		{
			this.OpenTab(2u);
		}
	}

	protected override void OnPanelOpen(bool[] tabSwitch)
	{
		// Index 0 controls the skill tab and index 1 the awaken tab; any further entries fall
		// through SetBtnTag's switch with no effect. A null array skips visibility changes, and
		// tab 1 is opened in every case.
		if (tabSwitch != null)
		{
			for (int i = 0; i < tabSwitch.Length; i++)
			{
				this.SetBtnTag(i, tabSwitch[i]);
			}
		}
		this.OpenTab(1u);
		base.OnPanelOpen(tabSwitch);
	}

	protected override void OnTabOpen(uint tabId, uint lastTabId)
	{
		switch (tabId)
		{
		case 1u:
			this.OnClickSkill(this.mSkillBtn);
			break;
		case 2u:
			this.OnClickAwaken(this.mAwakenBtn);
			break;
		}
	}

	//0是技能，1是觉醒
	public void SetBtnTag(int tag, bool isShow)
	{
		switch (tag)
		{
		case 0:
			this.mSkillBtn.Visible = isShow;
			this.SetBtnTag("tab_skillTree");
			break;
		case 1:
			this.mAwakenBtn.Visible = isShow;
			this.SetBtnTag("tab_skillColor");
			break;
		}
	}

	private void SetBtnTag(string openFunConstant)
	{
		RegionUISystem gameSystem = GameSystem.GetGameSystem<RegionUISystem>();
		// The hint is looked up before the key is checked; "tab_skillTree" drives the skill tag,
		// "tab_skillColor" drives the awaken tag, and any other key changes nothing.
		bool flag = gameSystem.IsNormalHit(openFunConstant);
		if (openFunConstant != null)
		{
			if (!(openFunConstant == "tab_skillTree"))
			{
				if (openFunConstant == "tab_skillColor")
				{
					this.mAwakeTag.Visible = flag;
				}
			}
			else
			{
				this.mSkillTag.Visible = flag;
			}
		}
	}

	private void OnClickSkill(DisplayNode sender)
	{
		this.mSkillBtn.IsSelect = true;
		this.mAwakenBtn.IsSelect = false;
		if (this.mTalentPanel != null)
		{
			this.mTalentPanel.mSkillType = PANEL_SKILL_TYPE.UPGRADE;
			this.mTalentPanel.SetSwitchTag();
		}
	}

	private void OnClickAwaken(DisplayNode sender)
	{
		this.mSkillBtn.IsSelect = false;
		this.mAwakenBtn.IsSelect = true;
		if (this.mTalentPanel != null)
		{
			this.mTalentPanel.mSkillType = PANEL_SKILL_TYPE.AWAHEN;
			this.mTalentPanel.SetSwitchTag();
		}
	}

	private void OnClickClose(DisplayNode sender)
	{
		this.CloseSelf();
	}

	private void UpdateCurrency()
	{
		// Counts are read from RoleDataManager rather than from the notification, so every call
		// shows the stored totals.
		this.mGold.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
		this.mSkillPoint.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.SKILLPOINT));
	}

}
