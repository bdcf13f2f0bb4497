/*
 * Runs a drag-and-drop gesture for one UI context. BeginDrop puts a DropCanvas over the context's
 * bounds on its stage, adds an enlarged clone of the dragged node to it, and sends the current
 * touch to the canvas so the clone follows the finger. When the touch ends or leaves the canvas,
 * the grid cell under the clone's centre is found by global hit testing and passed to the
 * context's ChildDrop (null if none). EndDrop then takes the canvas down. The manager is a lazily
 * created singleton; mIsBeginDrop keeps a second drag from starting until EndDrop runs.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;

using CommonUI.Gemo;
using CommonUI.Events;


public class TALMERADropManager
{
    private DropCanvas mCanvas;
    private List<DisplayNode> mGridList;
    private MFUIIDrop mContext;
    private bool mIsBeginDrop = false;

    /// <summary>
    /// 鼠标拖拽影子
    /// </summary>
	private DisplayNode mMirrorObject;
	private TALMERADropManager() 
    {
        mCanvas = new DropCanvas();
	}
	private static TALMERADropManager mInstance = null;
	public static TALMERADropManager GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new TALMERADropManager();
		}
		return mInstance;
	}
	/// <summary>
	/// The context must not be null, and the node must have a parent, since CreateMirrorObject
	/// converts through node.Parent.
	/// </summary>
	public void BeginDrop(MFUIIDrop context, DisplayNode node)
    {
        if (context == null)
        {
            throw new System.Exception("DropManager interface can not be null");
        }

        if (mIsBeginDrop == false)
        {
            mContext = context;
            // Ending the touch and leaving the canvas both finish the drop the same way.
            mCanvas.OnTouchEnd = OnCanvasMouseLeave;
            mCanvas.OnTouchOut = OnCanvasMouseLeave;

            mContext.GetStage().AddChild(mCanvas);
            mGridList = mContext.GetGridList();
 
            mMirrorObject = CreateMirrorObject(node);
            mCanvas.Bounds = new CommonUI.Gemo.Rectangle2D(mContext.GetBounds());
            // Makes the canvas the target of the touch already in progress, so its TouchMove
            // receives the drag.
            MFUISystem.UIStage.SetTouchBeginTarget(mCanvas);
            // DropCanvas.AddChild computes the centring offsets from this child, so the mirror
            // must exist before it is added.
            mCanvas.AddChild(mMirrorObject);
            mIsBeginDrop = true;
        }
    }

    public void EndDrop()
    {
        mContext = null;
        mMirrorObject = null;
        if (mCanvas != null)
        {
            mCanvas.RemoveAllChildren(true);
            mCanvas.RemoveFromParent(false);
            mCanvas.OnTouchClick = null;

            mCanvas.OnTouchOut = null;
        }
        if (mGridList != null)
        {
            mGridList = null;
        }
        mIsBeginDrop = false;
    }

	protected virtual DisplayNode CreateMirrorObject(DisplayNode node)
	{
        //避免层级不同而显示错位
        CommonUI.Gemo.Point2D glocal = node.Parent.LocalToGlobal(new Point2D(node.X, node.Y));

        // The clone is scaled to 1.2 and placed at the original's global position in canvas
        // coordinates, so it starts exactly over the source node.
        DisplayNode tmpNode = node.Clone();
        tmpNode.ScaleX = 1.2f;
        tmpNode.ScaleY = 1.2f;
        CommonUI.Gemo.Point2D temp = mCanvas.GlobalToLocal(glocal);
        tmpNode.X = temp.x;
        tmpNode.Y = temp.y;
        return tmpNode;
    }

    private void OnCanvasMouseLeave(DisplayNode sender)
    {
        if (mContext != null)
        {
            // ChildDrop runs before EndDrop because EndDrop clears the context and the grid list.
            mContext.ChildDrop(FindGridByPosition(mGridList, mMirrorObject));
            EndDrop();
        }
    }

    private DisplayNode FindGridByPosition(List<DisplayNode> list, DisplayNode obj)
    {
        if (list == null)
        {
            return null;
        }
        Point2D original = null;
        // The mirror's X and Y are its top-left corner; adding half its scaled size gives its
        // centre, e.g. bounds 40x40 give offsets 24 and the test point (X+24, Y+24).
        original = mCanvas.LocalToGlobal(new Point2D(obj.X + mCanvas.mHorOffset, obj.Y + mCanvas.mVerOffset));
        int count = list.Count;
        for(int i = 0; i < count; i++)
        {
            Rectangle2D rect = list[i].LocalToGlobal(list[i].Bounds);
            
            // The first grid in list order whose global rectangle contains the centre wins.
            if (rect.contains(original.x, original.y))
            {
                return list[i];
            }
        }
        return null;
    }

    public void Dispose()
    {
        EndDrop();
        if (mCanvas != null)
        {
            mCanvas.RemoveFromParent(true);
            mCanvas = null;
        }
        // Clearing the singleton makes the next GetInstance build a fresh manager and canvas.
        mInstance = null;
    }
}


class  DropCanvas : CommonUI.UI.UICanvas
{
    private DisplayNode mMirrorObject;
    public float mHorOffset = 0;
    public float mVerOffset = 0;
    public DropCanvas()
        : base()
    {
        base.EnableChildren = false;
    }

    public override void TouchMove(CommonUI.Events.MFTouch touch)
    {
        UpdateObjectPosition(touch.GlobalX, touch.GlobalY);
    }

    public override void AddChild(DisplayNode child)
    {
        mMirrorObject = child;
        // The factor 1.2 matches the clone's scale in CreateMirrorObject; a 50-wide node gives a
        // horizontal offset of 50 * 1.2 * 0.5 = 30.
        mHorOffset = mMirrorObject.Bounds.width * 1.2f * 0.5f;
        mVerOffset = mMirrorObject.Bounds.height * 1.2f * 0.5f;
        base.AddChild(mMirrorObject);
    }
    private void UpdateObjectPosition(float gx, float gy)
    {
        if (mMirrorObject == null)
        {
            return;
        }
        Point2D obj = new Point2D(gx, gy);

        obj = GlobalToLocal(obj);
        // Subtracting the half-size offsets keeps the clone centred under the touch point.
        float x = obj.x - mHorOffset;
        float y = obj.y - mVerOffset;
        mMirrorObject.X = x;
        mMirrorObject.Y = y;
    }
}
