/*
 * Builds and runs the top-right part of the main city HUD. It loads a GUI layout, shows the
 * diamond, bound diamond and gold counts, and lays out the shortcut buttons for features. The
 * constructor loads the layout into mRoot. Init then finds the widgets, hooks the currency event
 * and click handlers, and builds the buttons, in that order, because each step uses what the one
 * before it set. FlushOpenFun rebuilds the buttons from RegionUISystem cells and keeps them in
 * m_DicBtn keyed by parent id, and EnableOnline looks them up there later.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Gemo;


public class MFUIMainCityFormRT : MFUIMainCityFormData
{
	/// <summary>
	/// Number of slots in the first button row. ActiveTop1 places at most this many buttons, and
	/// ActiveTop2 only runs when there are more elements than this.
	/// </summary>
	private const int MAX_COUNT = 8;
	private UELabel LblAttachDiamond;//绑定钻石
	private UECanvas BtnAttachDiamond;
	private UELabel LblDiamond; //钻石
	private UECanvas BtnDiamond;
	private UELabel LblGold; //金币
	private UECanvas BtnGold;
	private UEToggleButton BtnXLK; //下拉框
	private UECanvas CanTopHorizontanl; //内容图片

	private string LBLDIAMONDNAME = "20100001";
	private string LBLATTACHDIAMONDNAME = "20100002";
	private string LBLGOLDNAME = "20100003";
	private string CANTOPHORIZONTALNAME = "YS02";		//内容图片名字
	private string XLKName = "xialakuang";        //下拉按钮的name
	private CharacterSystem mSystem = GameSystem.GetGameSystem<CharacterSystem>();

	public MFUIMainCityFormRT(MFUIMainCityForm parent, MFUIMainCityHUD hud)
		: base(parent, hud, OpenFunUIPos.Null)
	{
		// Runs in the constructor so that mRoot exists before Init looks up widgets in it.
		LoadFile();
	}
	public override void Init()
	{
		// InitUI must come first, because InitUICallBack uses BtnDiamond and BtnGold and the
		// button layout adds children to CanTopHorizontanl, and InitUI fills in all of these.
		InitUI();
		InitUICallBack();
		UpdateMapButton();
	}
	public override void UnInit()
	{

	}
	public override bool IsDynamicUI()
	{
		return true;
	}
	public override uint GetID()
	{
		return 0;
	}
	public override void Dispose()
	{
		UnInit();
		// Removes the currency handler before the base disposal, so later currency changes no
		// longer reach this form's labels.
		UninitUICallBack();
		base.Dispose();
	}
	private void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/YS.xml.gui.xml");
		AddChild(mRoot);
	}

	private void InitUI()
	{
		mRoot.TouchPassHere = true;
		TouchPassHere = true;

		mRoot.GetUI("YS").TouchPassHere = true;
		mRoot.GetUI("YS01").TouchPassHere = true;
		mRoot.GetUI("YS02").TouchPassHere = true;
		mRoot.GetUI("ZhuUI").TouchPassHere = true;
		// ZhuUI is shifted by the stage offset: X is added and Y is subtracted. For example,
		// offsets 20 and 10 move it from (100, 50) to (120, 40).
		mRoot.GetUI("ZhuUI").X += MFUISystem.UIStage.StageOffsetX;
		mRoot.GetUI("ZhuUI").Y -= MFUISystem.UIStage.StageOffsetY;
		CanTopHorizontanl = mRoot.GetUI(CANTOPHORIZONTALNAME) as UECanvas;
		CanTopHorizontanl.TouchPassHere = true;

		// Each as cast yields null if the name is missing or has another type, and the later Text
		// or OnTouchClick writes would then throw.
		LblAttachDiamond = mRoot.GetUI(LBLATTACHDIAMONDNAME) as UELabel;
		BtnAttachDiamond = mRoot.GetUI("bangzuan") as UECanvas;
		LblDiamond = mRoot.GetUI(LBLDIAMONDNAME) as UELabel;
		BtnDiamond = mRoot.GetUI("zuanshi") as UECanvas;
		LblGold = mRoot.GetUI(LBLGOLDNAME) as UELabel;
		BtnGold = mRoot.GetUI("jinbi") as UECanvas;
	}


	private void UninitUICallBack()
	{
		mSystem.OnCurrencyNotify -= HandleCurrencyNotify;

		BtnDiamond.OnTouchClick = null;
		BtnGold.OnTouchClick = null;
	}

	private void InitUICallBack()
	{
		// Fetched again here, and UninitUICallBack removes the handler through this same
		// reference.
		mSystem = GameSystem.GetGameSystem<CharacterSystem>();
		mSystem.OnCurrencyNotify += new CharacterSystem.HandleCurrencyNotify(HandleCurrencyNotify);

		// Taps on the diamond and gold counters go to the HUD singleton's handlers. The bound
		// diamond counter gets no handler here.
		BtnDiamond.OnTouchClick = mHud.OnDiamondFun;
		BtnGold.OnTouchClick = mHud.OnGoldCoinFun;
	}
	protected override void Update(float delatTime)
	{
		base.Update(delatTime);

	}

	# region

	/// <summary>
	/// 获得UI root
	/// </summary>
	/// <returns></returns>
	public UERoot GetRoot()
	{
		return mRoot;
	}


	/// <summary>
	/// 当前设置在线时间
	/// </summary>
	/// <param name="flag"></param>
	/// <param name="time"></param>
	public void EnableOnline(bool flag, int time)
	{
		UECanvas btn = null;
		OpenFunCsvCell cell = mRegionUISystem.GetCell("shortcut_online");
		// Nothing happens when the online shortcut is switched off or its button is not yet in
		// m_DicBtn.
		if (!cell.IsTurnOn) return;
		if (m_DicBtn.TryGetValue(cell.openFunId, out btn))
		{
			// A time of -2 is a special state: the countdown label is hidden, the red dot shows
			// unless GameDebug.HUD_CPJ is set, and the icon is drawn with mode 1 instead of 0.
			if (time == -2)
			{
				btn.GetUI("content").Visible = false;
				if ( GameDebug.HUD_CPJ ){
					btn.GetUI("xiaohongdian").Visible = false;
				}else
				{
					btn.GetUI("xiaohongdian").Visible = true;
				}
				btn.GetUI("new").Visible = false;
				CreateMeta(cell.openFunIcon, (UEImageBox)btn.GetUI("caption"), 1);
			}
			else
			{
				// Any other time shows the countdown text only when flag is true, and hides both
				// the red dot and the new mark.
				UELabel isEnable = (UELabel)btn.GetUI("content");
				isEnable.Visible = flag;
				isEnable.Text = FormatTime(time);
				btn.GetUI("xiaohongdian").Visible = false;
				btn.GetUI("new").Visible = false;
				CreateMeta(cell.openFunIcon, (UEImageBox)btn.GetUI("caption"), 0);
			}
		}
	}


	private string FormatTime(int seconds)
	{
		// Values above 216000 get a fixed text and exactly 216000 shows 60:00. Anything smaller is
		// passed to the formatter with the mm:ss pattern.
		if (seconds > 216000)
		{
			return " > 216000 ";
		}
		else if (seconds == 216000)
		{
			return "60:00";
		}
		else
		{
			return CommonLang.CUtils.FormatTime(seconds, "mm:ss");
		}
	}
	# endregion

	protected override void OnLoadMapButton()
	{
		base.OnLoadMapButton();
		UpdateMapButton();
	}

	private void UpdateMapButton()
	{
		FlushOpenFun();
	}

	/// <summary>
	/// Fills the first row from the right edge with at most MAX_COUNT sorted elements, skipping any
	/// parent id already in m_DicBtn. For example, 11 elements give amount 8 and 5 elements give 5.
	/// </summary>
	private void ActiveTop1(List<MapButtonElement> ids)
	{
		//有多少个按钮需要激活
		int count = ids.Count;
		MapButtonElement id = null;
		int amount = count > MAX_COUNT ? MAX_COUNT : count;
		int unlockIndex = Int32.MaxValue;
		for (int i = 0; i < amount; i++)
		{
			id = ids[i];
			if (m_DicBtn.ContainsKey(id.parentid) == true)
			{
				continue;
			}
			UECanvas Node = (UECanvas)mMFUIMainCityForm.GetUITemplate(id.parentid.ToString());
			if (Node == null)
			{
				// A missing template raises an alert and the element is skipped, but its index
				// still sets the slot positions of later buttons.
				MFUIAlertManager.Instance.ShowAlert("MFUIMainCityFormRT.ActiveTop1 ", "GetUI: " + id.parentid.ToString() + " " + id.imgname, "submit", null, false);
				continue;
			}
			UECanvas button = (UECanvas)Node.Clone();
			if (button == null)
			{
				Debuger.LogWarning("Can not Clone " + id.parentid);
				continue;
			}
			button.Enable = true;
			button.OnTouchClick = OnOpenFunction;

			button.GetUI("xiaohongdian").Visible = id.isHint;
			button.GetUI("new").Visible = id.isNew;
			// EditName holds the element's own id, while the dictionary key is its parent id.
			button.EditName = id.id.ToString();

			button.Visible = true;
			CreateMeta(id.imgname, (UEImageBox)button.GetUI("caption"), id.isHint ? 1 : 0);

			button.SetImage(null);
			CanTopHorizontanl.AddChild(button);
			// Slots count from the right edge. With a row width of 800 and a button width of 80, i
			// = 0 lands at 720 and i = 2 at 560.
			button.X = CanTopHorizontanl.Width - (i + 1) * button.Width;
			button.Y = 0;

			m_DicBtn.Add(id.parentid, button);

			// While an unlock is pending, the button for mUnlockHudId is hidden and its index is
			// kept for the buttons after it.
			if (IsNeedMove() && mUnlockHudId == id.id)
			{
				button.Visible = false;
				unlockIndex = i;
			}

			MFUIMainCityFormData.BtnUserData userData = new MFUIMainCityFormData.BtnUserData();
			userData.openfunid = id.id;
			// Buttons after the hidden one store their real X in targetX and start one slot
			// further right. For example, i = 3 in an 800-wide row targets 480 but starts at 560.
			// All other buttons get a targetX of -1.
			if (unlockIndex < i)
			{
				userData.targetX = button.X;
				button.X = CanTopHorizontanl.Width - i * button.Width;
			}
			else
			{
				userData.targetX = -1;
			}
			button.UserData = userData;
		}
	}

	private void ActiveTop2(List<MapButtonElement> ids)
	{
		int count = ids.Count;
		// The second row sits one button height lower and is built only when there are at least
		// MAX_COUNT + 1 elements.
		if (count < (MAX_COUNT + 1))
		{
			return;
		}
		MapButtonElement id = null;
		int unlockIndex = Int32.MaxValue;
		// Starts at index MAX_COUNT - 1, which the first row normally already holds, so the
		// ContainsKey check skips it.
		for (int i = MAX_COUNT - 1; i < count; i++)
		{
			id = ids[i];
			if (m_DicBtn.ContainsKey(id.parentid) == true)
			{
				continue;
			}
			UECanvas Node = (UECanvas)mMFUIMainCityForm.GetUITemplate(id.parentid.ToString());
			if (Node == null)
			{
				MFUIAlertManager.Instance.ShowAlert("MFUIMainCityHUD.ActiveTopButton ", "GetUI: " + id.parentid.ToString(), "submit", null, false);
				continue;
			}
			UECanvas button = (UECanvas)Node.Clone();
			if (button == null)
			{
				Debuger.LogWarning("Can not Clone " + id.parentid);
				continue;
			}
			button.Enable = true;
			button.OnTouchClick = OnOpenFunction;

			button.Visible = true;
			CreateMeta(id.imgname, (UEImageBox)button.GetUI("caption"), id.isHint ? 1 : 0);

			button.SetImage(null);
			CanTopHorizontanl.AddChild(button);
			// The slot here is i - MAX_COUNT + 1, counted from the right edge. With a width of 800
			// and 80 per button, i = 8 sits at 720 and i = 9 at 640.
			button.X = CanTopHorizontanl.Width - (i - MAX_COUNT + 1) * button.Width;
			button.Y = button.Height;

			m_DicBtn.Add(id.parentid, button);

			// In this row the pending unlock is matched on the parent id and the button stays
			// visible. Buttons after it start at Width - (i + 2) * width.
			if (IsNeedMove() && id.parentid == mUnlockHudId)
			{
				unlockIndex = i;
			}

			MFUIMainCityFormData.BtnUserData userData = new MFUIMainCityFormData.BtnUserData();
			userData.openfunid = id.id;
			if (unlockIndex < i)
			{
				userData.targetX = button.X;
				button.X = CanTopHorizontanl.Width - (i + 2) * button.Width;
			}
			else
			{
				userData.targetX = -1;
			}
			button.UserData = userData;
		}
	}


	/// <summary>
	/// 准备解锁功能按钮
	/// </summary>
	/// <param name="unlockid"></param>
	protected override void PrepareUnlock(int unlockid)
	{
		// Rebuilds every top-right button, so ActiveTop1 and ActiveTop2 lay them out again with
		// IsNeedMove and mUnlockHudId.
		FlushOpenFun();

	}

	#region Callback
	private void HandleCurrencyNotify()
	{
		UpdateData();
	}
	public void UpdateData()
	{
		// Reads the three currency counts from RoleDataManager on each currency notification and
		// writes them to the labels as text.
		PaintDiamond(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
		PaintAttachDiamond(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
		PaintGold(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));
	}
	private void OnNormalHintHandler()
	{
		UpdateNormalHint();
	}

	private void UpdateNormalHint()
	{
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
	}
	#endregion

	#region UI Logic
	private void PaintDiamond(int diamond)
	{
		LblDiamond.Text = TextConstant.NumberToString(diamond);
	}
	private void PaintAttachDiamond(int attachDiamond)
	{
		LblAttachDiamond.Text = TextConstant.NumberToString(attachDiamond);
	}
	private void PaintGold(int gold)
	{
		LblGold.Text = TextConstant.NumberToString(gold);
	}

	private void FlushOpenFun()
	{
		// Old buttons are removed and the dictionary is cleared first, so the area is rebuilt from
		// scratch. If no R_T cells come back, it stays empty and mIds keeps its previous contents.
		foreach (UECanvas canvas in m_DicBtn.Values)
		{
			canvas.RemoveFromParent(true);
		}
		m_DicBtn.Clear();
		OpenFunCsvCell[] canvasArr = mRegionUISystem.GetByOpenFunUIPos(OpenFunUIPos.R_T);
		if (canvasArr == null)
		{
			return;
		}
		mIds.Clear();
		for (int i = 0; i < canvasArr.Length; i++)
		{
			MapButtonElement element = new MapButtonElement();
			element.id = canvasArr[i].openFunId;
			// A parent id of 0 means the cell is its own parent, so the key falls back to its own
			// id.
			element.parentid = canvasArr[i].openFunParentId == 0 ? canvasArr[i].openFunId : canvasArr[i].openFunParentId;
			element.seqeun = (byte)canvasArr[i].openFunUiPosSeqeun;
			element.imgname = canvasArr[i].openFunIcon;
			element.isUpdate = canvasArr[i].IsUpdate;
			element.isHint = canvasArr[i].IsNormalHint;
			// isNew is true only when IsNew and IsUpdate are both set and IsNormalHint is not. For
			// example, IsNew together with IsNormalHint gives false.
			element.isNew = canvasArr[i].IsNew ? (canvasArr[i].IsUpdate && canvasArr[i].IsNew && !canvasArr[i].IsNormalHint) : canvasArr[i].IsNew; 
			mIds.Add(element);
		}

		// Sorted before layout, because each button's row and slot come straight from its position
		// in the list.
		mIds.Sort(MFUIMainCityFormData.SortById);
		ActiveTop1(mIds);
		ActiveTop2(mIds);

	}

	public void RCUpdateNoti(bool flag)
	{
		// Only true has an effect, and it hides the second top row. False leaves RTTop2Visible
		// unchanged.
		if (flag)
		{//是否是主城外的按钮管理
			RTTop2Visible = false;
		}
	}
	#endregion UI Logic

}
