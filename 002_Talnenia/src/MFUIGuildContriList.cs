/*
 * Shows a guild contribution ranking in a scrolling list that switches between a weekly and a
 * cumulative view. The constructor loads the layout; FindCompment wires buttons, builds a pool of
 * row canvases, then Init subscribes to GuildSystem and requests the weekly list. Each response
 * replaces the data, shows the panel for its type and resizes the scroll pane, which takes rows
 * from the pool as they scroll into view and hands them back as they leave. Update ticks the
 * weekly reset countdown about once per second, and Dispose unsubscribes the response handler.
 */
using System;
using Talnenia.Net;
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonLang;

class MFUIGuildContriList : MFUIFormBase
{
    /// <summary>
    /// Number of row canvases cloned into the pool up front; once all nine are on screen,
    /// OnGuildEnter returns null for any further row.
    /// </summary>
    const short pageCount = 9;

    /// <summary>
    /// Idle row canvases: OnGuildEnter takes them out and OnGuildExit puts them back.
    /// </summary>
    List<UECanvas> mScrContriList = new List<UECanvas>();

    private UERoot mRoot;
    private UETextButton mBtnClose;
    private UEScrollPan mScrollPan;
    private UECanvas mGuildCvs;
    private List<ContriData> mContriDatas;
    private UELabel weekTitle;
    private UELabel allTitle;
    private UECanvas typeCanvas1;
    private UECanvas typeCanvas2;
    private UELabel myRank1;
    private UELabel RefreshTime;
    private UELabel myRank2;
    private UETextButton mWeekRank;
    private UETextButton mAllRank;

    /// <summary>
    /// Rank type to request: 1 for weekly, 2 for cumulative, read from the buttons' UserTag.
    /// </summary>
    private byte mRankType;
    
    private GuildSystem mGuildSystem;

    /// <summary>
    /// Countdown shown in RefreshTime, lowered by one on each TickStep.
    /// </summary>
    private int timeleft;
    private float mlastTime;
    private float mUpdateInterval = 1.0f;
    private short myRank;
    /// <summary>
    /// Type reported by the last response; it picks the header panel and the per-row label, which
    /// can differ from mRankType until the reply arrives.
    /// </summary>
    private byte mType;
    public MFUIGuildContriList()
    {
        Y = -70f;
        
        LoadFile();
    }
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_gongxianpaihang.gui.xml") as UERoot;
        AddChild(mRoot);

        FindCompment();
    }

    /// <summary>
    /// Scroll pane callback for row gy entering view (gx is unused, the pane has one column); it
    /// fills the first pooled canvas with mContriDatas[gy], or returns null if the pool is empty or
    /// gy is past the data.
    /// </summary>
    DisplayNode OnGuildEnter(int gx, int gy)
    {
        if (mScrContriList.Count > 0 && gy < mContriDatas.Count)
        {
            UECanvas m = mScrContriList[0];
            mScrContriList.RemoveAt(0);
            FillData(m, mContriDatas[gy]);
            return m;
        }
        return null;
    }

    /// <summary>
    /// Canvases are reused, so every rank decoration is hidden first; otherwise a row recycled from
    /// rank 1 to rank 7 would keep its first-place badge.
    /// </summary>
    private void FillData(UECanvas canvas, ContriData guildData)
    {
        UEImageBox Img_1st = canvas.GetUI("Img_1st") as UEImageBox;
        Img_1st.Visible = false;
        UEImageBox Img_2nd = canvas.GetUI("Img_2nd") as UEImageBox;
        Img_2nd.Visible = false;
        UEImageBox Img_3rd = canvas.GetUI("Img_3rd") as UEImageBox;
        Img_3rd.Visible = false;
        UEImageBox Img_putong = canvas.GetUI("Img_putong") as UEImageBox;
        Img_putong.Visible = false;
        UEImageBox Img_wode = canvas.GetUI("Img_wode") as UEImageBox;
        Img_wode.Visible = false;


        UEImageBox Img_mingci1 = canvas.GetUI("Img_mingci1") as UEImageBox;
        UEImageBox Img_mingci2 = canvas.GetUI("Img_mingci2") as UEImageBox;
        UEImageBox Img_mingci3 = canvas.GetUI("Img_mingci3") as UEImageBox;
        UELabel Txt_mingcishuzi = canvas.GetUI("Txt_mingcishuzi") as UELabel;
        Img_mingci1.Visible = false;
        Img_mingci2.Visible = false;
        Img_mingci3.Visible = false;
        Txt_mingcishuzi.Text = string.Empty;

        if (guildData.rank == 1)
        {
            Img_1st.Visible = true;
            Img_mingci1.Visible = true;
        }
        else if (guildData.rank == 2)
        {
            Img_2nd.Visible = true;
            Img_mingci2.Visible = true;
        }
        else if (guildData.rank == 3)
        {
            Img_3rd.Visible = true;
            Img_mingci3.Visible = true;
        }
        else
        {
            // Only ranks above 3 get the own-rank background: with myRank 5, the rank 5 row shows
            // Img_wode and the text "5"; with myRank 2 no row shows Img_wode.
            if (guildData.rank == myRank)
            {
                Img_wode.Visible = true;
            }
            else
            {
                Img_putong.Visible = true;
            }

            Txt_mingcishuzi.Visible = true;
            Txt_mingcishuzi.Text = guildData.rank.ToString();
        }

        UELabel Txt_benzhou = canvas.GetUI("Txt_benzhou") as UELabel;
        UELabel Txt_leiji = canvas.GetUI("Txt_leiji") as UELabel;
        Txt_benzhou.Visible = false;
        Txt_leiji.Visible = false;
        // Any type other than 1 is treated as cumulative.
        if (mType == 1)
        {
            Txt_benzhou.Visible = true;
            Txt_leiji.Visible = false;
        }
        else
        {
            Txt_leiji.Visible = true;
            Txt_benzhou.Visible = false;
        }

        UELabel Txt_jueseming = canvas.GetUI("Txt_jueseming") as UELabel;
        Txt_jueseming.Text = guildData.roleName;

        UELabel Txt_gongxianzhi = canvas.GetUI("Txt_gongxianzhi") as UELabel;
        Txt_gongxianzhi.Text = guildData.donate.ToString();
    }

    void OnGuildExit(int gx, int gy, DisplayNode obj)
    {
        UECanvas row = obj as UECanvas;
        mScrContriList.Add(row);
    }

    /// <summary>
    /// The template canvas is hidden in FindCompment, so each clone must be made visible.
    /// </summary>
    void initScroll()
    {
        for (int i = 0; i < pageCount; ++i)
        {
            var g = mGuildCvs.Clone() as UECanvas;
            g.Visible = true;
            mScrContriList.Add(g);
        }
    }

    /// <summary>
    /// The first call finds the pane, hooks the pool callbacks and sizes rows from the template;
    /// later calls only reset the row count. mContriDatas must be set before either path.
    /// </summary>
    public void refreshListData()
    {
        if (mScrollPan == null)
        {
            mScrollPan = mRoot.GetUI("Spn_huadong") as UEScrollPan;
            mScrollPan.OnChildEnterBounds = OnGuildEnter;
            mScrollPan.OnChildExitBounds = OnGuildExit;
            mScrollPan.Initialize(mGuildCvs.Width, mGuildCvs.Height, mContriDatas.Count, 1);            
        }
        else
        {
            mScrollPan.SetRows(mContriDatas.Count, true);
        }
    }

    protected override void FindCompment()
    {
        mBtnClose = mRoot.GetUI("Btn_close") as UETextButton;
        mBtnClose.OnTouchClick = OnBtnClose;

        mGuildCvs = mRoot.GetUI("Cvs_paiming") as UECanvas;
        mGuildCvs.Visible = false;

        mWeekRank = mRoot.GetUI("Btn_benzhou") as UETextButton;
        mWeekRank.OnTouchClick = OnWeekRank;
        mWeekRank.UserTag = 1;

        mAllRank = mRoot.GetUI("Btn_leiji") as UETextButton;
        mAllRank.OnTouchClick = OnAllRank;
        mAllRank.UserTag = 2;

        typeCanvas1 = mRoot.GetUI("Cvs_benzhoupaiming") as UECanvas;
        myRank1 = typeCanvas1.GetUI("myrank") as UELabel;
        RefreshTime = typeCanvas1.GetUI("resettime") as UELabel;

        typeCanvas2 = mRoot.GetUI("Cvs_zongpaiming") as UECanvas;
        myRank2 = typeCanvas2.GetUI("myrank") as UELabel;

        var canvas = mRoot.GetUI("Cvs_biaoti") as UECanvas;
        weekTitle = canvas.GetUI("Txt_benzhou") as UELabel;
        allTitle = canvas.GetUI("Txt_leiji") as UELabel;

        // Needs mGuildCvs, found above; Init runs last because it sends the first request.
        initScroll();
      
        Init();
    }

    public override void Init()
    {
        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();

        mGuildSystem.OnRecvGuildContriListHandler += HandleGuildContriList;

        mRankType = 1;
        mGuildSystem.ReqGuildContriList(mRankType);
    }

    string GetTimeFormat()
    {
        return string.Empty;
    }

    /// <summary>
    /// With mlastTime starting at 0, the first tick comes once more than a second has passed; a
    /// late frame, e.g. at 3.2 s after a tick at 2.1 s, sets mlastTime to 3.2, so missed seconds
    /// are not made up.
    /// </summary>
    protected override void Update(float deltaTime)
    {
        float time = Time.realtimeSinceStartup;
        if (time > mlastTime + mUpdateInterval)
        {
            this.TickStep();
            mlastTime = time;
        }
    }

    private void TickStep()
    {
        // Stops at zero, after which the label keeps its last value.
        if (timeleft > 0)
        {
            --timeleft;
            RefreshTime.Text = CUtils.FormatTime(timeleft, "hh:mm:ss");
        }
    }

    private void HandleGuildContriList(GuildContriListResponse response)
    {
        mContriDatas = response.contriDatas;
        typeCanvas1.Visible = false;
        typeCanvas2.Visible = false;
        // These fields are stored before refreshListData because FillData reads myRank and mType
        // while filling rows.
        timeleft = response.timeLeft;
        myRank = response.myRank;
        mType = response.Type;
        
        if (mType == 1)
        {
            typeCanvas1.Visible = true;
            myRank1.Text = myRank.ToString();
            // Ticks at once so the reset time shows without waiting for Update; this also counts
            // one step down.
            this.TickStep();
        }
        else
        {
            typeCanvas2.Visible = true;
            myRank2.Text = myRank.ToString();
        }
        
        refreshListData();
    }

    private void OnAllRank(DisplayNode sender)
    {
        UETextButton but = sender as UETextButton;
        mRankType = (byte)but.UserTag;
        mGuildSystem.ReqGuildContriList(mRankType);

        // The titles and buttons switch immediately, before the reply to the request arrives.
        mAllRank.Visible = false;
        mWeekRank.Visible = true;
        weekTitle.Visible = false;
        allTitle.Visible = true;
    }

    private void OnWeekRank(DisplayNode sender)
    {
        UETextButton but = sender as UETextButton;
        mRankType = (byte)but.UserTag;
        mGuildSystem.ReqGuildContriList(mRankType);

        mAllRank.Visible = true;
        mWeekRank.Visible = false;
        weekTitle.Visible = true;
        allTitle.Visible = false;
    }

    private void OnBtnClose(DisplayNode sender)
    {
        RemoveFromParent(true);
    }

    public override void Dispose()
    {
        // Only rows now in the pool are disposed here.
        for (int i = 0; i < mScrContriList.Count; ++i )
        {
            var cvs = mScrContriList[i];
            cvs.Dispose();
            cvs.RemoveFromParent(true);
        }
        
        // Unsubscribing keeps GuildSystem from calling HandleGuildContriList on this form after it
        // is disposed.
        mGuildSystem.OnRecvGuildContriListHandler -= HandleGuildContriList;

        base.Dispose();
    }
}
