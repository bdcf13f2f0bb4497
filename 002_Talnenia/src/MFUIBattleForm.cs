/*
 * Builds a battle HUD from a UI editor XML layout and pushes player, boss, teammate, skill and
 * item state onto its named child widgets through public setters that outside code calls. The
 * constructor loads the layout and runs Init, which offsets edge panels by the stage offsets,
 * hides optional widgets and wires touch handlers. EnterBattleType then enables controls or adds
 * the PVP or guard sub-panel according to BattleAPI.Type. Touch handlers forward actions to
 * mInput, so buttons do nothing until it is assigned. Update drives once-per-interval timers for
 * chat bubbles and the centered tip, refreshes teammate health bars and repeats a held attack.
 * Teammate rows and speech bubbles live in pairs of lists whose indices must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using CommonLang;
using CommonLang.Xml;
using CommonAI;
using CommonUI;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Layout;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.Display.Text;

/// <summary>
/// Its lifetime runs from LoadFile in the constructor to UnInit, which Dispose also calls.
/// </summary>
public class MFUIBattleForm : MFUIFormBaseHud
{
    /// <summary>
    /// FILE_HEAD and FILE_END wrap tip text in a font element so ShowTips can parse it as XML rich
    /// text; whatever sits between them must be valid XML content, or parsing throws.
    /// </summary>
    public string FILE_HEAD = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<font size=\"20\" color=\"ffd2b275\">";
    public string FILE_END = "</font>";
    private UERoot mRoot;
    /// <summary>
    /// Counts whole intervals since the tip finished scaling in; TimeTick starts hiding the tip
    /// once this exceeds 2, that is on the third tick.
    /// </summary>
    private int mTipsTime = 0;
    private bool mBeginTips = false;
    private float mTipsLastTime;
    private int mLastTime;
    /// <summary>
    /// Gates the chat-bubble countdown in TimeTick. AddTeamChat sets it, UpdateTeamChatCd clears it
    /// when no bubbles remain, and OnClickQuit clears it while the quit alert is open.
    /// </summary>
    private bool mBeginCount = true;
    /// <summary>
    /// Interval in seconds, compared against Time.realtimeSinceStartup, so these timers do not
    /// follow Time.timeScale.
    /// </summary>
    private float mUpdateInterval = 1.0f;
    /// <summary>
    /// Real time of the last chat countdown tick; this is a different field from mLastTime.
    /// </summary>
    private float mlastTime = 0;
    /// <summary>
    /// Hidden template row that AddTeam clones for each teammate.
    /// </summary>
    private UECanvas mTeamCvs;
    /// <summary>
    /// mTeamCvsList[i] is the on-screen row for mTeamInfoList[i]; AddTeam appends to both, and
    /// every lookup by index relies on this.
    /// </summary>
    private List<UECanvas> mTeamCvsList = new List<UECanvas>();
    private List<UnitCell> mTeamInfoList = new List<UnitCell>();
    /// <summary>
    /// Holds at most one entry per name, because AddTeamChat replaces an existing entry instead of
    /// adding another.
    /// </summary>
    private List<TeamChatInfo> mTeamChatList = new List<TeamChatInfo>();
    /// <summary>
    /// mDialogCvs[i] is the bubble for mDialogInfoList[i]. AddDialogInfo appends to both, and
    /// DeleteDialogInfo removes from both at the same index.
    /// </summary>
    private List<UECanvas> mDialogCvs = new List<UECanvas>();
    private List<DialogInfo> mDialogInfoList = new List<DialogInfo>();
    public MFUIBattlePVP mPVPPanel;
    public MFUIBattleGuard mGuardPanel;
    public MFUIBattleRelive mRelivePanel;
    /// <summary>
    /// Reused scratch point for the global-to-local conversion in UpateDialogPos.
    /// </summary>
    private CommonUI.Gemo.Point2D point = new Point2D(0, 0);
    /// <summary>
    /// True while an attack button is long-pressed; TimeTick then calls DoSkill(mIndex) on every
    /// frame until OnOutSkill clears it.
    /// </summary>
    private bool mStopSkill;
    private int mIndex;
    public IInputHandler mInput = null;
    /// <summary>
    /// Whether the auto-battle toggle may engage; SetAutoBattleState computes it and mTips holds
    /// the notice shown when it may not.
    /// </summary>
    private bool mIsOpen;
    private string mTips;
    /// <summary>
    /// Kill counter shown by SetMurlocDeathNum; UnInit resets it to zero.
    /// </summary>
    private int mNum;
	
    public MFUIBattleForm()
    {
        LoadFile();        
    }

    /// <summary>
    /// Init looks up every widget by name under mRoot, so the layout must be created and attached
    /// first.
    /// </summary>
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/UI_PVE.gui.xml") as UERoot;
        AddChild(mRoot);        
        Init();
    }
    /// <summary>
    /// Applies the stage offsets with the sign each canvas needs: minus X for Cvs_juese and
    /// TeamList, plus X for UI_R_T, Cvs_hp&amp;skill and Cvs_jineng, and minus or plus Y likewise.
    /// Then it hides the optional widgets and wires the handlers.
    /// </summary>
    public override void Init()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        UECanvas uiPlayer = mRoot.GetUI("Cvs_juese") as UECanvas;
        uiPlayer.X -= MFUISystem.UIStage.StageOffsetX;
        uiPlayer.Y -= MFUISystem.UIStage.StageOffsetY;
        
        UECanvas uiRight = mRoot.GetUI("UI_R_T") as UECanvas;
        uiRight.X += MFUISystem.UIStage.StageOffsetX;
        uiRight.Y -= MFUISystem.UIStage.StageOffsetY;

        UECanvas uiList = mRoot.GetUI("TeamList") as UECanvas;
        uiList.X -= MFUISystem.UIStage.StageOffsetX;
        uiList.Y -= MFUISystem.UIStage.StageOffsetY;
        uiList.TouchPassHere = true;

        UECanvas cvsBossHp = mRoot.GetUI("Cvs_bosshp") as UECanvas;
        cvsBossHp.Y -= MFUISystem.UIStage.StageOffsetY;
        cvsBossHp.Visible = false;

        UECanvas cvsPrompt = mRoot.GetUI("Cvs_shiqu") as UECanvas;
        cvsPrompt.Y += MFUISystem.UIStage.StageOffsetY;
        cvsPrompt.Visible = false;

        UECanvas cvsBlood = mRoot.GetUI("Cvs_hp&skill") as UECanvas;
        cvsBlood.X += MFUISystem.UIStage.StageOffsetX;

        UECanvas cvsSkill = mRoot.GetUI("Cvs_jineng") as UECanvas;
        cvsSkill.X += MFUISystem.UIStage.StageOffsetX;
        cvsSkill.Y += MFUISystem.UIStage.StageOffsetY;
        cvsSkill.Visible = false;

        // Setting both Enable=false and Disable=true leaves the exit button off; EnterBattleType
        // turns it back on for PVE, Guard and the P_ZC PVP type.
        UETextButton btnExit = mRoot.GetUI("Btn_getout") as UETextButton;
        btnExit.Enable = false;
        btnExit.Disable = true;
        btnExit.OnTouchClick = OnClickQuit;

        // The auto toggle starts unselected, and its handler is bound to touch begin rather than
        // click.
        UEToggleButton btnFight = mRoot.GetUI("Btn_zidong") as UEToggleButton;
        btnFight.IsSelect = false;
        btnFight.Visible = true;
        btnFight.OnTouchBegin = OnClickAutoBattle;
        mRoot.GetUI("Effect_zidong").Visible = false;

        mTeamCvs = mRoot.GetUI("Cvs_chengyuan") as UECanvas;
        mTeamCvs.Visible = false;
        UECanvas cvsOther = mRoot.GetUI("Cvs_qita") as UECanvas;
        cvsOther.TouchPassHere = true;
        
		mRoot.GetUI("Btn_shiqu").OnTouchClick = OnClickPickUp;
        mRoot.GetUI("Cvs_xueping").OnTouchClick = OnClickReply;
        mRoot.GetUI("Cvs_xueping").Visible = false;
        mRoot.GetUI("TeamList").Visible = false;

        UECanvas cvsNir = mRoot.GetUI("Cvs_bisha") as UECanvas;
        cvsNir.OnTouchClick = OnClickNirvana;
        cvsNir.Visible = false;
        // SetReplyTime(0) leaves the item cooldown gauge empty until a caller reports progress.
        SetHead();
        SetReplyTime(0);
    }
	
    /// <summary>
    /// Removes and disposes the sub-panels, the cloned team rows and the dialog bubbles, then sets
    /// the two canvas lists to null. After this the form is not reused.
    /// </summary>
    public override void UnInit()
    {
        if (mPVPPanel != null)
        {
            mPVPPanel.RemoveFromParent(false);
            mPVPPanel.Dispose();
            mPVPPanel = null;
        }

        if (mGuardPanel != null)
        {
            mGuardPanel.RemoveFromParent(false);
            mGuardPanel.Dispose();
            mGuardPanel = null;
        }

        if (mRelivePanel != null)
        {
            mRelivePanel.RemoveFromParent(false);
            mRelivePanel.Dispose();
            mRelivePanel = null;
        }

        if (mTeamCvsList != null)
        {
            for (int i = 0; i < mTeamCvsList.Count; ++i)
            {
                mTeamCvsList[i].RemoveFromParent(false);
                mTeamCvsList[i].Dispose();
            }
            mTeamCvsList.Clear();
            mTeamCvsList = null;
        }

		if(mDialogCvs!=null)
		{
			for(int i=0;i<mDialogCvs.Count;++i)
			{
				mDialogCvs[i].RemoveFromParent(false);
				mDialogCvs[i].Dispose();
			}
			mDialogCvs.Clear();
			mDialogCvs = null;
		}
        mInput = null;
        mNum = 0;
        base.UnInit();
    }

    /// <summary>
    /// UnInit runs first so the sub-panels and clones are released before the base class disposes.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();     
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    /// <summary>
    /// ClickQuitOk passes this same value to MFUIMgr.CloseUIPanel, which is how this form closes
    /// itself.
    /// </summary>
    public override uint GetID()
    {
        return 537395199u;
    }

    /// <summary>
    /// The parameter hides the field of the same name. Only a newly created PVP panel receives it;
    /// the form's own mInput is not set here. Sub-panels are created once, so repeated calls reuse
    /// them. TeamList is shown only for E3V0 and P3V3.
    /// </summary>
    public void EnterBattleType(IInputHandler mInput)
    {
        UECanvas cvsOther = mRoot.GetUI("Cvs_qita") as UECanvas;

        switch (BattleAPI.Type)
        {
            case BattleType.PVE:
                mRoot.GetUI("Btn_getout").Enable = true;
                mRoot.GetUI("Btn_getout").Disable = false;
                break;
            case BattleType.YuRen:
                mRoot.GetUI("Cvs_yuren").Visible = true;
                break;
            case BattleType.PVP:
                if (mPVPPanel == null)
                {
                    mPVPPanel = new MFUIBattlePVP();
                    mPVPPanel.mInput = mInput;
                    cvsOther.AddChild(mPVPPanel);
                }

                if (BattleAPI.PType == PVPType.E3V0 || BattleAPI.PType == PVPType.P3V3)
                {                    
                    mRoot.GetUI("TeamList").Visible = true;
                }
                else
                {
                    mRoot.GetUI("TeamList").Visible = false;
                }

                if (BattleAPI.PType == PVPType.P_ZC)
                {
                    mRoot.GetUI("Btn_getout").Enable = true;
                    mRoot.GetUI("Btn_getout").Disable = false;
                }
                break;
            case BattleType.Guard:
                mRoot.GetUI("Btn_getout").Enable = true;
                mRoot.GetUI("Btn_getout").Disable = false;

                if (mGuardPanel == null)
                {
                    mGuardPanel = new MFUIBattleGuard();
                    cvsOther.AddChild(mGuardPanel);
                }
            	break;
        }
    }

    /// <summary>
    /// num is a fill ratio. The gauge clamps it to 0..1, and Effect_bisha shows only when num is
    /// exactly 1. For example, 0.5 gives a half gauge with the effect hidden, and 1.3 gives a full
    /// gauge with the effect still hidden.
    /// </summary>
    public void SetNirvanaCD(float num)
    {
        UEImageBox effect = mRoot.GetUI("Effect_bisha") as UEImageBox;
        if (effect != null)
        {
            if (num == 1)
            {
                effect.Visible = true;                
                
            }
            else
            {
                effect.Visible = false;
            }
        }

        UEGauge nirvanaGauge = mRoot.GetUI("nuqi_jindu") as UEGauge;
        if (nirvanaGauge != null)
        {
            nirvanaGauge.GaugeType = UIGauge.GAUGE_TYPE.HORIZONTAL_RIGHT_TO_LEFT;
            nirvanaGauge.Percent = Mathf.Clamp01(num);
        }
    }

    /// <summary>
    /// A null or empty name leaves Cvs_bisha hidden. If the image from /Icon/ fails to load, the
    /// canvas is shown but keeps its previous icon.
    /// </summary>
    public void SetNirvanaIcon(string img)
    {
        if (!string.IsNullOrEmpty(img))
        {
            mRoot.GetUI("Cvs_bisha").Visible = true;
            UEImageBox icon = mRoot.GetUI("Icon_skill") as UEImageBox;
            CommonUI.Display.Image image = MFUICommon.CreateImage(img, "/Icon/", ".png");
            if (image != null)
            {
                icon.SetImage(image, null);
            }
        }
    }

    /// <summary>
    /// Index 5 matches the slot AddSkill routes to SetNirvanaIcon.
    /// </summary>
    private void OnClickNirvana(DisplayNode sender)
    {
        if (mInput != null)
        {
            mInput.DoSkill(5);
        }
    }

    /// <summary>
    /// num is clamped to 0..1 before it reaches the right-to-left gauge.
    /// </summary>
    public void SetReplyTime(float num)
    {
        UEGauge replyGauge = (UEGauge)mRoot.GetUI("lengque");
        replyGauge.GaugeType = UIGauge.GAUGE_TYPE.HORIZONTAL_RIGHT_TO_LEFT;
        if (replyGauge != null)
        {
            replyGauge.Percent = Mathf.Clamp01(num);
        }
    }

    /// <summary>
    /// A count of zero or less disables the item slot, but the label still shows the number; for
    /// example, 0 shows "0".
    /// </summary>
    public void SetReplyNum(int num)
    {
        if (num > 0)
        {
            mRoot.GetUI("Cvs_xueping").Disable = false;
        }
        else
        {
            mRoot.GetUI("Cvs_xueping").Disable = true;
        }
        
        UELabel no = mRoot.GetUI("Txt_number") as UELabel;
        no.Text = num.ToString();
    }

    /// <summary>
    /// Also makes Cvs_xueping visible, so the first call reveals the item slot that Init hid.
    /// </summary>
    public void SetReplyIcon(string img, int num)
    {
        mRoot.GetUI("Cvs_xueping").Visible = true;
        if (num > 0)
        {
            mRoot.GetUI("Cvs_xueping").Disable = false;
        }
        else
        {
            mRoot.GetUI("Cvs_xueping").Disable = true;
        }

        UEImageBox iconHp = mRoot.GetUI("img_hp") as UEImageBox;
        CommonUI.Display.Image image = MFUICommon.CreateImage(img, "/Icon/", ".png");
        if (image != null)
        {
            iconHp.SetImage(image, null);            
        }

        UELabel no = mRoot.GetUI("Txt_number") as UELabel;
        no.Text = num.ToString();
    }

    private void OnClickReply(DisplayNode sender)
    {
        if (mInput != null)
        {
            mInput.UseItem();
        }
    }

    /// <summary>
    /// The ratio is clamped; for example, 30 of 120 fills the gauge to 0.25.
    /// </summary>
    public void SetHP(float curHp, float totalHp)
    {
        UEGauge uiPlayerHp = (UEGauge)mRoot.GetUI("juese_hp");
        if (uiPlayerHp != null)
        {
            uiPlayerHp.Percent = Mathf.Clamp01(curHp / totalHp);
        }
    }
	
    /// <summary>
    /// PROF_SWORD gets the sword avatar, and every other profession value gets the archer avatar.
    /// </summary>
    public void SetHead()
    {
        UEImageBox iconHead = mRoot.GetUI("juese_head") as UEImageBox;
        byte prof = GameData.Instance.m_Data_CharacterInfo.prof;
        if (prof == (byte)ProfType.PROF_SWORD)
        {
            CommonUI.Display.Image image = MFUICommon.CreateImage("img_swordsavater", "/dynamic/zhandou/", ".png");
            iconHead.SetImage(image, null);
        }
        else
        {
            CommonUI.Display.Image image = MFUICommon.CreateImage("img_archeravater", "/dynamic/zhandou/", ".png");
            iconHead.SetImage(image, null);
        }
    }

    /// <summary>
    /// Acts only when Time.timeScale is exactly 1, and does nothing for the P_ZC PVP type.
    /// Otherwise it pauses the battle and stops the chat countdown before opening the confirm
    /// alert.
    /// </summary>
    private void OnClickQuit(DisplayNode sender)
    {
        if (Time.timeScale == 1.0f)
        {
            if (BattleAPI.PType == PVPType.P_ZC && BattleAPI.Type == BattleType.PVP)
            {
                return;
            }

            mBeginCount = false;
            BattleAPI.BattlePause(true);
            MFUIAlertManager.Instance.ShowAlert(string.Empty, 
                TextConstant.GetValue(TextConstantName.QUITSTAGE),
                TextConstant.GetValue(TextConstantName.BTN_COMFIRM), ClickQuitOk, 
                TextConstant.GetValue(TextConstantName.BTN_CANCEL), ClickQuitCancel, null,false);
        }
    }

    /// <summary>
    /// In PVP the battle is stopped through BattleAPI. Otherwise all alerts close, this form closes
    /// by its own ID and the battle system is asked to let the player leave.
    /// </summary>
    private void ClickQuitOk(MFUIAlertViewNew sender)
    {
        if (BattleAPI.Type == BattleType.PVP)
        {
            BattleAPI.BattleStop();
        }
        else
        {
            MFUIAlertManager.Instance.CloseAllAlertUI();
            MFUIMgr.CloseUIPanel(537395199u);
            GameSystem.GetGameSystem<BattleSystem>().RequestBattlePlayerLeave();           
        }
    }

    /// <summary>
    /// Resumes the battle that OnClickQuit paused.
    /// </summary>
    private void ClickQuitCancel(MFUIAlertViewNew sender)
    {
        BattleAPI.BattlePause(false);
    }

    /// <summary>
    /// In PVP the toggle is only hidden and mIsOpen is not touched. Otherwise, lv -1 with empty
    /// tips opens auto. With lv 10, a level-12 player opens it, while a level-8 player stays closed
    /// and gets the formatted level notice if no tips were given. Any non-empty tips with the
    /// requirement unmet keep it closed.
    /// </summary>
    public void SetAutoBattleState(int lv, string tips)
    {
        if (BattleAPI.Type == BattleType.PVP)
        {
            UEToggleButton btnAuto = mRoot.GetUI("Btn_zidong") as UEToggleButton;
            if (btnAuto != null)
            {
                btnAuto.Visible = false;
            }
        }
        else
        {
            mIsOpen = false;
            if (lv > -1)
            {
                if (GameData.Instance.m_Data_CharacterInfo.lvl >= lv)
                {
                    mIsOpen = true;
                }
                else if (string.IsNullOrEmpty(tips))
                {
                    tips = string.Format(TextConstant.GetValue(TextConstantName.BATTLEAUTO_LV), lv);
                }
            }

            if (!mIsOpen&&string.IsNullOrEmpty(tips))
            {
                mIsOpen = true;
            }

            mTips = tips;
        }
    }

    /// <summary>
    /// Follows the toggle's IsSelect as it reads when the touch begins. When auto is not open, it
    /// forces the toggle back off and shows mTips for 2 seconds.
    /// </summary>
    private void OnClickAutoBattle(DisplayNode sender)
    {
        UEToggleButton stby = sender as UEToggleButton;        
        if (mIsOpen)
        {
            if (stby.IsSelect)
            {
                BattleAPI.BattleAuto(true, false);
                mRoot.GetUI("Effect_zidong").Visible = true;
            }
            else
            {
                BattleAPI.BattleAuto(false, false);
                mRoot.GetUI("Effect_zidong").Visible = false;
            }
        }
        else
        {
            stby.IsSelect = false;
            MFUIAlertManager.Instance.ShowNotifyView(mTips,2f,null);
        }
    }
    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    /// <summary>
    /// For example, with an interval of 1.0, a last tick at 10.2 and a current time of 11.3, the
    /// chat countdown ticks. The tip counter advances the same way, and HideTips starts a
    /// 0.5-second fade that is shorter than the interval. Team health refreshes every frame while
    /// any teammate exists, and a held attack repeats every frame.
    /// </summary>
    private void TimeTick()
    {
        if (mBeginCount)
        {
            float realTime = Time.realtimeSinceStartup;
            if (realTime > mlastTime + mUpdateInterval)
            {
                UpdateTeamChatCd();
                mlastTime = realTime;
            }
        }

        if (mBeginTips)
        {
            float realTime1 = Time.realtimeSinceStartup;
            if (realTime1 > mTipsLastTime + mUpdateInterval)
            {
                mTipsTime++;
                if (mTipsTime > 2)
                {
                    HideTips();
                }
                
                mTipsLastTime = realTime1;
            }
        }

        if (mTeamInfoList.Count > 0)
        {
            UpdateTeamHp();
        }
        if (mStopSkill)
        {
            if (mInput != null)
            {
                mInput.DoSkill(mIndex);
            }
        }
    }

    /// <summary>
    /// CUtils.FormatTime renders time with the "mm:ss" pattern into UI_time.
    /// </summary>
    public void SetLastTime(int time)
    {
        UELabel uiTime = mRoot.GetUI("UI_time") as UELabel;
        if (uiTime != null)
        {
            uiTime.Text = CUtils.FormatTime(time, "mm:ss");
        }
    }

    /// <summary>
    /// The name argument is matched against PlayerUUID, not the unit name. Each bubble lasts 3
    /// countdown ticks. A second message from the same sender replaces the entry and restarts its 3
    /// ticks, and any message restarts the countdown loop.
    /// </summary>
    public void AddTeamChat(string name, string str)
    {
        TeamChatInfo info = new TeamChatInfo();
        info.name = name;
        info.cd = 3;
        info.str = str;
        SetTeamChatContents(name, str);
        if (mPVPPanel != null)
        {
            UnitCell unit = GetTeamInfo(name);
            if(unit != null)
            {
                mPVPPanel.UpdateChatInfo(unit.netData.UnitName, str);
            }            
        }

        mBeginCount = true;
        for (int i = 0; i < mTeamChatList.Count; ++i )
        {
            if (mTeamChatList[i].name == name)
            {
                mTeamChatList[i] = info;
                return;
            }
        }

        mTeamChatList.Add(info);
    }

    /// <summary>
    /// The row for a teammate is found at the same index in mTeamCvsList. The scroll rect is set to
    /// the talk canvas size to clip the text.
    /// </summary>
    private void SetTeamChatContents(string id, string str)
    {
        for (int i = 0; i < mTeamInfoList.Count; ++i )
        {
            if (mTeamInfoList[i].netData.PlayerUUID == id)
            {
                UECanvas cvsTalk = mTeamCvsList[i].GetUI("Cvs_talk") as UECanvas;
                cvsTalk.Visible = true;
                cvsTalk.ScrollRect = new Rectangle2D(cvsTalk.Width,cvsTalk.Height);
                UETextBox uiTalk = cvsTalk.GetUI("talk_neirong") as UETextBox;
                uiTalk.Text = str;
            }
        }
    }

    /// <summary>
    /// Each entry loses one per tick and is hidden and removed when it reaches 0, so a bubble added
    /// with cd 3 disappears on the third tick. The countdown switches itself off on the first tick
    /// that finds the list empty.
    /// </summary>
    private void UpdateTeamChatCd()
    {
        if (mTeamChatList.Count == 0)
        {
            mBeginCount = false;
        }

        for (int i = 0; i < mTeamChatList.Count; ++i )
        {
            mTeamChatList[i].cd--;
            if (mTeamChatList[i].cd == 0)
            {
                HideTeamChat(mTeamChatList[i].name);
                mTeamChatList.RemoveAt(i);                
            }
        }
    }

    private void HideTeamChat(string name)
    {
        for (int i = 0; i < mTeamInfoList.Count; ++i)
        {
            if (mTeamInfoList[i].netData.PlayerUUID == name)
            {
                UECanvas cvsTalk = mTeamCvsList[i].GetUI("Cvs_talk") as UECanvas;
                cvsTalk.Visible = false;
            }
        }
    }

    /// <summary>
    /// Linear search by PlayerUUID; returns the first match, or null if there is none.
    /// </summary>
    private UnitCell GetTeamInfo(string id)
    {
        for (int i = 0; i < mTeamInfoList.Count; ++i)
        {
            if (mTeamInfoList[i].netData.PlayerUUID == id)
            {
                return mTeamInfoList[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Clones the template, fills profession, name and level, and appends to both lists in the same
    /// order to keep indices aligned. It then restacks the rows and refreshes the health bars.
    /// </summary>
    public void AddTeam(UnitCell info)
    {
        UECanvas cvsList = mRoot.GetUI("TeamList") as UECanvas;
        UECanvas cvsTeam = mTeamCvs.Clone() as UECanvas;
        cvsTeam.Visible = true;
        cvsTeam.GetUI("Cvs_talk").Visible = false;
        SetTeamProf(cvsTeam, info.netData.UnitProf);
        SetTeamName(cvsTeam, info.netData.UnitName);
        SetTeamLv(cvsTeam, info.netData.UnitLvl);
        mTeamInfoList.Add(info);
        cvsList.AddChild((DisplayNode)cvsTeam);
        mTeamCvsList.Add(cvsTeam);
        SetTeamListPos();
        UpdateTeamHp();
    }

    /// <summary>
    /// PROF_SWORD gets the sword job icon, and every other value gets the archer one.
    /// </summary>
    private void SetTeamProf(UECanvas cvs, byte prof)
    {
        UEImageBox img = cvs.GetUI("dy_zhiye") as UEImageBox;
        if (prof == (byte)ProfType.PROF_SWORD)
        {
            CommonUI.Display.Image image = MFUICommon.CreateImage("img_jobsword", "/dynamic/zhandou/", ".png");
            img.SetImage(image, null);
        }
        else
        {
            CommonUI.Display.Image image = MFUICommon.CreateImage("img_jobarcher", "/dynamic/zhandou/", ".png");
            img.SetImage(image, null);
        }
    }

    /// <summary>
    /// For example, level 7 is shown as "LV.7".
    /// </summary>
    private void SetTeamLv(UECanvas cvs, int lv)
    {
        UELabel ddj = cvs.GetUI("dy_dengji") as UELabel;
        ddj.Text = "LV." + lv;
    }

    private void SetTeamName(UECanvas cvs, string name)
    {
        UELabel ddm = cvs.GetUI("dy_name") as UELabel;
        ddm.Text = name;
    }

    /// <summary>
    /// Matches rows by UnitCell.ID and updates every row that matches. While teammates exist,
    /// TimeTick's UpdateTeamHp rewrites these gauges from each UnitCell's CurBlood and TotalBlood
    /// on every frame.
    /// </summary>
    public void SetTeamHp(int id, float curBlood, float totalBlood)
    {
        for (int i = 0; i < mTeamInfoList.Count; ++i )
        {
            if (mTeamInfoList[i].ID == id)
            {
                UEGauge img = (UEGauge)mTeamCvsList[i].GetUI("duiyou_hp");
                img.Percent = Mathf.Clamp01(curBlood/totalBlood);
            }
        }
    }

    /// <summary>
    /// For example, a CurBlood of 450 with a TotalBlood of 600 sets the gauge to 0.75.
    /// </summary>
    private void UpdateTeamHp()
    {
        for (int i = 0; i < mTeamInfoList.Count; ++i)
        {
            UEGauge img = (UEGauge)mTeamCvsList[i].GetUI("duiyou_hp");
            img.Percent = Mathf.Clamp01(mTeamInfoList[i].CurBlood/mTeamInfoList[i].TotalBlood);
        }
    }

    /// <summary>
    /// Stacks rows by index; with a row height of 60, the rows sit at Y 0, 60 and 120.
    /// </summary>
    private void SetTeamListPos()
    {
        for (int i = 0; i < mTeamCvsList.Count; ++i )
        {
            mTeamCvsList[i].Y = mTeamCvsList[i].Height * i;  
        }
    }

    /// <summary>
    /// The relive panel is created once and reused. It is added under Cvs_qita on every call, then
    /// ShowLastTime receives all the arguments unchanged.
    /// </summary>
    public void ShowRelivePanel(int time, int cost, bool button, bool send, byte costType)
    {
        UECanvas cvsOther = mRoot.GetUI("Cvs_qita") as UECanvas;
        if (mRelivePanel == null)
        {
            mRelivePanel = new MFUIBattleRelive();
        }
        cvsOther.AddChild(mRelivePanel);
        mRelivePanel.ShowLastTime(time, cost, button, send, costType);
    }

    public void ShowCommonTip(string s)
    {
        ShowTips(s);
    }

    /// <summary>
    /// If parsing fails, an alert lists the exception details, and the scale-in still runs. The
    /// text box is centered on the canvas origin, and the canvas sits at half the root width. It
    /// scales from 0.1 to 1 over 0.4 seconds, and only when that finishes does ScaleCallBack start
    /// the hide countdown.
    /// </summary>
    public void ShowTips(string str)
    {
        UECanvas cvs = mRoot.GetUI("TipsCvs") as UECanvas;
        cvs.Visible = true;
        string txt = FILE_HEAD + str + FILE_END;
        UETextBoxHtml uiTemplate = mRoot.GetUI("Tips") as UETextBoxHtml;
        AttributedString formater = new AttributedString();

        try
        {
            XmlDocument document = XmlUtil.FromString(txt);
            formater.Append(UIEditor.Instance.DecodeAttributedString(document));
            uiTemplate.RichTextLayer.SetAnchor(RichTextAnchor.CENTER);
            uiTemplate.RichTextLayer.SetString(formater);
        }
        catch (System.Exception e)
        {
            string text = "[" + "InnerException:" + "]" + e.InnerException + "["+"Exception:"+"]" + e.Message + "[" + "Source:" + "]" + e.Source + "[" + "StackTrace:" + "]" + e.StackTrace;
            MFUIAlertManager.Instance.ShowAlert("PVPTips", text, "Ok", null, false);
        }
        
        uiTemplate.Alpha = 1;
        uiTemplate.X = -uiTemplate.Width * 0.5f;
        uiTemplate.Y = -uiTemplate.Height * 0.5f;
        cvs.X = mRoot.Width * 0.5f;
        cvs.ScaleX = cvs.ScaleY = 0.1f;

        ScaleAction sa = new ScaleAction();
        sa.ScaleX = 1f;
        sa.ScaleY = 1f;
        sa.Duration = 0.4f;
        sa.TransitionsType = 6;
        sa.ActionFinishCallBack = ScaleCallBack;
        cvs.AddAction(sa);
    }

    private void ScaleCallBack(IActionCompment sender)
    {
        mBeginTips = true;
    }

    /// <summary>
    /// Fades only the text box to alpha 0; ShowTips sets Alpha back to 1 for the next tip.
    /// </summary>
    private void HideTips()
    {
        UETextBoxHtml tips = mRoot.GetUI("Tips") as UETextBoxHtml;
        FadeAction sa = new FadeAction();
        sa.TargetAlpha = 0f;
        sa.Duration = 0.5f;
        sa.ActionFinishCallBack = HideCallBack;
        tips.AddAction(sa);
    }

    /// <summary>
    /// Hides the canvas and resets the counter and flag, so the next ShowTips starts its countdown
    /// from zero.
    /// </summary>
    protected override void HideCallBack(IActionCompment sender)
    {

        UECanvas cvs = mRoot.GetUI("TipsCvs") as UECanvas;
        cvs.Visible = false;
        mTipsTime = 0;
        mBeginTips = false;
    }

    /// <summary>
    /// The panel shows only while cur is above 0; at 0 it hides, even though the gauge and name are
    /// still written.
    /// </summary>
    public void SetBossHP(float cur, float total, string text)
    {
        if (cur > 0)
        {
            mRoot.GetUI("Cvs_bosshp").Visible = true;
        }
        else
        {
            mRoot.GetUI("Cvs_bosshp").Visible = false;
        }

        UEGauge bossHp = (UEGauge)mRoot.GetUI("jindu_bosshp");
        if (bossHp != null)
        {
            bossHp.Percent = Mathf.Clamp01(cur / total);
        }

        UELabel bossName = mRoot.GetUI("BOSS_name") as UELabel;
        bossName.Text = text;
    }

    /// <summary>
    /// Ids are not checked for duplicates, so UpateDialogPos moves every bubble that shares an id.
    /// Each bubble is a clone of Cvs_qipao, added straight under mRoot and positioned right away.
    /// </summary>
    public void AddDialogInfo(int id, float x, float y, string str, bool isQipao)
    {
        DialogInfo info = new DialogInfo();
        info.id = id;
        info.str = str;
        mDialogInfoList.Add(info);
        UECanvas cvs = mRoot.GetUI("Cvs_qipao").Clone() as UECanvas;
        SetDialogInfo(cvs, str, isQipao);
        mDialogCvs.Add(cvs);
        mRoot.AddChild((DisplayNode)cvs);
        UpateDialogPos(id, x, y);
    }

    /// <summary>
    /// str is inserted into an XML font element without a try block, so text that is not valid XML
    /// throws to the caller. With a bubble, content of 100x40 gives an image of 105x70 and a canvas
    /// of 100x50. Without one, the image is hidden and the canvas takes the content size.
    /// </summary>
    private void SetDialogInfo(UECanvas cvs, string str, bool isQipao)
    {
        string txt = "<font size='20' face='Helvetica' color='fffff000'>{0}</font>";
        cvs.Visible = true;
        UETextBoxHtml dialog = cvs.GetUI("Txt_qipao") as UETextBoxHtml;
        dialog.Visible = true;
        AttributedString formater = new AttributedString();
        XmlDocument document = XmlUtil.FromString(string.Format(txt, str));
        formater.Append(UIEditor.Instance.DecodeAttributedString(document));
        dialog.RichTextLayer.SetAnchor(RichTextAnchor.TOP);
        dialog.RichTextLayer.SetString(formater);
        UEImageBox img = cvs.GetUI("Img_qipao") as UEImageBox;
    
        if (isQipao)
        {
            img.setSize(dialog.RichTextLayer.ContentWidth + 5f, dialog.RichTextLayer.ContentHeight + 30f);

            cvs.setSize(dialog.RichTextLayer.ContentWidth, dialog.RichTextLayer.ContentHeight + 10);

        }
        else
        {
            img.Visible = false;
            cvs.setSize(dialog.RichTextLayer.ContentWidth, dialog.RichTextLayer.ContentHeight);
        }
    }

    /// <summary>
    /// x and y are global coordinates converted into mRoot's local space. The bubble's Y is then
    /// reduced by the Img_qipao height. The loop runs over mDialogCvs but reads ids from
    /// mDialogInfoList, which relies on the two lists staying aligned.
    /// </summary>
    public void UpateDialogPos(int id, float x, float y)
    {
        for (int i = 0; i < mDialogCvs.Count; ++i)
        {
            if (mDialogInfoList[i].id == id)
            {
                point.x = x;
                point.y = y;
                if(mRoot!=null)
                {
                    point = mRoot.GlobalToLocal(point);
                }
                mDialogCvs[i].X = point.x;
                mDialogCvs[i].Y = point.y;

	            
	            UEImageBox img = mDialogCvs[i].GetUI("Img_qipao") as UEImageBox;
	            if (img != null)
	            {
		            mDialogCvs[i].Y -= img.Height;
	            }
            }
        }
    }

    /// <summary>
    /// Removes the info and its canvas at the same index, so the two lists stay paired.
    /// </summary>
    public void DeleteDialogInfo(int id)
    {
        for (int i = 0; i < mDialogInfoList.Count; ++i )
        {
            if (mDialogInfoList[i].id == id)
            {
                mDialogInfoList.RemoveAt(i);
                mDialogCvs[i].RemoveFromParent(true);
                mDialogCvs.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Slot 5 goes to the special skill and slot 0 to the general attack. Any other index names its
    /// canvas directly; for example, 3 uses "Cvs_skill3". InitSkill prepares only slots 1 to 4.
    /// </summary>
    public void AddSkill(int index, string icon)
    {
        if (index == 5)
        {
            SetNirvanaIcon(icon);
            return;
        }
        else if(index == 0)
        {
            SetGeneralAttack(index);
            return;
        }
        UECanvas cvs = mRoot.GetUI("Cvs_skill" + index) as UECanvas;
        SetSkillIcon(cvs, index, icon);
    }

    public void UpdateSkillTime(int index, float time, float pct)
    {
        UECanvas cvs = mRoot.GetUI("Cvs_skill" + index) as UECanvas;
        SetSkillTime(cvs, time, pct);
    }

    /// <summary>
    /// Hides slots 1 to 4, empties their cooldown gauges and hides their numbers; AddSkill shows a
    /// slot again when it fills it.
    /// </summary>
    public void InitSkill()
    {
        for (int i = 1; i <= 4; ++i )
        {
            UECanvas cvs = mRoot.GetUI("Cvs_skill" + i) as UECanvas;
            cvs.Visible = false;
            UEGauge skillCd = cvs.GetUI("skill_lengque") as UEGauge;
            if (skillCd != null)
            {
                skillCd.GaugeType = UIGauge.GAUGE_TYPE.HORIZONTAL_RIGHT_TO_LEFT;
                skillCd.Percent = Mathf.Clamp01(0);
            }
            cvs.GetUI("number").Visible = false;
        }
    }
    /// <summary>
    /// Both attack buttons get the same tag and handlers. PROF_SWORD shows Btn_zspugong and
    /// PROF_ARCHER shows Btn_sspugong; any other value leaves both hidden. A long touch starts the
    /// per-frame repeat, and touch end or touch out stops it.
    /// </summary>
    private void SetGeneralAttack(int index)
    {
        UETextButton sspugong = mRoot.GetUI("Btn_sspugong") as UETextButton;
        sspugong.Visible = false;
        sspugong.UserTag = index;
        sspugong.TouchScale = 1.1f;
        sspugong.OnTouchClick = OnClickAttack;
        sspugong.OnLongTouch = OnLongSkill;
        sspugong.OnTouchEnd = OnOutSkill;
        sspugong.OnTouchOut = OnOutSkill;
        UETextButton zspugong = mRoot.GetUI("Btn_zspugong") as UETextButton;
        zspugong.Visible = false;
        zspugong.UserTag = index;
        zspugong.TouchScale = 1.1f;
        zspugong.OnTouchClick = OnClickAttack;
        zspugong.OnLongTouch = OnLongSkill;
        zspugong.OnTouchEnd = OnOutSkill;
        zspugong.OnTouchOut = OnOutSkill;
        byte prof = GameData.Instance.m_Data_CharacterInfo.prof;
        if (prof == (byte)ProfType.PROF_SWORD)
        {
            zspugong.Visible = true;
        }
        else if (prof == (byte)ProfType.PROF_ARCHER)
        {
            sspugong.Visible = true;
        }
    }

    /// <summary>
    /// The frame layout fills the first two button states and the icon layout the last two. If the
    /// icon fails to load, the button keeps its previous layout.
    /// </summary>
    private void SetSkillIcon(UECanvas cvs, int index, string icon)
    {
        cvs.Visible = true;
        UETextButton iconButton = cvs.GetUI("Btn_skill") as UETextButton;
        iconButton.TouchScale = 1.2f;
        iconButton.UserTag = index;
        iconButton.OnTouchClick = OnClickSkill;
        CommonUI.Display.Image image = MFUICommon.CreateImage(icon, "/Icon/", ".png");
	    CommonUI.Display.Image imageBg = MFUICommon.CreateImage("img_skillframe", "/dynamic/zhandou/", ".png");
        if (image != null)
        {
            UILayout layout = new UILayout(UILayoutStyle.Style._9D);
			layout.SetImage(imageBg,mUILayout.Style ,0, null);            
	        UILayout layout1 = new UILayout(UILayoutStyle.Style._9D);
	        layout1.SetImage(image, mUILayout.Style, 0, null);			
            iconButton.SetButtonLayout(layout, layout, layout1, layout1);
        }
    }

    /// <summary>
    /// The label shows the whole seconds plus one; for example, 2.4 shows "3" and 0.3 shows "1".
    /// Only exactly 0 hides the number, enables the button and plays the ready effect once, and
    /// PlayCallback hides the effect afterwards.
    /// </summary>
    private void SetSkillTime(UECanvas cvs, float time, float cd)
    {
        UEGauge skillCd = cvs.GetUI("skill_lengque") as UEGauge;
        if (skillCd != null)
        {
            skillCd.GaugeType = UIGauge.GAUGE_TYPE.HORIZONTAL_RIGHT_TO_LEFT;
            skillCd.Percent = Mathf.Clamp01(cd);
        }

        UELabel cdTime = cvs.GetUI("number") as UELabel;
        if (cdTime != null)
        {
            cdTime.Text = ((int)time + 1).ToString();
            UEImageBox img = cvs.GetUI("Effect_skill") as UEImageBox;
            UETextButton btn = cvs.GetUI("Btn_skill") as UETextButton;
            if (time == 0)
            {
                cdTime.Visible = false;
                img.Visible = true;                
                btn.Enable = true;
                img.PlayAnimate(0, 1, PlayCallback);
            }
            else
            {
                cdTime.Visible = true;
                btn.Enable = false;
            }
        }
    }

    private void PlayCallback(IActionCompment sender)
    {
        UEImageBox img = sender as UEImageBox;
        img.Visible = false;
    }

    /// <summary>
    /// UserTag holds the index SetGeneralAttack stored, which is 0 when AddSkill routes there.
    /// </summary>
    private void OnClickAttack(DisplayNode sender)
    {
        UETextButton icon = sender as UETextButton;
        int index = (int)icon.UserTag;
        if (mInput != null)
        {
            mInput.DoSkill(index);
        }
    }

    private void OnClickSkill(DisplayNode sender)
    {
        UETextButton icon = sender as UETextButton;
        int index = (int)icon.UserTag;
        if (mInput != null)
        {
            mInput.DoSkill(index);
        }
    }

    /// <summary>
    /// Records which button is held so TimeTick can repeat its skill every frame.
    /// </summary>
    private void OnLongSkill(DisplayNode sender)
    {
        UETextButton icon = sender as UETextButton;
        int index = (int)icon.UserTag;
        mIndex = index;
        mStopSkill = true;
    }

    /// <summary>
    /// Bound to both touch end and touch out, so sliding off the button also stops the repeat.
    /// </summary>
    private void OnOutSkill(DisplayNode sender)
    {
        mStopSkill = false;
    }

    /// <summary>
    /// Each call adds one to mNum and shows the running total on Img_jisha.
    /// </summary>
    public void SetMurlocDeathNum()
    {
        mNum++;
        UELabel jishaNum = mRoot.GetUI("Img_jisha") as UELabel;
        jishaNum.Text = mNum.ToString();
    }

    /// <summary>
    /// The gauge is shown while filling and hidden again when num is exactly 1.0.
    /// </summary>
    public void SetEquipTime(float num)
    {
        UEGauge equipCd = (UEGauge)mRoot.GetUI("jianqujindu");
        equipCd.Visible = true;
        if (equipCd != null)
        {
            equipCd.Percent = Mathf.Clamp01(num);
        }

        if (num == 1.0f)
        {
            equipCd.Visible = false;
        }
    }

    /// <summary>
    /// Showing or hiding the pick-up prompt always hides the jianqujindu gauge.
    /// </summary>
    public void ShowPickUp(bool active)
    {
        mRoot.GetUI("Cvs_shiqu").Visible = active;
        mRoot.GetUI("jianqujindu").Visible = false;
    }

    private void OnClickPickUp(DisplayNode sender)
    {
        if (mInput != null)
        {
        }
    }

}
