/*
 * Shows a form where the player picks how many units of one fixed item to contribute to the guild,
 * then sends that amount. The count can be changed with the subtract, add and max buttons or typed
 * into a number field, and it always stays between min and max. Init reads the upper bound from
 * the shared GuildSystem and subscribes to its contribute response. A successful response stores
 * the server's remaining count back into GuildSystem and closes the form. Dispose removes the
 * subscription again.
 */
using Talnenia.Net;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor;

internal class MFUIGuildContribute : MFUIFormBase
{
	private UERoot mRoot;

	private UETextButton mBtnClose;

	private UETextButton mBtnSure;

	private UETextButton mBtnSub;

	private UETextButton mBtnAdd;

	private UETextButton mBtnMax;

	private UETextInput mNumInput;

	private UELabel mNumText;

	private UELabel mMaxText;

	private GuildSystem mGuildSystem;

	private int mItemId;

	private int min = 1;

	private int max = 1;

	private int nowCount = 1;

	/// <summary>
	/// The 70-unit upward shift here is undone by OpenUI after the form is added to the UI layer,
	/// so the two adjustments cancel out.
	/// </summary>
	public MFUIGuildContribute()
	{
		base.Y -= 70f;
		this.LoadFile();
	}

	public static void OpenUI()
	{
		MFUIGuildContribute mFUIGuildContribute = new MFUIGuildContribute();
		MFUISystem.UIStage.LayerAddChild(mFUIGuildContribute, UILayer.UI);
		mFUIGuildContribute.Y += 70f;
	}

	private void LoadFile()
	{
		// Creating the layout and looking up its controls has to happen before Init, because Init
		// writes to the labels and buttons it finds.
		this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_juanxian.gui.xml");
		base.AddChild(this.mRoot);
		this.FindCompment();
	}

	protected override void FindCompment()
	{
		this.mBtnClose = (this.mRoot.GetUI("Btn_close") as UETextButton);
		this.mBtnClose.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtnClose);
		this.mBtnSure = (this.mRoot.GetUI("Btn_sure") as UETextButton);
		this.mBtnSure.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtnSure);
		this.mBtnSub = (this.mRoot.GetUI("Btn_lessen") as UETextButton);
		this.mBtnSub.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtnSub);
		this.mBtnAdd = (this.mRoot.GetUI("Btn_add") as UETextButton);
		this.mBtnAdd.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtnAdd);
		this.mBtnMax = (this.mRoot.GetUI("Btn_max") as UETextButton);
		this.mBtnMax.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtnMax);
		this.mNumText = (this.mRoot.GetUI("hznum") as UELabel);
		// The label shows the current count. The text input starts empty and is hidden behind the
		// label until it is tapped.
		this.mNumText.Text = this.nowCount.ToString();
		this.mNumInput = (this.mRoot.GetUI("ipt_hznum") as UETextInput);
		this.mNumInput.Text = string.Empty;
		this.mNumInput.InputType = UITextInput.KeyBoardType.NUMBER;
		// Eight digits can hold at most 99,999,999, which is below int.MaxValue, so int.Parse in
		// InputFinishCallBack cannot overflow on an all-digit entry.
		this.mNumInput.MaxLength = 8;
		this.mNumInput.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnInput_Click);
		this.mNumInput.OnInputFinishCallBack = new UITextInput.InputFinishCallBack(this.InputFinishCallBack);
		this.mMaxText = (this.mRoot.GetUI("max_title2") as UELabel);
		this.Init();
	}

	private void OnInput_Click(DisplayNode sender)
	{
		this.mNumText.Visible = false;
	}

	/// <summary>
	/// Empty input just shows the label again. Otherwise the typed number is clamped into the
	/// allowed range. For example, typing 12 when max is 5 gives 5, and the add button is then
	/// disabled.
	/// </summary>
	private void InputFinishCallBack(string result)
	{
		if (string.IsNullOrEmpty(result))
		{
			this.mNumText.Visible = true;
			return;
		}
		this.mNumInput.Text = string.Empty;
		this.nowCount = int.Parse(result);
		this.nowCount = Mathf.Clamp(this.nowCount, this.min, this.max);
		this.mNumText.Text = this.nowCount.ToString();
		this.mNumText.Visible = true;
		this.showAddSubButton();
	}

	public override void Init()
	{
		this.mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
		this.mGuildSystem.OnRecvGuildAddContribute += new GuildSystem.OnGuildAddContribute(this.HandleGuildAddContribute);
		this.mItemId = 20001007;
		this.mMaxText.Text = this.mGuildSystem.AddContriMax.ToString();
		// This sets max to the larger of the current max (1) and AddContriMax. An AddContriMax of
		// 0 still gives max 1, and 5 gives max 5.
		this.max = ((this.max < this.mGuildSystem.AddContriMax) ? this.mGuildSystem.AddContriMax : this.max);
		this.nowCount = 1;
		this.showAddSubButton();
		// Looks up a format string from the game dictionary and fills it with the FEATS income of
		// the donate table entry used for this form.
		string value = ItemManager.getInstance.gameDictMap.getValue("exploitExchange", "gameDictMap1").getValue(1, "gameDictMap2");
		GuildDonateCsv guildDonateTyp = ItemManager.getInstance.guildDonateTyp3;
		string text = string.Format(value, guildDonateTyp.donateIncomeMap[GuildDonateItem.FEATS]);
		UELabel uELabel = this.mRoot.GetUI("txt_title3") as UELabel;
		uELabel.Text = text;
	}

	/// <summary>
	/// Only a response where Opt() is 0 updates AddContriMax to the server's leftAddCount and
	/// closes the form. Any other code leaves the form open.
	/// </summary>
	private void HandleGuildAddContribute(GuildAddContributeResponse response)
	{
		if (response.Opt() == 0)
		{
			this.mGuildSystem.AddContriMax = response.leftAddCount;
			this.RemoveFromParent(true);
		}
	}

	private void OnBtnClose(DisplayNode sender)
	{
		this.RemoveFromParent(true);
	}

	private void OnBtnSure(DisplayNode sender)
	{
		// The count is copied into a local variable so the delegate sends the value from the
		// moment of the click. Later button presses cannot change it.
		int count = this.nowCount;
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		dictionary.Add(this.mItemId, count);
		// The request is made inside the delegate passed to checkStuffIsEnough, so it is sent only
		// when that method calls it.
		RoleDataManager.getInstance().checkStuffIsEnough(dictionary, delegate
		{
			this.mGuildSystem.ReqAddGuildContribute(3, count);
		});
	}

	private void OnBtnSub(DisplayNode sender)
	{
		if (this.nowCount > this.min)
		{
			this.nowCount--;
			this.mNumText.Text = this.nowCount.ToString();
			this.showAddSubButton();
		}
	}

	private void OnBtnAdd(DisplayNode sender)
	{
		if (this.nowCount < this.max)
		{
			this.nowCount++;
			this.mNumText.Text = this.nowCount.ToString();
			this.showAddSubButton();
		}
	}

	/// <summary>
	/// The max == 1 case comes first, so when min and max are equal both buttons are disabled. The
	/// nowCount == max case is checked before the min case. Enable and Disable are always set as
	/// opposite values.
	/// </summary>
	private void showAddSubButton()
	{
		if (this.max == 1)
		{
			this.mBtnSub.Enable = false;
			this.mBtnSub.Disable = true;
			this.mBtnAdd.Enable = false;
			this.mBtnAdd.Disable = true;
		}
		else if (this.nowCount == this.max)
		{
			this.mBtnAdd.Enable = false;
			this.mBtnAdd.Disable = true;
			this.mBtnSub.Enable = true;
			this.mBtnSub.Disable = false;
		}
		else if (this.nowCount == this.min)
		{
			this.mBtnSub.Enable = false;
			this.mBtnSub.Disable = true;
			this.mBtnAdd.Enable = true;
			this.mBtnAdd.Disable = false;
		}
		else
		{
			this.mBtnSub.Enable = true;
			this.mBtnSub.Disable = false;
			this.mBtnAdd.Enable = true;
			this.mBtnAdd.Disable = false;
		}
	}

	private void OnBtnMax(DisplayNode sender)
	{
		if (this.nowCount != this.max)
		{
			this.nowCount = this.max;
			this.mNumText.Text = this.nowCount.ToString();
			this.showAddSubButton();
		}
	}

	/// <summary>
	/// The GuildSystem outlives this form, so the handler must be removed here. Otherwise a later
	/// response would reach a disposed form.
	/// </summary>
	public override void Dispose()
	{
		this.mGuildSystem.OnRecvGuildAddContribute -= new GuildSystem.OnGuildAddContribute(this.HandleGuildAddContribute);
		base.Dispose();
	}
}
