/*
 * Shows a chapter's star-reward panel: a star count label, a progress gauge and three reward
 * slots, each driven by a nested StarNode. InitData must run before ShowChapter, since ShowChapter
 * reads mData.Chapters. ShowChapter fills the label and gauge, hides every slot, then hands the
 * chapter's rewards to the slots. A slot whose reward is in the YiKaiQi state shows floating item
 * bubbles that bob through chained move actions; clicking it raises the shared DoStar delegate and
 * plays a burst, fly-up and fade. Holding a WeiKaiQi slot shows the shared MFUIBS_PVE_Lv2_StarItem
 * popup until the touch ends or leaves, and Update later plays the open animation on slots with a
 * matching star number.
 */
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
public class MFUIBS_PVE_Lv2_Star
{
    const string CANVAS = "Cvs_star";
    const string JINDU = "Gg_star";
    const string COUNT = "Txt_have";
    const string STAR = "Cvs_starreward";
    const string FLOAT = "Cvs_piaofu";
    BSD_PVE mData;
    BSD_PVE_Chapter mCurrateChapter;
    UECanvas mCanvas;
    UEGauge mJinDu;
    UELabel mCount;
    MFUIBS_PVE_Lv2_StarItem mItem;
    /// <summary>
    /// Slot i is bound to the canvases named STAR and FLOAT with the suffix i + 1.
    /// </summary>
    StarNode[] mStars = new StarNode[3];
    public MFUIBS_PVE_Lv2_Star(UERoot root, MFUIBS_PVE_Lv2_StarItem item, StarNode.DoStar star)
    {
        mItem = item;
        // mCanvas must be set before the loop, because each slot's floating canvas is looked up
        // inside it.
        mCanvas = root.GetUI(CANVAS) as UECanvas;
        for (int i = 0; i < mStars.Length; i++)
        {
            mStars[i] = new StarNode(mItem, star);
            mStars[i].InitUI(root.GetUI(STAR + (i + 1)) as UECanvas, mCanvas.GetUI(FLOAT + (i + 1)) as UECanvas);
        }
        LoadFile();
    }
    public void InitData(BSD_PVE data)
    {
        mData = data;
    }
    public void Dispose()
    {
        foreach (var item in mStars)
        {
            item.Dispose();
        }
    }
    private void LoadFile()
    {
        mJinDu = mCanvas.GetUI(JINDU) as UEGauge;
        mCount = mCanvas.GetUI(COUNT) as UELabel;
    }
    public void ShowChapter(int id, BSD_PVE_Enum.LevelType type)
    {
        BSD_PVE_Chapter chapter;
        // An unknown chapter id clears the current chapter and hides the whole panel.
        if (mData.Chapters.TryGetValue(id, out chapter))
        {
            mCurrateChapter = chapter;
            mCanvas.Visible = true;
            mCount.Text = mCurrateChapter.StarHave(type);
            mJinDu.Percent = mCurrateChapter.StarProcess(type);
            // Every slot is hidden first, so slots left unfilled for this chapter do not keep
            // showing the previous chapter's reward.
            foreach (var item in mStars)
            {
                item.Hide();
            }
            var rewards = mCurrateChapter.Rewards(type);
            if (rewards != null)
            {
                // Short reward lists fill slots from the right: one reward goes to slot 2, and two
                // rewards go to slots 1 and 2, leaving slot 0 hidden.
                if (rewards.Count == 1)
                {
                    mStars[2].InitData(rewards[0], id, type);
                }
                else if (rewards.Count == 2)
                {
                    mStars[1].InitData(rewards[0], id, type);
                    mStars[2].InitData(rewards[1], id, type);
                }
                else
                {
                    // Three or more rewards fill slots 0 to 2 in order, and any beyond the third
                    // are dropped; an empty list leaves every slot hidden.
                    int tmp = 0;
                    foreach (var item in rewards)
                    {
                        if (tmp < mStars.Length)
                        {
                            mStars[tmp++].InitData(item, id, type);
                        }
                    }
                }
            }
        }
        else
        {
            mCurrateChapter = null;
            mCanvas.Visible = false;
        }
    }
    /// <summary>
    /// Only the star number is matched; id and type are not read, and every slot whose reward has
    /// that StarNum plays its open animation.
    /// </summary>
    public void Update(int id, byte type, short star)
    {
        foreach (var item in mStars)
        {
            if (item.IsThisStar(star))
            {
                item.DoOpen();
            }
        }
    }
    public class StarNode
    {
        /// <summary>
        /// Raised on click with the chapter id, the level type cast to byte and the reward's star
        /// count cast to short.
        /// </summary>
        public delegate void DoStar(int chapter, byte type, short star);
        const string BTN = "Btn_get";
        const string NUM = "Txt_neednum";
        const string YILING = "Img_already";
        const string YIKAIQI = "Eff_enough";
        const string WEIKAIQI = "Img_normal";
        BSD_PVE_Chapter.StarReward mData;

        UECanvas mFloatCvs;
        UECanvas mCanvas, mItemCvs;
        UETextButton mBtn;
        UELabel mNum;
        event DoStar GetStar;
        UEImageBox mYiLing, mYiKaiQi, mWeiKaiQi;
        MFUIBS_PVE_Lv2_StarItem mItem;
        int mSelectChapter;
        BSD_PVE_Enum.LevelType mChapterType;
        /// <summary>
        /// Design Y positions of the three bubble canvases, captured once in InitUI so
        /// InitItemFloat can put bubbles back after bobbing or the fly-up has moved them.
        /// </summary>
        List<float> mPos = new List<float>();
        /// <summary>
        /// Bubble canvases that currently have a running bob loop; a canvas leaves the set when its
        /// loop finds it hidden.
        /// </summary>
        HashSet<UECanvas> mBobbing = new HashSet<UECanvas>();
        public StarNode(MFUIBS_PVE_Lv2_StarItem item, DoStar star)
        {
            mItem = item;
            GetStar = star;
        }
        public void InitUI(UECanvas root, UECanvas floatCvs)
        {
            mCanvas = root;
            mFloatCvs = floatCvs;
            mFloatCvs.Visible = true;
            // The first bubble canvas serves as the clone template for ItemFloat.
            mItemCvs = mFloatCvs.GetUI("Cvs_jiangli1") as UECanvas;
            mBtn = root.GetUI(BTN) as UETextButton;
            // The button and the floating canvas share the same handlers, and touch-out is treated
            // like touch-end so the popup is removed when the finger slides off.
            mBtn.OnTouchClick = OnGet_Click;
            mBtn.OnTouchBegin = OnGet_Long;
            mBtn.OnTouchEnd = OnGet_End;
            mBtn.OnTouchOut = OnGet_End;
            mFloatCvs.OnTouchClick = OnGet_Click;
            mFloatCvs.OnTouchBegin = OnGet_Long;
            mFloatCvs.OnTouchEnd = OnGet_End;
            mFloatCvs.OnTouchOut = OnGet_End;
            mNum = root.GetUI(NUM) as UELabel;
            mYiLing = root.GetUI(YILING) as UEImageBox;
            mYiKaiQi = root.GetUI(YIKAIQI) as UEImageBox;
            mWeiKaiQi = root.GetUI(WEIKAIQI) as UEImageBox;
            mCanvas.Visible = false;
            mPos.Clear();
            // Bubbles start hidden and pass touches through, and each one's starting Y is recorded
            // in mPos by index.
            for (int i = 1; i <= 3; i++)
            {
                var floatitem = mFloatCvs.GetUI("Cvs_jiangli" + i) as UECanvas;
                floatitem.TouchPassHere = true;
                floatitem.Visible = false;
                mPos.Add(floatitem.Y);
            }
        }
        /// <summary>
        /// Stores the reward and its chapter context for the click and press handlers, then
        /// refreshes the state images and bubbles.
        /// </summary>
        public void InitData(BSD_PVE_Chapter.StarReward data, int id, BSD_PVE_Enum.LevelType type)
        {
            mData = data;
            mSelectChapter = id;
            mChapterType = type;
            mCanvas.Visible = true;
            mNum.Text = mData.StarNum + "";
            InitState();
            InitItemFloat(data);
        }
        /// <summary>
        /// Clears all three state images, then shows the one matching the reward's state; the
        /// YiKaiQi image loops its animation (-1).
        /// </summary>
        private void InitState()
        {
            mYiLing.Visible = false;
            mYiKaiQi.Visible = false;
            mWeiKaiQi.Visible = false;
            if (mData.State == BSD_PVE_Enum.StarState.YiLing)
            {
                mYiLing.Visible = true;
            }
            if (mData.State == BSD_PVE_Enum.StarState.YiKaiQi)
            {
                mYiKaiQi.Visible = true;
                mYiKaiQi.PlayAnimate(0, -1, null);
            }
            if (mData.State == BSD_PVE_Enum.StarState.WeiKaiQi)
            {
                mWeiKaiQi.Visible = true;
            }
        }
        /// <summary>
        /// Builds cloned bubbles centred in the floating canvas after the first item has been
        /// appended again. For example, a width of 100 and a count of 3 give start = 50 - 45 = 5,
        /// so X = 5, 35, 65.
        /// </summary>
        private void ItemFloat(BSD_PVE_Chapter.StarReward data)
        {
            if (data.Items.Count > 0)
            {
                data.Items.Add(data.Items[0]);
            }
            mFloatCvs.RemoveAllChildren();

            int itemwidth = 30;
            int start = (int)(mFloatCvs.Width * 0.5f - (data.Items.Count * 0.5 * itemwidth));
            if (mData.State == BSD_PVE_Enum.StarState.YiKaiQi)
            {
                for (int i = 0; i < data.Items.Count; i++)
                {
                    var item = ItemManager.getInstance.getItem(data.Items[i].ItemId);
                    UECanvas can = mItemCvs.Clone() as UECanvas;
                    can.X = start + itemwidth * i;
                    mFloatCvs.AddChild(can);
                    var icon = can.GetUI("Img_icon1") as UEImageBox;
                    CommonUI.Display.Image im = MFUICommon.CreateImage(item.getItemIcon(), "/Icon/", ".png");
                    if (im != null)
                    {
                        icon.SetImage(im);
                    }
                    // The first three clones get different Y offsets and different bob entry
                    // points, so they do not move in step.
                    switch (i)
                    {
                        case 0:
                            OnUp(can);
                            break;
                        case 1:
                            can.Y += 4f;
                            OnMiddle(can);
                            break;
                        case 2:
                            can.Y += 14f;
                            OnTop(can);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        //jiangli1
        private void OnUp(UECanvas cvs)
        {
            // One half of the bob loop: a move of +5 in Y over 0.6s, after which OnTop moves the
            // canvas -5, so a full cycle returns it to where it started.
            MoveAction action = new MoveAction();
            action.TargetX = cvs.X;
            action.TargetY = cvs.Y + 5f;
            action.Duration = 0.6f;
            action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_EASE_IN_OUT;
            action.ActionFinishCallBack = OnUpFinish;
            cvs.AddAction(action);
        }
        private void OnUpFinish(IActionCompment sender)
        {
            UECanvas cvs = sender as UECanvas;
            // A hidden canvas ends the loop here and is dropped from mBobbing, so the next
            // InitItemFloat can start a fresh loop for it.
            if (!cvs.Visible)
            {
                mBobbing.Remove(cvs);
                return;
            }
            OnTop(cvs);
        }
        //jiangli2
        private void OnMiddle(UECanvas cvs)
        {
            // A +7 move over 1s, followed by the regular OnTop/OnUp cycle.
            MoveAction action = new MoveAction();
            action.TargetX = cvs.X;
            action.TargetY = cvs.Y + 7f;
            action.Duration = 1f;
            action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_EASE_IN_OUT;
            action.ActionFinishCallBack = OnMiddleFinish;
            cvs.AddAction(action);
        }
        private void OnMiddleFinish(IActionCompment sender)
        {
            UECanvas cvs = sender as UECanvas;
            OnTop(cvs);
        }
        //jiangli3
        private void OnTop(UECanvas cvs)
        {
            //向上飞
            MoveAction action = new MoveAction();
            action.TargetX = cvs.X;
            // Moves -5 in Y over 0.6s, then OnTopFinish either continues with OnUp or stops the
            // loop if the canvas is hidden.
            action.TargetY = cvs.Y - 5f;
            action.Duration = 0.6f;
            action.TransitionsType = (int)CommonUI.Action.TransitionsType.SINE_EASE_IN_OUT;
            action.ActionFinishCallBack = OnTopFinish;
            cvs.AddAction(action);
        }
        private void OnTopFinish(IActionCompment sender)
        {
            UECanvas cvs = sender as UECanvas;
            if (!cvs.Visible)
            {
                mBobbing.Remove(cvs);
                return;
            }
            OnUp(cvs);
        }
        /// <summary>
        /// Reuses the three designed bubble canvases rather than clones, and shows them only when
        /// the reward is in YiKaiQi. A fourth item looks up a fourth canvas name and is skipped by
        /// the null check.
        /// </summary>
        private void InitItemFloat(BSD_PVE_Chapter.StarReward data)
        {
            for (int i = 1; i <= 3; i++)
            {
                var item = mFloatCvs.GetUI("Cvs_jiangli" + i) as UECanvas;
                item.TouchPassHere = true;
                item.Visible = false;
            }
            if (mData.State == BSD_PVE_Enum.StarState.YiKaiQi)
            {
                for (int i = 0; i < data.Items.Count; i++)
                {
                    var item = ItemManager.getInstance.getItem(data.Items[i].ItemId);
                    UECanvas can = mFloatCvs.GetUI("Cvs_jiangli" + (i + 1)) as UECanvas;
                    if (can != null)
                    {
                        // Y and alpha are restored because an earlier click may have moved the
                        // bubble up 50 and faded it to 0.
                        can.Y = mPos[i];
                        can.Visible = true;
                        can.Alpha = 1f;
                        UEImageBox bom = can.GetUI("Eff_baozha" + (i + 1)) as UEImageBox;
                        bom.Visible = false;
                        UEImageBox qipao = can.GetUI("Eff_qipao" + (i + 1)) as UEImageBox;
                        qipao.Visible = true;
                        var icon = can.GetUI("Img_icon" + (i + 1)) as UEImageBox;
                        CommonUI.Display.Image im = MFUICommon.CreateImage(item.getItemIcon(), "/Icon/", ".png");
                        if (im != null)
                        {
                            icon.SetImage(im);
                        }
                        // A lone item is placed at X 20; when there are several items, only the
                        // first is moved, to X 13.
                        if (data.Items.Count == 1 && i == 0)
                        {
                            can.X = 20f;
                        }
                        else if (i == 0)
                        {
                            can.X = 13f;
                        }
                        // Add returns false when the canvas is already bobbing, which keeps a
                        // second action chain from stacking on the same canvas.
                        if (mBobbing.Add(can))
                        {
                            OnUp(can);
                        }
                    }
                }
            }
        }
        public void Dispose()
        {
            GetStar = null;
        }
        public void Hide()
        {
            mCanvas.Visible = false;
            for (int i = 1; i <= 3; i++)
            {
                var item = mFloatCvs.GetUI("Cvs_jiangli" + i) as UECanvas;
                item.TouchPassHere = true;
                item.Visible = false;
            }
        }
        /// <summary>
        /// Acts only in YiKaiQi. It raises DoStar, then bursts all three bubbles, including any
        /// that were hidden.
        /// </summary>
        private void OnGet_Click(DisplayNode sender)
        {
            if (mData != null && mData.State == BSD_PVE_Enum.StarState.YiKaiQi)
            {
                if (GetStar != null)
                {
                    GetStar(mSelectChapter, (byte)mChapterType, (short)mData.StarNum);
                }
                for (int i = 1;i <= 3; i++)
                {
                    var cvs = mFloatCvs.GetUI("Cvs_jiangli" + i) as UECanvas;
                    UEImageBox qipao = cvs.GetUI("Eff_qipao" + i) as UEImageBox;
                    qipao.Visible = false;
                    UEImageBox bom = cvs.GetUI("Eff_baozha" + i) as UEImageBox;
                    bom.Visible = true;
                    bom.PlayAnimate(0, 1, FloatPlayCallback);
                }
            }
        }
        /// <summary>
        /// When a burst finishes, it is hidden and its parent bubble flies off.
        /// </summary>
        private void FloatPlayCallback(IActionCompment callback)
        {
            UEImageBox img = callback as UEImageBox;
            img.Visible = false;
            var cvs = img.Parent as UECanvas;
            FloatMove(cvs);
        }
        private void FloatMove(UECanvas cvs)
        {
			//向上飞
			MoveAction action = new MoveAction();
            // The move up by 50 and the fade to alpha 0 both run for 0.2s, so the bubble rises and
            // vanishes together.
            action.TargetX = cvs.X;
            action.TargetY = cvs.Y - 50;
            action.Duration = 0.2f;
            action.ActionFinishCallBack = OnMoveFinish;
            cvs.AddAction(action);
            //渐变消失
            FadeAction actionTwo = new FadeAction();
            actionTwo.TargetAlpha = 0f;
            actionTwo.Duration = 0.2f;
            cvs.AddAction(actionTwo);
        }
        /// <summary>
        /// Hiding the bubble also ends its bob loop, at the loop's next finish check.
        /// </summary>
        private void OnMoveFinish(IActionCompment sender)
        {
            UECanvas cvs = sender as UECanvas;
            cvs.Visible = false;
        }
        /// <summary>
        /// Only WeiKaiQi slots show the preview. The popup is added three parents up and centred in
        /// the canvas two parents up; for example, a width of 400 and a popup width of 200 give X =
        /// 100.
        /// </summary>
        private void OnGet_Long(DisplayNode sender)
        {
            if (mData != null && mData.State == BSD_PVE_Enum.StarState.WeiKaiQi)
            {
                mItem.ShowItem(mData);
                mCanvas.Parent.Parent.Parent.AddChild(mItem.GetShow());
                mItem.GetShow().X = (mCanvas.Parent.Parent as UECanvas).Width / 2 - mItem.GetShow().Width / 2;
                mItem.GetShow().Y = (mCanvas.Parent.Parent as UECanvas).Height / 2 - mItem.GetShow().Height / 2;
            }
        }
        private void OnGet_End(DisplayNode sender)
        {
            // Removal checks the same state as adding, so a popup shown for WeiKaiQi is taken off
            // on touch end or out.
            if (mData != null && mData.State == BSD_PVE_Enum.StarState.WeiKaiQi)
            {
                mCanvas.Parent.Parent.Parent.RemoveChild(mItem.GetShow());
            }
        }
        public bool IsThisStar(int num)
        {
            if (mData != null)
            {
                return mData.StarNum == num;
            }
            return false;
        }
        /// <summary>
        /// Plays animation 1 once; only its callback changes the local reward state to YiLing and
        /// swaps the images.
        /// </summary>
        public void DoOpen()
        {
            SoundManager.GetInstance().PlaySound("s_openbox");
            mYiKaiQi.PlayAnimate(1, 1, PlayCallback);
        }
        private void PlayCallback(IActionCompment callback)
        {
            mData.State = BSD_PVE_Enum.StarState.YiLing;
            mYiKaiQi.Visible = false;
            mYiLing.Visible = true;
        }
    }
}
