/*
 * Pop-up NPC list centred on the screen that scales in as soon as it is built. Refresh filters the
 * NPC table against the menu's open-function entries and then fills a scroll list. The list reuses
 * a small pool of cloned rows that move in and out of view. Tapping a row asks RegionUISystem to
 * auto-route to that NPC and closes the menu if the route succeeds.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Events;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

/// <summary>
/// NpcMenu
/// MFramework
/// </summary>
public class NpcMenu : MaskScreenUI
{
    #region Constant

    private const string GUIDE_ICON_PATH = "/static/renwuyindaoicon/";

    #endregion
    #region Fields

    private UERoot mRoot = null;

    private UETextButton btnClose;

    private UEScrollPan mScrollPan = null;

    private UECanvas mItemCell = null;

    /// <summary>
    /// Cloned rows not currently in view. OnChildEnterBounds takes rows from the front of this list
    /// and OnChildExitBounds appends rows back.
    /// </summary>
    private List<UECanvas> mPoolItems = new List<UECanvas>();

    /// <summary>
    /// Filtered NPCs; a row's y index in the scroll pan is an index into this list.
    /// </summary>
    private List<NpcCsvCell> m_Data = new List<NpcCsvCell>();

    #endregion

    #region Func

    public NpcMenu()
    {
        // LoadFile calls Init, which calls InitUI and then Show, so the menu starts animating in
        // during construction.
        LoadFile();
    }

    public override void Init()
    {
        InitUI();
        InitUICallBack();
    }

    public override void UnInit()
    {
        btnClose = null;
    }

    public override void Show()
    {
        isShow = true;
        base.Enable = true;
        // Starts at 0.1 scale so the action grows it to full size over 0.4 seconds.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1f;
        action.ScaleY = 1f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Back_EaseInOut;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Back_EaseOut;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    public override void Dispose()
    {
        UninitUICallBack();
        UnInit();
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/UI_NPCList.gui.xml") as UERoot;
        this.AddChild(mRoot);
        // The root sits at screen centre; InitUI shifts the background by half its size so that it
        // is centred on this point.
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        mRoot.TouchPassHere = true;
        Init();
    }

    private void InitUI()
    {
        UECanvas mbg = mRoot.GetUI("Cvs_npclist") as UECanvas;
        // For example, a 600 by 400 background goes to (-300, -200), which centres it on the root.
        mbg.X = -mbg.Width * 0.5f;
        mbg.Y = -mbg.Height * 0.5f;

        btnClose = mRoot.GetUI("close") as UETextButton;
        Show();
    }

    private void UninitUICallBack()
    {
        btnClose.OnTouchClick = null;
    }

    private void InitUICallBack()
    {
        btnClose.OnTouchClick = OnClose;
    }

	public void Refresh (NpcCsvCell[] npcs, HUDMenu menu )
	{
        m_Data.Clear();
        for (int i = 0; i < npcs.Length; i++)
        {
            NpcCsvCell tempNpccsv = npcs[i];
            // NPCs whose npcListShow is false are never listed.
            if (!tempNpccsv.npcListShow)
            {
                continue;
            }
            // An AvatarNpc is added once for each GetMenuCell entry whose openFunNpcID matches and
            // whose IsTurnOn is set. Every other NPC type is added directly.
            if (tempNpccsv.npcType == NpcCsvCellType.AvatarNpc)
            {
                foreach (KeyValuePair<int, OpenFunCsvCell> it in menu.GetMenuCell())
                {
                    if (it.Value.openFunNpcID == tempNpccsv.npcId)
                    {
                        if (it.Value.IsTurnOn)
                        {
                            m_Data.Add(tempNpccsv);
                        }
                    }
                }
            }
            else
                m_Data.Add(tempNpccsv);
        }
        // If no NPC passes the filter, the scroll list is not built.
        if (m_Data.Count == 0)
        {
            return;
        }
        InitDynamicScrollPan();
    
    }

	private void OnClose(DisplayNode node){

        base.RemoveFromParent(true);
    }

    private void InitDynamicScrollPan()
    {
        if (mItemCell == null)
        {
            // The row template is detached from the layout, so only its clones appear in the list.
            mItemCell = mRoot.GetUI("Cvs_liebiao") as UECanvas;
            mItemCell.RemoveFromParent(false);
        }
        if (mScrollPan == null)
        {
            mScrollPan = mRoot.GetUI("Srp_liebiao") as UEScrollPan;
            mScrollPan.EnableElasticity = false;
        }

        // Enough rows to fill the view plus six spare. For example, a 400-high pan with 80-high
        // rows gives 5 + 6 = 11 clones.
        int count = (int)(mScrollPan.Bounds.height / mItemCell.Bounds.height) + 6;
        UECanvas tmp = null;
        for (int i = 0; i < count; i++)
        {
            tmp = mItemCell.Clone() as UECanvas;
            tmp.Visible = true;
            mPoolItems.Add(tmp);
            tmp.OnTouchClick = OnChildClick;
        }

        // The content size is set from the pooled row count. Initialize is given the NPC count,
        // and the enter and exit callbacks supply the rows.
        mScrollPan.ContentHeight = count * mItemCell.Height;
        mScrollPan.ContentWidth = mItemCell.Width;
        mScrollPan.OnChildEnterBounds = OnChildEnterBounds;
        mScrollPan.OnChildExitBounds = OnChildExitBounds;
        mScrollPan.Initialize(mItemCell.Width, mItemCell.Height, m_Data.Count, 1);
    }

    private UECanvas OnChildEnterBounds(int gx, int gy)
    {
        if (mPoolItems.Count > 0 && gy < 100)
        {

            FillData(gx, gy);
            // FillData wrote into this same first pool item, so the fill must happen before it is
            // removed.
            UECanvas tmp = mPoolItems[0];
            mPoolItems.RemoveAt(0);
            SetBackgroud(tmp,gy);
            return tmp;
        }
        return null;
    }

    private void FillData(int x, int y)
    {
        UECanvas tmp = mPoolItems[0];
        (tmp.GetUI("Txt_mingcheng") as UELabel).Text = m_Data[y].npcName;
        (tmp.GetUI("Txt_gongneng") as UELabel).Text = m_Data[y].npcListDesc;
        // The portrait is only replaced when the icon image loads; otherwise the box keeps its
        // current image.
        CommonUI.Display.Image img = MFUICommon.CreateImage(m_Data[y].npcIcon, GUIDE_ICON_PATH, ".png");
        if (img != null)
        {
            UEImageBox ueimgbox = tmp.GetUI("Img_touxiang") as UEImageBox;
            ueimgbox.SetImage(img);
        }
    }

    /// <summary>
    /// 设置背景图片
    /// </summary>
    /// <param name="tmp">The item.</param>
    /// <param name="i">The index.</param>
    private void SetBackgroud(UECanvas tmp, int i)
    {
        // Rows alternate backgrounds: even rows show Img_ditu1 and odd rows show Img_ditu2.
        tmp.GetUI("Img_ditu1").Visible = i % 2 == 0 ? true : false;
        tmp.GetUI("Img_ditu2").Visible = i % 2 == 0 ? false : true;
    }

    private void OnChildExitBounds(int gx, int gy, DisplayNode obj)
    {
        mPoolItems.Add(obj as UECanvas);
    }


	private void OnChildClick(DisplayNode sender)
	{		
        Debuger.Log("NpcMenu.OnClickItem "+ sender.ToString());
        UIScrollPan panel = (UIScrollPan)mRoot.GetUI("Srp_liebiao");
        // The row's position in view gives its y index, which selects the NPC in m_Data.
        Point2D p = panel.GetChildIndexInView(sender);
        int id = (int)p.y;
        Debuger.Log(id);

        RegionUISystem r = GameSystem.GetGameSystem<RegionUISystem>();

        // A successful auto-route closes the menu; otherwise a floating tip reports the failure
        // and the menu stays open.
        if (r.AutoRoad(m_Data[id]))
        {
            base.RemoveFromParent(true);
        }
        else MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.NPC_MENU_NAV_FAILED));
    }

    #endregion
}
