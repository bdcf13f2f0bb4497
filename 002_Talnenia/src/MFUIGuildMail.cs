/*
 * Shows a guild mail form with a title, a body and a recipient group that toggles between two
 * values. Text limits for both inputs come from gameConfigMap. The body counter is refreshed each
 * time body input finishes. Send passes the group and both texts to GuildSystem.ReqGuildMail, and
 * the form closes only when the response reports Opt() 0. Show and Hide run scale animations on
 * the root, and Dispose removes the GuildSystem subscription through UnInit.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Editor;

public class MFUIGuildMail : MFUIFormBase
{
	private UERoot mRoot;

	private UETextInput themeInput;

	private UETextInput contentInput;

	private UELabel number4words;

	private UELabel leaderText;

	private UELabel AllMemberText;

	private GuildSystem mGuildSystem;

	private string mRecvGroup;

	private byte mMailType = 1;

	public MFUIGuildMail()
	{
		base.Y -= 70f;
		this.LoadFile();
	}

	private void LoadFile()
	{
		this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_youjian.gui.xml");
		base.AddChild(this.mRoot);
		this.FindCompment();
	}

	protected override void FindCompment()
	{
		this.mRoot.GetUI("yj_btn_fs").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClcikSend);
		this.mRoot.GetUI("yj_btn_fanhui").OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnClickClose);
		UETextButton uETextButton = this.mRoot.GetUI("yj_btn_change") as UETextButton;
		uETextButton.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnChangeGroup);
		this.AllMemberText = (this.mRoot.GetUI("recipient_all") as UELabel);
		this.leaderText = (this.mRoot.GetUI("recipient_leaders") as UELabel);
		this.number4words = (this.mRoot.GetUI("yj_txt_zishu") as UELabel);
		this.themeInput = (this.mRoot.GetUI("yj_ipt_zt") as UETextInput);
		this.themeInput.SetTextAnchor(Anchor.MiddleCenter);
		// The limit is read from config and parsed with int.Parse, so the config value must be an
		// integer string.
		this.themeInput.MaxLength = int.Parse(ItemManager.getInstance.gameConfigMap["mailTitleWordMax"].gameConfigValue);
		this.themeInput.ScrollRect = new Rectangle2D((float)this.themeInput.Width, (float)this.themeInput.Height);
		this.themeInput.OnInputFinishCallBack = new UITextInput.InputFinishCallBack(this.ThemeInputFinishCallBack);
		this.contentInput = (UETextInput)this.mRoot.GetUI("yj_ipt_zw");
		this.contentInput.MutlipleLine = true;
		this.contentInput.OnInputFinishCallBack = new UITextInput.InputFinishCallBack(this.ContentInputFinishCallBack);
		this.contentInput.MaxLength = int.Parse(ItemManager.getInstance.gameConfigMap["mailTextWordMax"].gameConfigValue);
		this.contentInput.ScrollRect = new Rectangle2D((float)this.contentInput.Width, (float)this.contentInput.Height);
		// Calling the callback with an empty string fills the counter with "0/<mailTextWordMax>"
		// before anything is typed.
		this.ContentInputFinishCallBack(string.Empty);
		this.Init();
	}

	/// <summary>
	/// The mail type toggles between 1 and 2. Type 1 shows the leaders label and type 2 shows the
	/// all-members label.
	/// </summary>
	private void OnChangeGroup(DisplayNode sender)
	{
		if (this.mMailType == 1)
		{
			this.mMailType = 2;
			this.leaderText.Visible = false;
			this.AllMemberText.Visible = true;
			return;
		}
		this.leaderText.Visible = true;
		this.AllMemberText.Visible = false;
		this.mMailType = 1;
	}

	public override void Init()
	{
		this.mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
		this.mGuildSystem.OnRecvGuildMailHandler += new GuildSystem.OnGuildMailHandler(this.HandleGuildMail);
		// Init resets the type to 1, so the leaders label is the one visible when the form opens.
		this.mMailType = 1;
		if (this.mMailType == 1)
		{
			this.leaderText.Visible = true;
			this.AllMemberText.Visible = false;
		}
		else
		{
			this.leaderText.Visible = false;
			this.AllMemberText.Visible = true;
		}
	}

	private void HandleGuildMail(GuildMailResponse response)
	{
		if (response.Opt() == 0)
		{
			this.RemoveFromParent(true);
		}
	}

	/// <summary>
	/// The counter shows the length of the finished text against the configured maximum. For
	/// example, 37 characters with a limit of 200 displays "37/200".
	/// </summary>
	private void ContentInputFinishCallBack(string result)
	{
		this.number4words.Text = result.Length + "/" + ItemManager.getInstance.gameConfigMap["mailTextWordMax"].gameConfigValue;
	}

	/// <summary>
	/// A title longer than 10 characters is replaced in the input by its first 10 characters plus
	/// "...". A 14-character title becomes 13 characters, and OnClcikSend sends that shortened
	/// text.
	/// </summary>
	private void ThemeInputFinishCallBack(string result)
	{
		if (result.Length > 10)
		{
			this.themeInput.Text = result.Substring(0, 10) + "...";
		}
	}

	/// <summary>
	/// The texts are read from the inputs when the button is pressed. Closing waits for
	/// HandleGuildMail, not this call.
	/// </summary>
	private void OnClcikSend(DisplayNode sender)
	{
		string title = this.themeInput.Text;
		string content = this.contentInput.Text;
		this.mGuildSystem.ReqGuildMail(this.mMailType, title, content);
	}

	public override uint GetID()
	{
		return 541261823u;
	}

	public override void Dispose()
	{
		this.UnInit();
		base.Dispose();
	}

	/// <summary>
	/// Removes the handler from the GuildSystem, which outlives this form, and drops the root
	/// reference. Dispose calls this method before the base dispose.
	/// </summary>
	public override void UnInit()
	{
		this.mGuildSystem.OnRecvGuildMailHandler -= new GuildSystem.OnGuildMailHandler(this.HandleGuildMail);
		this.mRoot = null;
	}

	private void SendMailSuccess()
	{
		this.Hide();
	}

	private void OnClickFriend(DisplayNode sender)
	{
		MFUIFriendListPanel child = new MFUIFriendListPanel();
		this.mRoot.AddChild(child);
	}

	private void OnClickClose(DisplayNode sender)
	{
		this.RemoveFromParent(true);
	}

	/// <summary>
	/// Moves the named canvas by minus half its width and height, then scales the root to full size
	/// with an elastic ease-out over showDuration.
	/// </summary>
	public override void Show()
	{
		UECanvas uECanvas = this.mRoot.GetUI("haoyouxuanze") as UECanvas;
		uECanvas.X = -uECanvas.Width * 0.5f;
		uECanvas.Y = -uECanvas.Height * 0.5f;
		base.Enable = true;
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 1f;
		scaleAction.ScaleY = 1f;
		scaleAction.Duration = this.showDuration;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_ELASTIC;
		this.mRoot.AddAction(scaleAction);
	}

	/// <summary>
	/// Shrinks the root to 0.1 with an elastic ease-in. HideCallBack runs only after the animation
	/// finishes.
	/// </summary>
	public override void Hide()
	{
		UECanvas uECanvas = this.mRoot.GetUI("haoyouxuanze") as UECanvas;
		ScaleAction scaleAction = new ScaleAction();
		scaleAction.ScaleX = 0.1f;
		scaleAction.ScaleY = 0.1f;
		scaleAction.Duration = this.hideDuration;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_ELASTIC;
		scaleAction.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.HideCallBack);
		this.mRoot.AddAction(scaleAction);
	}
}
