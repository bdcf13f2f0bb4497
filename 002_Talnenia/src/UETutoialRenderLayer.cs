/*
 * Builds the on-screen layer for a guided tutorial. It loads a layout file once, detaches its
 * arrow, circle, finger and text-canvas parts, and keeps them in a map keyed by short names so
 * callers can show any one of them by name. RenderTutoialAnimate and RenderTutoialTextBox take a
 * point in global coordinates, convert it to this layer's local space, and add the named part as a
 * child there. Draw paints an optional full-screen mask, then redraws a separately registered
 * highlight node on top of it, at a position captured when that node was registered. Clean
 * detaches the shown parts between steps, and NewDispose releases them for good.
 */
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.Layout;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;

public class UETutoialRenderLayer : DisplayNode
{
    /// <summary>
    /// Only eLeft and eBottom change anything: SetDirection mirrors the part by setting ScaleX or
    /// ScaleY to -1, while eRight and eTop leave its scale as it is.
    /// </summary>
    public enum CompmentDirection
    {
        eLeft,
        eRight,
        eTop,
        eBottom
    }
    /// <summary>
    /// Box-style layout drawn as the dim mask while mRenderMask is set; it is created once in
    /// CreateMask and sized by the four fields below.
    /// </summary>
    private UILayout            mMaskLayout;
    /// <summary>
    /// Mask size and offset in layer coordinates, computed in CreateMask so the mask covers the
    /// screen at the largest stage scale and stays centered.
    /// </summary>
    private float               mMaskW;
    private float               mMaskH;
    private float               mMaskOffsetX;
    private float               mMaskOffsetY;
    /// <summary>
    /// Set by RenderMask and cleared by Clean; Draw reads it on every frame.
    /// </summary>
    private bool                mRenderMask;
    private DisplayNode         mHighLightObject;    //需要词光显示的控件
    /// <summary>
    /// Local position of mHighLightObject, computed once in RenderHightLightObject; Draw uses this
    /// cached value rather than recomputing it.
    /// </summary>
    private Point2D             mHLOPosition;
    /// <summary>
    /// Keys are the lookup names callers pass as compmentName. The map is filled once in
    /// FindCompment, and each value is a part detached from mRoot.
    /// </summary>
    private Dictionary<string, UICompment> mCompmentMap  = new Dictionary<string, UICompment>();

    private UERoot      mRoot;      //gui根节点
    private UECanvas    mTextCanvas;   //textbox canvas
    private UETextBox   mTextBox;   //手指指向处的文字框

    private UETextButton mSkipButton;

    private UEImageBox  mImg_Circle;    //背景光圈
    private UEImageBox  mImg_Left;      //左箭头
    private UEImageBox  mImg_Down;      //下箭头
    private UEImageBox  mImg_Right;     //右箭头
    private UEImageBox  mImg_Up;        //上箭头
    private UEImageBox  mImg_Emp;       //中间

    private UEImageBox mImg_UpLeft;     //左上
    private UEImageBox mImg_UpRight;    //右上
    private UEImageBox mImg_LeftDown;   //左下
    private UEImageBox mImg_RightDown;  //右下

    private UEImageBox mImg_FingerDrop; //点击动画
    

    public UETutoialRenderLayer()
        : base(string.Empty)
    {
        TouchPassHere   =   true;
        // LoadFile must run before any Render call because it fills mCompmentMap and mTextBox;
        // CreateMask only sets up drawing state.
        LoadFile();
        CreateMask();
    }

    private void LoadFile()
    {
        // The result is cast with as, so a file whose root isn't a UERoot leaves mRoot null, and
        // FindCompment then fails on its first GetUI call.
        mRoot   =  HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/yindao/UI_tutoial.gui.xml") as UERoot;
        FindCompment();
    }

    private void FindCompment()
    {
        mImg_Circle = mRoot.GetUI("circle") as UEImageBox;
        // Each part is detached from the loaded tree with RemoveFromParent(false), so it appears
        // only when RenderTutoialAnimate adds it to this layer. The same pattern repeats for every
        // part below.
        mImg_Circle.RemoveFromParent(false);
        
        mTextCanvas = mRoot.GetUI("textCanvas") as UECanvas;
        // The text canvas is enabled together with its children so its skip button can take clicks
        // once the canvas is added to this layer.
        mTextCanvas.Enable = true;
        mTextCanvas.EnableChildren = true;
        mTextCanvas.RemoveFromParent(false);
        mTextBox    = mTextCanvas.GetUI("textbox") as UETextBox;
        mSkipButton = mTextCanvas.GetUI("_skip") as UETextButton;
        // Name takes the editor name. UETutoialSystem lets a touch through without intercepting
        // when the node's Name equals its mSkipName.
        mSkipButton.Name    = mSkipButton.EditName;
        mSkipButton.OnTouchClick = OnClick_Skip;

        mImg_Down = mRoot.GetUI("down") as UEImageBox;
        mImg_Down.RemoveFromParent(false);

        mImg_Up = mRoot.GetUI("up") as UEImageBox;
        mImg_Up.RemoveFromParent(false);

        mImg_Right = mRoot.GetUI("right") as UEImageBox;
        mImg_Right.RemoveFromParent(false);

        mImg_Left = mRoot.GetUI("left") as UEImageBox;
        mImg_Left.RemoveFromParent(false);

        mImg_Emp = mRoot.GetUI("empty") as UEImageBox;
        mImg_Emp.RemoveFromParent(false);

        mImg_UpLeft = mRoot.GetUI("upLeft") as UEImageBox;
        mImg_UpLeft.RemoveFromParent(false);

        mImg_UpRight = mRoot.GetUI("upRight") as UEImageBox;
        mImg_UpRight.RemoveFromParent(false);

        mImg_LeftDown = mRoot.GetUI("leftDown") as UEImageBox;
        mImg_LeftDown.RemoveFromParent(false);

        mImg_RightDown = mRoot.GetUI("rightDown") as UEImageBox;
        mImg_RightDown.RemoveFromParent(false);

        // This part is stored under the key fingerDrop, not under the name it has in the layout
        // file.
        mImg_FingerDrop = mRoot.GetUI("yaogan") as UEImageBox;
        mImg_FingerDrop.RemoveFromParent(false);


        // Dictionary.Add throws on a duplicate key, so this method may run only once per instance,
        // as the constructor does.
        mCompmentMap.Add("textCanvas", mTextCanvas);
        mCompmentMap.Add("circle", mImg_Circle);
        mCompmentMap.Add("down", mImg_Down);
        mCompmentMap.Add("up",  mImg_Up);
        mCompmentMap.Add("right", mImg_Right);
        mCompmentMap.Add("left", mImg_Left);
        mCompmentMap.Add("empty", mImg_Emp);
        mCompmentMap.Add("upLeft", mImg_UpLeft);
        mCompmentMap.Add("upRight", mImg_UpRight);
        mCompmentMap.Add("leftDown", mImg_LeftDown);
        mCompmentMap.Add("rightDown", mImg_RightDown);
        mCompmentMap.Add("fingerDrop", mImg_FingerDrop);
        
    }

    /// <summary>
    /// Does nothing, so disposing this layer through Dispose keeps its parts. NewDispose does the
    /// teardown and calls base.Dispose last.
    /// </summary>
    public override void Dispose()
    {
    }

    public void NewDispose()
    {

        // Clean first detaches every shown part and drops the highlight, so each part below is
        // released while it is already off this layer.
        Clean();

        if (mMaskLayout != null)
        {
            mRenderMask = false;

            mMaskLayout.Dispose();
            mMaskLayout = null;
        }

        if (mTextCanvas != null)
        {
            mTextCanvas.RemoveFromParent(false);
            mTextCanvas.Dispose();
            mTextCanvas = null;
        }

        // mTextBox lives inside mTextCanvas, so it is released with the canvas and only the
        // reference is dropped here.
        mTextBox = null;

        if (mImg_Circle != null)
        {
            mImg_Circle.RemoveFromParent(false);
            mImg_Circle.Dispose();
            mImg_Circle = null;
        }

        if (mImg_Left != null)
        {
            mImg_Left.RemoveFromParent(false);
            mImg_Left.Dispose();
            mImg_Left = null;
        }

        if (mImg_Down != null)
        {
            mImg_Down.RemoveFromParent(false);
            mImg_Down.Dispose();
            mImg_Down = null;
        }

        if (mImg_Right != null)
        {
            mImg_Right.RemoveFromParent(false);
            mImg_Right.Dispose();
            mImg_Right = null;
        }

        if (mImg_Up != null)
        {
            mImg_Up.RemoveFromParent(false);
            mImg_Up.Dispose();
            mImg_Up = null;
        }

        if (mImg_Emp != null)
        {
            mImg_Emp.RemoveFromParent(false);
            mImg_Emp.Dispose();
            mImg_Emp = null;
        }

        if (mImg_UpLeft != null)
        {
            mImg_UpLeft.RemoveFromParent(false);
            mImg_UpLeft.Dispose();
            mImg_UpLeft = null;
        }

        if (mImg_UpRight != null)
        {
            mImg_UpRight.RemoveFromParent(false);
            mImg_UpRight.Dispose();
            mImg_UpRight = null;
        }

        if (mImg_LeftDown != null)
        {
            mImg_LeftDown.RemoveFromParent(false);
            mImg_LeftDown.Dispose();
            mImg_LeftDown = null;
        }

        if (mImg_RightDown != null)
        {
            mImg_RightDown.RemoveFromParent(false);
            mImg_RightDown.Dispose();
            mImg_RightDown = null;
        }

        if (mImg_FingerDrop != null)
        {
            mImg_FingerDrop.RemoveFromParent(false);
            mImg_FingerDrop.Dispose();
            mImg_FingerDrop = null;
        }

        // Once the map is null, GetCompment would throw, so a layer must not be rendered to after
        // NewDispose.
        if (mCompmentMap != null)
        {
            mCompmentMap.Clear();
            mCompmentMap = null;
        }

        base.Dispose();
    }

    /// <summary>
    /// 通过自定义的名称获取组件
    /// </summary>
    private UICompment GetCompment(string key)
    {
        // An unknown key returns null, and RenderTutoialAnimate then shows nothing. A null key
        // makes ContainsKey throw ArgumentNullException.
        if (mCompmentMap.ContainsKey(key))
        {
            return mCompmentMap[key];
        }

        return null;
    }


    /// <summary>
    /// 根据传入的方向参数
    /// 设置图片的方向
    /// </summary>
    private void SetDirection(UICompment node, CompmentDirection direction)
    {
        switch (direction)
        {
            case CompmentDirection.eLeft:
                node.ScaleX = -1;
                break;
            case CompmentDirection.eRight:
                break;
            case CompmentDirection.eTop:
                break;
            case CompmentDirection.eBottom:
                node.ScaleY = -1;
                break;
            default:
                break;
        }
    }

    private void OnClick_Skip(DisplayNode sender)
    {
        // Skipping goes straight to GuidePlayer rather than through UETutoialSystem.
        GuidePlayer.getInstance().stop(false);
    }

    /// <summary>
    /// 教学系统UI箭头动画-》这里需要1）目标点的坐标，2）动画显示的UI 坐标是指父控件的UI坐标
    /// </summary>
    public void RenderTutoialAnimate(Point2D globalPoint, string compmentName, UETutoialRenderLayer.CompmentDirection direction)
    {
        UICompment compment = GetCompment(compmentName);

        if (compment == null)
            return;

        //设置显示方向
        SetDirection(compment, direction);

        
        AddChild(compment);

        //将全局坐标转换为本地坐标
        Point2D pp = GlobalToLocal(globalPoint);

        // The location is in this layer's space. Example: with a global point of (300,200) and a
        // layer whose global origin is (50,0) and which has no scale, the part goes to (250,200).
        compment.SetLocation(pp.x, pp.y);
    }

    /// <summary>
    /// 教学界面的文字显示框-》这里需要1）目标点的坐标，2）动画显示的UI 坐标是指父控件的UI坐标
    /// </summary>
    public void RenderTutoialTextBox(Point2D globalPoint, string compmentName, string content, UETutoialRenderLayer.CompmentDirection direction)
    {
        //设置文字内容
        mTextBox.Text = content;

        // The text is set on mTextBox whatever compmentName is, but it only appears on screen when
        // compmentName is textCanvas, the part that holds the text box.
        RenderTutoialAnimate(globalPoint, compmentName, direction);
    }

    /// <summary>
    /// 是否渲染遮罩层
    /// </summary>
    /// <param name="flag"></param>
    public void RenderMask(bool flag)
    {
        // This only sets the flag; the mask appears on the next Draw.
        mRenderMask = flag;
    }

    public void RenderHightLightObject(DisplayNode highLightObject)
    {
        // A null argument just clears the highlight. The old position stays stored, but Draw
        // checks the object first.
        mHighLightObject = highLightObject;
        if (mHighLightObject != null)
        {
            // The position is taken now, so if the object moves later, the highlight is drawn at
            // its old place until this method is called again.
            mHLOPosition = CalPosition(mHighLightObject);
        }
    }

    /// <summary>
    /// 计算src相对于本层的坐标
    /// </summary>
    private Point2D CalPosition(DisplayNode src)
    {
        Point2D tmep = src.GetGlobalPoint();
        //将全局坐标转换为本地坐标
        return GlobalToLocal(tmep);
    }

    /// <summary>
    /// 清理上局数据
    /// 一局教学结束后，调用该方法复原原来数据
    /// </summary>
    public void Clean()
    {
        mRenderMask = false;
        // Parts are detached but kept in mCompmentMap and their fields, so the next step can show
        // them again without reloading the file.
        RemoveAllChildren(false);
        if (mHighLightObject != null)
        {
            mHighLightObject = null;
            mHLOPosition = null;
        }

    }

    private void CreateMask()
    {
        mMaskLayout = new UILayout(UILayoutStyle.Style.UILAYOUT_BOX);
        mMaskLayout.Color = TextConstant.TIPS_MASK_COLOR;

        Image image = MFUICommon.CreateImage("bg_common_inner_C", "/static/", ".png");
        // The image is optional; without it the layout keeps only the color set above.
        if (image != null)
            mMaskLayout.SetImage(image, UILayoutStyle.Style.UILAYOUT_BOX, 20, null);

        // Example: a 960x640 screen with a max stage scale of 2 gives a 1920x1280 mask and offsets
        // of (960-1920)*0.5 = -480 and (640-1280)*0.5 = -320, so the mask reaches past each screen
        // edge by the same amount.
        mMaskW = MFUISystem.UIStage.SCREEN_WIDTH * MFUISystem.UIStage.GetMaxStageScale();
        mMaskH = MFUISystem.UIStage.SCREEN_HEIGHT * MFUISystem.UIStage.GetMaxStageScale();
        mMaskOffsetX = (MFUISystem.UIStage.SCREEN_WIDTH - mMaskW) * 0.5f;
		mMaskOffsetY = (MFUISystem.UIStage.SCREEN_HEIGHT - mMaskH) * 0.5f;
    }

    public override void Draw(Graphics g)
    {
        // The mask is painted first so that the highlight copy below lands above it.
        if (mRenderMask)
        {
            g.pushTransform();
            g.translate(mMaskOffsetX, mMaskOffsetY);
            mMaskLayout.Render(g, mMaskW, mMaskH);
            g.popTransform();
        }
        if (mHighLightObject != null && mHLOPosition != null)
        {
            g.pushTransform();
            g.translate(mHLOPosition.x, mHLOPosition.y);

            // Scale is applied only when it differs from 1, on top of the translation to the
            // cached position.
            if((mHighLightObject.ScaleX != 1) || (mHighLightObject.ScaleY != 1))
                g.scale(mHighLightObject.ScaleX, mHighLightObject.ScaleY);

            // The highlighted node is drawn a second time here, above the mask, while it also
            // stays in its own parent.
            mHighLightObject.Visit(g);
            g.popTransform();
        }
    }
}
