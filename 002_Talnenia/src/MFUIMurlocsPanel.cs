/*
 * Popup for the fish-man activity. It shows remaining attempts, a reward preview and buttons to
 * fight or buy more attempts. Init centers the layout and fills the preview from the
 * "fishManReward" config. It then hooks callbacks on ActivitySystem and PVPSystem and requests the
 * current info. SetMurlocsInfo stores the price and purchase counts that the buy button later
 * uses. Show scales the popup in. Hide scales it out and finishes in HideCallBack, which calls
 * CloseSelf. Dispose unhooks every callback Init installed.
 */
using System;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIMurlocsPanel : MaskScreenUI
{
    private UERoot mRoot;

    private UETextButton mBuyBtn;
    private UETextButton mDekaronBtn;

    private int mPrice;
    /// <summary>
    /// Purchases used and purchases allowed. They are shown only in the buy confirmation text, as
    /// "used/max".
    /// </summary>
    private byte mCurBuyNum;
    private byte mMaxBuyNum;

    private ActivitySystem mSystem;

    /// <summary>
    /// Kept so a successful purchase can redraw the counter as max/max.
    /// </summary>
    private int mMaxNum;

    private PVPSystem mPVPSystem;

    public MFUIMurlocsPanel() 
    {
        LoadFile();
    }

    protected override void BeginTutoial()
    {
    
    }

    private void LoadFile() 
    {
        mRoot = (UERoot)(CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_yuren.gui.xml"));
        mRoot.TouchPassHere = true;
        // mRoot's origin is put at half the current Bounds. Init later shifts the inner canvas by
        // minus half its size, so the canvas is centered on that point.
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        this.AddChild(mRoot);

        Init();
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;
        // Grows from 0.1 to full scale over 0.4 s with BackOut easing, then calls ShowCallBack.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 1.0f;
        act.ScaleY = 1.0f;
        act.Duration = 0.4f;
        act.ActionFinishCallBack = ShowCallBack;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.BackOut;
        mRoot.AddAction(act);
    }

    public override void Hide()
    {
        isShow = false;
        // Resets the panel's own scale, then shrinks mRoot to 0.1 over 0.3 s. HideCallBack then
        // closes the panel.
        ScaleX = ScaleY = 1.0f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 0.1f;
        act.ScaleY = 0.1f;
        act.Duration = 0.3f;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.BackIn;
        act.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(act);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_MurlocsPanel;
    }

    public override void Dispose()
    {
        mBuyBtn = null;
        mDekaronBtn = null;

        // The += subscriptions are removed with -=, while the single-delegate callbacks are
        // cleared by assigning null.
        mSystem.OnMurlocsInfo = null;
        mSystem.OnBuyLevelNum -= OnBuyNum;
        mSystem.OnEnterSuccess = null;

        mPVPSystem.OnExitMatch -= ExitMatch;

        base.Dispose();
    }

    public override void Init()
    {
        UECanvas cvs = ((UICompment)mRoot).GetUI("Cvs_yuren") as UECanvas;
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;

        InitMurlocsInfo();

        ((UICompment)mRoot).GetUI("Btn_close").OnTouchClick = OnClickClose;

        mDekaronBtn = ((UICompment)mRoot).GetUI("Btn_zhandou") as UETextButton;
        mDekaronBtn.OnTouchClick = OnClickDekaron;
        mBuyBtn = ((UICompment)mRoot).GetUI("Btn_buy") as UETextButton;
        mBuyBtn.OnTouchClick = OnClickBuy;
        mBuyBtn.Visible = false;

        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        // The looked-up cell's openFunId is the argument of the info request sent at the end of
        // Init.
        OpenFunCsvCell cell = regionUISystem.GetCellByOpenFunTarget(40121002);

        mSystem = GameSystem.GetGameSystem<ActivitySystem>();
        mSystem.OnMurlocsInfo = SetMurlocsInfo;
        mSystem.OnBuyLevelNum += OnBuyNum;
        mSystem.OnEnterSuccess = EnterSuccess;

        mPVPSystem = GameSystem.GetGameSystem<PVPSystem>();
        mPVPSystem.OnExitMatch += ExitMatch;

        // The request is sent only after every callback is assigned, so the reply finds
        // SetMurlocsInfo in place.
        mSystem.MurlocsInfoRequest(cell.openFunId);

        Show();
    }

    private void ExitMatch(Talnenia.Net.Message msg) 
    {
        // Shows the message from the match exit. Confirming sends the enter request with 1, while
        // the fight button sends 0.
        HerosPrompt.Prompt(msg, clickOK =>
        {
            mSystem.MurlocsEnterRequest(1);
        });
    }
    private void EnterSuccess() 
    {
        // Clears the system's activityOpen flag before the popup scales out and closes.
        mSystem.activityOpen = false;
        Hide();
    }

    private void OnBuyNum() 
    {
        // After a purchase the counter reads max/max, which also hides the buy button because the
        // count is not zero.
        SetDekaronNum(mMaxNum, mMaxNum);
    }

    private void SetMurlocsInfo(byte isOpen, int curNum, int maxNum, int price, byte buyNum, byte maxBuyNum)
    {
        // An isOpen of 0 disables both buttons. Any other value leaves their state as it was and
        // does not re-enable them.
        if (isOpen == 0)
        {
            mBuyBtn.Disable = true;
            mBuyBtn.Enable = false;

            this.mDekaronBtn.Disable = true;
            this.mDekaronBtn.Enable = false;

        }
        mMaxNum = maxNum;
        mPrice = price;
        mCurBuyNum = buyNum;
        mMaxBuyNum = maxBuyNum;

        SetDekaronNum(curNum, maxNum);
    }

    private void SetDekaronNum(int curNum, int maxNum)
    {
        UELabel cur = ((UICompment)mRoot).GetUI("txt_cishu") as UELabel;
        cur.Text = curNum + "/" + maxNum;

        // The buy button is visible only when no attempts remain.
        if (curNum == 0)
        {
            mBuyBtn.Visible = true;
        }
        else
        {
            mBuyBtn.Visible = false;
        }
    }

    private void InitMurlocsInfo() 
    {
        // The config is a ';'-separated list of "col,itemId,num" triples. For example,
        // "1,1001,5;2,1002,3" puts item 1001 with text "5" in Cvs_1, and item 1002 with "3" in
        // Cvs_2. An entry with fewer than three parts, or with non-numeric parts, throws.
        string yurenConfig = ItemManager.getInstance.gameConfigMap["fishManReward"].gameConfigValue;
        int col = 0;
        int itemId = 0;
        int num = 0;
        string[] itemList = yurenConfig.Split(';');
        for (int i = 0; i < itemList.Length; i++) 
        {
            string[] item = itemList[i].Split(',');
            col = int.Parse(item[0]);
            itemId = int.Parse(item[1]);
            num = int.Parse(item[2]);

            UECanvas cvs = ((UICompment)mRoot).GetUI("Cvs_" + col) as UECanvas;
            // A column with no matching canvas is skipped.
            if (cvs != null)
            {
                UEImageBox icon = ((UICompment)cvs).GetUI("Img_icon") as UEImageBox;
                icon.Visible = true;
                ItemBase itemI = ItemManager.getInstance.getItem(itemId);
                Image img = MFUICommon.CreateImage(itemI.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                if (img != null)
                {
                    ((UICompment)icon).SetImage(img);
                }

                UELabel lb = ((UICompment)cvs).GetUI("Img_cishu") as UELabel;
                lb.Text = num.ToString();
            }
        }
    }

    private void OnClickClose(DisplayNode sender)
    {
        Hide();
        // Hiding starts the close animation, and OpenActivity is called on the activity system
        // right away.
        mSystem.OpenActivity();
    }

    private void OnClickDekaron(DisplayNode sender)
    {
        mSystem.MurlocsEnterRequest(0);
    }

    private void OnClickBuy(DisplayNode sender)
    {
        // A price of 0 buys at once. Any other price first shows a confirmation that lists the
        // currency id, price, level type name and used/max purchases. Both paths send the buy
        // request with 5, the same key used for levelTypeMap.
        if (mPrice == 0)
        {
            ActivitySystem system = GameSystem.GetGameSystem<ActivitySystem>();
            system.BuyLevelNumRequest((byte)5);
        }
        else
        {
            string type = ItemManager.getInstance.levelTypeMap[5].levelTypeNameLang;
            HerosPrompt.Prompt(new Talnenia.Net.Message(60300048, new string[] {
                20100002.ToString(),
                mPrice.ToString(),
                type,
                mCurBuyNum.ToString() + "/" + mMaxBuyNum.ToString()
            }),
            (clickOK) =>
            {
                ActivitySystem system = GameSystem.GetGameSystem<ActivitySystem>();
                system.BuyLevelNumRequest((byte)5);
            });
        }
    }
}
