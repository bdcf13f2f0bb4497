/*
 * Shows a popup rules picture. The constructor loads and centres the layout, wires the close
 * control and plays a grow animation. SetTipsImg loads a named png from /dynamic/huodong/ into the
 * picture box and keeps the old picture if loading gives null. Closing runs a shrink animation,
 * after which HideCallBack removes the popup from its parent.
 */
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIActivityTips : MaskLayerUI
{
    UERoot mRoot;

    public MFUIActivityTips()
    {
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodongtips/huodongjiemiantips.gui.xml");
        this.AddChild(mRoot);

        // The root sits at screen centre, and Init offsets the inner canvas by half its size to
        // centre it.
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
        Init();
    }

    public void Init()
    {
        UECanvas mCvs = mRoot.GetUI("huodonguize") as UECanvas;
        mCvs.X = -mCvs.Width * 0.5f;
        mCvs.Y = -mCvs.Height * 0.5f;

        mRoot.GetUI("close").OnTouchClick = OnClickOK;
        Show();
    }

    public override void Dispose()
    {
        mRoot = null;
        base.Dispose();
    }

    public void SetTipsImg(string tips)
    {
        UEImageBox image = mRoot.GetUI("guizetu") as UEImageBox;
		Image img = MFUICommon.CreateImage(tips, "/dynamic/huodong/", ".png");
		
		
        if (img != null)
        {
            image.SetImage(img, null);
        }
    }

    void OnClickOK(DisplayNode sender)
    {
        Hide();
    }


    public override void Show()
    {
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleBiggerAction = new ScaleAction()
        {
            ScaleX = 1,
            ScaleY = 1,
            Duration = 0.4f,
            TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutBack,
        };
        mRoot.AddAction(scaleBiggerAction);
    }

    public override void Hide()
    {
        isShow = false;
        // Hide scales down from full size over 0.3 s. Show sets no finish callback, but Hide does.
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction scaleAction = new ScaleAction()
        {
            ScaleX = 0.1f,
            ScaleY = 0.1f,
            Duration = 0.3f,
            TransitionsType = (int)CommonUI.Action.TransitionsType.easeInBack,
            ActionFinishCallBack = HideCallBack,
        };
        mRoot.AddAction(scaleAction);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        // Removal waits for the shrink animation to end.
        RemoveFromParent(true);
    }
}
