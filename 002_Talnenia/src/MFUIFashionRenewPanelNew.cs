/*
 * A popup for renewing a fashion item. It builds its layout from a GUI file and binds three
 * renewal options, each made of a radio button, a duration label, a diamond price and an icon.
 * setInfo fills the options from the item's price map, resets every control and plays the grow-in
 * animation. Buying sends the chosen duration, index and type to the fashion system, then closes.
 * Hide shrinks the panel and removes it once the animation ends.
 */
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using System.Collections.Generic;

public class MFUIFashionRenewPanelNew : MaskScreenUI
{
    private CommonUI.Editor.UI.UERoot mRoot;

    private CommonUI.Editor.UI.UETextButton btnCancel;   //取消按钮

    private CommonUI.Editor.UI.UETextButton btnBuy;  //购买按钮

    private CommonUI.Editor.UI.UECanvas mMainCvs;

    /// <summary>
    /// The four arrays line up by index: slot i of each holds the controls for renewal option i.
    /// </summary>
    private CommonUI.Editor.UI.UEToggleButton[] btnRadioAry = new CommonUI.Editor.UI.UEToggleButton[3];

    private CommonUI.Editor.UI.UELabel[] lbDayAry = new CommonUI.Editor.UI.UELabel[3];

    private CommonUI.Editor.UI.UELabel[] lbDiamondAry = new CommonUI.Editor.UI.UELabel[3];

    private CommonUI.Editor.UI.UEImageBox[] imgDiammondAry = new CommonUI.Editor.UI.UEImageBox[3]; 

    private CommonUI.Editor.UI.UELabel mLabelTips; 

    /// <summary>
    /// The item position passed back unchanged to RequestFashionRenew, together with type.
    /// </summary>
    private int index;

    /// <summary>
    /// The chosen option, from 0 to 2; BtnBuy_Click reads the duration from lbDayAry at this index.
    /// </summary>
    private int m_SelectedIndex;

    private FashionSystem.FASHION_ITEM_SELECT_TYPE type;

    /// <summary>
    /// The renewal cutoff: the configured hour count multiplied by 60*60, so 48 becomes 172800. It
    /// is compared with getItemPeriod.
    /// </summary>
    private int FashionLimitNum;

    /// <summary>
    /// 框体构造 
    /// </summary>
    public MFUIFashionRenewPanelNew():base()
    {
        mRoot = (CommonUI.Editor.UI.UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/juese/juese_xufei.gui.xml");
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        // The root sits at the centre of the screen; reset shifts mMainCvs by half its size so
        // that it is centred on the root.
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.AddChild(mRoot);
        FindCompment();
    }

    /// <summary>
    /// 查找组件
    /// </summary>
    protected override void FindCompment()
    {
        mMainCvs = mRoot.GetUI("fashion_xufei") as CommonUI.Editor.UI.UECanvas;

        btnCancel = mRoot.GetUI("close") as CommonUI.Editor.UI.UETextButton;
        btnCancel.OnTouchClick = BtnClose_Click;

        btnBuy = mRoot.GetUI("Btn_buy") as CommonUI.Editor.UI.UETextButton;
        btnBuy.OnTouchClick = BtnBuy_Click;

        mLabelTips = mRoot.GetUI("wufaxufei") as CommonUI.Editor.UI.UELabel;

        for (int i = 0; i < btnRadioAry.Length; i++)
        {
            // The controls have 1-based name suffixes, so "choose1" fills slot 0.
            btnRadioAry[i] = mRoot.GetUI("choose" + (i+1)) as CommonUI.Editor.UI.UEToggleButton;
            btnRadioAry[i].OnTouchBegin = HandleOnSelect;

            lbDiamondAry[i] = mRoot.GetUI("20100001_"+(i + 1)) as CommonUI.Editor.UI.UELabel;
            lbDayAry[i] = mRoot.GetUI("choosetime" + (i + 1)) as CommonUI.Editor.UI.UELabel;

            imgDiammondAry[i] = mRoot.GetUI("zuan" + (i + 1)) as CommonUI.Editor.UI.UEImageBox;
        }

        FashionLimitNum = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("dressRenewBelowHour", "gameConfigMap").gameConfigValue) * 60 * 60;
    }

    private void reset()
    {
        for (int i = 0; i < btnRadioAry.Length; i++)
        {
            btnRadioAry[i].IsSelect = false;

            btnRadioAry[i].Enable = true;
            btnRadioAry[i].Disable = false;

            btnRadioAry[i].Visible = true;

            lbDiamondAry[i].Visible = true;
            imgDiammondAry[i].Visible = true;
            // Restores the normal colour, since setInfo greys out disabled options.
            lbDayAry[i].SetTextColor(0xF2E5CBFF);
            lbDayAry[i].Visible = true;
        }

        mLabelTips.Visible = false;

        mMainCvs.X = -mMainCvs.Bounds.width * 0.5f;
        mMainCvs.Y = -mMainCvs.Bounds.height * 0.5f;

        // Opening happens here, so every setInfo call replays the grow-in animation.
        Show();
    }


    /// <summary>
    /// 打开UI界面
    /// </summary>
    public override void Show()
    {
        // Starts at a tenth of full size and grows to full size over 0.4 seconds.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Elastic_EaseOut;
        mRoot.AddAction(action);
    }


    /// <summary>
    /// 关闭UI界面
    ///  </summary>
    public override void Hide()
    {
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Back_EaseIn;
        // Removal waits for the shrink to finish, through HideCallBack.
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        RemoveFromParent(false);
    }

    public void setInfo(EquipDress item,int index,FashionSystem.FASHION_ITEM_SELECT_TYPE type)
    {
        // Resets first so that the previous item's disabled or hidden options are restored before
        // the new data is applied.
        reset();

        this.index = index;
        this.type = type;

        int i = 0;

        //在此遍历物品对象里面的价格列表
        foreach (KeyValuePair<int, int> kvp in item.getTips().dressRenewPriceMap)
        {
            if (kvp.Key == 0)
            {
                lbDayAry[i].Text = TextConstant.GetValue(TextConstantName.FASHION_RENEW_FOREVER);
            }
            else
            {              
                lbDayAry[i].Text = string.Format(TextConstant.GetValue(TextConstantName.FASHION_RENEW_DAY), (kvp.Key / 24));
            }

            // The hour value is stored on the label so that buying can send it.
            lbDayAry[i].UserTag = kvp.Key;
            lbDiamondAry[i].Text = kvp.Value.ToString();

            i++;
        }


        // Once the period reaches the cutoff, the first two options are disabled, greyed out and
        // lose their prices, leaving the third one preselected with the tip shown.
        if (item.getItemPeriod() >= FashionLimitNum)
        {
            mLabelTips.Visible = true;

            for (int k = 0; k < 2; k++)
            {
                btnRadioAry[k].Enable = false;
                lbDayAry[k].SetTextColor(0x6E6E6EFF);

                lbDiamondAry[k].Visible = false;
                imgDiammondAry[k].Visible = false;
            }

            btnRadioAry[2].IsSelect = true;
            m_SelectedIndex = 2;
        }
        else
        {
            btnRadioAry[0].IsSelect = true;
            m_SelectedIndex = 0;
        }
    }

    private void HandleOnSelect(DisplayNode sender)
    {
        for (int i = 0; i < btnRadioAry.Length; i++)
        {
            btnRadioAry[i].IsSelect = false;

            // Matching compares references; a sender that is not in the array leaves every option
            // deselected and m_SelectedIndex unchanged.
            if (btnRadioAry[i] == (CommonUI.Editor.UI.UEToggleButton)sender)
            {
                m_SelectedIndex = i;
                btnRadioAry[i].IsSelect = true;
            }
        }
    }

    private void BtnClose_Click(DisplayNode sender)
    {
        this.Hide();
    }

    
    /// <summary>
    /// 购买
    /// </summary>
    private void BtnBuy_Click(DisplayNode sender)
    {
        // UserTag holds the map key in hours, cast to short; a key of 720 sends 720.
        short renewDay = (short)lbDayAry[m_SelectedIndex].UserTag;

        GameSystem.GetInstance().GetFashionSystem().RequestFashionRenew(renewDay, index, type);
        // Closes with the shrink animation straight after sending, without waiting for the
        // server's reply.
        BtnClose_Click(null);
    }

    public override void Dispose()
    {
        mRoot = null;
        mMainCvs = null;

        // Touch handlers are unbound before the references are dropped.
        btnCancel.OnTouchClick = null; btnCancel = null;
        btnBuy.OnTouchClick = null; btnBuy = null;

        for (int i = 0; i < btnRadioAry.Length; i++)
        {
            btnRadioAry[i].OnTouchBegin = null;
            btnRadioAry[i] = null;
            lbDiamondAry[i] = null;
            lbDayAry[i] = null;
        }

        btnRadioAry = null;
        lbDiamondAry = null;
        lbDayAry = null;

        base.Dispose();
    }
}
