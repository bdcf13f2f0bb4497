/*
 * Emotion picker shown as a five-column scrolling grid: init reads every sprite key from the
 * emotion resource and sizes the scroll pane, which then asks onEnterChild for cells as they
 * scroll into view and hands them back through onExitChild. Cells come from a pool of 25 clones of
 * a hidden template canvas, and each is named after its emotion key. A click passes that name to
 * ChatSystem.HandleClickExpressionItem. The up and down arrow images follow the scroll position
 * after each stop, and a touch outside the constructor's rectangle hides the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Cell;
using CommonUI.Cell.Game;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Layout;
using CommonUI.UI;


public class MFUIChatBtnExpressionPanelNew : MFUIFormBase
{
    private const int COLUMN = 5;
    /// <summary>
    /// Guards FindCompment so the template pool is built only once, even if Init runs again.
    /// </summary>
    private bool mHasFindCompment = false;
    private UERoot mRoot;
    private UECanvas mBiaoQingTemplate;
    private UECanvas mCavBack;
    private UEImageBox mBtnUp;
    private UEImageBox mBtnDown;
    private UEScrollPan mScrollPanel;
    CPJResource cpjres = null;
    List<string> mBiaoQingKeyList = null;
    private Rectangle2D ignoreRect;
    public List<DisplayNode> mDataList = new List<DisplayNode>();
    
    List<UECanvas> mBiaoQingTemplateList = new List<UECanvas>();
    public MFUIChatBtnExpressionPanelNew(Rectangle2D ignoreClickGlobalRect)
    {
        ignoreRect = ignoreClickGlobalRect ?? new Rectangle2D(0, 0, 1, 1);

        LoadFile();
        Init();
        this.TouchStopHere = true;
    }
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ChatExpressionPanel;
    }
    public override bool IsDynamicUI()
    {
        return true;
    }

    public override void Show()
    {
        this.Visible = true;
    }
    public override void Hide()
    {
        this.Visible = false;
    }

    public override bool IsFullScreen()
    {
        return true;
    }
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/liaotian/liaotian_biaoqing2.gui.xml") as UERoot;
        this.AddChild(mRoot);
        mRoot.TouchPassHere = true;
    }

    protected override void FindCompment()
    {
        mBiaoQingTemplate = mRoot.GetUI("cav_biaoqing") as UECanvas;
        mScrollPanel = mRoot.GetUI("scr_biaoqing") as UEScrollPan;
        mCavBack = mRoot.GetUI("cav_beijing") as UECanvas;
        var title = mCavBack.GetUI("tittle") as UELabel;
        title.SetFontSize(28);
        mBtnUp = mRoot.GetUI("img_up") as UEImageBox;
        mBtnDown = mRoot.GetUI("img_down") as UEImageBox;
        mBtnUp.Visible = false;
        mBtnDown.Visible = false;
        mBiaoQingTemplate.Visible = false;

        mScrollPanel.OnChildEnterBounds = onEnterChild;
        mScrollPanel.OnChildExitBounds = onExitChild;
        mScrollPanel.OnStop = onScrollStop;
        // The pool size caps how many cells can be shown at once; once it is empty, onEnterChild
        // returns null.
        for (int i = 0; i < 25; ++i)
        {
            mBiaoQingTemplateList.Add(mBiaoQingTemplate.Clone() as UECanvas);
        }
        mHasFindCompment = true;
    }

    public override void Init()
    {
        if (!mHasFindCompment)
            FindCompment();

        init();
    }

    private void init()
    {
        cpjres = MFUICommon.CreateCSpriteMetaAndGetCpjList("emotion", "/static/liaotian/emotion/output/");
        mBiaoQingKeyList = new List<string>();

        foreach (var key in cpjres.Loader.SprTable.Keys)
        {
            mBiaoQingKeyList.Add(key);
        }

        // Rows are rounded up: 23 keys give (23 + 4) / 5 = 5 rows.
        int maxrow = (mBiaoQingKeyList.Count + COLUMN - 1) / COLUMN;
        float cell_w = mScrollPanel.Width / COLUMN;
        float cell_h = mBiaoQingTemplate.Height + 3;
        mScrollPanel.Initialize(cell_w, cell_h, maxrow, COLUMN);
        // Called once here so the arrows match the starting position.
        onScrollStop(mScrollPanel);
    }

    void cpj2Img(string cpjname, CPJResource cpjres, UEImageBox img)
    {
        // Removes any previous children, then gives the image a layout built from the key's sprite
        // metadata.
        img.RemoveAllChildren(true);

        CSpriteMeta meta = cpjres.GetSpriteMeta(cpjname);
        var layout = new UILayout(UILayoutStyle.Style.k_Style_Root);
        layout.InitFromSprite(UILayoutStyle.Style.k_Style_Content, meta);
        img.Layout = layout;
    }

    DisplayNode onEnterChild(int gx, int gy)
    {
        // Row-major index: gx 2, gy 3 gives 17. Cells past the last key, such as index 23 with 23
        // keys, get null.
        int index = gx + gy * COLUMN;
        if (null != mBiaoQingTemplateList
            && mBiaoQingTemplateList.Count > 0
            && index < mBiaoQingKeyList.Count)
        {
            var resultNode = mBiaoQingTemplateList[0];
            mBiaoQingTemplateList.RemoveAt(0);
            // The pooled canvas is cleared before reuse so it shows only this key's sprite.
            resultNode.RemoveAllChildren(true);

            string key = mBiaoQingKeyList[index];
            UEImageBox clone_img = new UEImageBox();
            cpj2Img(key, cpjres, clone_img);
            // The name carries the emotion key that OnClick_ExpressionItem reads back.
            resultNode.Name = key;
            resultNode.AddChild(clone_img);
            resultNode.OnTouchClick = OnClick_ExpressionItem;
            return resultNode;
        }
        return null;
    }

    void onExitChild(int gx, int gy, DisplayNode obj)
    {
        // Puts the cell back in the pool for onEnterChild to reuse.
        mBiaoQingTemplateList.Add(obj as UECanvas);
    }

    private void onScrollStop(CommonUI.Node.DisplayNode sender)
    {
        var panCtrl = sender as UIScrollPan;
        var pos = panCtrl.GetScrollPosition();
        if (pos == CommonUI.UI.UIScrollBase.ScrollPosition.kBottom)
        {
            mBtnUp.Visible = false;
            mBtnDown.Visible = true;
        }
        else if (pos == CommonUI.UI.UIScrollBase.ScrollPosition.kTop)
        {
            mBtnUp.Visible = true;
            mBtnDown.Visible = false;
        }
        else if (pos == CommonUI.UI.UIScrollBase.ScrollPosition.kMiddle)
        {
            mBtnUp.Visible = true;
            mBtnDown.Visible = true;
        }
        else if (pos == CommonUI.UI.UIScrollBase.ScrollPosition.kNone)
        {
            mBtnUp.Visible = false;
            mBtnDown.Visible = false;
        }
    }
    private void OnClick_Close(CommonUI.Node.DisplayNode sender)
    {
        this.Visible = false;
    }
    protected override CommonUI.Node.DisplayNode HitTest(CommonUI.Gemo.Point2D globalPoint)
    {
        if (!this.ignoreRect.contains(globalPoint.x, globalPoint.y))
            OnClick_Close(null);

        return null;
    }

    private void OnClick_ExpressionItem(CommonUI.Node.DisplayNode sender)
    {
        var chatSys = GameSystem.GetGameSystem<ChatSystem>();
        chatSys.HandleClickExpressionItem((sender as UECanvas).Name);
    }

    public override void UnInit()
    {
        // Detaches the scroll callbacks and disposes the emotion resource; Dispose calls this too.
        mScrollPanel.OnStop = null;
        mScrollPanel.OnChildEnterBounds = null;
        cpjres.Dispose();
        cpjres = null;
    }

    public override void Dispose()
    {
        UnInit();
        mRoot = null;
        mScrollPanel = null;
        base.Dispose();
    }
}
