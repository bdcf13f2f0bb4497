/*
 * Builds and runs the in-battle heads-up display from one layout file: health bar, auto-battle
 * toggle, countdown label, buff icons, speech bubbles, scrolling tips and several kinds of battle
 * report. The constructor loads the layout and calls Init, which looks up the fixed widgets and
 * wires their handlers. EnterBattleType must then be called with the input handler; it reads the
 * level's style string and adds up to five slot panels. Each frame, Update drives three one-second
 * timers that age buffs, close the tip and fade the single-instance report, while animation-finish
 * callbacks remove or hide the canvases they animated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonLang;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Node;
using static RichTextHtml;

using Talnenia.Net;

public class MFUIBattleHUDPanel : MFUIFormBaseHud
{
    /// <summary>
    /// Per-buff record kept in each buff canvas's UserData; time is the remaining seconds, lowered
    /// by one on each one-second tick.
    /// </summary>
    public class BuffInfo
    {
        public int id;
        public string icon;
        public float time;
    }

    /// <summary>
    /// Layout root that every widget lookup and every dynamically added panel or cloned canvas goes
    /// through.
    /// </summary>
    private UERoot mRoot;

    //界面配置
    public MFUIBattleLT mBattleLT;
    public MFUIBattleCT mBattleCT;
    public MFUIBattleRT mBattleRT;
    public MFUIBattleLC mBattleLC;
    public MFUIBattleCC mBattleCC;
    public MFUIBattleRC mBattleRC;
    public MFUIBattleLB mBattleLB;
    public MFUIBattleCB mBattleCB;
    public MFUIBattleRB mBattleRB;

    /// <summary>
    /// Replaced by a fresh panel on every ShowRelivePanel call.
    /// </summary>
    public MFUIBattleRelive mRelivePanel = null;
    /// <summary>
    /// Created on the first ShowRecord call and reused after that.
    /// </summary>
    public MFUIBattleRecord mRecordPanel = null;

    /// <summary>
    /// Input handler received in EnterBattleType and passed on to child panels; it stays null until
    /// that call.
    /// </summary>
    private IInputHandler mInput;

    private UEGauge mHP = null;
    private UEToggleButton mAutoBtn = null;
    private UEImageBox mAutoCPJ = null;
    private UECanvas mTipsCvs = null;
    private UETextBoxHtml mTipsHtml = null;
    private UELabel mTimeLb = null;
    private UETextButton mSetBtn = null;
    private UECanvas mDialogCvs = null;
    private UECanvas mBuffListCvs = null;
    private UECanvas mBuffCvs = null;
    private UETextButton mLookBtn = null;

    /// <summary>
    /// Parallel to mDialogInfoList: the same index holds the bubble canvas and its id record, so
    /// both lists must be added to and removed from together.
    /// </summary>
    private List<UECanvas> mDialogCvsList = new List<UECanvas>();
    private List<DialogInfo> mDialogInfoList = new List<DialogInfo>();
    /// <summary>
    /// Live buff canvases in display order; SetBuffListSize lays them out by their index in this
    /// list.
    /// </summary>
    private List<UECanvas> mBuffList = new List<UECanvas>();
    private GuildSystem mGuildSystem;

    /// <summary>
    /// Time of the last buff tick, in Time.realtimeSinceStartup seconds.
    /// </summary>
    private float mBuffLastTime = 0;
    /// <summary>
    /// Integer division gives 1, so the buff, tip and type-1 timers all tick once per second.
    /// </summary>
    private float mUpdateInterval = 1/1;
    /// <summary>
    /// Seconds the current tip has stayed fully shown; it only counts while mBeginTips is true.
    /// </summary>
    private int mTipsTime = 0;
    private bool mBeginTips = false;
    /// <summary>
    /// Time of the last tip tick.
    /// </summary>
    private float mTipsLastTime = 0;

    //战斗提示部分
    private bool startType1 = false;
    /// <summary>
    /// Time of the last type-1 tick; type1LastTime counts those ticks after the fade-in ends.
    /// </summary>
    private float type1Time = 0;
    private int type1LastTime = 0;
    private int twinkleNum = 0;
    /// <summary>
    /// Scratch point reused by UpateDialogPos for the global-to-local conversion.
    /// </summary>
    private Point2D point = new Point2D(0, 0);

    public MFUIBattleHUDPanel()
    {
        // Init must run after this assignment, because every widget lookup there goes through
        // mRoot.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_base.gui.xml");
        AddChild(mRoot);
        // Lets touches that hit no HUD widget pass through both the root and the panel.
        mRoot.TouchPassHere = true;
        this.TouchPassHere = true;

        Init();
    }

    public override uint GetID()
    {
        return 537395199u;
    }

    /// <summary>
    /// Shows or hides the two fixed corner canvases and whichever slot panels EnterBattleType
    /// created; the LC check guards slots whose style value was 0.
    /// </summary>
    public void IsActive(bool active)
    {
        mRoot.GetUI("Cvs_juese").Visible = active;
        mRoot.GetUI("UI_R_T").Visible = active;

        if (mBattleLC != null)
            mBattleLC.Visible = active;

        if (mBattleCB != null)
            mBattleCB.Visible = active;

        if (mBattleCT != null)
            mBattleCT.Visible = active;

        if (mBattleLT != null)
            mBattleLT.Visible = active;

        if (mBattleRT != null)
            mBattleRT.Visible = active;
    }

    public override void Init()
    {
        UECanvas cvsLeft = mRoot.GetUI("Cvs_juese") as UECanvas;
        // The left canvas and, below, the buff list move by the negative stage offset, and the
        // right canvas moves by the positive X offset, so the left and right groups shift away
        // from each other toward the stage sides.
        cvsLeft.X -= MFUISystem.UIStage.StageOffsetX;
        cvsLeft.Y -= MFUISystem.UIStage.StageOffsetY;

        UECanvas cvsRight = mRoot.GetUI("UI_R_T") as UECanvas;
        cvsRight.X += MFUISystem.UIStage.StageOffsetX;
        cvsRight.Y -= MFUISystem.UIStage.StageOffsetY;

        mHP = mRoot.GetUI("juese_hp") as UEGauge;
        mAutoBtn = mRoot.GetUI("Btn_zidong") as UEToggleButton;
        mAutoBtn.OnTouchBegin = this.OnClickAutoBattle;
        // Starts hidden; SetAutoBattle or OpenAutoBattle shows it once the battle type is known.
        mAutoBtn.Visible = false;
        mAutoCPJ = mRoot.GetUI("Effect_zidong") as UEImageBox;
        mAutoCPJ.Visible = false;
        mTipsCvs = mRoot.GetUI("TipsCvs") as UECanvas;
        mTipsCvs.Visible = false;
        mTipsHtml = mRoot.GetUI("Tips") as UETextBoxHtml;
        mTimeLb = mRoot.GetUI("UI_time") as UELabel;
        mSetBtn = mRoot.GetUI("Btn_getout") as UETextButton;
        mSetBtn.OnTouchClick = this.OnClickSet;
        mDialogCvs = mRoot.GetUI("Cvs_qipao") as UECanvas;
        mBuffListCvs = mRoot.GetUI("Cvs_buff") as UECanvas;
        mBuffListCvs.X -= MFUISystem.UIStage.StageOffsetX;
        mBuffListCvs.Y -= MFUISystem.UIStage.StageOffsetY;

        mBuffCvs = mRoot.GetUI("Cvs_buff1") as UECanvas;
        mBuffCvs.Visible = false;

        mLookBtn = mRoot.GetUI("Btn_chakan") as UETextButton;
        mLookBtn.OnTouchClick = this.OnClickLook;

        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
        // Registers this panel for guild battle responses; Dispose clears the callback.
        mGuildSystem.OnRecvGuildReplicBattleInfo = OnGuildBattle;

        SetHead();
    }

    /// <summary>
    /// Nulls the cached widget references, removes and disposes every cloned bubble and buff
    /// canvas, clears the slot panels, then unhooks the guild callback before the base disposal.
    /// </summary>
    public override void Dispose()
    {
        mLookBtn = null;
        mHP = null;
        mAutoBtn = null;
        mAutoCPJ = null;
        mTipsCvs = null;
        mTipsHtml = null;
        mTimeLb = null;
        mSetBtn = null;
        mDialogCvs = null;
        mBuffListCvs = null;
        mBuffCvs = null;

        for (int i = 0; i < mDialogCvsList.Count; i++)
        {
            mDialogCvsList[i].RemoveFromParent(false);
            mDialogCvsList[i].Dispose();
        }

        mDialogCvsList.Clear();

        for (int i = 0; i < mBuffList.Count; i++)
        {
            mBuffList[i].RemoveFromParent(false);
            mBuffList[i].Dispose();
        }

        mBuffList.Clear();

        ClearHUDCompment(mBattleLT);
        ClearHUDCompment(mBattleCT);
        ClearHUDCompment(mBattleCB);
        ClearHUDCompment(mBattleRB);
        ClearHUDCompment(mBattleCB);

        if (mRelivePanel != null)
            mRelivePanel = null;

        mGuildSystem.OnRecvGuildReplicBattleInfo = null;

        base.Dispose();
    }

    /// <summary>
    /// The as-cast returns null when the named widget is missing or is not a UICompment.
    /// </summary>
    public UICompment BattleHUDGetUI(string name)
    {
        return mRoot.GetUI(name) as UICompment;
    }

    /// <summary>
    /// 清除HUD子控件
    /// </summary>
    /// <param name="ui"></param>
    public void ClearHUDCompment(MFUIFormBase ui)
    {
        if (ui != null)
        {
            ui.RemoveFromParent(true);
            ui.Dispose();
            ui = null;
        }
    }
    
    private void OnClickLook(DisplayNode sender)
    {
        if (mInput != null)
        {
            mInput.RequestZhanJi();
        }
    }

    /// <summary>
    /// 进入界面 读表显示指定模块 并初始化状态
    /// </summary>
    public void EnterBattleType(IInputHandler input)
    {
        mInput = input;

        LevelTypeCsv levelStyle = null;
        //本地调试，读不到玩法表数据
        if (ItemManager.getInstance.levelTypeMap == null)
        {
            levelStyle = new LevelTypeCsv();
            levelStyle.levelBattleAuto = 1;
            levelStyle.levelUiStyle = "0,0,2,0,0,1";
        }
        else
        {
            levelStyle = ItemManager.getInstance.levelTypeMap[(int)BattleAPI.CsvType];
        }

        if (BattleAPI.CsvType == BattleEnum.BattleType.YiVSYi)
            mLookBtn.Visible = true;

        // Each comma-separated value maps by position to a slot: 0 is LT, 1 is LC, 2 is CT, 3 is
        // CB, 4 is RT, and any later position is ignored. For "0,0,2,0,0,1", only position 2 is
        // above zero, so it creates MFUIBattleCT(2); the trailing 1 falls in position 5 and does
        // nothing. int.Parse throws if a value is not numeric.
        string[] list = levelStyle.levelUiStyle.Split(',');

        SetAutoBattle(BattleAPI.IsCanAuto);

        for (int i = 0; i < list.Length; i++)
        {
            int type = int.Parse(list[i]);

            // A value of 0 leaves the slot uncreated and its field null; a value above 0 is passed
            // to the constructor as that panel's type.
            if (type > 0)
            {
                switch (i)
                {
                    case 0:
                        mBattleLT = new MFUIBattleLT(type);
                        mRoot.AddChild(mBattleLT);
                        break;
                    case 1:
                        mBattleLC = new MFUIBattleLC(type);
                        mRoot.AddChild(mBattleLC);
                        break;
                    case 2:
                        mBattleCT = new MFUIBattleCT(type);
                        mBattleCT.mInput = input;
                        mRoot.AddChild(mBattleCT);
                        break;
                    case 3:
                        mBattleCB = new MFUIBattleCB(type);
                        mBattleCB.mInput = input;
                        mRoot.AddChild(mBattleCB);
                        break;
                    case 4:
                        mBattleRT = new MFUIBattleRT(type);
                        mBattleRT.mInput = input;
                        mRoot.AddChild(mBattleRT);
                        break;
                    default:
                        break;
                }
            }
        }
    }



    /// <summary>
    /// Per-frame tick; each helper throttles itself to one step per second on real time.
    /// </summary>
    protected override void Update(float delatTime)
    {
        UpdateTipsTime();
        UpdateBuffTime();
        UpdateType1CvsTime();
    }

    private void OnClickSet(DisplayNode sender)
    {
        // Pauses the battle before opening the options panel, which receives the same input
        // handler.
        BattleAPI.BattlePause(true);

        MFUIBattleOptions battleOptions = new MFUIBattleOptions();
        battleOptions.mInput = mInput;

        mRoot.AddChild(battleOptions);
        battleOptions.Show();
    }

    /// <summary>
    /// 显示战绩界面
    /// </summary>
    public void ShowRecord(List<BattleAchieve.ZhanJiPlayer> playerInfo)
    {
        // Creates the record panel lazily and reuses it, so repeated calls refresh the same panel
        // instead of stacking new ones.
        if (mRecordPanel == null)
        {
            mRecordPanel = new MFUIBattleRecord();
            this.mRoot.AddChild(mRecordPanel);
        }

        mRecordPanel.SetPlayerInfo(playerInfo);
        mRecordPanel.Show();
    }

    /// <summary>
    /// 设置倒计时
    /// </summary>
    public void SetLastTime(int time)
    {
        if (mTimeLb != null)
            mTimeLb.Text = CUtils.FormatTime(time, "mm:ss");
    }

    /// <summary>
    /// 回调公会战信息
    /// </summary>
    /// <param name="response"></param>
    private void OnGuildBattle(GuildReplicBattleResponse response)
    {
        if (mBattleLC != null)
        {
            mBattleLC.ShowGuildHurtInfo(response);
        }
    }

    /// <summary>
    /// 设置血量
    /// </summary>
    /// <param name="curHp"></param>
    /// <param name="totalHp"></param>
    public void SetHP(float curHp, float totalHp)
    {
        if (mHP != null)
            mHP.Percent = Mathf.Clamp01(curHp / totalHp);
    }

    /// <summary>
    /// 玩家头像
    /// </summary>
    public void SetHead()
    {
        //角色性别图片位置
        UEImageBox head = mRoot.GetUI("juese_head") as UEImageBox;
        // A prof value of 1 selects the sword avatar; every other value falls through to the
        // archer avatar.
        byte sex = GameData.Instance.m_Data_CharacterInfo.prof;

        if (sex == 1)
        {
            Image jianshi = MFUICommon.CreateImage("img_swordsavater", "/dynamic/zhandou/", ".png");
            head.SetImage(jianshi);
        }
        else
        {
            Image gongjianshou = MFUICommon.CreateImage("img_archeravater", "/dynamic/zhandou/", ".png");
            head.SetImage(gongjianshou);
        }
    }


    /// <summary>
    /// 设置自动战斗按键
    /// </summary>
    private void SetAutoBattle(int type)
    {
        // A type of 0 hides the button; any other value shows it.
        if (type == 0)
        {
            this.mAutoBtn.Visible = false;
        }
        else
        {
            this.mAutoBtn.Visible = true;
        }
    }

    public void OpenAutoBattle(bool isShow)
    {
        this.mAutoBtn.Visible = isShow;
    }

    /// <summary>
    /// Forces the toggle on and runs the touch handler, so this always turns auto battle on and
    /// shows its effect image.
    /// </summary>
    public void OnClickAutoBattle()
    {
        mAutoBtn.IsSelect = true;
        OnClickAutoBattle(mAutoBtn);
    }

    /// <summary>
    /// 自动战斗按键回调
    /// </summary>
    private void OnClickAutoBattle(DisplayNode sender)
    {
        // The toggle's current selection decides the mode: selected turns auto battle on and shows
        // the effect, unselected turns it off and hides it.
        UEToggleButton button = sender as UEToggleButton;

        if (button.IsSelect == true)
        {
            BattleAPI.BattleAuto(true);
            this.mAutoCPJ.Visible = true;
        }
        else
        {
            BattleAPI.BattleAuto(false);
            this.mAutoCPJ.Visible = false;
        }
    }

    /// <summary>
    /// 添加BuffList
    /// </summary>
    public void AddBuffer(int id, string icon, float time)
    {
        // Buffs without an icon are dropped before any lookup happens.
        if (string.IsNullOrEmpty(icon))
        {
            return;
        }

        BuffInfo info = new BuffInfo();
        info.id = id;
        info.icon = icon;
        info.time = time;

        // An id already on screen only has its remaining time refreshed, so duplicate ids never
        // create a second icon; the new info record is then unused.
        if (!FindBuffId(id, time))
        {
            // Each new buff is a visible clone of the hidden template canvas, carrying its
            // BuffInfo in UserData.
            UECanvas cvs = mBuffCvs.Clone() as UECanvas;
            cvs.Visible = true;
            UEImageBox buffImg = cvs.GetUI("Img_buff") as UEImageBox;
            buffImg.Visible = true;
            Image img = MFUICommon.CreateImage(icon, "/Icon/skill/", ".png");

            if (img != null)
            {
                buffImg.SetImage(img);
            }

            cvs.UserData = info;
            mBuffList.Add(cvs);
            mBuffListCvs.AddChild(cvs);
            SetBuffListSize();
        }
    }

    /// <summary>
    /// Linear search by id that also overwrites the matching buff's time, so a found id is
    /// refreshed as a side effect.
    /// </summary>
    private bool FindBuffId(int id, float time)
    {
        for (int i = 0; i < mBuffList.Count; i++)
        {
            UECanvas cvs = mBuffList[i];
            BuffInfo info = cvs.UserData as BuffInfo;

            if (info.id == id)
            {
                info.time = time;
                return true;
            }
        }

        return false;
    }

    private void UpdateBuffTime()
    {
        if (mBuffList.Count > 0)
        {
            // realtimeSinceStartup is not scaled by Time.timeScale, so buff countdowns keep
            // running while game time is slowed or paused.
            float tempTime = Time.realtimeSinceStartup;
            if (tempTime > mBuffLastTime + mUpdateInterval)
            {
                UpdateBuffList();
                mBuffLastTime = tempTime;
            }
        }
    }

    private void UpdateBuffList()
    {
        for (int i = 0; i < mBuffList.Count; i++)
        {
            BuffInfo info = mBuffList[i].UserData as BuffInfo;

            if (info != null)
            {
                // Each tick removes one second; the label is updated only while time stays above
                // 0.
                info.time--;

                if (info.time > 0)
                {
                    UELabel label = mBuffList[i].GetUI("Txt_time") as UELabel;
                    label.Text = info.time.ToString();
                }

                // Once three or fewer seconds remain, each tick starts a half-second fade.
                // BuffHideCallBack restores full alpha while time is still above 0, which makes
                // the icon blink on its last ticks; once time reaches 0 it removes the icon.
                if (info.time <= 3.0f)
                {
                    mBuffList[i].UserTag = i;
                    FadeAction fade = new FadeAction();
                    fade.TargetAlpha = 0.0f;
                    fade.Duration = 0.5f;
                    fade.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.BuffHideCallBack);
                    mBuffList[i].AddAction(fade);
                }
            }
        }
    }

    private void BuffHideCallBack(IActionCompment sender)
    {
        UECanvas cvs = sender as UECanvas;
        BuffInfo info = cvs.UserData as BuffInfo;

        // Time above 0 means the fade was only a warning blink, so the icon returns to full
        // opacity; otherwise it is removed and the remaining icons shift to close the gap.
        if (info.time > 0)
        {
            sender.Alpha = 1;
        }
        else
        {
            mBuffList.Remove(cvs);
            cvs.RemoveFromParent(true);
            SetBuffListSize();
        }
    }

    /// <summary>
    /// Places icons left to right by index. An icon that would pass the container's right edge
    /// drops to a second row, shifted left by the container width. For example, with 40-wide icons
    /// in a 200-wide container, index 4 stays at X=160, while index 5 would reach X=200 and so
    /// moves to X=0 on the second row.
    /// </summary>
    private void SetBuffListSize()
    {
        for (int i = 0; i < mBuffList.Count; i++)
        {
            mBuffList[i].X = mBuffList[i].Width * i;
            mBuffList[i].Y = 0;

            if (mBuffList[i].X + mBuffList[i].Width > mBuffListCvs.Width)
            {
                mBuffList[i].Y = mBuffList[i].Height;
                mBuffList[i].X = mBuffList[i].X - mBuffListCvs.Width;
            }
        }
    }

    private void UpdateTipsTime()
    {
        if (mBeginTips)
        {
            float nowTime = Time.realtimeSinceStartup;

            if (nowTime > mTipsLastTime + mUpdateInterval)
            {
                // The counter only runs after the pop-in animation ends; on the third tick, about
                // three seconds later, the tip starts fading.
                mTipsTime++;

                // ShowTips and HideCallBack stop the counter and reset it to zero.
                if (mTipsTime > 2)
                {
                    HideTips();
                }

                mTipsLastTime = nowTime;
            }
        }
    }

    /// <summary>
    /// 普通消息滚动条提示
    /// </summary>
    /// <param name="s"></param>
    public void ShowCommonTip(string s)
    {
        ShowTips(s);
    }

    /// <summary>
    /// 滚动条提示
    /// </summary>
    /// <param name="str"></param>
    public void ShowTips(string str)
    {
        // Restarting a tip stops and resets the hide counter, so a new tip gets its full display
        // time even if an earlier one was still showing.
        mTipsCvs.Visible = true;
        mBeginTips = false;
        mTipsTime = 0;
        // Routes the shared rich-text helper to the tip box before setting the text; the same
        // select-then-set order is used for every HTML box here.
        RichTextHtmlInstents.setUETextBoxHtml(mTipsHtml);
        RichTextHtmlInstents.SetHtmlRichText(str);
        mTipsHtml.Alpha = 1;
        // Centres the tip horizontally: the canvas sits at mid-root and the text is offset left by
        // half its laid-out width.
        mTipsCvs.X = mRoot.Width * 0.5f;
        mTipsHtml.X = -mTipsHtml.RichTextLayer.ContentWidth * 0.5f;
        // The tip pops from 0.1 to full scale over 0.4 seconds; ScaleCallBack starts the counter
        // when the pop ends.
        mTipsCvs.ScaleX = mTipsCvs.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1.0f;
        scale.ScaleY = 1.0f;
        scale.Duration = 0.4f;
        scale.TransitionsType = 6;
        scale.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.ScaleCallBack);
        mTipsCvs.AddAction(scale);
    }

    private void ScaleCallBack(IActionCompment sender)
    {
        mTipsLastTime = Time.realtimeSinceStartup;
        mBeginTips = true;
    }

    /// <summary>
    /// Fades only the text; HideCallBack then hides the whole tip canvas and resets the counter
    /// state.
    /// </summary>
    private void HideTips()
    {
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 0.0f;
        fade.Duration = 0.5f;
        fade.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.HideCallBack);
        mTipsHtml.AddAction(fade);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        mTipsCvs.Visible = false;
        mTipsTime = 0;
        mBeginTips = false;
    }

    /// <summary>
    /// 对话信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="str"></param>
    public void AddDialogInfo(int id, float x, float y, string str, bool isQipao)
    {
        // The id record and the cloned bubble are appended together, so both lists keep matching
        // indexes.
        DialogInfo info = new DialogInfo();
        info.id = id;
        info.str = str;

        mDialogInfoList.Add(info);
        UECanvas cvs = mDialogCvs.Clone() as UECanvas;

        SetDialogInfo(cvs, str, isQipao);

        mDialogCvsList.Add(cvs);
        mRoot.AddChild(cvs);

        // Positions the new bubble right away using the given screen coordinates.
        UpateDialogPos(id, x, y);
    }

    private void SetDialogInfo(UECanvas cvs, string str, bool isQipao)
    {
        cvs.Visible = true;

        UETextBoxHtml rich = cvs.GetUI("Txt_qipao") as UETextBoxHtml;
        rich.Visible = true;
        RichTextHtmlInstents.setUETextBoxHtml(rich);
        RichTextHtmlInstents.SetHtmlRichText(str);
        
        UEImageBox img = cvs.GetUI("Img_qipao") as UEImageBox;
        // Sizes the bubble to the laid-out text height: the background image gets 30 extra units
        // and the canvas 10, so the text must be set before this line.
        img.setSize(img.Width,rich.RichTextLayer.ContentHeight + 30);
        cvs.setSize(cvs.Width,rich.RichTextLayer.ContentHeight + 10);
    }

    /// <summary>
    /// Moves every bubble with this id. The global point is converted into root-local space, then
    /// the bubble is raised by its background height so its bottom edge sits at that point.
    /// </summary>
    public void UpateDialogPos(int id, float x, float y)
    {
        for (int i = 0; i < mDialogCvsList.Count; i++)
        {
            if (mDialogInfoList[i].id == id)
            {
                point.x = x;
                point.y = y;

                if (mRoot != null)
                {
                    point = mRoot.GlobalToLocal(point);
                }

                mDialogCvsList[i].X = point.x;
                mDialogCvsList[i].Y = point.y;

                UEImageBox img = mDialogCvsList[i].GetUI("Img_qipao") as UEImageBox;
                if (img != null)
                {
                    mDialogCvsList[i].Y -= img.Height;
                }
            }
        }
    }


    /// <summary>
    /// Removes the bubble from both parallel lists at the same index, which keeps them aligned.
    /// </summary>
    public void DeleteDialogInfo(int id)
    {
        for (int i = 0; i < mDialogInfoList.Count; i++)
        {
            if (mDialogInfoList[i].id == id)
            {
                mDialogInfoList.RemoveAt(i);
                mDialogCvsList[i].RemoveFromParent(true);
                mDialogCvsList.RemoveAt(i);
            }
        }
    }

    #region 复活界面
    public void ShowRelivePanel(int curNum, int totalNum, int itemId, int itemNum, int time)
    {
        // A new relive panel is built on each call with the current input handler and the given
        // resource values.
        mRelivePanel = new MFUIBattleRelive();
        mRelivePanel.mInput = mInput;
        mRelivePanel.SetReliveRes(curNum, totalNum, itemId, itemNum, time);
        mRoot.AddChild(mRelivePanel);
        mRelivePanel.Show();
    }

    public void ReliveSuccess(bool success)
    {
        if (mRelivePanel != null)
        {
            mRelivePanel.ReliveSuccess(success);
        }
    }

    public void Countdown(int index)
    {
        // Plays the countdown effect once from the given index; PlayCallback hides it again when
        // the animation finishes.
        UEImageBox eff = mRoot.GetUI("Eff_daojishi") as UEImageBox;
        eff.Visible = true;
        eff.PlayAnimate(index, 1, PlayCallback);
    }

    private void PlayCallback(IActionCompment callback)
    {
        UEImageBox eff = mRoot.GetUI("Eff_daojishi") as UEImageBox;
        eff.Visible = false;
    }

    /// <summary>
    /// num is a progress fraction, clamped to 0..1 for the gauge; the gauge hides again when num is
    /// exactly 1.
    /// </summary>
    public void SetEquipTime(float num)
    {
        UEGauge eff = (UEGauge)mRoot.GetUI("jianqujindu");
        eff.Visible = true;

        if (eff != null)
        {
            eff.Percent = Mathf.Clamp01(num);
        }

        if (num == 1)
        {
            eff.Visible = false;
        }
    }

    #endregion

    #region 战斗战报
    /// <summary>
    /// Sends a report string to one of five display styles. Types 2 and 3 toggle a fixed canvas,
    /// where close hides it. Type 1 fades the single shared canvas in. Types 4 and 5 clone a
    /// template, so several can be on screen at once.
    /// </summary>
    public void SetMsgInfo(int id, BattleTipShow.TipType type, string s, bool close)
    {
        switch (type)
        {
            case BattleTipShow.TipType.Target:
                SetType1Msg(s);
                break;
            case BattleTipShow.TipType.ZhongXia:
                SetType2Msg(s, !close);
                break;
            case BattleTipShow.TipType.ZhongShang:
                SetType3Msg(s, !close);
                break;
            case BattleTipShow.TipType.ZhongShan:
                SetType4Msg(s);
                break;
            case BattleTipShow.TipType.ShangPiao:
                SetType5Msg(s);
                break;
            default:
                break;
        }
    }

    private void SetType1Msg(string str)
    {
        // Type 1 reuses one canvas: it fades in over a second, stays for about two one-second
        // ticks, then fades out over a second.
        UECanvas cvs1 = mRoot.GetUI("Cvs_leixing1") as UECanvas;
        UETextBoxHtml html = cvs1.GetUI("Txt_neirong1") as UETextBoxHtml;
        SetHtml(html, str);
        cvs1.Visible = true;
        GradientShow(cvs1);
    }

    private void SetType2Msg(string str, bool isShow)
    {
        UECanvas cvs2 = mRoot.GetUI("Cvs_leixing2") as UECanvas;
        UETextBoxHtml html = cvs2.GetUI("Txt_neirong2") as UETextBoxHtml;
        SetHtml(html, str);
        cvs2.Visible = isShow;
    }

    private void SetType3Msg(string str, bool isShow)
    {
        UECanvas cvs3 = mRoot.GetUI("Cvs_leixing3") as UECanvas;
        UETextBoxHtml html = cvs3.GetUI("Txt_neirong3") as UETextBoxHtml;
        SetHtml(html, str);
        cvs3.Visible = isShow;
    }

    private void SetType4Msg(string str)
    {
        UECanvas temp = mRoot.GetUI("Cvs_leixing4") as UECanvas; 
        // The clone's UserTag of 3 sets how many fade-outs it plays before it is removed.
        UECanvas cvs4 = temp.Clone() as UECanvas;
        cvs4.Visible = true;
        cvs4.UserTag = 3;
        UETextBoxHtml html = cvs4.GetUI("Txt_neirong4") as UETextBoxHtml;
        SetHtml(html, str);
        mRoot.AddChild(cvs4);
        Twinkle(cvs4);
    }

    private void SetType5Msg(string str)
    { 
        UECanvas temp = mRoot.GetUI("Cvs_leixing5") as UECanvas; 
        // Each type-5 message is a fresh clone that floats upward while fading, then removes
        // itself.
        UECanvas cvs5 = temp.Clone() as UECanvas;
        cvs5.Visible = true;
        UETextBoxHtml html = cvs5.GetUI("Txt_neirong5") as UETextBoxHtml;
        SetHtml(html, str);
        mRoot.AddChild(cvs5);
        MoveCvs(cvs5);
    }

    private void SetHtml(UETextBoxHtml html,string str)
    {
        RichTextHtmlInstents.setUETextBoxHtml(html);
        RichTextHtmlInstents.SetHtmlRichText(str);
    }

    #region 一型战报动作
    private void UpdateType1CvsTime()
    {
        if (startType1)
        {
            float nowTime = Time.realtimeSinceStartup;

            if (nowTime > type1Time + mUpdateInterval)
            {
                type1LastTime++;

                // After the second tick following the fade-in, the fade-out starts and the counter
                // stops.
                if (type1LastTime == 2)
                {
                    UECanvas cvs1 = mRoot.GetUI("Cvs_leixing1") as UECanvas;
                    GradientHide(cvs1);
                    startType1 = false;
                }

                type1Time = nowTime;
            }
        }
    }

    private void GradientShow(UECanvas cvs)
    {
        // Starts from transparent so the fade-in runs fully even if the canvas was left
        // half-faded.
        cvs.Alpha = 0;
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 1.0f;
        fade.Duration = 1.0f;
        fade.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.OnGradientShowFinish);
        cvs.AddAction(fade);
    }

    private void OnGradientShowFinish(IActionCompment sender)
    {
        UECanvas cvs = sender as UECanvas;
        type1LastTime = 0;
        // The display timer starts only after the fade-in ends, so the text stays fully visible
        // for its whole count.
        startType1 = true;
    }

    private void GradientHide(UECanvas cvs)
    {
        // Sets full opacity before fading out, which gives the fade-out a fixed starting point.
        cvs.Alpha = 1;
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 0.0f;
        fade.Duration = 1.0f;
        fade.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.OnGradientHideFinish);
        cvs.AddAction(fade);
    }

    private void OnGradientHideFinish(IActionCompment sender)
    {
        UECanvas cvs = sender as UECanvas;
        cvs.Visible = false;
    }
    #endregion

    #region 四型战报动作

    /// <summary>
    /// One one-second fade to transparent; OnTwinkleFinish decides whether to repeat it.
    /// </summary>
    private void Twinkle(UECanvas cvs)
    {
        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 0.0f;
        fade.Duration = 1f;
        fade.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.OnTwinkleFinish);
        cvs.AddAction(fade);
    }

    private void OnTwinkleFinish(IActionCompment sender)
    {
        UECanvas cvs = sender as UECanvas;
        // Counts down the remaining fades. With a start of 3, the first two finishes restore alpha
        // and fade again, and the third removes the canvas.
        cvs.UserTag--;

        if (cvs.UserTag > 0)
        {
            cvs.Alpha = 1;
            Twinkle(cvs);
        }
        else
        {
            cvs.RemoveFromParent(true);
        }
    }
    #endregion

    #region 五型战报动作
    private void MoveCvs(UECanvas cvs)
    {
        // Moves the canvas up by its own height over one second while a parallel one-second fade
        // runs; the move's callback removes it.
        MoveAction move = new MoveAction();
        move.TargetX = cvs.X;
        move.TargetY = cvs.Y - cvs.Height;
        move.Duration = 1.0f;
        move.ActionFinishCallBack = new ActionBase.ActionFinishHandler(this.OnMoveFinish);
        cvs.AddAction(move);

        FadeAction fade = new FadeAction();
        fade.TargetAlpha = 0.0f;
        fade.Duration = 1.0f;
        cvs.AddAction(fade);
    }

    private void OnMoveFinish(IActionCompment sender)
    {
        UECanvas cvs = sender as UECanvas;
        cvs.RemoveFromParent(true);
    }
    #endregion
    #endregion
}
