/*
 * Builds the top-left HUD: level, VIP level and combat-power labels, a vit gauge with a buy
 * button, the head icon, a VIP button, an optional SDK image and a row of function buttons. The
 * constructor loads mRoot. Init fetches CharacterSystem, looks up the widgets, wires the handlers,
 * rebuilds the function buttons and paints the character data. UpdateCharacterInfo is subscribed
 * to OnRecvCharacterInfoMsg, so every such message repaints the labels, gauge and head from
 * RoleDataManager. FlushOpenFun turns the L_T open-function entries into sorted MapButtonElements,
 * and ActiveTopButton clones one button per parent id into CanTopHorizontanl. Dispose
 * unsubscribes, then UnInit releases the fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CommonUI;
using CommonUI.Action;
using CommonUI.Loader;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Editor;

public class MFUIMainCityFormLT : MFUIMainCityFormData
{
	private UELabel LblSZ;//等级
	private UELabel LblVipSZ;//VIP等级
	private UELabel LblZDLSZ;//战斗力
	private UECanvas BtnIcon; //头像ICON
	private UECanvas BtnHead; //玩家头像
	private UECanvas BtnVip;  //VIP按钮

	private UEGauge  gaugeVit; //精力
	private UECanvas CanTopHorizontanl; //功能区
	private UETextButton gaugbuy;
	private MFUIPhysicalTips mPhysicalTips;
	private UEImageBox sdkImageBox;

	/// <summary>
	/// Set by Init. Both InitUICallBack, which subscribes, and UninitUICallBack, which
	/// unsubscribes, go through it.
	/// </summary>
	private CharacterSystem mCharacterSystem;
	
	private string LBLSZNAME	= "ZS010202";
	private string LBLVIPSZNAME	= "ZS010301";
	private string LBLZDLSZNAME	= "ZS010102";
	/// <summary>
	/// BTNICONNAME and BtnHeadName look up the same node, so one widget gets the head image and
	/// also the head touch handler.
	/// </summary>
	private string BTNICONNAME = "ZS0105";
	private string BtnHeadName = "ZS0105";
	private string BtnVipName = "ZS0103";
	private string gaugeVitName = "gauge";
	private string gaugbuyName = "Btn_spbuy";
	private string sdkbt = "sdk";
	public MFUIMainCityFormLT(MFUIMainCityForm parent,MFUIMainCityHUD hud):base(parent,hud,OpenFunUIPos.Null)
	{
		LoadFile();
	}
	
	public override void Init()
	{
		// Fetched first because InitUICallBack subscribes to it. FlushOpenFun runs after InitUI
		// because it adds buttons to CanTopHorizontanl.
		mCharacterSystem = GameSystem.GetGameSystem<CharacterSystem>();
		InitUI ();
		InitUICallBack ();
		this.FlushOpenFun();
		UpdateCharacterInfo();	
	}
	
	public override void UnInit()
	{
		mCharacterSystem = null;
		LblSZ = null;
		LblVipSZ = null;
		LblZDLSZ = null;
		gaugeVit = null;
		BtnHead = null;
		BtnVip = null;
		BtnIcon = null;
		sdkImageBox = null;
		if (mPhysicalTips != null)
		{
			mPhysicalTips.RemoveFromParent(false);
			mPhysicalTips.Dispose();
			mPhysicalTips = null;
		}
	}
	
	public override bool IsDynamicUI ()
	{
		return true;
	}

	public override uint GetID ()
	{
		return 0;
	}
	
	public override void Dispose ()
	{
		// Handlers are cleared before UnInit nulls the widgets that UninitUICallBack reads.
		UninitUICallBack ();
		UnInit();
		base.Dispose ();
	}

	void LoadFile()
	{
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/ZS.xml.gui.xml") as UERoot;		
		AddChild(mRoot);
	}

	void InitUI()
	{
		mRoot.TouchPassHere = true;
		base.TouchPassHere = true;
				
		mRoot.GetUI("ZhuUI").TouchPassHere = true;
		mRoot.GetUI("ZhuUI").X -= MFUISystem.UIStage.StageOffsetX;
		mRoot.GetUI("ZhuUI").Y -= MFUISystem.UIStage.StageOffsetY;
		mRoot.GetUI("ZS").TouchPassHere = true;
		mRoot.GetUI("ZS_TX").TouchPassHere = true;
		
		LblSZ = mRoot.GetUI(LBLSZNAME) as UELabel;
		LblVipSZ = mRoot.GetUI(LBLVIPSZNAME) as UELabel;
		LblZDLSZ = mRoot.GetUI(LBLZDLSZNAME) as UELabel;
		
		gaugeVit = (UEGauge)mRoot.GetUI(gaugeVitName);
		gaugeVit.Enable = true;
		
		gaugbuy = (UETextButton)mRoot.GetUI(gaugbuyName);
		
		BtnHead = (UECanvas)mRoot.GetUI(BtnHeadName);
		BtnHead.OnTouchBegin = mHud.OnHead;
		
		BtnVip = (UECanvas)mRoot.GetUI(BtnVipName);
		BtnVip.OnTouchBegin = mHud.OnVip;
		
		BtnIcon = mRoot.GetUI(BTNICONNAME) as UECanvas;
		BtnIcon.Layout.Style = UILayoutStyle.Style.LEFT | UILayoutStyle.Style.TOP;
		
		CanTopHorizontanl = mRoot.GetUI("ZS_TX") as UECanvas;
		CanTopHorizontanl.TouchPassHere = true;

		sdkImageBox = mRoot.GetUI(sdkbt) as UEImageBox;
	}
	
	void UninitUICallBack()
	{
		mCharacterSystem.OnRecvCharacterInfoMsg -= this.UpdateCharacterInfo;
		BtnHead.OnTouchBegin = null;
		BtnVip.OnTouchBegin = null;
		gaugbuy.OnTouchClick = null;
		if (sdkImageBox != null)
		{
			sdkImageBox.OnTouchClick = null;
		}
	}
	
	void InitUICallBack()
	{
		mCharacterSystem.OnRecvCharacterInfoMsg += this.UpdateCharacterInfo;	
		gaugbuy.OnTouchClick += mHud.OnVitFun;
		gaugbuy.OnTouchOut += mHud.OnVitReplyClose;
		gaugbuy.OnLongTouch += mHud.OnVitLongFun;
		gaugeVit.OnLongTouch += mHud.OnVitLongFun;
		gaugeVit.OnTouchOut += mHud.OnVitReplyClose;
		// The SDK image is set up only when the user center is on; otherwise it gets no click
		// handler. If no image loads for the channel id, the box keeps its current image.
		if (SDKManager.getInstance().IsUserCenter())
		{
			Image img = MFUICommon.CreateImage(PassportConstant.CHANNEL_ID, "/static/zhuUI/sdk/", ".png");
			sdkImageBox.Enable = true;
			if (img != null)
			{
				sdkImageBox.SetImage(img);
			}
			sdkImageBox.Visible = SDKManager.getInstance().IsUserCenter();
			sdkImageBox.OnTouchClick = OnSDKClick;
		}
	}

	public UERoot GetRoot()
	{
		return mRoot;
	}

	/*
	 *  Top Button
	 */
	protected override void OnLoadMapButton ()
	{
		// Rebuilds the function buttons whenever the base class reloads the map buttons.
		base.OnLoadMapButton ();
		this.FlushOpenFun();
	}

    protected override void OnUpdateMapButtonHint()
    {
    }
	
	//激活顶部按钮
	private void ActiveTopButton(List<MapButtonElement> ids)
	{
		MapButtonElement el = null;
		for (int i= 0; i< ids.Count;i++)
		{
			el = ids[i];
			// Only the first element for each parent id makes a button, so after sorting, the
			// earliest entry for a parent wins.
			if (m_DicBtn.ContainsKey(el.parentid))
				continue;
			// The template is looked up by the parent id as a string. A missing template shows an
			// alert and that entry is skipped.
			UECanvas origin = (UECanvas)mMFUIMainCityForm.GetUITemplateLT(el.parentid.ToString());
			if (origin == null)
			{
				MFUIAlertManager.Instance.ShowAlert("MFUIMainCityFormLT.ActiveTopButton  ","GetUI: "+el.parentid.ToString()+" "+el.imgname, "submit", null, false);
				continue;
			}
			UECanvas uebutton = origin.Clone() as UECanvas;
			uebutton.Enable = true;
			uebutton.OnTouchClick = OnOpenFunction;
			uebutton.Y = 0;
            // The function id is stored in EditName and in UserData, so OnOpenFunction can tell
            // which function the clone stands for.
            uebutton.EditName = el.id.ToString();
            uebutton.Visible = el.IsTurnOn || el.isUpdate;
			// The caption state is 1 when the function is turned on or updated, and 0 otherwise.
			// This matches the visibility set just above.
			CreateMeta(el.imgname,(UEImageBox)uebutton.GetUI("caption"), (el.IsTurnOn || el.isUpdate) ? 1 : 0);
			BtnUserData data = new BtnUserData();
			data.openfunid = el.id;
			uebutton.UserData = data;
			CanTopHorizontanl.AddChild(uebutton);
			m_DicBtn.Add(el.parentid, uebutton);
			if (uebutton == null)
			{
				Debuger.LogWarning("Can not Clone "+el.parentid);
				continue;
			}
			//布局
			uebutton.X = i * uebutton.Width;
		}
	}

	//更新玩家信息
	public void UpdateCharacterInfo()
	{        
		// All values are read fresh from RoleDataManager, not taken from the message.
		PaintVit(RoleDataManager.getInstance().characterInfo.vit, RoleDataManager.getInstance().characterInfo.maxvit);
		PaintCharacterInfo(RoleDataManager.getInstance().characterInfo.name, RoleDataManager.getInstance().characterInfo.lvl, RoleDataManager.getInstance().characterInfo.vipLvl);		
		PaintHead(RoleDataManager.getInstance().characterInfo.prof);
	}
	
	//角色基础属性
	private void PaintCharacterInfo(string s,int level,int viplevel)
	{
			LblSZ.Text = level.ToString();
			LblVipSZ.Text = viplevel.ToString();
			LblZDLSZ.Text = RoleDataManager.getInstance().GetCombatByType(0).ToString();
	}	
	//精力条
	private void PaintVit(int currentVit,int vitcount)
	{
		// For 45 of 120, the text is "45/120" and the percent is 0.375. Clamp01 caps an overfull
		// bar, so 150 of 120 gives 1.
		gaugeVit.Text = currentVit.ToString()+"/"+vitcount.ToString();
		gaugeVit.Percent = Mathf.Clamp01( (float)currentVit/vitcount );
	}
		
	//更改头像
	private void PaintHead(byte status)
	{
        string picture = string.Empty;
        // Profession 3 gets one portrait, and any other value gets the other.
        if (status == 3)          picture = "/static/zhuUI/Img_JS_000.png";
        else                      picture = "/static/zhuUI/Img_MAN_000.png";

		if (string.IsNullOrEmpty(picture)) return;
		AbstractLoader el = (CommonUI.Editor.UIEditor.Instance).AddImage(picture);		
		UILayout margin = new UILayout(UILayoutStyle.Style.LEFT | UILayoutStyle.Style.TOP);		
		string name = CommonUI.Editor.UIEditor.Instance.GetRoot() + picture;
		Image img = el.GetImage(name);		
		// The icon's size is saved before SetImage and put back after, so the icon keeps its
		// layout size whatever the image's own size.
		int m_width = (int)BtnIcon.Width;
		int m_height = (int)BtnIcon.Height;
		BtnIcon.SetImage(img);
		BtnIcon.setSize(m_width, m_height);	
	}

	private void OnSDKClick(DisplayNode sender)
	{
		SDKManager.getInstance().ShowUserCenter();
	}
	/**
	 * 更新活动的图标
	 */
	private void FlushOpenFun()
	{
		// Old buttons are removed first, so a rebuild never duplicates them. A null list returns
		// early with the bar empty and mIds unchanged.
		foreach (UECanvas canvas in m_DicBtn.Values)
		{
			canvas.RemoveFromParent(true);
		}
		m_DicBtn.Clear();
		
		OpenFunCsvCell[] openFunList = mRegionUISystem.GetByOpenFunUIPos(OpenFunUIPos.L_T);
		if(openFunList == null){
			return;
		}
		mIds.Clear();
		for(int i = 0; i < openFunList.Length; i++) {
			
			MapButtonElement el = new MapButtonElement();
			el.id = openFunList[i].openFunId;
			// A parent id of 0 falls back to the function's own id. So id 12 with parent 0 groups
			// under 12, and id 13 with parent 12 groups there too.
			el.parentid = openFunList[i].openFunParentId == 0 ? openFunList[i].openFunId : openFunList[i].openFunParentId;
			el.seqeun = (byte) openFunList[i].openFunUiPosSeqeun;
			el.imgname = openFunList[i].openFunIcon;			
			el.isUpdate = openFunList[i].IsUpdate;
			el.IsTurnOn = openFunList[i].IsTurnOn;
			el.isHint = openFunList[i].IsNormalHint;
			// A true IsNew is narrowed to IsUpdate and not IsNormalHint, e.g. updated and without
			// a normal hint gives true. A false IsNew stays false.
			el.isNew = openFunList[i].IsNew ? openFunList[i].IsUpdate && !openFunList[i].IsNormalHint : openFunList[i].IsNew;			
			mIds.Add(el);
		}
		// The sort order sets the button positions and decides which entry per parent id gets a
		// button.
		mIds.Sort(SortById);
		this.ActiveTopButton (mIds);
	}
}
