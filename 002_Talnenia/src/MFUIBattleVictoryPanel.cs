/*
 * Shows the battle-victory result screen: it loads a layout from an XML file, binds its labels and
 * slides the player portrait in from the left. When that slide ends, per-frame updates count the
 * time, HP and batter scores up toward their targets, and the total label and a progress gauge
 * follow their sum. Once the sum reaches the target total, star effects play one after another. A
 * click after that point closes the panel and asks the battle system to leave the battle, while an
 * earlier click jumps every counter to its final value.
 */
using System;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Sound;
using CommonUI.Gemo;
using CommonUI.Action;

public class MFUIBattleVictoryPanel : MFUIFormBase
{

    private CommonUI.Layout.UILayout mMaskLayout;
    private float mMaskW;
    private float mMaskH;
    private float mMaskOffsetX;
    private float mMaskOffsetY;
    private UERoot mRoot;

    private UEImageBox mHead;
    private UELabel mTimeNum;
    private UELabel mTimeScore;
    private UELabel mHPNum;
    private UELabel mHPScore;
    private UELabel mBatterNum;
    private UELabel mBatterScore;
    private UELabel mTotalScore;
    private UELabel mExpNum;
    private UELabel mGoldNum;
    private enum NUM_TYPE
    {
        TIME,
        HP,
        BATTER,
        EXP,
        GOLD,
    }
    /// <summary>
    /// Running values shown while counting; SetBeatNum moves each one toward its matching target
    /// (mTime, mHP, mBatter, mExp, mGold) and stores it back here.
    /// </summary>
    private float mLastTime;
    private float mLastHP;
    private float mLastBatter;
    private float mLastExp;
    private float mLastGold;
    /// <summary>
    /// Set by OnFinish when the portrait slide ends and cleared when the total is reached; TimeTick
    /// only advances counters while it is true.
    /// </summary>
    private bool mBeginCount;
    /// <summary>
    /// Set once every star has played; TimeTick then counts whole seconds of real time into
    /// mLeaveTime.
    /// </summary>
    private bool mLeave;
    private float mLeaveTime=0f;
    private float mlastTime=0;
    private float mUpdateInterval = 1f;
    private float mTime;
    private float mHP;
    private int mBatter;
    private float mTotal;
    private float mExp;
    private float mGold;
    /// <summary>
    /// One-based index of the next star to play; it is raised after each star, and stars stop once
    /// it passes mStarNum.
    /// </summary>
    private int mIndex=1;
    private int mFullMarks;
    /// <summary>
    /// True from the first time the shown total equals mTotal; it blocks a second star sequence and
    /// lets a click close the panel.
    /// </summary>
    private bool mEnterFlop;
    private BattleBalanceSystem mSystem;
    private int mStarNum;

    public MFUIBattleVictoryPanel()
    {
        CreateMask();
        LoadFile();
    }
    
    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/zhandou_win.gui.xml");
        this.AddChild(mRoot);

        Init();
    }

    /// <summary>
    /// Sizes the mask to the screen times the largest stage scale and centres it: a 960-wide screen
    /// at scale 1.5 gives a 1440-wide mask with X offset (960 - 1440) * 0.5 = -240.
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
    
    /// <summary>
    /// The labels must be bound before InitData writes to them, and the gauge is emptied first.
    /// Touches pass through the light-ring canvas to the root's click handler. The portrait is
    /// img_man when prof is 1 and img_woman for any other value, and it starts at X = -500 so
    /// HeadMove can slide it in.
    /// </summary>
    public override void  Init()
    {
        UECanvas settleCvs = mRoot.GetUI("Cvs_jiesuan") as UECanvas;
        settleCvs.Enable = false;
        mSystem = GameSystem.GetGameSystem<BattleBalanceSystem>();
        mHead = mRoot.GetUI("Head") as UEImageBox;
        (mRoot.GetUI("Effect_guanglun") as UECanvas).TouchPassHere=true;
        (mRoot.GetUI("Effect_guanglun") as UECanvas).TouchStopHere = false;
        byte prof = GameData.Instance.m_Data_CharacterInfo.prof;
        string prfName = "img_zs";
        if(prof == 1)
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
            mHead.SetImage(img, null);
        }
        mHead.X = -500;
        mRoot.OnTouchClick = OnClickOpenFlop;
        mTimeNum = mRoot.GetUI("time") as UELabel;
        mTimeScore = mRoot.GetUI("time_fenshu") as UELabel;
        mHPNum = mRoot.GetUI("hp") as UELabel;
        mHPScore = mRoot.GetUI("hp_fenshu") as UELabel;
        mBatterNum = mRoot.GetUI("lianji") as UELabel;
        mBatterScore = mRoot.GetUI("lianji_fenshu") as UELabel;
        mTotalScore = mRoot.GetUI("zongfen") as UELabel;
        mExpNum = mRoot.GetUI("jingyanzhi") as UELabel;
        mGoldNum = mRoot.GetUI("jinbi") as UELabel;
        SetScoreProportion(0);
        InitData();
        base.Init();
    }

    public override void Draw(CommonUI.Display.Graphics g)
    {
       
    }
    
    public override void Dispose()
    {
        mRoot = null;
        mHead = null;

        mTimeNum = null;
        mTimeScore = null;

        mHPNum = null;
        mHPScore = null;

        mBatterNum = null;
        mBatterScore = null;

        mTotalScore = null;

        mExpNum = null;
        mGoldNum = null;

        mLastTime = 0;
        mLastHP = 0;
        mLastBatter = 0;
        mLastExp = 0;
        mLastGold = 0;
        mBeginCount = false;
        mlastTime = 0;
        mUpdateInterval = 1f;
        mTime = 0;
        mHP = 0;
        mBatter = 0;
        mTotal = 0;
        mExp = 0;
        mGold = 0;
        mFullMarks = 0;
        mSystem = null;
        base.Dispose();
    }

    /// <summary>
    /// The root starts at a tenth of its size and eases back to full scale over showDuration with
    /// an overshoot.
    /// </summary>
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

    /// <summary>
    /// Targets 888, 8888 and 88888 give mTotal = 98664. Exp and gold under 200 are written at once,
    /// and larger amounts are counted up by TimeTick. HeadMove is started last, so counting begins
    /// only after the data is set.
    /// </summary>
    private void InitData()
    {
        mStarNum = 3;
        mTimeNum.Text = 88 + "s";
        mHPNum.Text = 88 + "%";
        mBatterNum.Text = 88 + "";

        mTime = 888;
        mHP= 8888;
        mBatter = 88888;

        mTotal = mTime + mHP + mBatter;

        mExp = 8888;
        mGold = 8888;
        mFullMarks = 8888;

        if (mExp < 200)
        {
            SetExpNum((int)mExp);
        }
        if (mGold < 200)
        {
            SetGoldNum((int)mGold);
        }

        HeadMove();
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
        return 805371903u;
    }
    protected override void Update(float delatTime)
    {
        TimeTick();
    }
    
    /// <summary>
    /// Each frame adds beatNum / 1.5 per second, so any target takes about 1.5 seconds to reach.
    /// The total is refreshed from time, HP and batter only, not exp or gold. Because more starts
    /// at 0, any positive mTotal takes the sum branch.
    /// </summary>
    private void SetBeatNum(float lastNum,float beatNum,NUM_TYPE type)
    {
        if (lastNum < beatNum)
        {
            // Each frame adds beatNum / 1.5 per second of real time, so counting takes about 1.5
            // seconds; at 60 fps and a target of 888 the step is 888 / 90, about 9.87. The last
            // step can overshoot, and the next call snaps it back to the target.
            lastNum += beatNum / 1.5f * Time.unscaledDeltaTime;
        }
        else
        {
            lastNum = beatNum;
        }

        switch (type)
        {
            
            case NUM_TYPE.TIME:

                mLastTime = lastNum;
                SetTimeScore((int)lastNum);
                break;
            case NUM_TYPE.HP:

                	mLastHP = lastNum;
                SetHpScore((int)lastNum);
                    break;
            case NUM_TYPE.BATTER:
                
                mLastBatter = lastNum;
                SetBatterScore((int)lastNum);
                    break;
            case NUM_TYPE.EXP:

                mLastExp = lastNum;
                SetExpNum((int)lastNum);
                    break;
            case NUM_TYPE.GOLD:

                mLastGold = lastNum;
                SetGoldNum((int)lastNum);
                    break;
            default: break;
        }


        float more = 0;
        if(more < mTotal)
        {
            more = mLastTime + mLastHP + mLastBatter;
        }
        else
        {
            more = mTotal;
        }
        SetTotalScore((int)more);
    }

    private void TimeTick()
    {
       if(mBeginCount)
        {
            SetBeatNum(mLastTime, mTime, NUM_TYPE.TIME);
            SetBeatNum(mLastHP, mHP, NUM_TYPE.HP);
            SetBeatNum(mLastBatter, mBatter, NUM_TYPE.BATTER);

            if (mExp >= 200)
            {
                SetBeatNum(mLastExp, mExp, NUM_TYPE.EXP);
            }
            if (mGold >= 200)
            {
                SetBeatNum(mLastGold, mGold, NUM_TYPE.GOLD);
            }
        }


       if(mLeave)
        {
            float nowDateMilliseconds = Time.realtimeSinceStartup;
            // realtimeSinceStartup is in seconds, so with mUpdateInterval at 1, mLeaveTime rises
            // once per second; mlastTime starts at 0, so the first check usually fires at once.
            if (nowDateMilliseconds > mlastTime + mUpdateInterval)
            {
                mLeaveTime++;

                if (mLeaveTime > 3)
                {
                }

                mlastTime = nowDateMilliseconds;
            }
        }
    }

    #region 赋值
    private void SetTimeScore(int num)
    {
        mTimeScore.Text = num .ToString();
    }

    private void SetHpScore(int num)
    {
       
        mHPScore.Text =  num.ToString();
    }

    private void SetBatterScore(int num)
    {
        mBatterScore.Text = num.ToString();
    }

    /// <summary>
    /// The first time the total equals mTotal, counting stops and the stars start. The match is
    /// exact because each counter is snapped to its target once reached. The gauge shows num /
    /// mFullMarks, so 4444 / 8888 = 0.5, and it stays at 1 above mFullMarks.
    /// </summary>
    private void SetTotalScore(int num)
    {
        mTotalScore.Text = num.ToString();

        if (!mEnterFlop && mTotal == num)
        {
            PlayStarAin(mIndex);
            mBeginCount = false;
            mEnterFlop = true;
        }
        if(num > mFullMarks)
        {
            SetScoreProportion(1.0f);
        }
        else
        {
            float proportion = (float)num / mFullMarks;
            SetScoreProportion(proportion);
        }
    }

    /// <summary>
    /// Looks the gauge up by name on each call, skips it if it is absent, and clamps the value to
    /// 0..1.
    /// </summary>
    private void SetScoreProportion(float value)
    {
        UEGauge gauge = (UEGauge)mRoot.GetUI("Gg_jindu");
        if (gauge != null)
        {
            gauge.Percent = Mathf.Clamp01(value);
        }
        
    }

    private void SetExpNum(int num)
    {
        mExpNum.Text = num.ToString();
    }

    private void SetGoldNum(int num)
    {
        mGoldNum.Text = num.ToString();
    }
    /// <summary>
    /// Moves the portrait to (0, -220) over 1.5 seconds with a bounce; OnFinish then turns counting
    /// on.
    /// </summary>
    private void HeadMove()
    {
        MoveAction move = new MoveAction();
        move.TargetY = -220.0f;
        move.TargetX = 0.0f;
        move.Duration = 1.5f;
        move.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_BOUNCE;
        move.ActionFinishCallBack = OnFinish;
        mHead.AddAction(move);
    }
    #endregion


    #region 事件监听
    private void OnFinish(IActionCompment sender)
    {
        mBeginCount = true;

    }

    /// <summary>
    /// Stars chain through PlayCallback: with mStarNum 3, stars 1, 2 and 3 play in turn, and the
    /// call with index 4 sets mLeave instead.
    /// </summary>
    private void PlayStarAin(int index)
    {
        if (mIndex <= mStarNum)
        {
            SoundManager.GetInstance().PlaySound("s_starhit");

            UEImageBox starEffect = mRoot.GetUI("Effect_star" + index) as UEImageBox;
            starEffect.Visible = true;
            starEffect.PlayAnimate(0, 1, PlayCallback);
        }
        else
        {
            mLeave = true;
        }
    }

    private void PlayCallback(IActionCompment callback)
    {
        mIndex++;
        PlayStarAin(mIndex);
    }

    /// <summary>
    /// Copying the targets into the running values makes the next counting tick show the final
    /// numbers and reach the total. Once the total has been reached, this click closes the panel
    /// and requests the leave, even while stars are still playing.
    /// </summary>
    private void OnClickOpenFlop(DisplayNode sender)
    {
         mLastTime = mTime;
        mLastHP = mHP;
        mLastBatter = mBatter;
        mLastExp = mExp;
        mLastGold = mGold;
        if (mEnterFlop)
        {
            CloseSelf();
            GameSystem.GetGameSystem<BattleSystem>().RequestBattleLeave();
        }
    }

    #endregion
}
