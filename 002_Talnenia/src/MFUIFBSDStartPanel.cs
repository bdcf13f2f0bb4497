/*
 * Drives the dungeon SD start panel, loaded from a GUI layout file. It lets the player pick an SD
 * count between 1 and GetMaxFBSD(), shows the vit that count needs, and starts the request through
 * the shared FBSystem. All state passes through the GameSystem singleton (CurrentSDIndex,
 * CurrentFBSDCount, m_FBSDResponse) rather than through fields of the panel. When OnFBSDResponse
 * fires, the panel switches to the SDing canvas, whose MFUIFBSDing label tracks progress every
 * frame, and rebuilds MFUISDResultList. That list reveals one result at a time and calls
 * HandleSDAllFinish to bring back the start view. The constructor only loads the layout, so InitUI
 * must run before Update, Show or Dispose touch the controls, and Dispose's UnInit removes the
 * event handlers InitUI added.
 */
using System;
using System.Text.RegularExpressions;

using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Action;

/**
 * @class MFUIFBSDStartPanel
 * @brief 副本SD开始面板界面
 */
public class MFUIFBSDStartPanel : MaskLayerUI
{
    /*静态数据*/
    /// <summary>
    /// 匹配数字
    /// </summary>
    private const string NUMBER_PATTERN = @"^[0-9]{1,5}$";

    /// <summary>
    /// 是否开始SD
    /// </summary>
    bool m_StartSD = false;

    /// <summary>
    /// Layout file that LoadFile turns into mRoot; all control names below are looked up inside it.
    /// </summary>
    private string ROOTPATHNAME = "/ui_edit/xml/guanqia/guanqia_saodang.gui.xml";

    //公用组件
    private string BtnCloseName = "BtnClose";
    private string BtnStartName = "BtnStart";
    private string BtnSubName = "decrease";
    private string BtnAddName = "add";
    private string BtnMaxName = "most";
    private string LblNEEDCSOneName = "shengyutili";
    private string LblHAVECSNAME = "xiaohaotili";
    private string LBLTITLENAME = "LblTitle";
    private string LblSPNumName = "LblSPNum";
    private string TxtNumName = "TxtNum";
    private string LblSDDesResultName = "LblSDDesResult";
    private string LBLGETEXPONENAME = "getexp1";
    private string LBLGETEXPTWONAME = "getexp2";

    //副本扫荡明细相关
    private string SCRPANNAME = "ScrollPan";
    private string CANSDITEMNAME = "Cvs_saodang";
    private string CANSDDESNAME = "saodangmingxi";

    //SD"ing"
    private string CANSDINGNAME = "CanSDing";

    //开始扫荡
    private string CANSDSTARTNAME = "CanSDStartSwitch";

    //开始副本扫荡
    private string CANSDFBSTARTNAME = "CanFBSDStart";

    /*UI*/
    //根节点
    UERoot mRoot;

    //公用组件
    /// <summary>
    /// 关闭按钮
    /// </summary>
    UETextButton mBtnClose;

    /// <summary>
    /// 开始按钮
    /// </summary>
    UETextButton mBtnStart;

    /// <summary>
    /// 减按钮
    /// </summary>
    UETextButton mBtnSub;

    /// <summary>
    /// 加按钮
    /// </summary>
    UETextButton mBtnAdd;

    /// <summary>
    /// 最大按钮
    /// </summary>
    UETextButton mBtnMax;

    /// <summary>
    /// 已携带体力
    /// </summary>
    UELabel mLblHaveCS;

    /// <summary>
    /// 标题
    /// </summary>
    UELabel mLblTitle;

    /// <summary>
    /// 数量输入框
    /// </summary>
    UETextInput mTxtNum;

    //结果明细相关
    /// <summary>
    /// 明细滚动面板
    /// </summary>
    UEScrollPan mScrPan;

    /// <summary>
    /// 副本结果项
    /// </summary>
    UECanvas mCanSDItem;

    /// <summary>
    /// 总计结果
    /// </summary>
    UELabel mLblSDDesResult;

    /// <summary>
    /// 超值第一次
    /// </summary>
    UELabel mLblGetExpOne;

    /// <summary>
    /// 超值第二次
    /// </summary>
    UELabel mLblGetExpTwo;

    //开始副本扫荡
    /// <summary>
    /// 体力描述1
    /// </summary>
    UELabel LblCSOneTip;

    /// <summary>
    /// 需要体力1
    /// </summary>
    UELabel LblCSOne;

    //开始次数
    UELabel LblSPOne;

    //结果界面
    /// <summary>
    /// 副本扫荡面板
    /// </summary>
    UECanvas mCanSDDes;

    //副本扫荡中
    /// <summary>
    /// 副本扫荡中面板
    /// </summary>
    UECanvas mCanSDing;

    /// <summary>
    /// 副本扫荡开始
    /// </summary>
    UECanvas mCanSdStart;

    /// <summary>
    /// 开始副本扫荡控件
    /// </summary>
    UECanvas mCanSdFBStart;

    //副本结果明细列表
    private MFUISDResultList m_MFUISDResultList = new MFUISDResultList();

    //副本扫荡中
    private MFUIFBSDing m_MFUIFBSDing = new MFUIFBSDing();

    /// <summary>
    /// 是否已经获取过UI
    /// </summary>
    private bool mHasFindCompment;

    /// <summary>
    /// Only the layout is built here; controls are found later, on the first InitUI call.
    /// </summary>
    public MFUIFBSDStartPanel()
    {
        LoadFile();
    }

    /// <summary>
    /// 加载文件
    /// </summary>
    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile(ROOTPATHNAME) as UERoot;
        AddChild(mRoot);
        // The panel takes the root's size and places the root at its centre, e.g. an 800x480 root
        // is placed at (400, 240).
        Bounds = new Rectangle2D(mRoot.Bounds);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.setSize(1f, 1f); 
    }

    /// <summary>
    /// 查找组件
    /// </summary>
    private void FindCompment()
    {
        //公用组件
        mBtnClose = mRoot.GetUI(BtnCloseName) as UETextButton;
        mBtnStart = mRoot.GetUI(BtnStartName) as UETextButton;
        mBtnSub = mRoot.GetUI(BtnSubName) as UETextButton;
        mBtnAdd = mRoot.GetUI(BtnAddName) as UETextButton;
        mBtnMax = mRoot.GetUI(BtnMaxName) as UETextButton;
        mTxtNum = mRoot.GetUI(TxtNumName) as UETextInput;

        //明细列表
        mScrPan = mRoot.GetUI(SCRPANNAME) as UEScrollPan;
        mCanSDItem = mRoot.GetUI(CANSDITEMNAME) as UECanvas;
        mLblSDDesResult = mRoot.GetUI(LblSDDesResultName) as UELabel;
        mLblHaveCS = mRoot.GetUI(LblHAVECSNAME) as UELabel;

        mLblTitle = mRoot.GetUI(LBLTITLENAME) as UELabel;

        mCanSDDes = mRoot.GetUI(CANSDDESNAME) as UECanvas;
        mCanSDing = mRoot.GetUI(CANSDINGNAME) as UECanvas;

        mCanSdStart = mRoot.GetUI(CANSDSTARTNAME) as UECanvas;

        //开始副本扫荡
        mCanSdFBStart = mRoot.GetUI(CANSDFBSTARTNAME) as UECanvas;

        // Later InitUI calls skip the lookups and reuse the controls found the first time.
        mHasFindCompment = true;
    }

    public override void Dispose()
    {
        // UnInit dereferences the buttons, so Dispose expects InitUI to have run; it also removes
        // the GameSystem event handlers before the base class disposes the node.
        UnInit();

        Destory();

        base.Dispose();
    }

    /// <summary>
    /// 计算当前SD需要体力
    /// </summary>
    private void PaintCS()
    {
        // Shows the vit needed for the chosen count over the vit the character has, e.g. needVit
        // 6, count 3, vit 50 gives "18/50".
        mLblHaveCS.Text = string.Format("{0}/{1}", GameSystem.GetInstance().GetFBSystem().m_FBSDResultResponse.needVit * GameSystem.GetInstance().GetFBSystem().CurrentSDIndex, GameData.Instance.m_Data_CharacterInfo.vit);
    }

    public void InitUI()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }

        //开始面板
        mCanSdFBStart.X =- mCanSdFBStart.Width * 0.5f;
        mCanSdFBStart.Y = -mCanSdFBStart.Height * 0.5f;

        //事件处理
        mBtnClose.OnTouchClick = OnClick_Close;
        mBtnClose.SetSound(TALMERASoundManager.s_closezhicaidan, DisplayStage.TouchType.Sequence);
        mBtnStart.OnTouchClick = OnClick_StartSD;
        mBtnSub.OnTouchClick = OnClick_Sub;
        mBtnAdd.OnTouchClick = OnClick_Add;
        mBtnMax.OnTouchClick = OnClick_Max;

        //设置当前副本名称
        mLblTitle.Text =  GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse.name;
        // The name is written but the label stays hidden.
        mLblTitle.Visible = false;

        //设置SD默认为1次
        GameSystem.GetInstance().GetFBSystem().CurrentSDIndex = 1;
        // Three digits cap typed input at 999, inside the five digits IsNumber accepts;
        // SDCountValid still clamps to the maximum.
        mTxtNum.MaxLength = 3;
        mTxtNum.SetTextAnchor(Anchor.MIDDLE_CENTER);
        mTxtNum.InputType = UITextInput.KeyBoardType.Number;
        mTxtNum.Text = GameSystem.GetInstance().GetFBSystem().CurrentSDIndex.ToString();
        mTxtNum.OnTouchOut = OnClick_InputNumOut;

        //公用组件
        m_MFUISDResultList.m_SDItemTemplate = mCanSDItem;
        m_MFUISDResultList.m_SDScroFrame = mScrPan;
        m_MFUISDResultList.m_LblSDDes = mCanSDDes;
        // Null when the panel's parent is not a UERoot; the value is handed on to every goods
        // item.
        m_MFUISDResultList.m_SDRoot = this.Parent as CommonUI.Editor.UI.UERoot;

        //计算体力
        PaintCS();

        ShowSDStart();

        m_MFUIFBSDing.Init(mCanSDing);
        // Makes the next Update run SDCountValid once, after the layout has settled.
        m_StartSD = true;
        mCanSDItem.Visible = false;

        //清理服务器同步值
        GameSystem.GetInstance().GetFBSystem().m_FBSDResponse.detailsList.Clear();
        GameSystem.GetInstance().GetFBSystem().m_FBSDResponse.sweepCount = 0;

        // Each InitUI call adds another handler, so it must be matched by one UnInit, or each
        // response is handled twice.
        GameSystem.GetInstance().GetFBSystem().OnFBSDResponse += HandleOnFBSDResponse;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg += HandleRecvCharacterInfoMsg;
    }

    private void UnInit()
    {
        mBtnClose.OnTouchClick = null;
        mBtnStart.OnTouchClick = null;
        mBtnSub.OnTouchClick = null;
        mBtnAdd.OnTouchClick = null;
        mBtnMax.OnTouchClick = null;

        GameSystem.GetInstance().GetFBSystem().OnFBSDResponse -= HandleOnFBSDResponse;
        GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg -= HandleRecvCharacterInfoMsg;

        // Hides the scroll frame and removes the result rows that were shown.
        m_MFUISDResultList.UnInit();
    }

    private void Destory()
    {

    }

    protected override void Update(float delatTime)
    {
        base.Update(delatTime);

        // One-shot flag set by InitUI and OnClick_StartSD.
        if (m_StartSD)
        {
            SDCountValid();
            m_StartSD = false;
        }

        //副本扫荡中
        if(mCanSDing.Visible)
        {
            m_MFUIFBSDing.Update(delatTime);
        }
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;
        //缩放
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 1;
        act.ScaleY = 1;
        act.Duration = showDuration;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.shake;
        mRoot.AddAction(act);
    }

    public override void Hide()
    {
        isShow = false;
        // Closing reverses the open animation; HideCallBack runs only after the shrink ends.
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 0.1f;
        act.ScaleY = 0.1f;
        act.Duration = hideDuration;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.easeIn;
        act.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(act);
    }

    private void OnClick_Close(DisplayNode sender)
    {
        // Results are cleared before the hide animation starts, so reopening the panel begins with
        // an empty response.
        m_MFUISDResultList.ClearResult();
        CloseSelf();
    }

    private void OnClick_StartSD(DisplayNode sender)
    {
        m_StartSD = true;
        m_MFUISDResultList.ClearResult();
        // Validating first clamps CurrentSDIndex to 1..max before HandleClickSDStart is called.
        SDCountValid();
        GameSystem.GetInstance().GetFBSystem().HandleClickSDStart();
    }

    private void OnClick_Sub(DisplayNode sender)
    {
        short currentIndex = GameSystem.GetInstance().GetFBSystem().CurrentSDIndex;
        short maxSDCount = GameSystem.GetInstance().GetFBSystem().GetMaxFBSD();
        // Stops at 0, and SDCountValid then raises 0 back to 1, e.g. 1 becomes 0 and the field
        // shows "1" again.
        if (currentIndex > 0)
            currentIndex--;

        mTxtNum.Text = currentIndex.ToString();
        GameSystem.GetInstance().GetFBSystem().CurrentSDIndex = currentIndex;

        SDCountValid();
    }

    private void OnClick_Add(DisplayNode sender)
    {
        short currentIndex = GameSystem.GetInstance().GetFBSystem().CurrentSDIndex;
        short maxSDCount = GameSystem.GetInstance().GetFBSystem().GetMaxFBSD();
        // At the maximum the value stays put, e.g. max 10 and count 10 stays 10; only the vit
        // label is repainted, with no SDCountValid call.
        if (currentIndex < maxSDCount)
            currentIndex++;

        mTxtNum.Text = currentIndex.ToString();
        GameSystem.GetInstance().GetFBSystem().CurrentSDIndex = currentIndex;

        PaintCS();
    }

    private void OnClick_Max(DisplayNode sender)
    {
        short maxSDCount = GameSystem.GetInstance().GetFBSystem().GetMaxFBSD();

        // Sets the count straight to GetMaxFBSD(); SDCountValid then only repaints unless the
        // maximum is 0 or less.
        mTxtNum.Text = maxSDCount.ToString();
        GameSystem.GetInstance().GetFBSystem().CurrentSDIndex = maxSDCount;

        SDCountValid();
    }

    /// <summary>
    /// 处理副本扫荡回复
    /// </summary>
    void HandleOnFBSDResponse()
    {
        // The start canvas is hidden and the SDing canvas shown, so Update starts refreshing the
        // progress label.
        ShowSDing();

        // Removes rows from any earlier run before Init builds a fresh scroll pan sized from the
        // new sweepCount.
        m_MFUISDResultList.UnInit();
        m_MFUISDResultList.m_SDItemTemplate = mCanSDItem;
        m_MFUISDResultList.m_SDScroFrame = mScrPan;
        m_MFUISDResultList.m_LblSDDes = mCanSDDes;
        m_MFUISDResultList.m_SDRoot = this.Parent as CommonUI.Editor.UI.UERoot;
        m_MFUISDResultList.Init(HandleSDAllFinish);
        // Starts the chain: each row's goods animation calls back into ShowItemResult until every
        // sweep is shown.
        m_MFUISDResultList.ShowItemResult(0);
    }

    void HandleRecvCharacterInfoMsg()
    {
        // Keeps the vit ratio current when character info, and with it vit, is received.
        PaintCS();
    }

    /// <summary>
    /// 处理SD整个列表
    /// </summary>
    private void HandleSDAllFinish()
    {
        // Called once by the result list after the last sweep row has been added.
        ShowSDStart();
    }

    /// <summary>
    /// 关闭自己
    /// </summary>
    private void CloseSelf()
    {
        // Goes through the Hide animation rather than removing the panel at once.
        Hide();
    }

    /// <summary>
    /// 输入数字越界处理
    /// </summary>
    /// <param name="sender"></param>
    private void OnClick_InputNumOut(DisplayNode sender)
    {
        // Runs when a touch ends outside the number field, so typed text is clamped as soon as
        // editing stops.
        SDCountValid();
    }

    /// <summary>
    /// 判断是否为数字
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private bool IsNumber(string number)
    {
        // Matches one to five ASCII digits only: "007" and "12" pass; "-1", "1.5" and "" fail.
        Regex r = new Regex(NUMBER_PATTERN);
        return r.IsMatch(number);
    }

    /// <summary>
    /// 检验数字是否合法
    /// </summary>
    public void SDCountValid()
    {
        // An empty or non-numeric field is treated as 1.
        if(string.IsNullOrEmpty(mTxtNum.Text) || !IsNumber(mTxtNum.Text))
            mTxtNum.Text = "1";

        // Example with a maximum of 20: "35" becomes 20, "0" becomes 1, "abc" becomes 1, "7" stays
        // 7; each result is written back to the field and the shared count, then vit is repainted.
        short currentIndex = 0;
        int temp = 0;
        short maxSDCount = GameSystem.GetInstance().GetFBSystem().GetMaxFBSD();
        // Non-numeric text such as a minus sign or letters has already been replaced above by
        // the IsNumber check. Parsing into int before short lets a large value like "999" be clamped to the
        // maximum rather than overflow a short.
        temp = int.Parse(mTxtNum.Text);
        if (temp > maxSDCount)
        {
            currentIndex = maxSDCount;
            mTxtNum.Text = currentIndex.ToString();
        }
        else
        {
            // short.Parse stays in range because temp is at most maxSDCount, which is itself a
            // short.
            currentIndex = short.Parse(mTxtNum.Text);
        }

        // Catches "0", "000" and any result of a maximum of 0 or less, so the stored count is 1 or
        // more.
        if (currentIndex <= 0)
        {
            currentIndex =1;
            mTxtNum.Text = "1";
        }

        GameSystem.GetInstance().GetFBSystem().CurrentSDIndex = currentIndex;
        PaintCS();
    }

    /// <summary>
    /// 显示开始SD面板
    /// </summary>
    private void ShowSDStart()
    {
        // The two canvases always swap together, so exactly one of start and SDing is shown.
        mCanSDing.Visible = false;
        mCanSdStart.Visible = true;
    }

    /// <summary>
    /// 显示是SD中面板
    /// </summary>
    private void ShowSDing()
    {
        mCanSDing.Visible = true;
        mCanSdStart.Visible = false;
    }
}

/**
 * @class MFUIFBSDing
 * @brief 副本扫荡中
 */
public class MFUIFBSDing
{
    /// <summary>
    /// 扫荡次数
    /// </summary>
    private const string LblSweepingName = "sweeping";
    /// <summary>
    /// Names inside the SDing canvas passed to Init.
    /// </summary>
    private const string LblSweepNumName = "sweepSZ";
    private const string BtnStart1Name = "BtnStart1";

    /// <summary>
    /// 扫荡中
    /// </summary>
    UELabel LblSweeping;

    /// <summary>
    /// 扫荡计数
    /// </summary>
    UELabel LblSweepNum;

    /// <summary>
    /// 开始扫荡
    /// </summary>
    UETextButton BtnStart;

    protected void FindCompment(CommonUI.Editor.UI.UECanvas CanSDItem)
    {
        LblSweeping = CanSDItem.GetUI(LblSweepingName) as UELabel;

        LblSweepNum = CanSDItem.GetUI(LblSweepNumName) as UELabel;

        BtnStart = CanSDItem.GetUI(BtnStart1Name) as UETextButton;
        // The button in the SDing canvas is shown disabled while SD runs.
        BtnStart.Enable = false;
    }

    private void Destory()
    {
    }

    private void Refursh()
    {
        // Shows done over chosen, e.g. "2/5" after two of five sweep results have been added.
        LblSweepNum.Text = string.Format("{0}/{1}", GameSystem.GetInstance().GetFBSystem().CurrentFBSDCount, GameSystem.GetInstance().GetFBSystem().CurrentSDIndex);
    }

    public void Init(CommonUI.Editor.UI.UECanvas canSDItem)
    {
        // Init only looks up the controls, so calling it again just rebinds them.
        FindCompment(canSDItem);
    }
    
    public void UnInit()
    {

    }

    public void Update(float delatTime)
    {
        // Called by the panel each frame while the SDing canvas is visible.
        Refursh();
    }

    public void Dispose()
    {
        UnInit();
        Destory();
    }
}

/**
 * @class MFUISDExpectElement
 * @brief 副本扫荡期待列表
 */
public class MFUISDExpectElement
{
    /// <summary>
    /// Index set by Init and read back through Index; zero until Init is called.
    /// </summary>
    private int m_Index;

    public MFUISDExpectElement()
    {

    }

    public void Init(int index)
    {
        m_Index = index;
    }

    public int Index
    {
        get { return m_Index; }
    }
}
