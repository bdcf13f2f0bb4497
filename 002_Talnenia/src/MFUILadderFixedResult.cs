/*
 * Shows a match result with a sliding head portrait, a win, lose or draw canvas, and a countdown
 * that leaves the battle. Init registers SetResultImg as ActivitySystem's OnLadderFixedResult
 * handler, so everything after the slide-in waits for that result. Once the result arrives, Update
 * lowers the countdown each time a full interval of real time has passed. At zero it takes the
 * same path as the back button: close the panel, then request leaving the battle.
 */
using Talnenia.Net;
using CommonLang;
using UnityEngine;
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Display;

public class MFUILadderFixedResult : MaskScreenUI
{
    private UERoot mRoot;
    private ActivitySystem mSystem;
    private UELabel mTimeLb;
    /// <summary>
    /// Set true by SetResultImg and false again when the countdown hits zero; Update does nothing
    /// until it is set.
    /// </summary>
    private bool mBeginTips = false;
    /// <summary>
    /// Starts at 0, so the first tick fires on the first Update after the result once
    /// realtimeSinceStartup exceeds 1 second.
    /// </summary>
    private float mTipsLastTime;
    /// <summary>
    /// Decremented before display, so the label first shows 9 and reaches 0 on the tenth tick,
    /// about ten seconds after the result.
    /// </summary>
    private int mTime = 10;
    private float mUpdateInterval = 1.0f;

    public MFUILadderFixedResult()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_dingweisai.gui.xml") as UERoot;
        AddChild(mRoot);

        Init();

        TouchStopHere = false;
        TouchPassHere = true;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_LadderFixedResultPanel;
    }

    public override void Dispose()
    {
        mTimeLb = null;

        base.Dispose();
    }
    public override void Init()
    {
        HeadMove();

        mTimeLb = mRoot.GetUI("daojishi") as UELabel;
        mSystem = GameSystem.GetGameSystem<ActivitySystem>();
        // Plain assignment replaces any handler already on the system, so only this panel receives
        // the result.
        mSystem.OnLadderFixedResult = SetResultImg;
        mRoot.GetUI("Btn_back").OnTouchClick = OnClickReturn;
    }

    private void HeadMove()
    {
        UEImageBox mHeadImg = mRoot.GetUI("Head") as UEImageBox;
        byte mei = RoleDataManager.getInstance().characterInfo.prof;
        string img = "img_zs";
        // Profession 1 selects one portrait and every other value selects the other.
        if (mei == 1)
        {
            img = "img_man";
        }
        else
        {
            img = "img_woman";
        }
        Image imgs = MFUICommon.CreateImage(img, "/dynamic/zhandou/", ".png");
        // If no image is created, the box keeps its current image.
        if (imgs != null)
        {
            mHeadImg.SetImage(imgs);
        }

        ((ActionNode)mHeadImg).X = -500.0f;
        MoveAction mm = new MoveAction();
        mm.TargetY = -249.0f;
        mm.TargetX = -194.0f;
        mm.Duration = 1.5f;
        mm.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_OUT;
        ((ActionNode)mHeadImg).AddAction(mm);
    }

    private void SetResultImg(byte isWin)
    {
        mBeginTips = true;

        // All three canvases are hidden first so only the matching one shows; a value outside 0–2
        // leaves all hidden and plays nothing.
        UECanvas vic = mRoot.GetUI("Cvs_win") as UECanvas;
        ((DisplayNode)vic).Visible = false;
        UECanvas los = mRoot.GetUI("Cvs_lose") as UECanvas;
        ((DisplayNode)los).Visible = false;
        UECanvas dra = mRoot.GetUI("Cvs_draw") as UECanvas;
        ((DisplayNode)dra).Visible = false;

        UEImageBox resultImg = null;
        switch (isWin)
        {
            case 0://win
                resultImg = vic.GetUI("Img_win") as UEImageBox;
                ((DisplayNode)vic).Visible = true;
                break;
            case 1://lose
                resultImg = los.GetUI("Img_lose") as UEImageBox;
                ((DisplayNode)los).Visible = true;
                break;
            case 2://draw
                resultImg = dra.GetUI("Img_draw") as UEImageBox;
                ((DisplayNode)dra).Visible = true;
                break;
        }

        if (resultImg != null)
        {
            resultImg.PlayAnimate(0, 1, null);
        }
    }

    private void OnClickReturn(CommonUI.Node.DisplayNode sender)
    {
        // The panel closes before the leave request goes out; both the button and the countdown
        // use this order.
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }

    protected override void Update(float delatTime)
    {
        UpdateTipsTime();
    }

    private void UpdateTipsTime()
    {
        if (mBeginTips)
        {
            // Real time since startup is not affected by Unity's time scale, so the countdown
            // still advances while game time is scaled.
            float currentTime = UnityEngine.Time.realtimeSinceStartup;
            if (currentTime > (mTipsLastTime + mUpdateInterval))
            {
                mTime--;
                SetTimeNum(mTime);
                // The mark is set to the tick's actual time, not mark plus interval, so frame lag
                // accumulates: a tick at 1.02 s needs more than 2.02 s for the next.
                mTipsLastTime = currentTime;
            }
        }
    }

    private void SetTimeNum(int num)
    {
        mTimeLb.Text = num.ToString();
        if (0 == num)
        {
            // The countdown stops before returning, so no further decrement happens. The null
            // sender is harmless because OnClickReturn never reads it.
            mBeginTips = false;
            OnClickReturn(null);
        }
    }
}
