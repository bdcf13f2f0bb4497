/*
 * Shows the cumulative-recharge rewards as a paged, horizontally scrolling list, one page per
 * reward, with a dot indicator and, below it, a description and action buttons for the current
 * page. Construction loads the layout, wires the buttons, registers handlers on
 * RechargeRewardSystem and sends RechargeRewardRequest(2). The reply arrives in SetRechargeInfo,
 * which caches descriptions, states and ids by page index and builds the scroll list; its CallBack
 * fills each page canvas. SetCurPageInfo drives the bottom area from those caches and stamps the
 * shared receive button with the page's canvas and reward id. A claim goes out through
 * OnClickReceive and comes back in ReceiveRewardSuccess, which updates the caches for that one
 * reward and then advances a page.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using static RichTextHtml;
using CommonUI.Cell.Game;
using CommonUI.UI;
using CommonUI.Layout;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Gemo;
public class MFUIAccumulativeRechargePanel : MaskScreenUI
{
    private UERoot mRoot;
    private UETextButton btnClose;
    private UETextButton btnRecharge;//立即充值
    private UETextButton btnReceive;//领奖按钮
    private UEImageBox btnCPJ;//领奖按钮的CPJ
    private UETextBoxHtml mDescHtml;
    private UECanvas mCurCvs;
    private List<RechargeRewardInfo> mInfoList = new List<RechargeRewardInfo>();
    /// <summary>
    /// Keyed by page index. Each array comes from getPayRewardInfo: entries [0] and [1] are used as
    /// the page image and effect names, and [2] as the HTML description.
    /// </summary>
    private Dictionary<int/*当前page*/, string[]/*描述*/> mDescDic = new Dictionary<int, string[]>();
    private List<UECanvas> mCvsList = new List<UECanvas>();//当前显示的canvas list
    private List<int> mIdList = new List<int>();//当前显示的canvas 的id
    private int mRewardId = 0;//当领取奖励时确定领取那个奖励的id ,避免当前界面奖励未显示全被刷新掉
    /// <summary>
    /// Recharge amount received with the reward list; it is passed back into every getPayRewardInfo
    /// call.
    /// </summary>
    private int mCurRecharge;
    /// <summary>
    /// Reward state per page index, parallel to mInfoList: 0 means the condition is not met, 1
    /// claimed, 2 claimable, as the switch in SetCurPageInfo reads it.
    /// </summary>
    private int[] mDescState;
    private UEScrollPanList scrollPanList;
    /// <summary>
    /// Page currently shown; set to the first unfinished reward on load and updated when scrolling
    /// stops.
    /// </summary>
    private int mCurPage;
    private RechargeRewardSystem mSystem;
    public MFUIAccumulativeRechargePanel()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/leijichongzhi/leijichongzhi.gui.xml") as UERoot;
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;

        AddChild(mRoot);
        FindCompment();
    }
    protected override void FindCompment()
    {
        UECanvas canvasBg = mRoot.GetUI("waijiemian") as UECanvas;
        // The root sits at the screen center, and shifting the background by half its size centers
        // it on the root's origin.
        canvasBg.X = - canvasBg.Width * 0.5f;
        canvasBg.Y = -canvasBg.Height * 0.5f;
        mDescHtml = mRoot.GetUI("txt1") as UETextBoxHtml;
        btnClose = mRoot.GetUI("guanbianniu") as UETextButton;
        btnClose.OnTouchClick = OnBtn_Close;
        btnRecharge = mRoot.GetUI("lijichongzhi") as UETextButton;
        btnRecharge.OnTouchClick = OnBtn_Recharge;
        btnReceive = mRoot.GetUI("lingqujiangli") as UETextButton;
        btnReceive.OnTouchClick = OnClickReceive;
        btnCPJ = mRoot.GetUI("anniucpj") as UEImageBox;

        // OnRechargeRewardInfo is assigned with =, so it replaces any handler set earlier, while
        // OnReceiveReward is added with +=.
        mSystem = GameSystem.GetGameSystem<RechargeRewardSystem>();
        mSystem.OnRechargeRewardInfo = SetRechargeInfo;
        mSystem.OnReceiveReward += ReceiveRewardSuccess;
        mSystem.RechargeRewardRequest(2);
        Show();
    }

    public override bool IsFullScreen()
    {
        return false;
    }
    private void OnBtn_Close(DisplayNode sender)
    {
        Hide();
    }
    public override void Show()
    {
        isShow = true;
        Enable = true;
        // Starts the root at a tenth of its size, and a 0.4 s elastic scale grows it to full size.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction spacl = new ScaleAction();
		spacl.ScaleX = 1.0f;
        spacl.ScaleY = 1.0f;
        spacl.Duration = 0.4f;
        spacl.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTICINOUT;
        mRoot.AddAction(spacl);
    }
    public override void Hide()
    {
        isShow = false;
        // Shrinks the root to a tenth over 0.3 s; the panel is only closed in HideCallBack once
        // the animation ends.
        ScaleX = ScaleY = 1.0f;
        ScaleAction spacl = new ScaleAction();
        spacl.ScaleX = 0.1f;
        spacl.ScaleY = 0.1f;
        spacl.Duration = 0.3f;
        spacl.TransitionsType = (int)CommonUI.Action.TransitionsType.BACKIN;
        spacl.ActionFinishCallBack = HideCallBack;

        mRoot.AddAction(spacl);
    }
    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
    private void OnBtn_Recharge(DisplayNode sender)
    {
        VIPSystem system = GameSystem.GetGameSystem<VIPSystem>();
        system.OpenRechargePanel();
        // Closes at once, without the shrink animation, after the VIP recharge panel is opened.
        CloseSelf();
    }
    public override uint GetID()
    {
        return 40120302u;
    }
    public override void Dispose()
    {
        if (scrollPanList != null)
        {
            scrollPanList.Clear();
            scrollPanList = null;
        }
        mRoot = null;
        btnClose = null;
        btnRecharge = null;
        mInfoList.Clear();
        mCurCvs = null;
        mRewardId = 0;
        // Both system handlers are detached so a later reply or claim does not reach this disposed
        // panel.
        mSystem.OnRechargeRewardInfo = null;
        mSystem.OnReceiveReward -= ReceiveRewardSuccess;
        mSystem = null;
        base.Dispose();
    }
    /// <summary>
    /// 领取奖励成功回调
    /// </summary>
    private void ReceiveRewardSuccess()
    {
        // The claimed reward is found by the id saved in OnClickReceive, not by the current page,
        // so scrolling while the request is pending still marks the right reward.
        SetRewardInfoState();
        // Moves the scroll pan one page forward after a claim. On the last page there is no next
        // page, so the scroll pan stays where it is.
        if (mCurPage < mInfoList.Count - 1)
        {
            int showIndex = mCurPage + 1;
            UEScrollPan scrollPanel = mRoot.GetUI("yidongkuang") as UEScrollPan;
            scrollPanel.ShowAt(showIndex, 0, true);
        }
    }
    private void SetRewardInfoState()
    {
        // Stops at the first entry whose id matches mRewardId; if none matches, nothing changes.
        for (int i = 0; i < mInfoList.Count; i++)
        {
            if (mRewardId == mInfoList[i].id)
            {
                mInfoList[i].state = (int)RechargeRewardInfo.RewardGotState.Got;
                // mCurCvs, saved at click time, is the canvas of the claimed page, so its slots
                // are redrawn with the claimed mark.
                SetItemInfo(mCurCvs, mInfoList[i]);

                // The old entry is removed before the new one is added because Dictionary.Add
                // throws on an existing key; the new text is fetched with the updated state.
                mDescDic.Remove(i);
                mDescState[i] = mInfoList[i].state;
                string[] descInfo = RoleDataManager.getInstance().getPlayer().vipData.getPayRewardInfo(mInfoList[i].id, mCurRecharge, mInfoList[i].state);
                mDescDic.Add(i, descInfo);
                // Refreshes the bottom area for the current page, which is the claimed one unless
                // the user scrolled away.
                SetCurPageInfo(mCurPage);
                break;
            }
        }
    }

    /// <summary>
    /// 首次打开界面,先显示没有领取的奖励
    /// </summary>
    /// <param name="num"></param>
    /// <param name="infoList"></param>
    private void SetRechargeInfo(int num, List<RechargeRewardInfo> infoList)
    {
        mCurRecharge = num;
        mInfoList.Clear();
        mInfoList.AddRange(infoList);
        mDescDic.Clear();
        mIdList.Clear();
        mCvsList.Clear();
        // All three caches are rebuilt from scratch and indexed by position in infoList, so page
        // index, list index and dictionary key are the same number.
        mDescState = new int[infoList.Count];
        bool isFirstNotGotData = false;
        for (int i = 0; i < infoList.Count; i++)
        {
            string[] descInfo = RoleDataManager.getInstance().getPlayer().vipData.getPayRewardInfo(infoList[i].id, mCurRecharge, infoList[i].state);
            mDescState[i] = infoList[i].state;
            mDescDic.Add(i, descInfo);
            mIdList.Add(infoList[i].id);
            if (infoList[i].state == (int)RechargeRewardInfo.RewardGotState.CanGot/*可领取*/ || infoList[i].state == (int)RechargeRewardInfo.RewardGotState.NotGot)
            {//未领取或未满足条件的 显示偏移量为i
                if (!isFirstNotGotData)
                {//找到第一个未领取的数据
                    // For example, states [1, 1, 2, 0] give mCurPage = 2. If every reward is
                    // claimed, mCurPage keeps its previous value, which is 0 on first open.
                    mCurPage = i;
                    isFirstNotGotData = true;
                }
            }
        }
        // The indicator dots depend on mInfoList.Count, so they are built only after the list has
        // been copied.
        InitIndicator();
        UEScrollPan scrollPanel = mRoot.GetUI("yidongkuang") as UEScrollPan;
        UECanvas mDescCanvas = mRoot.GetUI("leijichongzhizhengye") as UECanvas;
        // The hidden canvas is passed to UEScrollPanList as the page canvas, together with
        // CallBack, which fills a canvas for a given index.
        mDescCanvas.Visible = false;
        scrollPanel.EnablePage = true;//开启page模式
        scrollPanel.OnStart = StartScrollPan;
        scrollPanel.OnStop = StopScrollPan;
        scrollPanList = new UEScrollPanList(scrollPanel, mDescCanvas, ScrollPanType.NormalXMove, infoList.Count, CallBack, 10);
        scrollPanel.ShowAt(mCurPage, 0, true);//设置中间位置显示多少个条目
        // SetCurPageInfo reads scrollPanList.GetCanvasList(), so it must run after the list has
        // been created.
        SetCurPageInfo(mCurPage);
    }
    /// <summary>
    /// 显示相应canvas的data
    /// </summary>
    /// <param name="cvs"></param>
    /// <param name="index"></param>
    private void CallBack(UECanvas cvs, int index)
    {
        RechargeRewardInfo rewardInfo = mInfoList[index];
        cvs.UserData = rewardInfo;
        //描述上的匹配
        //UserTag 0:未领取；1：已领取；2：可领取；
        SetItemInfo(cvs, rewardInfo);
        string[] descInfo = RoleDataManager.getInstance().getPlayer().vipData.getPayRewardInfo(rewardInfo.id, mCurRecharge, rewardInfo.state);
        // The page picture and effect are set only when getPayRewardInfo returns both names;
        // otherwise the canvas keeps what its layout shows.
        if (descInfo != null)
        {
            if (descInfo[0] != null && descInfo[1] != null)
            {//已经满足条件，显示图片
                SetImgInfo(cvs, descInfo[0], descInfo[1]);
            }
        }
    }
    /// <summary>
    /// 领取按钮
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickReceive(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        // Both values come from what SetCurPageInfo last stamped on the button. They are kept in
        // fields because the success callback carries no arguments.
        mRewardId = btn.UserTag;
        mCurCvs = btn.UserData as UECanvas;
        mSystem.ReceiveRechargeRewardRequest(mRewardId);
    }
    private void SetImgInfo(UECanvas cvs, string imgName, string cpjName)
    {
        UEImageBox r_img = cvs.GetUI("leijichongzhitu") as UEImageBox;
        UEImageBox cpjBox = cvs.GetUI("CPJ") as UEImageBox;
        // Old effect children are removed first so that repeated calls on the same canvas do not
        // stack effects.
        cpjBox.RemoveAllChildren(true);
        cpjBox.Visible = true;
        CSpriteMeta meta = MFUICommon.CreateCSpriteMeta(cpjName, "/dynamic/leijichongzhi/" + cpjName + "/output/", cpjName);
        UILayout layout = new UILayout(UILayoutStyle.Style.UI_IMAGE);
        layout.InitFromSprite(UILayoutStyle.Style.UI_SPRITE, meta, 0);
        cpjBox.Layout = layout;
        Image img = MFUICommon.CreateImage(imgName, "/dynamic/leijichongzhi/",".png");
        r_img.SetImage(img);
    }
    private void SetItemInfo(UECanvas cvs, RechargeRewardInfo info)
    {
        UECanvas Cvs_reward = cvs.GetUI("chongzhijiangli") as UECanvas;
        // Slot k+1 (waikuang1, waikuang2, ...) shows item k. itemNum is read at the same index, so
        // both arrays need the same length, and slots past itemId.Length are left untouched.
        for (int i = 0; i < info.itemId.Length; i++)
        {
            UECanvas ItemCvs = Cvs_reward.GetUI("waikuang" + (i + 1)) as UECanvas;
            ItemCvs.Visible = true;

            ItemBase itemBase = ItemManager.getInstance.getItem(info.itemId[i]);
            itemBase.setItemNum(info.itemNum[i]);
            MFItem item = new MFItem(itemBase);
            item.OnTouchClick = OnClickItem;

            UECanvas ienCvs = ItemCvs.GetUI("Icon") as UECanvas;
            // Clearing before adding keeps one item per slot when a page is refilled, for example
            // after a claim.
            ienCvs.RemoveAllChildren(true);
            ienCvs.AddChild(item);
            UELabel nameLabel = ItemCvs.GetUI("name") as UELabel;
            nameLabel.Text = itemBase.getItemNameLang();

            UEImageBox duangBox = ItemCvs.GetUI("duang") as UEImageBox;
            if (duangBox != null)
            {
                duangBox.Visible = false;
                // duang is shown only for state 2 (claimable).
                if (info.state == 2)
                {
                    duangBox.Visible = true;
                }
            }
        }
        UEImageBox Img_ylingqu = cvs.GetUI("ylingqu") as UEImageBox;
        Img_ylingqu.Visible = false;
        if (info.state == 1)
        {//0表示未满足条件 1表示已领取 2表示可领取
            Img_ylingqu.Visible = true;
        }
    }
    private void OnClickItem(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        // Type 3 items open a panel cast to MFUIFashionTipsPanel so that its renew button can be
        // hidden; other types use the plain info box.
        if (item.GetItemInfo().getItemType() == 3)
        {
            MFUIFashionTipsPanel panel = MFItemOP.ShowItemInfoBox(item.GetItemInfo()) as MFUIFashionTipsPanel;
            panel.SetRenewBtnShow(false);
        }
        else
        {
            MFItemOP.ShowItemInfoBox(item.GetItemInfo());
        }
    }
    /// <summary>
    /// This overload takes the page index directly and only moves the dots, leaving mCurPage and
    /// the bottom area as they are.
    /// </summary>
    private void StopScrollPan(UECanvas cvs, int index)
    {//stop 重新设置indicator
        ResetPageIndicator(index);
    }
    private void StartScrollPan(DisplayNode sender)
    {

    }
    /// <summary>
    /// This overload asks the scroll pan for its page, then moves the dots, records mCurPage and
    /// refreshes the description and buttons.
    /// </summary>
    private void StopScrollPan(DisplayNode sender)
    {//stop 重新设置indicator
        UEScrollPan scrollPan = mRoot.GetUI("yidongkuang") as UEScrollPan;
        int curPage = scrollPan.GetCurrentPage();
        ResetPageIndicator(curPage);
        mCurPage = curPage;
        SetCurPageInfo(curPage);
    }
    private void SetCurPageInfo(int page)
    {//设置描述和button
        // Indexing rather than TryGetValue means every page from 0 to Count-1 needs an entry,
        // which SetRechargeInfo adds for each index.
        string[] descInfo = mDescDic[page];
        if (descInfo != null)
        {
            if (descInfo[2] != null)
            {
                RichTextHtmlInstents.setUETextBoxHtml(mDescHtml);
                RichTextHtmlInstents.SetHtmlRichText(descInfo[2], string.Empty, string.Empty, string.Empty, false);
            }
            // All three controls are hidden first so that each state shows only its own set. A
            // state outside 0 to 2 leaves them all hidden.
            btnReceive.Visible = false;
            btnCPJ.Visible = false;
            btnRecharge.Visible = false;
            switch (mDescState[page])
            {
                case 0://未满足条件
                    btnCPJ.Visible = true;
                    btnRecharge.Visible = true;
                    break;
                case 1://已领取
                    btnReceive.Disable = true;
                    btnReceive.Enable = false;
                    btnReceive.Visible = true;
                    break;
                case 2://可以领取
                    btnReceive.Visible = true;
                    btnReceive.Disable = false;
                    btnReceive.Enable = true;
                    btnCPJ.Visible = true;
                    break;
            }
        }

        // The receive button is shared by all pages, so each refresh rebinds it to that page's
        // canvas and reward id for OnClickReceive.
        List<UECanvas> canvaslist = scrollPanList.GetCanvasList();
        btnReceive.UserData = canvaslist[page];
        btnReceive.UserTag = mIdList[page];
    }
    private void InitIndicator()
    {
        UEImageBox bigDot = (UEImageBox)mRoot.GetUI("pageDotBig");
        UEImageBox smallDot = (UEImageBox)mRoot.GetUI("pageDotSmall");
        // One small dot is needed per non-current page: the loop adds Count-2 clones and the
        // original becomes pageDotSmall_0. For example, 5 rewards give clones _1 to _3 plus _0,
        // four small dots, with the big dot as the fifth.
        for (int i = 1; i < mInfoList.Count - 1; i++)
        {
            UEImageBox clone = (UEImageBox)smallDot.Clone();
            clone.EditName = "pageDotSmall_" + i;
            smallDot.Parent.AddChild(clone);
        }
        smallDot.EditName = "pageDotSmall_" + 0;
        ResetPageIndicator(0);
    }
    private void ResetPageIndicator(int page)
    {
        // Dots are 50 apart and centered on half the background width: with a width of 600 and 5
        // rewards, pre = 300 - 2 * 50 = 200, giving positions 200, 250, 300, 350 and 400.
        int stepLong = 50;
        //居中
        int pre = (int)((mRoot.GetUI("waijiemian").Bounds.width * 0.5f - (mInfoList.Count - 1) * 0.5 * stepLong));
        int smallIndex = 0;
        // The big dot takes the page's position and the small dots fill the rest in order. For
        // example, page 2 of 5 puts the big dot at 300 and small dots 0 to 3 at 200, 250, 350 and
        // 400.
        for (int i = 0; i < mInfoList.Count; i++)
        {
            if (i == page)
            {
                UEImageBox img_big = (UEImageBox)mRoot.GetUI("pageDotBig");
                if (img_big != null)
                {
                    img_big.X = pre + stepLong * i;
                }
            }
            else
            {
                UEImageBox img = (UEImageBox)mRoot.GetUI("pageDotSmall_" + smallIndex);
                if (img != null)
                {
                    img.X = pre + stepLong * i;
                }
                smallIndex++;
            }
        }
    }
}
