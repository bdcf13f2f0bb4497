/*
 * Shows the PVE battle result. The base constructor first fetches the battle result system; this
 * constructor then loads the layout and looks up its widgets, and only after that calls Init,
 * which hands the panel to that system. On a win, InitData works out three star conditions and
 * starts a chain of callbacks. The head image slides in, then each condition plays its achieved
 * effect or shows its not-achieved image, then the stars animate one by one, and only after the
 * last star does a click count. A loss shows the lose canvas and accepts clicks at once. A click
 * either opens the card panel or closes the panel and leaves the battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using CommonLang;

public class MFUIBR_PVE_WIN : MFUIBattleResultPanel
{
    private const int STARCOUNT = 3;

    private const float SCORETIME = 2f;

    private const string STARSOUND = "s_starhit";

    private const string HEADPATH = "/dynamic/zhandou/";

    private const string HEAD_BOY = "img_man";

    private const string HEAD_GIRL = "img_woman";

    private const string ROOT = "/ui_edit/xml/guanqia/ui_score.gui.xml";

    private const string CANVAS = "Cvs_jiesuan";

    private const string CANVAS_EFFECT = "Effect_guanglun";

    private const string CANVAS_LOSE = "Cvs_lose";

    private const string CPJ_LOSE = "Img_lose";

    private const string IMG_HEAD = "Head";

    private const string IMG_STAR = "Effect_star";

    private const string LABEL_TARGET = "Txt_tiaojian1";

    private const string LABEL_HP = "Txt_tiaojian2";

    private const string LABEL_TIME = "Txt_tiaojian3";

    private const string EFFECT_TARGET = "Img_dacheng1";

    private const string EFFECT_HP = "Img_dacheng2";

    private const string EFFECT_TIME = "Img_dacheng3";

    private const string IMG_TARGET = "Img_weidacheng1";

    private const string IMG_HP = "Img_weidacheng2";

    private const string IMG_TIME = "Img_weidacheng3";

    private const string LABEL_EXP = "Txt_num1";

    private const string LABEL_GOLD = "Txt_num2";

    /// <summary>
    /// Card panel. Its DoClose event is wired to CloseCard, and it is attached to the root only
    /// when a click opens it.
    /// </summary>
    private TALMERA.MFUIBR_PVE_Card mCard;

    private UECanvas mCanvas;

    private UECanvas mCanvas_Lose;

    private UECanvas mCanvas_Effect;

    private UEImageBox mCPJ_Lose;

    private UEImageBox mImg_Head;

    private List<UEImageBox> mStars;

    private UELabel mLabel_Target;

    private UELabel mLabel_HP;

    private UELabel mLabel_Time;

    private UEImageBox mEffect_Target;

    private UEImageBox mEffect_HP;

    private UEImageBox mEffect_Time;

    private UEImageBox mImg_Target;

    private UEImageBox mImg_HP;

    private UEImageBox mImg_Time;

    private UELabel mLabel_Exp;

    private UELabel mLabel_Gold;

    /// <summary>
    /// Set when the result animation chain ends, or at once on a loss. It only gates opening the
    /// card panel.
    /// </summary>
    private bool IsCanClick = false;

    private BRD_PVE mData;

    /// <summary>
    /// Number of star animations already started; it also names the next star widget, Effect_star1
    /// to Effect_star3.
    /// </summary>
    private int mStarIndex = 0;

    private byte mProf;

    /// <summary>
    /// The three star conditions computed in InitData; each one selects the achieved or
    /// not-achieved branch of the chain.
    /// </summary>
    private bool IsTarget = false;

    private bool IsHP = false;

    private bool IsTime = false;

    private float mPercentMax = 1f;

    public MFUIBR_PVE_WIN() : base()
    {
        LoadFile();
        Init();
    }

    /// <summary>
    /// Also disposes the card panel created in FindCompment.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        mCard.Dispose();
    }

    protected override void Update(float delatTime)
    {
        base.Update(delatTime);
    }

    public override uint GetID()
    {
        return 805371903u;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    public override bool IsDynamicUI()
    {
        return base.IsDynamicUI();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(ROOT);
        AddChild(mRoot);
        FindCompment();
    }

    protected override void FindCompment()
    {
        mCard = new TALMERA.MFUIBR_PVE_Card();
        mCard.DoClose += CloseCard;
        mRoot.OnTouchClick = OnClose_Click;
        mCanvas = mRoot.GetUI(CANVAS) as UECanvas;
        // Both canvases start disabled here; InitData then switches their Visible flags for a win
        // or a loss.
        mCanvas.Enable = false;
        mCanvas_Lose = mRoot.GetUI(CANVAS_LOSE) as UECanvas;
        mCanvas_Lose.Enable = false;
        mCPJ_Lose = mRoot.GetUI(CPJ_LOSE) as UEImageBox;
        mCanvas_Effect = mRoot.GetUI(CANVAS_EFFECT) as UECanvas;
        mImg_Head = mRoot.GetUI(IMG_HEAD) as UEImageBox;
        mStars = new List<UEImageBox>();
        // Star widgets are named with a 1-based suffix, from Effect_star1 to Effect_star3.
        for (int i = 0; i < STARCOUNT; i++)
        {
            UEImageBox img = mRoot.GetUI(IMG_STAR + (i + 1)) as UEImageBox;
            mStars.Add(img);
        }

        mLabel_Target = mRoot.GetUI(LABEL_TARGET) as UELabel;
        mLabel_HP = mRoot.GetUI(LABEL_HP) as UELabel;
        mLabel_Time = mRoot.GetUI(LABEL_TIME) as UELabel;

        mEffect_Target = mRoot.GetUI(EFFECT_TARGET) as UEImageBox;
        mEffect_Time = mRoot.GetUI(EFFECT_TIME) as UEImageBox;
        mEffect_HP = mRoot.GetUI(EFFECT_HP) as UEImageBox;

        mImg_Target = mRoot.GetUI(IMG_TARGET) as UEImageBox;
        mImg_Time = mRoot.GetUI(IMG_TIME) as UEImageBox;
        mImg_HP = mRoot.GetUI(IMG_HP) as UEImageBox;

        mLabel_Exp = mRoot.GetUI(LABEL_EXP) as UELabel;
        mLabel_Gold = mRoot.GetUI(LABEL_GOLD) as UELabel;
    }

    public void InitData(BRD_PVE data)
    {
        // Resets Unity's global time scale to 1 before any result animation starts.
        Time.timeScale = 1f;
        mData = data;
        if (mData.IsSucess)
        {
            mCanvas.Visible = true;
            mCanvas_Lose.Visible = false;
            IsCanClick = false;
            mStarIndex = 0;
            if (GameSystem.GetGameSystem<BattleSystem>().battleInit != null)
            {
                if (!string.IsNullOrEmpty(GameSystem.GetGameSystem<BattleSystem>().battleInit.BattleTarget))
                {
                    mLabel_Target.Text = GameSystem.GetGameSystem<BattleSystem>().battleInit.BattleTarget;
                }
                // The target condition counts as met whenever battle init data exists, whether or
                // not it carries target text.
                IsTarget = true;
                if (ItemManager.getInstance.mathConfigMap.getValue("levelScoreHpFix1", "mathConfigMap") != null)
                {
                    int hp = ItemManager.getInstance.mathConfigMap.getValue("levelScoreHpFix1", "mathConfigMap").mathConfigValue;
                    // Met only when remaining HP is strictly above the configured threshold. The
                    // label shows that threshold through entry 2 of levelStarDesc.
                    IsHP = mData.HP > hp;
                    if (ItemManager.getInstance.gameDictMap.getValue("levelStarDesc", "gameDictMap1") != null)
                    {
                        string val = ItemManager.getInstance.gameDictMap.getValue("levelStarDesc", "gameDictMap1").getValue(2, "gameDictMap2");
                        if (!string.IsNullOrEmpty(val))
                        {
                            mLabel_HP.Text = string.Format(val, hp);
                        }
                    }
                }
                if (GameSystem.GetGameSystem<BattleSystem>().battleInit.Configs != null)
                {
                    int max = GameSystem.GetGameSystem<BattleSystem>().battleInit.Configs.MaxScore;
                    if (max > 0 && ItemManager.getInstance.mathConfigMap.getValue("levelScoreTimeFix1", "mathConfigMap") != null)
                    {
                        int time = ItemManager.getInstance.mathConfigMap.getValue("levelScoreTimeFix1", "mathConfigMap").mathConfigValue;
                        if (time > 0)
                        {
                            // Derives the time limit from the level's max score using integer
                            // division. With max 1600 and a divisor of 20, 180 - 600 / 20 = 150,
                            // so a battle time of 150 or less meets the condition.
                            int l = 180 - (max - 1000) / time;
                            IsTime = l >= mData.Time;
                            if (ItemManager.getInstance.gameDictMap.getValue("levelStarDesc", "gameDictMap1") != null)
                            {
                                string val = ItemManager.getInstance.gameDictMap.getValue("levelStarDesc", "gameDictMap1").getValue(3, "gameDictMap2");
                                if (!string.IsNullOrEmpty(val))
                                {
                                    mLabel_Time.Text = string.Format(val, l);
                                }
                            }
                        }
                    }
                }
            }
            // Resets the three condition rows to hidden markers and gray text before the chain
            // colours them.
            InitUI();
            InitHead();
        }
        else
        {
            // On a loss the star chain never runs, so clicks are enabled right away.
            IsCanClick = true;
            mCanvas.Visible = false;
            mCanvas_Lose.Visible = true;
            mCPJ_Lose.PlayAnimate(0, 1, null);
        }
    }

    public void InitCard(BRD_PVE data)
    {
        mCard.UpDateDate(data);
    }

    private void InitUI()
    {
        mEffect_Target.Visible = false;
        mEffect_HP.Visible = false;
        mEffect_Time.Visible = false;
        mImg_Target.Visible = false;
        mImg_HP.Visible = false;
        mImg_Time.Visible = false;
        mLabel_Target.SetTextColor(TextConstant.COLOR_GRAY);
        mLabel_HP.SetTextColor(TextConstant.COLOR_GRAY);
        mLabel_Time.SetTextColor(TextConstant.COLOR_GRAY);
    }

    private void InitHead()
    {
        string head = HEAD_BOY;
        // A prof of 1 picks the boy head image; any other value picks the girl image.
        mProf = GameData.Instance.m_Data_CharacterInfo.prof;
        if (mProf != 1)
        {
            head = HEAD_GIRL;
        }
        Image image = MFUICommon.CreateImage(head, HEADPATH, ".png");
        if (image != null)
        {
            mImg_Head.SetImage(image, null);
        }
        // Starts off-screen to the left so HeadMove can slide it to (0, -220) over half a second.
        // Completion of that move starts the scoring chain.
        mImg_Head.X = -500f;
        HeadMove();
    }

    private void HeadMove()
    {
        MoveAction action = new MoveAction();
        action.TargetY = -220f;
        action.TargetX = 0f;
        action.Duration = 0.5f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EaseInOutQuad;
        action.ActionFinishCallBack = HeadMoveEnd;
        mImg_Head.AddAction(action);
    }

    private void HeadMoveEnd(IActionCompment sender)
    {
        StartScore();
    }

    private void StartScore()
    {
        StartTarget(null);
    }

    /// <summary>
    /// First link of the chain. When a condition is met, its effect animation plays and the
    /// completion callback calls the next link. When it is not met, the not-achieved image shows
    /// and the next link is called directly. StartHP and StartTime follow the same pattern, ending
    /// in PlayStarAin.
    /// </summary>
    public void StartTarget(IActionCompment callback)
    {
        if (IsTarget)
        {
            mEffect_Target.Visible = true;
            mEffect_Target.PlayAnimate(0, 1, StartHP);
            mLabel_Target.SetTextColor(TextConstant.COLOR_GREEN);
        }
        else {
            mImg_Target.Visible = true;
            StartHP(null);
        }
    }

    public void StartHP(IActionCompment callback)
    {
        if (IsHP)
        {
            mEffect_HP.Visible = true;
            mEffect_HP.PlayAnimate(0, 1, StartTime);
            mLabel_HP.SetTextColor(TextConstant.COLOR_GREEN);
        }
        else
        {
            mImg_HP.Visible = true;
            StartTime(null);
        }

    }

    public void StartTime(IActionCompment callback)
    {
        if (IsTime)
        {
            mEffect_Time.Visible = true;
            mEffect_Time.PlayAnimate(0, 1, PlayStarAin);
            mLabel_Time.SetTextColor(TextConstant.COLOR_GREEN);
        }
        else
        {
            mImg_Time.Visible = true;
            PlayStarAin(null);
        }

    }

    /// <summary>
    /// Runs once per star. Each call starts the next star's animation, whose completion calls this
    /// method again, until mStarIndex reaches StarCount. With StarCount 2, the first two calls show
    /// Effect_star1 and Effect_star2 and the third enables clicks. The exp and gold labels are
    /// rewritten on every call.
    /// </summary>
    private void PlayStarAin(IActionCompment callback)
    {
        mLabel_Exp.Text = mData.Exp + string.Empty;
        mLabel_Gold.Text = mData.Gold + string.Empty;
        if (mStarIndex < mData.StarCount)
        {
            SoundManager.GetInstance().PlaySound(STARSOUND);
            // Pre-increment makes the widget name 1-based while mStarIndex counts the stars
            // already started.
            UEImageBox img = mRoot.GetUI(IMG_STAR + (++mStarIndex)) as UEImageBox;
            if (img != null)
            {
                img.Visible = true;
                img.PlayAnimate(0, 1, PlayStarAin);
            }
        }
        else {
            IsCanClick = true;
        }
    }

    /// <summary>
    /// With a card reward, clicks do nothing until IsCanClick is set; after that, a click hides
    /// both canvases and shows the card panel. Without a card, any click closes the panel and
    /// requests leaving the battle, even mid-animation.
    /// </summary>
    private void OnClose_Click(DisplayNode sender)
    {
        if (mData.IsCard)
        {
            if (IsCanClick)
            {
                mCanvas.Visible = false;
                mCanvas_Lose.Visible = false;
                mRoot.AddChild(mCard);
                mCard.InitData(mData);
            }
        }
        else
        {
            CloseSelf();
            GameSystem.GetGameSystem<BattleSystem>().RequestBattleLeave();
        }
    }

    /// <summary>
    /// Handler for the card panel's DoClose event; it ends the same way as a click without a card.
    /// </summary>
    public void CloseCard()
    {
        CloseSelf();
        GameSystem.GetGameSystem<BattleSystem>().RequestBattleLeave();
    }

}
