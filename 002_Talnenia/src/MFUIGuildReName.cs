/*
 * Guild rename dialog. The constructor loads the layout, then FindCompment binds the widgets and
 * reads the rename cost from game config, then Init subscribes to GuildSystem's verify and change
 * replies. Each finished edit is cut to 8 characters and sent for verification, and the verify
 * reply shows or hides the validity image. The confirm button requests a change to the last
 * accepted name. A success reply writes that name into the shared GuildInfo. Dispose removes both
 * subscriptions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Editor;

public class MFUIGuildReName : MFUIFormBase
{
	private UERoot mRoot;
	private UETextButton mBtnClose;
	private UETextButton bBtnReName;
	//名称是否可用图标
	private UEImageBox mImgNameValid;
	
	//修改后名称
	private UELabel mName;
	
	//修改输入文本框
	private UETextInput mInputName;
	
	//花费
	private UELabel mCost;
	
	private UEImageBox validImg;
	
	private Dictionary<int,int> dic;
	
	private GuildSystem mGuildSystem;
	
	private string mGuildName;
	
	public MFUIGuildReName()
	{
		LoadFile();
	}
	
	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_gaiming.gui.xml");		
		AddChild(mRoot);	
		FindCompment();
	}
	
	protected override void FindCompment()
	{
		// Every handler is wired here before Init runs, since Init clears mInputName and needs it
		// already found.
		mBtnClose = mRoot.GetUI("Btn_close") as UETextButton;
		mBtnClose.OnTouchClick = OnBtnClose;
		
		bBtnReName = mRoot.GetUI("Btn_sure") as UETextButton;
		bBtnReName.OnTouchClick = OnBtnReName;
		
		mName = mRoot.GetUI("newname") as UELabel;
		
		mInputName = mRoot.GetUI("ipt_hznum") as UETextInput;
		mInputName.MaxLength = 8;
		mInputName.OnTouchClick = OnInput_Click;
		mInputName.OnInputFinishCallBack = InputFinishCallBack;
		
		
		mImgNameValid = mRoot.GetUI("valid") as UEImageBox;
		validImg = mRoot.GetUI("valid") as UEImageBox;
		validImg.Visible = false;
		
		//花费
		string gameConfigValue = ItemManager.getInstance.gameConfigMap.getValue("guildRenameCost","gameConfigMap").gameConfigValue;
		// The config value is expected as "id,count", for example "5,100", which gives costID 5
		// and costNum 100. A value with no comma throws IndexOutOfRangeException, and a
		// non-numeric part throws FormatException.
		string[] arrayValue = gameConfigValue.Split(new char[]{','});
		int costID = int.Parse(arrayValue[0]);
		int costNum = int.Parse(arrayValue[1]);
		
		dic = new Dictionary<int,int>();
		dic.Add(costID,costNum);
		
		//花费
		UEImageBox icon = mRoot.GetUI("Img_title2") as UEImageBox;
		mCost = mRoot.GetUI("cost") as UELabel;
		mCost.Text = costNum.ToString();
		
		Init();
	}
	
	private void OnInput_Click(DisplayNode sender)
	{
		mName.Visible = false;
		// Hides the preview label and refills the input with the last accepted name, so editing
		// resumes from it.
		mInputName.Text = mGuildName;
	}
	
	private void InputFinishCallBack(string guildName)
	{
		// Empty input just restores the label and leaves mGuildName unchanged, so an earlier
		// accepted name is still what confirm sends.
		if(string.IsNullOrEmpty(guildName))
		{
			mName.Visible = true;
			return;
		}
		// The limit of 8 matches MaxLength set on the input.
		mGuildName = MFEasyInputText.GetLimitString(guildName,8);
		mInputName.Text = mGuildName;
		mGuildSystem.ReqVerifyGuildName(mGuildName);
	}
	
	public override void Init()
	{
		mInputName.Text = string.Empty;
		mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
		//监听名称验证
		mGuildSystem.OnRecvGuildNameVerifyHandler += HandleGuildNameVerify;
		//监听名称修改
		mGuildSystem.OnRecvGuildNameChangeHandler += HandleGuildNameChange;
	}
	
	private void HandleGuildNameVerify(Talnenia.Net.GuildNameVerifyResponse response)
	{
		// An Opt of 1 clears the input and hides the validity image; any other value shows the
		// image.
		if(response.Opt() == 1)
		{
			mInputName.Text = string.Empty;
			validImg.Visible = false;
		}
		else
		{
			validImg.Visible = true;
		}
	}
	
	private void HandleGuildNameChange(Talnenia.Net.GuildNameChangeResponse response)
	{
		// Only Opt 0 updates the cached guild name, so views reading GuildInfo see the new name
		// only after the server confirms.
		if(response.Opt() == 0)
		{
			mGuildSystem.GuildInfo.GuildName = mGuildName;
		}
	}
	
	private void OnBtnReName(DisplayNode sender)
	{
		// With no accepted name, a prompt is shown and no request is sent.
		if(string.IsNullOrEmpty(mGuildName))
		{
			Message em = new Message(60300197);
			HerosPrompt.Prompt(em);
			return;
		}
		mGuildSystem.ReqChangeGuildName(mGuildName);
	}
	
	private void OnBtnClose(DisplayNode sender)
	{
		RemoveFromParent(true);
	}
	
	public override void Dispose()
	{
		// Unsubscribing stops GuildSystem from calling back into this form after it is closed.
		if(mGuildSystem != null)
		{
			mGuildSystem.OnRecvGuildNameVerifyHandler -= HandleGuildNameVerify;
			mGuildSystem.OnRecvGuildNameChangeHandler -= HandleGuildNameChange;
		}
		mRoot = null;
		base.Dispose();
	}
}
