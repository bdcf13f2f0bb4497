/*
 * Guild settings form. Init subscribes to three GuildSystem events, requests the current settings,
 * and shows the cached guild name. The settings reply fills the level and battle labels and
 * switches each toggle on when its value is nonzero. Modify parses the labels, zeroes any
 * requirement whose toggle is off, and sends the result. The save reply closes the form. The
 * rename button opens MFUIGuildReName as a child. Dispose closes that child and removes all three
 * subscriptions.
 */
using UnityEngine;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Editor;

public class MFUIGuildSetting : MFUIFormBase
{
	private UERoot mRoot;
	private UETextButton mBtnClose;
	private UETextButton mBtnModify;
	private UETextButton mBtnReName;
	private UEToggleButton mTogNeedAudit;
	private UELabel mGuildName;
	
	private UELabel mLevel;
	private UETextInput mInputLevel;
	private UEToggleButton mTogLevel;
	
	private UELabel mBattle;
	private UETextInput mInputBattle;
	private UEToggleButton mTogBattle;
	
	
	private GuildSystem mGuildSystem;
	private byte mNeedAudit;
	private short mNeedLv;
	private int mNeedBattle;
	private MFUIGuildReName mReNameUI;
	
	public MFUIGuildSetting()
	{
		// Moves the form 70 units up before the layout is added.
		Y -= 70;
		LoadFile();
	}
	
	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_shezhi.gui.xml");		
		AddChild(mRoot);	
		FindCompment();
	}
	
	protected override void FindCompment()
	{
		mGuildName = mRoot.GetUI("guildname") as UELabel;
		
		mBtnClose = mRoot.GetUI("Btn_close") as UETextButton;
		mBtnClose.OnTouchClick = OnBtnClose;
		
		mBtnModify = mRoot.GetUI("Btn_sure") as UETextButton;
		mBtnModify.OnTouchClick = OnBtnModify;
		
		mBtnReName = mRoot.GetUI("btn_edit") as UETextButton;
		mBtnReName.OnTouchClick = OnBtnReName;
		
		mLevel = mRoot.GetUI("minlv") as UELabel;
		mInputLevel = mRoot.GetUI("ipt_minlv") as UETextInput;
		mInputLevel.InputType = UITextInput.KeyBoardType.INTEGER;
		// Links the input to its label with a limit argument of 3 (8 for battle). OnBtnModify
		// reads the label's Text, not the input's, so the label carries the entered value.
		MFEasyInputText.DoEasy(mInputLevel,mLevel,3);
		
		mBattle = mRoot.GetUI("minzdl") as UELabel;
		mInputBattle = mRoot.GetUI("ipt_minzdl") as UETextInput;
		mInputBattle.InputType = UITextInput.KeyBoardType.INTEGER;
		MFEasyInputText.DoEasy(mInputBattle,mBattle,8);
		
		mTogNeedAudit = mRoot.GetUI("Tbtn_approve") as UEToggleButton;
		mTogLevel = mRoot.GetUI("Tbtn_minlv") as UEToggleButton;
		mTogBattle = mRoot.GetUI("Tbtn_minzdl") as UEToggleButton;
		
		Init();
	}
	
	private void OnInputLvClick(DisplayNode sender)
	{
		mLevel.Visible = false;
	}
	
	private void InputLvFinishCallBack(string result)
	{
		mLevel.Visible = true;
	}
	
	private void OnInputBattleClick(DisplayNode sender)
	{
		mBattle.Visible = false;
	}
	
	private void InputBattleFinishCallBack(string result)
	{
		mBattle.Visible = true;
	}
	
	public override void Init()
	{
		mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
		mGuildSystem.OnRecvGuildSettingInfoHandler += HandleGuildSettingInfo;
		mGuildSystem.OnGuildNameChange += HandleNameChange;
		mGuildSystem.OnRecvGuildSettingHandler += HandleGuildSetting;
		// The request goes out only after the handlers are attached, so its reply is caught. The
		// name shown at once comes from the cached GuildInfo.
		mGuildSystem.ReqGuildSettingInfo();
		mGuildName.Text = mGuildSystem.GuildInfo.GuildName;
	}
	
	private void HandleNameChange()
	{
		mGuildName.Text = mGuildSystem.GuildInfo.GuildName;
	}
	
	private void HandleGuildSettingInfo(GuildSettingInfoResponse response)
	{
		mNeedAudit = response.needAudit;
		mNeedLv = response.needLv;
		mNeedBattle = response.needBattle;
		
		mLevel.Text = mNeedLv.ToString();
		mBattle.Text = mNeedBattle.ToString();
		// Any nonzero value turns its toggle on. For example, needLv 0 with needBattle 5000 leaves
		// the level toggle off and the battle toggle on.
		mTogNeedAudit.IsSelect = mNeedAudit == 0 ? false : true;
		mTogLevel.IsSelect = mNeedLv == 0 ? false : true;
		mTogBattle.IsSelect = mNeedBattle == 0 ? false : true;
	}
	
	private void OnBtnReName(DisplayNode sender)
	{
		mReNameUI = new MFUIGuildReName();
		AddChild(mReNameUI);
	}
	
	private void OnBtnModify(DisplayNode sender)
	{
		// Empty text counts as 0. Non-numeric text throws, and short.Parse also throws on a level
		// outside -32768 to 32767.
		string lv = mLevel.Text;
		if(string.IsNullOrEmpty(lv))
		{
			mNeedLv = 0;
		}
		else
		{
			mNeedLv = short.Parse(lv);
		}
		string battle = mBattle.Text;
		if(string.IsNullOrEmpty(battle))
		{
			mNeedBattle = 0;
		}	
		else
		{
			mNeedBattle = int.Parse(battle);
		}
		// A requirement whose toggle is off is sent as 0 whatever was typed. For example, a level
		// of "30" with its toggle off sends needLv 0, while mNeedLv keeps 30.
		byte needAudit = (byte)(mTogNeedAudit.IsSelect ? 1 : 0);
		short needLv = 0;
		if(mTogLevel.IsSelect)
		{
			needLv = mNeedLv;
		}
		int needBattle = 0;
		if(mTogBattle.IsSelect)
		{
			needBattle = mNeedBattle;
		}
		mGuildSystem.ReqGuildSetting(needAudit,needLv,needBattle);
	}
	
	private void OnBtnClose(DisplayNode sender)
	{
		RemoveFromParent(true);
	}
	
	private void HandleGuildSetting(GuildSettingResponse response)
	{
		// The form closes as soon as the save reply arrives; nothing in the response is read.
		RemoveFromParent(true);
	}
	
	public override void Dispose()
	{
		// The rename dialog is a child of this form, so it is closed here along with it.
		if(mReNameUI != null)
		{
			mReNameUI.RemoveFromParent(true);
		}
		
		mGuildSystem.OnRecvGuildSettingInfoHandler -= HandleGuildSettingInfo;
		mGuildSystem.OnGuildNameChange -= HandleNameChange;
		mGuildSystem.OnRecvGuildSettingHandler -= HandleGuildSetting;
		mRoot = null;
		base.Dispose();
	}
}
