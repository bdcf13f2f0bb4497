/*
 * A dialog for choosing how many of an item to buy or sell. SetArgus stores the limit, unit price,
 * player money and callback, sets the tip label and currency icon, starts at the largest allowed
 * quantity, then shows the panel with a scale-in animation. The plus, minus and max buttons and
 * the per-frame Update all route quantities through SetTextInputNum, which keeps the total-price
 * label, input text, mSellNum and button states in step. The sell button calls the callback, from
 * which GetSellNum can be read, and then closes; closing drops the callback and scales the panel
 * out.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class MFUIItemSellPanelNew: MaskLayerUI
{
    /// <summary>
    /// Picks which currency icon SetPanelType shows; it plays no part in the price math.
    /// </summary>
    public enum ECONOMICTYPE
    {
        eGold,
        eDiamond
    }

    /// <summary>
    /// In eBuy mode GetMaxNum also caps the quantity by userMoney; eSale uses mMaxNum alone.
    /// </summary>
    public enum PANELTYPE
    {
        eBuy,  //购买
        eSale  //出售
    }

    public delegate void MFUIItemSellPanelNewClickEventHandle(MFUIItemSellPanelNew sender);
    /// <summary>
    /// Set by SetArgus, called with this panel on a sell click, and cleared on close.
    /// </summary>
    protected MFUIItemSellPanelNewClickEventHandle BtnClick;

    private UETextButton btnClose;
    private UETextButton btnSell;
    private UETextButton btnMaxNum;
    private UETextButton btnIncrease;
    private UETextButton btnDecrease;
    private UETextInput mTextInput;
    private UERoot mRoot;
    private UELabel mTotalPrice;
    private UELabel mLbTips;
    private UEImageBox mImgGold;
    private UEImageBox mImgDimond;

    /// <summary>
    /// Makes widget lookup and handler wiring happen once, even if Init runs again.
    /// </summary>
    private bool mHasFindCompment;
    /// <summary>
    /// Upper bound on the quantity; SetArgus raises anything below 1 to 1.
    /// </summary>
    private short mMaxNum;
    private int mPrice;
    /// <summary>
    /// The last quantity written by SetTextInputNum, returned by GetSellNum.
    /// </summary>
    private int mSellNum = 1;

    /// <summary>
    /// Only GetMaxNum reads this, and only in eBuy mode.
    /// </summary>
    private int userMoney = 0;

    private PANELTYPE mType = PANELTYPE.eBuy;

    public MFUIItemSellPanelNew()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        // mRoot must be set before Init, because FindCompment looks up every widget through it.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/shangdian/UI_chushou.gui.xml");
        AddChild(mRoot);
        Init();
    }

    public void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }

        // Places the root at the centre of the panel bounds. FindCompment shifts the main canvas
        // so that the root's position marks the dialog centre.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.setSize(1.0f , 1.0f);
    }

    private void FindCompment()
    {
        // A 400x300 canvas lands at (-200, -150), which centres it on the root origin.
        UECanvas cvs = mRoot.GetUI("mainCvs") as UECanvas;
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;

        btnClose = (UETextButton)mRoot.GetUI("guanbi");
        btnSell = (UETextButton)mRoot.GetUI("chushou");
        btnMaxNum = (UETextButton)mRoot.GetUI("Btn_max");
        btnIncrease = (UETextButton)mRoot.GetUI("Btn_add");
        btnDecrease = (UETextButton)mRoot.GetUI("Btn_lessen");
        mTotalPrice = (UELabel)mRoot.GetUI("jinbiSZ");
        mLbTips = (UELabel)mRoot.GetUI("canget");
        mImgDimond = (UEImageBox)mRoot.GetUI("Icon_zuanshi");
        mImgGold = (UEImageBox)mRoot.GetUI("Icon_jinbi");

        mTextInput = (UETextInput)(mRoot.GetUI("Input_cvs"));
        // Four digits allow at most 9999, which fits the short that short.Parse produces
        // elsewhere.
        mTextInput.MaxLength = 4;
        mTextInput.InputType = UITextInput.KeyBoardType.NumberPad;
        mTextInput.SetTextAnchor(Anchor.Centre);
        

        btnClose.OnTouchClick = OnBtnCloseClick;
        btnSell.OnTouchClick = OnBtnSellClick;
        btnMaxNum.OnTouchClick = OnBtnMaxNumClick;
        btnIncrease.OnTouchClick = OnBtnIncreaseClick;
        btnDecrease.OnTouchClick = OnBtnDecreaseClick;

        mHasFindCompment = true;
    }

    public override void Dispose()
    {
        btnClose = null;
        btnSell = null;
        btnMaxNum = null;
        btnIncrease = null;
        btnDecrease = null;
        mTotalPrice = null;
        mTextInput = null;
        mRoot = null;
        BtnClick = null;
        mLbTips = null;
        mImgGold = null;
        mImgDimond = null;

        base.Dispose();
    }

    /// <summary>
    /// The order matters here. userMoney and SetPanelType (which sets mType) must come before
    /// OnBtnMaxNumClick, because GetMaxNum reads both. A maxNum of 0 or below becomes 1.
    /// </summary>
    public void SetArgus(short maxNum, int price, MFUIItemSellPanelNewClickEventHandle submitCallBack, PANELTYPE panelType, ECONOMICTYPE economicType, int userMoney)
    {
        if(maxNum < 1)
            maxNum = 1;

        if (maxNum < 0 || price < 0)
            throw new Exception("maxNum & price must > 0 ");

        this.userMoney = userMoney;


        BtnClick = submitCallBack;
        mMaxNum = maxNum;
        mPrice = price;
        SetPanelType(panelType, economicType);
        // Starts at the largest allowed quantity. For example, eBuy with max 10, price 50 and
        // money 120 gives 2.
        OnBtnMaxNumClick(null);


        Show();
    }

    /// <summary>
    /// Sets both Disable and Enable on each button. At 1 only increase is active, strictly between
    /// 1 and mMaxNum both are active, and at mMaxNum only decrease is active. Any other value
    /// leaves the buttons as they were.
    /// </summary>
    private void IsOnClick(int num)
    {
        if (num == 1)
        {
            btnDecrease.Disable = true;
            btnDecrease.Enable = false;
            btnIncrease.Disable = false;
            btnIncrease.Enable = true;
        }
        else if (num > 1 && num < mMaxNum)
        {
            btnDecrease.Disable = false;
            btnDecrease.Enable = true;
            btnIncrease.Disable = false;
            btnIncrease.Enable = true;
        }
        else if (num == mMaxNum)
        {
            btnDecrease.Disable = false;
            btnDecrease.Enable = true;
            btnIncrease.Disable = true;
            btnIncrease.Enable = false;
        }
    }

    public int GetSellNum()
    {
        return mSellNum;
    }

    /// <summary>
    /// The single path for changing the quantity. For example, num 3 at price 25 shows a total of
    /// 75. The product is computed as an int.
    /// </summary>
    public void SetTextInputNum(short num)
    {
        int totalPrice = num * mPrice;
        mTotalPrice.Text = totalPrice + string.Empty;
        mTextInput.Text = string.Empty + num;
        mSellNum = num;

        IsOnClick(num);
    }

    private void OnBtnCloseClick(CommonUI.Node.DisplayNode sender)
    {
        // The callback from this SetArgus does not outlive the panel being hidden.
        BtnClick = null;
        this.Hide();
    }

    private void OnBtnSellClick(CommonUI.Node.DisplayNode sender)
    {
        // Runs before OnBtnCloseClick, which clears BtnClick. The caller can read GetSellNum
        // inside the callback.
        if (BtnClick != null)
            BtnClick(this);

        OnBtnCloseClick(null);
    }

    private void OnBtnMaxNumClick(CommonUI.Node.DisplayNode sender)
    {
        SetTextInputNum(GetMaxNum());
    }

    /// <summary>
    /// In eBuy mode, when the full amount is too costly, the result is how many the player can
    /// afford, using integer division. For example, max 10 at price 50 costs 500, which is more
    /// than 120, so the result is 120 / 50 = 2. eSale returns mMaxNum.
    /// </summary>
    private short GetMaxNum()
    {
        if (mType == PANELTYPE.eBuy)
        {
            int totalPrice = mMaxNum * mPrice;
            if (userMoney >= totalPrice)
            {
                return mMaxNum;
            }
            else
            {
                return (short)(userMoney / mPrice);
            }
        }
        else
        {
            return mMaxNum;
        }


    }

    /// <summary>
    /// Reads the current text, adds one and caps the result at mMaxNum. This cap does not use
    /// GetMaxNum.
    /// </summary>
    private void OnBtnIncreaseClick(CommonUI.Node.DisplayNode sender)
    {
        short num = short.Parse(mTextInput.Text);

        num++;
        if (num > mMaxNum)
        {
            num = mMaxNum;
        }

        SetTextInputNum(num);
    }

    /// <summary>
    /// Reads the current text, subtracts one and floors the result at 0.
    /// </summary>
    private void OnBtnDecreaseClick(CommonUI.Node.DisplayNode sender)
    {
        short num = short.Parse(mTextInput.Text);
        num--;
        if (num < 0)
        {
            num = 0;
        }
        SetTextInputNum(num);
    }

    /// <summary>
    /// Reparses the input on every frame, treats empty text as 0 and clamps to 0..mMaxNum.
    /// SetTextInputNum then rewrites the text, so typing 50 with a max of 20 turns it into 20. The
    /// null check skips this work after Dispose.
    /// </summary>
    protected override void Update(float delatTime)
    {
        if (this.mTextInput != null)
        {
            short num = 0;
            if (string.IsNullOrEmpty(mTextInput.Text))
            {
                num = 0;
            }
            else
            {
                 num = short.Parse(mTextInput.Text);
                if (num > mMaxNum)
                {
                    num = mMaxNum;
                }
                else if (num < 0)
                {
                    num = 0;
                }
            }

            this.SetTextInputNum(num);
        }
        
    }

    public override void Show()
    {
        this.isShow = true;
        Enable = true;
        // Grows from 0.1 to full scale over showDuration with a back-ease-out curve.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        CommonUI.Action.ScaleAction scale = new CommonUI.Action.ScaleAction();
        scale.ScaleX = 1;
        scale.ScaleY = 1;
        scale.Duration = showDuration;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseOut;
        mRoot.AddAction(scale);
    }

    public override void Hide()
    {
        this.isShow = false;

        mRoot.ScaleX = mRoot.ScaleY = 1f;
        CommonUI.Action.ScaleAction scale = new CommonUI.Action.ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = hideDuration;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseIn;
        // HideCallBack runs once the shrink animation finishes.
        scale.ActionFinishCallBack = HideCallBack;

        mRoot.AddAction(scale);
    }




    public void SetPanelType(PANELTYPE type, ECONOMICTYPE economicType)
    {
        mType = type;
        switch (type)
        {
            case PANELTYPE.eBuy:
                mLbTips.Text = TextConstant.GetValue(TextConstantName.SLXZ_GM);
                break;
            case PANELTYPE.eSale:
                mLbTips.Text = TextConstant.GetValue(TextConstantName.SLXZ_CS);
                break;
            default:
                break;
        }

        // Both icons are hidden first, so only the icon for the current currency stays visible.
        mImgDimond.Visible = false;
        mImgGold.Visible = false;
        switch (economicType)
        {
            case ECONOMICTYPE.eDiamond:
                mImgDimond.Visible = true;
                break;
            case ECONOMICTYPE.eGold:
                mImgGold.Visible = true;
                break;
            default:
                break;
        }
    }
}
