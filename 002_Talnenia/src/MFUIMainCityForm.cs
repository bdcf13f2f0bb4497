/*
 * Main city HUD form. The constructor loads the UI layout and attaches its root; Init, which also
 * runs on every panel open, registers with the MFUIMainCityHUD singleton. It then builds the six
 * anchored sub-panels, the name plate host and the region HUD controller, and finally refreshes
 * data and notifies the HUD. OnNotify applies hide and disable flags coming from outside. A
 * function-unlock guide runs through OpenFun, _OpenFun, NextFunGuide and CloseFunGuide:
 * RegionUISystem turns a function on, the sub-panel for that function's UI position plays its
 * unlock, and follow-up functions chain until the stored callback fires. Dispose unregisters from
 * the HUD and tears the sub-panels down.
 */
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;
using UnityEngine;
using CommonUI.Layout;



public class MFUIMainCityForm : MFUIFormBaseHud
{
    #region UI
    //main
    private CommonUI.Editor.UI.UECanvas CanMain;

    //CantHUDName 3DUI
    private CommonUI.Editor.UI.UECanvas CanHUDName;

    //CellUI
    private CommonUI.Editor.UI.UECanvas CanNameInfo;

    private CommonUI.Editor.UI.UELabel LblNew;

    private CommonUI.Editor.UI.UECanvas mCanTemp;
    private CommonUI.Editor.UI.UECanvas mCanTempLT;

    public CommonUI.Editor.UI.UERoot mRoot;

    /// <summary>
    /// Stays false until Init finishes, so OnNotify does not run Notify against sub-panels that are
    /// not built yet.
    /// </summary>
    private bool mInited = false;
    #endregion

    public MFUIMainCityForm()
    {
        // The layout is loaded in the constructor so that mRoot exists before InitUI looks up its
        // children.
        LoadFile();
    }

    public override void Init()
    {
        // The form is registered before the sub-panels are built, because they receive
        // MFUIMainCityHUD.Instance and may reach back to this form.
        MFUIMainCityHUD.Instance.SetForm(this);

        InitUI();

        InitUICallBack();

        mInited = true;

		// Runs after mInited is set, so the HUD immediately gets a show or hide call that matches
		// the current Visible.
		Notify();
    }

	public override bool IsDynamicUI()
	{
		return false;
	}

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_MainCityPanel;
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        // Every open runs Init again; InitUI's null checks keep existing sub-panels from being
        // rebuilt.
        Init();
    }

	public override void Show()
	{
	}

    protected override void OnPanelClose()
    {
        // 关闭tips
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Close(GetNewStuffTipHelper.NewStuffTipType.Equip);
        // All four tip kinds are closed whenever the panel closes.
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Close(GetNewStuffTipHelper.NewStuffTipType.Title);
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Close(GetNewStuffTipHelper.NewStuffTipType.Skill);
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Close(GetNewStuffTipHelper.NewStuffTipType.Stronger);
    }

	public override void Hide()
	{
	}

    public override void Dispose()
    {
        MFUIMainCityHUD.Instance.SetForm(null);

        // The HUD registration is cleared first, and then UnInit removes the sub-panels and
        // disposes the controller.
        UnInit();

        UninitUICallBack();
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/zhuUI.xml.gui.xml") as UERoot;
        this.AddChild(mRoot);
    }

    public MFUIMainCityFormRB mMFUIMainCityFormRB;
    public MFUIMainCityFormRT mMFUIMainCityFormRT;
    public MFUIMainCityFormRC mMFUIMainCityFormRC;
    public MFUIMainCityFormLT mMFUIMainCityFormLT;
    public MFUIMainCityFormLC mMFUIMainCityFormLC;
    public MFUIMainCityFormLB mMFUIMainCityFormLB;
    public MFUIMainCityCellUI mMFUIMainCityCellUI;
    public RegionHUDController mRegionHUDController;
    private void InitUI()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true;

        // The "HUDName" canvas is the layer that name plate clones are added to, and "NameInfo" is
        // their template.
        CanHUDName = mRoot.GetUI("HUDName") as CommonUI.Editor.UI.UECanvas;
        CanHUDName.TouchPassHere = true;

        CanNameInfo = mRoot.GetUI("NameInfo") as CommonUI.Editor.UI.UECanvas;
        CanNameInfo.Visible = false;

        CanMain = mRoot.GetUI("main") as CommonUI.Editor.UI.UECanvas;
        CanMain.TouchPassHere = true;

        LblNew = mRoot.GetUI("name") as CommonUI.Editor.UI.UELabel;
        LblNew.Visible = false;

        // These two canvases are returned by GetUITemplateLT and GetUITemplate.
        mCanTempLT = mRoot.GetUI("type1") as CommonUI.Editor.UI.UECanvas; 
        mCanTemp = mRoot.GetUI("type2") as CommonUI.Editor.UI.UECanvas;


        // Each sub-panel is built only when its field is null, so after UnInit clears the fields
        // the next Init rebuilds them.
        if (mMFUIMainCityFormLT == null)
        {
            mMFUIMainCityFormLT = new MFUIMainCityFormLT(this,MFUIMainCityHUD.Instance);
            CanMain.AddChild(mMFUIMainCityFormLT);
            mMFUIMainCityFormLT.Init();
        }

        if (mMFUIMainCityFormLB == null)
        {
            mMFUIMainCityFormLB = new MFUIMainCityFormLB(this, MFUIMainCityHUD.Instance);
            CanMain.AddChild(mMFUIMainCityFormLB);
            mMFUIMainCityFormLB.Init();
        }
        
        if (mMFUIMainCityFormRB == null)
        {
            mMFUIMainCityFormRB = new MFUIMainCityFormRB(this, MFUIMainCityHUD.Instance);
            CanMain.AddChild(mMFUIMainCityFormRB);
            mMFUIMainCityFormRB.Init();
        }

        if (mMFUIMainCityFormRT == null)
        {
            mMFUIMainCityFormRT = new MFUIMainCityFormRT(this, MFUIMainCityHUD.Instance);
            CanMain.AddChild(mMFUIMainCityFormRT);
            mMFUIMainCityFormRT.Init();
        }

        if (mMFUIMainCityCellUI == null)
        {
            // The host is added under "main", but the plate clones it creates go into the HUDName
            // layer it is given.
            mMFUIMainCityCellUI = new MFUIMainCityCellUI(CanHUDName, CanNameInfo);
            CanMain.AddChild(mMFUIMainCityCellUI);
            mMFUIMainCityCellUI.Init();
        }

        if (mMFUIMainCityFormLC == null)
        {
            mMFUIMainCityFormLC = new MFUIMainCityFormLC(this, MFUIMainCityHUD.Instance);
            CanMain.AddChild(mMFUIMainCityFormLC);
            mMFUIMainCityFormLC.Init();
        }

        if (mMFUIMainCityFormRC == null)
        {
            mMFUIMainCityFormRC = new MFUIMainCityFormRC(this, MFUIMainCityHUD.Instance);
            CanMain.AddChild(mMFUIMainCityFormRC);
            mMFUIMainCityFormRC.Init();
        }
        // Runs once every sub-panel exists; ReFreshData skips the LC panel.
        ReFreshData();


        if (mRegionHUDController == null)
        {
            mRegionHUDController = new RegionHUDController(CanHUDName);
            // The controller undoes the stage offset that MFUIMainCityCellUI.Init adds to
            // CanHUDName, and it is added to the root rather than to "main".
            mRegionHUDController.X -= MFUISystem.UIStage.StageOffsetX;
            mRegionHUDController.Y -= MFUISystem.UIStage.StageOffsetY;
            mRoot.AddChild(mRegionHUDController);
        }
    }

    public override void UnInit()
    {
        if (mMFUIMainCityFormRB != null)
        {
            bool c = mMFUIMainCityFormRB.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityFormRB, c);
            mMFUIMainCityFormRB = null;
        }
        if (mMFUIMainCityFormRT != null)
        {
            bool c = mMFUIMainCityFormRT.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityFormRT, c);
            mMFUIMainCityFormRT = null;
        }
        if (mMFUIMainCityFormRC != null)
        {
            bool c = mMFUIMainCityFormRC.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityFormRC, c);
            mMFUIMainCityFormRC = null;
        }
        if (mMFUIMainCityFormLT != null)
        {
            bool c = mMFUIMainCityFormLT.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityFormLT, c);
            mMFUIMainCityFormLT = null;
        }
        if (mMFUIMainCityFormLC != null)
        {
            bool c = mMFUIMainCityFormLC.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityFormLC, c);
            mMFUIMainCityFormLC = null;
        }
        if (mMFUIMainCityFormLB != null)
        {
            bool c = mMFUIMainCityFormLB.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityFormLB, c);
            mMFUIMainCityFormLB = null;
        }
        if (mMFUIMainCityCellUI != null)
        {
            bool c = mMFUIMainCityCellUI.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityCellUI, c);
            mMFUIMainCityCellUI = null;
        }

        if (mRegionHUDController != null)
        {
            mRegionHUDController.Dispose();
            mRegionHUDController = null;
        }
    }

    private void UninitUICallBack()
    {
    }

    private void InitUICallBack()
    {
    }

    /// <summary>
    /// Each sub-panel is null-checked, so this can be called before InitUI or after UnInit and then
    /// touches only the panels that exist.
    /// </summary>
    public void ReFreshData()
    {
        if (mMFUIMainCityFormLT != null)
        { 
            mMFUIMainCityFormLT.UpdateCharacterInfo();
        }

        if (mMFUIMainCityFormLB != null)
        {
            mMFUIMainCityFormLB.UpdateExp();
        }
        
        if (mMFUIMainCityFormRB != null)
        {
            mMFUIMainCityFormRB.UpdateData();
        }

        if (mMFUIMainCityFormRT != null)
        {
            mMFUIMainCityFormRT.UpdateData();
        }

        if (mMFUIMainCityFormRC != null)
        {
            mMFUIMainCityFormRC.UpdateData();
        }
    }

    /// <summary>
    /// These accessors dereference sub-panels directly, so they need InitUI to have run and UnInit
    /// not to have cleared them.
    /// </summary>
    public CommonUI.Editor.UI.UECanvas GetShowLayer()
    {
        return mRegionHUDController.GetShowLayer();
    }

    public CommonUI.Editor.UI.UECanvas GetTipLayer()
    {
        return mRegionHUDController.GetTipLayer();
    }

    public CommonUI.Editor.UI.UECanvas GetGroupLayer()
    {
         return mMFUIMainCityFormLC.GetGroupPage();
    }
    
    public CommonUI.Editor.UI.UECanvas GetTaskLayer()
    {
         return mMFUIMainCityFormLC.GetTaskPage();
    }

	public void ShowNavigateTip(bool show)
	{
        mRegionHUDController.ShowNavigateTip(show);
	}

    /// <summary>
    /// Anchor codes: 0 is RB, 1 RT, 2 RC, 3 LT, 4 LB, 5 the tip layer and 6 LC. Any other value
    /// returns null.
    /// </summary>
    public CommonUI.UI.UICompment GetHUDCompmentRoot(int anchor)
    {
        switch (anchor)
        {
            case 0:
                {
                    return mMFUIMainCityFormRB.GetRoot();
                }
            case 1:
                {
                    return mMFUIMainCityFormRT.GetRoot();
                }
            case 2:
                {
                    return mMFUIMainCityFormRC.GetRoot();
                }
            case 3:
                {
                    return mMFUIMainCityFormLT.GetRoot();
                }
            case 4:
                {
                    return mMFUIMainCityFormLB.GetRoot();
                }
            case 5:
                {
                    return mRegionHUDController.GetTipLayer();
                }
            case 6:
                {
                    return mMFUIMainCityFormLC.GetRoot();
                }
            default:
                {
                    return null;
                }
        }
    }

    /// <summary>
    /// The name argument is ignored: this always returns the "type2" canvas, and the LT variant
    /// always returns "type1".
    /// </summary>
    protected internal CommonUI.Node.DisplayNode GetUITemplate(string name)
    {
       return mCanTemp;
    }

	
    protected internal CommonUI.Node.DisplayNode GetUITemplateLT(string name)
    {
        return mCanTempLT;
    }

    /// <summary>
    /// Each call clones a new plate canvas. CellUI.Dispose later removes it from the layer.
    /// </summary>
    public CommonUI.Editor.UI.UECanvas GetPlayerCanvas()
    {
        return mMFUIMainCityCellUI.GetPlayerCanvas();
    }

    // CanHUDName
    public CommonUI.Editor.UI.UECanvas GetCanHUDName()
    {
         return mMFUIMainCityCellUI.GetCanHUDName();
    }

    #region effect

    CommonUI.Editor.UI.UEImageBox box;
    //点击效果
    public bool ShowEffect(string pngname)
    {
        if (box != null)
        {
            return false;
        }
        box = new CommonUI.Editor.UI.UEImageBox();
        box.Bounds = mRegionHUDController.GetTipLayer().Bounds;
        box.TouchPassHere = true;

        mRegionHUDController.GetTipLayer().AddChild(box);
        int res = this.CreateTitleMeta(pngname, box);

        if (res == 0)
        {
            DeleteEffect(box);
        }
         
        return res == 0 ? false : true;
    }

    /// <summary>
    /// Passed to PlayAnimate as its callback. It ignores sender and removes whichever box is
    /// current, which lets ShowEffect run again.
    /// </summary>
    private void DeleteEffect(CommonUI.UI.UIImageBox sender)
    {
        if (box != null)
        {
            box.RemoveFromParent(true);
            box = null;
        }
    }

    private int CreateTitleMeta(string pngname, CommonUI.Editor.UI.UEImageBox img)
    {
        // The effect sprite is read from /static/effect/<name>/output/. The method returns its
        // animation count, or 0 when no meta was loaded.
        CommonUI.Cell.Game.CSpriteMeta ms = MFUICommon.CreateCSpriteMeta(pngname, "/static/effect/" + pngname + "/output/", pngname);
        
        UILayout cs = new UILayout(UILayoutStyle.Style.Raw);
        cs.InitFromSprite(UILayoutStyle.Style.Raw_ReplaceCenter, ms, 0);
        img.Layout = cs;

        img.PlayAnimate(pngname, 1, DeleteEffect);
        if (ms != null)
        {
            return ms.getAnimateCount();
        }
        
        return 0;
    }

    #endregion


    #region OnNotify
    public override void OnNotify(bool hidehud, bool disablehud, bool hideotherplayer, bool hide3dscene)
    {
        // The flags are stored even before Init; CanHUDName is null until InitUI runs, hence the
        // check below.
        IsDisableHud = disablehud;

        IsHide3dscene = hide3dscene;

        IsHideOtherplayer = hideotherplayer;

        Visible = !hidehud;

        if (CanHUDName != null)
        {
            // Hiding other players hides the whole name plate layer, and with it every plate.
            CanHUDName.Visible = !hideotherplayer;
        }

        if (mInited == false)
        {
            return;
        }

        Notify();
    }

    private void Notify()
    {
        // A hidden form only tells the HUD it is hidden; a visible one first refreshes the
        // sub-panels and then tells the HUD it is shown.
        if (Visible == false)
        {
            MFUIMainCityHUD.Instance.OnHudHide();
        }
        else
        {
            ReFreshData();
            MFUIMainCityHUD.Instance.OnHudShow();
        }
    }

    private bool _Input = true;
    public bool bInput
    {
        get
        {
            return _Input;
        }
        set
        {
            _Input = value;
            // mRoot.Enable is touched only when this setter runs; the true default is not pushed
            // to the root by itself.
            mRoot.Enable = _Input;
        }
    }
    //占用hud 的功能
    public bool IsDisableHud;
    /// <summary>
    /// True while an unlock guide is running; OpenFun refuses to start another one until
    /// CloseFunGuide clears it.
    /// </summary>
    public bool mOpenFuning;
    //收起3d 场景
    public bool IsHide3dscene;

    //收到其他玩家
    public bool IsHideOtherplayer;

    private int mCurOpenfunid = -1;//当前开启的功能id
    private MFUIMainCityHUD.GuideHudCallback guidecallback;

    public bool OpenFun(int openfunid, MFUIMainCityHUD.GuideHudCallback callback)
    {
        // A refused call keeps the callback of the guide already running.
        if (mOpenFuning == true)
        {
            return false;
        }
        guidecallback = callback;
        return _OpenFun(openfunid);
    }

    public bool _OpenFun(int openfunid)
    {
        RegionUISystem rus = GameSystem.GetGameSystem<RegionUISystem>();

        // -1 means the function could not be turned on. In that case, and when BeginUnlock fails,
        // this returns false without calling CloseFunGuide; under NextFunGuide, the false result
        // then leads to CloseFunGuide.
        int pos = rus.TurnOn(openfunid);
        if (pos == -1)
        {
            //turnon error
            return false;
        }

        MFUIMainCityFormData data = GetData(pos);
        if (data == null)
        {
            // With no sub-panel for the position, the guide ends here and the stored callback
            // fires.
            CloseFunGuide();
            return false;
        }

        bool suc = data.BeginUnlock(openfunid, pos);
        if (suc == false)
        {
            return false;
        }
        // The guide is marked running only after the unlock has actually started.
        mOpenFuning = true;
        mCurOpenfunid = openfunid;
        return true;
    }


    /// <summary>
    /// Walks the follow-up chain from the current function, where 0 means no follow-up. A follow-up
    /// that is already on is skipped by recursing from it; otherwise it is opened and the walk
    /// waits for the next call. Example: A is followed by B (already on) and B by C (off), so
    /// mCurOpenfunid becomes B and C is opened. With no follow-up left, or when opening fails, the
    /// guide closes.
    /// </summary>
    public void NextFunGuide()
    {
        RegionUISystem rus = GameSystem.GetGameSystem<RegionUISystem>();

        OpenFunCsvCell cell = rus.GetCell(mCurOpenfunid);
        if (cell.openFunFollow != 0)
        {
            //结束后有联动 功能
            OpenFunCsvCell nextcell = rus.GetCell(cell.openFunFollow);
            if (nextcell != null && nextcell.IsTurnOn == true)
            {
                mCurOpenfunid = cell.openFunFollow;
                NextFunGuide();
                return;
            }
            else
            {
                bool suc = _OpenFun(cell.openFunFollow);
                if (suc == true)
                {
                    return;
                }
            }
        }
        CloseFunGuide();
    }

    private void CloseFunGuide()
    {
        if (guidecallback != null)
        {
            guidecallback();
        }
        // The callback runs before the flags are cleared, so a callback that calls OpenFun is
        // still refused.
        mOpenFuning = false;
        guidecallback = null;
    }

    /// <summary>
    /// Maps the cell's UI position to the sub-panel that plays the unlock; a position without a
    /// matching case returns null.
    /// </summary>
    private MFUIMainCityFormData GetData(int openfunid)
    {
        RegionUISystem rus = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = rus.GetCell(openfunid);

        switch (cell.openFunUiPos)
        {
            case OpenFunUIPos.L_T:
                return mMFUIMainCityFormLT;
            case OpenFunUIPos.L_C:
                return mMFUIMainCityFormLC;
            case OpenFunUIPos.L_B:
                return mMFUIMainCityFormLB;
            case OpenFunUIPos.R_T:
                return mMFUIMainCityFormRT;
            case OpenFunUIPos.R_C:
                return mMFUIMainCityFormRC;
            case OpenFunUIPos.R_B:
                return mMFUIMainCityFormRB;
            default:
                return null;
        }
    }

    #endregion
}
