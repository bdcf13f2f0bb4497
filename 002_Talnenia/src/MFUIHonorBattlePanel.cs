/*
 * A dialog for one honor battle mode. The constructor subscribes to HonorSystem, copies the
 * selected menu type and sends the battle info request. The reply fills a "current/max" attempts
 * label and shows or hides the buy button. The buy button starts HonorSystem's confirm-then-buy
 * flow, and the buy reply updates the count against the stored maximum. Dispose unsubscribes so
 * the system stops calling into the panel.
 */
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;
public class MFUIHonorBattlePanel : MFUIFormBase
{
    private UERoot mRoot;
    private UETextButton btnClose;
    private UETextButton btnAdd;
    private UETextButton btnSubmit;

    private UELabel lbTextCount;
    private UELabel lbTitle;

    private int maxCount;
    private HonorSystem.MenuType menuType;
    public MFUIHonorBattlePanel() : base()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/rongyu/1V1pipei.gui.xml") as UERoot;
        this.AddChild(mRoot);
        this.Bounds = mRoot.Bounds;
        // Centers the dialog, with the integer shift halving the difference. For example, a 960
        // wide screen and a 400 wide root give (560) >> 1 = 280.
        X = (float)((int)(MFUISystem.UIStage.SCREEN_WIDTH - mRoot.Width) >> 1);
        Y = (float)((int)(MFUISystem.UIStage.SCREEN_HEIGHT - mRoot.Height) >> 1);

        // addEventListener must run before Init, which branches on the menuType it copies.
        addEventListener();
        FindCompment();
        Init();
    }
    protected override void OnPanelClose()
    {
        RegionAPI.DlgClose(null);
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_HonorBattlePanel;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    private void addEventListener()
    {
        // The battle info reply reaches this panel only through this event, so the handler is
        // added before the request goes out.
        GameSystem.GetInstance().GetHonorSystem().OnRecvMsgHandler += OnReceiveMsgProcess;
        menuType = GameSystem.GetInstance().GetHonorSystem().honorBattleMenuType;
        GameSystem.GetInstance().GetHonorSystem().requestHonorBattle();
    }
    private void removeEventListener()
    {
        GameSystem.GetInstance().GetHonorSystem().OnRecvMsgHandler -= OnReceiveMsgProcess;
    }

    protected override void FindCompment()
    {
        btnClose = mRoot.GetUI("close") as UETextButton;
        btnClose.OnTouchClick = OnClose_Click;

        btnAdd = mRoot.GetUI("Btn_goumai") as UETextButton;
        btnAdd.OnTouchClick = OnAdd_Click;

        btnSubmit = mRoot.GetUI("Btn_pipei") as UETextButton;
        btnSubmit.OnTouchClick = OnSubmit_Click;

        lbTextCount = mRoot.GetUI("Txt_cishu") as UELabel;
        lbTitle = mRoot.GetUI("Img_zhanchang") as UELabel;
    }

    
    public override void Init()
    {
        // Murloc gets the enter text and the other two modes get the match text. A type outside
        // the three members leaves the title and button text as loaded.
        if (menuType == HonorSystem.MenuType.Battle_1V1)
        {
            lbTitle.Text = TextConstant.GetValue(TextConstantName.HONOR_BATTLE1V1);
            btnSubmit.SetButtonText(TextConstant.GetValue(TextConstantName.HONOR_BATTLE_MATCH));
        }
        else if (menuType == HonorSystem.MenuType.Battle_3V3)
        {
            lbTitle.Text = TextConstant.GetValue(TextConstantName.HONOR_BATTLE3V3);
            btnSubmit.SetButtonText(TextConstant.GetValue(TextConstantName.HONOR_BATTLE_MATCH));
        }
        else if (menuType == HonorSystem.MenuType.Battle_Murloc)
        {
            lbTitle.Text = TextConstant.GetValue(TextConstantName.HONOR_BATTLEMURLOC);
            btnSubmit.SetButtonText(TextConstant.GetValue(TextConstantName.HONOR_BATTLE_ENTER));
        }
    }

    public void OnReceiveMsgProcess(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 10003:     //HonorBattleResponse
                {
                    HonorBattleResponse response = protocol as HonorBattleResponse;
                    // The maximum is kept because the buy reply is only used for curCount. For
                    // example, curCount 3 and maxCount 5 show "3/5", and a buy reply with curCount
                    // 4 shows "4/5".
                    maxCount = response.maxCount;
                    lbTextCount.Text = response.curCount+"/"+response.maxCount;
                    // The buy button is visible only when menuStatus is 1.
                    btnAdd.Visible = response.menuStatus == 1 ? true : false;
                }
                break;
            case 10007:     //HonorBattleBuyResponse
                {
                    HonorBattleBuyResponse response = protocol as HonorBattleBuyResponse;
                    lbTextCount.Text = response.curCount + "/" + maxCount;
                }
                break;
        }
    }
    //Close
    private void OnClose_Click(DisplayNode sender)
    {
        CloseSelf();
    }
    //Add
    private void OnAdd_Click(DisplayNode sender)
    {
        GameSystem.GetInstance().GetHonorSystem().requestHonorBattleBuyConfirm();
    }
    //Submit
    private void OnSubmit_Click(DisplayNode sender)
    {
        if (menuType == HonorSystem.MenuType.Battle_Murloc)
        {
        }
        else
        {
            int menuId = GameSystem.GetInstance().GetHonorSystem().honorBattleMenuId;
            byte battleType = GameSystem.GetInstance().GetHonorSystem().GetBattleType(menuType);
            PVPSystem system = GameSystem.GetGameSystem<PVPSystem>();
        }
    }

    /// <summary>
    /// Removes the event handler and touch handlers before dropping references.
    /// </summary>
    public override void Dispose()
    {
        removeEventListener();
        btnClose.OnTouchClick = null;
        btnAdd.OnTouchClick = null;
        btnSubmit.OnTouchClick = null;

        mRoot = null;
        btnClose = null;
        btnAdd = null;
        btnSubmit = null;
        lbTextCount = null;
        base.Dispose();
    }
}
