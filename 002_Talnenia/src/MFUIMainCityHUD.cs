/*
 * A single shared access point between game systems and the main city form. Other code reaches the
 * form's panels, layers and top-right buttons through it, and the form's widgets use its methods
 * as click handlers. The instance is created on first use and holds whichever form SetForm last
 * gave it. Most forwarding methods return null, false or nothing while no form is set. The gold,
 * mail, vitality and head handlers look up a RegionUISystem cell by key and open it only when
 * IsTurnOn is set.
 */
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIMainCityHUD
{
	private static MFUIMainCityHUD _self;
	private MFUIMainCityForm mForm;

	public delegate void GuideHudCallback();



	public MFUIMainCityHUD()
	{
	}

	public static MFUIMainCityHUD Instance
	{
		get
		{
			// Created on the first read, and every later read returns the same object.
			if (_self == null)
				_self = new MFUIMainCityHUD();
			return _self;
		}
	}


	public void SetForm(MFUIMainCityForm form)
	{
		mForm = form;
		if (form != null)
		{
		}
	}

	/// <summary>
	/// 获取主界面任务 UI 元素
	/// </summary>
	/// <returns></returns>
	public UECanvas GetTaskLayer()
	{
		if (mForm == null)
		{
			return null;
		}
		return mForm.GetTaskLayer();
	}
	public void ToggleGroupTab(bool open)
	{
		if (mForm == null)
		{
			return;
		}
		// Opening shows the group page and enables sliding. Closing switches to the task page only
		// when the left panel reports itself open, and otherwise nothing changes.
		if (open)
		{
			mForm.mMFUIMainCityFormLC.EnableGroupPage();
			mForm.mMFUIMainCityFormLC.EnableSlide(true);
		}
		else if (mForm.mMFUIMainCityFormLC.getIsOpen())
		{
			mForm.mMFUIMainCityFormLC.EnableTaskPage();
		}
	}

	#region 主界面右下角–钻石
	public void OnDiamondFun(DisplayNode sender)
	{
		// MFUIMainCityFormRT wires this to the diamond counter. It opens the recharge panel
		// without checking any feature switch.
		VIPSystem system = GameSystem.GetGameSystem<VIPSystem>();
		system.OpenRechargePanel();
	}
	public void OnGoldCoinFun(DisplayNode sender)
	{
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell cell = regionUISystem.GetCell("button_moneyLady");
		if ( cell.IsTurnOn ){
			regionUISystem.OpenSys(cell);
		}
	}

	public void OnMailHint(DisplayNode sender)
	{
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell cell = regionUISystem.GetCell("menu_social");
		if ( cell.IsTurnOn ){
			regionUISystem.OpenSys(cell);
		}
	}

	public void OnVitLongFun(DisplayNode sender)
	{
	}


	public void OnVitFun(DisplayNode sender)
	{
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell cell = regionUISystem.GetCell("button_spShop");
		if ( cell.IsTurnOn ){
			regionUISystem.OpenSys(cell);
		}
	}

	public void OnVitReplyClose(DisplayNode sender)
	{
	}
	#endregion 
	#region 头像按钮
	public void OnHead(DisplayNode sender)
	{
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell cell = regionUISystem.GetCell("menu_role");
		if ( cell.IsTurnOn ){
			regionUISystem.OpenSys(cell);
		}
	}
	public void OnVip(DisplayNode sender)
	{
		VIPSystem system = GameSystem.GetGameSystem<VIPSystem>();
		system.OpenVIPPanel();
	}

	public void CloseToggle()
	{
		if (mForm == null)
		{
			return;
		}
		mForm.mMFUIMainCityFormRC.Toggle(false);
	}

	public bool isOpen()
	{
		if (mForm == null)
		{
			return false;
		}
		return mForm.mMFUIMainCityFormRC.IsOpen();
	}
	#endregion 

	/// <summary>
	/// 屏蔽隐藏头顶信息
	/// </summary>
	/// <param name="canvas"></param>
	/// <returns></returns>
	public bool SetTopController(TipsBase canvas)
	{
		// Requires a form to be set, because mForm is read directly here.
		return mForm.mRegionHUDController.SetTopController(canvas);
	}

	/// <summary>
	/// 获取 TIP 层
	/// </summary>
	/// <returns></returns>
	public UECanvas GetShowLayer()
	{
		if (mForm == null)
		{
			return null;
		}
		return mForm.GetShowLayer();
	}

	public UECanvas GetTipLayer()
	{
		if (mForm == null)
		{
			return null;
		}
		return mForm.GetTipLayer();
	}

	/// <summary>
	/// 展开/关闭 NPC头顶菜单
	/// </summary>
	public void OnNpcMenu(DisplayNode sender)
	{
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		regionUISystem.HudNpcMenuRequest();
	}

	public void OnTaskGuide(DisplayNode sender)
	{
		GameSystem.GetInstance().GetTaskSystem().WayFinding();
	}

	public void EnableOnline(bool flag, int time)
	{
		if (mForm == null || mForm.mMFUIMainCityFormRT == null)
		{
			return;
		}
		// Calls the top-right part's EnableOnline, where a time of -2 selects its special state.
		mForm.mMFUIMainCityFormRT.EnableOnline(flag, time);
	}

	public void AddRCTip(UICompment child)
	{
		if (mForm == null || mForm.mMFUIMainCityFormRC == null)
		{
			return;
		}
		mForm.mMFUIMainCityFormRC.TipAdd(child);
	}

	public void RemoveRCTip(UICompment child)
	{
		if (mForm == null || mForm.mMFUIMainCityFormRC == null)
		{
			return;
		}
		mForm.mMFUIMainCityFormRC.TipRemove(child);
	}

	public UICompment GetCompmentRect(string name, int anchor)
	{
		if (mForm == null)
		{
			return null;
		}
		// The anchor picks which HUD root is searched. Null is returned when there is no form, no
		// root for that anchor, or the named node is not a UICompment.
		UICompment rootNode = mForm.GetHUDCompmentRoot(anchor);
		if (rootNode != null)
		{
			UICompment node = rootNode.GetUI(name) as UICompment;
			return node;
		}
		return null;
	}

	public UECanvas SetGroupLayer()
	{
		if (mForm == null)
		{
			return null;
		}
		return mForm.GetGroupLayer();
	}

	/// <summary>
	/// GameLogic打开主界面的时候调用
	/// </summary>
	public void OnHudShow()
	{
		// Runs five systems in turn when the main interface opens: equipment tips, the book power
		// mini panel, the team list, the sign panel and the online reward check.
		GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().ShowTips();
		GameSystem.GetGameSystem<BookPowerSystem>().OpenBookPowerMini();
		GameSystem.GetInstance().GetTeamSystem().ShowTeamList();
		GameSystem.GetInstance().GetSignSystem().OpenSignPanel();
		GameSystem.GetInstance().GetOnlineCumulativeSystem().checkOnlineReward();
	}

	/// <summary>
	/// 类似于NPC点击之类的事件
	/// </summary>
	public void OnHudHide()
	{
		
	}

	/// <summary>
	/// 引导接口
	/// </summary>
	/// <param name="openfunid"></param>
	/// <param name="callback"></param>
	/// <returns></returns>
	public bool GuideHUD(int openfunid, GuideHudCallback callback = null)
	{
		if (mForm == null)
		{
			return false;
		}
		// The form's OpenFun decides the result and receives the callback.
		return mForm.OpenFun(openfunid, callback);
	}

	public void ShowNavigateTip(bool show)
	{
		if (mForm == null)
		{
			return;
		}
		mForm.ShowNavigateTip(show);
	}

}
