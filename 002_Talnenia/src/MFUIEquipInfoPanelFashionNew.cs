/*
 * Shows a fashion item detail form built from a UI XML layout. The constructor loads the layout
 * and runs Init. Init looks up the five buttons once, records their starting positions on the
 * first run, binds the click handlers and centres the root on screen. UnInit, which Dispose also
 * calls, unbinds the handlers. Each button logs its action name and closes the form.
 */
using UnityEngine;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;

public class MFUIEquipInfoPanelFashionNew : MFUIFormBase
{
    public const string MessageEquipItem = "MFUIEquipInfoPanelFashion:MessageEquipItem";
    public const string MessageUnEquipItem = "MFUIEquipInfoPanelFashion:MessageUnEquipItem";
    public const string MessageSellItem = "MFUIEquipInfoPanelFashion:MessageSellItem";
    public const string MessageRenewItem = "MFUIEquipInfoPanelFashion:MessageRenewItem";
    public const string UI_LABEL_LEFT_TIME = "zhiyexuqiushuzhi";

	UERoot mRoot;
	
	/// <summary>
	/// Set by FindCompment so that repeated Init calls look up the buttons only once.
	/// </summary>
	bool mHasFindCompment = false;
	
	UETextButton btnClose;
	UETextButton btnEquip;
    UETextButton btnUnEquip;
    UETextButton btnSell;
    UETextButton btnRenew;
	
	float mLeftBtnPos;
	float mRightBtnPos;
	float mCenterPos;
	
	/// <summary>
	/// Makes ResetPos capture positions only on the first Init, while the buttons are still where
	/// the layout placed them.
	/// </summary>
	bool bFirstInit = true;

	/// <summary>
	/// Loading the layout here means mRoot exists before Init runs, and FindCompment and ResetPos
	/// both need it.
	/// </summary>
	public MFUIEquipInfoPanelFashionNew()
	{
        LoadFile();
	}
	
	public override uint GetID()
	{
		return (uint)TALMERA.FormID.MFUI_EQUIP_INFO_SHIZHUANG;
	}
	
	void LoadFile()
	{
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_shizhuang.gui.xml");
		this.AddChild(mRoot);
		Init();
	}
	
	public override void Init()
	{
		if(!mHasFindCompment)
		{
			FindCompment();
		}
		
		ResetPos();
		
		btnClose.OnTouchClick = Close;
	 	btnEquip.OnTouchClick = Euip;
        btnUnEquip.OnTouchClick = UnEuip;
        btnSell.OnTouchClick = Sell;
        btnRenew.OnTouchClick = Renew;

		RefreshData();
		// Centres the root; e.g. a 1280-wide screen and a 400-wide root give X = 440.
		mRoot.X = (UnityEngine.Screen.width - mRoot.Bounds.width) * 0.5f;
        mRoot.Y = (UnityEngine.Screen.height - mRoot.Bounds.height) * 0.5f;
	}
	
	public override void UnInit()
	{
		btnClose.OnTouchClick = null;
		btnEquip.OnTouchClick = null;
        btnUnEquip.OnTouchClick = null;
        btnSell.OnTouchClick = null;
        btnRenew.OnTouchClick = null;
	}
	
	public override bool IsDynamicUI()
	{
		return true;
	}

    public override bool IsFullScreen()
    {
        return true;
    }

	/// <summary>
	/// Each as-cast gives null if a named node is not a UETextButton, and Init would then throw
	/// when binding that button's click.
	/// </summary>
	protected override void FindCompment()
	{
		btnClose = mRoot.GetUI("guanbi") as UETextButton;
		btnEquip = mRoot.GetUI("zhuangbei") as UETextButton;
        btnUnEquip = mRoot.GetUI("xiexia") as UETextButton;
        btnSell = mRoot.GetUI("chushou") as UETextButton;
        btnRenew = mRoot.GetUI("xufei") as UETextButton;
		
		mHasFindCompment = true;
	}
	
	public override void Dispose()
	{
		UnInit();
		Destory();
	}
	
	void Destory()
	{
		
	}
	
	void ResetPos()
	{
		if(bFirstInit)
		{
			mLeftBtnPos = btnRenew.X;
			mRightBtnPos = btnSell.X;
			// The X that centres the sell button inside the root; e.g. a root width of 400 and a
			// button width of 100 give 150.
			mCenterPos = (mRoot.Bounds.width - btnSell.Bounds.width) * 0.5f;

			bFirstInit = false;
		}
	}
	
	void RefreshData()
	{

	}
	
	void Close(DisplayNode sender)
    {
        CloseSelf();
	}

    void Euip(DisplayNode sender)
    {
        DEBUG.FashionLog("MFUIEquipInfoPanelFashion Euip");
        CloseSelf();
    }

    void UnEuip(DisplayNode sender)
    {
        DEBUG.FashionLog("MFUIEquipInfoPanelFashion UnEuip");
        CloseSelf();
    }

    void Sell(DisplayNode sender)
    {
        DEBUG.FashionLog("MFUIEquipInfoPanelFashion Sell");
        CloseSelf();
    }

    void Renew(DisplayNode sender)
    {
        DEBUG.FashionLog("MFUIEquipInfoPanelFashion Renew");
        CloseSelf();
    }

    /// <summary>
    /// Takes a count of minutes, with 1440 minutes per day. 3000 gives 2 days, padded with eight
    /// spaces and followed by the day label from TextConstant. Below one day it splits the count
    /// into hours and leftover minutes, e.g. 125 gives hour 2 and minute 5.
    /// </summary>
    string FormattedTime(int min)
    {
        int TIME_24_HOUR = 1440;
        int day = min / TIME_24_HOUR;
        if (day > 0)
            return "        " + day.ToString() + " " + TextConstant.GetValue(TextConstantName.FASHION_DAY);
        int hour = min / 60;
        int minute = min - hour * 60;
        return string.Format("        " + hour, minute);
    }
}
