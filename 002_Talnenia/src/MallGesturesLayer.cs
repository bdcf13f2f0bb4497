/*
 * A gesture layer that turns horizontal finger movement inside its bounds into step-by-step swipe
 * callbacks. A touch begin records x; each later move with a new x reports the signed distance
 * since the last point and becomes the new baseline. PushEvent always returns null.
 */
using CommonUI.Node;
using CommonUI.Events;
using CommonUI.Gemo;

public class MallGesturesLayer:GesturesLayer
{
	public delegate void MallFingerEventHandler(GesturesLayerSwipeDirection direction, float length);

	private float mBeginX;
	private DisplayStage.TouchType touchType;
	
	public MallFingerEventHandler MallOnFingerSwipe;
	
	private MFTouch mTouchData = new MFTouch();
	
	protected override DisplayNode PushEvent(TouchEvent touchData, bool forTouch = true)
	{
		if (!Enable)
		{
			return null;
		}

		if (forTouch && !HasVisibleArea())
		{
			return null;
		}
		
		CommonUI.Gemo.Point2D p = GlobalToLocal(new Point2D(touchData.GlobalX, touchData.GlobalY));
		if (!Bounds.contains(p.x, p.y))
		{
			return null;
		}
		
		if (touchData.TouchType == TouchEvent.TouchEnum.TouchBegin)
		{
			mBeginX = p.x;
		}
		else if (touchData.TouchType == TouchEvent.TouchEnum.TouchMove)
		{
			// An unchanged x reports nothing and keeps the baseline.
			if (mBeginX == p.x)
				return null;
			Check(mBeginX, p.x);
			mBeginX = p.x;
		}
		
		return null;
	}
	
	private void Check(float beginX, float endX)
	{
		// Example: starting at 100, a move to 130 reports Right with 30, and a move from there to
		// 120 reports Left with -10, so left lengths are negative.
		if (endX - beginX > 0) {
			if (MallOnFingerSwipe != null) 
			{
				MallOnFingerSwipe(GesturesLayerSwipeDirection.Right, endX-beginX);
			}
		}
		else if (endX - beginX < 0)
		{
			if (MallOnFingerSwipe != null) 
			{
				MallOnFingerSwipe(GesturesLayerSwipeDirection.Left, endX-beginX);
			}
		}
	}
	public override void Dispose()
	{
		OnFingerSwipe = null;
		mTouchData = null;
		base.Dispose ();
	}
}
