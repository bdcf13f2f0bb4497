/*
 * Two equipment panels: one rerolls an item's extra properties, with optional locks that keep
 * chosen properties, and the other raises the item's star level. Each panel loads its layout from
 * a GUI XML file in its constructor and looks up widgets by name in Init. Each panel subscribes to
 * a game system's response event, and reads the equipment at the inherited curEquipmentLoc slot
 * from RoleDataManager. For the baptize panel, ClickEquipment runs RefreshBaptizeData, which leads
 * to ShowBaptizeProperty and then SetLockTag; LockProperty then maintains mKeyList, and
 * OnClickBaptize sends it, with the result applied in ShowSophonedInfo. Init must run before any
 * other method, because the widget fields stay null until it does.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using static GameData;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor;

/*可转硅5孔master*/
public class MFUIBaptizePanel : MFUIEquipment
{
    /// <summary>
    /// Bounds the loop in ShowBaptizeEffect, so the effect images img_texiao1 to img_texiao4 are
    /// all animated.
    /// </summary>
    private const int TOTAL_LOCK_NUM = 4;
    /// <summary>
    /// Property rows, locks and effect widgets are numbered from 1, so row counters start here.
    /// </summary>
    private const int TEST_PROPERTY_NUM = 1;
    /// <summary>
    /// Used as both the animation index and the play count for the effect after a successful
    /// reroll.
    /// </summary>
    private const int BAPTIZE_EFFECT_NUM = 1;
    private const string TEST_PROPERTY = "TEST";

    private UECanvas mPropertyCanvas;
    private UECanvas mLockDefaultCanvas;
    private UECanvas mLockConsumeCanvas;
    /// <summary>
    /// Keys of the properties that are currently locked. Its Count indexes needStuffList and
    /// selects the cost and the material list. ShowBaptizeProperty clears it and SetLockTag
    /// rebuilds it.
    /// </summary>
    private List<int> mKeyList = new List<int>();
    /// <summary>
    /// Effect images of rows that have a positive key within the star limit, in row order.
    /// Positions in this list line up with mRecordList.
    /// </summary>
    private List<UEImageBox> mEffectList = new List<UEImageBox>();

    private UELabel mProNumLabel;
    private UELabel mDiamondNumLabel;
    private UELabel mTotalLockLabel;
    private UELabel mTotalLockDefaultLabel;

    private UETextButton mBaptizeBtn;
    private UETextButton mReplaceBtn;
    private UETextButton mMaintainBtn;

    //是否需要强制转钻
    private byte mIsNeedDiamond;
    /// <summary>
    /// Locked state per effect row (true means the row is locked and its effect is hidden). It
    /// survives ShowBaptizeProperty, so locks are restored after a reroll, and only
    /// RefreshBaptizeData clears it.
    /// </summary>
    private List<bool> mRecordList = new List<bool>();
    private SophonResponse mBaptizedResponse = null;
    private MFUIStrengthenlPanel mControlPanel;

    public MFUIBaptizePanel()
    {
        // Every later GetUI lookup by name depends on this layout having loaded into root.
        root = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/zhuangbei_xilian.gui.xml") as UERoot;
        this.AddChild(root);
    }

    private void InitBtn()
    {
        mBaptizeBtn = root.GetUI("xiliananniu") as UETextButton;
        mReplaceBtn = root.GetUI("quedinganniu") as UETextButton;
        mMaintainBtn = root.GetUI("weichianniu") as UETextButton;
        // Only the baptize button gets a click handler here.
        mBaptizeBtn.OnTouchClick = OnClickBaptize;
    }

    private void InitLockConsumeLabel()
    {
        mProNumLabel = root.GetUI("num1") as UELabel;
        mDiamondNumLabel = root.GetUI("num2") as UELabel;
        mTotalLockDefaultLabel = root.GetUI("num0") as UELabel;
        mTotalLockLabel = root.GetUI("num3") as UELabel;
        mLockDefaultCanvas = root.GetUI("Cvs_num0") as UECanvas;
        mLockConsumeCanvas = root.GetUI("Cvs_num") as UECanvas;
    }

    public override void Init(MFUIStrengthenlPanel controlPanel)
    {
        // The order matters: ShowBaptizeProperty uses mControlPanel, the labels and mBaptizeBtn,
        // so all of them are assigned before it runs.
        mControlPanel = controlPanel;
        mPropertyCanvas = root.GetUI("xilian1") as UECanvas;
        starFrameCvs = root.GetUI("Cvs_xingji") as UECanvas;
        starCvs = root.GetUI("Cvs_xing1") as UECanvas;
        starCvs.Visible = false;
        //控制星级面板隐藏
        InitLockConsumeLabel();
        InitBtn();
        InitEquipCanvas();
        // This runs before ShowBaptizeProperty, which calls ReplaceCanvas on the same canvas.
        CloneCanvas(mPropertyCanvas);
        ShowBaptizeProperty();
        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        // Uninit removes this subscription, so a panel that is never uninitialised keeps receiving
        // responses.
        system.OnSophonResponse += ShowSophonedInfo;
    }

    private void CheckLockVisible(string lockName, string effectName, bool visible)
    {
        // Shows or hides a lock and its effect image together.
        this.root.GetUI(lockName).Visible = visible;
        this.root.GetUI(effectName).Visible = visible;
    }

    //检查转硅5的性能解封状况
    private void SetLockTag()
    {
        // Walks equipExtraMap in order while lockNum tracks the 1-based row. A negative key only
        // advances the row, with no toggle. Any other key is stored as the UserTag of toggle suoN,
        // which is wired to LockProperty and made visible when the row is within maxExtraByStar.
        // For example, with keys {-1, 7, 9} and maxExtraByStar 2, row 1 is skipped, suo2 gets tag
        // 7 and is shown, and suo3 gets tag 9 but is not made visible.
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (item != null)
        {
            EquipItem.EquipExtraUI extraUI = item.getEquipExtraUI();
            int lockNum = TEST_PROPERTY_NUM;
            foreach (KeyValuePair<int, string> pair in extraUI.equipExtraMap)
            {
                if (pair.Key < 0)
                {
                    //加锁或卡槽，有些装备有补孔洞功能
                    lockNum++;
                    continue;
                }

                UEToggleButton toggle = this.root.GetUI("suo" + lockNum) as UEToggleButton;
                toggle.UserTag = pair.Key;
                toggle.OnTouchBegin = LockProperty;

                if (lockNum <= extraUI.maxExtraByStar)
                {
                    toggle.Visible = true;
                }

                //记录之前的选择状态
                if (mRecordList.Count != 0)
                {
                    int index = lockNum - 1;
                    if (index < mRecordList.Count)
                    {
                        toggle.IsSelect = mRecordList[index];
                        this.root.GetUI("img_texiao" + lockNum).Visible = !toggle.IsSelect;
                    }

                    if (toggle.IsSelect)
                    {
                        mKeyList.Add(pair.Key);
                    }
                }
                lockNum++;
            }

            // Hides the locks and effects for rows above the star limit, up to the game limit. For
            // example, with maxExtraByStar 2 and maxExtraByGame 4, rows 3 and 4 are hidden.
            lockNum = extraUI.maxExtraByStar + 1;
            while (lockNum <= extraUI.maxExtraByGame)
            {
                this.root.GetUI("suo" + lockNum).Visible = false;

                if (lockNum > extraUI.maxExtraByStar)
                {
                    this.root.GetUI("img_texiao" + lockNum).Visible = false;
                }

                lockNum++;
                if (lockNum > extraUI.maxExtraByGame)
                {
                    break;
                }
            }
        }
    }

    private void OnClickBaptize(DisplayNode sender)
    {
        // PromptDiamond calls this with a null sender, which skips the check for a disabled
        // button.
        if (sender != null && sender.Disable)
        {
            return;
        }
        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (item != null)
        {
            // The material needed depends on the number of locks: needStuffList[0] applies with no
            // locks. LockProperty keeps the Count at or below needStuffList.Count - 1, which keeps
            // this index in range. The request goes out only through the callback, carrying the
            // locked keys and the flag.
            RoleDataManager.getInstance().checkStuffIsEnough(item.getEquipExtraUI().needStuffList[mKeyList.Count],
                delegate()
                {
                    system.SendSophonRequest(curEquipmentLoc, mKeyList, mIsNeedDiamond);
                }
            );
            // Resets the flag, so a later plain click starts at 0.
            mIsNeedDiamond = 0;
        }
    }

    private void PromptDiamond(DisplayNode sender)
    {
        // Passed to the prompt shown on a failed response. It sets the flag to 1 and repeats the
        // click path.
        mIsNeedDiamond = 1;
        OnClickBaptize(null);
    }

    private void ShowBaptizeEffect(int aniIndex, int playTime)
    {
        //卡槽特效
        for (int index = 1; index <= TOTAL_LOCK_NUM; index++)
        {
            UEImageBox imgBox = root.GetUI("img_texiao" + index) as UEImageBox;
            // Each image plays the given animation; when it finishes, ChangeDefaultAni switches it
            // back to animation 0 with play time -1.
            imgBox.PlayAnimate(aniIndex, playTime, ChangeDefaultAni);
        }
    }

    private void ChangeDefaultAni(IActionCompment callback)
    {
        ShowBaptizeEffect(0, -1);
    }

    private void ShowSophonedInfo(SophonResponse sophonResponse)
    {
        // Opt 0 is the success path: the new property ids are applied to the item, the rows are
        // redrawn and the effect is played. Any other value shows the message with PromptDiamond
        // attached.
        if (sophonResponse.Opt() == 0)
        {
            mBaptizedResponse = sophonResponse;
            EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
            EquipItem.EquipExtraUI extraUI = item.doExtraEquip(mBaptizedResponse.propertyIdList);
            ShowBaptizeProperty();
            ShowBaptizeEffect(BAPTIZE_EFFECT_NUM, BAPTIZE_EFFECT_NUM);
            HerosPrompt.Prompt(sophonResponse.messageTips, null, null);
        }
        else
        {
            HerosPrompt.Prompt(sophonResponse.messageTips, PromptDiamond, null);
        }
    }

    public override void Uninit()
    {
        SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
        system.OnSophonResponse -= ShowSophonedInfo;
        base.Uninit();
    }

    public void ClickEquipment(int loc)
    {
        // Switching equipment drops the locks remembered for the previous item.
        curEquipmentLoc = (byte)loc;
        RefreshBaptizeData();
    }

    private void ShowLockConsume(bool check)
    {
        mLockConsumeCanvas.Visible = check;
        mLockDefaultCanvas.Visible = !check;
    }

    private void LockProperty(DisplayNode sender)
    {
        // Keeps mKeyList in line with the toggle, then limits the locks to needStuffList.Count -
        // 1. For example, with 3 entries at most 2 locks are allowed: a third is undone, the
        // toggle is cleared and message 60300113 is shown.
        UEToggleButton toggle = sender as UEToggleButton;
        int key = toggle.UserTag;
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (item != null)
        {
            EquipItem.EquipExtraUI extraUI = item.getEquipExtraUI();
            if (toggle.IsSelect)
            {
                if (!mKeyList.Contains(key))
                {
                    mKeyList.Add(key);
                }
            }
            else
            {
                mKeyList.Remove(key);
            }

            if (mKeyList.Count > extraUI.needStuffList.Count - 1)
            {
                mKeyList.Remove(key);
                toggle.IsSelect = false;
                Message tips = new Message();
                tips.id = 60300113;
                HerosPrompt.Prompt(tips, null, null);
                return;
            }

            // Hides the effect of the row just locked and copies each row's locked state into
            // mRecordList, growing the list when needed.
            for (int index = 0; index < mEffectList.Count; index++)
            {
                UEImageBox img = mEffectList[index];
                if (img.UserTag == toggle.UserTag)
                {
                    img.Visible = !toggle.IsSelect;
                }

                if (index > mRecordList.Count - 1)
                {
                    mRecordList.Add(!img.Visible);
                }
                else
                {
                    mRecordList[index] = !img.Visible;
                }
            }
            SetMaterialData();
            SophisticationSystem system = GameSystem.GetInstance().GetSophonSystem();
            mProNumLabel.Text = mKeyList.Count + string.Empty;
            // The cost comes from the sophon system, based on the item slot and the number of
            // locks.
            mDiamondNumLabel.Text = system.GetLockPropertyConsume(curEquipmentLoc, mKeyList.Count) + string.Empty;
            // The consume canvas is shown only while at least one property is locked.
            bool state = mKeyList.Count == 0 ? false : true;
            ShowLockConsume(state);
        }
    }

    private void ShowBaptizeProperty()
    {
        // Clears the locks and effects, re-enables the button and rebuilds the property rows.
        // SetLockTag later adds the remembered keys back.
        mKeyList.Clear();
        mEffectList.Clear();
        mBaptizeBtn.Disable = false;
        mControlPanel.UpdateCharacterInfo();

        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (item != null)
        {
            UECanvas canvas = ReplaceCanvas(mPropertyCanvas);
            EquipItem.EquipExtraUI extraUI = item.getEquipExtraUI();
            ShowCurrentEquip(item, mControlPanel);
            int maxExtra = extraUI.maxExtraByStar;
            int testPropertyNum = TEST_PROPERTY_NUM;
            foreach (KeyValuePair<int, string> pair in extraUI.equipExtraMap)
            {
                UECanvas currentCvs = canvas.GetUI("Cvs_shuxing" + testPropertyNum) as UECanvas;

                // A negative key marks a row without a property, so it gets SetOpenText instead of
                // a value.
                if (pair.Key < 0)
                {
                    SetOpenText(canvas, testPropertyNum);
                }
                else
                {
                    UETextBoxHtml label = SetBaptizeValue(pair.Value + string.Empty, testPropertyNum, currentCvs, "shuxing" + testPropertyNum);
                    // A key of 0 shows its value but gets no effect image, so it cannot be linked
                    // to a lock.
                    if (testPropertyNum <= maxExtra && pair.Key > 0)
                    {
                        UEImageBox effectImg = root.GetUI("img_texiao" + testPropertyNum) as UEImageBox;
                        effectImg.Visible = true;
                        effectImg.UserTag = pair.Key;
                        mEffectList.Add(effectImg);
                    }

                    // A row above the star limit shows lab3 instead of lab2 and has its label
                    // disabled.
                    if (testPropertyNum > maxExtra)
                    {
                        currentCvs.GetUI("lab3").Visible = true;
                        currentCvs.GetUI("lab2").Visible = false;
                        label.Disable = true;
                    }
                }

                testPropertyNum++;
            }

            //显示不存在的属性栏位
            for (; testPropertyNum <= maxExtra; testPropertyNum++)
            {
                SetOpenText(canvas, testPropertyNum);
            }

            // Runs after the rows are built, so that mKeyList, cleared above, is refilled from
            // mRecordList.
            SetLockTag();
            SetMaterialData();

            //当前星级无转硅5属性
            if (maxExtra == 0)
            {
                // With no extra rows at the current star there is nothing to reroll.
                mBaptizeBtn.Disable = true;
            }
        }
    }

    public void RefreshBaptizeData()
    {
        // Clears the remembered locks and zeroes the count and cost labels before the redraw.
        mRecordList.Clear();
        mProNumLabel.Text = 0 + string.Empty;
        mDiamondNumLabel.Text = 0 + string.Empty;

        ShowLockConsume(false);
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (item != null)
        {
            EquipItem.EquipExtraUI extraUI = item.getEquipExtraUI();
            //重置锁的状态
            for (int index = 1; index <= extraUI.maxExtraByGame; index++)
            {
                UEToggleButton toggle = this.root.GetUI("suo" + index) as UEToggleButton;
                toggle.IsSelect = false;
                CheckLockVisible("suo" + index, "img_texiao" + index, false);
            }
            // The maximum number of locks is the material tier count minus one, floored at 0. For
            // example, 3 entries give 2 and an empty list gives 0.
            int needStuffListCount = extraUI.needStuffList.Count - 1;
            if (needStuffListCount < 0)
            {
                needStuffListCount = 0;
            }
            mTotalLockLabel.Text = mTotalLockDefaultLabel.Text = needStuffListCount.ToString();
        }
        ShowBaptizeProperty();
    }

    private void SetMaterialData()
    {
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        // Refreshes the star display and the material list for the current number of locks.
        SetStar(item.getTips().equipStar, item.getTips().equipStarMax);

        SophisticationSystem system = GameSystem.GetGameSystem<SophisticationSystem>();
        List<ItemBase.ItemSimpleInfo> baptizeMaterial = system.GetBaptizeMaterial(curEquipmentLoc, mKeyList.Count);
        SetMaterialData(baptizeMaterial);
    }
}

/*星级强化master*/
public class MFUIEquipQualityPromote : MFUIEquipment
{
    private UELabel mBaptizeOpenLbl;
    private UETextButton mPromoteBtn;
    /// <summary>
    /// Set to 0 when promoting and to 1 when a response arrives.
    /// </summary>
    private byte mIsDiamond;
    /// <summary>
    /// Play count of the star-rise animation.
    /// </summary>
    int PLAY_STAR_EFFECT_NUM = 1;

    public MFUIEquipQualityPromote()
    {
        root = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/zhuangbei_tupo.gui.xml") as UERoot;
        this.AddChild(root);
    }

    public override void Dispose()
    {
        // Removes the handler that Init subscribes.
        base.Dispose();
        EquipPromoteSystem system = GameSystem.GetGameSystem<EquipPromoteSystem>();
        system.OnEquipPromoteResponse -= HandlePromoteResponse;
    }

    public override void Init(MFUIStrengthenlPanel controlPanel)
    {
        // Unlike the baptize panel, this panel runs the base Init first and then wires its own
        // widgets.
        base.Init(controlPanel);
        mPromoteBtn = root.GetUI("tupo_btn") as UETextButton;
        mBaptizeOpenLbl = root.GetUI("xilianlan") as UELabel;
        starFrameCvs = root.GetUI("Cvs_xingji") as UECanvas;
        starCvs = root.GetUI("Cvs_xing1") as UECanvas;
        starCvs.Visible = false;
        EquipPromoteSystem system = GameSystem.GetGameSystem<EquipPromoteSystem>();
        system.OnEquipPromoteResponse += HandlePromoteResponse;
        mPromoteBtn.OnTouchClick = OnClickPromote;
    }

    private void ShowConditionLbl(bool check)
    {
        // The condition text and a disabled button always appear together.
        conditionLbl.Visible = check;
        mPromoteBtn.Disable = check;
    }

    enum OpenTipType
    {
        GemOpen = 1,
        BaptizeOpen = 2,
    }

    private void SetOpenLabel(UELabel openLbl, EquipItem.EquipStarUI equipStarUi)
    {
        // Builds the text from two format strings in the GEM_LVL_OPEN dictionary. Each part is
        // added only when the next star raises that count; for example, with maxExtraCountByStar 2
        // and extraNumByNextStar 3, the baptize text is formatted with 3.
        openLbl.Text = string.Empty;
        string gemOpen = ItemManager.getInstance.gameDictMap.getValue("GEM_LVL_OPEN", "gameDictMap1").getValue((int)OpenTipType.GemOpen, "gameDictMap2");
        string baptizeOpen = ItemManager.getInstance.gameDictMap.getValue("GEM_LVL_OPEN", "gameDictMap1").getValue((int)OpenTipType.BaptizeOpen, "gameDictMap2");

        if (equipStarUi.maxExtraCountByStar < equipStarUi.extraNumByNextStar)
        {
            openLbl.Text += string.Format(baptizeOpen, equipStarUi.extraNumByNextStar);
        }

        if (equipStarUi.maxGemCountByStar < equipStarUi.gemNumByNextStar)
        {
            openLbl.Text += string.Format(gemOpen, equipStarUi.gemNumByNextStar);
        }
    }

    private void UpdateEquipInfo()
    {
        EquipPromoteSystem system = GameSystem.GetGameSystem<EquipPromoteSystem>();
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;

        if (item != null)
        {
            bool checkCanClick = true;
            // There are three cases. At maximum star, dictionary entry 2 is shown. If the level is
            // too low, entry 1 is shown, formatted with needLevel. In both of these cases the
            // click handler is removed. Otherwise the button is enabled and rewired.
            if (item.getEquipStarUI().equipStar >= item.getEquipStarMax())
            {
                checkCanClick = false;
                string errorTips = ItemManager.getInstance.gameDictMap.getValue("equipPromError", "gameDictMap1").getValue(2, "gameDictMap2");
                conditionLbl.Text = errorTips;
                mPromoteBtn.OnTouchClick = null;
                ShowConditionLbl(true);
            }
            else if (!system.CheckEnoughLvl(item))
            {
                checkCanClick = false;
                string errorTips = ItemManager.getInstance.gameDictMap.getValue("equipPromError", "gameDictMap1").getValue(1, "gameDictMap2");
                conditionLbl.Text = string.Format(errorTips, item.getEquipStarUI().needLevel);
                mPromoteBtn.OnTouchClick = null;
                ShowConditionLbl(true);
            }
            else
            {
                ShowConditionLbl(false);
                mPromoteBtn.OnTouchClick = OnClickPromote;
            }

            SetStar(item.getTips().equipStar, item.getTips().equipStarMax);
            EquipItem.EquipStarUI equipStarUi = item.getEquipStarUI();
            List<ItemBase.BaseProperty> baseList = equipStarUi.basePList;
            List<ItemBase.ItemSimpleInfo> simpleInfo = equipStarUi.needStuffList;

            int ImgNumber = item.getTips().equipStar;
            // Marks the next star, the child at index equipStar; at the last child index there is
            // nothing to mark.
            if (ImgNumber < starFrameCvs.NumChildren)
            {
                UECanvas starCas = starFrameCvs.GetChildAt(ImgNumber) as UECanvas;
                starCas.GetUI("Eff_daijihuo1").Visible = true;
            }

            SetPropertyAndMaterial(checkCanClick, item, baseList, simpleInfo);
            EquipItem.EquipStrenUI equipStrengUi = item.getEquipStrenUI();

            int icon = equipStarUi.star[1];
            MFItem mfItem = new MFItem(equipStarUi.icon, icon, "/Icon/");

            //检查是否开启洗练和宝石孔
            if (item.getEquipStarUI().equipStar < item.getEquipStarMax())
            {
                SetOpenLabel(mBaptizeOpenLbl, equipStarUi);
            }
        }
    }

    private void OnClickPromote(DisplayNode sender)
    {
        mIsDiamond = 0;
        Promote(sender);
    }

    private void Promote(DisplayNode sender)
    {
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        // The promote request is sent only through the callback, once materials are confirmed.
        RoleDataManager.getInstance().checkStuffIsEnough(item.getEquipStarUI().needStuffList,
            delegate()
            {
                GameSystem.GetGameSystem<EquipPromoteSystem>().SendEquipPromptRequest(curEquipmentLoc);
            }
        );
        mIsDiamond = 0;
    }

    public void ClickEquipment(int loc)
    {
        curEquipmentLoc = (byte)loc;
        UpdateEquipInfo();
    }

    private void HandlePromoteResponse(EquipPromoteResponse response)
    {
        EquipPromoteSystem system = GameSystem.GetGameSystem<EquipPromoteSystem>();
        mIsDiamond = 1;
        // The message is shown on both success and failure.
        HerosPrompt.Prompt(response.messageTips, null, null);

        if (response.Success)
        {
            // Applies the new quality and serial list to the item at the slot the response names,
            // then redraws the panel.
            EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(response.equipLoc) as EquipItem;
            item.doStarEquip(response.equipQuality, response.serialList);
            UpdateEquipInfo();
            ChangePropertySucess();
            // The new star is child equipStar - 1; for example, reaching star 3 animates child 2.
            // When the effect ends, ShowStar replaces it with the star image.
            UECanvas starCas = starFrameCvs.GetChildAt(item.getTips().equipStar - 1) as UECanvas;
            UEImageBox EffectBox = (UEImageBox)starCas.GetUI("Eff_shengxing1");
            EffectBox.Visible = true;
            EffectBox.PlayAnimate(0, PLAY_STAR_EFFECT_NUM, delegate(UIImageBox a)
                {
                    ShowStar(starCas);
                });
        }
    }

    private void ShowStar(UECanvas starCas)
    {
        starCas.GetUI("Eff_shengxing1").Visible = false;
        starCas.GetUI("Img_xing1").Visible = true;
    }

    public void SetQualityPromoteData()
    {
        UpdateEquipInfo();
    }

    public override void Uninit()
    {
        base.Uninit();
    }
}
