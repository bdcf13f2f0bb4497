/*
 * Builds a modal panel where the player picks one talent tree for their profession. The
 * constructor loads the layout from a UI editor file, centres it on screen and calls Init. Init
 * centres the main canvas, fills one card per skill tree listed for the character's profession and
 * plays the opening scale animation. Each card's select button keeps the tree's name and id.
 * Clicking it asks for confirmation, and on confirm sends a talent equip request with state 1
 * through SkillSystem, then runs Hide. Hide's shrink animation closes the panel only when it
 * finishes.
 */
using UnityEngine;
		using System;
		using System.Collections.Generic;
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
		using CommonUI.Gemo;

public class MFUISelectTalentPanel : MaskScreenUI
{ 
	private UERoot mRoot;
			private byte mTalentId;
			private string mTalentName = string.Empty;

	public MFUISelectTalentPanel ()
	{
		this.TouchStopHere = true;

		LoadFile ();
	}

	private void LoadFile ()
	{
		this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile ("/ui_edit/xml/jinengnew/ui_choose.gui.xml");
		this.Bounds = new Rectangle2D (0f, 0f, (float)MFUISystem.UIStage.SCREEN_WIDTH, (float)MFUISystem.UIStage.SCREEN_HEIGHT);
		// mRoot's origin is put at the screen centre; Init then offsets the canvas inside it.
		this.mRoot.X = this.Bounds.width * 0.5f;
		this.mRoot.Y = this.Bounds.height * 0.5f;
		this.AddChild (this.mRoot);
		this.Init ();
	}

	public override bool IsFullScreen ()
	{
		return false;
	}

	public override uint GetID ()
	{
		return MFUIConstant.UI_ID_SelectTalentPanel;
	}

	public override void Dispose ()
	{
		base.Dispose ();
	}

	public override void Init ()
	{
		UECanvas uECanvas = (UECanvas)this.mRoot.GetUI ("Cvs_zhuanzhi");
		// Shifting by half the canvas size puts the canvas centre on mRoot's origin, which
		// LoadFile placed at the screen centre.
		uECanvas.X = -uECanvas.Width * 0.5f;
		uECanvas.Y = -uECanvas.Height * 0.5f;
		this.InitTalentList (RoleDataManager.getInstance ().characterInfo.prof);
		this.Show ();
	}

	private void InitTalentList (int prof)
	{
		RoleProfCsv roleProfCsv = ItemManager.getInstance.roleProfMap [prof];
		// roleProfSkillTrees is a comma-separated list of tree ids, and the i-th id fills canvas
		// Cvs_zhiye(i+1). For example, "3,7" fills Cvs_zhiye1 with tree 3 and Cvs_zhiye2 with tree
		// 7. int.Parse throws on a non-numeric entry, and the dictionary indexers throw
		// KeyNotFoundException for an unknown profession or tree id.
		string[] array = roleProfCsv.roleProfSkillTrees.Split (new char[]{','});
		for (int i = 0; i < array.Length; i++) {
			int num = int.Parse (array [i]);
			SkillTreeCsv skillTreeCsv = ItemManager.getInstance.skillTreeMap [num];
			UECanvas cvs = (UECanvas)this.mRoot.GetUI ("Cvs_zhiye" + (i + 1));
			this.SetTalentInfo (cvs, num, skillTreeCsv.skillTreeNameLang, skillTreeCsv.skillTreeIcon, skillTreeCsv.skillTreeDescLang);
		}
	}

	/// <summary>
	/// Loads the icon from /dynamic/jineng/ with a .png suffix and leaves the image box untouched
	/// when CreateImage returns null. The button's UserData gets the name and its UserTag gets the
	/// id, which OnClickSelect reads back.
	/// </summary>
	private void SetTalentInfo (UECanvas cvs, int id, string name, string icon, string desc)
	{
		Image image = MFUICommon.CreateImage (icon, "/dynamic/jineng/", ".png");
		if (image != null) {
			UEImageBox uEImageBox = (UEImageBox)cvs.GetUI ("Img_tubiao");
			uEImageBox.SetImage (image, null);
		}
		UELabel uELabel = (UELabel)cvs.GetUI ("Txt_zhiye");
		uELabel.Text = name;
		UETextBox uETextBox = (UETextBox)cvs.GetUI ("Txt_miaoshu");
		uETextBox.Text = desc;
		UETextButton uETextButton = (UETextButton)cvs.GetUI ("Btn_xuanze");
		uETextButton.UserData = name;
		uETextButton.UserTag = id;
		uETextButton.OnTouchClick = new DisplayNode.TouchClickEventHandler (this.OnClickSelect);
	}

	/// <summary>
	/// The target canvas comes from each entry's sort value, not its list position, so an entry
	/// with sort 2 fills Cvs_zhiye2 wherever it sits in the list.
	/// </summary>
	private void SetTalentInfoList (List<SelectTalentInfo> listInfo)
	{
		for (int i = 0; i < listInfo.Count; i++) {
			UECanvas cvs = (UECanvas)this.mRoot.GetUI ("Cvs_zhiye" + listInfo [i].sort);
			this.SetTalentInfo (cvs, listInfo [i]);
		}
	}

	/// <summary>
	/// Loads the icon from /dynamic/skill/ rather than /dynamic/jineng/, and stores the whole
	/// SelectTalentInfo in the button's UserData.
	/// </summary>
	private void SetTalentInfo (UECanvas cvs, SelectTalentInfo info)
	{
		Image image = MFUICommon.CreateImage (info.icon, "/dynamic/skill/", ".png");
		if (image != null) {
			UEImageBox uEImageBox = (UEImageBox)cvs.GetUI ("Img_tubiao");
			uEImageBox.SetImage (image, null);
		}
		UELabel uELabel = (UELabel)cvs.GetUI ("Txt_zhiye");
		uELabel.Text = info.name;
		UETextBox uETextBox = (UETextBox)cvs.GetUI ("Txt_miaoshu");
		uETextBox.Text = info.desc;
		UETextButton uETextButton = (UETextButton)cvs.GetUI ("Btn_xuanze");
		uETextButton.UserData = info;
		uETextButton.OnTouchClick = new DisplayNode.TouchClickEventHandler (this.OnClickSelect);
	}

	private void OnClickSelect (DisplayNode sender)
	{
		UETextButton uETextButton = sender as UETextButton;
		string text = uETextButton.UserData as string;
		int id = uETextButton.UserTag;
		// The id is captured from UserTag at click time, so the confirm delegate equips the tree
		// of the card that was pressed and then starts the closing animation.
		HerosPrompt.Prompt (new Message (60300104, new string[]{ text }), delegate(MFUIAlertViewNew OnClick) {
			SkillSystem skillSystem = GameSystem.GetGameSystem<SkillSystem> ();
			skillSystem.TalentEquipRequest (id, 1);
			this.Hide ();
		}, null, false);
	}

		private void ShowSelect (string name)
		{
			// A null or empty name shows no alert; otherwise the tip text gets the name and the
			// number 1 as its format arguments.
			if (!string.IsNullOrEmpty (name)) {
				string content = string.Format (TextConstant.GetValue (TextConstantName.TALENT_STUDY_TIPS), name, 1);
				MFUIAlertManager.Instance.ShowAlert (string.Empty, content, TextConstant.GetValue (TextConstantName.BTN_COMFIRM), OnClickComfirm, TextConstant.GetValue (TextConstantName.BTN_CANCEL), null, null, false);
			}
		}

		private void OnClickComfirm (MFUIAlertViewNew sender)
		{
			SkillSystem skillSystem = GameSystem.GetGameSystem<SkillSystem> ();
			skillSystem.TalentEquipRequest (mTalentId, 1);
		}

	public override void Show ()
	{
		this.isShow = false;
		this.Enable = true;
		// The scale starts at 0.1 and grows to full size over 0.4 seconds; back easing overshoots
		// slightly before settling.
		this.mRoot.ScaleX = (this.mRoot.ScaleY = 0.1f);
		ScaleAction scaleAction = new ScaleAction ();
		scaleAction.ScaleX = 1f;
		scaleAction.ScaleY = 1f;
		scaleAction.Duration = 0.4f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_BACK;
		this.mRoot.AddAction (scaleAction);
	}

	public override void Hide ()
	{
		this.isShow = false;
		this.mRoot.ScaleX = (this.mRoot.ScaleY = 1f);
		ScaleAction scaleAction = new ScaleAction ();
		scaleAction.ScaleX = 0.1f;
		scaleAction.ScaleY = 0.1f;
		scaleAction.Duration = 0.3f;
		scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_OUT_BACK;
		// The panel stays open while it shrinks; HideCallBack closes it only after the 0.3 second
		// action has finished.
		scaleAction.ActionFinishCallBack = new ActionBase.ActionFinishHandler (this.HideCallBack);
		this.mRoot.AddAction (scaleAction);
	}

	protected override void HideCallBack (IActionCompment sender)
	{
		this.CloseSelf ();
	}
	    
}
