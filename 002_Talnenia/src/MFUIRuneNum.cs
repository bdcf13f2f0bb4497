/*
 * Popup for combining gems. The constructor reads the selected gem and the next-tier gem, loads
 * the UI layout, and works out how many combinations the owned count allows. It also subscribes
 * CompoundSucess to the gem system's result callback. The input box holds the number to combine:
 * the minus, plus and max buttons adjust it, and Update clamps it into 0..mFixedNum every frame.
 * The combine button sends that number through GemSystem and closes the popup, and Dispose clears
 * the gem system callbacks it set.
 */
using System;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Editor;
using Talnenia.Net;

/// <summary>
/// 宝石合成弹出框
/// </summary>
public class MFUIRuneNum : MFUIFormBase
{
    /// <summary>
    /// 根节点
    /// </summary>
    UERoot mRoot;
    /// <summary>
    /// 主面板
    /// </summary>
    UECanvas mMainCvs;
    /// <summary>
    /// 关闭
    /// </summary>
    UETextButton mCloseBtn;
    /// <summary>
    /// 合成
    /// </summary>
    UETextButton mSynthesisBtn;
    /// <summary>
    /// 减少
    /// </summary>
    UETextButton mLeftBtn;
    /// <summary>
    /// 增加
    /// </summary>
    UETextButton mRightBtn;
    /// <summary>
    /// 最大化宝石合成数
    /// </summary>
    UETextButton mMaxBtn;
    /// <summary>
    /// 当前宝石
    /// </summary>
    UECanvas mRuneCur;
    /// <summary>
    /// 将要合成宝石
    /// </summary>
    UECanvas mRuneNext;
    /// <summary>
    /// 宝石名称1
    /// </summary>
    UELabel mGemName1;
    /// <summary>
    /// 宝石名称2
    /// </summary>
    UELabel mGemName2;
    /// <summary>
    /// 合成所需宝石数量
    /// </summary>
    UELabel mGemNumLabel;
    /// <summary>
    /// 输入框
    /// </summary>
    UETextInput mInput;
    /// <summary>
    /// 可合成数量
    /// </summary>
    int mFixedNum = 0;
    /// <summary>
    /// 合成宝石下标
    /// </summary>
    int mRuneIndex;
    /// <summary>
    /// 改变数量
    /// </summary>
    int mChangeNum { get; set; }
    /// <summary>
    /// 当前宝石下标
    /// </summary>
    int mCurIndex;
    /// <summary>
    /// 最大合成数
    /// </summary>
    int mMaxNum;
    /// <summary>
    /// Gem item the popup was opened for; its info supplies the current gem and the id of the next
    /// gem.
    /// </summary>
    MFItem mCurProp;
    /// <summary>
    /// 
    /// </summary>
    /// <param name="index"></param>
    /// <param name="curProp"></param>
    public MFUIRuneNum(int index, MFItem curProp)
    {
        mCurIndex = index;
        mCurProp = curProp;
        TouchStopHere = true;
        // curProp must hold an EquipGem; any other item info makes equipGem null and the next call
        // throws.
        EquipGem equipGem = curProp.GetItemInfo() as EquipGem;
        ItemBase nextItemProp = ItemManager.getInstance.getItem(equipGem.getNextGemId());
        // The layout must be loaded before SetRuneInfo, which writes into the labels and icon
        // canvases that LoadFile finds.
        LoadFile();
        int count = RoleDataManager.getInstance().getItemCount(equipGem.getItemId());
        SetRuneInfo((byte)equipGem.getNeedGemCount(), (short)count, nextItemProp);
        // 宝石合成结果监听
        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        // Assigning rather than adding replaces any earlier handler on OnGemPrompt, so only the
        // latest popup gets the result.
        gemSystem.OnGemPrompt = new GemSystem.GemCompoundEventHadler(CompoundSucess);
    }

    public override void Dispose()
    {
        mRoot = null;
        mMainCvs = null;
        mCloseBtn = null;
        mSynthesisBtn = null;
        mLeftBtn = null;
        mRightBtn = null;
        mInput = null;
        mChangeNum = 0;
        // Both gem system callbacks are nulled so the gem system no longer calls back into this
        // disposed popup.
        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        gemSystem.OnRuneSynthesisInfo = null;
        gemSystem.OnGemPrompt = null;
        base.Dispose();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/UI_hechengqueren.gui.xml") as UERoot;
        Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        // The root is centred on the screen and starts at scale 0.1, so Show can grow it from the
        // centre.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        AddChild(mRoot);
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        FindCompment();
    }
    protected override void FindCompment()
    {
        mMainCvs = mRoot.GetUI("Cvs_queren") as UECanvas;
        // Shifting the main canvas by half its size centres it on the root's origin, which makes
        // the scale animation pivot around the popup's centre.
        mMainCvs.X = -mMainCvs.Width * 0.5f;
        mMainCvs.Y = -mMainCvs.Height * 0.5f;
        mCloseBtn = mRoot.GetUI("guanbi") as UETextButton;
        mSynthesisBtn = mRoot.GetUI("Btn_hecheng") as UETextButton;
        mLeftBtn = mRoot.GetUI("Btn_lessen") as UETextButton;
        mRightBtn = mRoot.GetUI("Btn_add") as UETextButton;
        mMaxBtn = mRoot.GetUI("max") as UETextButton;
        mInput = mRoot.GetUI("Input_sz") as UETextInput;
        // The input only accepts numbers up to 4 characters, so at most 9999 can be typed before
        // Update clamps it.
        mInput.InputType = UITextInput.KeyBoardType.number;
        mInput.MaxLength = 4;
        mInput.SetTextAnchor(Anchor.MiddleCenter);
        mGemName1 = mRoot.GetUI("name_baoshi1") as UELabel;
        mGemName2 = mRoot.GetUI("name_baoshi2") as UELabel;
        mGemNumLabel = mRoot.GetUI("gemNumber") as UELabel;

        mCloseBtn.OnTouchClick = OnClickClose;
        mSynthesisBtn.OnTouchClick = OnClickSynthesis;
        mLeftBtn.OnTouchClick = OnClickLeft;
        mRightBtn.OnTouchClick = OnClickRight;
        mMaxBtn.OnTouchClick = OnClickMax;
    }

    /// <summary>
    /// Works out how many combinations the owned count allows by integer division; e.g. curNum 10
    /// and needNum 3 gives 3. needNum must be non-zero, since integer division by zero throws.
    /// </summary>
    void SetRuneInfo(byte needNum, short curNum, ItemBase itemProp)
    {
        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        short canChangeNum = (short)(curNum / needNum);
        // mMaxNum keeps this count for the max button.
        mMaxNum = canChangeNum;
        if (canChangeNum >= 0)
        {
            SetRuneNum(canChangeNum, mCurIndex, itemProp, mCurProp.GetItemInfo());
        }
        else if (canChangeNum != 0)
        {
            MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.SELECTRUNE));
        }
        // Shows the per-combination gem cost as text, e.g. 3 becomes "3".
        mGemNumLabel.Text = needNum + string.Empty;
    }

    /// <summary>
    /// 设置合成数据
    /// </summary>
    /// <param name="itemProp">被合成物品</param>
    public void SetRuneNum(int num, int index, ItemBase itemProp, ItemBase gem)
    {
        mRuneCur = mRoot.GetUI("Icon1") as UECanvas;
        mRuneNext = mRoot.GetUI("Icon2") as UECanvas;
        MFItem prop1 = new MFItem(gem);
        prop1.SetIsShowNum(false);
        prop1.OnTouchClick = ShowRuneInfo;
        mRuneCur.AddChild(prop1);
        mGemName1.Text = gem.getItemNameLang();
        if (itemProp != null)
        {
            MFItem prop2 = new MFItem(itemProp);
            prop2.OnTouchClick = ShowRuneInfo;
            mRuneNext.AddChild(prop2);
            mGemName2.Text = itemProp.getItemNameLang();
        }
        mFixedNum = num;
        mChangeNum = num;
        mRuneIndex = index;
        SetInput(num);
        Show();
    }

    void ShowRuneInfo(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        // Opens the item info box for whichever icon was tapped, since both icons share this
        // handler.
        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRoot, null, false);
    }

    void SetInput(int num)
    {
        mInput.Text = num.ToString();
    }

    /// <summary>
    /// Text that does not parse, including an empty box, reads as 0 because TryParse sets its out
    /// value to 0 on failure.
    /// </summary>
    int GetInput()
    {
        int num;
        int.TryParse(mInput.Text, out num);
        return num;
    }

    /// <summary>
    /// Runs every frame and rewrites the input with the value clamped to 0..mFixedNum; e.g. with
    /// mFixedNum 3, typing 7 becomes 3 on the next frame.
    /// </summary>
    protected override void Update(float delatTime)
    {
        if (mInput != null)
        {
            int num = GetInput();
            if (num > mFixedNum)
            {
                num = mFixedNum;
            }
            else if (num < 0)
            {
                num = 0;
            }
            SetInput(num);
        }
    }

    /// <summary>
    /// 显示页面动画
    /// </summary>
    public override void Show()
    {
        // Resets to scale 0.1 first so the grow animation always starts small, even if a previous
        // animation left another scale.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1f;
        action.ScaleY = 1f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutBack;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// 隐藏页面动画
    /// </summary>
    public override void Hide()
    {
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.easeInBack;
        // HideCallBack runs only after the shrink animation finishes.
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    #region 合成按钮点击响应
    // 点击关闭
    void OnClickClose(DisplayNode sender)
    {
        // Clears the selected count before closing so nothing stays staged.
        mChangeNum = 0;
        Hide();
    }

    // 点击合成
    void OnClickSynthesis(DisplayNode sender)
    {
        GemSystem gemSystem = GameSystem.GetGameSystem<GemSystem>();
        // Sends the count currently in the input, not mChangeNum, so typed values are used; Update
        // has already clamped that value to mFixedNum.
        gemSystem.GemSynthesisHandleClick(1, (short)mRuneIndex, (short)GetInput());
        // The input is zeroed right after sending, so a repeated tap during the hide animation
        // would send 0.
        SetInput(0);
        Hide();
    }

    // 点击左移
    void OnClickLeft(DisplayNode sender)
    {
        // Re-reads the input first so button steps continue from any typed value; the count never
        // goes below 1 with this button.
        mChangeNum = GetInput();
        if (mChangeNum > 1)
        {
            mChangeNum--;
            SetInput(mChangeNum);
        }
    }

    // 点击右移
    void OnClickRight(DisplayNode sender)
    {
        // Steps up by one only while below mFixedNum; e.g. at 3 of 3 nothing changes.
        mChangeNum = GetInput();
        if (mChangeNum < mFixedNum)
        {
            mChangeNum++;
            SetInput(mChangeNum);
        }
    }
    //点击最大
    void OnClickMax(DisplayNode sender)
    {
        // Jumps to mMaxNum, which SetRuneInfo stored from the same division that set mFixedNum.
        mChangeNum = mMaxNum;
        SetInput(mChangeNum);
    }
    #endregion

    // 判断字符是否是数字
    bool IsNumeric(string number)
    {
        // Returns false at the first character Char.IsNumber rejects, and true for an empty
        // string. A null string throws inside the try and is caught, returning false.
        // Char.IsNumber also accepts Unicode numeric characters beyond 0-9.
        try
        {
            for (int i = 0; i < number.Length; i++)
            {
                if (!Char.IsNumber(number, i))
                    return false;
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    #region 合成成功提示
    void CompoundSucess(GemSynthesisResponse response)
    {
        // Shows the server's tip text from the combine response as a prompt.
        HerosPrompt.Prompt(response.messageTips);
    }
    #endregion
}
