/*
 * Material-source guide popup built from a UI layout file. It subscribes to the feedback system's
 * guide notifications and fills a two-column scroll list with one cloned card per way of obtaining
 * an item. Pressing a card's go-to button passes its stored guide target to the feedback system,
 * calls Arrive and closes the panel. Dispose unsubscribes the handler again.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using CommonUI.Gemo;

public class MFUIGuidePanel : MaskScreenUI
{
    private const int TEST_MATERIAL_NUM = 5;
    UERoot mRoot;
    UETextBox mMaterialPrompt;
    UECanvas mSystemIcon;
    UEScrollPan mProvenanceScroll;
    UETextButton mCloseBtn;
    public MFUIGuidePanel()
    {
        // LoadFile builds the tree and then calls Init, so the controls are looked up and the
        // handler subscribed as soon as the panel is constructed.
        LoadFile();
    }
    void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/cailiao/UI_cailiao.gui.xml") as CommonUI.Editor.UI.UERoot;

        this.AddChild(mRoot);
        Init();
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override uint GetID()
    {
        return 285212673u;
    }

    protected override void FindCompment()
    {
        mMaterialPrompt = mRoot.GetUI("Txt_shuoming") as UETextBox;
        mSystemIcon = mRoot.GetUI("Cvs_huode") as UECanvas;
        mProvenanceScroll = mRoot.GetUI("Spn_huadong") as UEScrollPan;
        mCloseBtn = mRoot.GetUI("Btn_close") as UETextButton;
        mCloseBtn.OnTouchClick = OnClickClose;
    }

    void OnClickClose(DisplayNode sender)
    {
        CloseSelf();
    }

    public override void Init()
    {
        FindCompment();

        // The canvas serves only as a template. Clones are made visible one by one in
        // ShowGuideContent.
        mSystemIcon.Visible = false;
        FeedBackSystem feddbackSystem = GameSystem.GetInstance().GetFeedBackSystem();
        feddbackSystem.OnListGuideNotify += ShowGuideContent;
    }

    void Close(DisplayNode sender)
    {
        this.CloseSelf();
    }

    public override void Dispose()
    {
        FeedBackSystem feedBackSystem = GameSystem.GetInstance().GetFeedBackSystem();
        feedBackSystem.OnListGuideNotify -= ShowGuideContent;
        base.Dispose();
    }

    void OnClickLeaveFor(DisplayNode sender)
    {
        var btn = sender as UICompment;

        // Cards that the notification marked unusable are disabled, and clicks on them are ignored
        // here.
        if (btn.Disable) return;

        FeedBackSystem feedBackSystem = GameSystem.GetInstance().GetFeedBackSystem();
        feedBackSystem.SetOpenParm((GuideTarget)btn.UserData);//注意此处要判断按钮是否可以点
        feedBackSystem.Arrive();
        this.CloseSelf();
    }

    private void ShowGuideContent(ResourceGuideNotify notify)
    {
        float left = 5f;
        float top = 0.0f;
        int i = 0;

        if (notify.messageNum > 0)
        {
            // When parameters exist, only the first one is substituted into the message's format
            // string.
            mMaterialPrompt.Text = string.Format(HerosComAny.ComCode(notify.msg), notify.parmValueList[0]) + "\n" +
                TextConstant.GetValue(TextConstantName.WAY_GET);
        }
        else
        {
            mMaterialPrompt.Text = HerosComAny.ComCode(notify.msg) + "\n" +
                TextConstant.GetValue(TextConstantName.WAY_GET);
        }

        byte num = notify.guideWayNum;
        // Two cards per row, rounded up: for example, 5 ways give 3 rows.
        int row = (int)(System.Math.Ceiling((double)num / 2));
        ((UIScrollPan)mProvenanceScroll).Initialize(((UICompment)mSystemIcon).Width, ((UICompment)mSystemIcon).Height, row, 2);
        for (; i < num; ++i)
        {
            UECanvas icon = mSystemIcon.Clone() as UECanvas;
            ((DisplayNode)icon).Visible = true;
            ((UICompment)icon).SetLocation(left, top);
            UEImageBox img = ((UICompment)icon).GetUI("img_tubiao") as UEImageBox;
            ((UICompment)img).SetImage(MFUICommon.CreateImage(notify.guideIconList[i], "/static/zhuUI/icon/", ".png"), (Rectangle2D)null);
            UETextButton btn = ((UICompment)icon).GetUI("Btn_qianwang") as UETextButton;
            btn.OnTouchClick = OnClickLeaveFor;
            ((UICompment)btn).UserData = notify.guideDataList[i];
            if (notify.isUsableList[i] == 0)
            {
                ((UITextButton)btn).Disable = true;
            }
            // An even index shifts right by the template width plus 5. An odd index shifts back
            // left and down by the height plus 3. With width w and height h, this gives i=0 at
            // (5,0), i=1 at (10+w,0) and i=2 at (5,h+3).
            if (i % 2 == 0)
                left += ((UICompment)mSystemIcon).Width + 5.0f;
            else
            {
                left -= ((UICompment)mSystemIcon).Width + 5.0f;
                top += ((UICompment)mSystemIcon).Height + 3.0f;
            }

            ((UIScrollBase)mProvenanceScroll).AddChild(icon);
        }
    }

}
