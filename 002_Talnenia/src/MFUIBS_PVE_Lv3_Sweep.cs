/*
 * Drives the sweep section of a stage view. It finds its controls under the root canvas by name,
 * fills them from a level in Show(level), and turns button presses into DoSweep and DoBuy events
 * for its owner. InitData must run before Show(level), because Show reads mData. Before raising
 * DoSweep, the sweep buttons check that the level is cleared, that sweeps remain and that stamina
 * covers the cost. Show() and Hide() only toggle the root canvas and IsShow.
 */
using CommonUI;
using CommonLang;
using CommonUI.UI;
using Talnenia;
using Talnenia.Net;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Gemo;

public class MFUIBS_PVE_Lv3_Sweep
{
    private const int SHOW_SWEEP = 40070300;
    private const int SHOW_BUY = 60300049;
    /// <summary>
    /// Sweep count used for the many-sweep button when the level has no sweep count yet, meaning
    /// CiShu_Int is below 0.
    /// </summary>
    private const int PUTONG_COUNT = 5;
    private const string CANVAS_SWEEP = "Cvs_opensweep";
    private const string CANVAS_NUM = "Cvs_sweepnum";
    private const string LABEL_NUM = "Txt_num";
    private const string BTN_BUY = "Btn_buynum";
    private const string LABEL_JUAN = "Txt_itemnum";
    private const string IMG_JUAN = "Img_itemnum";
    private const string LABEL_TONG = "Txt_weitongguan";
    private const string BTN_MANY = "Btn_many";
    private const string BTN_ONCE = "Btn_once";

    public delegate void Sweep(short num);
    public delegate void Buy();

    public event Sweep DoSweep;
    public event Buy DoBuy;

    public bool IsShow { get; private set; }

    //多扫及一次扫荡数值
    private int mManyNum = 0;

    private BSD_PVE mData;
    private BSD_PVE_Level mLevel;

    private UECanvas mCanvas;

    private UECanvas mCanvas_Num;
    private UECanvas mSweep;

    //扫荡次数和购买扫荡控件
    private UELabel mLabel_Num;
    private UETextButton mBtn_Buy;

    //所需扫荡卷和扫荡卷控件
    private UELabel mLabel_Juan;
    private UELabel mImg_Juan;

    //未通关
    private UELabel mLabel_Tong;

    private UETextButton mBtn_Many;
    private UETextButton mBtn_Once;
    private RegionUISystem regionSys;

    public MFUIBS_PVE_Lv3_Sweep(UECanvas root)
    {
        mCanvas = root;
        LoadFile();
    }

    public void InitData(BSD_PVE data)
    {
        mData = data;
        regionSys = GameSystem.GetGameSystem<RegionUISystem>();
    }

    public void Dispose()
    {
        // Clearing the events drops every subscriber, so clicks raise nothing until handlers are
        // added again.
        IsShow = false;
        DoSweep = null;
        DoBuy = null;
    }

    private void LoadFile()
    {
        // Each control is looked up by name once here; the as-casts leave a field null if the
        // control has a different type.
        mSweep = mCanvas.GetUI(CANVAS_SWEEP) as UECanvas;
        mCanvas_Num = mCanvas.GetUI(CANVAS_NUM) as UECanvas;

        mLabel_Num = mCanvas.GetUI(LABEL_NUM) as UELabel;
        mBtn_Buy = mCanvas.GetUI(BTN_BUY) as UETextButton;
        mBtn_Buy.OnTouchClick = OnBuy_Click;

        mLabel_Juan = mCanvas.GetUI(LABEL_JUAN) as UELabel;
        mImg_Juan = mCanvas.GetUI(IMG_JUAN) as UELabel;
        mLabel_Tong = mCanvas.GetUI(LABEL_TONG) as UELabel;

        mBtn_Many = mCanvas.GetUI(BTN_MANY) as UETextButton;
        mBtn_Many.OnTouchClick = OnMany_Click;
        mBtn_Once = mCanvas.GetUI(BTN_ONCE) as UETextButton;
        mBtn_Once.OnTouchClick = OnOnce_Click;
    }

    public void Show(BSD_PVE_Level level)
    {
        mLevel = level;

        if (mSweep != null)
        {
            // Without regionSys, as before InitData, the sweep area stays visible; otherwise its
            // visibility follows whether SHOW_SWEEP is turned on.
            if (regionSys != null && !regionSys.IsTurnOn(SHOW_SWEEP))
            {
                mSweep.Visible = false;
            }
            else
            {
                mSweep.Visible = true;
            }
        }

        //未初始化扫荡信息
        if (mLevel.CiShu_Int < 0)
        {
            mCanvas_Num.Visible = false;
            mManyNum = PUTONG_COUNT;
        }
        else
        {
            mCanvas_Num.Visible = true;

            mLabel_Num.Text = mLevel.CiShu_String;
            mManyNum = mLevel.CiShu_Int;

            // The buy button appears only when no sweeps remain.
            if (mManyNum == 0)
            {
                mBtn_Buy.Visible = true;
            }
            else
            {
                mBtn_Buy.Visible = false;
            }
        }

        // With zero sweeps left the label shows 1 rather than 0, but mManyNum stays 0, so pressing
        // the many button still only shows the count prompt.
        if (mManyNum == 0)
        {
            mBtn_Many.SetButtonText(string.Format(mData.SweepNumString, 1));
        }
        else
        {
            mBtn_Many.SetButtonText(string.Format(mData.SweepNumString, mManyNum));
        }

        //如果已通关
        if (mLevel.LevelState == BSD_PVE_Enum.LevelState.YiTongGuan)
        {
            // A cleared level shows the sweep-ticket count and enables both buttons; any other
            // state shows the not-cleared label and disables both.
            mLabel_Tong.Visible = false;
            mImg_Juan.Visible = true;
            mLabel_Juan.Visible = true;
            mLabel_Juan.Text = mData.GetSaoDangJuan() + "";

            mBtn_Many.Disable = false;
            mBtn_Once.Disable = false;
        }
        else
        {
            mLabel_Tong.Visible = true;
            mImg_Juan.Visible = false;
            mLabel_Juan.Visible = false;

            mBtn_Many.Disable = true;
            mBtn_Once.Disable = true;
        }
    }

    public void Show()
    {
        mCanvas.Visible = true;
        IsShow = true;
    }

    public void Hide()
    {
        IsShow = false;
        mCanvas.Visible = false;
    }

    private void OnBuy_Click(DisplayNode sender)
    {
        // When IsCanBuy is true, the player confirms price and count in a prompt before DoBuy
        // fires; otherwise DoBuy fires at once and the owner handles that case.
        if (mLevel.IsCanBuy())
        {
            HerosPrompt.Prompt(new Message(SHOW_BUY, new string[] { 20100002.ToString(), mLevel.Price_String, mLevel.BuyCiShu }), delegate(MFUIAlertViewNew OnClick)
            {
                if (DoBuy != null)
                    DoBuy();
            });
        }
        else
        {
            if (DoBuy != null)
                DoBuy();
        }
    }

    private void OnMany_Click(DisplayNode sender)
    {
        if (mLevel.LevelState == BSD_PVE_Enum.LevelState.YiTongGuan)
        {
            if (mManyNum <= 0)
            {
                HerosPrompt.Prompt(new Message() { id = BSS_PVE.CISHUTIP });
                return;
            }

            // The cost is the sweep count times the level's stamina per run, so 5 sweeps at 6 each
            // need 30. If stamina falls short, the prompt's confirm action opens the stamina shop.
            int totalSp = mManyNum * mLevel.LevelSp;
            if (RoleDataManager.getInstance().characterInfo.vit < totalSp)
            {
                HerosPrompt.Prompt(new Message() { id = BSS_PVE.TILITIP }, OnBtnConfirm);
                return;
            }

            if (DoSweep != null)
                DoSweep((short)mManyNum);
            
        }
    }

    private void OnOnce_Click(DisplayNode sender)
    {
        if (mLevel.LevelState == BSD_PVE_Enum.LevelState.YiTongGuan)
        {
            // A single sweep needs at least one remaining sweep, like the many button, but only
            // the stamina of one run.
            if (mManyNum <= 0)
            {
                HerosPrompt.Prompt(new Message() { id = BSS_PVE.CISHUTIP });
                return;
            }

            int many = 1;

            int totalSp = many * mLevel.LevelSp;
            if (RoleDataManager.getInstance().characterInfo.vit < totalSp)
            {
                HerosPrompt.Prompt(new Message() { id = BSS_PVE.TILITIP }, OnBtnConfirm);
                return;
            }

            if (DoSweep != null)
                DoSweep((short)many);
        }
    }
    //直接打开体力界面
    void OnBtnConfirm(DisplayNode sender)
    {
        // Opens the system behind the "button_spShop" cell; both stamina prompts use this as their
        // confirm action.
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        var cell = sys.GetCell("button_spShop");
        sys.OpenSys(cell);
    }
}
