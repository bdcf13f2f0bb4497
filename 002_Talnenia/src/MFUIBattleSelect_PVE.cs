/*
 * Builds the PVE chapter-selection screen from its layout file and drives the second-level chapter
 * view mLv2. The constructor loads the layout and finds the controls. InitLv1 adds one entry per
 * visible chapter and scrolls to the current one, and clicking an entry requests that chapter's
 * level list. The other Init and Response methods pass data on to mLv2, which is attached to mRoot
 * when first shown and detached again when it raises Close.
 */
using System;
using CommonUI;
using CommonLang;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Gemo;
using Talnenia.Net;

public class MFUIBattleSelect_PVE : MFUIBattleSelectPanel
{
    private const string ROOT = "/ui_edit/xml/guanqia/ui_chapter.gui.xml";

    private const string CANVAS = "Cvs_chapter";
    private const string CLOSE = "btn_close";

    private const string SCROLL = "Spn_1";
    private const string SCROLLCANVAS = "Cvs_chapterall";

    private MFUIBS_PVE_Lv2 mLv2;

    private UECanvas mCanvas;
    private UETextButton mClose;
    private UEScrollPan mScroll;
    private UECanvas mCanvas_Scroll;

    private int mSelectChapter = 0;

    /// <summary>
    /// Chapter entries keyed by ChapterId; Dispose disposes each entry and then drops the map.
    /// </summary>
    private HashMap<int, MFUIBS_PVE_Lv1_Chapter> mChapters = new HashMap<int, MFUIBS_PVE_Lv1_Chapter>();

    public MFUIBattleSelect_PVE()
    {
        SelectType = BattleSelectEnum.BattleSelectType.PVE;
        LoadFile();
        Init();
    }

    public override void Dispose()
    {
        foreach (var item in mChapters.Values)
        {
            (item as MFUIBS_PVE_Lv1_Chapter).Dispose();
        }
        mChapters = null;
        mLv2.Dispose();
        base.Dispose();
    }

    public void InitLv1(BSD_PVE data)
    {
        if (data.Chapters != null)
        {
            foreach (BSD_PVE_Chapter item in data.Chapters.Values)
            {
                // Only chapters flagged IsShowLv1 get an entry, and only those can set the initial
                // scroll.
                if (item.IsShowLv1)
                {
                    MFUIBS_PVE_Lv1_Chapter p_lv = new MFUIBS_PVE_Lv1_Chapter(item, mRoot);
                    p_lv.Open += OpenChapter;
                    mChapters.Add(item.ChapterId, p_lv);
                   
                    //打开当前章节界面
                    if (item.ChapterId == data.CurrateChapter)
                    {
                        // Centers the current chapter in view, clamped at the end of the strip.
                        // With a 2000-wide strip and an 800-wide view, offset 1700 exceeds 1600
                        // and becomes 1200, offset 900 becomes 500, and offset 300 gives -100, so
                        // no scroll happens.
                        int ofx = p_lv.GetOffX();
                        if (ofx > mCanvas_Scroll.Width - mCanvas.Width/2)
                        {
                            ofx = (int)(mCanvas_Scroll.Width - mCanvas.Width);
                        }
                        else
                        {
                            ofx = (int)(ofx - mCanvas.Width/2);
                        }
                        if (ofx > 0)
                        {
                            mScroll.ShowTo(new Point2D(ofx, 0));
                        }
                    }
                }
            }
        }
    }

    public void InitLv2(BSD_PVE data, int chapter, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        // Chapter 0 keeps the previously selected chapter.
        if (chapter != 0)
            mSelectChapter = chapter;

        // If mLv2 is already shown it only refreshes its chapter data; otherwise it is attached,
        // filled, and shown on the selected chapter and level type.
        if (mLv2.IsShow)
        {
            mLv2.ResponseChapter(data);
        }
        else
        {
            mRoot.AddChild(mLv2);
            mLv2.InitData(data);
            mLv2.ShowChapter(mSelectChapter, type);
            mLv2.Show();
        }
    }

    public void InitLv3(BSD_PVE data, int level)
    {
        mLv2.ResponseLevel(level);
    }

    public void InitStar()
    {
        mLv2.ResponseStar();
    }

    public void UpdateStar(int id, byte type, short star)
    {
        mLv2.ResponseDoStar(id, type, star);
    }

    public void ResponseSweep(BSS_PVE_Response_Sweep data)
    {
        mLv2.ResponseSweep(data);
    }

    public void ResponseBuy()
    {
        mLv2.ResponseBuy();
    }

    public override uint GetID() { return 40130100; }
    public override bool IsFullScreen() { return true; }

    public override bool IsDynamicUI()
    {
        return base.IsDynamicUI();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile(ROOT);
        AddChild(mRoot);

        FindCompment();
    }

    protected override void FindCompment()
    {
        mLv2 = new MFUIBS_PVE_Lv2();
        mLv2.Close += CloseChapter;

        mCanvas = mRoot.GetUI(CANVAS) as UECanvas;
        mClose = mRoot.GetUI(CLOSE) as UETextButton;
        mClose.OnTouchClick = OnBack_Click;

        mScroll = mRoot.GetUI(SCROLL) as UEScrollPan;
        mScroll.EnableElasticity = false;
        mScroll.Initialize();

        mCanvas_Scroll = mRoot.GetUI(SCROLLCANVAS) as UECanvas;
    }

    private void OnBack_Click(DisplayNode sender)
    {
        // Back closes the screen and also replays the task effect; OnGoIn and HideCallBack only
        // close it.
        CloseSelf();
        GameSystem.GetGameSystem<TaskSystem>().PlayTaskEffect(true);
    }
   
    public void OnGoIn()
    {
        CloseSelf();
    }
    protected override void HideCallBack(CommonUI.Action.IActionCompment sender)
    {
        CloseSelf();
    }

    private void OpenChapter(int id)
    {
        // Records the id so that a later InitLv2 call with chapter 0 still shows this chapter.
        mSysyem.RequestLevelList(id, BSD_PVE_Enum.LevelType.PuTong);
        mSelectChapter = id;
    }

    private void CloseChapter(int id)
    {
        // The id is ignored and the whole second-level view is detached; InitLv2 attaches it again
        // whenever mLv2.IsShow is false.
        mRoot.RemoveChild(mLv2);
    }
}
