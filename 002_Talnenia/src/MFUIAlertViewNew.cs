/*
 * Shows a reusable, scale-animated modal alert built from a UI layout file, with either one OK
 * button or OK plus Cancel, a title, an HTML message and an optional extra row: a "don't show
 * again" tick box, a diamond note or a 30-second countdown. The constructor loads and wires the
 * layout once; each public Init call then resets the layout, fills the text, picks the buttons and
 * animates the alert in. Button, mask and countdown paths all run Hide, whose finishing callback
 * clears both handlers and detaches the view. For keyed alerts, the shared options dictionary
 * records the tick-box choice, and a recorded choice makes a later Init run the matching handler
 * without showing anything.
 */
using System.Collections.Generic;
using CommonUI.Display.Text;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Events;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Sound;
using CommonUI.Action;
using CommonUI.Node;

public delegate void MFAlertEventHandler(MFUIAlertViewNew sender);

/// <summary>
/// The screen mask behind the alert can act as a button, handled by OnMaskTouchBegin, unless
/// IsModel is set.
/// </summary>
public class MFUIAlertViewNew : MaskScreenUI
{
    public enum MFUIALERT_TYPE
    {
        E_NONE = 0,
        E_SHOWALERT,
        E_SHOWNOTTIPS,
        E_SHOWDesc,
        E_CountDown30Sec,
    }

    private const string LblTitleName = "title";

    private const string LblMsgName = "content";

    private const string BtnCancelName = "quxiao";

    private const string BtnOK1Name = "queding1";

    private const string BtnOK2Name = "queding";

    private const string CanTipsName = "CanTips";

    private const string TogNotShowName = "gouxuankuang";

    private const string SCALENODE = "scaleNode";

    private const string NEEDDIAMOND = "Txt_diamondprompt";

    private const string CountDown = "Txt_daojishi";

    public event MFAlertEventHandler OnCancel;

    public event MFAlertEventHandler OnOk;

    private bool mHasFindCompment = false;

    private const string ROOTMFUIALERTVIEWNEW = "/ui_edit/xml/tongyong/buzaitixing.gui.xml";

    private string mKey = string.Empty;

    /// <summary>
    /// Taken from the options data as it is, not copied, so entries written by noMorePrompt go into
    /// that options dictionary.
    /// </summary>
    private Dictionary<int, PromptEnum> mDriShow;
    private UETextBoxHtml m_title;
    private UETextBoxHtml m_content;
    private UETextButton m_2BtnCancel;
    private UETextButton m_2BtnOK;
    private UETextButton m_1BtnOK;
    private UECanvas m_CanTips;
    private UELabel m_needDiamond;
    private UELabel m_countDown;
    private UEToggleButton m_TogNotShow;

    private UERoot mRoot;

    /// <summary>
    /// Layout as loaded from the file; each Init call restores these values, because the layout
    /// steps move and resize the title and content boxes.
    /// </summary>
    private Rectangle2D initContentBounds;
    private Rectangle2D initTitleBounds;
    private AffineTransform2D initContentTran;
    private AffineTransform2D initTitleTran;

    private MFUIALERT_TYPE alertType = MFUIALERT_TYPE.E_NONE;

    /// <summary>
    /// Seconds left on the countdown; Init sets it back to 30 for each countdown alert.
    /// </summary>
    private float timer = 30;

    public MFUIAlertViewNew()
    {
        LoadFile();
    }

    public override uint GetID()
    {
        return 40180001u;
    }

    /// <summary>
    /// True means tapping the mask does nothing; false sends mask taps to OnMaskTouchBegin.
    /// </summary>
    public bool IsModel
    {
        get { return OnTouchBegin == null; }
        set
        {
            if (value)
            {
                OnTouchBegin = null;
            }
            else
            {
                OnTouchBegin = OnMaskTouchBegin;
            }
        }
    }

    /// <summary>
    /// Creates the layout root and puts its origin at the screen centre; FindCompment then moves
    /// the inner canvas so it is centred on that origin.
    /// </summary>
    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(ROOTMFUIALERTVIEWNEW);
        AddChild(mRoot);

        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        Init();
    }

    /// <summary>
    /// Runs once, through Init; the saved bounds and positions come from the layout's first state,
    /// before any alert has changed them.
    /// </summary>
    protected override void FindCompment()
    {
        UECanvas _rootCvs = mRoot.GetUI("cvs_root") as UECanvas;

        _rootCvs.X = -_rootCvs.Width * 0.5f;
        _rootCvs.Y = -_rootCvs.Height * 0.5f;

        m_2BtnCancel = mRoot.GetUI(BtnCancelName) as UETextButton;
        m_1BtnOK = mRoot.GetUI(BtnOK1Name) as UETextButton;
        m_2BtnOK = mRoot.GetUI(BtnOK2Name) as UETextButton;
        m_title = mRoot.GetUI(LblTitleName) as UETextBoxHtml;
        m_content = mRoot.GetUI(LblMsgName) as UETextBoxHtml;
        m_TogNotShow = mRoot.GetUI(TogNotShowName) as UEToggleButton;
        m_CanTips = mRoot.GetUI(CanTipsName) as UECanvas;
        m_needDiamond = mRoot.GetUI(NEEDDIAMOND) as UELabel;
        m_countDown = mRoot.GetUI(CountDown) as UELabel;

        mHasFindCompment = true;

        initTitleBounds = m_title.Bounds;
        initContentBounds = m_content.Bounds;
        initTitleTran = new AffineTransform2D()
        {
            X = m_title.X,
            Y = m_title.Y
        };

        initContentTran = new AffineTransform2D()
        {
            X = m_content.X,
            Y = m_content.Y
        };
    }

    public override void Dispose()
    {
        RemoveFromParent(false);
    }

    /// <summary>
    /// Updates mDriShow from the options system now and again whenever the options change; UnInit
    /// removes this subscription.
    /// </summary>
    public override void Init()
    {
        if (mHasFindCompment == false)
        {
            FindCompment();
        }

        OptionsSystem optionsSys = GameSystem.GetGameSystem<OptionsSystem>();

        if (optionsSys != null)
        {
            RefreshData(OptionsSystem.Option);
            optionsSys.OnOptionDataUpdateCallback += RefreshData;
        }

        m_2BtnCancel.OnTouchClick = OnBtnCancel;
        m_1BtnOK.OnTouchClick = OnBtnOK;
        m_2BtnOK.OnTouchClick = OnBtnOK;
    }

    public void RefreshData(OptionData data)
    {
        if (data != null)
        {
            mDriShow = data.NoMorePromptDict;
        }
    }

    /// <summary>
    /// Updates only ids that are already in the dictionary and ignores keys that aren't numbers;
    /// true records Prompt (later calls with the key run OK at once) and false records
    /// DontPromptAndCancel (later calls run cancel at once).
    /// </summary>
    private void noMorePrompt(string key, bool value)
    {
        int id;
        if (int.TryParse(key, out id) && mDriShow.ContainsKey(id))
        {
            mDriShow[id] = value ? PromptEnum.Prompt : PromptEnum.DontPromptAndCancel;
        }
    }

    public override void UnInit()
    {
        m_2BtnCancel.OnTouchClick = null;
        m_1BtnOK.OnTouchClick = null;
        m_2BtnOK.OnTouchClick = null;
        m_TogNotShow.OnTouchBegin = null;
        OptionsSystem optionsSys = GameSystem.GetGameSystem<OptionsSystem>();
        if (optionsSys != null)
        {
            optionsSys.OnOptionDataUpdateCallback -= RefreshData;
        }
    }

    /// <summary>
    /// Stops any scale animation still running first, because a leftover hide animation would
    /// finish by calling CloseAlertViewNew on the newly filled alert.
    /// </summary>
    public void Init(string title, string msg, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName,
        MFAlertEventHandler funcCancel, bool cancelBtn, string strKey, MFUIALERT_TYPE type, bool forceRecordState)
    {
        mRoot.RemoveAllAction(false);

        alertType = type;

        PromptEnum state;
        int id;
        // Only tick-box alerts whose key has a recorded state skip display; the handler runs right
        // away and the alert is never shown.
        if (type == MFUIALERT_TYPE.E_SHOWNOTTIPS && int.TryParse(strKey, out id) && mDriShow.TryGetValue(id, out state))
        {
            if (state == PromptEnum.Prompt)
            {
                if (funcOk != null)
                {
                    funcOk(this);
                }
                CloseAlertViewNew();
                return;
            }
            else if (state == PromptEnum.DontPromptAndCancel)
            {
                if (funcCancel != null)
                {
                    funcCancel(this);
                }
                CloseAlertViewNew();
                return;
            }
        }


        m_title.SetLocation(initTitleTran.X, initTitleTran.Y);
        m_title.Bounds = new Rectangle2D(initTitleBounds);
        m_title.TouchPassHere = true;

        m_content.SetLocation(initContentTran.X, initContentTran.Y);
        m_content.Bounds = new Rectangle2D(initContentBounds);
        m_content.TouchPassHere = true;

        // Read by OnBtnCancel: only when this is true does cancelling with the box ticked record
        // the choice.
        m_2BtnCancel.UserData = forceRecordState;

        m_2BtnCancel.SetButtonText(btnCancelName);
        m_2BtnOK.SetButtonText(btnOkName);
        m_1BtnOK.SetButtonText(btnOkName);

        m_2BtnCancel.Visible = false;
        m_2BtnOK.Visible = false;
        m_1BtnOK.Visible = false;

        // With a title, content keeps its bottom edge but starts under the title: content Y 100,
        // height 200 and title Y 40, height 50 give height 210 at Y 90.
        if (!string.IsNullOrEmpty(title))
        {
            m_title.Visible = true;
            m_content.setSize(m_content.Width, m_content.Y + m_content.Height - m_title.Y - m_title.Height);
            m_content.Y = m_title.Y + m_title.Height;
        }
        else
        {
            m_title.Visible = false;
        }

        // The font tags are added even when the title is empty and hidden.
        title = "<font size='24'>" + title + "</font>";
        msg = "<font size='23'>" + msg + "</font>";

        m_title.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE_CENTER);
        m_content.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE_CENTER);
        RichTextHtml helper = new RichTextHtml(m_title);
        helper.SetHtmlRichText(title, string.Empty, string.Empty, string.Empty, false);

        helper = new RichTextHtml(m_content);
        helper.SetHtmlRichText(msg, string.Empty, string.Empty, string.Empty, false);

        OnCancel = funcCancel;
        OnOk = funcOk;

        if (cancelBtn)
        {
            m_2BtnCancel.Visible = true;
            m_2BtnOK.Visible = true;
        }
        else
        {
            m_1BtnOK.Visible = true;
        }

        m_CanTips.Visible = false;
        m_needDiamond.Visible = false;
        m_countDown.Visible = false;

        // Each extra row clips the content box so its bottom doesn't run past the top of that row;
        // with no extra row, the limit is the bottom of the tip canvas.
        if (type == MFUIALERT_TYPE.E_SHOWNOTTIPS)
        {
            if (m_content.Y + m_content.Height > m_CanTips.Y)
            {
                m_content.setSize(m_content.Width, m_CanTips.Y - m_content.Y);
            }

            m_CanTips.Visible = true;
            m_TogNotShow.IsSelect = false;
        }
        else if (type == MFUIALERT_TYPE.E_SHOWDesc)
        {
            if (m_content.Y + m_content.Height > m_needDiamond.Y)
            {
                m_content.setSize(m_content.Width, m_needDiamond.Y - m_content.Y);
            }

            m_needDiamond.Visible = true;
        }
        else if (type == MFUIALERT_TYPE.E_CountDown30Sec)
        {
            if (m_content.Y + m_content.Height > m_countDown.Y)
            {
                m_content.setSize(m_content.Width, m_countDown.Y - m_content.Y);
            }

            m_countDown.Text = "30";
            m_countDown.Visible = true;
            timer = 30;
        }
        else
        {
            if (m_content.Y + m_content.Height > m_CanTips.Y + m_CanTips.Height)
            {
                m_content.setSize(m_content.Width, m_CanTips.Y + m_CanTips.Height - m_content.Y);
            }
        }

        // Centres short text vertically: a box 210 high holding text 110 high moves down by 50.
        if (m_content.RichTextLayer.ContentHeight < m_content.Height)
        {
            m_content.Y += (m_content.Height - m_content.RichTextLayer.ContentHeight) * 0.5f;
        }

        if (m_title.RichTextLayer.ContentHeight < m_title.Height)
        {
            m_title.Y += (m_title.Height - m_title.RichTextLayer.ContentHeight) * 0.5f;
        }

        // The boxes then shrink to the size of the text, and the next Init call restores them from
        // the saved bounds.
        m_content.setSize(m_content.RichTextLayer.ContentWidth, m_content.RichTextLayer.ContentHeight);

        m_title.setSize(m_title.RichTextLayer.ContentWidth, m_title.RichTextLayer.ContentHeight);

        // Kept so the button handlers know which dictionary entry to update.
        mKey = strKey;
        Show();
    }

    /// <summary>
    /// CeilToInt shows whole seconds left: 0.4 s still shows 1. At zero this acts like the cancel
    /// button; OnBtnCancel then sets isShow false, so later frames don't fire it again.
    /// </summary>
    protected override void Update(float delatTime)
    {
        if (alertType == MFUIALERT_TYPE.E_CountDown30Sec)
        {
            timer -= delatTime;
            int displaySecond = Mathf.CeilToInt(timer);
            m_countDown.Text = displaySecond.ToString();
            if (displaySecond <= 0)
            {
                OnBtnCancel(m_2BtnCancel);
            }
        }
    }

    /// <summary>
    /// Also reached through HideCallBack when the hide animation ends, so the handlers stay set for
    /// the whole animation.
    /// </summary>
    public void CloseAlertViewNew()
    {
        OnCancel = null;
        OnOk = null;

        RemoveFromParent(false);
    }

    /// <summary>
    /// Hide only starts the animation, so OnCancel is still set when it runs here.
    /// </summary>
    private void OnBtnCancel(DisplayNode sender)
    {
        if (isShow)
        {
            Hide();

            if (OnCancel != null)
            {
                OnCancel(this);
            }

            UETextButton btn = sender as UETextButton;
            // Cast without a null check: every sender that reaches this line is the cancel button,
            // which Init always gives a bool. With the box ticked, cancelling records
            // PromptEnum.DontPromptAndCancel for the key.
            if (btn != null && (bool)btn.UserData && m_TogNotShow.Visible && m_TogNotShow.IsSelect)
            {
                noMorePrompt(mKey, false);
            }
        }
    }

    /// <summary>
    /// The choice is recorded before OnOk runs, unlike the cancel path, which records after the
    /// handler.
    /// </summary>
    private void OnBtnOK(DisplayNode sender)
    {
        if (isShow)
        {
            Hide();

            if (m_TogNotShow.Visible && m_TogNotShow.IsSelect)
            {
                noMorePrompt(mKey, true);
            }

            if (OnOk != null)
            {
                OnOk(this);
            }
        }
    }

    /// <summary>
    /// Grows the root from 0.1 to full size over 0.4 s.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        this.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1f;
        scale.ScaleY = 1f;
        scale.Duration = 0.4f;
        scale.TransitionsType = 6;
        scale.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(scale);
    }

    /// <summary>
    /// Shrinks the root to 0.1 over 0.3 s; the finishing callback then detaches the alert.
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.3f;
        scale.TransitionsType = 5;
        scale.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scale);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseAlertViewNew();
    }

    /// <summary>
    /// Acts as OK when the alert has a single button, and otherwise as cancel; no tick-box choice
    /// is recorded on this path.
    /// </summary>
    protected override void OnMaskTouchBegin(DisplayNode sender)
    {
        SoundManager.GetInstance().PlaySound(SoundManager.GetInstance().GetDefaultBtnSound());
        if (isShow)
        {
            if (m_1BtnOK.Visible)
            {
                if (OnOk != null)
                {
                    OnOk(this);
                }
            }
            else if (OnCancel != null)
            {
                OnCancel(this);
            }

            Hide();
        }
    }

    /// <summary>
    /// Dispose only detaches the view; this also unhooks the handlers and the options subscription,
    /// clears all references and then calls the base Dispose.
    /// </summary>
    public void DoDispose()
    {
        UnInit();
        m_title = null;
        m_content = null;
        m_2BtnCancel = null;
        m_2BtnOK = null;
        m_1BtnOK = null;
        m_CanTips = null;
        m_needDiamond = null;
        m_countDown = null;
        m_TogNotShow = null;
        mRoot = null;
        mDriShow = null;
        OnCancel = null;
        OnOk = null;

        base.Dispose();
    }
}
