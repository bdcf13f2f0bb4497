/*
 * Shows the player's titles in a horizontal scroll list with a detail area for the selected one:
 * an effect sprite, property lines, an HTML condition text and a load or unload button. On
 * construction it registers two callbacks on CharacterSystem and requests the title list.
 * SetTitleListInfo then builds the list, and InitScrollPan picks the starting row. Clicking a row
 * fills the detail area, and the buttons send equip requests whose reply comes back through
 * UpdateTitle. A title's state drives its look: 2 is the worn title (current-title image, unload
 * button), 1 offers an enabled load button, and any other value shows that button disabled.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Cell.Game;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using Game;
using static MFUISystem;
using Talnenia.Net;
using CommonUI.Editor;

public class MFUICharacterTitlePanel : MFUIFormBase
{
	private UERoot mRoot;
	private int mSelectIndex;
	private UEScrollPanList mScrollPanList;
	private UEImageBox mEffectImg;
	private UECanvas mProCvs;
	private UELabel mProText;
	private UETextBoxHtml mCondHtml;
	private UETextButton mLoadBtn;
	private UETextButton mUnloadBtn;
	private CharacterSystem mSystem;
	/// <summary>
	/// Title to select once the list is built; InitScrollPan reads it and OnClickTitle resets it to
	/// -1, so a value of zero or below means "select the first row".
	/// </summary>
	private int mSelectedTitleId = -1;
	private List<TitleInfo> mTitleInfo = new List<TitleInfo>();

	public MFUICharacterTitlePanel()
	{
		base.TouchStopHere = false;
		base.TouchPassHere = true;
		LoadFile();
		// Read after LoadFile has already sent the list request; it is only used when the list
		// callback reaches InitScrollPan.
		mSelectedTitleId = RoleDataManager.getInstance().characterInfo.titleId;
	}

	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/juese/juese_chenghao.gui.xml");
		mRoot.TouchPassHere = true;
		AddChild(mRoot);
		Init();
	}

	public override void Init()
	{
		// Hides the row template that InitScrollPan later hands to UEScrollPanList for cloning.
		mRoot.GetUI("Cvs_chenghaodanyuan").Visible = false;
		mEffectImg = mRoot.GetUI("Img_cpj") as UEImageBox;
		mEffectImg.Visible = false;
		mProCvs = mRoot.GetUI("Cvs_attr1") as UECanvas;
		mProText = mRoot.GetUI("Txt_attr1") as UELabel;
		mCondHtml = mRoot.GetUI("huoqutiaojian") as UETextBoxHtml;
		mLoadBtn = mRoot.GetUI("Btn_zhuangbei") as UETextButton;
		mUnloadBtn = mRoot.GetUI("Btn_xiexia") as UETextButton;
		mLoadBtn.OnTouchClick = OnClickLoad;
		mUnloadBtn.OnTouchClick = OnClickUnload;
		mSystem = GameSystem.GetGameSystem<CharacterSystem>();
		// The two callbacks are the panel's only way to receive list and equip replies; Dispose
		// removes them again.
		mSystem.CharacterTitleListInfo = SetTitleListInfo;
		mSystem.EquipTitleSuccess = UpdateTitle;
		mSystem.RequestCharacterTitleList();
	}

	public override void Dispose()
	{
		if (mScrollPanList != null)
		{
			mScrollPanList.Clear();
			mScrollPanList = null;
		}
		mEffectImg = null;
		mProCvs = null;
		mProText = null;
		mCondHtml = null;
		mLoadBtn = null;
		mUnloadBtn = null;
		if (mSystem != null)
		{
			// Clears a callback only while it still points at this panel, so a delegate that
			// another instance has assigned since then stays registered.
			if (mSystem.CharacterTitleListInfo != null && mSystem.CharacterTitleListInfo.Target == this)
			{
				mSystem.CharacterTitleListInfo = null;
			}
			if (mSystem.EquipTitleSuccess != null && mSystem.EquipTitleSuccess.Target == this)
			{
				mSystem.EquipTitleSuccess = null;
			}
		}
		base.Dispose();
	}

	private void SetTitleListInfo(List<TitleListInfo> titleList)
	{
		// Replaces the whole local list; every row index used by CallBack and SetSelectIndex logic
		// refers to this list.
		mTitleInfo = RoleDataManager.getInstance().getPlayer().titleData.GetTitleList(titleList);
		InitScrollPan(mTitleInfo.Count);
	}

	private void UpdateTitle(byte type, int id, int hightId)
	{
		// Type 0 is the equip case (OnClickLoad sends 0). Any other type is the unload case.
		if (type == 0)
		{
			for (int i = 0; i < mTitleInfo.Count; i++)
			{
				// The old worn title drops to state 1 before the id check in the same pass, so the
				// newly equipped title ends at state 2 even if it was already worn.
				if (mTitleInfo[i].state == 2)
				{
					mTitleInfo[i].state = 1;
				}
				if (mTitleInfo[i].id == id)
				{
					mTitleInfo[i].state = 2;
					// The equipped title loses its high mark; the title matching hightId gains it
					// in the same pass.
					if (mTitleInfo[i].isHight == 1)
					{
						mTitleInfo[i].isHight = 0;
					}
				}
				if (mTitleInfo[i].id == hightId)
				{
					mTitleInfo[i].isHight = 1;
				}
			}
			SetBtnState(2, id);
		}
		else
		{
			// Unload: the worn title returns to state 1, so none stays at 2, and the load button
			// is shown again for id.
			for (int j = 0; j < mTitleInfo.Count; j++)
			{
				if (mTitleInfo[j].state == 2)
				{
					mTitleInfo[j].state = 1;
				}
				if (mTitleInfo[j].id == hightId)
				{
					mTitleInfo[j].isHight = 1;
				}
			}
			SetBtnState(1, id);
		}
		// Redraws the rows so the changed states and marks appear without a new list request.
		TitleListNoity();
	}

	private void InitScrollPan(int count)
	{
		UEScrollPan uEScrollPan = mRoot.GetUI("Spn_huadong") as UEScrollPan;
		UECanvas cvsClone = mRoot.GetUI("Cvs_chenghaodanyuan") as UECanvas;
		cvsClone.Visible = false;
		// CallBack binds each visible canvas to the TitleInfo at its row index as rows scroll into
		// view.
		mScrollPanList = new UEScrollPanList(uEScrollPan, cvsClone, ScrollPanType.ScrollH, count, CallBack, 10);
		// With no remembered title, the first row is selected. For an empty list the canvas may be
		// null, and OnClickTitle ignores a null sender.
		if (mSelectedTitleId <= 0)
		{
			OnClickTitle(mScrollPanList.GetCanvasByIndex(0));
			return;
		}
		for (int i = 0; i < mTitleInfo.Count; i++)
		{
			if (mTitleInfo[i].id != mSelectedTitleId)
			{
				continue;
			}
			// The flag stays true when no bound canvas holds the title or its canvas is hidden;
			// only then does the pan scroll to row i so a canvas gets bound to it.
			bool flag = true;
			foreach (UECanvas canvas in mScrollPanList.GetCanvasList())
			{
				TitleInfo titleInfo;
				if ((titleInfo = canvas.UserData as TitleInfo) != null && titleInfo.id == mTitleInfo[i].id)
				{
					flag = !canvas.Visible;
					break;
				}
			}
			if (flag)
			{
				uEScrollPan.ShowAt(0, i);
			}
			foreach (UECanvas canvas in mScrollPanList.GetCanvasList())
			{
				TitleInfo titleInfo;
				if ((titleInfo = canvas.UserData as TitleInfo) != null && titleInfo.id == mTitleInfo[i].id)
				{
					OnClickTitle(canvas);
				}
			}
			return;
		}
		// A remembered id that is not in the list falls back to the first row.
		OnClickTitle(mScrollPanList.GetCanvasByIndex(0));
	}

	private void CallBack(UECanvas cvs, int index)
	{
		// Canvases are reused while scrolling, so the highlight, click handler and all visuals are
		// reset for every bind rather than relying on earlier contents.
		TitleInfo titleInfo = mTitleInfo[index];
		cvs.UserData = titleInfo;
		cvs.OnTouchClick = OnClickTitle;
		UEImageBox uEImageBox = cvs.GetUI("Img_xuanzhongzhuangtai") as UEImageBox;
		uEImageBox.Visible = false;
		if (index == mSelectIndex)
		{
			uEImageBox.Visible = true;
		}
		SetTitleInfo(cvs, titleInfo);
	}

	private void TitleListNoity()
	{
		UEScrollPan uEScrollPan = mRoot.GetUI("Spn_huadong") as UEScrollPan;
		// Resets the row count to the list size and scrolls to mSelectIndex, the row OnClickTitle
		// last recorded.
		uEScrollPan.SetRows(mTitleInfo.Count, true);
		uEScrollPan.ShowAt(0, mSelectIndex, true);
	}

	private void SetTitleInfo(UECanvas cvs, TitleInfo info)
	{
		UELabel nameLabel = cvs.GetUI("Txt_chenghaomingcheng1") as UELabel;
		nameLabel.Text = info.name;
		// Only state 0 uses the fixed colour literal; any other state takes the colour for
		// info.color.
		if (info.state != 0)
		{
			nameLabel.SetTextColor(TextConstant.GetColorByItemLv((byte)info.color));
		}
		else
		{
			nameLabel.SetTextColor(2022281471u);
		}
		UEImageBox frameImageBox = cvs.GetUI("Img_ditu1") as UEImageBox;
		UEImageBox bgImageBox = cvs.GetUI("Img_bg1") as UEImageBox;
		UELabel stateLabel = cvs.GetUI("Txt_chenghaozhuangtai") as UELabel;
		UEImageBox currentTitleImageBox = cvs.GetUI("Img_dangqianchenghao") as UEImageBox;
		UEImageBox newImageBox = cvs.GetUI("Img_new") as UEImageBox;
		UEImageBox highImageBox = cvs.GetUI("Img_high") as UEImageBox;
		currentTitleImageBox.Visible = false;
		newImageBox.Visible = false;
		highImageBox.Visible = false;
		string orginal = "img_rankequipun";
		string id = "butten_commonlist_00";
		// The frame keeps "butten_commonlist_00" unless the state is 0. The status text comes from
		// the "titleCondition" dictionary entries 3, 2 and 1 for states 0, 1 and 2. Any other
		// state keeps both default images and leaves the label text unchanged.
		switch (info.state)
		{
		case 0:
			id = "butten_unobtainframe";
			orginal = "img_rankequipun";
			stateLabel.Text = ItemManager.getInstance.gameDictMap.getValue("titleCondition", "gameDictMap1").getValue(3, "gameDictMap2");
			break;
		case 1:
			orginal = "img_rankequipok";
			stateLabel.Text = ItemManager.getInstance.gameDictMap.getValue("titleCondition", "gameDictMap1").getValue(2, "gameDictMap2");
			break;
		case 2:
			orginal = "img_rankequip";
			stateLabel.Text = ItemManager.getInstance.gameDictMap.getValue("titleCondition", "gameDictMap1").getValue(1, "gameDictMap2");
			currentTitleImageBox.Visible = true;
			break;
		}
		Image frameImage = MFUICommon.CreateImage(id, "/static/", ".png");
		frameImageBox.SetImage(frameImage);
		Image bgImage = MFUICommon.CreateImage(orginal, "/static/", ".png");
		bgImageBox.SetImage(bgImage);
		if (info.isNew == 1)
		{
			newImageBox.Visible = true;
		}
		if (info.isHight == 1)
		{
			highImageBox.Visible = true;
		}
	}

	private void SetTitleState(UECanvas cvs, int state)
	{
	}

	/// <summary>
	/// A title already in the list is only scrolled into view. Otherwise its id is stored so
	/// InitScrollPan selects it once a list arrives, for instance before the first reply.
	/// </summary>
	public void SelectTitle(int titleId)
	{
		UEScrollPan uEScrollPan = mRoot.GetUI("Spn_huadong") as UEScrollPan;
		for (int i = 0; i < mTitleInfo.Count; i++)
		{
			if (mTitleInfo[i].id == titleId)
			{
				uEScrollPan.ShowAt(0, i);
				return;
			}
		}
		mSelectedTitleId = titleId;
	}

	private void OnClickTitle(DisplayNode sender)
	{
		if (sender == null)
		{
			return;
		}
		// Any explicit selection cancels the remembered title, so later list rebuilds select the
		// first row instead of jumping back.
		mSelectedTitleId = -1;
		List<UECanvas> canvasList = mScrollPanList.GetCanvasList();
		for (int i = 0; i < canvasList.Count; i++)
		{
			canvasList[i].GetUI("Img_xuanzhongzhuangtai").Visible = false;
		}
		UECanvas uECanvas = sender as UECanvas;
		uECanvas.GetUI("Img_xuanzhongzhuangtai").Visible = true;
		UEScrollPan uEScrollPan = mRoot.GetUI("Spn_huadong") as UEScrollPan;
		Point2D childIndexInView = uEScrollPan.GetChildIndexInView(sender);
		// The row index in view becomes mSelectIndex, which CallBack uses for the highlight and
		// TitleListNoity uses for scrolling.
		mSelectIndex = (int)childIndexInView.y;
		TitleInfo titleInfo = uECanvas.UserData as TitleInfo;
		TitleDesc titleDesc = RoleDataManager.getInstance().getPlayer().titleData.GetTitleDesc(titleInfo.id);
		SetEffectImg(titleDesc.cpjName);
		SetPropertyText(titleDesc.proList);
		SetCondHtml(titleDesc.desc);
		SetBtnState(titleInfo.state, titleInfo.id);
		// The new mark is cleared locally at once and on the server through
		// RequestClearNewTitleTag. Every entry with this id is updated so a rebind does not show
		// the mark again.
		if (titleInfo.isNew == 1)
		{
			uECanvas.GetUI("Img_new").Visible = false;
			mSystem.RequestClearNewTitleTag(titleInfo.id);
			for (int j = 0; j < mTitleInfo.Count; j++)
			{
				if (mTitleInfo[j].id == titleInfo.id)
				{
					mTitleInfo[j].isNew = 0;
				}
			}
		}
	}

	private void SetEffectImg(string name)
	{
		mEffectImg.RemoveAllChildren(true);
		mEffectImg.Visible = true;
		// The sprite is loaded from "/static/chenghao/<name>/output/", using the name as both the
		// folder and the sprite name.
		CSpriteMeta cSpriteMeta = MFUICommon.CreateCSpriteMeta(name, "/static/chenghao/" + name + "/output/", name);
		UILayout uILayout = new UILayout(UILayoutStyle.Style.Constraint);
		uILayout.InitFromSprite(UILayoutStyle.Style.Sprite, cSpriteMeta, 0);
		mEffectImg.Layout = uILayout;
	}

	private void SetPropertyText(string[] str)
	{
		int lineHeight = 40;
		// Centres the block of lines vertically. For example, a height of 200 with 3 lines gives
		// 100 - 60 = 40, so the lines sit at 40, 80 and 120.
		int startY = (int)(mProCvs.Bounds.height * 0.5f - str.Length * 0.5 * lineHeight);
		mProCvs.RemoveAllChildren(true);
		for (int i = 0; i < str.Length; i++)
		{
			// Each line is a clone of the hidden label template, centred horizontally by its own
			// width.
			UELabel uELabel = mProText.Clone() as UELabel;
			uELabel.Visible = true;
			uELabel.X = mProCvs.Width * 0.5f - uELabel.Width * 0.5f;
			uELabel.Y = startY + lineHeight * i;
			uELabel.Text = str[i];
			mProCvs.AddChild(uELabel);
		}
	}

	private void SetCondHtml(string str)
	{
		// The shared RichTextHtml instance is first pointed at mCondHtml; setting the text before
		// that would write into whatever box it last targeted.
		RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(mCondHtml);
		RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(str, string.Empty, string.Empty, string.Empty, false);
	}

	private void SetBtnState(int state, int id)
	{
		// Both buttons are hidden first so only one is ever shown. The UserTag carries the title
		// id to the click handlers, and the disabled branch leaves the tag unchanged.
		mLoadBtn.Visible = false;
		mUnloadBtn.Visible = false;
		if (state == 1)
		{
			mLoadBtn.Enable = true;
			mLoadBtn.Disable = false;
			mLoadBtn.Visible = true;
			mLoadBtn.UserTag = id;
		}
		else if (state == 2)
		{
			mUnloadBtn.Visible = true;
			mUnloadBtn.UserTag = id;
		}
		else
		{
			mLoadBtn.Enable = false;
			mLoadBtn.Disable = true;
			mLoadBtn.Visible = true;
		}
	}

	private void OnClickLoad(DisplayNode sender)
	{
		UETextButton uETextButton = sender as UETextButton;
		// The second argument is 0 here and 1 in OnClickUnload. The screen only changes when the
		// reply reaches UpdateTitle.
		mSystem.RequestEquipTitle(uETextButton.UserTag, 0);
	}

	private void OnClickUnload(DisplayNode sender)
	{
		UETextButton uETextButton = sender as UETextButton;
		mSystem.RequestEquipTitle(uETextButton.UserTag, 1);
	}
}
