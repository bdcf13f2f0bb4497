/*
 * Shows an operation activity's reward entries in a scroll panel, and lets the player claim a
 * reward or jump to another feature from each row. The constructor loads the layout, clones three
 * row canvases into a pool, and installs a reward-response handler on the activity system. Show
 * copies the response's entries into mOperInfoList and sizes the scroll panel. The panel then
 * takes rows from the pool through EnterOperChild, which fills them, and gives them back through
 * ExitOperChild. A claim click stores its row in mSelectedCanvas and sends a request.
 * HandlerOperReward later patches the matching entry and redraws that stored row.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using Talnenia.Net;

/// <summary>
/// 运营活动领取界面
/// </summary>
public class MFUINormalOper : MFUIFormBase
{
    /// <summary>
    /// Layout loaded once in LoadFile; every control name looked up later must exist in this file.
    /// </summary>
    private const string cFilePath = "/ui_edit/xml/jincaihuodong/UI_leijichongzhi.gui.xml";

    private CommonUI.Editor.UI.UERoot mRoot;

    // 按钮
    private CommonUI.Editor.UI.UETextButton mBtn;

    // 编辑框
    private CommonUI.Editor.UI.UETextInput mTextInput;

    // 发送页签消息
    private OperActivitySystem mOperActivitySysytem;

    /// <summary>
    /// Told about reward responses, and also cast to MFUIOperActivityPanel in OnClick_GotoButton,
    /// so the goto path relies on the listener being that panel.
    /// </summary>
    private ChangeListener mChangeListener;

    // 点击领取按钮的画布
    private CommonUI.Editor.UI.UECanvas mSelectedCanvas;

    #region UI组件
    // 时间描述
    private CommonUI.Editor.UI.UETextBox operTimeBox;

    // 描述
    private CommonUI.Editor.UI.UETextBoxHtml operDescRth;

    // 背景图片
    private CommonUI.Editor.UI.UEImageBox bgImg;

    #endregion

    #region 动态创建的组件
    /// <summary>
    /// Pool of row canvases not currently attached to the scroll panel; it starts with three
    /// clones, EnterOperChild takes from the front and ExitOperChild appends to the end.
    /// </summary>
    private List<UECanvas> mOperItemCanvasList = new List<UECanvas>();
    
    /// <summary>
    /// Hidden template row from the layout; it is the source of the clones and supplies the cell
    /// width and height given to the scroll panel.
    /// </summary>
    private UECanvas mOperItemCanvas;

    // 滚动列表
    private UEScrollPan mOperListScrollPan;

    #endregion

    #region 消息体

    /// <summary>
    /// Entries for the current activity; scroll row gy maps to index gy here. Show replaces the
    /// whole list and reward responses patch single entries.
    /// </summary>
    private List<NormalOperInfo> mOperInfoList = new List<NormalOperInfo>();

    #endregion

    /// <summary>
    /// Activity id from the last Show, sent with every claim request.
    /// </summary>
    private int mActId;

    /// <summary>
    /// Total joinable count from the last Show, used as the second number in the count text of
    /// every row.
    /// </summary>
    private int mJoinNum;

    public MFUINormalOper()
    {
        // Must run first, because every other member reads mRoot or the controls found in it.
        LoadFile();

        //阻挡触屏点击穿透
        base.TouchStopHere = false;
        //开启触屏点击穿透
        base.TouchPassHere = true;
    }

    public void setChangeListener(ChangeListener changeListener)
    {
        mChangeListener = changeListener;
    }

    void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile(cFilePath) as CommonUI.Editor.UI.UERoot;

        AddChild(mRoot);

        // Both lookups need mRoot to be loaded and attached first, which is why they come after
        // AddChild.
        FindCompment();
        InitOperScrollPanUI();

        mOperActivitySysytem = GameSystem.GetGameSystem<OperActivitySystem>();
        // Plain assignment replaces any handler already stored there, so the form constructed most
        // recently receives the responses.
        mOperActivitySysytem.OnOperReward = new OperActivitySystem.OperActivityRewardHandler(HandlerOperReward);
    }

    // 收到领取活动奖励协议
    public void HandlerOperReward(OperActivityRewardResponse response)
    {
        // Only responses whose Opt() is 0 change anything; others are dropped without touching the
        // UI.
        if (response.Opt() == 0)
        {
            int actId = response.actId;

            byte xiaohongdian = response.xiaohongdian;
            // The listener's button tip is changed only when the flag is 0; other values leave it
            // as it was.
            if (mChangeListener != null && xiaohongdian == 0)
            {
                mChangeListener.ChangeButtonTip(actId, xiaohongdian);
            }

            byte nodeId = response.nodeId;
            int curJoinNum = response.curJoinNum;
            byte btnState = response.btnState;
            int skipTarget = response.skipTarget;

            // The row redrawn is the canvas stored by the latest click, not one found through
            // nodeId.
            if (mSelectedCanvas != null)
            {
                // 修改服务器传来的套该活动对应的信息
                for (int i = 0; i < mOperInfoList.Count; i++)
                {
                    // nodeId is matched against targetId, the value the claim button sent.
                    // Patching the first match keeps the entry current, so the row shows the new
                    // state when it is refilled after scrolling.
                    if (mOperInfoList[i].targetId == nodeId)
                    {
                        mOperInfoList[i].curJoinNum = curJoinNum;
                        mOperInfoList[i].btnState = btnState;
                        mOperInfoList[i].skipTarget = skipTarget;
                        break;
                    } 
                }

                // 通过活动ID, 活动操作ID 找到对应的领取按钮，并修改状态
                ModifOperInfoData(mSelectedCanvas, curJoinNum, btnState, skipTarget);
            } else {
                UnityEngine.Debug.LogError("mSelectedCanvas is null");
            }
        }
    }

    protected override void FindCompment()
    {
        operTimeBox = mRoot.GetUI("Txt_shijian") as CommonUI.Editor.UI.UETextBox;
        operDescRth = mRoot.GetUI("html_desc") as CommonUI.Editor.UI.UETextBoxHtml;
        bgImg = mRoot.GetUI("pig_huan") as CommonUI.Editor.UI.UEImageBox;

    }

    // 填充滚动列表的数据
    private void FillOperScrollPanDate()
    {
        if (mOperListScrollPan == null)
        {
            mOperListScrollPan = (UEScrollPan)mRoot.GetUI("scrollpan_jl");
            mOperListScrollPan.OnChildEnterBounds = this.EnterOperChild;
            mOperListScrollPan.OnChildExitBounds = this.ExitOperChild;
            // Set up once with the template's size, one column and one row per entry; later Shows
            // only reset the row count.
            mOperListScrollPan.Initialize(mOperItemCanvas.Width, mOperItemCanvas.Height, mOperInfoList.Count, 1);
        }
        else
        {
            mOperListScrollPan.SetRows(mOperInfoList.Count, true);
        }
    }

    private void ExitOperChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas itemCanvas = obj as UECanvas;
        // The canvas that left the view goes to the end of the pool, so EnterOperChild can reuse
        // it.
        mOperItemCanvasList.Add(itemCanvas);
    }

    //重新修改界面的某个区域的信息
    private void ModifOperInfoData(UECanvas temoNode, int curJoinNum, int btnState, int skipTarget)
    {
        // Redraws only the count text and the button states; the description, progress and reward
        // icons keep what FillOperInfoData put there.
        int jionNum = mJoinNum;      //总共可参与次数

        // 设置活动可参与次数和总次数
        if (curJoinNum > 0)
        {
            // Unlike FillOperInfoData, a count of exactly 0 hides the text here instead of showing
            // it.
            string itemFormatStr = ItemManager.getInstance.gameDictMap.getValue("activityNumber", "gameDictMap1").getValue(1, "gameDictMap2");
            // Slot 0 takes the remaining count and slot 1 the total from Show. For example, 2 and
            // 5 give the dictionary template filled with 2 and 5.
            string curJoinNumStr = string.Format(itemFormatStr, curJoinNum, jionNum);   // （可领取次数：XX/XX）
            UETextBoxHtml joinNumTextBoxHtml = temoNode.GetUI("Txt_kecanyu") as UETextBoxHtml;
            // RichTextHtml is a shared instance, so the target box must be set right before each
            // SetHtmlRichText call.
            RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(joinNumTextBoxHtml);
            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(curJoinNumStr, "", "", "", false);
        } else {
            UETextBoxHtml joinNumTextBoxHtml = temoNode.GetUI("Txt_kecanyu") as UETextBoxHtml;
            joinNumTextBoxHtml.Visible = false;
        }
            
        UETextButton lingqubtn = temoNode.GetUI("btn_lingjiang") as UETextButton;
        // All state widgets are hidden first and the branch below turns on the right ones; without
        // this reset the row could keep buttons from its previous state.
        lingqubtn.Visible = false;

        // 特效动画
        UEImageBox texiao = temoNode.GetUI("image_texiao") as UEImageBox;
        texiao.Visible = false;

        // 跳转
        UETextButton gotobtn = temoNode.GetUI("btn_lingjiang1") as UETextButton;
        // OnClick_GotoButton reads the jump target back from UserTag.
        gotobtn.UserTag = skipTarget;
        gotobtn.Visible = false;

        // 已领取
        UETextButton yilingqu = temoNode.GetUI("btn_yilingqu") as UETextButton;
        yilingqu.Visible = false;
        yilingqu.Enable = false;
        yilingqu.Disable = true;

        // 已领取背景 黑色的 笑脸
        UEImageBox yilingqubg = temoNode.GetUI("yilinqu") as UEImageBox;
        yilingqubg.Visible = false;

        // 领取按钮状态,0 不能领取，显示前往领取按钮，1.可以领取，2 显示已领取
        if (btnState == 0)
        {
            lingqubtn.Visible = true;
            lingqubtn.Enable = false;
            lingqubtn.Disable = true;
            yilingqu.Visible = false;
        } else if (btnState == 1) {
            lingqubtn.Visible = true;
            lingqubtn.Enable = true;
            lingqubtn.Disable = false;
            texiao.Visible = true;
            yilingqu.Visible = false;
        } else {
            yilingqu.Visible = true;
            yilingqubg.Visible = true;
            lingqubtn.Visible = false;
        }

        // 有要跳转的内容的处理
        if (btnState == 0 && skipTarget > 0)
        {
            lingqubtn.Visible = false;
            yilingqu.Visible = false;
            gotobtn.Visible = true;
        }
    }

    // 填充滚动列表的数据
    private void FillOperInfoData(UECanvas temoNode, NormalOperInfo operInfo)
    {
        // 充值活动描述
        UETextBoxHtml descTextBoxHtml = temoNode.GetUI("Txt_leijicz") as UETextBoxHtml;
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(descTextBoxHtml);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(operInfo.actAimDesc, "", "", "", false);

         // 设置充值进度
        int curPro = operInfo.curPro;
        int pro = operInfo.pro;
        UETextBoxHtml proTextBoxHtml = temoNode.GetUI("Txt_jingdu") as UETextBoxHtml;
        // A negative curPro hides the progress; for example curPro 3 with pro 10 shows "3/10".
        if (curPro >= 0)
        {
            string curProStr = curPro + "/" + pro;
            proTextBoxHtml.Visible = true;
            RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(proTextBoxHtml);
            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(curProStr, "", "", "", false);
        } else {
            proTextBoxHtml.Visible = false;
        }
          
        // 设置活动可参与次数和总次数 可参与次数的值为负数则不显示
        int curJoinNum = operInfo.curJoinNum;   //当前可领取次数
        int jionNum = mJoinNum;      //总共可参与次数

        UETextBoxHtml joinNumTextBoxHtml = temoNode.GetUI("Txt_kecanyu") as UETextBoxHtml;
        // A negative count hides the text; 0 is still shown.
        if (curJoinNum >= 0)
        {
            string itemFormatStr = ItemManager.getInstance.gameDictMap.getValue("activityNumber", "gameDictMap1").getValue(1, "gameDictMap2");
            string curJoinNumStr = string.Format(itemFormatStr, curJoinNum, jionNum);   // （可领取次数：XX/XX）

            joinNumTextBoxHtml.Visible = true;
            RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(joinNumTextBoxHtml);
            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(curJoinNumStr, "", "", "", false);
        } else {
            joinNumTextBoxHtml.Visible = false;
        }

        // 显示
        List<OperReward> operRewards = operInfo.operRewards;     //礼包物品信息集合

        // Each row has four icon slots, icon1 to icon4, and all are hidden first. Unused slots
        // stay hidden and rewards past the fourth are not shown.
        UECanvas[] itemCanvases = new UECanvas[4];
        for (int j = 0; j < 4; ++j)
        {
            string itemName = "icon" + (j + 1);
            itemCanvases[j] = temoNode.GetUI(itemName) as UECanvas;
            itemCanvases[j].Visible = false;
        }

        for (int j = 0; j < operRewards.Count && j < 4; j++)
        {
            OperReward tempRewardInfo = operRewards[j];
            ItemBase itemBase = ItemManager.getInstance.getItem(tempRewardInfo.itemId);     // 根据ID获取物品信息
            itemBase.setItemNum(tempRewardInfo.itemNum);
            MFItem rewardItem = new MFItem(itemBase);
            rewardItem.OnTouchClick = OnItemRewardClick;

            itemCanvases[j].Visible = true;
            // The old item is removed first, so a reused row never stacks icons.
            itemCanvases[j].RemoveAllChildren(true);
            itemCanvases[j].AddChild(rewardItem);
        }

        // 活动领取按钮
        UETextButton lingjiangbtn = temoNode.GetUI("btn_lingjiang") as UETextButton;
        // OnClick_RewardButton sends this targetId as the claim's operation id, and the response
        // echoes it as nodeId.
        lingjiangbtn.UserTag = (int)operInfo.targetId;        // 通过Tag传给按钮的事件监听函数一个参数，活动的领取操作
        lingjiangbtn.Visible = false;

        // 特效
        UEImageBox texiao = temoNode.GetUI("image_texiao") as UEImageBox;
        texiao.Visible = false;

        // 设置跳转ID
        int skipTarget = operInfo.skipTarget;

        // 跳转
        UETextButton gotobtn = temoNode.GetUI("btn_lingjiang1") as UETextButton;
        gotobtn.UserTag = operInfo.skipTarget;
        gotobtn.Visible = false;

        // 已领取
        UETextButton yilingqu = temoNode.GetUI("btn_yilingqu") as UETextButton;
        yilingqu.Visible = false;
        yilingqu.Enable = false;
        yilingqu.Disable = true;

        // 已领取背景 黑色的 笑脸
        UEImageBox yilingqubg = temoNode.GetUI("yilinqu") as UEImageBox;
        yilingqubg.Visible = false;

        // When the flag is 1 the row keeps every button hidden, and button text and state are not
        // applied.
        byte isHideButton = operInfo.isHideButton;       // 是否隐藏按钮 1.表示隐藏领取按钮和前往按钮
        if (isHideButton == 1)
        {
            return;
        }
        // 设置按钮文字
        string lingquButtonName = operInfo.buttonName;        
        // The text is applied to the claim button only.
        lingjiangbtn.SetButtonText(lingquButtonName);

        // 领取按钮状态 0 跳转， 1 可以领取，2 显示已领取
               byte lingquButtonState = operInfo.btnState;                                               // 按钮的状态
        // Same state mapping as ModifOperInfoData, so a fill and a response refresh agree.
        if (lingquButtonState == 0)
        {
            lingjiangbtn.Visible = true;
            lingjiangbtn.Enable = false;
            lingjiangbtn.Disable = true;
            yilingqu.Visible = false;
        } else if (lingquButtonState == 1)
        {
            lingjiangbtn.Visible = true;
            lingjiangbtn.Enable = true;
            texiao.Visible = true;
            lingjiangbtn.Disable = false;
            yilingqu.Visible = false;

        } else {
            lingjiangbtn.Visible = false;
            yilingqu.Visible = true;
            yilingqubg.Visible = true;
        }

        // 有要跳转的内容的处理
        if (lingquButtonState == 0 && skipTarget > 0)
        {
            lingjiangbtn.Visible = false;
            yilingqu.Visible = false;
            gotobtn.Visible = true;
        }
    }

    private void OnItemRewardClick(DisplayNode sender)
    {
        // Opens the item's info box with mRoot as its parent.
        MFItemOP.ShowItemInfoBox((sender as MFItem).GetItemInfo(), mRoot, null, false);
    }

    // 领取按钮的监听函数
    private void OnClick_RewardButton(DisplayNode sender)
    {
        UETextButton temBtn = sender as UETextButton;
        // The row is kept so that HandlerOperReward can redraw it when the response arrives.
        mSelectedCanvas = temBtn.Parent as UECanvas;

        // 将按钮事件的Tag传给它父节点，方便后面根据这个来判读点击的是哪个活动
        mSelectedCanvas.UserTag = temBtn.UserTag;

        // 每个活动的操作ID 编号时已经保证了不重复

        int oper = temBtn.UserTag;

        // The claim button's tag is the entry's targetId, sent along with the activity id from
        // Show.
        mOperActivitySysytem.RequestOperReward(mActId, (Byte)oper);
    }

    // 跳转
    private void OnClick_GotoButton(DisplayNode sender)
    {
        UETextButton temBtn = sender as UETextButton;
        mSelectedCanvas = temBtn.Parent as UECanvas;

        // The tag is a jump id. It is looked up in the region UI system, that system is opened and
        // its UI data requested, then the whole activity panel is hidden.
        int skipTarget = temBtn.UserTag;

        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISystem.GetCell(skipTarget);
        regionUISystem.OpenSys(cell);
        MFUIMgr.GetUIData((uint)cell.openFunTarget);

        MFUIOperActivityPanel temPanel = mChangeListener as MFUIOperActivityPanel;
        temPanel.Visible = false;
        temPanel.HideSelf();
    }

    // 滚动列表进入列表需要动态添加子结点
    private UECanvas EnterOperChild(int gx, int gy)
    {
        // Returns null when the pool is empty or gy is past the last entry. With three pooled
        // canvases, at most three rows can be handed out before some are returned.
        if (mOperItemCanvasList.Count > 0 && gy < mOperInfoList.Count)
        {
            // The front canvas is filled and then removed from the pool, so it can't be handed out
            // twice.
            UECanvas itemCanvas = mOperItemCanvasList[0];       // 拿画布
            NormalOperInfo operInfo = mOperInfoList[gy];       // 拿数据

            // 用数据填充这个画布
            FillOperInfoData(itemCanvas, operInfo);

            mOperItemCanvasList.RemoveAt(0);

            return itemCanvas;
        }

        return null;
    }

    // 初始化滚动列表
    private void InitOperScrollPanUI()
    {
        if (mOperItemCanvas == null)
        {
            mOperItemCanvas = mRoot.GetUI("Cvs_daojuwaikuang") as UECanvas;
            mOperItemCanvas.Visible = false;
        }

        // Exactly three clones are made, and their button handlers are wired once here, so filling
        // a row never registers handlers again.
        for (int i = 1; i <= 3; ++i)
        {
            // The template stays hidden and only the clones are shown.
            UECanvas itemCanvas = mOperItemCanvas.Clone() as UECanvas;
            itemCanvas.Visible = true;

            // 添加事件监听器
            UETextButton lingquBtn = itemCanvas.GetUI("btn_lingjiang") as UETextButton;
            lingquBtn.OnTouchClick = this.OnClick_RewardButton;

            UETextButton gotoBtn = itemCanvas.GetUI("btn_lingjiang1") as UETextButton;
            gotoBtn.OnTouchClick = this.OnClick_GotoButton;

            mOperItemCanvasList.Add(itemCanvas);
        }
    }

    // 在主界面MFUIOperActivityPanel中调用，填充活动领奖界面
    public void Show(OperActivityInfoResponse response, int actId = 0)
    {
        // The data is stored before FillOperScrollPanDate, so the new row count and EnterOperChild
        // both see the new entries.
        mRoot.Visible = true;

        mActId = actId;
        mJoinNum = response.joinNum;        //总共可参与次数

        operTimeBox.Text = response.actTime;

        // 活动描述
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(operDescRth);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(response.actDesc, "", "", "", false);

        string imagePicName = response.actPic;
        // The old entries are cleared first, so rows from a previous activity cannot show up.
        mOperInfoList.Clear();
        response.normalOperInfoList.ForEach(i => { mOperInfoList.Add(i); });

        // 填充滚动列表
        FillOperScrollPanDate();

        // 设置背景图片
        string imagePicParh = response.actPic;
        // The picture name from actPic is looked up under the dynamic folder with a .png suffix;
        // if no image comes back, the previous background stays.
        Image image = MFUICommon.CreateImage(imagePicParh, "/dynamic/jincaihuodong/", ".png");
        if (image != null)
        {
            bgImg.SetImage(image, null);
        }
    }

    //这里不能执行set ，只能是调用该函数
    public override void Hide()
    {
        // Only hides the root; the entries, the pool and the scroll panel are kept for the next
        // Show.
        mRoot.Visible = false;
    }

    public override void Dispose()
    {
        // Only canvases sitting in the pool are disposed here, each one detached from its parent
        // first.
        for (int i = 0; i < mOperItemCanvasList.Count; i++)
        {
            UECanvas temCanvas = mOperItemCanvasList[i];
            temCanvas.RemoveFromParent(false);
            temCanvas.Dispose();
        }
        // mRoot is cleared before the base class disposes the rest of the form.
        mRoot = null;

        base.Dispose();
    }
}
