/*
 * Builds the PVP battle overlay from a layout file, wires its buttons, and shows or hides panels
 * according to the current battle type. Outside callers push state into it: health gauges, kill
 * and energy counts, a countdown animation, capture-point indicators and the minimap setup. The
 * minimap keeps two dictionaries keyed by unit ID, one holding a marker image and one the unit,
 * and each frame moves every marker to match its unit's world position using the scale and offsets
 * stored by InitMiniMap. Chat lines are held in a rolling list of at most 50 entries and shown
 * through a scroll pane that draws its rows from a pool of cloned row canvases. A row is taken
 * from the pool when it scrolls into view and returned when it leaves. Quick phrases and typed
 * text are sent through mInput, and nothing is sent while it is null.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonUI;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIBattlePVP : MFUIFormBase
{
    private UERoot mRoot;
    private int mLastTime = 0;
    private float mlastTime;
    private float mUpdateInterval = 1;

    /// <summary>
    /// World width and height covered by the minimap, plus the offsets M (added to X) and N
    /// (subtracted from Y); UpdateTagPos does nothing until both width and height are positive.
    /// </summary>
    private float m_MapW;
    private float m_MapH;
    private float m_MapM;
    private float m_MapN;
    /// <summary>
    /// Receives outgoing chat; when null, the phrase and send buttons still update the panels but
    /// send nothing.
    /// </summary>
    public IInputHandler mInput;
    /// <summary>
    /// Marker per unit ID; mMapUC holds the unit under the same key, and the two are added and
    /// removed together so the per-frame lookup by uc.ID always finds a marker.
    /// </summary>
    private Dictionary<int, UEImageBox> mMapData = new Dictionary<int, UEImageBox>();
    private Dictionary<int, UnitCell> mMapUC = new Dictionary<int, UnitCell>();

    private UECanvas mChatCvs;
    private UEScrollPan mChatScrollPan;
    /// <summary>
    /// Oldest first, capped at 50 by UpdateChatInfo; a row index in the scroll pane is an index
    /// into this list.
    /// </summary>
    private List<ChatInfo> mChatInfoList = new List<ChatInfo>();
    /// <summary>
    /// m_ChatList holds every row canvas created, for disposal; m_ScrChatList is the pool of rows
    /// not currently shown, which rows leave in SendChatChild and rejoin in GetChatChild.
    /// </summary>
    private List<UECanvas> m_ChatList = new List<UECanvas>();
    private List<UECanvas> m_ScrChatList = new List<UECanvas>();

    public MFUIBattlePVP()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/UI_PVP.gui.xml");
        AddChild(mRoot);
        Init();
    }

    public override void Dispose()
    {
        if (mMapData != null)
        {
            mMapData.Clear();
            mMapData = null;
        }

        // The row template was detached from the layout in CreateFriendList, so it is disposed
        // here on its own.
        if (mChatCvs != null)
        {
            mChatCvs.Dispose();
            mChatCvs = null;
        }

        for (int i = 0; i < m_ChatList.Count; i++)
        {
            m_ChatList[i].RemoveFromParent(false);
            m_ChatList[i].Dispose();
        }
        if (m_ChatList != null)
        {
            m_ChatList.Clear();
            m_ChatList = null;
        }

        for (int i = 0; i < m_ScrChatList.Count; i++)
        {
            m_ScrChatList[i].RemoveFromParent(false);
            m_ScrChatList[i].Dispose();
        }
        if (m_ScrChatList != null)
        {
            m_ScrChatList.Clear();
            m_ScrChatList = null;
        }

        base.Dispose();
    }

    public override void Init()
    {
        // Both the root and the form let touches pass through, so the battle view underneath stays
        // interactive outside the controls.
        mRoot.TouchPassHere = true;
        TouchPassHere = true;

        //初始化并注册相关控件事件
        UECanvas minicvs = mRoot.GetUI("Cvs_minimap") as UECanvas;
        // Each panel is shifted by the stage offset, with the sign on each axis depending on the
        // screen edge the panel sits against.
        minicvs.X += MFUISystem.UIStage.StageOffsetX;
        minicvs.Y -= MFUISystem.UIStage.StageOffsetY;
        minicvs.Visible = false;
        UECanvas platCanvas = mRoot.GetUI("Cvs_jidixueliang") as UECanvas;
        platCanvas.Y -= MFUISystem.UIStage.StageOffsetY;
        UECanvas flowCanvas = mRoot.GetUI("Cvs_zhengduo") as UECanvas;
        flowCanvas.X -= MFUISystem.UIStage.StageOffsetX;
        flowCanvas.Y -= MFUISystem.UIStage.StageOffsetY;
        flowCanvas.TouchPassHere = true;
        flowCanvas.Visible = false;

        UEImageBox timeImgBox = mRoot.GetUI("Img_daojishi") as UEImageBox;
        timeImgBox.X -= MFUISystem.UIStage.StageOffsetX;
        timeImgBox.Y -= MFUISystem.UIStage.StageOffsetY;

        UECanvas toptalkCvs = mRoot.GetUI("Cvs_talk") as UECanvas;
        toptalkCvs.Y += MFUISystem.UIStage.StageOffsetY;
        toptalkCvs.Visible = false;

        mRoot.GetUI("Cvs_input").Visible = false;

        mRoot.GetUI("Btn_suoqi").OnTouchBegin = OnClickStretch;
        mRoot.GetUI("Btn_duanyu").OnTouchClick = OnClickPhrase;
        mRoot.GetUI("Btn_1").OnTouchClick = OnClick1;
        mRoot.GetUI("Btn_2").OnTouchClick = OnClick2;
        mRoot.GetUI("Btn_3").OnTouchClick = OnClick3;
        mRoot.GetUI("Btn_4").OnTouchClick = OnClick4;
        mRoot.GetUI("Btn_5").OnTouchClick = OnClick5;
        mRoot.GetUI("Btn_close").OnTouchClick = OnClickClose;
        UEToggleButton tChat = mRoot.GetUI("Btn_liaotianxinxi") as UEToggleButton;
        tChat.IsSelect = false;
        tChat.OnTouchBegin = OnClickChatStretch;
        mRoot.GetUI("goto").OnTouchClick = OnClickSend;
        UETextInput input = mRoot.GetUI("input") as UETextInput;
        // Typed chat is limited to 20 characters.
        input.MaxLength = 20;
        input.OnTouchClick = OnClickInput;

        // Must run before any UpdateChatInfo, because InitFriendScrollPan sizes its cells from the
        // template that CreateFriendList detaches.
        CreateFriendList();
        // PVP头顶聊天
        EnterPVPType();
    }
    //PVP类型设置
    private void EnterPVPType()
    {
        // P1V1 and any type not listed keep the visibility set in Init.
        switch (BattleAPI.PType)
        {
            case PVPType.P1V1:
                break;
            case PVPType.P3V3:
                mRoot.GetUI("Cvs_talk").Visible = true;
                break;
            case PVPType.E3V0:
                mRoot.GetUI("Cvs_jidixueliang").Visible = false;
                mRoot.GetUI("Cvs_talk").Visible = true;
                break;
            case PVPType.P_ZC:
                mRoot.GetUI("Cvs_jidixueliang").Visible = false;
                mRoot.GetUI("Cvs_zhengduo").Visible = true;
                break;
        }
    }

    //设置地图小图
    private void SetPVPMap(string mapName)
    {
        // The minimap canvas hidden in Init is shown even when the image is not found, in which
        // case the previous image stays.
        mRoot.GetUI("Cvs_minimap").Visible = true;
        UEImageBox minimap = mRoot.GetUI("Img_minimap") as UEImageBox;
        Image img = MFUICommon.CreateImage(mapName, "/dynamic/zhandou/minimap/", ".png");
        if (img != null)
        {
            minimap.SetImage(img, null);
        }
    }
    //设置红色血量进度条
    public void SetRedHP(float curHp, float totalHp)
    {
        UEGauge redhp = (UEGauge)mRoot.GetUI("red_hp");
        // Ratio clamped to 0..1, e.g. curHp 30 of 120 gives 0.25, and 150 of 120 gives 1.
        redhp.Percent = Mathf.Clamp01(curHp / totalHp);
    }
    //设置蓝色血量进度条
    public void SetBlueHP(float curHp, float totalHp)
    {
        UEGauge redhp = (UEGauge)mRoot.GetUI("blue_hp");
        // The blue gauge's orientation is set to GO_LEFT on every call.
        redhp.Orientation = UIGauge.GAUGE_ORIENTATION.GO_LEFT;
        redhp.Percent = Mathf.Clamp01(curHp / totalHp);
    }

    //设置红色杀敌数量
    public void SetRedMurderNum(int num)
    {
        UELabel murderNum = mRoot.GetUI("red_number") as UELabel;
        murderNum.Text = num.ToString();
    }
    //设置蓝色杀敌数量
    public void SetBlueMurderNum(int num)
    {
        UELabel murderNum = mRoot.GetUI("blue_number") as UELabel;
        murderNum.Text = num.ToString();
    }
    //设置能源数量
    public void SetEnergyNum(int num)
    {
        UELabel energyNum = mRoot.GetUI("nengyuan_number") as UELabel;
        energyNum.Text = num.ToString();
    }

    //点击vs伸缩地图
    private void OnClickStretch(DisplayNode sender)
    {
        // The slide of 218 is measured from the current X, so a tap during a running move starts
        // from the position mid-animation; e.g. with X at 500, selected gives 282 and unselected
        // 718.
        UEToggleButton btn = sender as UEToggleButton;
        UECanvas minicvs = mRoot.GetUI("Cvs_minimap") as UECanvas;
        float targetX = 0;
        if (btn.IsSelect)
        {
            targetX = minicvs.X - 218;
        }
        else
        {
            targetX = minicvs.X + 218;
        }
        MiniMapMove(minicvs, targetX);
    }

    /// <summary>
    /// 每帧对物体进行处理
    /// </summary>
    /// <param name="delatTime">帧间隔时间</param>
    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    /// <summary>
    /// Marker positions are recomputed every frame, but only once at least one unit is tracked.
    /// </summary>
    private void TimeTick()
    {
        if(mMapData.Count > 0) 
        { 
            UpdateTagPos();
        }
    }
    private void UpdateTagPos()
    {
        if(m_MapW > 0 && m_MapH > 0) 
        { 
            UECanvas cvs = mRoot.GetUI("Cvs_map") as UECanvas;
            // Set on every pass so touches on the map area fall through to the scene.
            cvs.TouchStopHere = false;
            cvs.TouchPassHere = true;
            foreach(UnitCell uc in mMapUC.Values)
            {
                // World-to-minimap mapping, centred on the marker: with W 200, canvas width 100, M
                // 0, unit X 50 and marker width 10, X = 50 × 0.5 − 5 = 20. Y uses the same scaling
                // but subtracts N.
                mMapData[uc.ID].X = (uc.UnitObj.X + m_MapM) * (cvs.Width / m_MapW) - mMapData[uc.ID].Width / 2;
                mMapData[uc.ID].Y = (uc.UnitObj.Y - m_MapN) * (cvs.Height / m_MapH) - mMapData[uc.ID].Height / 2;
            }
        }
    }

    //打开伸缩小地图方法
    private void MiniMapMove(UECanvas cvs, float x)
    {
        // The minimap slides horizontally only; Y is pinned to 63 and the move lasts 0.75 seconds
        // with transition type 2.
        MoveAction moveAction = new MoveAction();
        moveAction.TargetX = x;
        moveAction.TargetY = 63;
        moveAction.Duration = 0.75f;
        moveAction.TransitionsType = 2;
        cvs.AddAction(moveAction);
    }

    //小地图数据初始化
    public void InitMiniMap(string mapName, float mapW, float mapH, float mapM, float mapN)
    {
        // An empty map name keeps the minimap hidden, but the stored scale still lets markers be
        // positioned.
        m_MapW = mapW;
        m_MapH = mapH;
        m_MapM = mapM;
        m_MapN = mapN;
        if (!string.IsNullOrEmpty(mapName))
        {
            SetPVPMap(mapName);
        }
    }

    //添加小地图数据
    public void AddMiniMapData(UnitCell uc)
    {
        // A repeated ID is ignored. A unit for which GetMiniMapTag finds no marker is not tracked
        // at all, so it never appears on the map.
        if (!mMapData.ContainsKey(uc.ID))
        {
            UEImageBox tag = GetMiniMapTag(uc);
            UECanvas minicvs = mRoot.GetUI("Cvs_map") as UECanvas;

            if (tag != null)
            {
                tag.Visible = true;
                mMapData.Add(uc.ID, tag);
                mMapUC.Add(uc.ID, uc);
                minicvs.AddChild(tag);
            }
        }
    }
    //去除小地图数据
    public void RemoveMiniMapData(int id)
    {
        if (mMapData.ContainsKey(id))
        {
            // Unknown IDs are ignored; the marker is detached with RemoveFromParent(true) before
            // both entries are dropped.
            mMapData[id].RemoveFromParent(true);
            mMapData[id] = null;
            mMapData.Remove(id);
            mMapUC.Remove(id);
        }
    }

    //判断替换的图片类型
    private UEImageBox GetMiniMapTag(UnitCell uc)    
    {
        // The branch order decides the marker. Any ActorUnit gets the player marker. Then any unit
        // of type TOWER, of whatever class, gets the neutral marker. Monsters other than TREE and
        // DOOR get BOSS at level 3 or higher regardless of force, otherwise red for force 0 and
        // blue for force 1, split into player and NPC markers. Builders of force 0 or 1 get a
        // tower marker at building level 2 and a base marker at level 3. Builders of any other
        // force get the neutral marker. Every other case returns null. Markers are clones of
        // template nodes in the layout.
        UEImageBox obj = null;
        if (uc is ActorUnit)
        {
            obj = mRoot.GetUI("wanjiabenshen").Clone() as UEImageBox;
        }
        else if (uc.Info.UType == CommonAI.Zone.UnitInfo.UnitType.TOWER)
        {
            obj = mRoot.GetUI("zhonglichejian").Clone() as UEImageBox;
        }
        else if (uc is MonsterUnit)
        {
            if (uc.Info.UType != CommonAI.Zone.UnitInfo.UnitType.TREE && uc.Info.UType != CommonAI.Zone.UnitInfo.UnitType.DOOR)
            {
                if (uc.MonsterLv >= 3)
                {
                    obj = mRoot.GetUI("BOSS").Clone() as UEImageBox;
                }
                else if (uc.netData.UnitForce == 0)
                {
                    if (uc.Info.UType == CommonAI.Zone.UnitInfo.UnitType.ENEMYPLAYER)
                    {
                        obj = mRoot.GetUI("Redplayer").Clone() as UEImageBox;
                    }
                    else
                    {
                        obj = mRoot.GetUI("RedNPC").Clone() as UEImageBox;
                    }

                }
                else if (uc.netData.UnitForce == 1)
                {
                    if (uc.Info.UType == CommonAI.Zone.UnitInfo.UnitType.ENEMYPLAYER)
                    {
                        obj = mRoot.GetUI("Blueplayer").Clone() as UEImageBox;
                    }
                    else
                    {
                        obj = mRoot.GetUI("BlueNPC").Clone() as UEImageBox;
                    }

                }
            }
        }
        else if (uc is BuilderUnit)
        {
            if (uc.netData.UnitForce == 0)
            {
                if ((uc as BuilderUnit).BuildingLv == 2)
                {
                    obj = mRoot.GetUI("Redpaota").Clone() as UEImageBox;
                }
                else if ((uc as BuilderUnit).BuildingLv == 3)
                {
                    obj = mRoot.GetUI("Redhome").Clone() as UEImageBox;
                }
            }
            else if (uc.netData.UnitForce == 1)
            {
                if ((uc as BuilderUnit).BuildingLv == 2)
                {
                    obj = mRoot.GetUI("Bluepaota").Clone() as UEImageBox;
                }
                else if ((uc as BuilderUnit).BuildingLv == 3)
                {
                    obj = mRoot.GetUI("Bluehome").Clone() as UEImageBox;
                }
            }
            else
            {
                obj = mRoot.GetUI("zhonglichejian").Clone() as UEImageBox;
            }
        }
        return obj;
    }

    //设置制高点指向器
    public void SetPointDirection(float num1, float num2, float num3)
    {
        // Each value maps linearly onto an X from 147 (value 0) to 37 (value 1); e.g. 0.5 gives
        // 92.
        mRoot.GetUI("Img_zhishitiao1").X = (1 - num1) * 110 + 37;
        mRoot.GetUI("Img_zhishitiao2").X = (1 - num2) * 110 + 37;
        mRoot.GetUI("Img_zhishitiao3").X = (1 - num3) * 110 + 37;
    }

    //倒计时
    public void Countdown(int index)
    {
        UEImageBox time = mRoot.GetUI("Img_daojishi") as UEImageBox;
        time.Visible = true;
        // Shows the image and plays the animation chosen by index; PlayCallback hides it again
        // when the animation reports completion.
        time.PlayAnimate(index, 1, PlayCallback);
    }
    private void PlayCallback(IActionCompment callback)
    {
        UEImageBox time = mRoot.GetUI("Img_daojishi") as UEImageBox;
        time.Visible = false;
    }

    //聊天信息更新
    public void UpdateChatInfo(string name, string contents)
    {
        ChatInfo info = new ChatInfo();
        info.name = name;
        info.contents = contents;
        mChatInfoList.Add(info);
        // The 51st message drops the oldest, so the list holds at most 50 entries.
        if (mChatInfoList.Count > 50)
        {
            mChatInfoList.RemoveAt(0);
        }

        // Re-syncs the scroll pane's row count with the list after every message.
        InitFriendScrollPan();
    }

    #region 好友列表刷新

    //好友列表
    private void CreateFriendList()
    {
        // The template row is taken out of the layout once and cloned ten times; each clone goes
        // into both the free pool and the disposal list, so no more than ten rows can be on screen
        // at once.
        if (mChatCvs == null)
        {
            mChatCvs = mRoot.GetUI("dantiaoxinxi") as UECanvas;
            mChatCvs.RemoveFromParent(false);
        }

        UECanvas activityCanvas;

        for (int i = 1; i <= 10; i++)
        {
            activityCanvas = mChatCvs.Clone() as UECanvas;
            activityCanvas.Visible = true;
            m_ScrChatList.Add(activityCanvas);
        }
        m_ScrChatList.ForEach(delegate(UECanvas i)
        {
            m_ChatList.Add(i);
        });
    }

    //重新初始化
    private void InitFriendScrollPan()
    {
        // The first call sizes cells from the template, hooks the pool callbacks and creates one
        // column of rows; later calls only update the row count.
        if (mChatScrollPan == null)
        {
            mChatScrollPan = (UEScrollPan)mRoot.GetUI("liaotianjilu");

            mChatScrollPan.ContentHeight = mChatCvs.Height;
            mChatScrollPan.ContentWidth = mChatCvs.Width;

            mChatScrollPan.OnChildEnterBounds = SendChatChild;
            mChatScrollPan.OnChildExitBounds = GetChatChild;

            mChatScrollPan.Initialize(mChatCvs.Width, mChatCvs.Height, mChatInfoList.Count, 1);
        }
        else
        {
            mChatScrollPan.SetRows(mChatInfoList.Count, true);
        }
    }

    //撤销多余控件
    private void GetChatChild(int gx, int gy, DisplayNode obj)
    {
        // A row leaving the visible area goes back to the end of the free pool for reuse.
        UECanvas objcvs = obj as UECanvas;
        m_ScrChatList.Add(objcvs);
    }

    //移动控件
    private UECanvas SendChatChild(int gx, int gy)
    {
        // Returns null when the pool is empty or the row index is past the last message.
        if (m_ScrChatList.Count > 0)
        {
            if (gy < mChatInfoList.Count)
            {
                // SetChatInfo writes into m_ScrChatList[0], the same canvas taken and returned on
                // the next lines, so it must run before RemoveAt.
                SetChatInfo(gy);
                UECanvas objcvs = m_ScrChatList[0];
                m_ScrChatList.RemoveAt(0);
                return objcvs;
            }

        }
        return null;
    }

    //设置单条聊天信息
    private void SetChatInfo(int index)
    {
        ((UETextBox)m_ScrChatList[0].GetUI("liaotianxinxi")).Text = mChatInfoList[index].name + ":" + mChatInfoList[index].contents;
    }

    #endregion

    #region 点击按钮方法
    //聊天信息
    public class ChatInfo
    {
        public string name;
        public string contents;
    }
    //短语按钮点击
    private void OnClickPhrase(DisplayNode sender)
    {
        // Swaps the phrase button for the phrase panel; OnClickClose and BattleTalk swap them
        // back.
        mRoot.GetUI("Btn_duanyu").Visible = false;
        mRoot.GetUI("Cvs_talkfasong").Visible = true;
    }
    //短语发送
    private void OnClick1(DisplayNode sender)
    {
        // Buttons 1 to 5 send phrase indices 0 to 4.
        BattleTalk(0);
    }
    private void OnClick2(DisplayNode sender)
    {
        BattleTalk(1);
    }
    private void OnClick3(DisplayNode sender)
    {
        BattleTalk(2);
    }
    private void OnClick4(DisplayNode sender)
    {
        BattleTalk(3);
    }
    private void OnClick5(DisplayNode sender)
    {
        BattleTalk(4);
    }
    //短语关闭按钮
    private void OnClickClose(DisplayNode sender)
    {
        mRoot.GetUI("Btn_duanyu").Visible = true;
        mRoot.GetUI("Cvs_talkfasong").Visible = false;
    }
    //短语聊天
    private void BattleTalk(int index)
    {
        // The phrase panel closes even when there is no mInput to send through.
        mRoot.GetUI("Btn_duanyu").Visible = true;
        mRoot.GetUI("Cvs_talkfasong").Visible = false;
        if (mInput != null)
        {
            mInput.BattleTalk(index);
        }
    }
    //点击输入框
    private void OnClickInput(DisplayNode sender)
    {
        UETextInput intput = sender as UETextInput;
        // Tapping the input field discards any text already typed.
        intput.Text = string.Empty;
    }
    //点击发送按钮
    private void OnClickSend(DisplayNode sender)
    {
        UETextInput intput = mRoot.GetUI("input") as UETextInput;
        // Empty text is not sent, and the field is cleared only after a send.
        if (mInput != null && !string.IsNullOrEmpty(intput.Text))
        {
            mInput.BattleTalk(intput.Text);
            intput.Text = string.Empty;
        }
    }
    //点击聊天伸缩
    private void OnClickChatStretch(DisplayNode sender)
    {
        // Reads the toggle from the layout rather than from sender. Selected shows the text input,
        // hides the phrase controls and slides the chat content to Y 0. Unselected restores the
        // phrase button and slides it to Y 328.
        UEToggleButton btn = mRoot.GetUI("Btn_liaotianxinxi") as UEToggleButton;
        if (btn.IsSelect)
        {
            mRoot.GetUI("Btn_duanyu").Visible = false;
            mRoot.GetUI("Cvs_talkfasong").Visible = false;
            mRoot.GetUI("Cvs_input").Visible = true;
            ChatMove(0);
        }
        else
        {
            mRoot.GetUI("Btn_duanyu").Visible = true;
            mRoot.GetUI("Cvs_input").Visible = false;
            ChatMove(328);
        }
    }

    private void ChatMove(float y)
    {
        // Keeps the current X and uses the same 0.75-second, type 2 move as the minimap.
        UECanvas cvs = mRoot.GetUI("Cvs_liaotianneirong") as UECanvas;
        MoveAction moveAction = new MoveAction();
        moveAction.TargetX = cvs.X;
        moveAction.TargetY = y;
        moveAction.Duration = 0.75f;
        moveAction.TransitionsType = 2;
        cvs.AddAction(moveAction);
    }
    #endregion


}
