/*
 * Builds the main city screen from UI layout files and drives its function buttons, unlock
 * animations, experience gauge and scrolling chat line. MFUIMainCityFormBase loads one layout,
 * looks up its named canvases and hosts a single MFUIMainCityCellUI. MFUIMainCityFormData listens
 * to RegionUISystem for button hint and button update events, and runs a per-frame unlock
 * sequence: BeginUnlock sets it up, Update counts down the step timer and calls Stepping, and
 * EndUnlock resets it. MFUIMainCityFormLB adds the chat frame, which is fed by ChatSystem events
 * through a locked queue drained by a coroutine.
 */
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Cell.Game;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.UI;
using CommonUI.Layout;
using CommonUI.Loader;
using CommonUI.Node;
using CommonUI.Sound;

using UnityEngine;

/// <summary>
/// Root form of the main city: Init must run after construction, because the named canvases it uses
/// are only looked up there.
/// </summary>
public class MFUIMainCityFormBase : MFUIFormBase
{
    protected UECanvas CanMain;
    private UECanvas CanHUDName;
    private UECanvas CanNameInfo;

    private UELabel LblNew;

    /// <summary>
    /// Root of the layout loaded in the constructor; every GetUI lookup in Init goes through it.
    /// </summary>
    private UERoot mRoot;

    /// <summary>
    /// Created on the first Init and reused by later ones unless UnInit dropped it.
    /// </summary>
    public MFUIMainCityCellUI mMFUIMainCityCellUI;

    public MFUIMainCityFormBase()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUI/UI_zhuUI.xml.gui.xml");
        this.AddChild(mRoot);

    }

    public override void Init()
    {
        //布局
        mRoot.TouchPassHere = true;
        base.TouchPassHere = true;

        // The HUD name and name info canvases go to the cell UI, so they must be found before it
        // is created below.
        CanHUDName = mRoot.GetUI("HUDName") as UECanvas;
        CanHUDName.TouchPassHere = true;

        CanNameInfo = mRoot.GetUI("NameInfo") as UECanvas;
        CanNameInfo.Visible = false;

        CanMain = (UECanvas)mRoot.GetUI("main");
        CanMain.TouchPassHere = true;

        LblNew = mRoot.GetUI("name") as UELabel;
        LblNew.Visible = false;

        // The null check keeps a kept, non-dynamic cell UI from being created and added to CanMain
        // a second time.
        if (mMFUIMainCityCellUI == null)
        {
            mMFUIMainCityCellUI = new MFUIMainCityCellUI(CanHUDName, CanNameInfo);
            CanMain.AddChild(mMFUIMainCityCellUI);
        }
        mMFUIMainCityCellUI.Init();
    }

    /// <summary>
    /// A dynamic cell UI is removed and forgotten, so the next Init builds a new one; otherwise it
    /// is only detached and the same instance is added back later.
    /// </summary>
    public override void UnInit()
    {
        if (mMFUIMainCityCellUI != null)
        {
            bool bDynamicUI = mMFUIMainCityCellUI.IsDynamicUI();
            CanMain.RemoveChild(mMFUIMainCityCellUI, bDynamicUI);
            if (bDynamicUI)
                mMFUIMainCityCellUI = null;
        }
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override uint GetID()
    {
        return 0;
    }

    /// <summary>
    /// UnInit runs before the base disposal so the cell UI is detached while CanMain is still
    /// usable.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    protected override void Update(float delatTime)
    {
        base.Update(delatTime);
    }

    public virtual void ReFreshData()
    {

    }

    /// <summary>
    /// Returns the canvas that holds the cell UI.
    /// </summary>
    public UECanvas GetShowLayer()
    {
        return CanMain;
    }

    /// <summary>
    /// The base form has no group or task layer and returns null; callers must handle that.
    /// </summary>
    public virtual UECanvas GetGroupLayer()
    {
        return null;
    }
    
    public virtual UECanvas GetTaskLayer()
    {
        return null;
    }
}
/// <summary>
/// Shared logic for main city button panels: it keeps the id-to-canvas button map, refreshes red
/// dots and new labels, and plays the unlock animation when a function opens.
/// </summary>
public abstract class MFUIMainCityFormData : MFUIFormBase
{
    /// <summary>
    /// Attached to each button canvas as UserData; openfunid selects the function on click and hint
    /// refresh, and targetX is where MoveCanvas slides the button.
    /// </summary>
    protected class BtnUserData
    {
        public int openfunid;
        public float targetX;
    }

    protected MFUIMainCityForm mMFUIMainCityForm;
    protected MFUIMainCityHUD mHud;
    /// <summary>
    /// Button ids this panel owns; BeginUnlock only accepts a HUD id found here.
    /// </summary>
    protected List<MapButtonElement> mIds = new List<MapButtonElement>();
    /// <summary>
    /// Id of the button being unlocked, or -1 when no unlock is in progress.
    /// </summary>
    protected int mUnlockHudId = -1;

    protected RegionUISystem mRegionUISystem = null;
    protected UERoot mRoot = null;
    protected OpenFunUIPos mOpenFunUIPos = OpenFunUIPos.Null;
    /// <summary>
    /// Button canvases keyed by button id; the unlock steps index it with mUnlockHudId, so that id
    /// must be a key.
    /// </summary>
    protected Dictionary<int, UECanvas> m_DicBtn = new Dictionary<int, UECanvas>();

    public MFUIMainCityFormData(MFUIMainCityForm parent, MFUIMainCityHUD hud, OpenFunUIPos pos = OpenFunUIPos.Null)
    {
        // The region system is fetched before InitNotify, which subscribes to its events.
        mRegionUISystem = GameSystem.GetGameSystem<RegionUISystem>(); ;
        mMFUIMainCityForm = parent;
        mHud = hud;
        mOpenFunUIPos = pos;
        InitNotify();
    }

    /// <summary>
    /// Unsubscribing comes first because UnitNotify needs mRegionUISystem, which is cleared right
    /// after.
    /// </summary>
    public override void Dispose()
    {
        UnitNotify();
        mRegionUISystem = null;
        mHud = null;
        mOpenFunUIPos = OpenFunUIPos.Null;
        base.Dispose();
    }

    /// <summary>
    /// Registers the icon with the editor loader and then fetches the png from the icon folder
    /// under the UI root.
    /// </summary>
    protected Image GetImage(string name)
    {
        AbstractLoader loader = UIEditor.Instance.AddImage(name);
        string icons = UIEditor.Instance.GetRoot() + "/static/zhuUI/icon/" + name + ".png";
        Image image = loader.GetImage(icons);
        return image;
    }

    private CSpriteMeta mMeta = null;
    /// <summary>
    /// Puts an animated icon into img, playing animation indexanim; when GameDebug.HUD_CPJ is set
    /// it shows the static png instead and skips the sprite path.
    /// </summary>
    protected void CreateMeta(string pngname, UEImageBox img, int indexanim)
    {
        if (GameDebug.HUD_CPJ)
        {
            UILayout layouttemp = new UILayout(UILayoutStyle.Style.LayoutStyle_None);
            layouttemp.InitFromImage(UILayoutStyle.Style.LayoutStyle_None, GetImage(pngname), 0);
            img.Layout = layouttemp;
            return;
        }


        // The old image is cleared before the empty-name check, so an empty name leaves the box
        // blank.
        img.SetImage(null, null);
        if (string.IsNullOrEmpty(pngname))
            return;
        img.RemoveAllChildren(true);
        if (mMeta != null)
        {
            mMeta = null;
        }

        // Sprite data is read from a folder per icon; if none is built, the box stays empty.
        CSpriteMeta meta = MFUICommon.CreateCSpriteMeta(pngname, "/static/zhuUI/icon_cpj/" + pngname + "/output/", pngname);

        if (meta == null)
            return;

        UILayout layout = new UILayout(UILayoutStyle.Style.LayoutStyle_None);
        layout.InitFromSprite(UILayoutStyle.Style.LayoutStyle_Sprite, meta, 0);
        img.Layout = layout;
        img.PlayAnimate(indexanim, -1, null);
    }

    /// <summary>
    /// Returns openfunid when a button in mIds has that id, else -1; for example, 7 gives 7 only if
    /// some element has id 7.
    /// </summary>
    int Analyse(int openfunid)
    {
        foreach (MapButtonElement element in mIds)
        {
            if (element.id == openfunid)
                return openfunid;
        }
        return -1;
    }

    /// <summary>
    /// Hook for subclasses, called after the flying icon exists and before the steps begin.
    /// </summary>
    protected virtual void PrepareUnlock(int unlockid)
    {

    }
    /// <summary>
    /// True when the unlocked button is itself the function that flies in, the case where
    /// neighbours must shift.
    /// </summary>
    protected bool IsNeedMove()
    {
        if (mUnlockHudId == mFlyId)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Slides every button whose BtnUserData has targetX above zero to (targetX, 0) over the given
    /// time; canvases without user data are skipped.
    /// </summary>
    protected virtual void MoveCanvas(float time)
    {

        foreach (UECanvas value in m_DicBtn.Values)
        {
            UECanvas tempUECanvas = value;

            if (tempUECanvas.UserData == null)
                continue;
            Debuger.Log(tempUECanvas.UserData.ToString());

            BtnUserData userdata = (BtnUserData)tempUECanvas.UserData;
            if (userdata.targetX > 0)
            {
                MoveAction act = new MoveAction();
                act.TargetX = userdata.targetX;
                act.TargetY = 0;
                act.Duration = time;
                act.ActionFinishCallBack = null;

                tempUECanvas.AddAction(act);
            }
        }
    }

    /// <summary>
    /// Starts an unlock and returns false, with nothing changed visually, when the HUD id is not in
    /// mIds. Order matters: the flying icon must exist before SetUnlockTop raises it, and PreStep
    /// sets m_bUnlock last so Update only steps once setup is done.
    /// </summary>
    public bool BeginUnlock(int openfunid, int openfunhudid)
    {
        mUnlockHudId = Analyse(openfunhudid);
        mFlyId = openfunid;

        if (mUnlockHudId == -1)
        {
            return false;
        }
        InitFlyCanvas();
        PrepareUnlock(mUnlockHudId);
        SetUnlockTop();
        PreStep();
        return true;
    }
    /// <summary>
    /// Swaps the flying icon with the parent's last child so it draws above every sibling button.
    /// </summary>
    private void SetUnlockTop()
    {
        if (mCanFlyImgBox != null)//飞行的才移动
        {
            if (mCanFlyImgBox.Parent != null)
                mCanFlyImgBox.Parent.SwapChildren(mCanFlyImgBox.Parent.GetChildAt(mCanFlyImgBox.Parent.NumChildren - 1), mCanFlyImgBox);
        }
    }
    UEImageBox mCanFlyImgBox = null;
    private int mFlyId = -1;
    /// <summary>
    /// Seconds the icon takes to fly home and the neighbours take to slide.
    /// </summary>
    float FLYINGDURING = 1.5f;
    bool m_bUnlock = false;
    /// <summary>
    /// Current unlock step; Stepping ends the unlock when it reaches 4.
    /// </summary>
    int nStep = 0;
    /// <summary>
    /// Makes a hidden icon the size of the source button and inserts it just below the parent's top
    /// child; SetUnlockTop then moves it to the very top.
    /// </summary>
    private void InitFlyCanvas()
    {
        UECanvas srcHudCanvas = m_DicBtn[mUnlockHudId];
        OpenFunCsvCell cell = mRegionUISystem.GetCell(mFlyId);
        if (mCanFlyImgBox == null)
        {
            mCanFlyImgBox = new UEImageBox();
            mCanFlyImgBox.Bounds = new Rectangle2D(srcHudCanvas.Width, srcHudCanvas.Height);
            mCanFlyImgBox.TouchPassHere = true;
            Image img = GetImage(cell.openFunIcon);
            if (img != null)
            {
                mCanFlyImgBox.SetImage(img, null);
            }
            srcHudCanvas.Parent.AddChildAt(mCanFlyImgBox, srcHudCanvas.Parent.NumChildren - 1);
            mCanFlyImgBox.Visible = false;
        }
    }
    /// <summary>
    /// Pop starts at step 2 and skips Step1; the other effects start at step 1.
    /// </summary>
    private void PreStep()
    {
        OpenFunCsvCell cell = mRegionUISystem.GetCell(mFlyId);
        switch (cell.openFunEffect)
        {
            case OpenFunEffect.Direct_Insert:
                nStep = 1;
                break;
            case OpenFunEffect.Fly:
                nStep = 1;
                break;
            case OpenFunEffect.Pop:
                nStep = 2;
                break;
            default:
                nStep = 1;
                break;
        }
        m_bUnlock = true;
    }
    /// <summary>
    /// Runs the current step, then moves on. Fly example: step 1 centres the icon, step 2 starts a
    /// 1.5 s flight and sets time, Update waits out the 1.5 s, step 3 does nothing and raises nStep
    /// to 4, which lights the button and ends the unlock.
    /// </summary>
    private void Stepping()
    {
        switch (nStep)
        {
            case 1:
                Step1();
                break;
            case 2:
                Step2();
                break;
            default:
                break;
        }
        ++nStep;
        if (nStep == 4)
        {
            m_bUnlock = false;
            ShowLight(mUnlockHudId);
            EndUnlock();
        }
    }
    /// <summary>
    /// Direct_Insert hides the button and slides the others at once; Fly centres the icon and hides
    /// the button only when it is the flying one.
    /// </summary>
    private void Step1()
    {
        OpenFunCsvCell cell = mRegionUISystem.GetCell(mFlyId);
        switch (cell.openFunEffect)
        {
            case OpenFunEffect.Direct_Insert:
                if (mUnlockHudId == mFlyId)
                {
                    ShowHide();
                    MoveCanvas(FLYINGDURING);
                }
                break;
            case OpenFunEffect.Fly:
                if (mUnlockHudId == mFlyId)
                {
                    ShowHide();
                }
                ShowCenter();
                break;
            case OpenFunEffect.Pop:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sets time, the delay Update waits before the next step: 0.5 s for Direct_Insert and Pop, or
    /// the flight length for Fly. Pop also lights the button and opens the system here.
    /// </summary>
    private void Step2()
    {
        OpenFunCsvCell cell = mRegionUISystem.GetCell(mFlyId);
        switch (cell.openFunEffect)
        {
            case OpenFunEffect.Direct_Insert:
                time = 0.5f;
                break;
            case OpenFunEffect.Fly:
                time = CenterFly2Pos();
                if (mUnlockHudId == mFlyId)
                {
                    MoveCanvas(time);
                }
                break;
            case OpenFunEffect.Pop:
                time = 0.5f;
                ShowLight(mUnlockHudId);
                mRegionUISystem.OpenSys(cell);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Clears the flying icon and both ids so a new BeginUnlock starts clean, then lets the parent
    /// form go on to its next function guide.
    /// </summary>
    protected virtual void EndUnlock()
    {
        SoundManager.GetInstance().PlaySound("s_openfun");

        if (mCanFlyImgBox != null)
        {
            mCanFlyImgBox.RemoveFromParent(true);
            mCanFlyImgBox = null;
        }
        mUnlockHudId = -1;
        mFlyId = -1;


        mMFUIMainCityForm.NextFunGuide();
    }
    /// <summary>
    /// Countdown between unlock steps, in seconds; Stepping runs only once it is at or below zero.
    /// </summary>
    float time = 0;
    protected override void Update(float delatTime)
    {
        base.Update(delatTime);
        if (!m_bUnlock) return;
        if (time > 0)
        {
            time -= delatTime;
            return;
        }
        Stepping();
    }
    private void ShowHide()
    {
        UECanvas srcHudCanvas = m_DicBtn[mUnlockHudId];
        srcHudCanvas.Visible = false;
    }
    private void ShowGray()
    {
        UECanvas srcHudCanvas = m_DicBtn[mUnlockHudId];
        srcHudCanvas.Disable = true;
        srcHudCanvas.Visible = true;
    }
    /// <summary>
    /// Enables and shows the button with this id; it is called when the unlock ends and, for Pop,
    /// in step 2.
    /// </summary>
    private void ShowLight(int id)
    {
        UECanvas srcHudCanvas = m_DicBtn[id];
        srcHudCanvas.Disable = false;
        srcHudCanvas.Visible = true;
    }
    /// <summary>
    /// Button position saved by ShowCenter, in the parent's coordinates, used as the flight target.
    /// </summary>
    Point2D default_pos;
    /// <summary>
    /// Centres the flying icon on the screen, converting the screen centre into the parent's local
    /// space; with a 1280x720 screen it is placed around local (640, 360) less half its size.
    /// </summary>
    protected void ShowCenter()
    {
        UECanvas srcHudCanvas = m_DicBtn[mUnlockHudId];
        default_pos = new Point2D(srcHudCanvas.X, srcHudCanvas.Y);
        if (mCanFlyImgBox != null)
        {
            Point2D temp = mCanFlyImgBox.Parent.GlobalToLocal(new Point2D(Screen.width / 2, Screen.height / 2));
            mCanFlyImgBox.X = temp.x - mCanFlyImgBox.Width / 2;
            mCanFlyImgBox.Y = temp.y - mCanFlyImgBox.Height / 2;
            mCanFlyImgBox.Visible = true;
        }
    }
    /// <summary>
    /// Returns FLYINGDURING even when there is no icon, so Step2 still waits the full flight time.
    /// </summary>
    protected float CenterFly2Pos()
    {
        if (mCanFlyImgBox != null)
        {
            MoveAction act = new MoveAction();
            act.TargetX = default_pos.x;
            act.TargetY = default_pos.y;
            act.Duration = FLYINGDURING;
            act.ActionFinishCallBack = FlyOpenBtnCallback;//飞行到目的地时，需要把原按钮显示出来(带飞行消失效果)
            mCanFlyImgBox.Visible = true;
            mCanFlyImgBox.AddAction(act);
        }
        return FLYINGDURING;
    }
    /// <summary>
    /// When the flight ends the icon is removed and the real button shown in its place.
    /// </summary>
    private void FlyOpenBtnCallback(IActionCompment sender)
    {
        if (mCanFlyImgBox != null)
        {
            mCanFlyImgBox.RemoveFromParent(true);
            mCanFlyImgBox = null;
        }

        UECanvas srcHudCanvas = m_DicBtn[mUnlockHudId];
        srcHudCanvas.Visible = true;
    }

    /// <summary>
    /// Click handler for a button canvas; if the region system refuses the id, a floating tip shows
    /// it.
    /// </summary>
    protected void OnOpenFunction(DisplayNode sender)
    {
        UECanvas canvas = (UECanvas)sender;
        BtnUserData userdata = (BtnUserData)canvas.UserData;
        if (!mRegionUISystem.OnClickOpenFun(userdata.openfunid))
        {
            MFUIAlertManager.Instance.ShowFloatingTips("MFUIMainCityFormData.OnOpenFunction Error openfunid" + userdata.openfunid);
        }
    }

    /// <summary>
    /// Comparison for List.Sort ordering buttons by ascending seqeun; InvSortById gives descending.
    /// </summary>
    public static int SortById(MapButtonElement ea, MapButtonElement eb)
    {
        return ea.seqeun - eb.seqeun;
    }
    public static int InvSortById(MapButtonElement ea, MapButtonElement eb)
    {
        return -(ea.seqeun - eb.seqeun);
    }
    bool _RCToogleOpend = false;
    protected bool RTTop2Visible
    {
        get { return _bRTTop2Visible; }
        set { _bRTTop2Visible = value;}
    }
    bool _bRTTop2Visible = false;

    void InitNotify()
    {
        //按钮红点和new标签消息重定向
        mRegionUISystem.OnUpdateMapButtonHint += OnUpdateMapButtonHint;
        mRegionUISystem.OnUpdateMapButton += OnLoadMapButton;
    }

    void UnitNotify()
    {
        mRegionUISystem.OnUpdateMapButton -= OnLoadMapButton;
        mRegionUISystem.OnUpdateMapButtonHint -= OnUpdateMapButtonHint;
    }
    /// <summary>
    /// For each function with IsUpdate set and the Pop effect, opens its system and clears IsUpdate
    /// so the next update event does not open it again.
    /// </summary>
    protected virtual void OnLoadMapButton()
    {
        OpenFunCsvCell[] openFunAll = mRegionUISystem.GetAllOpenFun();

        foreach (OpenFunCsvCell cell in openFunAll)
        {
            OpenFunCsvCell tempCell = cell;
            if (tempCell.IsUpdate && tempCell.openFunEffect == OpenFunEffect.Pop)
            {
                mRegionUISystem.OpenSys(tempCell);
                tempCell.IsUpdate = false;
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// Refreshes each button from its function's data: the red dot follows IsNormalHint, and the
    /// new label shows only when the function is new, updated and has no red dot. The icon plays
    /// animation 1 while the hint is on, else 0. Every canvas in m_DicBtn must carry BtnUserData.
    /// </summary>
    protected virtual void OnUpdateMapButtonHint()
    {
        foreach (UECanvas value in m_DicBtn.Values)
        {
            UECanvas tempUECanvas = value;
            BtnUserData userdata = (BtnUserData)tempUECanvas.UserData;

            OpenFunCsvCell cell = mRegionUISystem.GetCell(userdata.openfunid);


            tempUECanvas.GetUI("xiaohongdian").Visible = cell.IsNormalHint;
            tempUECanvas.GetUI("new").Visible = (cell.IsNew ? (cell.IsUpdate && cell.IsNew && cell.IsNormalHint == false) : cell.IsNew);

            CreateMeta(cell.openFunIcon, (UEImageBox)tempUECanvas.GetUI("caption"), cell.IsNormalHint == true ? 1 : 0);
        }

    }
}
/// <summary>
/// Lower-left main city panel: chat frame, talk button with its unread effect, the last two chat
/// lines and the experience gauge.
/// </summary>
public class MFUIMainCityFormLB : MFUIMainCityFormData
{
    string BTNTALKNAME = "ZXB1";
    string CANCHATFRAMENAME = "ZX01";
    string gaugeExpName = "X_Ex";
    string TBHTALKCONTENTNAME = "ZX01tbh1";
    string IMGEFFECTTALKNAME = "ZXimg1";
	UEGauge gaugeExp;
    UETextButton BtnTalk;
    UETextBoxHtml TbhtalkContent;
    UECanvas CanChatFrame;
    UEImageBox ImgEffectTalk;
    /// <summary>
    /// The two chat line boxes: slot 0 is the newest line, slot 1 the one before it.
    /// </summary>
    UITextBoxHtml[] m_tbhResult = new UITextBoxHtml[2];

    UIRichTextScrollPan mChatBox;

    /// <summary>
    /// False while the unread-chat effect is playing; Update watches it to know when to stop the
    /// effect.
    /// </summary>
    private bool mIsStopTalkEffect = true;
    /// <summary>
    /// Records waiting to be drawn, shared by UpdateChatData and the UpdateChat coroutine under
    /// lockObj.
    /// </summary>
    Queue<ChatRecord> chatRecordList = new Queue<ChatRecord>();
    object lockObj = new object();

    public MFUIMainCityFormLB(MFUIMainCityForm parent, MFUIMainCityHUD hud)
        : base(parent, hud)
    {
        LoadFile();
    }

    /// <summary>
    /// InitUI must come first: the callbacks need BtnTalk and InitChat needs TbhtalkContent.
    /// </summary>
    public override void Init()
    {
        InitUI();
        InitUICallBack();
        InitChat();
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

    /// <summary>
    /// Callbacks are removed before base disposal, which also unsubscribes from the region system.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        UninitUICallBack();
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/ZX.xml.gui.xml");
        this.AddChild(mRoot);
    }


    void InitUI()
    {
        //布局
        mRoot.TouchPassHere = true;
        base.TouchPassHere = true;
        UECanvas canvasMainCity = (UECanvas)mRoot.GetUI("ZhuUI");
        canvasMainCity.TouchPassHere = true;
        // The panel is shifted by the stage offsets so it stays in the lower-left corner when the
        // stage is offset.
        canvasMainCity.X -= MFUISystem.UIStage.StageOffsetX;
        canvasMainCity.Y += MFUISystem.UIStage.StageOffsetY;
        BtnTalk = mRoot.GetUI(BTNTALKNAME) as UETextButton;
        CanChatFrame = mRoot.GetUI(CANCHATFRAMENAME) as UECanvas;
        CanChatFrame.TouchPassHere = true;
        TbhtalkContent = mRoot.GetUI(TBHTALKCONTENTNAME) as UETextBoxHtml;
        TbhtalkContent.TouchPassHere = true;
        ImgEffectTalk = mRoot.GetUI(IMGEFFECTTALKNAME) as UEImageBox;
        ImgEffectTalk.Visible = false;
        ImgEffectTalk.TouchPassHere = true;
		gaugeExp = (UEGauge)mRoot.GetUI(gaugeExpName);
		// Widens the gauge by twice the horizontal offset so it spans both margins.
		gaugeExp.setSize(gaugeExp.Width+MFUISystem.UIStage.StageOffsetX*2,gaugeExp.Height);

        // The content box only holds the chat scroll pane and stays hidden; chat lines are drawn
        // in separate boxes placed at its position.
        TbhtalkContent.Bounds = new Rectangle2D(1000, 1000);
        TbhtalkContent.Visible = false;
        UpdateExp();

    }


    void UninitUICallBack()
    {
        BtnTalk.OnTouchClick = null;

        if (GameSystem.GetGameSystem<ChatSystem>() != null)
        {
            GameSystem.GetGameSystem<ChatSystem>().OnChatData -= UpdateChatData;
        }
    }

    void InitUICallBack()
    {
        BtnTalk.OnTouchClick = OnClick_Chat;
        BtnTalk.SetSound("s_zhicaidan");
        if (GameSystem.GetGameSystem<ChatSystem>() != null)
        {
            GameSystem.GetGameSystem<ChatSystem>().OnChatData += UpdateChatData;
        }
    }

    /// <summary>
    /// While the talk effect plays, it stops as soon as ChatSystem reports CurrentPrivateMainCity
    /// as false.
    /// </summary>
    protected override void Update(float delatTime)
    {
        base.Update(delatTime);

        if (mIsStopTalkEffect == true)
            return;

        if (!GameSystem.GetGameSystem<ChatSystem>().CurrentPrivateMainCity)
            StopTalkEffect();
    }

    public UERoot GetRoot()
    {
        return mRoot;
    }

    private void PlayTalkEffect()
    {
        ImgEffectTalk.Visible = true;
        ImgEffectTalk.PlayAnimate(0);
        mIsStopTalkEffect = false;
    }

    private void StopTalkEffect()
    {
        ImgEffectTalk.StopAnimate();
        ImgEffectTalk.Visible = false;
        mIsStopTalkEffect = true;
    }
    /// <summary>
    /// Fills the gauge with the clamped ratio and writes both numbers; 150 of 300 gives 0.5 and
    /// "150 / 300", and 400 of 300 shows full.
    /// </summary>
    private void PaintExp(float currentExp, float expCount)
    {
        gaugeExp.Percent = Mathf.Clamp01(currentExp / expCount);
        gaugeExp.Text = currentExp + " / " + expCount;
    }

    public void UpdateExp()
    {
        PaintExp(GameData.Instance.m_Data_CharacterInfo.exp, GameData.Instance.m_Data_CharacterInfo.nextExp);
    }
    void InitChat()
    {
        if (mChatBox == null)
        {
            mChatBox = new UIRichTextScrollPan();
            mChatBox.TouchPassHere = true;
            TbhtalkContent.AddChild(mChatBox);
            TbhtalkContent.Bounds = TbhtalkContent.Bounds;
            mChatBox.X = 0;
            mChatBox.Y = 0;
        }
    }

    UnityEngine.Coroutine chatCor = null;

    /// <summary>
    /// Keeps at most 30 records: with 30 queued, the oldest is dropped before the new one goes in.
    /// A coroutine is started only when none is running.
    /// </summary>
    public void UpdateChatData(ChatRecord newChatRecord)
    {
        lock (lockObj)
        {
            //队列中只保存30条数据
            if (chatRecordList.Count > 29)
                chatRecordList.Dequeue();

            chatRecordList.Enqueue(newChatRecord);
        }

        if (chatCor == null)
            chatCor = GameSystem.GetInstance().StartCoroutine(UpdateChat());
    }

    /// <summary>
    /// Makes up to 10 passes, each drawing every queued record and then waiting for the end of the
    /// frame; it then clears chatCor so the next record starts a new coroutine.
    /// </summary>
    System.Collections.IEnumerator UpdateChat()
    {
        for (int index = 0; index < 10; ++index)
        {
            lock (lockObj)
            {
                while (chatRecordList.Count > 0)
                {
                    UpdateLBChat(chatRecordList.Dequeue());
                    yield return 0.5f;
                }
            }
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        if (chatCor != null)
        {
            GameSystem.GetInstance().StopCoroutine(chatCor);
            chatCor = null;
        }
    }

    /// <summary>
    /// Draws one record as the newest line. World messages play a sound, and start the talk effect
    /// when the chat panel is closed and the sender is not the player.
    /// </summary>
    private void UpdateLBChat(ChatRecord newChatRecord)
    {
        if (newChatRecord == null)
        {
            return;
        }
        byte channelId = newChatRecord.ChannelId;
        ChatSystem chatSystem = GameSystem.GetGameSystem<ChatSystem>();
        if (chatSystem == null)
        {
            return;
        }
        if ((channelId) == (byte)EChatRecordType.World)
        {
            SoundManager.GetInstance().PlaySound("s_getsiliao");
        }

        if (chatSystem.CurrentChatPanelOpen == false && channelId == (byte)EChatRecordType.World && !newChatRecord.IsSelf)
            PlayTalkEffect();

        // tbhResult is the same array as m_tbhResult, so writes through it update the field.
        UITextBoxHtml[] tbhResult = m_tbhResult;

        // The old second-line box is kept to be reused for the new line before its slot is taken
        // by the previous newest line.
        UITextBoxHtml tempResult1 = tbhResult[1];

        //赋值的顺序很重要 [不得随意改变]
        tbhResult[1] = m_tbhResult[0];

        if (tempResult1 == null)
        {
            tempResult1 = new UITextBoxHtml();

            tempResult1.Bounds = new Rectangle2D(TbhtalkContent.Width, TbhtalkContent.Height);
            tempResult1.Visible = true;
            tempResult1.X = TbhtalkContent.X;
            tempResult1.RichTextLayer.SetAnchor(CommonUI.Display.Text.RichTextAnchor.UpperLeft);
            tempResult1.RichTextLayer.SetEnableMultiline(true);
            tempResult1.RichTextLayer.SetWidth(325);
            // A box is created only while fewer than two exist; after that, the two boxes take
            // turns.
            TbhtalkContent.Parent.AddChild(tempResult1);
        }


        // The shared rich text instance must be pointed at the box before the text is set, or the
        // text goes to another box.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(tempResult1);
        RichTextHtml.RichTextHtmlInstents.SetAttributedString(newChatRecord.GetCityLBChat());

        tempResult1.Y = TbhtalkContent.Y + 2;
        tbhResult[0] = tempResult1;
        tempResult1.Visible = true;
        if (tbhResult[1] != null)
        {
            // A new line that wraps would cover the previous one, so that one is hidden; otherwise
            // it moves 25 units down, below the new line.
            if (tempResult1.RichTextLayer.LineCount > 1)
            {
                //前一条消息至少会被后一条消息盖住一部分
                tbhResult[1].Visible = false;
            }
            else
            {
                tbhResult[1].Y = TbhtalkContent.Y + 25 + 2;
            }

        }
    }

    /// <summary>
    /// Slides the frame open and opens the chat system, telling it whether an unread world message
    /// was pending.
    /// </summary>
    private void OnClick_Chat(DisplayNode sender)
    {
        ToggleChat(true);

        ChatSystem chatSystem = GameSystem.GetGameSystem<ChatSystem>();

        chatSystem.Open(mIsStopTalkEffect == false);

    }

    /// <summary>
    /// 缩回聊天框的
    /// </summary>
    public void CloseChat()
    {
        ToggleChat(false);

    }
    /// <summary>
    /// 显示聊天框
    /// </summary>
    public void OpenChat()
    {
        ToggleChat(true);

    }
    /// <summary>
    /// 切换聊天窗口的大小
    /// </summary>
    /// <param name="flag">如果为赋值为true则为最大化否则为最小化</param>
    private void ToggleChat(bool flag)
    {
        MoveAction msgMove = new MoveAction();

        // Open moves the frame to x 0; closed moves it left by its own width, off screen, keeping
        // its Y, over 0.5 s.
        msgMove.TargetX = flag ? 0 : -CanChatFrame.Width;
        msgMove.TargetY = CanChatFrame.Y;
        msgMove.Duration = 0.5f;
        CanChatFrame.AddAction(msgMove);
    }
}
