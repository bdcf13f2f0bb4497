/*
 * Shows the melee result screen. It builds a full-screen mask that Draw renders behind the layout,
 * loads the layout from an XML file and wires its back button to close the panel and request
 * leaving the battle. Once mBeginCount is set, the kill, hit and gold labels count up each frame
 * toward mKill, mHit and mGold. OnFinish sets that flag when the portrait slide started by
 * SetHeadImg ends, and it also writes the four murloc counts at once. Labels are looked up by name
 * on every write rather than cached.
 */
using System;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Action;

public class MFUIMeleeBalancePanel : MFUIFormBase
{

    private CommonUI.Layout.UILayout mMaskLayout;
    private float mMaskW;
    private float mMaskH;
    private float mMaskOffsetX;
    private float mMaskOffsetY;
    private UERoot mRoot;

    
    private enum NUM_TYPE
    {
        KILL,
        HIT,
        GOLD,
    }

    /// <summary>
    /// Running values; SetBeatNum moves each one toward its target and stores it back.
    /// </summary>
    private float mLastKill;
    private float mLastHit;
    private float mLastGold;

    /// <summary>
    /// Set by OnFinish and cleared only in Dispose, so after a counter reaches its target, every
    /// later frame rewrites that same value.
    /// </summary>
    private bool mBeginCount;
    private bool mLeave;
    private float mLeaveTime = 0f;
    private float mlastTime = 0;
    
    private float mUpdateInterval = 1f;


    private float mKill;
    private float mHit;
    private float mGold;

    private float mSmallMurloc;
    private float mBigMurloc;
    private float mMiddleMurloc;
    private float mGoldMurloc;
    private BattleBalanceSystem mSystem;    

    public MFUIMeleeBalancePanel()
    {
        CreateMask();
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/yuren/yurenjiesuan.gui.xml");
        this.AddChild(mRoot);

        Init();
    }

    /// <summary>
    /// Same sizing as the victory panel: the screen times the largest stage scale, offset by half
    /// the difference so the mask stays centred.
    /// </summary>
    private void CreateMask()
    {
        mMaskLayout = new CommonUI.Layout.UILayout(CommonUI.Layout.UILayoutStyle.Style.UILAYOUT_IMAGEMIDDLE);
        mMaskLayout.Color = TextConstant.TIPS_MASK_COLOR;
        CommonUI.Display.Image img = MFUICommon.CreateImage("bg_common_inner_C", "/static/", ".png");
        if (img != null)
        {
            mMaskLayout.SetImage(img, CommonUI.Layout.UILayoutStyle.Style.UILAYOUT_NINEBOX, 10 + 10, null);
        }

        mMaskW = MFUISystem.UIStage.SCREEN_WIDTH * MFUISystem.UIStage.GetMaxStageScale();
        mMaskH = MFUISystem.UIStage.SCREEN_HEIGHT * MFUISystem.UIStage.GetMaxStageScale();
        mMaskOffsetX = (MFUISystem.UIStage.SCREEN_WIDTH - mMaskW) * 0.5f;
        mMaskOffsetY = (MFUISystem.UIStage.SCREEN_HEIGHT - mMaskH) * 0.5f;
    }
    
    public override void  Init()
    {
        mSystem = GameSystem.GetGameSystem<BattleBalanceSystem>();
        mRoot.GetUI("Btn_back").OnTouchClick = OnClickClose;
        base.Init();
    }

    /// <summary>
    /// The offset is negative when the scale exceeds 1, shifting the oversized mask so it stays
    /// centred. Popping the transform keeps that shift out of later drawing.
    /// </summary>
    public override void Draw(CommonUI.Display.Graphics g)
    {
        if (mMaskLayout != null)
        {
            g.pushTransform();
            
            g.translate(mMaskOffsetX, mMaskOffsetY);
            mMaskLayout.Render(g, mMaskW, mMaskH);
            g.popTransform();
        }
    }
    
    /// <summary>
    /// Clears the root, the system reference and the gold counting state before the base class
    /// disposes.
    /// </summary>
    public override void Dispose()
    {
        mRoot = null;
        mLastGold = 0;
        mBeginCount = false;
        mlastTime = 0;
        mUpdateInterval = 1f;
        mGold = 0;
        mSystem = null;
        base.Dispose();
    }

    public override void Show()
    {
        this.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleAction = new ScaleAction();
        scaleAction.ScaleX = 1.0f;
        scaleAction.ScaleY = 1.0f;
        scaleAction.Duration = showDuration;
        scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_BACK;
        mRoot.AddAction(scaleAction);

    }
    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }
    public override uint GetID()
    {
        return MFUIConstant.UI_ID_MeleeBalancePanel;
    }
    protected override void Update(float delatTime)
    {
        TimeTick();
    }
    
    /// <summary>
    /// This panel keeps no total, so each call only updates the chosen counter and its label; each
    /// target takes about 1.5 seconds to reach.
    /// </summary>
    private void SetBeatNum(float lastNum,float beatNum,NUM_TYPE type)
    {
        if (lastNum < beatNum)
        {
            // Same step as the victory panel: about 1.5 seconds of real time to reach the target,
            // with any overshoot snapped back on the next call.
            lastNum += beatNum / 1.5f * Time.unscaledDeltaTime;
        }
        else
        {
            lastNum = beatNum;
        }

        switch (type)
        {
            
            case NUM_TYPE.KILL:

                mLastKill = lastNum;
                SetKillNum((int)lastNum);
                break;
            case NUM_TYPE.HIT:

                mLastHit = lastNum;
                SetHitNum((int)lastNum);
                    break;

            case NUM_TYPE.GOLD:

                mLastGold = lastNum;
                SetGoldNum((int)lastNum);
                    break;
            default: break;
        }

    }

    /// <summary>
    /// All three counters advance in the same frame, so they start together and finish at about the
    /// same time.
    /// </summary>
    private void TimeTick()
    {
       if(mBeginCount)
        {
            SetBeatNum(mLastKill, mKill, NUM_TYPE.KILL);
            SetBeatNum(mLastHit, mHit, NUM_TYPE.HIT);
            SetBeatNum(mLastGold, mGold, NUM_TYPE.GOLD);
        }

    }

    #region 赋值
    /// <summary>
    /// Each setter finds its label by name and casts it on every call; the caller has already
    /// truncated the value to int.
    /// </summary>
    private void SetKillNum(int num)
    {
        UELabel label = mRoot.GetUI("jisha") as UELabel;
        label.Text = num.ToString();
    }

    private void SetHitNum(int num)
    {
        UELabel label = mRoot.GetUI("lianji") as UELabel;
        label.Text = num.ToString();
    }
    private void SetGoldNum(int num)
    {
        UELabel label = mRoot.GetUI("jinbi") as UELabel;
        label.Text = num.ToString();
    }

    private void SetGoldMurlocNum(int num)
    {
        UELabel label = mRoot.GetUI("huangjin") as UELabel;
        label.Text = num.ToString();
    }
    private void SetBigMurlocNum(int num)
    {
        UELabel label = mRoot.GetUI("da") as UELabel;
        label.Text = num.ToString();
    }
    private void SetMiddleMurlocNum(int num)
    {
        UELabel label = mRoot.GetUI("zhong") as UELabel;
        label.Text = num.ToString();
    }
    private void SetSmallMurlocNum(int num)
    {
        UELabel label = mRoot.GetUI("xiao") as UELabel;
        label.Text = num.ToString();
    }

    /// <summary>
    /// Portrait choice matches the victory panel: img_man when prof is 1 and img_woman otherwise.
    /// The light-ring canvas lets touches pass through, and the portrait starts at X = -500 before
    /// HeadMove slides it in.
    /// </summary>
    private void SetHeadImg()
    {
        UEImageBox head = mRoot.GetUI("Head") as UEImageBox;
        (mRoot.GetUI("Effect_guanglun") as UECanvas).TouchPassHere = true;
        (mRoot.GetUI("Effect_guanglun") as UECanvas).TouchStopHere = false;
        byte prof = GameData.Instance.m_Data_CharacterInfo.prof;
        string prfName = "img_zs";
        if (prof == 1)
        {
            prfName = "img_man";
        }
        else
        {
            prfName = "img_woman";
        }
        CommonUI.Display.Image img = MFUICommon.CreateImage(prfName, "/dynamic/zhandou/", ".png");
        if (img != null)
        {
            head.SetImage(img, null);
        }
        head.X = -500;
        HeadMove(head);
        
    }

    /// <summary>
    /// Moves the given box to (0, -220) over 1.5 seconds with a bounce and calls OnFinish when it
    /// lands.
    /// </summary>
    private void HeadMove(UEImageBox img)
    {
        MoveAction move = new MoveAction();
        move.TargetY = -220.0f;
        move.TargetX = 0.0f;
        move.Duration = 1.5f;
        move.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_BOUNCE;
        move.ActionFinishCallBack = OnFinish;
        img.AddAction(move);
    }
    #endregion


    #region 事件监听
    /// <summary>
    /// Starts the count-up and writes the four murloc counts directly, without animation.
    /// </summary>
    private void OnFinish(IActionCompment sender)
    {
        mBeginCount = true;
        SetMiddleMurlocNum((int)mMiddleMurloc);
        SetSmallMurlocNum((int)mSmallMurloc);
        SetGoldMurlocNum((int)mGoldMurloc);
        SetBigMurlocNum((int)mBigMurloc);
    }


    /// <summary>
    /// Closes the panel first, then asks the battle system, reached through GameSystem.GetInstance,
    /// to leave the battle.
    /// </summary>
    private void OnClickClose(DisplayNode sender)
    {
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }
    #endregion
}
